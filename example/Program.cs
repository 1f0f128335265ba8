// Does a scene's part: the objects and the fields an inspector would set, then the frames.
// A car drives along the road (the x axis) past the audience, the main camera following it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Builds a scene by hand and runs 2001 frames. In each frame a car tagged Player drives along x
// and the camera follows it. Once a second the loop prints what the fans, the far Lod3 fan and the
// flag are doing. Each frame places the car and the camera before Scene.Step runs the scripts.
var camera = new GameObject("Main Camera");
camera.AddComponent<MainCameraScript>();
new GameObject("Player Car Finder").AddComponent<PlayerCarTransform>();
var car = new GameObject("Car") { tag = "Player" };

var group = Inactive("People Group");
var fans = new List<GameObject>();
foreach (var x in new[] { -15f, 0f, 15f })
{
    // The fan is inactive, so its scripts get Awake and OnEnable only when something activates it,
    // which is after their fields are set.
    var fan = Inactive("Fan " + x);
    fan.transform.position = new Vector3(x, 0f, 12f);
    fan.AddComponent<AnimatorsAnimationState>().animator = fan.AddComponent<Animator>();
    fan.AddComponent<AudienceLookAtCar>().enabled = false;
    fan.AddComponent<DistanceToPlayerCar>();
    fans.Add(fan);
}
var centre = new GameObject("Group Centre").AddComponent<GroupDistanceToPlayerCar>();
centre.transform.position = new Vector3(0f, 0f, 12f);
centre.peopleGroup = group;
centre.peopleGroupChildren = fans;

var lod3 = new GameObject("Lod3 Fan");
lod3.transform.position = new Vector3(40f, 0f, 150f);
lod3.AddComponent<Lod3AudienceLookAtCar>().enabled = false;
lod3.AddComponent<Lod3DistanceToPlayerCar>().playerCarCamera = camera.transform;

var flag = new GameObject("Flag");
flag.AddComponent<Animator>();
flag.AddComponent<DisableAnimator>();

for (int frame = 0; frame <= 2000; frame++)
{
    // Time.time runs from 0 to 40 over the loop, so the car moves from x = -400 to 400 at 20 units
    // a second and passes the middle fan around frame 1000.
    car.transform.position = new Vector3(-400f + 20f * Time.time, 0f, 0f);
    camera.transform.position = new Vector3(car.transform.position.x - 8f, 3f, 0f);
    if (frame % 50 == 0)
    {
        var people = fans.Select(f => $"{f.name}: {Look(f, f.GetComponent<AudienceLookAtCar>())}");
        Print(people.Append($"{lod3.name}: {Look(lod3, lod3.GetComponent<Lod3AudienceLookAtCar>())}")
            .Append($"{flag.name}: {Anim(flag)}"));
    }
    Scene.Step();
}

void Print(IEnumerable<string> parts) =>
    System.Console.WriteLine($"{Time.time,4:F0}s car {car.transform.position} group {(group.activeInHierarchy ? "shown" : "hidden")} | " + string.Join(" | ", parts));

string Look(GameObject o, Behaviour look)
{
    var f = o.transform.rotation * Vector3.forward;
    var anim = o.GetComponent<Animator>() ? " " + Anim(o) : "";
    // Yaw is the heading in degrees measured from +z. A fan at z = 12 turned toward the road at z
    // = 0 shows about ±180.
    return $"yaw {System.MathF.Atan2(f.x, f.z) * 180f / System.MathF.PI,4:F0} look {(look.enabled ? "on" : "off")}{anim}";
}

string Anim(GameObject o) => $"animator {(o.GetComponent<Animator>().enabled ? "on" : "off")} {o.GetComponent<Animator>().state}";

GameObject Inactive(string name)
{
    var o = new GameObject(name);
    o.SetActive(false);
    return o;
}
