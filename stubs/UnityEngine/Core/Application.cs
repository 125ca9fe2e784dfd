// Headless Unity engine stand-in: Application, Screen, SystemInfo and Handheld. Plain values; the console
// may change the screen size and orientation.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7,
        Danish = 8, Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15,
        Greek = 16, Hebrew = 17, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23,
        Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30,
        SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36, Turkish = 37,
        Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42, Hungarian = 18
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string text, LogType type)
        {
            LogCallback cb = logMessageReceived;
            // The stack trace handed to logMessageReceived is always an empty string in this stub,
            // while Unity normally passes the trace of the logging call.
            if (cb != null) cb(text, "", type);
        }

        /// <summary>URLs passed to OpenURL (the stand-in has no browser).</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static int targetFrameRate = -1;
        public static bool runInBackground;
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        /// <summary>
        /// isFocused is fixed at true here, whereas Unity reports whether the application currently
        /// has focus.
        /// </summary>
        public static bool isFocused { get { return true; } }
        public static string version = "1.0";
        public static string unityVersion { get { return "2018.4.0f1"; } }
        public static string productName = "Casino";
        public static string companyName = "Casino";
        public static string identifier = "com.casino.app";
        [Obsolete] public static string bundleIdentifier { get { return identifier; } }
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        static string s_DataPath;

        /// <summary>The folder CASINO_DATA names when the program first asks (fixed for the program's run).</summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_DataPath == null)
                {
                    string dir = Environment.GetEnvironmentVariable("CASINO_DATA");
                    if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "casino");
                    Directory.CreateDirectory(dir);
                    s_DataPath = dir;
                }
                return s_DataPath;
            }
        }

        /// <summary>
        /// dataPath gives the same folder as persistentDataPath in this stub, and
        /// streamingAssetsPath sits inside that folder; in Unity both point at the application's
        /// own data, apart from the writable persistent folder.
        /// </summary>
        public static string dataPath { get { return persistentDataPath; } }
        public static string streamingAssetsPath { get { return Path.Combine(persistentDataPath, "StreamingAssets"); } }
        public static string temporaryCachePath { get { return Path.GetTempPath(); } }

        public static void Quit() { Runtime.Quit(); }
        /// <summary>
        /// The exit code is ignored here; Unity passes it on as the process exit code where the
        /// platform supports it.
        /// </summary>
        public static void Quit(int exitCode) { Runtime.Quit(); }

        public static void OpenURL(string url) { OpenedUrls.Add(url); }

        [Obsolete] public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
        [Obsolete] public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }
        [Obsolete] public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }
        [Obsolete] public static int loadedLevel { get { return SceneManagement.SceneManager.GetActiveScene().buildIndex; } }
    }

    public enum ScreenOrientation
    {
        Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5,
        Landscape = 3
    }

    public enum DeviceOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, FaceUp = 5, FaceDown = 6 }

    public enum FullScreenMode { ExclusiveFullScreen = 0, FullScreenWindow = 1, MaximizedWindow = 2, Windowed = 3 }

    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public static class Screen
    {
        static int s_Width = 1080, s_Height = 1920;
        static ScreenOrientation s_Orientation = ScreenOrientation.Portrait;

        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }
        public static float dpi = 320f;
        public static int sleepTimeout = -2;
        public static bool fullScreen = true;
        public static FullScreenMode fullScreenMode = FullScreenMode.FullScreenWindow;
        public static bool autorotateToPortrait = true, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft = true, autorotateToLandscapeRight = true;
        /// <summary>
        /// safeArea always covers the whole screen in this stub, while Unity reports the part not
        /// covered by notches or rounded corners on devices that have them.
        /// </summary>
        public static Rect safeArea { get { return new Rect(0, 0, s_Width, s_Height); } }

        public static Resolution currentResolution { get { return new Resolution { width = s_Width, height = s_Height, refreshRate = 60 }; } }
        public static Resolution[] resolutions { get { return new[] { currentResolution }; } }

        /// <summary>Setting a portrait or landscape orientation turns the screen so its long side follows.</summary>
        public static ScreenOrientation orientation
        {
            get { return s_Orientation; }
            set
            {
                s_Orientation = value;
                bool landscape = value == ScreenOrientation.LandscapeLeft || value == ScreenOrientation.LandscapeRight;
                bool portrait = value == ScreenOrientation.Portrait || value == ScreenOrientation.PortraitUpsideDown;
                int lo = Math.Min(s_Width, s_Height), hi = Math.Max(s_Width, s_Height);
                if (landscape) { s_Width = hi; s_Height = lo; }
                else if (portrait) { s_Width = lo; s_Height = hi; }
            }
        }

        /// <summary>
        /// Each SetResolution overload only stores width and height; the fullscreen flag, the mode
        /// and the refresh rate are ignored, unlike Unity, which also applies the fullscreen
        /// setting.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { s_Width = width; s_Height = height; }
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) { s_Width = width; s_Height = height; }
        public static void SetResolution(int width, int height, FullScreenMode mode) { s_Width = width; s_Height = height; }

        internal static void Reset() { s_Width = 1080; s_Height = 1920; s_Orientation = ScreenOrientation.Portrait; }
    }

    public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "standin-device-0001"; } }
        public static string deviceModel { get { return "Headless"; } }
        public static string deviceName { get { return "Headless"; } }
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }
        public static string operatingSystem { get { return "Android OS 9"; } }
        public static int systemMemorySize { get { return 4096; } }
        public static int graphicsMemorySize { get { return 1024; } }
        public static string graphicsDeviceName { get { return "None"; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static bool supportsAccelerometer { get { return true; } }
        public static bool supportsGyroscope { get { return false; } }
        public static bool supportsVibration { get { return true; } }
    }

    public static class Handheld
    {
        /// <summary>How often Vibrate was called (the stand-in has no motor).</summary>
        public static int VibrateCount;
        public static void Vibrate() { VibrateCount++; }
    }
}
