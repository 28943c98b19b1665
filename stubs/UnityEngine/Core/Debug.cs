// Stand-in for the Unity engine (UnityEngine): logging to standard output as it comes; nothing is drawn.
using System;
using System.Globalization;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message?.ToString() ?? "Null");
        public static void LogFormat(string format, params object[] args) => Log(string.Format(CultureInfo.InvariantCulture, format, args));
        public static void LogWarning(object message) => Log("Warning: " + message);
        public static void LogError(object message) => Log("Error: " + message);
        // Without the reflection frames of the message dispatch.
        public static void LogException(Exception exception)
        {
            Log("Exception: " + string.Join("\n", Array.FindAll(exception.ToString().Split('\n'), l => !l.Contains(" System.Reflection.") && !l.Contains(" InvokeStub_"))));
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0)
        {
        }
    }
}
