// Stand-in for Unity: Application, Debug, Input, Screen, Resources and their enums.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WebGLPlayer = 17
    }

    public enum KeyCode
    {
        Escape = 27, Mouse0 = 323
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                return string.IsNullOrEmpty(p) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "Game") : p;
            }
        }
        public static string dataPath => Path.Combine(AppContext.BaseDirectory, "Data");
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static bool isPlaying => true;
        /// <summary>
        /// Only logs the URL, where Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
        public static void Quit()
        {
            foreach (var c in Eng.comps.ToArray())
                if (!c.dead && c.awoken && c.go.activeInHierarchy) Eng.Send(c, Eng.OnApplicationQuit);
            EngineLoop.QuitRequested = true;
        }
    }

    public static class Debug
    {
        static void W(string kind, object m) => Console.Out.WriteLine(kind + (m ?? "Null"));
        public static void Log(object message) => W("", message);
        public static void LogWarning(object message) => W("Warning: ", message);
        public static void LogError(object message) => W("Error: ", message);
        public static void LogException(Exception exception) => W("Exception: ", exception.GetType().FullName + ": " + exception.Message + At(exception.StackTrace));
        public static void LogException(Exception exception, Object context) => LogException(exception);
        static string At(string s) => s == null ? "" : " (" + s.Split('\n')[0].Trim() + ")";
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
    }

    // Host input device: SetKey/SetAxis/SetMousePosition (a world point, as EventSystem's pointer;
    // the button is KeyCode.Mouse0); a key is down (or up) during exactly the next frame.
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly Dictionary<KeyCode, int> down = new Dictionary<KeyCode, int>(), up = new Dictionary<KeyCode, int>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key) => down.TryGetValue(key, out var f) && f == EngineLoop.FrameCount;
        public static bool GetKeyUp(KeyCode key) => up.TryGetValue(key, out var f) && f == EngineLoop.FrameCount;
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed ? held.Add(key) : held.Remove(key)) (pressed ? down : up)[key] = EngineLoop.FrameCount + 1;
        }
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        internal static Vector2? mouse;
        public static void SetMousePosition(Vector2 worldPoint) => mouse = worldPoint;
        internal static void Clear() { held.Clear(); down.Clear(); up.Clear(); axes.Clear(); mouse = null; }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here with a fixed default, unlike Unity, where Screen.width and Screen.height
        /// are read-only and report the real display.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class Resources
    {
        /// <summary>
        /// Unloads nothing and returns an operation that is already done, where Unity frees unused
        /// assets over the following frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1f };
    }
}
