// Stand-in for UnityEngine: PlayerPrefs, saved settings — kept in memory; Save writes them as JSON to
// the one file the host names (EngineHost.prefsPath), which is read back when that path is set.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store = new Store();
        static string path;

        internal static string FilePath
        {
            get => path;
            set { path = value; if (value != null && File.Exists(value)) store = JsonSerializer.Deserialize<Store>(File.ReadAllText(value)); }
        }

        internal static void Clear() { store = new Store(); path = null; }

        public static int GetInt(string key, int defaultValue = 0) => store.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => store.ints[key] = value;
        public static float GetFloat(string key, float defaultValue = 0f) => store.floats.TryGetValue(key, out float v) ? v : defaultValue;
        public static void SetFloat(string key, float value) => store.floats[key] = value;
        public static string GetString(string key, string defaultValue = "") => store.strings.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) => store.strings[key] = value;

        /// <summary>
        /// With no path set, Save writes nothing and the values last only in memory; Unity always
        /// writes them to the platform's own store.
        /// </summary>
        public static void Save()
        {
            if (path != null) File.WriteAllText(path, JsonSerializer.Serialize(store, new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
