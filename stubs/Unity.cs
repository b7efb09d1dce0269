// Stand-in for the Unity engine, which can't be had here: only the members the game's scripts
// call, plus EngineLoop, the player loop that Unity runs and the example calls once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// The object stays in EngineLoop.Objects, so Find still returns it and its scripts keep
        /// receiving Update. Unity instead removes a destroyed object at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Nothing here is native: the garbage collector frees what Unity would.
        }

        public static T FindObjectOfType<T>()
        {
            return EngineLoop.Objects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();

        // As in Unity, a RectTransform among the components takes the place of the Transform.
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            EngineLoop.Objects.Add(this);
            if (!components.Any(typeof(Transform).IsAssignableFrom))
            {
                AddComponent(typeof(Transform));
            }
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        public Transform transform => GetComponent<Transform>();

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        private Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            EngineLoop.Call(component, "Awake", null);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            return EngineLoop.Objects.Find(o => o.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return EngineLoop.Objects.Find(o => o.tag == tag);
        }

        // Reaches private methods too, on every script of the object, as Unity's does.
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (Component component in components.ToList())
            {
                received |= EngineLoop.Call(component, methodName, value);
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            EngineLoop.Invokes.Add((EngineLoop.time + time, this, methodName));
        }

        // Runs to its first yield at once, then on in the player loop.
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                EngineLoop.Routines.Add(routine);
            }
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public class WaitUntil
    {
        internal readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;

        // Objects have no parents here, so the local position is the world position.
        public Vector3 localPosition
        {
            get => position;
            set => position = value;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static float Distance(Vector2 a, Vector2 b)
        {
            return MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
        }

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public enum KeyCode
    {
        D
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => EngineLoop.KeysDown.Contains(key);
    }

    public static class Screen
    {
        public static int width = 720, height = 1280;
    }

    public static class Time
    {
        /// <summary>
        /// This value is fixed, unlike Unity, where it is the measured length of the last frame.
        /// Every Frame therefore advances time by exactly 1/60 s.
        /// </summary>
        public static float deltaTime => 1f / 60f;
    }

    public static class Application
    {
        public static string productName, identifier;
        private static string dataPath;

        // A folder of the product's own, outside the checkout; tests set one of their own.
        public static string persistentDataPath
        {
            get
            {
                dataPath ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), productName);
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set => dataPath = value;
        }

        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    // Kept as key=value lines in persistentDataPath, so values last from one run to the next.
    public static class PlayerPrefs
    {
        private static string file;
        private static Dictionary<string, string> values;

        private static Dictionary<string, string> Values
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                if (path != file)
                {
                    file = path;
                    values = EngineLoop.ReadPairs(path);
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            // A value stored with SetString is parsed here, so SetString("openedLevel", "5") reads
            // back as 5. Unity keeps ints and strings apart and would return the default.
            return Values.TryGetValue(key, out string value) && int.TryParse(value, out int number) ? number : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.GetValueOrDefault(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        /// <summary>
        /// Every SetString and DeleteAll writes the file at once. Unity writes to disk only on
        /// PlayerPrefs.Save or when the application quits.
        /// </summary>
        private static void Save() => File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
    }

    public enum TextureFormat
    {
        RGB24
    }

    public class Texture2D : Object
    {
        private readonly int width, height;
        private readonly byte[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }

        // No renderer here: the frame read is blank.
        public void ReadPixels(Rect source, int destX, int destY) => Array.Clear(pixels);

        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            MemoryStream png = new MemoryStream();
            new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlue, png);
            return png.ToArray();
        }
    }

    public class Material
    {
    }

    public class Gradient
    {
    }

    public class Collider2D
    {
    }

    public class Random
    {
    }

    // Unity's Remote Settings service. No server here: ForceUpdate(path) serves a file's key=value
    // lines as the fetched settings and raises Updated.
    public static class RemoteSettings
    {
        public static event Action Updated;
        private static Dictionary<string, string> values = new Dictionary<string, string>();

        public static void ForceUpdate(string path)
        {
            values = EngineLoop.ReadPairs(path);
            Updated?.Invoke();
        }

        public static string GetString(string key) => values.GetValueOrDefault(key, "");

        public static bool GetBool(string key) => bool.TryParse(GetString(key), out bool value) && value;

        internal static void Clear() => Updated = null;
    }

    // The player loop: Start before a script's first frame, due Invokes, Update, coroutines, time.
    public static class EngineLoop
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<(float due, MonoBehaviour target, string method)> Invokes = new List<(float, MonoBehaviour, string)>();
        internal static readonly List<IEnumerator> Routines = new List<IEnumerator>();
        internal static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
        internal static float time;

        // Down for the next frame only.
        public static void Press(KeyCode key) => KeysDown.Add(key);

        public static void Frame()
        {
            foreach (MonoBehaviour script in Scripts().Where(s => s.enabled && !s.started))
            {
                script.started = true;
                Call(script, "Start", null);
            }
            foreach (var invoke in Invokes.Where(i => i.due <= time).ToList())
            {
                Invokes.Remove(invoke);
                Call(invoke.target, invoke.method, null);
            }
            foreach (MonoBehaviour script in Scripts().Where(s => s.enabled))
            {
                Call(script, "Update", null);
            }
            foreach (IEnumerator routine in Routines.ToList())
            {
                // A WaitUntil is polled once per frame, after Update. Any other yielded value,
                // WaitForEndOfFrame included, resumes at the next pass of this loop, whereas Unity
                // resumes WaitForEndOfFrame at the end of the same frame.
                bool waiting = routine.Current is WaitUntil wait && !wait.predicate();
                if (!waiting && !routine.MoveNext())
                {
                    Routines.Remove(routine);
                }
            }
            time += Time.deltaTime;
            KeysDown.Clear();
        }

        // Sends a message to every script in the scene, needing no receiver.
        public static void Broadcast(string method, object value)
        {
            foreach (Component component in Objects.SelectMany(o => o.components).ToList())
            {
                Call(component, method, value);
            }
        }

        // An empty scene, as each test starts with.
        public static void Clear()
        {
            Objects.Clear();
            Invokes.Clear();
            Routines.Clear();
            KeysDown.Clear();
            time = 0;
            RemoteSettings.Clear();
        }

        internal static bool Call(Component target, string method, object value)
        {
            MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info == null)
            {
                return false;
            }
            object[] arguments = info.GetParameters().Length == 0 ? null : new[] { value };
            info.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            return true;
        }

        internal static Dictionary<string, string> ReadPairs(string path)
        {
            return File.Exists(path)
                ? File.ReadAllLines(path).Where(l => l.Contains('=')).Select(l => l.Split('=', 2)).ToDictionary(p => p[0].Trim(), p => p[1].Trim())
                : new Dictionary<string, string>();
        }

        private static List<MonoBehaviour> Scripts()
        {
            return Objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class RawImage : MonoBehaviour
    {
        public RectTransform rectTransform => GetComponent<RectTransform>();
    }

    public class CanvasScaler : MonoBehaviour
    {
        public float matchWidthOrHeight;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // No scene files here: the objects stay, and their scripts hear that the scene loaded.
        public static void LoadScene(int sceneBuildIndex)
        {
            Debug.Log("Loaded scene " + sceneBuildIndex);
            EngineLoop.Broadcast("OnLevelWasLoaded", sceneBuildIndex);
        }
    }
}

namespace UnityEngine.EventSystems
{
}
