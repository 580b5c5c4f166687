// A plain stand-in for the engine: saved preferences in "prefs.txt" under the save folder, one "key=type:value" line each.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> data; // value is "i:..", "f:.." or "s:.."
        static string folder;

        static Dictionary<string, string> Data
        {
            get
            {
                string dir = Application.persistentDataPath;
                if (data != null && folder == dir) return data;
                data = new Dictionary<string, string>(); folder = dir;
                if (!string.IsNullOrEmpty(dir) && File.Exists(Path.Combine(dir, "prefs.txt")))
                    foreach (string line in File.ReadAllLines(Path.Combine(dir, "prefs.txt")))
                    {
                        int eq = line.IndexOf('=');
                        if (eq > 0) data[Unescape(line.Substring(0, eq))] = Unescape(line.Substring(eq + 1));
                    }
                return data;
            }
        }

        // Backslash, newline, carriage return and '=' are written as \\ \n \r \e.
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\e"); }
        static string Unescape(string s)
        {
            var b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length) { c = s[++i]; c = c == 'n' ? '\n' : c == 'r' ? '\r' : c == 'e' ? '=' : c; }
                b.Append(c);
            }
            return b.ToString();
        }

        public static void Save()
        {
            var d = Data;
            if (string.IsNullOrEmpty(folder)) return;
            var lines = new List<string>();
            foreach (var kv in d) lines.Add(Escape(kv.Key) + "=" + Escape(kv.Value));
            Directory.CreateDirectory(folder);
            File.WriteAllLines(Path.Combine(folder, "prefs.txt"), lines);
        }

        /// <summary>
        /// Every set rewrites the whole file at once, while Unity keeps changes in memory until
        /// Save or quit.
        /// </summary>
        static void Set(string key, string typed) { Data[key] = typed; Save(); }
        static string Get(string key, char type)
        {
            string v;
            return Data.TryGetValue(key, out v) && v.Length > 1 && v[0] == type ? v.Substring(2) : null;
        }

        public static void SetInt(string key, int value) { Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "s:" + value); }
        public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
        public static float GetFloat(string key, float defaultValue = 0f) { string v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
    }
}
