// Stand-in for Unity's UnityEngine.Debug: logs to stderr ([log]/[warn] only with FURFIGHT_LOG=1; [error] always) and records errors in Engine.Errors.
using System;

namespace UnityEngine
{
    /// <summary>
    /// The environment variable is read on each call, and LogException logs the exception's full
    /// ToString text as an error.
    /// </summary>
    public static class Debug
    {
        private static bool Verbose => Environment.GetEnvironmentVariable("FURFIGHT_LOG") == "1";

        private static string Text(object message) => message?.ToString() ?? "Null";

        public static void Log(object message)
        {
            if (Verbose)
            {
                Console.Error.WriteLine("[log] " + Text(message));
            }
        }

        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));

        public static void LogWarning(object message)
        {
            if (Verbose)
            {
                Console.Error.WriteLine("[warn] " + Text(message));
            }
        }

        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));

        public static void LogError(object message)
        {
            string text = Text(message);
            Engine.Errors.Add(text);
            Console.Error.WriteLine("[error] " + text);
        }

        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));

        public static void LogException(Exception exception) => LogError(exception?.ToString());

        /// <summary>
        /// Draws nothing, just as a Unity player build shows none of these lines.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }
}
