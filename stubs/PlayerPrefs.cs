// Stand-in for Unity's UnityEngine.PlayerPrefs: a plain implementation so the game runs without the engine (a text file, one key a line).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;
        static string path;

        static string FilePath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
                return string.IsNullOrEmpty(p) ? "PlayerPrefs.txt" : p;
            }
        }

        static Dictionary<string, object> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, object>();
                path = FilePath;
                if (!File.Exists(path)) return data;
                foreach (string line in File.ReadAllLines(path))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length != 3) continue;
                    string key = Unescape(parts[0]);
                    if (parts[1] == "int") data[key] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                    else data[key] = Unescape(parts[2]);
                }
                return data;
            }
        }

        internal static void Reset() { data = null; path = null; }

        public static void SetInt(string key, int value) { Data[key] = value; }
        public static void SetString(string key, string value) { Data[key] = value ?? ""; }
        /// <summary>
        /// Only the one-argument getters exist here: a missing key gives 0 or the empty string,
        /// with no overloads taking a default value and no float values as in Unity.
        /// </summary>
        public static int GetInt(string key) => Data.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static string GetString(string key) => Data.TryGetValue(key, out object v) && v is string s ? s : "";
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteAll() { data = new Dictionary<string, object>(); }
        public static void DeleteKey(string key) { Data.Remove(key); }

        public static void Save()
        {
            if (data == null) return;
            var sb = new StringBuilder();
            foreach (var kv in data)
            {
                string type = kv.Value is int ? "int" : "string";
                string value = kv.Value is int i ? i.ToString(CultureInfo.InvariantCulture) : Escape((string)kv.Value);
                sb.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(value).Append('\n');
            }
            File.WriteAllText(path ?? FilePath, sb.ToString());
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
    }
}
