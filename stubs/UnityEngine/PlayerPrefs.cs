// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in a JSON file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
namespace UnityEngine {
    public static class PlayerPrefs {
        class Store {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }
        static Store _store;
        static string _file;
        /// <summary>
        /// A reset drops the store, so any change made without Save is lost.
        /// </summary>
        static PlayerPrefs() { EngineHost.onReset += () => _store = null; }

        static string file => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Store store {
            get {
                if (_store == null || _file != file) {
                    _file = file;
                    _store = File.Exists(_file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(_file)) : new Store();
                }
                return _store;
            }
        }
        static void Remove(string key) { var s = store; s.ints.Remove(key); s.floats.Remove(key); s.strings.Remove(key); }

        public static void SetInt(string key, int value) { Remove(key); store.ints[key] = value; }
        public static void SetFloat(string key, float value) { Remove(key); store.floats[key] = value; }
        public static void SetString(string key, string value) { Remove(key); store.strings[key] = value; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return store.ints.TryGetValue(key, out var v) ? v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return store.floats.TryGetValue(key, out var v) ? v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return store.strings.TryGetValue(key, out var v) ? v : defaultValue; }
        public static bool HasKey(string key) { var s = store; return s.ints.ContainsKey(key) || s.floats.ContainsKey(key) || s.strings.ContainsKey(key); }
        public static void DeleteKey(string key) { Remove(key); }
        public static void DeleteAll() { _file = file; _store = new Store(); }
        internal static bool loaded => _store != null;
        /// <summary>
        /// Only this call writes the file, while Unity also saves PlayerPrefs on its own when the
        /// application quits.
        /// </summary>
        public static void Save() {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(file, JsonSerializer.Serialize(store));
        }
    }
}
