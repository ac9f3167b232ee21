// Stand-in for the Unity engine's static services: time, input, screen, application, saved
// settings, resources, random numbers and the Android Java bridge (Unity is the host and is not here).
// The host sets what a device would report through UnityEngine.Engine (Engine.cs).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal const float Step = 1f / 60f;
        /// <summary>
        /// deltaTime is a fixed 1/60 second scaled by timeScale rather than the measured frame time
        /// Unity gives, so at timeScale 0.5 each frame counts as 1/120 second.
        /// </summary>
        public static float deltaTime { get { return Step * timeScale; } }
        public static float timeScale { get; set; } = 1f;
    }

    public enum TouchPhase { Began, Stationary, Ended }
    public enum KeyCode { Escape }

    public struct Touch
    {
        internal TouchPhase touchPhase;
        public Vector2 position;
        public TouchPhase phase { get { return touchPhase; } }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static bool mouseHeld, mouseDown;
        public static Touch[] touches = new Touch[0];
        public static Vector3 mousePosition;
        public static Vector3 acceleration { get; internal set; } = new Vector3(0, 0, -1);
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 960;
        public static int height { get; internal set; } = 640;
        public static float sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool isWebPlayer { get { return false; } }
        public static bool isEditor { get { return false; } }
        public static int targetFrameRate { get; set; }
        public static void Quit() { Engine.Quit(); }
        public static void LoadLevel(int index) { Engine.LoadLevel(index); }
    }

    public class AsyncOperation
    {
        /// <summary>
        /// isDone is true at once here, while in Unity it turns true only when the operation has
        /// finished.
        /// </summary>
        public bool isDone { get { return true; } }
    }

    // Kept in a file, so that settings and progress survive a restart.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string loadedFrom;

        static Dictionary<string, int> Values
        {
            get
            {
                if (values != null && loadedFrom == Engine.PrefsPath) return values;
                values = new Dictionary<string, int>();
                loadedFrom = Engine.PrefsPath;
                if (File.Exists(loadedFrom))
                    foreach (var line in File.ReadAllLines(loadedFrom))
                    {
                        int eq = line.LastIndexOf('=');
                        int v;
                        if (eq > 0 && int.TryParse(line.Substring(eq + 1), out v)) values[line.Substring(0, eq)] = v;
                    }
                return values;
            }
        }

        internal static void Reload() { values = null; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { int v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
        /// <summary>
        /// Each SetInt rewrites the whole file, whereas Unity writes its stored values to disk on
        /// PlayerPrefs.Save or when the application quits.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            string dir = Path.GetDirectoryName(loadedFrom);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            var lines = new List<string>();
            foreach (var kv in values) lines.Add(kv.Key + "=" + kv.Value);
            File.WriteAllLines(loadedFrom, lines);
        }
    }

    public static class Resources
    {
        // What the host put under a path; missing art is a blank placeholder of the asked type
        // (textures and sounds by their folder), a prefab nobody supplied is null.
        public static Object Load(string path)
        {
            Object o;
            if (Engine.assets.TryGetValue(path, out o)) return o;
            if (path.StartsWith("Audio/")) return new AudioClip { name = Leaf(path) };
            if (path.StartsWith("Textures/")) return new Texture2D { name = Leaf(path) };
            return null;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o;
            if (Engine.assets.TryGetValue(path, out o)) return systemTypeInstance.IsInstanceOfType(o) ? o : null;
            if (systemTypeInstance == typeof(Texture2D) || systemTypeInstance == typeof(Texture)) return new Texture2D { name = Leaf(path) };
            if (systemTypeInstance == typeof(AudioClip)) return new AudioClip { name = Leaf(path) };
            return null;
        }

        static string Leaf(string path) { return path.Substring(path.LastIndexOf('/') + 1); }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    public static class Random
    {
        /// <summary>
        /// The fixed seed gives the same sequence on every run, unlike Unity, which seeds its
        /// generator differently at each start.
        /// </summary>
        internal static System.Random rng = new System.Random(1);
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
        public static float value { get { return (float)rng.NextDouble(); } }
    }

    public static class iPhoneKeyboard
    {
        public static bool autorotateToPortrait { set { } }
        public static bool autorotateToPortraitUpsideDown { set { } }
        public static bool autorotateToLandscapeLeft { set { } }
        public static bool autorotateToLandscapeRight { set { } }
    }

    // A plain bridge: each call (class, method, arguments) is recorded so a run can show it,
    // and default values come back.
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string className;
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Engine.Log("java new " + className + Engine.Args(args));
        }
        internal AndroidJavaObject(string className, bool quiet) { this.className = className; }
        public void Call(string methodName, params object[] args)
        {
            Engine.Log("java " + className + "." + methodName + Engine.Args(args));
        }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { }
        public T GetStatic<T>(string fieldName)
        {
            Engine.Log("java get " + className + "." + fieldName);
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + fieldName, true);
            return default(T);
        }
    }
}

namespace UnityScript.Lang
{
    public class Array
    {
        readonly List<object> items = new List<object>();
        public object this[int index]
        {
            get { return items[index]; }
            set { while (items.Count <= index) items.Add(null); items[index] = value; }
        }
        public System.Array ToBuiltin(Type type)
        {
            var a = System.Array.CreateInstance(type, items.Count);
            for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
            return a;
        }
    }
}
