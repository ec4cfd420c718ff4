// Stand-in for the Unity engine (namespace UnityEngine). No rendering, no physics: a plain object tree,
// the MonoBehaviour life cycle, coroutines and invokes on a frame loop in simulated time, scenes built by
// the builders the host registers, and PlayerPrefs kept in a file. Only what the game, the other
// stand-ins and the host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string mName;
        public virtual string name { get => mName; set => mName = value; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) =>
            a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        /// <summary>
        /// Destroys at once and runs OnDestroy inside this call, unlike Unity, which destroys at
        /// the end of the frame.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject go)
            {
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                Engine.roots.Remove(go);
                Engine.Kill(go);
            }
            else if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                Engine.Kill(c);
            }
        }

        /// <summary>
        /// Takes only a GameObject: a component throws InvalidCastException here, while Unity
        /// accepts one and keeps its object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).transform.root.gameObject.kept = true;

        /// <summary>
        /// Only a GameObject can be copied here; Unity also copies a component together with its
        /// object.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Engine.Copy((GameObject)original, map);
            foreach (var k in map.Values.OfType<Component>())
                for (var t = k.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(k) is Object v && map.TryGetValue(v, out var m))
                            f.SetValue(k, m);
            Engine.Awaken(copy);
            return map[original];
        }

        /// <summary>
        /// MemberwiseClone copies every field, private ones too, and shares lists and arrays with
        /// the original. Unity's Instantiate copies serialized fields and gives lists of their own.
        /// </summary>
        internal Object Clone() => (Object)MemberwiseClone();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, kept, prefab;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.roots.Add(this);
        }

        /// <summary>The scene object of that name, inactive ones included (the host shows and clicks those too).</summary>
        public static GameObject Find(string name) => Engine.All().FirstOrDefault(go => go.name.Trim() == name);

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool isPrefab => transform.root.gameObject.prefab;

        /// <summary>
        /// Unlike Unity, no OnEnable or OnDisable is called; activating only wakes scripts that
        /// have not yet woken.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (value) Engine.Awaken(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInParent<T>() where T : class
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.GetComponent<T>() is T c) return c;
            return null;
        }
        public T GetComponentInChildren<T>() where T : class
        {
            if (GetComponent<T>() is T c) return c;
            foreach (var child in transform.children)
                if (child.gameObject.GetComponentInChildren<T>() is T d) return d;
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            Engine.Awaken(this);
            return c;
        }

        /// <summary>Calls the named method, private ones too, on every script of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (var mb in components.OfType<MonoBehaviour>().ToList())
                received |= Engine.Call(mb, methodName, value);
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() where T : class => gameObject.GetComponentInParent<T>();
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: turning it off stops Start and Update, but no OnDisable is called as in
        /// Unity.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Timed { owner = this, method = methodName, due = Engine.time + time, rate = repeatRate });
        public void CancelInvoke(string methodName) =>
            Engine.invokes.RemoveAll(t => t.owner == this && t.method == methodName);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Engine.Resume(c);
            return c;
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        internal Transform mParent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation;

        /// <summary>
        /// Only the world position survives reparenting here; Unity's parent setter also keeps
        /// world rotation and scale.
        /// </summary>
        public Transform parent
        {
            get => mParent;
            set
            {
                var world = position;
                if (mParent != null) mParent.children.Remove(this); else Engine.roots.Remove(gameObject);
                mParent = value;
                if (value != null) value.children.Add(this); else Engine.roots.Add(gameObject);
                position = world;
            }
        }
        public Transform root => mParent == null ? this : mParent.root;
        public Vector3 lossyScale => mParent == null ? localScale : Vector3.Scale(mParent.lossyScale, localScale);

        // World position: the parent's world position plus the parent's scale times the local one.
        public Vector3 position
        {
            // Rotation plays no part in world position here, unlike Unity.
            get => mParent == null ? localPosition : mParent.position + Vector3.Scale(mParent.lossyScale, localPosition);
            set
            {
                if (mParent == null) { localPosition = value; return; }
                Vector3 d = value - mParent.position, s = mParent.lossyScale;
                localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place here, while Unity reorders root objects as well.
            if (mParent == null) return;
            mParent.children.Remove(this);
            mParent.children.Insert(Math.Min(index, mParent.children.Count), this);
        }
        public void Rotate(Vector3 eulers) => localRotation = Quaternion.Euler(localRotation.eulerAngles + eulers);
    }

    public class Collider : Behaviour { }
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        // Stands in for the speaker: it writes the clip's name.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) =>
            Debug.Log("(sound) " + clip.name);
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Unity looks for an enabled camera tagged MainCamera; this returns the first Camera in
        /// tree order, inactive objects included.
        /// </summary>
        public static Camera main => Engine.All().Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) => this.text = text;
    }

    public class YieldInstruction { }
    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double due;
        internal Func<bool> waitWhile;
    }
    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
    // No time scale here, so real time and game time are the same.
    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float time) : base(time) { }
    }
    public class WaitWhile : YieldInstruction
    {
        internal readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) => this.predicate = predicate;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        /// <summary>Loads the scene at the end of the current frame.</summary>
        public static void LoadLevel(string name) => Engine.pendingLevel = name;
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 0.02 seconds here.
        /// </summary>
        public static float deltaTime => Engine.frame;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The machine name here, not the device-specific identifier Unity gives.
        /// </summary>
        public static string deviceUniqueIdentifier => Environment.MachineName;
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) => rng = new System.Random(seed);
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
    }

    public static class Mathf
    {
        public static float Floor(float f) => MathF.Floor(f);
    }

    public static class Resources
    {
        /// <summary>Reads Resources/&lt;path&gt;.json beside the program.</summary>
        public static T Load<T>(string path) where T : Object =>
            new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json"))) as T;
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    /// <summary>Kept in a file in the folder the program starts in, written on every change.</summary>
    public static class PlayerPrefs
    {
        public class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }
        const string file = "PlayerPrefs.json";
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        static Store store;
        static Store data => store ??= File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file), options) : new Store();
        static void Save() => File.WriteAllText(file, JsonSerializer.Serialize(data, options));

        public static int GetInt(string key, int defaultValue = 0) => data.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => data.floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => data.strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) { data.ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { data.floats[key] = value; Save(); }
        public static void SetString(string key, string value) { data.strings[key] = value; Save(); }
        public static void DeleteAll() { store = new Store(); Save(); }
    }

    /// <summary>
    /// The stand-in's own control: scene builders, the frame loop in simulated time, and the
    /// bookkeeping of objects, coroutines and invokes.
    /// </summary>
    public static class Engine
    {
        public const float frame = 0.02f;
        public static double time { get; private set; }
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Timed> invokes = new List<Timed>();
        internal static string pendingLevel;
        static bool building;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal class Timed { public MonoBehaviour owner; public string method; public double due; public float rate; }

        /// <summary>Destroys every root object not kept by DontDestroyOnLoad and builds the named scene.</summary>
        public static void LoadScene(string name)
        {
            foreach (var go in roots.ToList())
                if (!go.kept) Object.Destroy(go);
            Application.loadedLevelName = name;
            Debug.Log("== scene " + name);
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            foreach (var go in roots.ToList()) Awaken(go);
        }

        /// <summary>Keeps the object out of the scene: no Awake, Start or Update, not found.</summary>
        public static void MakePrefab(GameObject go)
        {
            go.prefab = true;
            roots.Remove(go);
        }

        public static void Advance(float seconds)
        {
            for (int n = (int)Math.Round(seconds / frame); n > 0; n--) Step();
        }

        /// <summary>Starts again from nothing: no objects, no time, empty prefs.</summary>
        public static void Reset()
        {
            foreach (var go in roots.ToList()) Object.Destroy(go);
            routines.Clear();
            invokes.Clear();
            pendingLevel = null;
            time = 0;
            Application.loadedLevelName = "";
            PlayerPrefs.DeleteAll();
        }

        /// <summary>The scene's objects, inactive ones included, in tree order.</summary>
        public static IEnumerable<GameObject> All() => roots.ToList().SelectMany(Tree);
        static IEnumerable<GameObject> Tree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

        static void Step()
        {
            time += frame;
            var live = All().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
            foreach (var mb in live)
                if (Alive(mb) && !mb.started)
                {
                    mb.started = true;
                    if (Run(mb, "Start", null) is IEnumerator e) mb.StartCoroutine(e);
                }
            foreach (var mb in live)
                if (Alive(mb)) Call(mb, "Update", null);
            foreach (var t in invokes.ToList())
            {
                if (t.owner.destroyed) invokes.Remove(t);
                else if (time >= t.due - 1e-6)
                {
                    if (t.rate > 0) t.due += t.rate; else invokes.Remove(t);
                    Call(t.owner, t.method, null);
                }
            }
            foreach (var c in routines.ToList())
            {
                if (c.owner.destroyed) routines.Remove(c);
                else if (c.waitWhile != null ? !c.waitWhile() : time >= c.due - 1e-6) Resume(c);
            }
            if (pendingLevel != null)
            {
                var level = pendingLevel;
                pendingLevel = null;
                LoadScene(level);
            }
        }

        static bool Alive(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;

        internal static void Resume(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); more = false; }
            if (!more) { routines.Remove(c); return; }
            c.waitWhile = (c.routine.Current as WaitWhile)?.predicate;
            // yield return null (or anything else) waits for the next frame.
            c.due = time + ((c.routine.Current as WaitForSeconds)?.seconds ?? frame / 2);
            if (!routines.Contains(c)) routines.Add(c);
        }

        /// <summary>Awake for each script that comes alive on an active object in the scene.</summary>
        internal static void Awaken(GameObject go)
        {
            if (building || go.isPrefab || !go.activeInHierarchy) return;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                if (!mb.awoken && !mb.destroyed)
                {
                    mb.awoken = true;
                    Call(mb, "Awake", null);
                }
            foreach (var child in go.transform.children.ToList()) Awaken(child.gameObject);
        }

        internal static void Kill(Object o)
        {
            o.destroyed = true;
            if (o is GameObject go)
            {
                foreach (var c in go.components.ToList()) Kill(c);
                foreach (var child in go.transform.children.ToList()) Kill(child.gameObject);
            }
            else if (o is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy", null);
        }

        internal static GameObject Copy(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { active = src.active };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            go.transform.localRotation = src.transform.localRotation;
            foreach (var c in src.components.Where(c => !(c is Transform)))
            {
                var k = (Component)c.Clone();
                k.gameObject = go;
                if (k is MonoBehaviour mb) mb.awoken = mb.started = false;
                go.components.Add(k);
                map[c] = k;
            }
            foreach (var child in src.transform.children)
            {
                var t = Copy(child.gameObject, map).transform;
                roots.Remove(t.gameObject);
                t.mParent = go.transform;
                go.transform.children.Add(t);
            }
            return go;
        }

        /// <summary>Calls a method by name, private ones and those of base classes included; false when there is none.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object arg)
        {
            if (Find(mb.GetType(), name) == null) return false;
            Run(mb, name, arg);
            return true;
        }

        static object Run(MonoBehaviour mb, string name, object arg)
        {
            var m = Find(mb.GetType(), name);
            if (m == null) return null;
            var ps = m.GetParameters();
            // Unlike Unity's SendMessage, an argument of another type is converted: the host's
            // text "3" reaches an int parameter as 3. Text that cannot be converted throws before
            // the method runs.
            object[] args = ps.Length == 0 ? null : new[] {
                arg == null || ps[0].ParameterType.IsInstanceOfType(arg) ? arg : Convert.ChangeType(arg, ps[0].ParameterType, CultureInfo.InvariantCulture) };
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
        }

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }
    }
}
