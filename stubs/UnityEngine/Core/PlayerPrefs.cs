// Stand-in for UnityEngine.PlayerPrefs: kept in a text file (StandIn.PlayerPrefsPath), written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly object s_Lock = new object();
        static Dictionary<string, object> s_Values;
        internal static string s_Path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, object>();
                if (!File.Exists(s_Path)) return s_Values;
                // one entry a line: type TAB key TAB value, key and strings Base64-encoded
                foreach (var line in File.ReadAllLines(s_Path))
                {
                    var p = line.Split('\t');
                    if (p.Length != 3) continue;
                    string key = Decode(p[1]);
                    if (p[0] == "i") s_Values[key] = int.Parse(p[2], CultureInfo.InvariantCulture);
                    else if (p[0] == "f") s_Values[key] = float.Parse(p[2], CultureInfo.InvariantCulture);
                    else if (p[0] == "s") s_Values[key] = Decode(p[2]);
                }
                return s_Values;
            }
        }

        static string Encode(string s) { return Convert.ToBase64String(Encoding.UTF8.GetBytes(s)); }
        static string Decode(string s) { return Encoding.UTF8.GetString(Convert.FromBase64String(s)); }

        static void Store(string key, object value)
        {
            // Every Set call rewrites the whole file at once in this stub. Unity instead keeps
            // changes in memory until Save is called or the application quits.
            lock (s_Lock) { Values[key] = value; Write(); }
        }

        static void Write()
        {
            var sb = new StringBuilder();
            foreach (var kv in Values)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is string ? Encode((string)kv.Value) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Encode(kv.Key)).Append('\t').Append(v).Append('\n');
            }
            string dir = Path.GetDirectoryName(s_Path);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(s_Path, sb.ToString());
        }

        static T Get<T>(string key, T defaultValue)
        {
            lock (s_Lock)
            {
                object v;
                return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
            }
        }

        public static void SetInt(string key, int value) { Store(key, value); }
        public static void SetFloat(string key, float value) { Store(key, value); }
        public static void SetString(string key, string value) { Store(key, value ?? ""); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void Save() { lock (s_Lock) Write(); }

        // Forgets what was read, so the next call reads the file again (after StandIn.PlayerPrefsPath changes).
        internal static void Reload() { lock (s_Lock) s_Values = null; }
    }
}
