// Stand-in for UnityEngine: the engine, its renderer, the phone and the Android app are not
// rebuilt. These are the objects, components and device calls that the scripts and the player
// use, doing what shared/DESIGN.md says of them; the player loop is in PlayerLoop.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using SkiaSharp;

namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    public class GameObject : Object
    {
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            PlayerLoop.objects.Add(this);
        }

        // By name, or by path from a root object such as "Bottom/on".
        public static GameObject Find(string name)
        {
            GameObject found = null;
            foreach (var part in name.Split('/'))
            {
                // A bare name matches only root objects here, because its single part must have no
                // parent, unlike Unity, whose Find without a slash searches the whole hierarchy.
                found = PlayerLoop.objects.FirstOrDefault(o => o.name == part && o.transform.parent == found?.transform);
                if (found == null) return null;
            }
            return found;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake is not called here; only a scene load in PlayerLoop calls it, so a component
            // added after the scene is built gets no Awake, unlike Unity, which calls it at once.
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // Calls the method of that name, of any visibility, on each MonoBehaviour of this object.
        public void SendMessage(string methodName, object value)
        {
            var received = false;
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
                received |= PlayerLoop.Message(behaviour, methodName, value);
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Transform
    {
        public GameObject gameObject;
        public Transform parent;
        public Vector3 localPosition;
        Vector3 euler;

        // No object that the scripts move has a parent, so position is the local one.
        public Vector3 position { get => localPosition; set => localPosition = value; }

        // Reads back in [0, 360), as in Unity.
        public Vector3 localEulerAngles
        {
            get => new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z));
            set => euler = value;
        }

        static float Wrap(float angle) => (angle % 360 + 360) % 360;
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public static void print(object message) => Debug.Log(message);

        public void StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(routine);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            PlayerLoop.invokes.Add(new PlayerLoop.Invocation { owner = this, method = methodName, due = PlayerLoop.time + time, repeat = repeatRate });
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector4(Vector2 v) => new Vector4(v.x, v.y, 0, 0);
        public override string ToString() => Format(x, y);
        internal static string Format(params float[] values) => "(" + string.Join(", ", values.Select(v => v.ToString("0.###", CultureInfo.InvariantCulture))) + ")";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);

        // Unity's near-equality.
        public static bool operator ==(Vector3 a, Vector3 b) =>
            (a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z) < 9.99999944E-11f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override string ToString() => Vector2.Format(x, y, z);
    }

    public struct Vector4
    {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public override string ToString() => Vector2.Format(x, y, z, w);
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // Decodes with SkiaSharp when the data is one of the formats; null when it isn't or fails.
        internal static Texture2D Decode(byte[] data, string name, params SKEncodedImageFormat[] formats)
        {
            using var codec = SKCodec.Create(new SKMemoryStream(data));
            if (codec == null || !formats.Contains(codec.EncodedFormat)) return null;
            using var bitmap = SKBitmap.Decode(codec);
            return bitmap == null ? null : new Texture2D(bitmap.Width, bitmap.Height) { name = name };
        }
    }

    public class Shader : Object
    {
        // The shaders are those that the .shader files beside the program declare.
        public static Shader Find(string name) =>
            Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Shaders"), "*.shader")
                .Any(f => File.ReadAllText(f).Contains("Shader \"" + name + "\"")) ? new Shader { name = name } : null;
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; }
        public void SetFloat(string name, float value) => values[name] = value;
        public void SetVector(string name, Vector4 value) => values[name] = value;
        public void SetTexture(string name, Texture value) => values[name] = value;
    }

    public class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        public void SetVector(string name, Vector4 value) => vectors[name] = value;
    }

    // One material each, and a property block kept per renderer.
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
        internal readonly MaterialPropertyBlock block = new MaterialPropertyBlock();

        /// <summary>
        /// This is the same object as material, unlike Unity, where reading material gives the
        /// renderer its own copy and sharedMaterial stays the original.
        /// </summary>
        public Material sharedMaterial => material;

        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            foreach (var pair in block.vectors) dest.vectors[pair.Key] = pair.Value;
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            foreach (var pair in properties.vectors) block.vectors[pair.Key] = pair.Value;
        }
    }

    public static class Resources
    {
        // The project's Resources files beside the program; null when missing.
        public static Object Load(string path)
        {
            var folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            var file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            // Only pictures load, as a Texture2D named by the path given; any other asset gives
            // null, unlike Unity, which loads any asset type.
            return file == null ? null : Texture2D.Decode(File.ReadAllBytes(file), path, SKEncodedImageFormat.Png, SKEncodedImageFormat.Jpeg);
        }

        /// <summary>
        /// Frees nothing, unlike Unity.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public static class Application
    {
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
    }

    public static class Debug
    {
        public static void Log(object message) => PlayerLoop.Print(message?.ToString());
        public static void LogWarning(object message) => PlayerLoop.Print("Warning: " + message);
        public static void LogError(object message) => PlayerLoop.Print("Error: " + message);
    }

    public static class Time
    {
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
        public static float time => (float)PlayerLoop.time;
    }

    public class AsyncOperation
    {
        public bool isDone;
    }

    // The phone's gyroscope: rotationRate is what the player's `gyro` line last set.
    public class Gyroscope
    {
        public bool enabled;
        public float updateInterval;
        public Vector3 rotationRate;
    }

    public static class Input
    {
        public static Gyroscope gyro = new Gyroscope();
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Always true here, whatever the device, unlike Unity, which reports the hardware.
        /// </summary>
        public static bool supportsGyroscope => true;
    }

    // Kept in a file beside the program, so that the values outlive a restart.
    public static class PlayerPrefs
    {
        internal static string path => Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        static Dictionary<string, string> Read() => File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static bool HasKey(string key) => Read().ContainsKey(key);

        public static float GetFloat(string key) =>
            Read().TryGetValue(key, out var value) ? float.Parse(value, CultureInfo.InvariantCulture) : 0;

        public static string GetString(string key) => Read().TryGetValue(key, out var value) ? value : "";

        public static void SetFloat(string key, float value)
        {
            var prefs = Read();
            prefs[key] = value.ToString("R", CultureInfo.InvariantCulture);
            File.WriteAllLines(path, prefs.Select(p => p.Key + "\t" + p.Value));
        }
    }

    // The renderer is not rebuilt: a blank PNG of the screen's size is written at the end of the frame.
    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename) => PlayerLoop.endOfFrame.Add(() =>
        {
            using var bitmap = new SKBitmap(1080, 1920);
            bitmap.Erase(SKColors.Black);
            File.WriteAllBytes(filename, bitmap.Encode(SKEncodedImageFormat.Png, 100).ToArray());
        });
    }

    public static class AndroidJNIHelper
    {
        public static bool debug;
    }

    // The Android app is not rebuilt: each call is printed with its class, method and arguments.
    public class AndroidJavaClass : IDisposable
    {
        readonly string className;

        public AndroidJavaClass(string className) { this.className = className; }

        public void CallStatic(string methodName, params object[] args) =>
            PlayerLoop.Print("Android: " + className + "." + methodName + "(" + string.Join(", ", args.Select(a => "\"" + a + "\"")) + ")");

        public void Dispose() { }
    }
}
