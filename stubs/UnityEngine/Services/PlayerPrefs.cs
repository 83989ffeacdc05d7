// Stand-in for the engine's PlayerPrefs: typed values kept in memory and written through to playerprefs.json under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        /// <summary>
        /// Unity keeps prefs in each platform's own store (the registry on Windows, a plist on
        /// macOS, SharedPreferences on Android), not in one JSON file under persistentDataPath.
        /// </summary>
        private const string FileName = "playerprefs.json";
        /// <summary>
        /// The lock lets any thread call these methods, while Unity allows PlayerPrefs calls only
        /// on the main thread and throws from others.
        /// </summary>
        private static readonly object gate = new object();
        private static Dictionary<string, object> values; // int, float or string; null until loaded

        public static bool HasKey(string key) { lock (gate) return Values.ContainsKey(key); }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Get(key, defaultValue);
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Get(key, defaultValue);

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");

        public static void DeleteKey(string key) { lock (gate) if (Values.Remove(key)) Write(); }

        public static void DeleteAll() { lock (gate) { Values.Clear(); Write(); } }

        // Values are already on disk after every change.
        public static void Save() { lock (gate) Write(); }

        // Drops the in-memory copy: the next access reads the file again, as a new start of the game would.
        internal static void Reload() { lock (gate) values = null; }

        // A value stored with another type reads as the default, as in the engine.
        private static T Get<T>(string key, T defaultValue)
        {
            lock (gate) return Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
        }

        private static void Set(string key, object value)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            lock (gate) { Values[key] = value; Write(); }
        }

        private static string FilePath => Path.Combine(Application.persistentDataPath, FileName);

        private static Dictionary<string, object> Values => values ??= Read();

        private sealed class Entry
        {
            public string key { get; set; }
            public string type { get; set; }
            public string value { get; set; }
        }

        private static Dictionary<string, object> Read()
        {
            var result = new Dictionary<string, object>();
            string path = FilePath;
            if (!File.Exists(path)) return result;
            try
            {
                foreach (Entry e in JsonSerializer.Deserialize<List<Entry>>(File.ReadAllText(path)) ?? new List<Entry>())
                {
                    if (e?.key == null || e.value == null) continue;
                    switch (e.type)
                    {
                        case "int": result[e.key] = int.Parse(e.value, CultureInfo.InvariantCulture); break;
                        case "float": result[e.key] = float.Parse(e.value, CultureInfo.InvariantCulture); break;
                        case "string": result[e.key] = e.value; break;
                    }
                }
            }
            catch (Exception ex) when (ex is JsonException || ex is FormatException || ex is OverflowException)
            {
                Console.Error.WriteLine("PlayerPrefs: unreadable file " + path + ", starting empty: " + ex.Message);
                result.Clear();
            }
            return result;
        }

        // Writes every value to a temporary file, then moves it over the real one.
        private static void Write()
        {
            var list = new List<Entry>();
            foreach (KeyValuePair<string, object> kv in Values)
            {
                string type = kv.Value is int ? "int" : kv.Value is float ? "float" : "string";
                string text = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture)
                    : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                list.Add(new Entry { key = kv.Key, type = type, value = text });
            }
            string path = FilePath, temp = path + "." + Guid.NewGuid().ToString("N") + ".tmp";
            File.WriteAllText(temp, JsonSerializer.Serialize(list, new JsonSerializerOptions { WriteIndented = true }));
            File.Move(temp, path, true);
        }
    }
}
