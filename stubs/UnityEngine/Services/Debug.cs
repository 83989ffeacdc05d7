// Stand-in for the engine's Debug: log messages go to the console (warnings and errors marked); drawing calls do nothing.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(Text(message));

        public static void LogWarning(object message) => Console.WriteLine("Warning: " + Text(message));

        public static void LogError(object message) => Console.Error.WriteLine("Error: " + Text(message));

        // Editor-only line drawing: nothing is drawn here.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

        private static string Text(object message) => message == null ? "Null" : message.ToString();
    }
}
