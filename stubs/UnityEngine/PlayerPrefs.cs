// Stands in for Unity's engine: PlayerPrefs kept in PlayerPrefs.txt in the working directory, one
// "key=value" a line, written on each set.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string path = "PlayerPrefs.txt";
        private static Dictionary<string, string> prefs;

        private static Dictionary<string, string> Prefs()
        {
            if (prefs == null)
            {
                prefs = new Dictionary<string, string>();
                if (File.Exists(path))
                {
                    foreach (string line in File.ReadAllLines(path))
                    {
                        int split = line.IndexOf('=');
                        prefs[line.Substring(0, split)] = line.Substring(split + 1);
                    }
                }
            }
            return prefs;
        }

        private static void Set(string key, string value)
        {
            Prefs()[key] = value;
            // Each set rewrites the whole file, while Unity writes its prefs to disk only on quit
            // or PlayerPrefs.Save.
            File.WriteAllLines(path, prefs.Select(pref => pref.Key + "=" + pref.Value));
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Prefs().TryGetValue(key, out value) ? value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return int.Parse(GetString(key, defaultValue.ToString()));
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return float.Parse(GetString(key, defaultValue.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString());
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void DeleteAll()
        {
            prefs = new Dictionary<string, string>();
            File.Delete(path);
        }
    }
}
