// Stand-in for the Unity engine: the UnityEngine names that the scripts call, and the host's part
// (Host: loads objects, sends Awake, OnEnable, Start, FixedUpdate, Update, OnDisable, OnDestroy and
// OnApplicationPause as Unity does, resumes coroutines, steps frames).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null) && !obj.destroyed;
        }

        internal virtual Object Clone()
        {
            return (Object)MemberwiseClone();
        }

        /// <summary>
        /// Copies the object with its children and components under parent; references inside the
        /// copy point at the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Host.Copy(original, copies);
            foreach (Object c in copies.Values)
                Host.Remap(c, copies);
            copy.name = original.name + "(Clone)";
            copy.transform.parentTransform = null;
            copy.transform.parent = parent;
            if (parent == null)
                Host.roots.Add(copy);
            if (copy.activeInHierarchy)
                Host.Enable(copy);
            return copy;
        }

        /// <summary>
        /// Destroy acts at once here: OnDisable, removal from the hierarchy and OnDestroy all
        /// happen inside the call, whereas Unity defers destruction until the end of the current
        /// frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject;
            // Only a GameObject is destroyed in this stub; a component passed in is ignored, while
            // Unity removes that component from its object.
            if (!go)
                return;
            if (go.activeInHierarchy)
                Host.Disable(go);
            Transform parent = go.transform.parent;
            if (parent != null)
                parent.children.Remove(go.transform);
            else
                Host.roots.Remove(go);
            Host.Kill(go);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;
        internal List<Host.Routine> routines = new List<Host.Routine>();

        internal override Object Clone()
        {
            var copy = (MonoBehaviour)base.Clone();
            copy.awoken = copy.started = false;
            copy.routines = new List<Host.Routine>();
            return copy;
        }

        /// <summary>
        /// Runs the routine to its first yield now; the host resumes it each frame after Update.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // Returns nothing here, whereas Unity's StartCoroutine returns a Coroutine handle.
            var r = new Host.Routine { body = routine };
            routines.Add(r);
            Host.Advance(this, r);
        }

        public void StopAllCoroutines()
        {
            routines.Clear();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            AddComponent<Transform>();
        }

        public bool activeSelf { get; private set; }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parent;
                // An object counts as in the scene only once it is loaded through Host or parented
                // under a loaded root, so components added to a new unloaded object get no Awake;
                // in Unity a new GameObject is in the active scene at once.
                return activeSelf && (parent != null ? parent.gameObject.activeInHierarchy : Host.roots.Contains(this));
            }
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            component.owner = this;
            components.Add(component);
            if (activeInHierarchy)
                Host.Enable(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T)
                    return (T)(object)c;
            return default(T);
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy)
                Host.Enable(this);
            else if (was && !activeInHierarchy)
                Host.Disable(this);
        }

        public void SendMessage(string methodName, object value = null)
        {
            // A message that no component answers is skipped silently here; Unity's SendMessage by
            // default logs an error when nothing receives it.
            foreach (Component c in components.ToArray())
                Host.Send(c, methodName, value);
        }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Transform()
        {
            localScale = new Vector3(1, 1, 1);
        }

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; }
        public Vector3 localEulerAngles { get; set; }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                // Setting parent keeps localPosition here, so the world position moves with the
                // new parent; Unity's parent setter keeps the world position instead.
                if (parentTransform != null)
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null)
                    value.children.Add(this);
            }
        }

        public Vector3 position
        {
            // Only the parents' positions are added; unlike in Unity, their rotation and scale do
            // not affect position here.
            get { return parentTransform != null ? parentTransform.position + localPosition : localPosition; }
            set { localPosition = parentTransform != null ? value - parentTransform.position : value; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void Translate(Vector3 translation)
        {
            // Moves along world axes here; Unity's Translate by default moves along the object's
            // own axes.
            position = position + translation;
        }
    }

    public class Camera : Component
    {
        public Camera()
        {
            orthographicSize = 5f;
            // aspect stays 1 unless it is set; in Unity it follows the shape of the screen or
            // viewport.
            aspect = 1f;
        }

        public float orthographicSize { get; set; }
        public float aspect { get; set; }
    }

    public class Collider2D : Component
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero
        {
            get { return new Vector2(0f, 0f); }
        }

        public static Vector2 up
        {
            get { return new Vector2(0f, 1f); }
        }

        public float sqrMagnitude
        {
            get { return x * x + y * y; }
        }

        public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }

        public static Vector2 operator *(Vector2 a, float d)
        {
            return new Vector2(a.x * d, a.y * d);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0f);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }
    }

    public static class Mathf
    {
        public static int RoundToInt(float f)
        {
            return (int)Math.Round(f);
        }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        /// <summary>
        /// The max is left out.
        /// </summary>
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            // NextDouble is below 1, so max is never returned here, unlike Unity's float Range,
            // which can return max.
            return min + (float)random.NextDouble() * (max - min);
        }

        public static float RandomRange(float min, float max)
        {
            return Range(min, max);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float smoothDeltaTime { get; internal set; }

        public static float time
        {
            get { return (float)Host.now; }
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        /// <summary>
        /// Set by the host, as the device reports it.
        /// </summary>
        public static Vector3 acceleration { get; set; }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        /// <summary>
        /// Host: the key is down during the next frame.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }
    }

    public static class Application
    {
        static Application()
        {
            productName = "Game";
        }

        public static string productName { get; set; }
        public static string openedURL { get; private set; }

        public static void OpenURL(string url)
        {
            // Only records and logs the URL; nothing is opened, unlike Unity, which hands the URL
            // to the system.
            openedURL = url;
            Debug.Log("Application.OpenURL: " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine("[" + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + "] " + message);
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Only ints are held, in memory only, and they are lost when the process ends; Unity saves
        /// PlayerPrefs to disk.
        /// </summary>
        private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static void DeleteAll()
        {
            ints.Clear();
        }
    }

    /// <summary>
    /// The host's part: what Unity does with a scene's objects.
    /// </summary>
    public static class Host
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static double now;
        private static int frame;

        internal class Routine
        {
            public IEnumerator body;
            public double resumeAt;
            public int frame;
        }

        /// <summary>
        /// Puts a root object into the scene; an active one gets Awake and OnEnable.
        /// </summary>
        public static void Load(GameObject root)
        {
            roots.Add(root);
            if (root.activeSelf)
                Enable(root);
        }

        /// <summary>
        /// One frame: Start where not yet called, FixedUpdate, Update, then the coroutines due.
        /// </summary>
        public static void Step(float deltaTime)
        {
            frame++;
            now += deltaTime;
            // smoothDeltaTime equals deltaTime here; Unity smooths it over recent frames.
            Time.deltaTime = Time.smoothDeltaTime = deltaTime;
            List<MonoBehaviour> live = Live();
            foreach (MonoBehaviour mb in live)
                if (IsLive(mb) && !mb.started)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            // FixedUpdate runs once per frame here whatever the deltaTime, whereas Unity runs it
            // at a fixed timestep, zero or more times a frame; LateUpdate is not sent.
            foreach (string message in new[] { "FixedUpdate", "Update" })
                foreach (MonoBehaviour mb in live)
                    if (IsLive(mb))
                        Send(mb, message);
            foreach (MonoBehaviour mb in live)
                foreach (Routine r in mb.routines.ToArray())
                    if (IsLive(mb) && mb.routines.Contains(r) && r.frame < frame && now >= r.resumeAt - 1e-6)
                        Advance(mb, r);
            Input.keysDown.Clear();
        }

        public static void Pause(bool pause)
        {
            foreach (MonoBehaviour mb in Live())
                Send(mb, "OnApplicationPause", pause);
        }

        /// <summary>
        /// Destroys every object in the scene and sets time, input and saved prefs back.
        /// </summary>
        public static void Clear()
        {
            foreach (GameObject root in roots.ToArray())
                Object.Destroy(root);
            now = frame = 0;
            Time.deltaTime = Time.smoothDeltaTime = 0f;
            Input.acceleration = new Vector3();
            Input.keysDown.Clear();
            PlayerPrefs.DeleteAll();
        }

        /// <summary>
        /// Sets a serialized field, as a scene or prefab does.
        /// </summary>
        public static T Set<T>(this T target, string field, object value) where T : Object
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, Declared);
                if (f != null)
                {
                    f.SetValue(target, value);
                    return target;
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        internal static void Send(Component c, string message, object value = null)
        {
            if (!(c is MonoBehaviour))
                return;
            for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(message, Declared);
                if (m != null)
                {
                    object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
                    m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
                    return;
                }
            }
        }

        internal static void Advance(MonoBehaviour owner, Routine r)
        {
            if (!r.body.MoveNext())
            {
                owner.routines.Remove(r);
                return;
            }
            var wait = r.body.Current as WaitForSeconds;
            r.resumeAt = now + (wait != null ? wait.seconds : 0f);
            r.frame = frame;
        }

        internal static void Enable(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                Enable(c);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    Enable(child.gameObject);
        }

        internal static void Enable(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb != null && !mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            Send(c, "OnEnable");
        }

        internal static void Disable(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                Send(c, "OnDisable");
                var mb = c as MonoBehaviour;
                if (mb != null)
                    mb.StopAllCoroutines();
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    Disable(child.gameObject);
        }

        internal static void Kill(GameObject go)
        {
            foreach (Component c in go.components)
            {
                var mb = c as MonoBehaviour;
                if (mb != null && mb.awoken)
                    Send(mb, "OnDestroy");
                c.destroyed = true;
            }
            go.destroyed = true;
            foreach (Transform child in go.transform.children.ToArray())
                Kill(child.gameObject);
        }

        internal static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
        {
            var copy = (GameObject)original.Clone();
            copies[original] = copy;
            copy.components = new List<Component>();
            foreach (Component c in original.components)
            {
                var componentCopy = (Component)c.Clone();
                copies[c] = componentCopy;
                copy.components.Add(componentCopy);
            }
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, copies);
            return copy;
        }

        internal static void Remap(Object copy, Dictionary<Object, Object> copies)
        {
            for (Type t = copy.GetType(); t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    var value = f.GetValue(copy) as Object;
                    Object mapped;
                    if (value != null && copies.TryGetValue(value, out mapped))
                        f.SetValue(copy, mapped);
                }
            var transform = copy as Transform;
            if (transform != null)
                transform.children = transform.children.ConvertAll(child => (Transform)copies[child]);
        }

        private static bool IsLive(MonoBehaviour mb)
        {
            return mb && mb.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// The behaviours on the scene's active objects.
        /// </summary>
        private static List<MonoBehaviour> Live()
        {
            var live = new List<MonoBehaviour>();
            foreach (GameObject root in roots.ToArray())
                Collect(root, live);
            return live;
        }

        private static void Collect(GameObject go, List<MonoBehaviour> live)
        {
            if (!go.activeSelf)
                return;
            foreach (Component c in go.components)
                if (c is MonoBehaviour)
                    live.Add((MonoBehaviour)c);
            foreach (Transform child in go.transform.children)
                Collect(child.gameObject, live);
        }
    }
}
