// Stand-in for the Unity engine, not Unity: objects, components and a frame driver that runs the
// scripts' messages, coroutines and invokes in simulated time.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    /// <summary>Runs frames: Awake, time step, Start, Update, then due coroutines.</summary>
    public static class Engine {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        static int frame;

        public static void Run(float seconds) {
            float end = Time.time + seconds;
            while (Time.time < end - 1e-4f) Frame();
        }

        public static void Clear() {
            foreach (var g in objects.ToList()) Object.Destroy(g);
            routines.Clear();
            Time.time = 0;
            Application.targetFrameRate = -1;
        }

        static void Frame() {
            frame++;
            // Awake runs here at the start of the first frame after a component appears, unlike
            // Unity, which calls it during AddComponent or Instantiate on an active object.
            foreach (var c in Live().Where(c => !c.awoken)) { c.awoken = true; Call(c, "Awake"); }
            // Each frame advances a fixed 1/targetFrameRate seconds, or 1/60 when no rate is set,
            // unlike Unity, which measures the real time elapsed.
            Time.deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            Time.time += Time.deltaTime;
            foreach (var b in Live().OfType<Behaviour>().Where(b => b.enabled && !b.started)) { b.started = true; Call(b, "Start"); }
            foreach (var b in Live().OfType<Behaviour>().Where(b => b.enabled && b.started)) Call(b, "Update");
            foreach (var c in routines.ToList()) {
                if (c.owner.destroyed) routines.Remove(c);
                else if (frame > c.frame && (c.waitFor == null ? Time.time >= c.wakeAt - 1e-4f : c.waitFor.done)) Step(c);
            }
        }

        internal static List<Component> Live() {
            return objects.Where(g => g.active).SelectMany(g => g.components).ToList();
        }

        internal static void Call(Component c, string message) {
            if (c.destroyed) return;
            var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            c.GetType().GetMethod(message, flags, null, System.Type.EmptyTypes, null)
                ?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal static Coroutine StartCoroutine(Component owner, IEnumerator routine) {
            var c = new Coroutine { owner = owner, routine = routine };
            routines.Add(c);
            Step(c);
            return c;
        }

        // Runs to the next yield; a yielded WaitForSeconds or Coroutine sets what it waits for.
        static void Step(Coroutine c) {
            c.frame = frame;
            if (!c.routine.MoveNext()) {
                c.done = true;
                routines.Remove(c);
                return;
            }
            c.waitFor = c.routine.Current as Coroutine;
            c.wakeAt = Time.time + (c.routine.Current is WaitForSeconds w ? w.seconds : 0);
        }
    }

    public class Coroutine {
        internal Component owner;
        internal IEnumerator routine;
        internal Coroutine waitFor;
        internal string invoke;
        internal int frame;
        internal float wakeAt;
        internal bool done;
    }

    public class WaitForSeconds {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Object {
        public string name;
        internal bool destroyed;

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b) {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other && this == other;
        public override int GetHashCode() => base.GetHashCode();

        // Clones a GameObject's components, not awoken or started, onto a new active object.
        public static Object Instantiate(Object original) {
            var o = (GameObject)original;
            var g = new GameObject(o.name + "(Clone)") { tag = o.tag };
            g.transform.position = o.transform.position;
            g.transform.rotation = o.transform.rotation;
            // Only the object's own components are copied, shallowly, and its children are not,
            // unlike Unity, which clones the whole hierarchy.
            foreach (var c in o.components.Where(c => !(c is Transform))) {
                var copy = (Component)c.MemberwiseClone();
                copy.gameObject = g;
                copy.awoken = copy.started = false;
                g.components.Add(copy);
            }
            return g;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            var g = (GameObject)Instantiate(original);
            g.transform.position = position;
            g.transform.rotation = rotation;
            return g;
        }

        public static void Destroy(Object o) {
            // The object is removed at once, unlike Unity, which delays destruction until after
            // the current Update loop.
            o.destroyed = true;
            if (o is Component c) c.gameObject.components.Remove(c);
            if (o is GameObject g) {
                Engine.objects.Remove(g);
                foreach (var k in g.components) k.destroyed = true;
            }
        }

        public static T[] FindObjectsOfType<T>() where T : Object {
            return Engine.Live().OfType<T>().ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
    }

    public class GameObject : Object {
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        public string tag = "Untagged";
        public Transform transform;

        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new() {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        // An inactive object gets no messages; it stands for a prefab.
        public void SetActive(bool value) { active = value; }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : Component {
            return GetComponent<T>() ?? transform.children
                .Select(t => t.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        public void SendMessage(string message) {
            foreach (var c in components.ToList()) Engine.Call(c, message);
        }

        public static GameObject FindGameObjectWithTag(string tag) {
            return Engine.objects.FirstOrDefault(g => g.active && g.tag == tag);
        }
    }

    public class Component : Object {
        public GameObject gameObject;
        internal bool awoken, started;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void InvokeRepeating(string method, float delay, float rate) {
            StartCoroutine(repeat(method, delay, rate)).invoke = method;
        }

        public void CancelInvoke(string method) {
            Engine.routines.RemoveAll(c => c.owner == this && c.invoke == method);
        }

        IEnumerator repeat(string method, float delay, float rate) {
            yield return new WaitForSeconds(delay);
            while (true) {
                Engine.Call(this, method);
                yield return new WaitForSeconds(rate);
            }
        }
    }

    public class Transform : Component {
        public Vector3 position;
        public Quaternion rotation;
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent {
            get => parentTransform;
            set {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                parentTransform?.children.Add(this);
            }
        }

        /// <summary>
        /// Only a direct child's exact name matches, unlike Unity, which also accepts a
        /// slash-separated path.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(t => t.gameObject.name == name);

        // Rotations are carried, not computed: the facing stays.
        public void LookAt(Vector3 target, Vector3 up) { }
    }

    public class RectTransform : Component {
        public Rect rect;
    }

    public struct Rect {
        public float width, height;
    }

    public struct Quaternion { }

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static float Distance(Vector3 a, Vector3 b) => (float)System.Math.Sqrt(Dot(a - b, a - b));

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
            float distance = Distance(current, target);
            return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
        }
    }

    public class RequireComponent : System.Attribute {
        public RequireComponent(System.Type type) { }
    }

    public static class Random {
        static System.Random random = new System.Random();
        public static void InitState(int seed) { random = new System.Random(seed); }
        public static float value => (float)random.NextDouble();
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time {
        public static float time, deltaTime;
    }

    public static class Application {
        public static int targetFrameRate = -1;
    }

    public static class Screen {
        /// <summary>
        /// The screen size is fixed at 1920 by 1080, unlike Unity, where it follows the display or
        /// window.
        /// </summary>
        public static int width = 1920, height = 1080;
    }

    public static class Debug {
        public static void Log(object message) { System.Console.WriteLine(message); }
    }
}
