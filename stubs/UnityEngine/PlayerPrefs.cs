// Stand-in for the Unity engine (UnityEngine): only what the game's scripts and the host use.
// PlayerPrefs kept in memory; PlayerPrefs.Load(file) (stand-in only) names a backing text file.
//
// File format: one key per line, `<type>\t<key>\t<value>` with type i (int), f (float) or s (string);
// in keys and strings, '\' and every character outside printable ASCII are written as \uXXXX, so any string round-trips.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static float GetFloat(string key, float defaultValue) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => values[key] = value ?? "";
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();

        /// <summary>Writes the backing file, when one was named by Load.</summary>
        public static void Save()
        {
            if (file == null) return;
            var sb = new StringBuilder();
            var keys = new List<string>(values.Keys);
            keys.Sort(StringComparer.Ordinal);
            foreach (var k in keys)
            {
                var v = values[k];
                string type = v is int ? "i" : v is float ? "f" : "s";
                string text = v is float f ? f.ToString("R", CultureInfo.InvariantCulture) : v is int i ? i.ToString(CultureInfo.InvariantCulture) : Escape((string)v);
                sb.Append(type).Append('\t').Append(Escape(k)).Append('\t').Append(text).Append('\n');
            }
            File.WriteAllText(file, sb.ToString(), Encoding.ASCII);
        }

        /// <summary>Stand-in only: names the backing file, replaces the keys in memory by the file's (if it exists).</summary>
        public static void Load(string path)
        {
            file = path;
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path, Encoding.ASCII))
            {
                var parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]);
                switch (parts[0])
                {
                    case "i": values[key] = int.Parse(parts[2], CultureInfo.InvariantCulture); break;
                    case "f": values[key] = float.Parse(parts[2], CultureInfo.InvariantCulture); break;
                    case "s": values[key] = Unescape(parts[2]); break;
                }
            }
        }

        internal static void Clear() { values.Clear(); file = null; }

        static string Escape(string s)
        {
            var sb = new StringBuilder(s.Length);
            foreach (char c in s)
                if (c < 0x20 || c > 0x7E || c == '\\') sb.Append("\\u").Append(((int)c).ToString("X4"));
                else sb.Append(c);
            return sb.ToString();
        }

        static string Unescape(string s)
        {
            var sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
                if (s[i] == '\\' && i + 5 < s.Length && s[i + 1] == 'u') { sb.Append((char)Convert.ToInt32(s.Substring(i + 2, 4), 16)); i += 5; }
                else sb.Append(s[i]);
            return sb.ToString();
        }
    }
}
