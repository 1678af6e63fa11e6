// Stand-in for the Unity engine's runtime: the player loop (Awake, Start, FixedUpdate, Update,
// coroutines, invokes, deferred Destroy, OnDestroy, OnLevelWasLoaded; never Reset), scene loading
// from data/Scenes.txt, blank placeholders, Resources, Instantiate, components and methods by name,
// and the GAME_ADDRESS_MAP address setting. Engine.Boot/Tick are the host's entry.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the components of scene objects in one list and drives them by reflection. Boot builds
    /// the start scene from the Scenes.txt rows. Each Tick advances Time, starts newly awoken
    /// scripts, runs FixedUpdate steps and Update, then runs invokes, coroutines and due destroys,
    /// and last of all a requested level load. Components made during a load or an Instantiate
    /// collect in s_deferAwake and wake together once wiring or field copying is done. Resources
    /// assets are flagged m_asset, and their components never join the loop.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> s_roots = new List<GameObject>();
        static List<Component> s_all = new List<Component>();
        static List<Coroutine> s_coroutines = new List<Coroutine>();
        static List<Invocation> s_invokes = new List<Invocation>();
        static List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
        static Dictionary<string, GameObject> s_findPlaceholders = new Dictionary<string, GameObject>();
        static Dictionary<string, GameObject> s_resources = new Dictionary<string, GameObject>();
        static List<Component> s_deferAwake;
        static string s_pendingLevel;
        static bool s_pendingAdditive;
        static AsyncOperation s_pendingOp;
        static List<string[]> s_table;
        const float FixedStep = 0.02f;
        static float s_fixedLag;

        class Invocation { public MonoBehaviour owner; public string method; public float next, rate; }

        // ---------------- host entry ----------------

        /// <summary>Loads the table's start scene; the first frame runs on the first Tick.</summary>
        public static void Boot()
        {
            try { Assembly.Load("Game"); } catch (Exception) { }
            string start = null;
            foreach (string[] row in Table) if (row[0] == "start" && row.Length > 1) start = row[1];
            if (start == null) throw new InvalidOperationException("Scenes.txt has no start row: " + TablePath);
            LoadNow(start, false, null, false);
        }

        /// <summary>Runs one frame of dt seconds of game time.</summary>
        public static void Tick(float dt)
        {
            Time.s_frame++;
            Time.s_delta = dt;
            Time.s_time += dt;
            RunStarts();
            // FixedUpdate runs in steps of 0.02 s of game time, as Unity's default fixed timestep.
            for (s_fixedLag += dt; s_fixedLag >= FixedStep; s_fixedLag -= FixedStep)
                foreach (Component c in Live()) if (Runs(c)) Call(c, "FixedUpdate");
            RunStarts();
            // LateUpdate is never sent in this stub, unlike Unity, which calls it after every
            // Update.
            foreach (Component c in Live()) if (Runs(c)) Call(c, "Update");
            RunInvokes();
            RunCoroutines();
            RunDestroys();
            if (s_pendingLevel != null)
            {
                string level = s_pendingLevel; s_pendingLevel = null;
                LoadNow(level, s_pendingAdditive, s_pendingOp, true);
            }
        }

        public static bool QuitRequested { get { return Application.s_quit; } }
        public static IList<GameObject> Roots { get { return s_roots.ToArray(); } }
        public static bool IsActive(GameObject go) { return go && go.activeInHierarchy; }
        public static string PrefabOf(GameObject go) { return go.m_prefab; }
        public static IList<Component> ComponentsOf(GameObject go) { return go.m_comps.FindAll(c => !c.m_destroyed); }

        /// <summary>The object at "Root/child/child" from the scene roots, or null; creates nothing.</summary>
        public static GameObject FindScenePath(string path)
        {
            string[] seg = path.Split(new[] { '/' }, 2);
            GameObject root = null;
            foreach (GameObject go in s_roots) if (!go.m_destroyed && go.m_name == seg[0] && (root == null || (!root.m_active && go.m_active))) root = go;
            if (root == null || seg.Length == 1) return root;
            return FindBelow(root, seg[1]);
        }

        /// <summary>The object at a '/' path below go, or null; creates nothing.</summary>
        public static GameObject FindBelow(GameObject go, string path)
        {
            Transform t = FindPath(go.m_tr, path, false);
            return t == null ? null : t.m_go;
        }

        /// <summary>The first active object, scene roots in order and depth first, that match accepts, or null; creates nothing.</summary>
        public static GameObject FindActiveWhere(Func<GameObject, bool> match)
        {
            foreach (GameObject root in s_roots.ToArray())
            {
                GameObject r = FindIn(root, match);
                if (r != null) return r;
            }
            return null;
        }

        /// <summary>Calls METHOD on every script of go that has it, as Unity's SendMessage does:
        /// a one-parameter method gets arg, a parameterless one is called without it. False if none has it.</summary>
        public static bool SendMessage(GameObject go, string method, object arg)
        {
            bool any = false;
            foreach (Component c in go.m_comps.ToArray())
            {
                if (c.m_destroyed) continue;
                MethodInfo mi = FindMethod(c.GetType(), method, arg, true);
                if (mi == null) continue;
                any = true;
                Invoke(c, mi, arg);
            }
            // With no receiver this only returns false, whereas Unity's SendMessage, by default,
            // logs an error that the message has no receiver.
            return any;
        }

        // ---------------- data folder and the scene table ----------------

        internal static string DataDir
        {
            get
            {
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                    if (a.GetName().Name == "Game" && !string.IsNullOrEmpty(a.Location))
                        return Path.Combine(Path.GetDirectoryName(a.Location), "data");
                return Path.Combine(AppContext.BaseDirectory, "data");
            }
        }
        static string TablePath { get { return Path.Combine(DataDir, "Scenes.txt"); } }

        // Rows: start|Scene ; scene|Scene|path|Scripts[|tag=Tag] ; prefab|ResourcesPath|path or .|Scripts ; wire|Script.field|path
        static List<string[]> Table
        {
            get
            {
                if (s_table == null)
                {
                    s_table = new List<string[]>();
                    if (File.Exists(TablePath))
                        foreach (string raw in File.ReadAllLines(TablePath))
                        {
                            string line = raw.Trim();
                            if (line.Length == 0 || line.StartsWith("#")) continue;
                            string[] f = line.Split('|');
                            for (int i = 0; i < f.Length; i++) f[i] = f[i].Trim();
                            s_table.Add(f);
                        }
                }
                return s_table;
            }
        }

        static void AddScripts(GameObject go, string[] row, int scriptsField)
        {
            if (row.Length > scriptsField)
                foreach (string s in row[scriptsField].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    Type t = FindType(s);
                    if (t == null) Debug.LogError("Scenes.txt: no script class " + s);
                    else Wire(AddComponent(go, t));
                }
            for (int i = scriptsField + 1; i < row.Length; i++)
                if (row[i].StartsWith("tag=")) go.m_tag = row[i].Substring(4);
                else if (row[i] == "active=false") go.m_active = false;
                else if (row[i].StartsWith("field=")) AddToList(go, row[i].Substring(6));
        }

        // field=NAME: the object (or its component of the list's element type) joins the list field NAME
        // of the nearest script above it that has one, as the prefab's wiring would.
        static void AddToList(GameObject go, string name)
        {
            for (Transform t = go.m_tr.m_parent; t != null; t = t.m_parent)
                foreach (Component c in t.m_go.m_comps)
                    if (c.GetType().GetField(name) is FieldInfo f && f.GetValue(c) is System.Collections.IList list)
                    {
                        Type et = f.FieldType.GetGenericArguments()[0];
                        list.Add(et == typeof(GameObject) ? go : go.m_comps.Find(x => et.IsInstanceOfType(x)) ?? AddComponent(go, et));
                        return;
                    }
        }

        // Serialized wiring: a table script's public engine-typed fields that hold nothing get blank
        // placeholders before Awake: the scene root of the field's name, else a child object named after the field (with the component the
        // field's type names), an AudioClip named after the field, an empty list.
        static void Wire(Component c)
        {
            Assembly engine = typeof(Engine).Assembly;
            for (Type t = c.GetType(); t != null && t.Assembly != engine; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly) continue;
                    Type ft = f.FieldType;
                    object v = f.GetValue(c);
                    // Unity leaves an unassigned object field null, so a null check in a script
                    // sees a blank object here instead.
                    if (v == null && (ft == typeof(GameObject) || IsBlankable(ft) || ft == typeof(Transform) || ft == typeof(AudioClip)))
                        f.SetValue(c, Placeholder(c.m_go, WirePath(t.Name + "." + f.Name) ?? f.Name, ft));
                    else if (v is Array a && typeof(Object).IsAssignableFrom(ft.GetElementType()))
                    {
                        for (int i = 0; i < a.Length; i++)
                            if (a.GetValue(i) == null) a.SetValue(Placeholder(c.m_go, f.Name + "[" + i + "]", ft.GetElementType()), i);
                    }
                    else if (v == null && ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                        f.SetValue(c, Activator.CreateInstance(ft));
                }
        }

        // A row "wire | <Script>.<field> | <path from the script's object>" names the object the inspector
        // put in that field, where several fields (of one or more scripts) hold the same panel.
        static string WirePath(string field)
        {
            foreach (string[] row in Table) if (row[0] == "wire" && row.Length > 2 && row[1] == field) return row[2];
            return null;
        }

        static object Placeholder(GameObject owner, string name, Type type)
        {
            if (type == typeof(AudioClip)) return new AudioClip { m_name = name };
            if (!(type == typeof(GameObject) || IsBlankable(type) || type == typeof(Transform))) return null;
            // A scene object of the field's name is what the scene would have wired (e.g. "ActionLogic").
            GameObject go = s_roots.Find(r => !r.m_destroyed && r.m_name == name) ?? FindPath(owner.m_tr, name, true).m_go;
            if (type == typeof(GameObject)) return go;
            if (type == typeof(Transform)) return go.m_tr;
            foreach (Component x in go.m_comps) if (type.IsInstanceOfType(x)) return x;
            return AddComponent(go, type);
        }

        internal static void RequestLoad(string name, bool additive, AsyncOperation op)
        {
            s_pendingLevel = name; s_pendingAdditive = additive; s_pendingOp = op;
        }

        // Unity sends OnLevelWasLoaded after every load but the first scene's.
        static void LoadNow(string name, bool additive, AsyncOperation op, bool notify)
        {
            if (!additive)
            {
                foreach (GameObject go in s_roots.ToArray()) if (!go.m_keep) DestroyNow(go);
                s_findPlaceholders.Clear();
                Application.s_level = name;
            }
            Debug.Log("LoadLevel " + name);
            s_deferAwake = new List<Component>();
            foreach (string[] row in Table)
            {
                if (row[0] == "scene" && row.Length > 2)
                {
                    if (row[1] != name) continue;
                    string[] seg = row[2].Split(new[] { '/' }, 2);
                    GameObject root = s_roots.Find(g => g.m_name == seg[0] && !g.m_keep);
                    if (root == null) { root = new GameObject(seg[0]); s_roots.Add(root); }
                    GameObject go = seg.Length == 1 ? root : FindPath(root.m_tr, seg[1], true).m_go;
                    AddScripts(go, row, 3);
                }
            }
            List<string> names = new List<string>();
            foreach (string[] row in Table) if (row[0] == "scene" && row.Length > 1 && !names.Contains(row[1])) names.Add(row[1]);
            // The level passed to OnLevelWasLoaded is the scene's position among the table's scene
            // names, 0 for a name not listed, where Unity passes the scene's build index.
            int level = Math.Max(names.IndexOf(name), 0);
            List<Component> created = s_deferAwake;
            s_deferAwake = null;
            foreach (Component c in created) if (!c.m_destroyed && !c.m_awoken && c.m_go.activeInHierarchy) Awake(c);
            if (!additive && notify)
                foreach (Component c in Live())
                    if (c is MonoBehaviour && c.m_go.activeInHierarchy) Call(c, "OnLevelWasLoaded", level);
            if (op != null) op.m_done = true;
        }

        // ---------------- type registry and methods by name ----------------

        static Dictionary<string, Type> s_types;
        static int s_typesFrom;

        internal static Type FindType(string name)
        {
            Type t;
            // The project's scripts, also where a scene is loaded before anything touched them (as in the tests).
            if (s_types == null) try { Assembly.Load("Game"); } catch (Exception) { }
            Assembly[] asms = AppDomain.CurrentDomain.GetAssemblies();
            if (s_types == null || (!s_types.ContainsKey(name) && s_typesFrom != asms.Length))
            {
                s_types = new Dictionary<string, Type>();
                s_typesFrom = asms.Length;
                foreach (Assembly a in asms)
                {
                    Type[] types;
                    try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                    foreach (Type x in types)
                        if (x != null && typeof(Component).IsAssignableFrom(x) && !x.IsAbstract)
                            if (!s_types.ContainsKey(x.Name) || x.Namespace == null) s_types[x.Name] = x;
                }
            }
            return s_types.TryGetValue(name, out t) ? t : null;
        }

        /// <summary>Engine and NGUI components may be added blank; project scripts never are.</summary>
        internal static bool IsBlankable(Type t)
        {
            return t.Assembly == typeof(Engine).Assembly && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract
                && t != typeof(Component) && t != typeof(Transform);
        }

        static Dictionary<string, MethodInfo> s_messages = new Dictionary<string, MethodInfo>();

        // A parameterless Unity message (or OnLevelWasLoaded with 0 or 1 parameter), private ones included.
        static MethodInfo Message(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo mi;
            if (s_messages.TryGetValue(key, out mi)) return mi;
            for (Type t = type; mi == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && (m.GetParameters().Length == 0 || (name == "OnLevelWasLoaded" && m.GetParameters().Length == 1)))
                    { mi = m; break; }
            s_messages[key] = mi;
            return mi;
        }

        // A method by name, non-public too: one taking arg when there is one that can, else a parameterless one.
        internal static MethodInfo FindMethod(Type type, string name, object arg, bool withArg)
        {
            MethodInfo none = null;
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] p = m.GetParameters();
                    if (p.Length == 0) { if (none == null) none = m; }
                    else if (p.Length == 1 && withArg && Convertible(arg, p[0].ParameterType)) return m;
                }
            return none;
        }

        static bool Convertible(object arg, Type to)
        {
            if (arg == null) return !to.IsValueType;
            return to.IsInstanceOfType(arg) || (arg is IConvertible && (to.IsPrimitive || to.IsEnum));
        }

        internal static object Invoke(Component c, MethodInfo mi, object arg)
        {
            object[] args = null;
            object r = null;
            try
            {
                if (mi.GetParameters().Length == 1)
                {
                    Type to = mi.GetParameters()[0].ParameterType;
                    if (arg != null && !to.IsInstanceOfType(arg))
                        arg = to.IsEnum ? Enum.ToObject(to, Convert.ToInt64(arg)) : Convert.ChangeType(arg, to);
                    args = new[] { arg };
                }
                r = mi.Invoke(c, args);
            }
            catch (TargetInvocationException e) { LogException(c, mi.Name, e.InnerException); return null; }
            catch (Exception e) when (e is InvalidCastException || e is ArgumentException || e is FormatException || e is OverflowException) { LogException(c, mi.Name, e); return null; }
            if (r is IEnumerator e2 && c is MonoBehaviour mb) StartCoroutine(mb, e2, mi.Name);
            return r;
        }

        static void Call(Component c, string name, params object[] arg)
        {
            MethodInfo mi = Message(c.GetType(), name);
            if (mi != null) Invoke(c, mi, mi.GetParameters().Length == 1 ? arg[0] : null);
        }

        static void LogException(Component c, string method, Exception e)
        {
            Debug.LogError("Exception in " + c.GetType().Name + "." + method + " on " + PathOf(c.m_go) + ": " + e);
        }

        static string PathOf(GameObject go)
        {
            if ((object)go == null) return "?";
            return (object)go.m_tr.m_parent == null ? go.m_name : PathOf(go.m_tr.m_parent.m_go) + "/" + go.m_name;
        }

        // ---------------- components and the player loop ----------------

        internal static Component AddComponent(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_go = go;
            go.m_comps.Add(c);
            if (go.m_asset) return c;
            s_all.Add(c);
            if (s_deferAwake != null) s_deferAwake.Add(c);
            else if (go.activeInHierarchy) Awake(c);
            return c;
        }

        static void Awake(Component c)
        {
            c.m_awoken = true;
            // OnEnable is never sent in this stub, whereas Unity sends it right after Awake to an
            // enabled script on an active object.
            Call(c, "Awake");
        }

        static List<Component> Live()
        {
            s_all.RemoveAll(c => c.m_destroyed);
            return new List<Component>(s_all);
        }

        static bool Runs(Component c)
        {
            Behaviour b = c as Behaviour;
            return b != null && !c.m_destroyed && c.m_started && b.enabled && c.m_go.activeInHierarchy;
        }

        static void RunStarts()
        {
            foreach (Component c in Live())
            {
                Behaviour b = c as Behaviour;
                if (b == null || c.m_started || !c.m_awoken || c.m_destroyed || !b.enabled || !c.m_go.activeInHierarchy) continue;
                c.m_started = true;
                Call(c, "Start");
            }
        }

        static void ForSubtree(GameObject go, Action<Component> f)
        {
            foreach (Component c in go.m_comps.ToArray()) if (!c.m_destroyed) f(c);
            foreach (Transform ch in go.m_tr.m_children.ToArray()) ForSubtree(ch.m_go, f);
        }

        internal static void OnActivated(GameObject go)
        {
            if (go.m_asset || s_deferAwake != null) return;
            ForSubtree(go, c => { if (!c.m_awoken && !c.m_destroyed && c.m_go.activeInHierarchy) Awake(c); });
        }

        // Unity stops the coroutines of a GameObject when it is deactivated.
        internal static void OnDeactivated(GameObject go)
        {
            ForSubtree(go, c => { foreach (Coroutine co in s_coroutines) if ((object)co.m_owner == c) co.m_done = true; });
        }

        internal static void DestroyLater(Object obj, float t)
        {
            if (!Object.IsDead(obj)) s_destroys.Add(new KeyValuePair<Object, float>(obj, Time.s_time + t));
        }

        static void RunDestroys()
        {
            List<KeyValuePair<Object, float>> due = s_destroys.FindAll(d => d.Value <= Time.s_time + 1e-4f);
            s_destroys.RemoveAll(d => d.Value <= Time.s_time + 1e-4f);
            foreach (KeyValuePair<Object, float> d in due) DestroyNow(d.Key);
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsDead(obj)) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform ch in go.m_tr.m_children.ToArray()) DestroyNow(ch.m_go);
                foreach (Component c in go.m_comps.ToArray()) DestroyComponent(c);
                if ((object)go.m_tr.m_parent != null) go.m_tr.m_parent.m_children.Remove(go.m_tr);
                else s_roots.Remove(go);
                go.m_tr.m_destroyed = true;
                go.m_destroyed = true;
                return;
            }
            Component comp = obj as Component;
            if (comp is Transform) { DestroyNow(comp.m_go); return; }
            if (comp != null) { DestroyComponent(comp); comp.m_go.m_comps.Remove(comp); return; }
            obj.m_destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_destroyed) return;
            // Only OnDestroy is sent, whereas Unity first sends OnDisable to a script that is
            // enabled on an active object.
            if (c.m_awoken && c is MonoBehaviour) Call(c, "OnDestroy");
            c.m_destroyed = true;
            foreach (Coroutine co in s_coroutines) if ((object)co.m_owner == c) co.m_done = true;
        }

        // ---------------- coroutines and invokes ----------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (Object.IsDead(owner) || !owner.m_go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + (owner == null ? "?" : owner.name) + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { m_owner = owner, m_method = method };
            co.m_stack.Push(routine);
            s_coroutines.Add(co);
            Step(co);
            return co;
        }

        // A void method started by name simply runs; an IEnumerator one runs as a coroutine.
        internal static Coroutine StartCoroutineByName(MonoBehaviour owner, string methodName)
        {
            MethodInfo mi = FindMethod(owner.GetType(), methodName, null, false);
            if (mi == null) { Debug.LogError("StartCoroutine: no method " + methodName + " on " + owner.GetType().Name); return null; }
            object r;
            try { r = mi.Invoke(owner, null); }
            catch (TargetInvocationException e) { LogException(owner, methodName, e.InnerException); return null; }
            return r is IEnumerator e2 ? StartCoroutine(owner, e2, methodName) : null;
        }

        internal static void StopCoroutine(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in s_coroutines) if ((object)co.m_owner == owner && co.m_method == methodName) co.m_done = true;
        }

        static void Step(Coroutine co)
        {
            co.m_frame = Time.s_frame;
            co.m_wait = null;
            while (!co.m_done)
            {
                IEnumerator top = co.m_stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(co.m_owner, co.m_method ?? "coroutine", e); co.m_done = true; break; }
                if (!more)
                {
                    co.m_stack.Pop();
                    if (co.m_stack.Count == 0) co.m_done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.m_stack.Push(nested); continue; }
                if (y is WaitForSeconds w) co.m_until = Time.s_time + w.m_seconds;
                co.m_wait = y;
                break;
            }
        }

        static bool Ready(Coroutine co)
        {
            object w = co.m_wait;
            if (w is WaitForSeconds) return Time.s_time + 1e-4f >= co.m_until;
            if (w is WWW www) return www.isDone;
            if (w is AsyncOperation op) return op.isDone;
            if (w is Coroutine c) return c.m_done;
            return true;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (co.m_done) continue;
                if (Object.IsDead(co.m_owner)) { co.m_done = true; continue; }
                if (co.m_frame != Time.s_frame && Ready(co)) Step(co);
            }
            s_coroutines.RemoveAll(c => c.m_done);
        }

        internal static void InvokeRepeating(MonoBehaviour owner, string method, float time, float rate)
        {
            s_invokes.Add(new Invocation { owner = owner, method = method, next = Time.s_time + time, rate = rate });
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in s_invokes.ToArray())
            {
                for (int n = 0; n < 10 && !Object.IsDead(inv.owner) && inv.next <= Time.s_time + 1e-4f; n++)
                {
                    inv.next += inv.rate > 0 ? inv.rate : float.MaxValue;
                    MethodInfo mi = FindMethod(inv.owner.GetType(), inv.method, null, false);
                    if (mi != null) Invoke(inv.owner, mi, null);
                }
            }
            s_invokes.RemoveAll(i => Object.IsDead(i.owner));
        }

        // ---------------- lookups and placeholders ----------------
        internal static GameObject CreateChild(GameObject parent, string name)
        {
            GameObject go = new GameObject(name) { m_asset = parent.m_asset };
            go.m_tr.m_parent = parent.m_tr;
            parent.m_tr.m_children.Add(go.m_tr);
            return go;
        }


        internal static Transform FindPath(Transform from, string path, bool create)
        {
            Transform cur = from;
            foreach (string seg in path.Split('/'))
            {
                Transform next = cur.m_children.Find(c => !c.m_destroyed && c.m_go.m_name == seg);
                if (next == null)
                {
                    if (!create) return null;
                    next = CreateChild(cur.m_go, seg).m_tr;
                }
                cur = next;
            }
            return cur;
        }

        static GameObject FindIn(GameObject go, Func<GameObject, bool> match)
        {
            if (!go.activeInHierarchy) return null;
            if (match(go)) return go;
            foreach (Transform ch in go.m_tr.m_children)
            {
                GameObject r = FindIn(ch.m_go, match);
                if (r != null) return r;
            }
            return null;
        }

        internal static GameObject FindActive(string name)
        {
            GameObject ph = FindActiveWhere(g => g.m_name == name);
            if (ph != null) return ph;
            if (s_findPlaceholders.TryGetValue(name, out ph) && ph) return ph;
            // An unmatched name gives a new empty root object, reused for later calls, whereas
            // Unity's GameObject.Find gives null.
            ph = new GameObject(name);
            s_roots.Add(ph);
            s_findPlaceholders[name] = ph;
            return ph;
        }

        internal static GameObject FindWithTag(string tag)
        {
            // A tag no object carries gives null here, whereas Unity's FindWithTag throws for a
            // tag that is not defined.
            return FindActiveWhere(g => g.m_tag == tag);
        }

        internal static Object FindObjectOfType(Type type)
        {
            foreach (Component c in Live()) if (type.IsInstanceOfType(c) && c.m_go.activeInHierarchy) return c;
            return null;
        }

        // A Resources path gives an asset (never run) named after its leaf, with the table's prefab rows.
        internal static GameObject LoadResource(string path)
        {
            string key = path.Replace('\\', '/').Trim('/').ToLowerInvariant();
            GameObject go;
            if (s_resources.TryGetValue(key, out go) && go) return go;
            string leaf = path.Replace('\\', '/').Trim('/');
            foreach (string[] row in Table) if (row[0] == "prefab" && row.Length > 1 && row[1].Trim('/').ToLowerInvariant() == key) leaf = row[1].Trim('/');
            leaf = leaf.Substring(leaf.LastIndexOf('/') + 1);
            // An unknown path still yields an empty asset named after its last segment, whereas
            // Unity's Resources.Load gives null.
            go = new GameObject(leaf) { m_asset = true };
            foreach (string[] row in Table)
            {
                if (row[0] != "prefab" || row.Length < 3 || row[1].Trim('/').ToLowerInvariant() != key) continue;
                GameObject target = row[2] == "." || row[2] == "" ? go : FindPath(go.m_tr, row[2], true).m_go;
                AddScripts(target, row, 3);
            }
            s_resources[key] = go;
            return go;
        }

        // Clones the tree with its components: engine/NGUI state whole, project scripts' public
        // (serialized) fields; references into the cloned tree point at the clones, as in Unity.
        internal static Object Instantiate(Object original, Transform parent)
        {
            GameObject src = original as GameObject ?? (original as Component)?.m_go;
            if (Object.IsDead(src)) return null;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component> created = new List<Component>();
            List<Component> prev = s_deferAwake;
            s_deferAwake = created;
            GameObject clone = CloneTree(src, map);
            clone.m_name = src.m_name + "(Clone)";
            clone.m_prefab = src.m_prefab ?? src.m_name;
            // The parent argument is ignored, so the clone always becomes a scene root, whereas
            // Unity places it under parent.
            s_roots.Add(clone);
            foreach (KeyValuePair<Object, Object> kv in map)
                if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)kv.Value, map);
            s_deferAwake = prev;
            foreach (Component c in created)
                if (!c.m_destroyed && !c.m_awoken && c.m_go.activeInHierarchy)
                {
                    if (prev != null) prev.Add(c); else Awake(c);
                }
            return original is GameObject ? clone : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.m_name) { m_active = src.m_active, m_tag = src.m_tag };
            map[src] = go;
            map[src.m_tr] = go.m_tr;
            go.m_tr.localPosition = src.m_tr.localPosition;
            go.m_tr.localScale = src.m_tr.localScale;
            go.m_tr.localEulerAngles = src.m_tr.localEulerAngles;
            go.m_tr.localRotation = src.m_tr.localRotation;
            foreach (Component c in src.m_comps)
                if (!c.m_destroyed)
                {
                    Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                    cc.m_go = go;
                    go.m_comps.Add(cc);
                    s_all.Add(cc);
                    s_deferAwake.Add(cc);
                    map[c] = cc;
                }
            foreach (Transform ch in src.m_tr.m_children)
                if (!ch.m_destroyed)
                {
                    GameObject cg = CloneTree(ch.m_go, map);
                    cg.m_tr.m_parent = go.m_tr;
                    go.m_tr.m_children.Add(cg.m_tr);
                }
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            Assembly engine = typeof(Engine).Assembly;
            for (Type t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly) continue;
                    bool engineField = t.Assembly == engine;
                    // Private project-script fields marked SerializeField are skipped here,
                    // whereas Unity clones them with the public ones.
                    if (!engineField && !f.IsPublic) continue;
                    Type ft = f.FieldType;
                    object v = f.GetValue(from);
                    if (v is Object o) f.SetValue(to, Remap(o, map));
                    else if (v is Array a && !ft.GetElementType().IsPrimitive)
                    {
                        Array na = (Array)a.Clone();
                        for (int i = 0; i < na.Length; i++) if (na.GetValue(i) is Object e) na.SetValue(Remap(e, map), i);
                        f.SetValue(to, na);
                    }
                    else if (v != null && ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        IList nl = (IList)Activator.CreateInstance(ft);
                        foreach (object e in (IList)v) nl.Add(e is Object eo ? Remap(eo, map) : e);
                        f.SetValue(to, nl);
                    }
                    else if (engineField || ft.IsValueType || ft == typeof(string) || ft.IsArray || v == null || ft.IsDefined(typeof(SerializableAttribute), false))
                        f.SetValue(to, v);
                }
        }

        static Object Remap(Object o, Dictionary<Object, Object> map)
        {
            Object r;
            return map.TryGetValue(o, out r) ? r : o;
        }

        // ---------------- address setting ----------------

        /// <summary>Rewrites the host of an http URL by GAME_ADDRESS_MAP ("from=to,...", from being
        /// host or host:port, to 127.0.0.1:port); host:port is tried first, then host.</summary>
        internal static string MapUrl(string url)
        {
            string map = Environment.GetEnvironmentVariable("GAME_ADDRESS_MAP");
            Uri u;
            if (string.IsNullOrEmpty(map) || !Uri.TryCreate(url, UriKind.Absolute, out u)) return url;
            string to = null;
            foreach (string key in new[] { u.Host + ":" + u.Port, u.Host })
            {
                foreach (string pair in map.Split(','))
                {
                    string[] kv = pair.Split('=');
                    if (kv.Length == 2 && string.Equals(kv[0].Trim(), key, StringComparison.OrdinalIgnoreCase)) { to = kv[1].Trim(); break; }
                }
                if (to != null) break;
            }
            if (to == null) return url;
            return u.Scheme + "://" + to + u.PathAndQuery;
        }
    }
}
