// Stand-in for Unity's Time, Application, PlayerPrefs, Debug, Resources, Screen, Input and their enums (plain replacement for the engine; not Unity's code).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    // Advanced by EngineHost once per frame by EngineHost.FrameStep (scaled by timeScale).
    public static class Time
    {
        internal static double s_time, s_unscaledTime;
        internal static float s_deltaTime, s_unscaledDeltaTime;
        internal static int s_frameCount;
        public static float timeScale { get; set; } = 1f;
        public static float time => (float)s_time;
        public static float deltaTime => s_deltaTime;
        public static float unscaledDeltaTime => s_unscaledDeltaTime;
        public static float realtimeSinceStartup => (float)s_unscaledTime; // simulated (unscaled frame time), so runs repeat exactly
        public static int frameCount => s_frameCount;
        internal static void Reset() { s_time = s_unscaledTime = 0; s_deltaTime = s_unscaledDeltaTime = 0; s_frameCount = 0; timeScale = 1f; }
        internal static void Advance(float _step)
        {
            s_frameCount++;
            s_unscaledDeltaTime = _step; s_unscaledTime += _step;
            s_deltaTime = _step * timeScale; s_time += s_deltaTime;
        }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German,
        Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian,
        SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        public static string streamingAssetsPath => EngineHost.StreamingAssetsPath;
        public static string persistentDataPath => EngineHost.PersistentDataPath;
        /// <summary>
        /// This is always LinuxPlayer, whatever the machine, whereas Unity reports the platform the
        /// player actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// These are fixed at true and 1.0, whereas Unity gives false in edit mode and gives the
        /// version set in the project.
        /// </summary>
        public static bool isPlaying => true;
        public static string version => "1.0";
        public static void Quit()
        {
            // Quit here only sets EngineHost.QuitRequested and sends OnApplicationQuit, and later
            // calls do nothing, whereas a Unity player also closes after that message.
            if (EngineHost.QuitRequested) return;
            EngineHost.QuitRequested = true;
            EngineHost.SendToAll("OnApplicationQuit");
        }
    }

    // Kept as JSON in a file under persistentDataPath, written on every change.
    public static class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> s_values;
        private static string s_path;
        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        private static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (s_values != null && s_path == FilePath) return s_values;
                s_path = FilePath;
                s_values = File.Exists(s_path) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(s_path)) : new Dictionary<string, JsonElement>();
                return s_values;
            }
        }
        private static void Set(string _key, object _value) { Values[_key] = JsonSerializer.SerializeToElement(_value); Save(); }
        public static void SetInt(string key, int value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void Save()
        {
            var values = Values;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(s_path, JsonSerializer.Serialize(values));
        }
        internal static void Reset() { s_values = null; s_path = null; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        /// <summary>
        /// The context object is dropped, whereas Unity uses it to link the console message to that
        /// object.
        /// </summary>
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception exception)
        {
            EngineHost.LastException = exception;
            Console.WriteLine("Exception: " + exception);
        }
    }

    // Loadable assets by path; the host fills it (EngineHost.AddResource).
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();
        public static Object Load(string path) => s_assets.TryGetValue(path, out var o) && o ? o : null;
    }


    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        internal static void Reset() { width = 1920; height = 1080; }
    }

    public struct Touch { }


    // Mouse and touch state for the current frame, set by the host (EngineHost.ClickWorld / ClickUI).
    public static class Input
    {
        internal static readonly bool[] s_down = new bool[3], s_held = new bool[3];
        internal static Touch[] s_touches = new Touch[0];
        public static Vector3 mousePosition { get; internal set; }
        public static bool anyKey => s_held[0] || s_held[1] || s_held[2] || s_down[0];
        public static Touch[] touches => (Touch[])s_touches.Clone();
        public static bool GetMouseButtonDown(int button) => s_down[button];
        // A click as seen during one frame: pressed and released.
        internal static void Click(Vector3 _screen)
        {
            mousePosition = _screen;
            s_down[0] = s_held[0] = true;
        }
        internal static void Clear() { Array.Clear(s_down); Array.Clear(s_held); s_touches = new Touch[0]; }
        internal static void Reset() { Clear(); mousePosition = Vector3.zero; }
    }
}
