// Stand-in for the Unity engine: Resources (host-registered prefabs, text files, placeholders) and PlayerPrefs (kept in a file). No rendering; written from the project's callers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static void Register(string path, Func<GameObject> build)
        {
            prefabs[path] = build;
            loaded.Remove(path);
        }

        // A registered prefab; else a text file under the output's Resources/; else a blank placeholder prefab.
        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out Object o))
            {
                return o;
            }
            string last = path.Substring(path.LastIndexOf('/') + 1);
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, last + ".*").FirstOrDefault() : null;
            if (prefabs.TryGetValue(path, out Func<GameObject> build))
            {
                o = new GameObject(last, build);
            }
            else if (file != null)
            {
                o = new TextAsset(File.ReadAllText(file)) { name = last };
            }
            else
            {
                // A path with no registered prefab and no matching file still gives a blank
                // placeholder here, where Unity's Resources.Load returns null.
                o = new GameObject(last, () => new GameObject(last));
            }
            return loaded[path] = o;
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;

        internal static void Clear()
        {
            prefabs.Clear();
            loaded.Clear();
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string filePath;

        // Null keeps the prefs in memory only; setting a path loads that file if it exists.
        public static string FilePath
        {
            get => filePath;
            set
            {
                filePath = value;
                values.Clear();
                if (value == null || !File.Exists(value))
                {
                    return;
                }
                foreach (string line in File.ReadAllLines(value))
                {
                    string[] p = line.Split('\t');
                    if (p.Length == 3)
                    {
                        string v = Uri.UnescapeDataString(p[2]);
                        values[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
                            : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                    }
                }
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static bool HasKey(string key) => values.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            values.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }

        /// <summary>
        /// Each change is written to the file at once, whereas Unity keeps changes in memory until
        /// Save is called or the application quits.
        /// </summary>
        static void Set(string key, object value)
        {
            values[key] = value;
            Save();
        }

        // One line a key: kind (i, f, s), key and value, tab-separated and escaped.
        public static void Save()
        {
            if (filePath != null)
            {
                File.WriteAllLines(filePath, values.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" +
                    Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
            }
        }
    }
}
