// Headless Unity engine stand-in: PlayerPrefs, kept in a JSON file under Application.persistentDataPath and
// written on every change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Values;
        static string s_File;
        static readonly object s_Lock = new object();

        static Dictionary<string, string> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "playerprefs.json");
                if (s_Values == null || s_File != file)
                {
                    s_File = file;
                    s_Values = new Dictionary<string, string>();
                    if (File.Exists(file))
                    {
                        try { s_Values = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) ?? s_Values; }
                        catch (JsonException) { }
                    }
                }
                return s_Values;
            }
        }

        static void Set(string key, string value)
        {
            lock (s_Lock)
            {
                Values[key] = value;
                // Every change goes to disk at once here; Unity keeps changes in memory until Save
                // or a normal quit.
                Save();
            }
        }

        static string Get(string key)
        {
            lock (s_Lock)
            {
                string v;
                return Values.TryGetValue(key, out v) ? v : null;
            }
        }

        public static void SetInt(string key, int value) { Set(key, "i" + value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "f" + value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "s" + (value ?? "")); }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            string v = Get(key);
            int i;
            return v != null && v[0] == 'i' && int.TryParse(v.Substring(1), NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : defaultValue;
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }

        public static float GetFloat(string key, float defaultValue)
        {
            string v = Get(key);
            float f;
            return v != null && v[0] == 'f' && float.TryParse(v.Substring(1), NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, ""); }

        public static string GetString(string key, string defaultValue)
        {
            string v = Get(key);
            return v != null && v[0] == 's' ? v.Substring(1) : defaultValue;
        }

        public static bool HasKey(string key) { return Get(key) != null; }

        public static void DeleteKey(string key)
        {
            lock (s_Lock)
            {
                Values.Remove(key);
                Save();
            }
        }

        public static void DeleteAll()
        {
            lock (s_Lock)
            {
                Values.Clear();
                Save();
            }
        }

        public static void Save()
        {
            lock (s_Lock)
            {
                if (s_Values == null) return;
                File.WriteAllText(s_File, JsonSerializer.Serialize(s_Values));
            }
        }

        /// <summary>Drops the in-memory copy so the next read loads the file again (tests change the folder).</summary>
        public static void Reload()
        {
            lock (s_Lock) s_Values = null;
        }
    }
}
