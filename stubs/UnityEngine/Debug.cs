// Stand-in for Unity's UnityEngine: Debug (logs printed to the console)
using System;
using System.Text;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message) { Console.Out.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Console.Out.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception exception)
        {
            string text = exception.ToString();
            StringBuilder sb = new StringBuilder("Exception: ");
            foreach (string line in text.Split('\n'))
            {
                if (line.Contains("System.Reflection.") || line.Contains("InvokeStub_") || line.Contains(" UnityEngine.Engine."))
                    continue;
                sb.Append(line.TrimEnd('\r')).Append('\n');
            }
            Console.Out.Write(sb.ToString());
        }

        public static void LogException(Exception exception, Object context) { LogException(exception); }

        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void Break() { }
    }
}
