// Stand-in for the Unity engine (UnityEngine), not Unity itself: objects, components and transforms
// as the game's scripts use them. No physics and no rendering; Engine.cs runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Holds the scene model that Engine drives. Each GameObject keeps its components in a list
    /// whose first entry is its Transform. Adding components, enabling behaviours and activating
    /// objects report back to Engine, which gives Awake and OnEnable. The destroyed flag makes
    /// destroyed objects compare equal to null.
    /// </summary>
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object x, Object y)
        {
            bool ax = Alive(x), ay = Alive(y);
            return ax && ay ? ReferenceEquals(x, y) : ax == ay;
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => Alive(exists);
        public override bool Equals(object o) => o is Object u ? this == u : base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives just the name, whereas Unity's ToString appends the type in parentheses.
        /// </summary>
        public override string ToString() => name;

        /// <summary>
        /// The rotation argument is ignored here, whereas Unity applies it to the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Engine.Clone(original, position);
        public static void Destroy(Object obj) => Engine.Destroy(obj);
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keep = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep, inScene;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Transform transform => (Transform)components[0];

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            Attach(new Transform());
            Engine.Add(this);
        }

        internal void Attach(Component c) { c.gameObject = this; components.Add(c); }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            // Deactivating calls no OnDisable here, whereas Unity calls it on each enabled
            // behaviour that becomes inactive.
            activeSelf = value;
            if (value && activeInHierarchy) Engine.Activate(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (var child in transform.children)
            {
                var found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(c => r.requiredComponent.IsInstanceOfType(c))) AddComponent(r.requiredComponent);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.Added(c);
            return c;
        }

        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
            => Engine.objects.FirstOrDefault(o => o.tag == tag && !o.destroyed && !Engine.IsDying(o) && o.activeInHierarchy);

        // Calls the named method on each behaviour of this object, private ones too, as Unity's messages do.
        public void SendMessage(string methodName, object value = null)
        {
            // A message that no behaviour receives passes silently here, whereas Unity's default
            // option logs an error.
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awoken, started;
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentT;
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public Vector3 localEulerAngles { get; set; }
        public int childCount => children.Count;
        public Transform root => parentT == null ? this : parentT.root;

        public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
        public Vector3 position
        {
            // Rotation is left out: only the parent's position and scale apply, unlike Unity,
            // which also rotates the local position.
            get => parentT == null ? localPosition : parentT.position + Vector3.Scale(parentT.lossyScale, localPosition);
            set => localPosition = parentT == null ? value : Divide(value - parentT.position, parentT.lossyScale);
        }
        public Transform parent
        {
            get => parentT;
            set
            {
                var world = position;
                parentT?.children.Remove(this);
                parentT = value;
                value?.children.Add(this);
                position = world;
            }
        }
        static Vector3 Divide(Vector3 a, Vector3 s) => new Vector3(s.x == 0 ? 0 : a.x / s.x, s.y == 0 ? 0 : a.y / s.y, s.z == 0 ? 0 : a.z / s.z);

        public void Rotate(float xAngle, float yAngle, float zAngle)
            => localEulerAngles = localEulerAngles + new Vector3(xAngle, yAngle, zAngle);
        /// <summary>
        /// Matches only a direct child's name, whereas Unity's Find also accepts a path through
        /// several children.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
        public Transform GetChild(int index) => children[index];
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get => on;
            // Disabling calls no OnDisable here, whereas Unity would call it.
            set { if (on == value) return; on = value; if (value) Engine.Enabled(this); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time);
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName);
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.target == this);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type requiredComponent;
        public RequireComponent(Type requiredComponent) { this.requiredComponent = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    // A blank placeholder image: a name and a size in world units.
    public class Sprite : Object
    {
        public Vector2 size;
        public Sprite(string name, float width = 1, float height = 1) { this.name = name; size = new Vector2(width, height); }
    }

    public class Material : Object
    {
        public Color color { get; set; } = new Color(1, 1, 1, 1);
    }

    public class Renderer : Component
    {
        Material own;
        public bool enabled { get; set; } = true;
        public bool isVisible { get; internal set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public Material material { get => own ?? (own = new Material()); set => own = value; }
        internal virtual Vector2 size => new Vector2(0, 0);
        public Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0));
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        internal override Vector2 size => sprite == null ? new Vector2(0, 0) : sprite.size;
    }

    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text { get; set; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public virtual Bounds bounds
        {
            get
            {
                var r = GetComponent<Renderer>();
                return r != null ? r.bounds : new Bounds(transform.position, Vector3.zero);
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public override Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0));
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        public override Bounds bounds
        {
            get
            {
                float d = 2 * radius * Mathf.Abs(transform.lossyScale.x);
                return new Bounds(transform.position, new Vector3(d, d, 0));
            }
        }
    }

    /// <summary>
    /// Takes its bounds from the renderer, whereas Unity's polygon collider uses its own points.
    /// </summary>
    public class PolygonCollider2D : Collider2D { }

    public class Collision2D
    {
        public GameObject gameObject { get; }
        public Collision2D(GameObject other) { gameObject = other; }
    }

    // Keeps its velocity; AddForce changes it by one fixed step (0.02 s) of a unit mass. Bodies don't move by themselves.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public bool freezeRotation { get; set; }
        public void AddForce(Vector2 force) => velocity = velocity + force * 0.02f;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Ground" };
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
    }

    public static class Physics2D
    {
        // Hits the first active collider on a layer in the mask whose bounds the segment crosses.
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            // Returns the first hit in scene order, not the one nearest to start as Unity does.
            foreach (var o in Engine.objects)
            {
                if (!o.activeInHierarchy || (layerMask & (1 << o.layer)) == 0) continue;
                foreach (var c in o.components.OfType<Collider2D>())
                    if (c.enabled && Crosses(start, end, c.bounds)) return new RaycastHit2D { collider = c };
            }
            return new RaycastHit2D();
        }

        static bool Crosses(Vector2 a, Vector2 b, Bounds box)
        {
            float t0 = 0, t1 = 1;
            return Clip(a.x, b.x - a.x, box.min.x, box.max.x, ref t0, ref t1)
                && Clip(a.y, b.y - a.y, box.min.y, box.max.y, ref t0, ref t1);
        }
        static bool Clip(float p, float d, float min, float max, ref float t0, ref float t1)
        {
            if (d == 0) return p >= min && p <= max;
            float ta = (min - p) / d, tb = (max - p) / d;
            if (ta > tb) (ta, tb) = (tb, ta);
            t0 = Math.Max(t0, ta); t1 = Math.Min(t1, tb);
            return t0 <= t1;
        }
    }

    public class Animator : Behaviour
    {
        public Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public List<string> triggers = new List<string>();
        public float speed { get; set; } = 1;
        public bool stopped;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void SetBool(string name, bool value) => bools[name] = value;
        public void SetTrigger(string name) => triggers.Add(name);
        public void Stop() => stopped = true;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    // Records the clips played and logs each one; no sound.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;
        public List<AudioClip> played = new List<AudioClip>();
        /// <summary>
        /// isPlaying stays true until Stop is called, whereas in Unity it goes false when the clip
        /// ends.
        /// </summary>
        public void Play() { isPlaying = true; if (clip != null) PlayOneShot(clip); }
        public void PlayOneShot(AudioClip clip) { played.Add(clip); Debug.Log("Sound: " + clip); }
        public void Stop() => isPlaying = false;
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;
        public float aspect { get; set; } = 16f / 9f;
        public static Camera main
            => Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var c = transform.position; float h = orthographicSize, w = h * aspect;
            return new Vector3((p.x - c.x + w) / (2 * w), (p.y - c.y + h) / (2 * h), p.z - c.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var c = transform.position; float h = orthographicSize, w = h * aspect;
            return new Vector3(c.x - w + v.x * 2 * w, c.y - h + v.y * 2 * h, c.z + v.z);
        }
    }

    public class Canvas : Behaviour { }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Always reports LinuxPlayer, whatever machine runs it, unlike Unity.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    // Ints by key, 0 when unknown; Save() writes them to a file that the next run reads.
    public static class PlayerPrefs
    {
        public static string path = System.IO.Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "NinjaWarrior", "PlayerPrefs.txt");
        static Dictionary<string, int> values;
        static Dictionary<string, int> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, int>();
                if (System.IO.File.Exists(path))
                    foreach (var line in System.IO.File.ReadAllLines(path))
                    {
                        int eq = line.LastIndexOf('=');
                        if (eq > 0 && int.TryParse(line.Substring(eq + 1), out int v)) values[line.Substring(0, eq)] = v;
                    }
                return values;
            }
        }
        public static int GetInt(string key) => Values.TryGetValue(key, out int v) ? v : 0;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void DeleteAll() => values = new Dictionary<string, int>();
        public static void Save()
        {
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path)));
            System.IO.File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    // Resources.Load<Sprite>(path) gives a blank placeholder sprite named after the path.
    public static class Resources
    {
        static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
        public static T Load<T>(string path) where T : Object
        {
            // Any type but Sprite gives null here, whereas Unity loads other asset types from
            // Resources too.
            if (typeof(T) != typeof(Sprite)) return null;
            if (!sprites.TryGetValue(path, out var s)) sprites[path] = s = new Sprite(path);
            return s as T;
        }
    }
}

// Imported by three scripts, nothing of it used.
namespace UnityEngine.Experimental.Director { internal class Unused { } }
