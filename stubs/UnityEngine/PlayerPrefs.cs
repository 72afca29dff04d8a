// Stand-in for Unity's UnityEngine.PlayerPrefs: a JSON file ($PLAYERPREFS or ./playerprefs.json), written on every change.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string file;

        internal static void Reset()
        {
            prefs = null;
        }

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    file = Environment.GetEnvironmentVariable("PLAYERPREFS");
                    file = string.IsNullOrEmpty(file) ? "playerprefs.json" : file;
                    prefs = new Dictionary<string, object>();
                    if (File.Exists(file))
                    {
                        foreach (KeyValuePair<string, JToken> p in JObject.Parse(File.ReadAllText(file)))
                        {
                            JTokenType t = p.Value.Type;
                            prefs[p.Key] = t == JTokenType.Integer ? p.Value.Value<int>() : t == JTokenType.Float ? p.Value.Value<float>() : (object)p.Value.Value<string>();
                        }
                    }
                }
                return prefs;
            }
        }

        static T Get<T>(string key, T defaultValue)
        {
            return Prefs.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
        }

        static void Set(string key, object value)
        {
            Prefs[key] = value;
            Save();
        }

        static void Save()
        {
            File.WriteAllText(file, JsonConvert.SerializeObject(prefs, Formatting.Indented));
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static void DeleteKey(string key)
        {
            if (Prefs.Remove(key))
            {
                Save();
            }
        }
    }
}
