// A stand-in of the Unity engine, not Unity itself: the members that the scripts in src/ call, and a
// plain player loop (Engine) that the start and the tests drive. It draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object tests false, as in the engine.
        public static implicit operator bool(Object obj) => obj is not null && !obj.destroyed;

        /// <summary>
        /// Frame only removes GameObjects, so a component passed here is never removed, unlike
        /// Unity, which destroys that component.
        /// </summary>
        public static void Destroy(Object obj) => Engine.doomed.Add(obj);

        /// <summary>
        /// Makes a bare object named after the original plus "(Clone)" at the given position and
        /// ignores rotation. Unlike Unity, it copies none of the original's components, children or
        /// fields.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)");
            copy.transform.position = position;
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        internal readonly List<Component> components = new();
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            Engine.routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Transform : Component
    {
        public Vector3 position;
        /// <summary>
        /// Here parent only links activity and destruction. Position is a plain world value, so
        /// moving a parent does not move its children, unlike in Unity.
        /// </summary>
        public Transform parent;
        public bool IsChildOf(Transform other) => this == other || parent != null && parent.IsChildOf(other);
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, steps = routine });
        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);
    }

    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Animator : Component
    {
        public readonly Dictionary<string, object> values = new();
        public void SetFloat(string name, float value) => values[name] = value;
        public void SetBool(string name, bool value) => values[name] = value;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 operator *(Vector2 v, float d) => new Vector2(v.x * d, v.y * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public static readonly Quaternion identity;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    public enum KeyCode { E, W, Mouse0 }

    public static class Input
    {
        // Set by the start for one frame; the loop clears them at the frame's end.
        public static readonly HashSet<KeyCode> down = new();
        public static float horizontal;

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
        /// <summary>
        /// Returns the raw -1, 0 or 1 that the start set, at once, where Unity's default Horizontal
        /// axis eases toward the key's value.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Horizontal" ? horizontal : 0;
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public static class Physics2D
    {
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
            Engine.Active<Collider2D>().FirstOrDefault(c => (layerMask & 1 << c.gameObject.layer) != 0 && Distance(c, point) <= radius);

        private static float Distance(Collider2D box, Vector2 point)
        {
            var dx = Math.Max(Math.Abs(point.x - box.transform.position.x) - box.size.x / 2, 0);
            var dy = Math.Max(Math.Abs(point.y - box.transform.position.y) - box.size.y / 2, 0);
            return MathF.Sqrt(dx * dx + dy * dy);
        }
    }

    /// <summary>
    /// The stand-in's player loop, not an engine API: the start lists its scenes here and runs frames.
    /// </summary>
    public static class Engine
    {
        public const float deltaTime = 0.02f, gravity = 9.81f;
        public static readonly Dictionary<string, Action> scenes = new();
        public static readonly List<GameObject> objects = new();
        public static string scene, next;
        public static bool quit;
        internal static readonly List<Routine> routines = new();
        internal static readonly List<Object> doomed = new();
        private static readonly HashSet<(Collider2D, Collider2D)> touching = new();
        private static float time;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float at;
        }

        public static void Load(string name)
        {
            objects.Clear();
            routines.Clear();
            doomed.Clear();
            touching.Clear();
            scene = name;
            next = null;
            scenes[name]();
        }

        public static void Frame()
        {
            time += deltaTime;
            var behaviours = Active<MonoBehaviour>();
            foreach (var b in behaviours.Where(b => !b.started && b.gameObject.activeInHierarchy))
            {
                b.started = true;
                Send(b, "Start");
            }
            behaviours = behaviours.Where(b => b.started).ToList();
            behaviours.ForEach(b => Send(b, "FixedUpdate"));
            Physics();
            behaviours.ForEach(b => Send(b, "Update"));
            foreach (var r in routines.ToList())
            {
                if (routines.Contains(r) && r.at <= time + 0.001f) Resume(r);
            }
            foreach (var o in objects.Where(o => doomed.Any(d => d is GameObject g && o.transform.IsChildOf(g.transform))).ToList())
            {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
                objects.Remove(o);
            }
            routines.RemoveAll(r => r.owner.destroyed);
            doomed.Clear();
            Input.down.Clear();
            if (next != null) Load(next);
        }

        internal static void Resume(Routine r)
        {
            routines.Remove(r);
            if (!r.steps.MoveNext()) return;
            r.at = time + ((r.steps.Current as WaitForSeconds)?.seconds ?? 0);
            routines.Add(r);
        }

        internal static List<T> Active<T>() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        // Calls a message as the engine does: private or public, only while the object is active.
        private static void Send(MonoBehaviour b, string message, params object[] args)
        {
            if (b.gameObject.activeInHierarchy)
                b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
        }

        private static bool Overlap(Collider2D a, Collider2D b) =>
            Math.Abs(a.transform.position.x - b.transform.position.x) < (a.size.x + b.size.x) / 2 &&
            Math.Abs(a.transform.position.y - b.transform.position.y) < (a.size.y + b.size.y) / 2;

        private static void Physics()
        {
            var colliders = Active<Collider2D>();
            foreach (var body in Active<Rigidbody2D>())
            {
                var box = body.GetComponent<Collider2D>();
                body.velocity.y -= gravity * deltaTime;
                body.transform.position.x += body.velocity.x * deltaTime;
                body.transform.position.y += body.velocity.y * deltaTime;
                foreach (var c in colliders.Where(c => c != box && !c.isTrigger && body.velocity.y <= 0 && Overlap(box, c)))
                {
                    body.transform.position.y = c.transform.position.y + (c.size.y + box.size.y) / 2;
                    body.velocity.y = 0;
                }
            }
            foreach (var trigger in colliders.Where(c => c.isTrigger))
            {
                foreach (var other in colliders.Where(c => c != trigger))
                {
                    bool now = Overlap(trigger, other);
                    if (now ? !touching.Add((trigger, other)) : !touching.Remove((trigger, other))) continue;
                    // Only scripts on the trigger's own object get the message, and any
                    // overlapping pair fires, with or without a Rigidbody2D. Unity also messages
                    // the other collider's object and needs a rigidbody on one of the two.
                    foreach (var b in trigger.gameObject.components.OfType<MonoBehaviour>().ToList())
                        Send(b, now ? "OnTriggerEnter2D" : "OnTriggerExit2D", other);
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The load takes place at the end of the frame.
        public static void LoadScene(string sceneName) => Engine.next = sceneName;
        public static void LoadSceneAsync(string sceneName) => Engine.next = sceneName;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.MonoBehaviour
    {
        public string text;
    }

    public class TextMeshProUGUI : TMP_Text { }
}
