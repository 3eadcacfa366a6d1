// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): only the members that the game's
// scripts, the example and the tests call, plus Engine, the frame loop and scene registry that the
// Unity player would run. Frames advance a fixed 0.02 s clock.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static T FindObjectOfType<T>() where T : Component
        {
            return Engine.components.OfType<T>().FirstOrDefault(c => c.gameObject.activeInHierarchy);
        }

        // As in Unity, a destroyed object equals null.
        public static bool operator ==(Object a, Object b)
        {
            return a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        internal bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            Engine.components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>()
        {
            var found = components.OfType<T>().ToList();
            foreach (var child in transform.children.Where(c => c.gameObject.activeSelf))
                found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            return found.ToArray();
        }

        /// <summary>
        /// Only this object's own behaviours get OnDisable, and activating sends no OnEnable; Unity
        /// also notifies behaviours on child objects and calls OnEnable when an object becomes
        /// active.
        /// </summary>
        public void SetActive(bool value)
        {
            bool disabling = activeSelf && !value;
            activeSelf = value;
            if (disabling)
                foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray()) Engine.Send(behaviour, "OnDisable");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public static void print(object message) => Console.WriteLine(message);
    }

    public class Transform : Component
    {
        /// <summary>
        /// A plain field here: moving a parent leaves its children where they are, while in Unity a
        /// child's position follows its parent.
        /// </summary>
        public Vector3 position;
        public Vector3 eulerAngles;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }

        /// <summary>
        /// Matches only a direct child's exact name, so a path such as "a/b" finds nothing, unlike
        /// Unity's Find, which follows the path.
        /// </summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => c.name == childName);
        public Transform FindChild(string childName) => Find(childName);
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => (float)Math.Sqrt(sqrMagnitude);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color green => new Color(0, 1, 0, 1);

        public static Color Lerp(Color from, Color to, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static int frameCount;
        /// <summary>
        /// Advanced by 0.02 per frame in Engine.Frame instead of by the wall clock Unity reads, so
        /// it always equals frames times 0.02.
        /// </summary>
        public static float realtimeSinceStartup;
        public static float deltaTime => Engine.FrameSeconds * timeScale;
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        public static void InitState(int seed) => generator = new System.Random(seed);
        public static int Range(int min, int max) => generator.Next(min, max);
        public static float Range(float min, float max) => min + (max - min) * generator.Next(1000001) / 1000000f;
    }

    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values => values ??= File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteAll() => Values.Clear();
        public static void Save() => File.WriteAllLines(FileName, Values.Select(pair => pair.Key + "=" + pair.Value));
    }

    public static class Application
    {
        internal static string pending;
        public static void LoadLevel(string scene) => pending = scene;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("warning: " + message);
        public static void LogError(object message) => Console.WriteLine("error: " + message);
        /// <summary>
        /// Draws nothing; Unity draws the ray in the editor's Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 direction, Color color, float duration) { }
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        // Every active collider that the segment enters; one that holds the start is not hit.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            return Engine.components.OfType<Collider>()
                .Where(c => c.gameObject.activeInHierarchy && Enters(c, origin, direction, maxDistance))
                .Select(c => new RaycastHit { collider = c }).ToArray();
        }

        static bool Enters(Collider collider, Vector3 origin, Vector3 direction, float length)
        {
            Vector3 toCenter = collider.transform.position - origin;
            if (toCenter.magnitude <= collider.radius) return false;
            float along = (toCenter.x * direction.x + toCenter.y * direction.y + toCenter.z * direction.z) / direction.magnitude;
            float scale = Math.Clamp(along, 0, length) / direction.magnitude;
            var closest = new Vector3(direction.x * scale, direction.y * scale, direction.z * scale);
            return (toCenter - closest).magnitude <= collider.radius;
        }
    }

    // A sphere around its object's position.
    public class Collider : Component
    {
        public bool isTrigger;
        public float radius = 0.5f;
    }

    public class Light : Behaviour { }

    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class NavMeshAgent : Behaviour { }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Plays nothing; Unity plays the clip once on this source.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Animation : Behaviour
    {
        string playing;

        public bool Play(string animation)
        {
            playing = animation;
            return true;
        }

        /// <summary>
        /// Stays true for the last name played until another Play, whereas Unity's IsPlaying turns
        /// false once the clip ends.
        /// </summary>
        public bool IsPlaying(string animation) => playing == animation;
    }

    /// <summary>
    /// What the Unity player does: registered scenes, and frames. A frame runs Awake then Start for
    /// newly active behaviours in creation order, FixedUpdate while unfrozen, trigger enter and exit
    /// between active colliders, Update; a scene asked for by Application.LoadLevel is built at its
    /// end, after every object is destroyed.
    /// </summary>
    public static class Engine
    {
        internal const float FrameSeconds = 0.02f;
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string scene;
        internal static readonly List<Component> components = new List<Component>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Returns true when the frame ended by building a scene.
        public static bool Frame()
        {
            foreach (var behaviour in Behaviours(false).Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            foreach (var behaviour in Behaviours(false).Where(b => b.enabled && !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            if (Time.timeScale > 0)
                foreach (var behaviour in Behaviours(true)) Send(behaviour, "FixedUpdate");
            Triggers();
            foreach (var behaviour in Behaviours(true)) Send(behaviour, "Update");
            Time.frameCount++;
            Time.realtimeSinceStartup += FrameSeconds;
            if (Application.pending == null) return false;
            foreach (var component in components)
                component.destroyed = component.gameObject.destroyed = true;
            components.Clear();
            touching.Clear();
            scene = Application.pending;
            Application.pending = null;
            scenes[scene]();
            return true;
        }

        static MonoBehaviour[] Behaviours(bool running)
        {
            return components.OfType<MonoBehaviour>()
                .Where(b => b.gameObject.activeInHierarchy && (!running || b.enabled && b.started)).ToArray();
        }

        static void Triggers()
        {
            var colliders = components.OfType<Collider>().Where(c => c.gameObject.activeInHierarchy).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Any overlapping pair with a trigger gets the messages; Unity sends trigger
                    // messages only when at least one of the two has a Rigidbody.
                    if ((a.isTrigger || b.isTrigger) && (a.transform.position - b.transform.position).magnitude < a.radius + b.radius)
                        now.Add((a, b));
                }
            foreach (var (a, b) in now.Except(touching)) Touch(a, b, "OnTriggerEnter");
            foreach (var (a, b) in touching.Except(now)) Touch(a, b, "OnTriggerExit");
            touching = now;
        }

        static void Touch(Collider a, Collider b, string message)
        {
            foreach (var behaviour in a.gameObject.components.OfType<MonoBehaviour>()) Send(behaviour, message, b);
            foreach (var behaviour in b.gameObject.components.OfType<MonoBehaviour>()) Send(behaviour, message, a);
        }

        // Calls the named method, private ones too; as in Unity, an exception is logged and play goes on.
        internal static void Send(MonoBehaviour target, string message, params object[] arguments)
        {
            var key = (target.GetType(), message);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(target, arguments);
            }
            catch (TargetInvocationException exception)
            {
                Debug.LogError(exception.InnerException.GetType().Name + " in " + key.Item1.Name + "." + message);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1;
        public Sprite sprite;
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0f, 1f); }
    }

    public class Text : Behaviour
    {
        public string text;
    }

    public struct ColorBlock
    {
        public Color normalColor;
    }

    public class Button : Behaviour
    {
        public ColorBlock colors;
    }
}
