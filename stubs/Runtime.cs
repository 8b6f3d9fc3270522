// Stand-in for the engine's runtime services: Time, Application, Screen, Input, PlayerPrefs and
// iPhoneSettings. Values that a device would give (screen, platform, input) are set by the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsPlayer, IPhonePlayer, Android }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Screen
    {
        /// <summary>
        /// The size stays at these numbers until something assigns it, while Unity reports the real
        /// screen size.
        /// </summary>
        public static int width = 480, height = 320;
    }

    public static class iPhoneSettings
    {
        public static bool screenCanDarken = true;
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
        public static string loadedLevelName { get; internal set; }
        public static int loadedLevel { get; internal set; }
        public static bool isLoadingLevel { get; internal set; }

        // what the application was asked to open or quit, for the host to show
        public static readonly List<string> m_OpenedURLs = new List<string>();
        public static bool m_QuitRequested;

        public static void LoadLevelAsync(string name) { Host.RequestLoad(name); }
        public static void LoadLevelAdditive(string name) { Host.RequestAdditive(name); }
        public static void LoadLevelAdditiveAsync(string name) { Host.RequestAdditive(name); }
        public static void OpenURL(string url) { m_OpenedURLs.Add(url); }
        public static void Quit() { m_QuitRequested = true; }
    }

    public static class Input
    {
        internal static readonly HashSet<string> s_Buttons = new HashSet<string>(), s_PrevButtons = new HashSet<string>();
        internal static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        internal static Touch[] s_Touches = new Touch[0];

        public static Vector3 mousePosition;
        public static Vector3 acceleration;

        /// <summary>
        /// A button or axis name that is not defined reads as up or 0 in this stub, unlike Unity,
        /// which throws an ArgumentException for it.
        /// </summary>
        public static bool GetButton(string buttonName) { return s_Buttons.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return s_Buttons.Contains(buttonName) && !s_PrevButtons.Contains(buttonName); }
        public static float GetAxis(string axisName) { float v; return s_Axes.TryGetValue(axisName, out v) ? v : 0; }
        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch GetTouch(int index) { return s_Touches[index]; }
    }

    // typed values in memory; a missing key, or one of another type, gives the default
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

        static T Get<T>(string key, T defaultValue)
        {
            object v;
            return s_Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }

        public static bool HasKey(string key) { return s_Values.ContainsKey(key); }
        public static int GetInt(string key) { return Get(key, 0); }
        public static void SetInt(string key, int value) { s_Values[key] = value; }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static void SetFloat(string key, float value) { s_Values[key] = value; }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void SetString(string key, string value) { s_Values[key] = value; }
    }
}
