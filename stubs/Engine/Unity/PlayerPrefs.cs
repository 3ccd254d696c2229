// Stand-in for Unity's PlayerPrefs (UnityEngine): strings and ints by key, kept in a JSON file
// (PLAYER_PREFS_FILE, else ~/.vrplayer-playerprefs.json) that is written on each change, so that
// values last from one run to the next.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine {
    /// <summary>
    /// Unlike Unity's PlayerPrefs, this class has no GetFloat or SetFloat; only strings and ints
    /// can be stored.
    /// </summary>
    public static class PlayerPrefs {
        private static Dictionary<string, object> store;
        private static string file;

        private static Dictionary<string, object> Store {
            get {
                if (store == null) {
                    file = Environment.GetEnvironmentVariable("PLAYER_PREFS_FILE");
                    if (string.IsNullOrEmpty(file)) {
                        file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".vrplayer-playerprefs.json");
                    }
                    try {
                        store = File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file),
                            new JsonSerializerSettings { DateParseHandling = DateParseHandling.None }) : null;
                    } catch (Exception e) {
                        Debug.LogWarning("PlayerPrefs: cannot read " + file + ": " + e.Message);
                    }
                    store = store ?? new Dictionary<string, object>();
                }
                return store;
            }
        }

        public static bool HasKey(string key) {
            return Store.ContainsKey(key);
        }

        public static string GetString(string key, string defaultValue = "") {
            object value;
            return Store.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0) {
            object value;
            return Store.TryGetValue(key, out value) && value is long ? (int)(long)value : defaultValue;
        }

        public static void SetString(string key, string value) {
            Store[key] = value;
            Save();
        }

        public static void SetInt(string key, int value) {
            Store[key] = (long)value;
            Save();
        }

        public static void DeleteKey(string key) {
            Store.Remove(key);
            Save();
        }

        public static void DeleteAll() {
            Store.Clear();
            Save();
        }

        public static void Save() {
            string json = JsonConvert.SerializeObject(Store, Formatting.Indented);
            try {
                File.WriteAllText(file, json);
            } catch (Exception e) {
                Debug.LogError("PlayerPrefs: cannot write " + file + ": " + e.Message);
            }
        }
    }
}
