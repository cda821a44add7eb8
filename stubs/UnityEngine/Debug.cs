// Stand-in for UnityEngine.Debug (to Player.log in persistentDataPath; warnings and errors
// also to StandIn.TakeLog) and Gizmos (editor only: nothing).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        static bool started;

        internal static void Restart() => started = false;

        /// <summary>A warning or error (kind) also goes to StandIn.TakeLog.</summary>
        static void Write(string kind, string text)
        {
            if (kind != null) Runtime.log.Add(kind + ": " + text);
            try
            {
                var dir = Application.persistentDataPath;
                Directory.CreateDirectory(dir);
                var path = Path.Combine(dir, "Player.log");
                // Player.log is emptied at the first write after a start or Restart. Unlike Unity,
                // no Player-prev.log keeps the previous run.
                if (!started) { started = true; File.WriteAllText(path, ""); }
                File.AppendAllText(path, text + "\n");
            }
            catch (IOException) { }
        }

        public static void Log(object message) => Write(null, message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Write("warning", message?.ToString() ?? "Null");
        public static void LogError(object message) => Write("error", message?.ToString() ?? "Null");

        public static void LogException(Exception exception)
        {
            Runtime.log.Add("error: " + exception.GetType().Name + ": " + exception.Message);
            Write(null, exception.ToString());
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
