// Stand-in for the Unity engine's player loop, not Unity itself: the host (example/ and the tests)
// steps frames here. A step advances Time, calls Start where due, FixedUpdate and Update, runs the
// Invoke calls that fell due, removes destroyed objects and loads a scene asked for.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Shares its static lists with Objects.cs. objects holds the scene, and dying collects Destroy
    /// calls until Flush at the end of a Step. While a scene loader runs, loading holds back Awake
    /// and OnEnable; afterwards every root object is activated at once.
    /// </summary>
    public static class Engine
    {
        internal class Invocation { public MonoBehaviour target; public string method; public float due; public long step; }

        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly List<string> errors = new List<string>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Object> dying = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static bool loading;
        static long steps;

        internal static void Add(GameObject go) { go.inScene = true; objects.Add(go); }

        // Takes a template the host built out of the scene: no message reaches it, no find returns it.
        public static GameObject Prefab(GameObject go)
        {
            foreach (var o in Tree(go)) { o.inScene = false; objects.Remove(o); }
            return go;
        }

        static IEnumerable<GameObject> Tree(GameObject go)
            => new[] { go }.Concat(go.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour b && !loading && b.gameObject.inScene && b.gameObject.activeInHierarchy) Wake(b);
        }

        internal static void Activate(GameObject go)
        {
            if (loading || !go.inScene) return;
            foreach (var o in Tree(go).Where(o => o.activeInHierarchy).ToList())
                foreach (var b in o.components.OfType<MonoBehaviour>().ToList()) Wake(b);
        }

        internal static void Enabled(Behaviour b)
        {
            if (b is MonoBehaviour m && !loading && m.awoken && m.gameObject.inScene && m.gameObject.activeInHierarchy) Call(m, "OnEnable");
        }

        static void Wake(MonoBehaviour b)
        {
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabled) Call(b, "OnEnable");
        }

        internal static void AddInvoke(MonoBehaviour b, string method, float time)
            => invokes.Add(new Invocation { target = b, method = method, due = Time.time + time, step = steps });

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !dying.Contains(obj)) dying.Add(obj);
        }

        internal static bool IsDying(GameObject go)
        {
            for (var t = go.transform; t != null; t = t.parent) if (dying.Contains(t.gameObject)) return true;
            return false;
        }

        // Copies the object and its children with their serialized fields; references inside the
        // copied hierarchy point at the copy's counterparts. The copy gets Awake now, Start later.
        internal static T Clone<T>(T original, Vector3 position) where T : Object
        {
            var src = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var root = CopyTree(src, null, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            root.name = src.name + "(Clone)";
            root.transform.position = position;
            if (!loading) Activate(root);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            if (!src.activeSelf) go.SetActive(false);
            map[src] = go;
            map[src.transform] = go.transform;
            if (parent != null) go.transform.parent = parent;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            go.transform.localEulerAngles = src.transform.localEulerAngles;
            foreach (var c in src.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            var engine = typeof(Object).Assembly;
            for (var t = src.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // For types outside the engine assembly, only public fields are copied. Unity
                    // also copies private fields marked SerializeField, and fields of custom
                    // Serializable classes or structs, which Serializable here rejects.
                    bool serialized = t.Assembly == engine
                        || (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute)) && Serializable(f.FieldType));
                    if (serialized) f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
        }

        static bool Serializable(Type t)
            => t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
               || (t.IsValueType && t.Namespace == "UnityEngine")
               || (t.IsArray && Serializable(t.GetElementType()))
               || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]));

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Material m: return new Material { color = m.color };
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _: return v;
                case Array a:
                    var copy = (Array)a.Clone();
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map), i);
                    return copy;
                default: return v.GetType().IsValueType ? v : Activator.CreateInstance(v.GetType(), v);
            }
        }

        static bool Live(MonoBehaviour b)
            => !b.destroyed && b.gameObject.inScene && b.enabled && b.gameObject.activeInHierarchy;

        public static void Step(float dt = 0.02f)
        {
            steps++;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            var live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.awoken).ToList();
            foreach (var b in live.Where(b => !b.started))
                if (Live(b)) { b.started = true; Call(b, "Start"); }
            // FixedUpdate runs exactly once per Step, whatever dt is. Unity runs it on its own
            // fixed timestep, so it can run zero or several times per frame.
            foreach (var b in live) if (b.started && Live(b)) Call(b, "FixedUpdate");
            foreach (var b in live) if (b.started && Live(b)) Call(b, "Update");
            Look();
            foreach (var i in invokes.Where(i => i.due <= Time.time && i.step < steps).OrderBy(i => i.due).ToList())
            {
                if (!invokes.Remove(i) || i.target.destroyed) continue;
                Call(i.target, i.method);
            }
            Flush();
            if (SceneManager.pending != null) LoadNow();
        }

        // OnBecameVisible / OnBecameInvisible when a renderer enters or leaves the main camera's view.
        static void Look()
        {
            // Only the main camera's orthographic rectangle in x and y counts here. In Unity, a
            // renderer becomes visible when any camera renders it.
            var cam = Camera.main;
            if (cam == null) return;
            var c = cam.transform.position;
            float h = cam.orthographicSize, w = h * cam.aspect;
            foreach (var o in objects.Where(o => o.activeInHierarchy).ToList())
            {
                var r = o.GetComponent<Renderer>();
                if (r == null) continue;
                var b = r.bounds;
                bool seen = b.max.x >= c.x - w && b.min.x <= c.x + w && b.max.y >= c.y - h && b.min.y <= c.y + h;
                if (seen == r.isVisible) continue;
                r.isVisible = seen;
                o.SendMessage(seen ? "OnBecameVisible" : "OnBecameInvisible");
            }
        }

        static void Flush()
        {
            while (dying.Count > 0)
            {
                var o = dying[0];
                dying.RemoveAt(0);
                if (o is GameObject go) Remove(go);
                else if (o is Component c && !(c is Transform) && !c.destroyed)
                {
                    c.gameObject.components.Remove(c);
                    Kill(c);
                }
            }
        }

        static void Remove(GameObject go)
        {
            if (go.destroyed) return;
            go.transform.parent?.children.Remove(go.transform);
            foreach (var o in Tree(go))
            {
                objects.Remove(o);
                o.destroyed = true;
                foreach (var c in o.components) Kill(c);
            }
        }

        /// <summary>
        /// No OnDisable or OnDestroy is called on a destroyed behaviour here, whereas Unity calls
        /// both.
        /// </summary>
        static void Kill(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour b) invokes.RemoveAll(i => i.target == b);
        }

        // Loads a scene now: the scene's objects go but the DontDestroyOnLoad ones, then the loader the host registered builds it.
        public static void Load(string sceneName)
        {
            SceneManager.pending = sceneName;
            LoadNow();
        }

        static void LoadNow()
        {
            string name = SceneManager.pending;
            SceneManager.pending = null;
            if (!SceneManager.loaders.TryGetValue(name, out var loader))
            {
                Debug.Log("Scene '" + name + "' couldn't be loaded: it is not in the build");
                return;
            }
            foreach (var o in objects.Where(o => o.transform.parent == null && !o.keep).ToList()) Remove(o);
            dying.Clear();
            SceneManager.active = name;
            loading = true;
            try { loader(); }
            finally { loading = false; }
            foreach (var o in objects.Where(o => o.transform.parent == null).ToList()) Activate(o);
        }

        // Calls a method by name on a behaviour, private too; an exception is logged, as Unity does, and kept in errors.
        public static void Call(MonoBehaviour b, string name, object arg = null)
        {
            var m = Find(b.GetType(), name, arg == null ? 0 : 1) ?? Find(b.GetType(), name, arg == null ? 1 : 0);
            if (m == null) return;
            var args = m.GetParameters().Length == 0 ? new object[0] : new[] { arg };
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e)
            {
                var ex = e.InnerException;
                string line = ex.GetType().Name + ": " + ex.Message + " in " + b.GetType().Name + "." + name
                    + " " + (ex.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim();
                errors.Add(line);
                Debug.Log(line);
            }
        }

        static MethodInfo Find(Type type, string name, int count)
        {
            if (methods.TryGetValue((type, name, count), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == count);
            return methods[(type, name, count)] = m;
        }

        // Clears the scene, timers, time and saved values, for the tests.
        public static void Reset()
        {
            foreach (var o in objects.ToList()) { o.destroyed = true; foreach (var c in o.components) c.destroyed = true; }
            objects.Clear(); invokes.Clear(); dying.Clear(); errors.Clear();
            SceneManager.active = ""; SceneManager.pending = null;
            Time.time = 0; Time.timeScale = 1; AudioListener.volume = 1;
            PlayerPrefs.DeleteAll();
            admob.Admob.Instance().Reset();
            UnityEngine.Purchasing.UnityPurchasing.pay = false;
        }
    }
}
