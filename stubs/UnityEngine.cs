// Stand-in for the Unity engine, not the engine: the members of UnityEngine that the game's
// scripts and example/ call, with the semantics listed in shared/DESIGN.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return a + (b - a) * t;
        }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 one => new Vector2(1, 1);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector2Int : IEquatable<Vector2Int>
    {
        public int x, y;
        public Vector2Int(int x, int y) { this.x = x; this.y = y; }
        public bool Equals(Vector2Int o) => x == o.x && y == o.y;
        public override bool Equals(object o) => o is Vector2Int v && Equals(v);
        public override int GetHashCode() => x * 31 + y;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color operator +(Color p, Color q) => new Color(p.r + q.r, p.g + q.g, p.b + q.b, p.a + q.a);
        public static Color operator -(Color p, Color q) => new Color(p.r - q.r, p.g - q.g, p.b - q.b, p.a - q.a);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) { random = new System.Random(seed); }
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
        /// <summary>
        /// Unity includes max in the float range, but NextDouble stays below 1, so here max itself
        /// never comes back.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        /// <summary>
        /// Unity measures each frame; this stub always gives a fixed 1/60 second.
        /// </summary>
        public static float deltaTime => 1f / 60;
    }

    public static class Screen
    {
        /// <summary>
        /// Unity reports the real screen; this stub fixes it at 1080 by 1920.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Input
    {
        /// <summary>
        /// Unity's mousePosition is read-only and comes from the device; here it is a plain field
        /// that code sets.
        /// </summary>
        public static Vector3 mousePosition;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine { }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Copies the whole hierarchy (see Host.Clone); a Component original gives its copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = Host.Clone(source);
            return (T)map[original];
        }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public string text;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool prefab;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            // Unity gives a new GameObject a plain Transform; this stub gives it a RectTransform.
            transform = new RectTransform();
            transform.gameObject = this;
            components.Add(transform);
            Host.roots.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            Host.Changed(this, was);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// Unity skips inactive objects unless includeInactive is passed; this search also descends
        /// into inactive children.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.childCount; i++)
            {
                found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            Host.Added(component);
            return component;
        }

        /// <summary>
        /// A path such as "Canvas/RightDev/UI", among active objects.
        /// </summary>
        public static GameObject Find(string path)
        {
            // Unity matches a name without a slash at any depth; here the first part is matched
            // only against root objects.
            IEnumerable<GameObject> level = Host.roots;
            GameObject found = null;
            foreach (string part in path.Split('/'))
            {
                found = level.FirstOrDefault(g => g.activeInHierarchy && g.name == part);
                if (found == null)
                {
                    return null;
                }
                level = found.transform.children.Select(t => t.gameObject);
            }
            return found;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    /// <summary>
    /// Local position, z rotation and scale; world values go through the parent chain.
    /// </summary>
    public class Transform : Component
    {
        Vector3 local, localAngles, scale = Vector3.one;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => local; set => local = value; }
        public Vector3 localEulerAngles { get => Normal(localAngles); set => localAngles = value; }
        public Vector3 localScale { get => scale; set => scale = value; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        float WorldZ => localAngles.z + (parentTransform == null ? 0 : parentTransform.WorldZ);

        public Vector3 lossyScale
        {
            get
            {
                Vector3 p = parentTransform == null ? Vector3.one : parentTransform.lossyScale;
                return new Vector3(scale.x * p.x, scale.y * p.y, scale.z * p.z);
            }
        }

        public Vector3 position
        {
            get => parentTransform == null ? local : parentTransform.TransformPoint(local);
            set => local = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Vector3 eulerAngles
        {
            get => Normal(new Vector3(0, 0, WorldZ));
            set => localAngles = new Vector3(value.x, value.y, value.z - (parentTransform == null ? 0 : parentTransform.WorldZ));
        }

        public Vector3 up => Rotate(Vector3.up, WorldZ);

        public Transform parent { get => parentTransform; set => SetParent(value); }

        /// <summary>
        /// Keeps the world position, rotation and scale, as Unity does.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            float worldZ = WorldZ;
            Vector3 lossy = lossyScale;
            bool was = gameObject.activeInHierarchy;
            Attach(newParent);
            position = worldPosition;
            localAngles.z = worldZ - (newParent == null ? 0 : newParent.WorldZ);
            Vector3 p = newParent == null ? Vector3.one : newParent.lossyScale;
            scale = new Vector3(lossy.x / p.x, lossy.y / p.y, lossy.z / p.z);
            Host.Changed(gameObject, was);
        }

        internal void Attach(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            Host.roots.Remove(gameObject);
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            else if (!gameObject.prefab)
            {
                Host.roots.Add(gameObject);
            }
        }

        Vector3 TransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            return position + Rotate(new Vector3(p.x * s.x, p.y * s.y, p.z * s.z), WorldZ);
        }

        Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector3 r = Rotate(p - position, -WorldZ);
            return new Vector3(r.x / s.x, r.y / s.y, s.z == 0 ? 0 : r.z / s.z);
        }

        static Vector3 Rotate(Vector3 v, float degrees)
        {
            double a = degrees * Math.PI / 180;
            return new Vector3((float)(v.x * Math.Cos(a) - v.y * Math.Sin(a)), (float)(v.x * Math.Sin(a) + v.y * Math.Cos(a)), v.z);
        }

        static float Normal(float f)
        {
            f %= 360;
            return f < 0 ? f + 360 : f;
        }

        static Vector3 Normal(Vector3 v) => new Vector3(Normal(v.x), Normal(v.y), Normal(v.z));
    }

    public class RectTransform : Transform { }

    public class Behaviour : Component
    {
        /// <summary>
        /// Unity's enabled is a property whose change calls OnEnable or OnDisable; here it is a
        /// plain field with no callbacks.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message) { Debug.Log(message); }

        /// <summary>
        /// Runs the routine to its first yield at once; refused on an inactive object, as in Unity.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Console.WriteLine("Coroutine couldn't be started because " + name + " is inactive");
                return null;
            }
            Host.Start(this, routine);
            return new Coroutine();
        }

        public void StopCoroutine(IEnumerator routine) { Host.Stop(this, routine); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Host.Repeat(this, methodName, time, repeatRate); }
        public void CancelInvoke(string methodName) { Host.Cancel(this, methodName); }
    }

    public class Collider2D : Behaviour
    {
        static int count;
        [NonSerialized]
        internal readonly int id = ++count;
        public Vector2 offset;
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    /// <summary>
    /// Unity simulates Rigidbody2D bodies; this stub has no members and moves nothing.
    /// </summary>
    public class Rigidbody2D : Component { }

    public static class Physics2D
    {
        /// <summary>
        /// Enabled colliders on active objects whose layer is in the mask and whose box meets the circle.
        /// </summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            List<Collider2D> hits = new List<Collider2D>();
            foreach (BoxCollider2D box in Host.Colliders())
            {
                if ((layerMask & (1 << box.gameObject.layer)) == 0)
                {
                    continue;
                }
                Host.Box(box, out Vector2 centre, out Vector2 half);
                float dx = Math.Max(Math.Abs(point.x - centre.x) - half.x, 0);
                float dy = Math.Max(Math.Abs(point.y - centre.y) - half.y, 0);
                if (dx * dx + dy * dy <= radius * radius)
                {
                    hits.Add(box);
                }
            }
            return hits.ToArray();
        }
    }

    /// <summary>
    /// Stand-in for the speaker: a shot writes the clip's name to standard output.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public bool mute;
        public float volume = 1;

        public void PlayOneShot(AudioClip clip)
        {
            if (!mute)
            {
                Console.WriteLine("sound: " + clip.name);
            }
        }

        public void Stop() { }
    }

    public static class Resources
    {
        /// <summary>
        /// A TextAsset from Resources/&lt;path&gt;.&lt;any extension&gt; in the build output.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            // The type argument is ignored and a found file always comes back as a TextAsset,
            // unlike Unity, which loads assets of the asked type from the project's Resources
            // folders.
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android,
    }

    public static class Application
    {
        /// <summary>
        /// Unity's platform is read-only; here tests can assign it.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".dig-game");

        public static string persistentDataPath
        {
            get
            {
                // Unity's persistentDataPath is read-only and chosen per platform; this one can be
                // reassigned and creates its folder on each read.
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set { dataPath = value; }
        }
    }

    /// <summary>
    /// Kept as key=value lines in a plain text file in persistentDataPath.
    /// </summary>
    public static class PlayerPrefs
    {
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, string> Read()
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            if (System.IO.File.Exists(File))
            {
                foreach (string line in System.IO.File.ReadAllLines(File))
                {
                    int at = line.IndexOf('=');
                    values[line.Substring(0, at)] = line.Substring(at + 1);
                }
            }
            return values;
        }

        public static void SetString(string key, string value)
        {
            Dictionary<string, string> values = Read();
            values[key] = value;
            // Unity writes prefs to disk on Save or on quit; here every set rewrites the whole
            // file at once.
            System.IO.File.WriteAllLines(File, values.Select(p => p.Key + "=" + p.Value));
        }

        public static string GetString(string key, string defaultValue) => Read().TryGetValue(key, out string value) ? value : defaultValue;
        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
        public static int GetInt(string key, int defaultValue) => int.TryParse(GetString(key, null), out int value) ? value : defaultValue;
    }

    /// <summary>
    /// Stand-in for the phone's Java side: the current activity writes each call to standard output.
    /// </summary>
    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args)
        {
            if (string.IsNullOrEmpty(methodName))
            {
                // Unity raises AndroidJavaException for a Java error; this stub throws a plain
                // Exception whose message starts with the Java error name.
                throw new Exception("java.lang.NoSuchMethodError: no method named '" + methodName + "'");
            }
            Console.WriteLine("activity: " + methodName + "(" + string.Join(", ", args) + ")");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;
        public AndroidJavaClass(string className) { this.className = className; }

        public T GetStatic<T>(string fieldName)
        {
            // Only UnityPlayer.currentActivity resolves here; Unity would read any existing static
            // field.
            if (className != "com.unity3d.player.UnityPlayer" || fieldName != "currentActivity")
            {
                throw new Exception("java.lang.NoSuchFieldError: " + className + "." + fieldName);
            }
            return (T)(object)new AndroidJavaObject();
        }
    }
}
