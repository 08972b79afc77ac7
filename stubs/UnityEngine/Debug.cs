// Stand-in for the Unity engine API (UnityEngine), written for this project: not Unity's code.
using System;

namespace UnityEngine
{
    /// <summary>Writes the game's log to the console and keeps it in Engine.Logs; drawing calls draw nothing.</summary>
    public static class Debug
    {
        private static void Write(string prefix, object message)
        {
            string line = prefix + (message == null ? "Null" : message.ToString());
            Engine.Logs.Add(line);
            Console.WriteLine(line);
        }

        public static void Log(object message) { Write("", message); }
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogError(object message, Object context) { Write("Error: ", message); }
        public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }

        public static void LogException(Exception exception)
        {
            string[] stack = (exception.StackTrace ?? "").Split('\n');
            Write("Error: ", exception.GetType().Name + ": " + exception.Message + (stack.Length > 0 ? " " + stack[0].Trim() : ""));
        }

        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    /// <summary>Editor drawing: draws nothing here.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
