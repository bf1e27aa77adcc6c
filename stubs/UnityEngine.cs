// Stand-in for the Unity engine (UnityEngine): objects, components, scripts, plain values, saved
// settings and the small services the game's scripts call. Not the engine: no rendering, physics or
// sound output. Engine.cs runs the scripts' life, frames, coroutines and trigger contacts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => o != null;
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object o) { if (o != null) Engine.doomed.Add(o); }
        public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? (GameObject)o).kept = true;
        /// <summary>
        /// The rotation argument is ignored, so the copy keeps the original's angles, whereas Unity
        /// applies the given rotation.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Clone(original, position);

        internal Object Copy()
        {
            var copy = (Object)MemberwiseClone();
            if (copy is MonoBehaviour m) m.awoken = m.live = m.started = false;
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool active = true, kept;

        /// <summary>typeof(RectTransform) among the types makes a UI object, as in Unity.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            Engine.Refresh(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour m) Engine.Refresh(m);
            return c;
        }

        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        public void SendMessage(string methodName, object value = null)
        {
            foreach (var m in GetComponents<MonoBehaviour>()) Engine.Call(m, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    }

    /// <summary>Turns about y carry children's offsets and Translate; x and z angles are only kept.</summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition, localEulerAngles;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 at = position, angles = eulerAngles;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = at;
                eulerAngles = angles;
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Turn(localPosition, parent.eulerAngles.y);
            set => localPosition = parent == null ? value : Turn(value - parent.position, -parent.eulerAngles.y);
        }

        public Vector3 eulerAngles
        {
            get => parent == null ? localEulerAngles : localEulerAngles + new Vector3(0, parent.eulerAngles.y, 0);
            set => localEulerAngles = parent == null ? value : value - new Vector3(0, parent.eulerAngles.y, 0);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void Rotate(float x, float y, float z) => localEulerAngles += new Vector3(x, y, z);
        public void Translate(Vector3 translation) => position += Turn(translation, eulerAngles.y);

        public void LookAt(Transform target)
        {
            var to = target.position - position;
            eulerAngles = new Vector3(eulerAngles.x, (float)(Math.Atan2(to.x, to.z) * 180 / Math.PI), eulerAngles.z);
        }

        static Vector3 Turn(Vector3 v, float degrees)
        {
            double a = degrees * Math.PI / 180, cos = Math.Cos(a), sin = Math.Sin(a);
            return new Vector3((float)(v.x * cos + v.z * sin), v.y, (float)(v.z * cos - v.x * sin));
        }
    }

    public class RectTransform : Transform { }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get => on;
            set { on = value; if (this is MonoBehaviour m) Engine.Refresh(m); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        public bool allowSceneActivation;
        public bool isDone;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
    }

    public struct Quaternion
    {
        /// <summary>
        /// This returns a default struct with no fields, whereas Unity's identity is the rotation
        /// (0, 0, 0, 1).
        /// </summary>
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        /// <summary>
        /// This never returns max, whereas Unity's float Range can.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        /// <summary>
        /// Every frame is a constant 0.02 s, whereas Unity's deltaTime follows the real frame time.
        /// </summary>
        public const float deltaTime = 0.02f;
        public static float time;
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1280 by 720, whereas Unity reports the actual screen size.
        /// </summary>
        public const int width = 1280, height = 720;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        /// <summary>The host's key press, seen by GetKeyDown in the next frame.</summary>
        public static void Press(KeyCode key) => pressed.Add(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>Set by Quit; the host ends on it.</summary>
        public static bool quit;
        public static void Quit() { quit = true; Console.WriteLine("Application.Quit"); }
        /// <summary>
        /// The address is printed instead of opened.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public static class Resources
    {
        public static void UnloadUnusedAssets() { }
    }

    /// <summary>Kept in a file in the working directory, one "key=value" a line.</summary>
    public static class PlayerPrefs
    {
        public static string file = "PlayerPrefs.txt";
        static Dictionary<string, int> values;
        static Dictionary<string, int> Values => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void Save() => File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
    }

    public class Sprite : Object { }
    public class Material : Object { }
    public class AudioClip : Object { }
    public class RuntimeAnimatorController : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool mute;
        /// <summary>
        /// Nothing is played, whereas Unity would start the clip.
        /// </summary>
        public void Play() { }
    }

    public class Light : Behaviour { }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        /// <summary>
        /// This does nothing, so a trigger is never recorded as SetBool records a bool.
        /// </summary>
        public void SetTrigger(string name) { }
    }

    public class Collider : Behaviour { }
    public class BoxCollider : Collider { }
    public class CapsuleCollider : Collider { }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }
}
