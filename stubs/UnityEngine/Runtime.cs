// Stand-in for the Unity engine's runtime services: Debug, Application, Screen, Input, PlayerPrefs, SystemInfo, Ping, Random.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public static class Debug
    {
        // Whether log lines are also written to the console.
        public static bool echo = true;

        static void Write(LogType type, string message, string stack)
        {
            if (echo) Console.WriteLine((type == LogType.Log ? "" : type + ": ") + message);
            Application.RaiseLog(message, stack, type);
        }

        public static void Log(object message) => Write(LogType.Log, Convert.ToString(message), string.Empty);
        /// <summary>
        /// The context object is ignored here, while in Unity it links the message to that object
        /// in the editor.
        /// </summary>
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Write(LogType.Warning, Convert.ToString(message), string.Empty);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Write(LogType.Error, Convert.ToString(message), string.Empty);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception) => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty);
        public static void LogException(Exception exception, Object context) => LogException(exception);
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed", string.Empty); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, Convert.ToString(message), string.Empty); }
        /// <summary>
        /// Draws nothing in this stub, while Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        /// <summary>
        /// Fixed at true here, while Unity reports whether the player is a development build.
        /// </summary>
        public static bool isDebugBuild => true;
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        Indonesian = 19,
        Thai = 36,
        Vietnamese = 39,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public static class Application
    {
        static JsonElement? s_Settings;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string message, string stack, LogType type) => logMessageReceived?.Invoke(message, stack, type);

        // Values a built player carries in its settings; read from Resources/settings.json.
        internal static string Setting(string key, string fallback)
        {
            if (s_Settings == null)
            {
                string file = Path.Combine(Resources.Root, "settings.json");
                s_Settings = File.Exists(file) ? JsonDocument.Parse(File.ReadAllText(file)).RootElement.Clone() : JsonDocument.Parse("{}").RootElement.Clone();
            }
            return s_Settings.Value.TryGetProperty(key, out JsonElement v) ? v.ToString() : fallback;
        }

        public static string identifier => Setting("identifier", "com.example.game");
        public static string version => Setting("version", "1.0.0");
        public static string productName => Setting("productName", "Game");
        public static string companyName => Setting("companyName", "Company");
        /// <summary>
        /// A fixed string, unlike Unity, which gives the running engine's version.
        /// </summary>
        public static string unityVersion => "2019.4.0f1";
        public static RuntimePlatform platform { get; set; } = Enum.TryParse(Setting("platform", "Android"), out RuntimePlatform p) ? p : RuntimePlatform.Android;
        public static bool isEditor => platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.LinuxEditor;
        public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
        /// <summary>
        /// Always true here, while Unity gives false in edit mode.
        /// </summary>
        public static bool isPlaying => true;
        public static bool isFocused { get; internal set; } = true;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = 30;
        public static bool runInBackground { get; set; }
        public static string dataPath => Path.Combine(AppContext.BaseDirectory, "Data");
        public static string streamingAssetsPath => Path.Combine(Resources.Root, "StreamingAssets");
        public static string persistentDataPath => Path.Combine(Path.GetTempPath(), "game-persistent");
        public static string temporaryCachePath => Path.GetTempPath();

        // The URLs the program asked the system to open, newest last.
        public static readonly List<string> openedURLs = new List<string>();

        /// <summary>
        /// Records and logs the URL instead of opening it, unlike Unity, which passes it to the
        /// system.
        /// </summary>
        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Debug.Log("OpenURL " + url);
        }

        public static event Action quitting;
        public static bool quitRequested { get; private set; }

        /// <summary>
        /// Only sets quitRequested and raises quitting, and the process keeps running, unlike
        /// Unity, which closes the player.
        /// </summary>
        public static void Quit()
        {
            quitRequested = true;
            quitting?.Invoke();
        }

        /// <summary>
        /// The exit code is ignored here.
        /// </summary>
        public static void Quit(int exitCode) => Quit();
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5,
        Landscape = 3
    }

    public enum DeviceOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        FaceUp = 5,
        FaceDown = 6
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        // The device's screen: GAME_SCREEN_SIZE, else "screenSize" in Resources/settings.json, as WIDTHxHEIGHT.
        static readonly string[] s_Size = (Environment.GetEnvironmentVariable("GAME_SCREEN_SIZE") ?? Application.Setting("screenSize", "1280x720")).Split('x');

        public static int width { get; set; } = int.Parse(s_Size[0]);
        public static int height { get; set; } = int.Parse(s_Size[1]);
        /// <summary>
        /// Fixed at 320 here, while Unity reports the device's dpi.
        /// </summary>
        public static float dpi => 320f;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static bool fullScreen { get; set; } = true;
        /// <summary>
        /// The whole screen, unlike Unity, which leaves out areas such as notches.
        /// </summary>
        public static Rect safeArea => new Rect(0f, 0f, width, height);

        public static void SetResolution(int w, int h, bool full)
        {
            width = w;
            height = h;
            fullScreen = full;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Mouse0 = 323
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    // Device input as the Player (or a test) sets it; keys pressed count for the frame after they are pressed.
    public static class Input
    {
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static int s_DownFrame = -1;
        static readonly List<Touch> s_Touches = new List<Touch>();

        public static Vector3 acceleration { get; set; } = new Vector3(0f, -1f, 0f);
        public static DeviceOrientation deviceOrientation { get; set; } = DeviceOrientation.LandscapeLeft;
        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool anyKeyDown => s_Down.Count > 0 && s_DownFrame == Time.frameCount;
        public static int touchCount => s_Touches.Count;

        public static Touch GetTouch(int index) => s_Touches[index];

        public static void SetTouches(params Touch[] touches)
        {
            s_Touches.Clear();
            s_Touches.AddRange(touches);
        }

        // The end of a frame for the touches: one that ended or was cancelled is gone, one that began or moved stands still.
        internal static void EndFrame()
        {
            s_Touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < s_Touches.Count; i++)
            {
                Touch t = s_Touches[i];
                t.phase = TouchPhase.Stationary;
                t.deltaPosition = Vector2.zero;
                s_Touches[i] = t;
            }
        }

        // Presses a key during the next frame.
        public static void PressKey(KeyCode key)
        {
            s_Down.Clear();
            s_Down.Add(key);
            s_DownFrame = Time.frameCount + 1;
        }

        public static bool GetKeyDown(KeyCode key) => s_DownFrame == Time.frameCount && s_Down.Contains(key);
        /// <summary>
        /// Key releases, mouse buttons and axes always read as not pressed or zero here, unlike
        /// Unity, which reads the device.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) => false;
        public static bool GetKey(KeyCode key) => s_Held.Contains(key) || GetKeyDown(key);
        public static bool GetMouseButtonDown(int button) => false;
        public static bool GetMouseButtonUp(int button) => false;
        public static bool GetMouseButton(int button) => false;
        public static float GetAxis(string axisName) => 0f;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory and Save writes nothing, unlike Unity, which keeps them on
        /// the device between runs.
        /// </summary>
        static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => s_Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => s_Values[key] = value;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => s_Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static void SetFloat(string key, float value) => s_Values[key] = value;
        public static string GetString(string key) => GetString(key, string.Empty);
        public static string GetString(string key, string defaultValue) => s_Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => s_Values[key] = value;
        public static bool HasKey(string key) => s_Values.ContainsKey(key);
        public static void DeleteKey(string key) => s_Values.Remove(key);
        public static void DeleteAll() => s_Values.Clear();
        public static void Save() { }
    }

    public enum BatteryStatus
    {
        Unknown = 0,
        Charging = 1,
        Discharging = 2,
        NotCharging = 3,
        Full = 4
    }

    public enum DeviceType
    {
        Unknown = 0,
        Handheld = 1,
        Console = 2,
        Desktop = 3
    }

    public static class SystemInfo
    {
        public static float batteryLevel { get; set; } = 1f;
        public static BatteryStatus batteryStatus { get; set; } = BatteryStatus.Full;
        /// <summary>
        /// Made anew on each run, unlike Unity, whose identifier stays the same on a device.
        /// </summary>
        public static string deviceUniqueIdentifier { get; set; } = Guid.NewGuid().ToString("N");
        public static string deviceModel { get; set; } = "Stand-in";
        public static string deviceName { get; set; } = "Stand-in";
        public static DeviceType deviceType { get; set; } = DeviceType.Handheld;
        public static string operatingSystem => Environment.OSVersion.ToString();
        /// <summary>
        /// Fixed at 4096 here, while Unity reports the device's memory in megabytes.
        /// </summary>
        public static int systemMemorySize => 4096;
    }

    // Measures the round trip to a host with the system's ping, off the main thread.
    public sealed class Ping
    {
        volatile bool m_Done;
        int m_Time = -1;

        public Ping(string address)
        {
            this.ip = address;
            System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    using (var p = new System.Net.NetworkInformation.Ping())
                    {
                        var reply = p.Send(address, 1000);
                        m_Time = reply.Status == System.Net.NetworkInformation.IPStatus.Success ? (int)reply.RoundtripTime : -1;
                    }
                }
                catch (Exception)
                {
                    m_Time = -1;
                }
                m_Done = true;
            });
        }

        public string ip { get; }
        public bool isDone => m_Done;
        public int time => m_Time;
        /// <summary>
        /// Does nothing in this stub, while Unity frees the ping's resources.
        /// </summary>
        public void DestroyPing() { }
    }

    public static class Random
    {
        static System.Random s_Random = new System.Random();

        public static void InitState(int seed) => s_Random = new System.Random(seed);
        public static float value => (float)s_Random.NextDouble();
        public static int Range(int min, int max) => max <= min ? min : s_Random.Next(min, max);
        public static float Range(float min, float max) => min + (float)s_Random.NextDouble() * (max - min);
    }

    public static class Handheld
    {
        /// <summary>
        /// Does nothing in this stub, while Unity vibrates the device.
        /// </summary>
        public static void Vibrate() { }
    }
}
