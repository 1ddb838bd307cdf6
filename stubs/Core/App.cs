// Stand-in of UnityEngine Time, Application, Debug, Cursor, Screen (Unity engine): engine settings that keep their values, and the log.
using System;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => Engine.inFixed ? fixedDeltaTime : Engine.FrameSeconds * timeScale;
        public static float unscaledDeltaTime => Engine.FrameSeconds;
        /// <summary>
        /// No smoothing is applied here; the value is the same as deltaTime, while Unity averages
        /// it over recent frames.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static float fixedDeltaTime { get => Engine.fixedDeltaTime; set => Engine.fixedDeltaTime = value; }
        public static float fixedUnscaledDeltaTime => Engine.fixedDeltaTime;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static float timeScale { get => Engine.timeScale; set { if (value < 0f) throw new ArgumentException("Time.timeScale can't be negative"); Engine.timeScale = value; } }
        public static float time => (float)Engine.time;
        public static float fixedTime => (float)Engine.time;
        public static float unscaledTime => (float)Engine.unscaledTime;
        public static float realtimeSinceStartup => (float)Engine.unscaledTime;
        public static float timeSinceLevelLoad => (float)(Engine.time - Engine.levelLoadTime);
        public static int frameCount => Engine.Frame;
        public static bool inFixedTimeStep => Engine.inFixed;
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, PS4 = 25, XboxOne = 27, Switch = 32 }
    public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Icelandic = 19, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                // The folder comes from an environment variable or a fixed folder under the user
                // profile on every platform, and it is created on each read, unlike Unity's
                // per-company and per-product folder.
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "arida-standin");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        public static string temporaryCachePath => Path.GetTempPath();
        public static bool isPlaying => true;
        public static bool isEditor => Environment.GetEnvironmentVariable("UNITY_EDITOR") == "1"; // the editor's play mode when set
        public static bool isFocused => true;
        /// <summary>
        /// isBatchMode is always true here; in Unity it is true only when the player is started in
        /// batch mode.
        /// </summary>
        public static bool isBatchMode => true;
        public static bool runInBackground { get; set; } = true;
        public static RuntimePlatform platform => OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// The version, product, company and identifier are fixed strings here, while Unity reads
        /// them from the player settings.
        /// </summary>
        public static string version => "1.0";
        public static string unityVersion => "2019.4.0f1";
        public static string productName => "Game";
        public static string companyName => "Studio";
        public static string identifier => "com.studio.game";
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// The value is always English whatever the operating system's language is, while Unity
        /// reports the system's language.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        /// <summary>
        /// The value is always NotReachable, even when a network is present.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.NotReachable;
        public static event Action quitting;
        public static void Quit() => Quit(0);
        /// <summary>
        /// Unity's player exits on Quit. Here the process keeps running, and only the first call
        /// raises OnApplicationQuit on each awoken, undestroyed behaviour and then quitting.
        /// </summary>
        public static void Quit(int exitCode)
        {
            if (Engine.QuitRequested) return;
            Engine.QuitRequested = true;
            foreach (var mb in Engine.behaviours.ToArray()) if (!mb.m_destroyed && mb.awoken) Engine.Call(mb, "OnApplicationQuit");
            quitting?.Invoke();
        }
        /// <summary>
        /// Only logs the address and opens nothing, unlike Unity.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static bool isDebugBuild => false;
        static void Out(string kind, object msg) => (Engine.LogSink ?? Console.WriteLine)($"[{kind}] {msg}");
        public static void Log(object message) => Out("Log", message);
        public static void Log(object message, Object context) => Out("Log", message);
        public static void LogFormat(string format, params object[] args) => Out("Log", string.Format(format, args));
        public static void LogWarning(object message) => Out("Warning", message);
        public static void LogWarning(object message, Object context) => Out("Warning", message);
        public static void LogWarningFormat(string format, params object[] args) => Out("Warning", string.Format(format, args));
        public static void LogError(object message) => Out("Error", message);
        public static void LogError(object message, Object context) => Out("Error", message);
        public static void LogErrorFormat(string format, params object[] args) => Out("Error", string.Format(format, args));
        public static void LogException(Exception e) => LogException(e, null);
        public static void LogException(Exception e, Object context)
        {
            while (e is System.Reflection.TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Out("Exception", $"{e.GetType().Name}: {e.Message}");
            if (Environment.GetEnvironmentVariable("STANDIN_STACK") == "1") Console.Error.WriteLine(e);
        }
        public static void Assert(bool condition) { if (!condition) Out("Error", "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Out("Error", "Assertion failed: " + message); }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f, bool depthTest = true) { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true) { }
        public static void Break() { }
    }

    public enum CursorLockMode { None, Locked, Confined }
    public enum CursorMode { Auto, ForceSoftware }
    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode) { }
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }
    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() => $"{width} x {height} @ {refreshRate}Hz";
    }
    public static class Screen
    {
        static int w = 1920, h = 1080;
        static bool fs = true;
        // Unity's player keeps the window's size and mode in its own prefs and takes them back at the next start
        const string WidthKey = "Screenmanager Resolution Width", HeightKey = "Screenmanager Resolution Height", FullScreenKey = "Screenmanager Is Fullscreen mode";
        internal static void Restore() { w = PlayerPrefs.GetInt(WidthKey, 1920); h = PlayerPrefs.GetInt(HeightKey, 1080); fs = PlayerPrefs.GetInt(FullScreenKey, 1) == 1; }
        static void Keep() { PlayerPrefs.SetInt(WidthKey, w); PlayerPrefs.SetInt(HeightKey, h); PlayerPrefs.SetInt(FullScreenKey, fs ? 1 : 0); }
        public static int width => w;
        public static int height => h;
        public static float dpi => 96f;
        public static bool fullScreen { get => fs; set { fs = value; Keep(); } }
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;
        public static int sleepTimeout { get; set; }
        public static Resolution currentResolution => new Resolution { width = w, height = h, refreshRate = 60 };
        /// <summary>
        /// Always the same four sizes at 60 Hz, while Unity lists the modes the monitor supports.
        /// </summary>
        public static Resolution[] resolutions => new[] { R(1280, 720), R(1366, 768), R(1600, 900), R(1920, 1080) };
        static Resolution R(int x, int y) => new Resolution { width = x, height = y, refreshRate = 60 };
        public static void SetResolution(int width, int height, bool fullscreen) { w = width; h = height; fullScreen = fullscreen; }
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) => SetResolution(width, height, fullscreen);
        public static void SetResolution(int width, int height, FullScreenMode mode) { w = width; h = height; fullScreenMode = mode; fullScreen = mode != FullScreenMode.Windowed; }
        public static void SetResolution(int width, int height, FullScreenMode mode, int preferredRefreshRate) => SetResolution(width, height, mode);
    }
}
