// Stand-in for the Unity engine (UnityEngine): Application and RuntimePlatform; the host sets the values.
using System;
using System.IO;
namespace UnityEngine {
    /// <summary>
    /// Mirrors Unity's Application statics with values the host can set.
    /// </summary>
    public enum RuntimePlatform {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20,
        PS4 = 25, XboxOne = 27, tvOS = 31, Switch = 32, Lumin = 33, Stadia = 34, CloudRendering = 35,
        GameCoreXboxSeries = 36, GameCoreXboxOne = 37, PS5 = 38
    }

    public static class Application {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "UnityEngineStandIn");
        public static string identifier { get; set; } = "com.company.product";
        public static string version { get; set; } = "1.0";
        public static string productName { get; set; } = "Product";
        public static string companyName { get; set; } = "Company";
        /// <summary>
        /// Only logs the URL through EngineHost.log, unlike Unity, which opens it in the system
        /// browser.
        /// </summary>
        public static void OpenURL(string url) { EngineHost.log?.Invoke("OpenURL: " + url); }
        /// <summary>Sends OnApplicationQuit and marks the engine as quit (EngineHost.hasQuit).</summary>
        public static void Quit() { EngineHost.Quit(); }
    }
}
