// Stand-in for the Unity engine (UnityEngine): only the members that the game's scripts call. The
// lifecycle, coroutines, scenes and the frame loop run in Player.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        /// <summary>
        /// Trailing zeros are dropped here, so (1, 0.5, 0) prints as shown; Unity prints a fixed
        /// number of decimals.
        /// </summary>
        public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
    }

    /// <summary>
    /// Kept as the Euler angles it was made from (degrees, turned about Z, then X, then Y).
    /// </summary>
    public struct Quaternion
    {
        /// <summary>
        /// Only the Euler angles, each wrapped into 0..360, are kept, so eulerAngles gives back
        /// exactly what Euler was given; Unity stores x, y, z, w and may return different but
        /// equivalent angles.
        /// </summary>
        Vector3 euler;

        public static Quaternion identity => new Quaternion();
        public Vector3 eulerAngles => euler;

        public static Quaternion Euler(Vector3 angles) =>
            new Quaternion { euler = new Vector3(Wrap(angles.x), Wrap(angles.y), Wrap(angles.z)) };

        static float Wrap(float angle) => (angle % 360 + 360) % 360;

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            const float rad = MathF.PI / 180;
            var turned = System.Numerics.Vector3.Transform(new System.Numerics.Vector3(point.x, point.y, point.z),
                System.Numerics.Quaternion.CreateFromYawPitchRoll(rotation.euler.y * rad, rotation.euler.x * rad, rotation.euler.z * rad));
            return new Vector3(turned.X, turned.Y, turned.Z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max)
        {
            if (value < min) value = min;
            else if (value > max) value = max;
            return value;
        }

        public static float Clamp(float value, float min, float max)
        {
            if (value < min) value = min;
            else if (value > max) value = max;
            return value;
        }

        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime, unscaledDeltaTime;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public class Object
    {
        public string name;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Player.Clone(original as GameObject, position, rotation) as T;

        /// <summary>
        /// Removes the object at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) => Player.destroyed.Add((GameObject)obj);

        /// <summary>
        /// This stub accepts only a GameObject and throws an invalid cast for a component, where
        /// Unity keeps the component's GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).keepOnLoad = true;
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool keepOnLoad;

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; internal set; } = true;

        /// <summary>
        /// A new object stands at the root of the scene; typeof(RectTransform) gives it a RectTransform.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Player.roots.Add(this);
        }

        public bool activeInHierarchy =>
            activeSelf && (transform.parent == null ? Player.roots.Contains(this) : transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Player.Refresh(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            Player.Refresh(this);
            return component;
        }
    }

    public class Component : Object
    {
        internal bool awoken, enabledNow, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Player.StartCoroutine(this, routine);
    }

    /// <summary>
    /// Position and rotation are world values; the parent only places the object in the hierarchy.
    /// </summary>
    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();

        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get; private set; }
        public Vector3 forward => rotation * new Vector3(0, 0, 1);

        public void SetParent(Transform newParent)
        {
            if (parent != null) parent.children.Remove(this);
            else Player.roots.Remove(gameObject);

            parent = newParent;
            if (parent != null) parent.children.Add(this);
            else Player.roots.Add(gameObject);
            Player.Refresh(gameObject);
        }
    }

    public class RectTransform : Transform { }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class TextAsset : Object
    {
        public string text;
        public override string ToString() => text;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        internal Task task;
    }

    public static class Application
    {
        static string dataPath = ".";

        /// <summary>
        /// Set by the host before the first scene loads; the folder is made if missing.
        /// </summary>
        public static string persistentDataPath
        {
            get => dataPath;
            // Unity's persistentDataPath is read-only; this stub lets the host set it.
            set => dataPath = Directory.CreateDirectory(value).FullName;
        }

        public static string loadedLevelName => Player.sceneName;

        public static void LoadLevel(string name) => Player.LoadLevel(name);
    }

    /// <summary>
    /// Reads Resources/path.* beside the program.
    /// </summary>
    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance)
        {
            // The type argument is ignored and any matching file comes back as a TextAsset with
            // its text; Unity returns null when the asset is not of the requested type.
            var file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*").FirstOrDefault();
            return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) };
        }
    }

    /// <summary>
    /// A key/value file in persistentDataPath, read at the first use and written by Save.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Values => values ??= File.Exists(FilePath)
            ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath))
            : new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out var value) ? Convert.ToInt32(value) : defaultValue;

        public static void SetInt(string key, int value) => Values[key] = value;

        /// <summary>
        /// A stored int comes back here as its text; Unity keeps each key's type and gives
        /// defaultValue when the key holds another type.
        /// </summary>
        public static string GetString(string key, string defaultValue = "") =>
            Values.TryGetValue(key, out var value) ? value.ToString() : defaultValue;

        public static void SetString(string key, string value) => Values[key] = value;

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
        }
    }
}
