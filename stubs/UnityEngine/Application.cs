// Stand-in for UnityEngine.Application, SystemInfo, Time and Cursor. productName,
// persistentDataPath and SystemInfo.deviceType are settable here (the start sets them).
namespace UnityEngine
{
    public static class Application
    {
        public static string productName { get; set; }
        public static string version { get; } = "1.0";
        public static int targetFrameRate { get; set; }
        public static string persistentDataPath { get; set; }

        /// <summary>Destroys the scene's objects, then the kept ones, saves PlayerPrefs; no more frames run.</summary>
        public static void Quit() => Runtime.Quit();
    }

    public static class SystemInfo
    {
        public static DeviceType deviceType { get; set; }
    }

    public static class Time
    {
        public static float deltaTime => Runtime.deltaTime;
        public static float time => (float)Runtime.time;
    }

    public enum CursorMode { ForceSoftware = 1 }

    public static class Cursor
    {
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }
}
