// Stand-in for UnityEngine.Application, SystemInfo, Time and Cursor. productName,
// version, persistentDataPath and SystemInfo.deviceType are settable here (the start sets them).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string dataPath;

        public static string productName { get; set; } = "EvlaLor";
        public static string version { get; set; } = "1.0";
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Defaults to ~/.config/unity3d/DefaultCompany/productName, as the Linux player.</summary>
        public static string persistentDataPath
        {
            get => dataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "DefaultCompany", productName);
            set => dataPath = value;
        }

        /// <summary>Destroys the scene's objects, then the kept ones, saves PlayerPrefs; no more frames run.</summary>
        public static void Quit() => Runtime.Quit();
    }

    public static class SystemInfo
    {
        public static DeviceType deviceType { get; set; } = DeviceType.Desktop;
    }

    public static class Time
    {
        public static float deltaTime => Runtime.deltaTime;
        public static float time => (float)Runtime.time;
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }
}
