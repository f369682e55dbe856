// Stand-in for the Unity engine's runtime services (Time, PlayerPrefs, Application, Debug,
// SceneManager, WaitForSeconds, the inspector attributes): only the members the game's scripts call.
// PlayerPrefs live in memory for the host process; what would reach the device is printed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static void DeleteAll() { prefs.Clear(); }
    }

    public static class Application
    {
        /// <summary>
        /// Quit and OpenURL only add a line to the host's log, where Unity would close the player
        /// or open the address.
        /// </summary>
        public static void Quit() { EngineHost.Print("Application.Quit"); }
        public static void OpenURL(string url) { EngineHost.Print("Application.OpenURL " + url); }
        public static void LoadLevel(string name) { EngineHost.LoadLater(name); }
    }

    public static class Debug
    {
        /// <summary>
        /// A null message throws here, whereas Unity's Debug.Log logs it as Null.
        /// </summary>
        public static void Log(object message) { EngineHost.Print(message.ToString()); }
        public static void LogError(object message) { EngineHost.Print("Error: " + message); }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    public class HideInInspector : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { EngineHost.LoadLater(sceneName); }
    }
}
