// Stand-in for the Unity engine (UnityEngine): the object model, components, transforms, coroutines,
// time, random, logging, application, player prefs, resources and WWW, with only the members src calls.
// Scenes and prefabs are blank placeholders plus data/Scenes.txt (see Runtime.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Object
    {
        internal string m_name;
        internal bool m_destroyed;

        public string name
        {
            get { Component c = this as Component; return c != null && (object)c.m_go != null ? c.m_go.m_name : m_name; }
            set { Component c = this as Component; if (c != null && (object)c.m_go != null) c.m_go.m_name = value; else m_name = value; }
        }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        internal static bool IsDead(Object o) { return (object)o == null || o.m_destroyed; }

        public static void Destroy(Object obj) { Engine.DestroyLater(obj, 0f); }
        public static void Destroy(Object obj, float t) { Engine.DestroyLater(obj, t); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
        public static void DestroyObject(Object obj) { Engine.DestroyLater(obj, 0f); }
        public static void DestroyObject(Object obj, float t) { Engine.DestroyLater(obj, t); }
        /// <summary>
        /// This stub walks a child up to its root and keeps that whole root, whereas Unity applies
        /// DontDestroyOnLoad only to root objects and just warns for a child.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.m_go;
            if (IsDead(go)) return;
            while ((object)go.m_tr.m_parent != null) go = go.m_tr.m_parent.m_go;
            go.m_keep = true;
        }
        public static Object FindObjectOfType(Type type) { return Engine.FindObjectOfType(type); }
        public static Object Instantiate(Object original) { return Engine.Instantiate(original, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object o = Engine.Instantiate(original, null);
            GameObject go = o as GameObject ?? (o as Component)?.m_go;
            if ((object)go != null) { go.m_tr.localPosition = position; go.m_tr.localRotation = rotation; }
            return o;
        }

        public static implicit operator bool(Object exists) { return !IsDead(exists); }
        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsDead(x), yn = IsDead(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public override bool Equals(object other)
        {
            if (other == null) return m_destroyed;
            return other is Object o && this == o;
        }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
    }

    public class Component : Object
    {
        internal GameObject m_go;
        internal bool m_awoken, m_started;

        public GameObject gameObject { get { return m_go; } }
        public Transform transform { get { return (object)m_go == null ? null : m_go.m_tr; } }
        public Collider collider { get { return m_go.GetComponent<Collider>(); } }
        public T GetComponent<T>() { return m_go.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_go.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return Engine.StartCoroutineByName(this, methodName); }
        public void StopCoroutine(string methodName) { Engine.StopCoroutine(this, methodName); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.InvokeRepeating(this, methodName, time, repeatRate); }
    }

    public sealed class GameObject : Object
    {
        internal Transform m_tr;
        internal List<Component> m_comps = new List<Component>();
        internal bool m_active = true, m_keep, m_asset;
        internal string m_tag = "Untagged";
        internal string m_prefab; // the original an Instantiate cloned, for the host's text view

        internal GameObject(string name)
        {
            m_name = name;
            m_tr = new Transform();
            m_tr.m_go = this;
        }

        public Transform transform { get { return m_tr; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_active; } }
        public bool activeInHierarchy
        {
            get { return m_active && !m_destroyed && ((object)m_tr.m_parent == null || m_tr.m_parent.m_go.activeInHierarchy); }
        }
        public void SetActive(bool value)
        {
            if (m_active == value) return;
            bool was = activeInHierarchy;
            m_active = value;
            bool now = activeInHierarchy;
            if (!was && now) Engine.OnActivated(this);
            if (was && !now) Engine.OnDeactivated(this);
        }
        public T GetComponent<T>()
        {
            if (m_tr is T tr) return tr;
            foreach (Component c in m_comps) if (!c.m_destroyed && c is T t) return t;
            // When no component of T exists and the type is blankable, this stub adds a blank one
            // and returns it, where Unity returns null.
            if (!m_destroyed && Engine.IsBlankable(typeof(T))) return (T)(object)Engine.AddComponent(this, typeof(T));
            return default(T);
        }
        public Component GetComponent(string type)
        {
            Type t = Engine.FindType(type);
            if (t == null) return null;
            foreach (Component c in m_comps) if (!c.m_destroyed && t.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_comps) if (!c.m_destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }
        internal T[] GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            Collect(this, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, List<T> list)
        {
            if (!go.activeInHierarchy) return;
            if (go.m_tr is T tr) list.Add(tr);
            foreach (Component c in go.m_comps) if (!c.m_destroyed && c is T t) list.Add(t);
            foreach (Transform ch in go.m_tr.m_children) Collect(ch.m_go, list);
        }
        public Component AddComponent(string className)
        {
            Type t = Engine.FindType(className);
            if (t == null) { Debug.LogError("AddComponent: no class " + className); return null; }
            return Engine.AddComponent(this, t);
        }
        public static GameObject Find(string name) { return Engine.FindActive(name); }
        public static GameObject FindGameObjectWithTag(string tag) { return Engine.FindWithTag(tag); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        /// <summary>
        /// localEulerAngles and localRotation are separate values here, unlike Unity, where setting
        /// one changes the other.
        /// </summary>
        public Vector3 localEulerAngles { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        /// <summary>
        /// Unlike Unity's public lossyScale, this one is private and multiplies the local scales up
        /// the chain axis by axis, ignoring rotation.
        /// </summary>
        Vector3 lossyScale
        {
            get
            {
                Vector3 s = localScale;
                if ((object)m_parent == null) return s;
                Vector3 p = m_parent.lossyScale;
                return new Vector3(s.x * p.x, s.y * p.y, s.z * p.z);
            }
        }
        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
        /// <summary>
        /// World position ignores rotation, unlike Unity: it is the parent's position plus the
        /// local position scaled per axis by the parent's lossy scale, so a parent at (10,0,0) with
        /// scale (2,2,2) puts local (1,1,1) at (12,2,2); the setter inverts this, and an axis of
        /// zero scale gives local 0.
        /// </summary>
        public Vector3 position
        {
            get
            {
                if ((object)m_parent == null) return localPosition;
                Vector3 pp = m_parent.position, ps = m_parent.lossyScale, l = localPosition;
                return new Vector3(pp.x + ps.x * l.x, pp.y + ps.y * l.y, pp.z + ps.z * l.z);
            }
            set
            {
                if ((object)m_parent == null) { localPosition = value; return; }
                Vector3 pp = m_parent.position, ps = m_parent.lossyScale;
                localPosition = new Vector3(Div(value.x - pp.x, ps.x), Div(value.y - pp.y, ps.y), Div(value.z - pp.z, ps.z));
            }
        }
        public Transform parent
        {
            get { return m_parent; }
            set
            {
                if ((object)value == (object)m_parent) return;
                GameObject go = m_go;
                bool was = go.activeInHierarchy;
                Vector3 world = position, scale = lossyScale;
                if ((object)m_parent != null) m_parent.m_children.Remove(this); else Engine.s_roots.Remove(go);
                m_parent = value;
                if ((object)value != null) value.m_children.Add(this); else if (!go.m_asset) Engine.s_roots.Add(go);
                position = world;
                Vector3 ps = (object)value == null ? Vector3.one : value.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
                bool now = go.activeInHierarchy;
                if (!was && now) Engine.OnActivated(go);
                if (was && !now) Engine.OnDeactivated(go);
            }
        }
        public int childCount { get { return m_children.Count; } }
        public Transform Find(string name) { return Engine.FindPath(this, name, true); }
        public Transform FindChild(string name) { return Engine.FindPath(this, name, true); }
        public Transform GetChild(int index) { return m_children[index]; }
        public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal string m_method;
        internal object m_wait;
        internal float m_until;
        internal int m_frame;
        internal bool m_done;
    }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_done;
        public bool isDone { get { return m_done; } }
    }

    public struct Vector2
    {
        public float x;
        public float y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return default(Vector2); } }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return default(Vector3); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        /// <summary>
        /// Prints each float in the default culture format, unlike Unity, which rounds to a fixed
        /// number of decimals.
        /// </summary>
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }
        public static Quaternion Euler(float x, float y, float z)
        {
            double r = Math.PI / 360.0, cx = Math.Cos(x * r), sx = Math.Sin(x * r), cy = Math.Cos(y * r), sy = Math.Sin(y * r), cz = Math.Cos(z * r), sz = Math.Sin(z * r);
            return new Quaternion((float)(sx * cy * cz + cx * sy * sz), (float)(cx * sy * cz - sx * cy * sz),
                (float)(cx * cy * sz - sx * sy * cz), (float)(cx * cy * cz + sx * sy * sz));
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; this.a = 1f; }
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
    }

    public static class Mathf
    {
        public const float Rad2Deg = 57.29578f;
        public static int Abs(int value) { return Math.Abs(value); }
        public static float Atan(float f) { return (float)Math.Atan(f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static float Max(float a, float b) { return Math.Max(a, b); }
        public static int Max(int a, int b) { return Math.Max(a, b); }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
    }

    public static class Time
    {
        internal static float s_time, s_delta;
        internal static int s_frame;
        public static float time { get { return s_time; } }
        public static float deltaTime { get { return s_delta; } }
        /// <summary>
        /// fixedTime and realtimeSinceStartup return the same value as time here, whereas in Unity
        /// fixedTime steps by the fixed timestep and realtimeSinceStartup is wall-clock time
        /// unaffected by timeScale.
        /// </summary>
        public static float fixedTime { get { return s_time; } }
        public static float realtimeSinceStartup { get { return s_time; } }
        public static int frameCount { get { return s_frame; } }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Random
    {
        static readonly System.Random s_rand = new System.Random();
        public static int Range(int min, int max) { return max <= min ? min : s_rand.Next(min, max); }
        public static float value { get { return (float)s_rand.NextDouble(); } }
    }

    public static class Debug
    {
        static StreamWriter s_log;
        static readonly object s_lock = new object();
        /// <summary>
        /// Messages go only to log.txt in the save folder, recreated empty at the first message of
        /// a run and prefixed with frame and time; Unity writes to its console and player log. A
        /// failing write is dropped.
        /// </summary>
        internal static void Write(string level, object message)
        {
            lock (s_lock)
            {
                try
                {
                    if (s_log == null)
                        s_log = new StreamWriter(new FileStream(Path.Combine(Application.persistentDataPath, "log.txt"), FileMode.Create, FileAccess.Write, FileShare.ReadWrite)) { AutoFlush = true };
                    s_log.WriteLine("[" + Time.frameCount + " " + Time.time.ToString("0.00") + "] " + level + message);
                }
                catch (IOException) { }
            }
        }
        public static void Log(object message) { Write("", message); }
        public static void LogError(object message) { Write("ERROR ", message); }
    }

    public enum RuntimePlatform
    {
        OSXPlayer, OSXWebPlayer, WindowsWebPlayer, IPhonePlayer, Android,
        WindowsPlayer
    }

    public static class Application
    {
        static string s_persistent;
        internal static string s_level = "";
        internal static bool s_quit;

        // A desktop player: the config managers read their XML straight from the files.
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
        // ResourcePath puts its writable folder at dataPath + "/../bsm/", so dataPath lies in the save folder.
        public static string dataPath
        {
            get { string p = Path.Combine(persistentDataPath, "Data"); Directory.CreateDirectory(p); return p; }
        }
        /// <summary>
        /// GAME_SAVE_DIR, else a save folder under the working directory, created on first use;
        /// Unity's is a fixed per-user folder chosen by the platform.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_persistent == null)
                {
                    string env = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
                    string p = Path.GetFullPath(string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), "save") : env);
                    Directory.CreateDirectory(p);
                    s_persistent = p;
                }
                return s_persistent;
            }
        }
        public static string streamingAssetsPath { get { return Engine.DataDir; } }
        public static string loadedLevelName { get { return s_level; } }
        public static void LoadLevel(string name) { Engine.RequestLoad(name, false, null); }
        public static AsyncOperation LoadLevelAsync(string levelName) { AsyncOperation op = new AsyncOperation(); Engine.RequestLoad(levelName, false, op); return op; }
        public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { AsyncOperation op = new AsyncOperation(); Engine.RequestLoad(levelName, true, op); return op; }
        /// <summary>
        /// Only logs the URL; Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
        public static void Quit() { Debug.Log("Application.Quit"); s_quit = true; }
    }

    // Kept as "key<TAB>type<TAB>value" lines in <persistentDataPath>/PlayerPrefs.txt, written on each change.
    public static class PlayerPrefs
    {
        static Dictionary<string, KeyValuePair<char, string>> s_prefs;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
        static string Esc(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unesc(string s)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length) { char c = s[++i]; sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c); }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }
        static Dictionary<string, KeyValuePair<char, string>> Prefs
        {
            get
            {
                if (s_prefs == null)
                {
                    s_prefs = new Dictionary<string, KeyValuePair<char, string>>();
                    if (File.Exists(FilePath))
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            string[] f = line.Split('\t');
                            if (f.Length == 3 && f[1].Length == 1) s_prefs[Unesc(f[0])] = new KeyValuePair<char, string>(f[1][0], Unesc(f[2]));
                        }
                }
                return s_prefs;
            }
        }
        static void Set(string key, char type, string value)
        {
            Prefs[key] = new KeyValuePair<char, string>(type, value);
            Save();
        }
        static string Get(string key, char type)
        {
            KeyValuePair<char, string> v;
            return Prefs.TryGetValue(key, out v) && v.Key == type ? v.Value : null;
        }
        public static int GetInt(string key, int defaultValue) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v); }
        public static void SetInt(string key, int value) { Set(key, 'i', value.ToString()); }
        public static float GetFloat(string key, float defaultValue) { string v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static string GetString(string key) { return Get(key, 's') ?? ""; }
        public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Prefs.Remove(key)) Save(); }
        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, KeyValuePair<char, string>> kv in Prefs) lines.Add(Esc(kv.Key) + "\t" + kv.Value.Key + "\t" + Esc(kv.Value.Value));
            File.WriteAllLines(FilePath, lines);
        }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Engine.LoadResource(path); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            GameObject go = Engine.LoadResource(path);
            if (systemTypeInstance == typeof(GameObject) || !typeof(Component).IsAssignableFrom(systemTypeInstance)) return go;
            foreach (Component c in go.m_comps) if (systemTypeInstance.IsInstanceOfType(c)) return c;
            // A component type the loaded object lacks is added blank when blankable, where
            // Unity's Resources.Load returns null.
            return Engine.IsBlankable(systemTypeInstance) ? Engine.AddComponent(go, systemTypeInstance) : null;
        }
        /// <summary>
        /// Frees nothing and is done at once, unlike Unity, which unloads unreferenced assets.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_done = true }; }
    }

    // file:// URLs and plain paths are read from disk; http:// is fetched at once (host rewritten by
    // GAME_ADDRESS_MAP), so the request is done when the constructor returns.
    public sealed class WWW
    {
        byte[] m_bytes = new byte[0];
        string m_error;

        public WWW(string url)
        {
            try
            {
                if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    string mapped = Engine.MapUrl(url);
                    Debug.Log("WWW " + url + (mapped != url ? " -> " + mapped : ""));
                    using (System.Net.Http.HttpClient http = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                    using (System.Net.Http.HttpResponseMessage r = http.GetAsync(mapped).GetAwaiter().GetResult())
                    {
                        m_bytes = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                        if (!r.IsSuccessStatusCode) m_error = (int)r.StatusCode + " " + r.ReasonPhrase;
                    }
                }
                else
                {
                    string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? url.Substring(7) : url;
                    m_bytes = File.ReadAllBytes(path);
                }
            }
            catch (Exception e)
            {
                m_bytes = new byte[0];
                m_error = e.Message;
                Debug.Log("WWW " + url + " failed: " + e.Message);
            }
        }
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public string error { get { return m_error; } }
        public string text
        {
            get
            {
                string s = System.Text.Encoding.UTF8.GetString(m_bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }
        public byte[] bytes { get { return m_bytes; } }
        // No asset bundles are built: every bundle load finds none.
        public AssetBundle assetBundle { get { return null; } }
        public void Dispose() { }
    }

    public sealed class AssetBundle : Object
    {
        /// <summary>
        /// Always null, unlike Unity's AssetBundle.Load, which returns the named asset.
        /// </summary>
        public Object Load(string name, Type type) { return null; }
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public class TextAsset : Object
    {
        internal string m_text = "";
    }
    public sealed class AudioClip : Object { }

    public sealed class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Plays no sound: isPlaying stays true until Pause or Stop, while in Unity it turns false
        /// when a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
    }

    public sealed class AudioListener : Behaviour { }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 1f;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }
    public class BoxCollider : Collider { }

    public sealed class Animation : Behaviour
    {
        /// <summary>
        /// Both always return true and play nothing; Unity returns false when there is no default
        /// clip or no clip of that name.
        /// </summary>
        public bool Play() { return true; }
        public bool Play(string animation) { return true; }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 960 by 640 screen, unlike Unity, which reports the real window size.
        /// </summary>
        public static int width { get { return 960; } }
        public static int height { get { return 640; } }
    }

    public static class Input
    {
        /// <summary>
        /// Always false: no key input reaches this stub.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) { return false; }
    }
    public enum KeyCode { S }

    public class AndroidJavaObject : IDisposable
    {
        /// <summary>
        /// No Java is called: both return the type's default, unlike Unity on Android, which calls
        /// the Java method.
        /// </summary>
        public ReturnType Call<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}
