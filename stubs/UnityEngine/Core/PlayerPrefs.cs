// Stand-in for Unity's UnityEngine.PlayerPrefs: typed key/values in <persistentDataPath>/PlayerPrefs.json, written on every change.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;
        private static string loadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Dictionary<string, object> Values
        {
            get
            {
                string file = FilePath;
                if (values == null || loadedFrom != file)
                {
                    values = new Dictionary<string, object>();
                    loadedFrom = file;
                    if (File.Exists(file))
                    {
                        foreach (KeyValuePair<string, JToken> p in JObject.Parse(File.ReadAllText(file)))
                        {
                            switch (p.Value.Type)
                            {
                                case JTokenType.Integer: values[p.Key] = p.Value.Value<int>(); break;
                                case JTokenType.Float: values[p.Key] = p.Value.Value<float>(); break;
                                default: values[p.Key] = p.Value.ToString(); break;
                            }
                        }
                    }
                }
                return values;
            }
        }

        private static T Get<T>(string key, T defaultValue) => Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;

        private static void Set(string key, object value)
        {
            Values[key] = value;
            // Each change is written to disk at once, and DeleteKey and DeleteAll also save at
            // once. Unity keeps changes in memory and writes them on Save or when the application
            // quits.
            Save();
        }

        public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public static int GetInt(string key) => Get(key, 0);
        public static float GetFloat(string key, float defaultValue) => Get(key, defaultValue);
        public static float GetFloat(string key) => Get(key, 0f);
        public static string GetString(string key, string defaultValue) => Get(key, defaultValue);
        public static string GetString(string key) => Get(key, "");

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
            {
                Save();
            }
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            JObject o = new JObject();
            foreach (KeyValuePair<string, object> p in Values)
            {
                o[p.Key] = p.Value is float f ? new JValue((double)f) : JToken.FromObject(p.Value);
            }
            File.WriteAllText(FilePath, o.ToString(Formatting.Indented));
        }
    }
}
