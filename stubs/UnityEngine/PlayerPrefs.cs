// Stand-in for UnityEngine.PlayerPrefs: kept in PlayerPrefs.json under
// Application.persistentDataPath, read on first use, written by Save and at quit.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        sealed class Stored
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        /// <summary>
        /// Unity keeps prefs in a platform store (on Windows, the registry), not in a JSON file
        /// beside the game's data.
        /// </summary>
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        internal static void Drop() => values = null;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    var s = JsonSerializer.Deserialize<Stored>(File.ReadAllText(FilePath));
                    foreach (var kv in s.ints) values[kv.Key] = kv.Value;
                    foreach (var kv in s.floats) values[kv.Key] = kv.Value;
                    foreach (var kv in s.strings) values[kv.Key] = kv.Value;
                }
                return values;
            }
        }

        public static void Save()
        {
            if (values == null) return;
            var s = new Stored();
            foreach (var kv in values)
            {
                if (kv.Value is int i) s.ints[kv.Key] = i;
                else if (kv.Value is float f) s.floats[kv.Key] = f;
                else s.strings[kv.Key] = (string)kv.Value;
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(s, new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
        }

        static T Get<T>(string key, T defaultValue) => Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

        public static int GetInt(string key) => Get(key, 0);
        public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Values[key] = value;
        public static float GetFloat(string key) => Get(key, 0f);
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static string GetString(string key, string defaultValue) => Get(key, defaultValue);
        public static void SetString(string key, string value) => Values[key] = value ?? "";
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();
    }
}
