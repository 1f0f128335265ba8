/*
 * Checks the audience scripts by building small scenes and stepping them through Scene for set
 * spans of game time. xUnit runs the constructor before each test. It clears the shared scene and
 * adds the camera and the car finder, so every test starts at time zero with only those two
 * objects. Run advances whole frames, and Faces judges a turn by the horizontal angle to a target.
 */
using UnityEngine;
using Xunit;

// The stand-in's scene is shared: one test at a time, each from an empty scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AudienceTests
{
    readonly MainCameraScript camera;

    public AudienceTests()
    {
        Scene.Clear();
        camera = new GameObject("Main Camera").AddComponent<MainCameraScript>();
        new GameObject("Player Car Finder").AddComponent<PlayerCarTransform>();
    }

    static void Run(float seconds)
    {
        // The 0.001 margin absorbs float drift in the summed 0.02 steps. For example, Run(0.5f)
        // from zero takes exactly 25 frames and Run(2f) takes 100.
        for (float end = Time.time + seconds - 0.001f; Time.time < end;) Scene.Step();
    }

    static GameObject Place(GameObject o, float x, float z)
    {
        o.transform.position = new Vector3(x, 0f, z);
        return o;
    }

    static GameObject Car(float x, float z) => Place(new GameObject("Car") { tag = "Player" }, x, z);

    static bool Faces(GameObject o, Vector3 target)
    {
        var p = o.transform.position;
        var forward = o.transform.rotation * Vector3.forward;
        var toTarget = (new Vector3(target.x, p.y, target.z) - p).normalized;
        // Only the x and z parts enter the dot product, and the target is lifted to the object's
        // height. A forward that tilts up or down has a shorter x–z part and scores lower. A score
        // above 0.99 means within about 8 degrees.
        return forward.x * toTarget.x + forward.z * toTarget.z > 0.99f;
    }

    [Fact]
    public void PlayerCarTransformFindsTheCameraAndTheCarAndANewCarOnceTheFirstIsDestroyed()
    {
        // The finder's reference is static, so this also checks that it holds this test's camera
        // and not one from a cleared scene.
        Assert.Same(camera, PlayerCarTransform.MainCameraScript);
        var car = Car(0f, 0f);
        Run(0.5f);
        Assert.Same(car.transform, PlayerCarTransform.PlayerCarTransf);

        // Destroy deactivates the car at once, so the finder must pick up the second car within
        // the next 1.5 seconds.
        Object.Destroy(car);
        var next = Car(10f, 0f);
        Run(1.5f);
        Assert.Same(next.transform, PlayerCarTransform.PlayerCarTransf);
    }

    [Fact]
    public void AudienceLookAtCarTurnsTheSpectatorToFaceTheCar()
    {
        var car = Car(100f, 0f);
        var fan = Place(new GameObject("Fan"), 0f, 50f);
        fan.AddComponent<AudienceLookAtCar>();
        Run(2f);
        Assert.True(Faces(fan, car.transform.position));
    }

    [Fact]
    public void DistanceToPlayerCarSwitchesTheLookAtOnWithin200UnitsAndOffBeyond()
    {
        // The car is about 158 units from the fan at the origin (√(150² + 50²)), inside 200. Moved
        // to (250, -50), it is about 255 units away.
        var car = Car(150f, 50f);
        var fan = new GameObject("Fan");
        var look = fan.AddComponent<AudienceLookAtCar>();
        look.enabled = false;
        fan.AddComponent<DistanceToPlayerCar>();
        Run(2f);
        Assert.True(look.enabled);
        Assert.True(Faces(fan, car.transform.position));

        Place(car, 250f, -50f);
        Run(2f);
        Assert.False(look.enabled);
        var rotation = fan.transform.rotation;
        // With the look-at switched off, a car 250 units away must leave the fan's rotation
        // unchanged.
        Place(car, 0f, -250f);
        Run(1f);
        Assert.Equal(rotation, fan.transform.rotation);
    }

    [Fact]
    public void Lod3SpectatorTurnsToTheCameraWhileNearItAndSwitchesOffFarFromIt()
    {
        var fan = Place(new GameObject("Lod3 Fan"), 0f, 100f);
        var look = fan.AddComponent<Lod3AudienceLookAtCar>();
        look.enabled = false;
        fan.AddComponent<Lod3DistanceToPlayerCar>().playerCarCamera = camera.transform;
        // The camera is about 180 units from the fan (√(150² + 100²)). At x = 400 it is about 412
        // units away.
        Place(camera.gameObject, 150f, 0f);
        Run(4f);
        Assert.True(look.enabled);
        Assert.True(Faces(fan, camera.transform.position));

        Place(camera.gameObject, 400f, 0f);
        Run(3f);
        Assert.False(look.enabled);
    }

    [Fact]
    public void GroupDistanceToPlayerCarShowsTheGroupNearTheCarAndHidesItFarFromIt()
    {
        var objects = new[] { new GameObject("People Group"), new GameObject("Fan 1"), new GameObject("Fan 2") };
        foreach (var o in objects) o.SetActive(false);
        // The centre stays at the origin, so the car is 100 units away and then 300.
        var centre = new GameObject("Group Centre").AddComponent<GroupDistanceToPlayerCar>();
        centre.peopleGroup = objects[0];
        centre.peopleGroupChildren = new() { objects[1], objects[2] };
        var car = Car(100f, 0f);
        Run(1f);
        Assert.All(objects, o => Assert.True(o.activeInHierarchy));

        Place(car, 300f, 0f);
        Run(1f);
        Assert.All(objects, o => Assert.False(o.activeInHierarchy));
    }

    [Fact]
    public void AnimatorsAnimationStateIdlesOnceShownAndCheersWhileTheCarIsWithin44Units()
    {
        var car = Car(300f, 0f);
        var fan = new GameObject("Fan");
        // The fan stays inactive until the animator field is set, because AddComponent on an
        // active object would wake the script at once. SetActive(true) wakes it, and Idle is
        // checked before any frame runs.
        fan.SetActive(false);
        var animator = fan.AddComponent<Animator>();
        fan.AddComponent<AnimatorsAnimationState>().animator = animator;
        fan.SetActive(true);
        Assert.Equal("Base Layer.Idle", animator.state);
        Run(1f);
        Assert.False(animator.enabled);
        Assert.Equal(AnimatorCullingMode.CullCompletely, animator.cullingMode);

        // The car is now 20 units from the fan, inside 44, so the state must become one of the
        // four cheers.
        Place(car, 20f, 0f);
        Run(4f);
        Assert.True(animator.enabled);
        Assert.Contains(animator.state, new[] { "Applause2", "Celebration", "Celebration2", "Celebration3" });

        Place(car, 300f, 0f);
        Run(1f);
        Assert.False(animator.enabled);
    }

    [Fact]
    public void WithoutACarNothingIsShownTurnedOrCheering()
    {
        var group = new GameObject("People Group");
        group.SetActive(false);
        var centre = new GameObject("Group Centre").AddComponent<GroupDistanceToPlayerCar>();
        centre.peopleGroup = group;
        var fan = new GameObject("Fan");
        fan.SetActive(false);
        var animator = fan.AddComponent<Animator>();
        fan.AddComponent<AnimatorsAnimationState>().animator = animator;
        fan.AddComponent<AudienceLookAtCar>();
        fan.AddComponent<DistanceToPlayerCar>();
        fan.SetActive(true);
        var rotation = fan.transform.rotation;
        Run(3f);
        Assert.False(group.activeInHierarchy);
        Assert.Equal(rotation, fan.transform.rotation);
        Assert.False(animator.enabled);
    }

    [Fact]
    public void DisableAnimatorSwitchesTheAnimatorAndItselfOffWithinThreeSeconds()
    {
        var flag = new GameObject("Flag");
        var animator = flag.AddComponent<Animator>();
        var disable = flag.AddComponent<DisableAnimator>();
        Run(3f);
        Assert.False(animator.enabled);
        Assert.False(disable.enabled);
    }
}
