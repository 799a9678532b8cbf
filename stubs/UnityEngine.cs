// Stand-in for the Unity engine, not Unity's code: only the members the game's scripts call, plus
// Engine, through which a host builds scenes and runs frames. There is no physics and no renderer.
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

        // Takes effect at the end of the frame, with the object's children.
        public static void Destroy(Object obj) { Engine.doomed.Add((GameObject)obj); }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public readonly Transform transform;
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        // Shown while it and every parent are active.
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only sets the flag. Unlike Unity, no OnEnable or OnDisable is called; a script shown
        /// later gets its Start at the next frame's StartAll.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            // Unity calls Awake on an added script at once, but no Awake or OnEnable is called
            // here; Start still waits for StartAll.
            var component = new T { gameObject = this, name = name };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        internal IEnumerable<MonoBehaviour> behaviours => components.OfType<MonoBehaviour>();

        public void SendMessage(string methodName, object value = null)
        {
            // A message that no component handles is silently dropped here, whereas Unity by
            // default logs an error when nothing receives it.
            foreach (var component in components.ToList())
                Engine.Call(component, methodName, value);
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) { Engine.Resume(this, routine); }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent;
    }

    public class Collider : Component { }

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
    }

    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8 }

    public class AnimationClip : Object { }

    public class Animation : Behaviour
    {
        public string playing;

        /// <summary>
        /// Records the name without checking that such a clip exists and returns nothing; Unity's
        /// Play returns false for an unknown clip.
        /// </summary>
        public void Play(string animation) { playing = animation; }
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string parameter, bool value) { bools[parameter] = value; }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class Texture : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static float Distance(Vector3 a, Vector3 b)
        {
            var d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var distance = Distance(current, target);
            if (distance <= maxDistanceDelta) return target;
            var t = maxDistanceDelta / distance;
            return new Vector3(current.x + (target.x - current.x) * t, current.y + (target.y - current.y) * t, current.z + (target.z - current.z) * t);
        }

        public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // The rotation whose forward axis points along forward, with the world's up kept up.
        public static Quaternion LookRotation(Vector3 forward)
        {
            var f = Normalized(forward);
            var r = Normalized(new Vector3(f.z, 0, -f.x)); // up × forward
            var u = new Vector3(f.y * r.z - f.z * r.y, f.z * r.x - f.x * r.z, f.x * r.y - f.y * r.x);
            float trace = r.x + u.y + f.z, s;
            if (trace > 0)
            {
                s = (float)Math.Sqrt(trace + 1) * 2;
                return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
            }
            if (r.x > u.y && r.x > f.z)
            {
                s = (float)Math.Sqrt(1 + r.x - u.y - f.z) * 2;
                return new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
            }
            if (u.y > f.z)
            {
                s = (float)Math.Sqrt(1 + u.y - r.x - f.z) * 2;
                return new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
            }
            s = (float)Math.Sqrt(1 + f.z - r.x - u.y) * 2;
            return new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, s / 4, (r.y - u.x) / s);
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            var dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            var sign = dot < 0 ? -1f : 1f;
            dot *= sign;
            float wa = 1 - t, wb = t * sign;
            if (dot < 0.9995f)
            {
                var angle = Math.Acos(dot);
                wa = (float)(Math.Sin((1 - t) * angle) / Math.Sin(angle));
                wb = (float)(Math.Sin(t * angle) / Math.Sin(angle)) * sign;
            }
            var q = new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
            var length = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
        }

        static Vector3 Normalized(Vector3 v)
        {
            var length = Vector3.Distance(v, new Vector3());
            return new Vector3(v.x / length, v.y / length, v.z / length);
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1f;
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.pressed.Contains(key);
    }

    // Kept in memory; a missing key reads 0 or "".
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) => values.TryGetValue(key, out var value) && value is int i ? i : 0;
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key) => values.TryGetValue(key, out var value) && value is string s ? s : "";
        public static void SetString(string key, string value) { values[key] = value; }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; }

        // A load asked for during a frame applies at its end.
        public static void LoadLevel(string name)
        {
            if (Array.IndexOf(Engine.scenes, name) < 0)
                Console.WriteLine("Error: no scene " + name + " in the build order");
            else
                Engine.pending = name;
        }

        public static void LoadLevel(int index) { LoadLevel(index >= 0 && index < Engine.scenes.Length ? Engine.scenes[index] : "number " + index); }

        /// <summary>
        /// Prints the URL instead of opening it in a browser as Unity does.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("Opened " + url); }

        public static void Quit()
        {
            Console.WriteLine("Quit");
            Engine.quit = true;
        }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("Log: " + message); }
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// The engine's player loop as a host drives it: the scene names in build order, the host's
    /// builder that makes a scene's objects, and frames.
    /// </summary>
    public static class Engine
    {
        public static string[] scenes = new string[0];
        public static Action<string> build;
        public static bool quit;
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static string pending;
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        static float clock;

        // The key is down for the next frame.
        public static void Press(KeyCode key) { pressed.Add(key); }

        // Every object goes (the started ones get OnDestroy), the builder makes the scene's objects, and they start.
        public static void Load(string name)
        {
            foreach (var behaviour in Behaviours().Where(behaviour => behaviour.started))
                Call(behaviour, "OnDestroy", null);
            objects.Clear();
            routines.Clear();
            Application.loadedLevel = Array.IndexOf(scenes, name);
            Application.loadedLevelName = name;
            Console.WriteLine("Scene loaded: " + name);
            build(name);
            StartAll();
        }

        // Runs one frame; says whether it ended in a scene load.
        public static bool Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            clock += Time.deltaTime;
            StartAll();
            foreach (var behaviour in Behaviours())
                if (behaviour.started && Shown(behaviour))
                    Call(behaviour, "Update", null);
            foreach (var routine in routines.ToList())
            {
                if (!Shown(routine.owner))
                    routines.Remove(routine);
                else if (clock >= routine.at)
                {
                    routines.Remove(routine);
                    Resume(routine.owner, routine.routine);
                }
            }
            // Destroyed objects are dropped without OnDestroy, which Unity would call on their
            // scripts; here only a scene load calls it.
            objects.RemoveAll(o => doomed.Any(d => Within(o.transform, d.transform)));
            doomed.Clear();
            pressed.Clear();
            var name = pending;
            pending = null;
            if (name != null)
                Load(name);
            return name != null;
        }

        // Runs the routine to its next yield; a WaitForSeconds holds it for that long in scaled time.
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            // A routine started during Update that yields null, or anything but WaitForSeconds, is
            // due at the current clock, so Frame's routine loop resumes it in the same frame.
            // Unity waits for the next frame.
            if (routine.MoveNext())
                routines.Add((owner, routine, clock + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        // Start, Update and the trigger messages are the scripts' private methods.
        internal static void Call(object target, string methodName, object value)
        {
            var method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
        }

        static void StartAll()
        {
            foreach (var behaviour in Behaviours())
            {
                if (behaviour.started || !Shown(behaviour)) continue;
                behaviour.started = true;
                Call(behaviour, "Start", null);
            }
        }

        static List<MonoBehaviour> Behaviours() => objects.SelectMany(o => o.behaviours).ToList();

        static bool Shown(MonoBehaviour behaviour) => objects.Contains(behaviour.gameObject) && behaviour.gameObject.activeInHierarchy;

        static bool Within(Transform t, Transform ancestor) => t != null && (t == ancestor || Within(t.parent, ancestor));
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }
}
