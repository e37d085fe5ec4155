// Stand-in for Unity's static services: Time, Random, Application, PlayerPrefs (saved to a file),
// Resources (blank placeholder prefabs), Input, TouchScreenKeyboard, Screen, settings and Debug.
// There is no device or renderer here: calls that would reach one print what they were asked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Where every log line and stand-in message goes; the host prints them.</summary>
        public static Action<string> Output = Console.WriteLine;
        public static void Log(object message) { Output(message?.ToString() ?? "Null"); }
        public static void LogWarning(object message) { Output("Warning: " + message); }
        public static void LogError(object message) { Output("Error: " + message); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts this fixed time whatever time really passes, unlike Unity, where
        /// deltaTime and unscaledDeltaTime measure the real time between frames.
        /// </summary>
        public const float FrameSeconds = 1f / 30f;
        public static float timeScale = 1f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get { return FrameSeconds; } }
        internal static void Advance()
        {
            deltaTime = FrameSeconds * timeScale;
            time += deltaTime;
        }
        internal static void Reset() { time = 0; deltaTime = 0; timeScale = 1f; }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        public static void InitState(int seed) { generator = new System.Random(seed); }

        /// <summary>max excluded; min when both are equal.</summary>
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            return min + generator.Next(max - min);
        }

        /// <summary>Both ends included; the bounds may be reversed.</summary>
        public static float Range(float min, float max)
        {
            double u = generator.Next(0, 1 << 24) / (double)((1 << 24) - 1);
            return (float)(min + (max - min) * u);
        }
    }

    public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, Android }
    public enum SystemLanguage { Japanese }

    public static class Application
    {
        internal static string loadedLevel = "";
        public static string loadedLevelName { get { return loadedLevel; } }
        public static void LoadLevel(string name) { EngineLoop.LoadLevel(name); }
        /// <summary>
        /// Always LinuxPlayer in this stub, unlike Unity, which reports the platform the player is
        /// running on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static SystemLanguage systemLanguage = SystemLanguage.Japanese;
        public static string persistentDataPath = "save";
        public static string dataPath { get { return Directory.GetCurrentDirectory(); } }
        public static int targetFrameRate;
        public static void OpenURL(string url) { Debug.Output("[OpenURL] " + url); }
        public static void CaptureScreenshot(string file) { Debug.Output("[CaptureScreenshot] " + file); }
    }

    public static class QualitySettings { public static int vSyncCount; }
    public static class RenderSettings { public static Material skybox; }

    public static class Screen
    {
        /// <summary>
        /// A fixed size in this stub, unlike Unity, which reports the current screen or window
        /// size.
        /// </summary>
        public static int width { get { return 1334; } }
        public static int height { get { return 750; } }
    }

    public enum KeyCode { None, Space }

    public static class Input
    {
        static readonly HashSet<int> buttons = new HashSet<int>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        /// <summary>Holds a button or key down for the next frame (the host's tap and key).</summary>
        public static void Press(int button) { buttons.Add(button); }
        public static void Press(KeyCode key) { keys.Add(key); }
        internal static void Clear() { buttons.Clear(); keys.Clear(); }
        public static bool GetMouseButtonDown(int button) { return buttons.Contains(button); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
    }

    public enum TouchScreenKeyboardType { Default, ASCIICapable, NamePhonePad }

    public class TouchScreenKeyboard
    {
        /// <summary>The keyboard on screen, which the host's type command finishes.</summary>
        public static TouchScreenKeyboard Current { get; private set; }
        public string text;
        public bool done;
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type, bool autocorrection, bool multiline, bool secure, bool alert, string placeholder)
        {
            Debug.Output("[keyboard] open");
            return Current = new TouchScreenKeyboard { text = text };
        }
        public void Finish(string typed)
        {
            text = typed;
            done = true;
            if (Current == this) Current = null;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        /// <summary>A blank placeholder prefab for the path (the art is not here).</summary>
        public static Object Load(string path)
        {
            if (prefabs.TryGetValue(path, out GameObject g) && g) return g;
            // Any path gives an object here, unlike Unity, where a path with no asset under
            // Resources gives null.
            return prefabs[path] = new GameObject(path) { asset = true };
        }
        public static void UnloadUnusedAssets() { }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string[]> values;
        static string file;

        static Dictionary<string, string[]> Values
        {
            get
            {
                string f = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (values == null || f != file)
                {
                    file = f;
                    values = File.Exists(f) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(f)) : new Dictionary<string, string[]>();
                }
                return values;
            }
        }

        static void Set(string key, string kind, string value)
        {
            Values[key] = new[] { kind, value };
            // Each write goes to the file at once in this stub, unlike Unity, which writes to disk
            // on PlayerPrefs.Save or when the application quits.
            Save();
        }
        static string Get(string key, string kind)
        {
            return Values.TryGetValue(key, out string[] v) && v[0] == kind ? v[1] : null;
        }
        static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(file, JsonSerializer.Serialize(values));
        }

        public static void SetInt(string key, int value) { Set(key, "i", value.ToString()); }
        public static void SetFloat(string key, float value) { Set(key, "f", value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "s", value); }
        public static int GetInt(string key) { string v = Get(key, "i"); return v == null ? 0 : int.Parse(v); }
        public static float GetFloat(string key) { string v = Get(key, "f"); return v == null ? 0f : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
        public static string GetString(string key) { return Get(key, "s") ?? ""; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }
}
