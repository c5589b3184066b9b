// Stand-in for the Unity engine (UnityEngine): Debug, writing to EngineHost.log.
using System;
namespace UnityEngine {
    public static class Debug {
        /// <summary>
        /// Always true in this stub, unlike Unity, where a release player build gives false.
        /// </summary>
        public static bool isDebugBuild => true;
        static void Write(string prefix, object message) { EngineHost.log?.Invoke(prefix + (message ?? "Null")); }
        public static void Log(object message) { Write("", message); }
        /// <summary>
        /// The context object is ignored here, while Unity uses it to select that object from the
        /// console message in the editor.
        /// </summary>
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogError(object message, Object context) { Write("Error: ", message); }
        public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
        public static void LogFormat(Object context, string format, params object[] args) { LogFormat(format, args); }
        public static void LogWarningFormat(string format, params object[] args) { Write("Warning: ", string.Format(format, args)); }
        public static void LogWarningFormat(Object context, string format, params object[] args) { LogWarningFormat(format, args); }
        public static void LogErrorFormat(string format, params object[] args) { Write("Error: ", string.Format(format, args)); }
        public static void LogErrorFormat(Object context, string format, params object[] args) { LogErrorFormat(format, args); }
        public static void LogException(Exception exception) { Write("Exception: ", exception); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
        public static void Assert(bool condition) { if (!condition) Write("Assertion failed", ""); }
        public static void Assert(bool condition, object message) { if (!condition) Write("Assertion failed: ", message); }
    }
}
