/*
 * Stands in for UnityEngine.PlayerPrefs: typed key/value settings kept in a JSON file
 * (PlayerPrefs.json) under Application.persistentDataPath, loaded on first use and written on
 * every change.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // key -> [type, value]; type is "int", "float" or "string".
        static Dictionary<string, string[]> prefs;
        static string loadedFrom;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        static Dictionary<string, string[]> Prefs
        {
            get
            {
                // Reloads when persistentDataPath has been changed, e.g. by a test.
                string path = FilePath;
                if (prefs == null || loadedFrom != path)
                {
                    loadedFrom = path;
                    prefs = new Dictionary<string, string[]>();
                    if (File.Exists(path))
                    {
                        prefs = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path));
                    }
                }
                return prefs;
            }
        }

        static void Set(string key, string type, string value)
        {
            Prefs[key] = new string[] { type, value };
            // Unlike Unity, which keeps changes in memory until Save is called or the application
            // quits, every SetInt or SetString here rewrites the whole file at once.
            Save();
        }

        static string Get(string key, string type)
        {
            string[] entry;
            if (Prefs.TryGetValue(key, out entry) && entry[0] == type)
            {
                return entry[1];
            }
            return null;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, "int", value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetString(string key, string value)
        {
            Set(key, "string", value);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v = Get(key, "int");
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string v = Get(key, "string");
            return v == null ? defaultValue : v;
        }

        public static bool HasKey(string key)
        {
            return Prefs.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Prefs.Remove(key))
            {
                Save();
            }
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
        }
    }
}
