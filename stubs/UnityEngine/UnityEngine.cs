// A plain stand-in for the Unity engine, the host of src/Runtime, which these machines lack.
// It is not Unity: it holds only the members that src/ calls, plus what example/ and tests/ need
// to do a scene's part (create objects, set fields, step frames, destroy an object).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        public static T FindObjectOfType<T>() where T : Object =>
            GameObject.ActiveComponents.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Destruction takes effect at once here and sends no OnDestroy. Unity calls OnDestroy and
        /// removes the object only after the current frame's Update loop.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (o is GameObject g)
            {
                g.SetActive(false);
                GameObject.all.Remove(g);
                Scene.invokes.RemoveAll(i => i.owner.gameObject == g);
                g.components.ForEach(c => c.destroyed = true);
            }
            o.destroyed = true;
        }
    }

    public class ScriptableObject : Object { }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new();
        internal readonly List<Component> components = new();
        bool active = true;
        public string name;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        /// <summary>
        /// There is no parenting here, so this is only the object's own flag. In Unity it is also
        /// false when any parent is inactive.
        /// </summary>
        public bool activeInHierarchy => active;

        internal static IEnumerable<Component> ActiveComponents => all.Where(g => g.active).SelectMany(g => g.components);

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (active && c is Behaviour b) b.Wake();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            foreach (var b in components.OfType<Behaviour>().ToList())
            {
                if (value) b.Wake();
                else if (b.enabled) b.Send("OnDisable");
            }
        }

        /// <summary>
        /// A tag that no object carries gives null here, while Unity throws if the tag is not
        /// defined in the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => all.FirstOrDefault(g => g.active && g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // Unity calls the scripts' messages and invoked methods by name, private or not.
        internal void Send(string method) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = new(N.Quaternion.Identity);
    }

    public class Behaviour : Component
    {
        bool on = true;
        internal bool awake, started;

        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (awake && gameObject.activeInHierarchy) Send(value ? "OnEnable" : "OnDisable");
            }
        }

        internal void Wake()
        {
            if (!awake)
            {
                awake = true;
                Send("Awake");
            }
            if (on) Send("OnEnable");
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0f);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Scene.invokes.Add(new Scene.Invocation { owner = this, method = methodName, due = Time.time + time, rate = repeatRate });

        public void CancelInvoke() => Scene.invokes.RemoveAll(i => i.owner == this);

        public void CancelInvoke(string methodName) => Scene.invokes.RemoveAll(i => i.owner == this && i.method == methodName);

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) Scene.coroutines.Add((this, routine));
        }
    }

    // Not Unity's: the frame loop that the example and the tests drive, one Step a frame.
    public static class Scene
    {
        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due, rate;
        }

        internal static readonly List<Invocation> invokes = new();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new();

        /// <summary>
        /// Sends no Update, LateUpdate or FixedUpdate, which Unity sends every frame. Here only
        /// Start, invokes and coroutines run per frame.
        /// </summary>
        public static void Step()
        {
            var behaviours = GameObject.ActiveComponents.OfType<Behaviour>();
            foreach (var b in behaviours.Where(b => b.enabled && !b.started).ToList())
            {
                b.started = true;
                b.Send("Start");
            }
            Time.time += Time.deltaTime;
            // Each yield waits exactly one frame, whatever it yields, whereas Unity honours
            // WaitForSeconds and similar instructions.
            foreach (var c in coroutines.ToList())
            {
                if (!c.owner.gameObject.activeInHierarchy || !c.routine.MoveNext()) coroutines.Remove(c);
            }
            foreach (var i in invokes.Where(i => i.due <= Time.time).ToList())
            {
                if (!invokes.Contains(i)) continue;
                if (i.rate > 0f) i.due += i.rate;
                else invokes.Remove(i);
                i.owner.Send(i.method);
            }
        }

        public static void Clear()
        {
            GameObject.all.ToList().ForEach(Object.Destroy);
            invokes.Clear();
            coroutines.Clear();
            Time.time = 0f;
            Random.rng = new System.Random(1);
        }
    }

    public static class Time
    {
        /// <summary>
        /// This is a fixed value, unlike Unity, where it is the measured length of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    public static class Random
    {
        /// <summary>
        /// The seed is fixed and Clear resets it, so runs repeat; Unity's generator gives a
        /// different sequence each run.
        /// </summary>
        internal static System.Random rng = new(1);

        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (maxInclusive - minInclusive) * rng.Next(0x1000001) / 0x1000000;

        public static int Range(int minInclusive, int maxExclusive) => rng.Next(minInclusive, maxExclusive);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
        internal N.Vector3 v => new(x, y, z);

        public static Vector3 forward => new(0f, 0f, 1f);
        public float sqrMagnitude => v.LengthSquared();
        public Vector3 normalized => sqrMagnitude > 1e-10f ? new(N.Vector3.Normalize(v)) : default;

        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.v - b.v);
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    public struct Quaternion
    {
        internal N.Quaternion q;

        internal Quaternion(N.Quaternion q) => this.q = q;

        // The rotation that turns +z toward forward, with y up: a yaw, then a pitch, no roll.
        public static Quaternion LookRotation(Vector3 forward)
        {
            var f = forward.normalized;
            return new(N.Quaternion.CreateFromYawPitchRoll(System.MathF.Atan2(f.x, f.z), -System.MathF.Asin(f.y), 0f));
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) =>
            new(N.Quaternion.Slerp(a.q, b.q, System.Math.Clamp(t, 0f, 1f)));

        public static Vector3 operator *(Quaternion rotation, Vector3 point) => new(N.Vector3.Transform(point.v, rotation.q));
    }

    public enum AnimatorCullingMode { AlwaysAnimate, CullCompletely }

    public class Animator : Behaviour
    {
        public AnimatorCullingMode cullingMode;
        // Not Unity's: the state it was last told to play, and whether it is in playback, for a run to read.
        public string state { get; private set; }
        public bool inPlayback { get; private set; }

        public void Play(string stateName, int layer, float normalizedTime) => state = stateName;

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset, float normalizedTransitionTime) =>
            state = stateName;

        public void StartPlayback() => inPlayback = true;
        public void StopPlayback() => inPlayback = false;
    }

    public class HideInInspector : System.Attribute { }

    public class SerializeField : System.Attribute { }

    public class ExecuteInEditMode : System.Attribute { }

    public class CreateAssetMenuAttribute : System.Attribute
    {
        public string fileName, menuName;
    }
}
