// Headless Unity engine stand-in: Debug. Errors and exceptions go to standard error; plain logs only
// when the environment variable CASINO_LOG is set. Tests read the recorded lines.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        static readonly bool s_Verbose = !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("CASINO_LOG"));
        static readonly List<string> s_Errors = new List<string>();

        public static bool isDebugBuild { get { return true; } }
        public static bool developerConsoleVisible;

        /// <summary>Errors and exceptions logged so far (stand-in only).</summary>
        public static List<string> RecordedErrors { get { lock (s_Errors) return new List<string>(s_Errors); } }

        public static void ClearRecorded() { lock (s_Errors) s_Errors.Clear(); }

        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Application.RaiseLog(text, type);
            if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert)
            {
                lock (s_Errors) s_Errors.Add(text);
                Console.Error.WriteLine("[" + type.ToString().ToLowerInvariant() + "] " + text);
            }
            else if (s_Verbose) Console.Error.WriteLine("[" + type.ToString().ToLowerInvariant() + "] " + text);
        }

        public static void Log(object message) { Write(LogType.Log, message); }
        /// <summary>
        /// Every overload that takes a context object ignores it here, while Unity uses it to link
        /// the message to that object in the editor.
        /// </summary>
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
        public static void LogException(Exception exception, Object context) { Write(LogType.Exception, exception); }
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void Break() { }
    }
}
