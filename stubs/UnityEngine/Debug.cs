// Stand-in for Unity's UnityEngine: Debug (logs printed to the console)
using System;
using System.Text;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(message); }
        public static void LogError(object message) { Console.Out.WriteLine("Error: " + message); }
        public static void LogException(Exception exception)
        {
            string text = exception.ToString();
            StringBuilder sb = new StringBuilder("Exception: ");
            foreach (string line in text.Split('\n'))
            {
                // Drops reflection and engine frames, unlike Unity, which logs the exception's
                // whole trace.
                if (line.Contains("System.Reflection.") || line.Contains("InvokeStub_") || line.Contains(" UnityEngine.Engine."))
                    continue;
                sb.Append(line.TrimEnd('\r')).Append('\n');
            }
            Console.Out.Write(sb.ToString());
        }
    }
}
