// Stand-in for Unity's PlayerPrefs: Int and Float values kept in a plain text file across runs, at
// $PLAYERPREFS_FILE or else ~/.config/unity3d/playerprefs.txt, one "key<TAB>type<TAB>value" a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        public static string path => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ??
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "playerprefs.txt");

        static Dictionary<string, (string type, string value)> Read()
        {
            var d = new Dictionary<string, (string, string)>();
            if (!File.Exists(path)) return d;
            foreach (var line in File.ReadAllLines(path))
            {
                var p = line.Split('\t');
                if (p.Length == 3) d[p[0]] = (p[1], p[2]);
            }
            return d;
        }

        static void Write(string key, string type, string value)
        {
            var d = Read();
            d[key] = (type, value);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllLines(path, d.Select(p => $"{p.Key}\t{p.Value.type}\t{p.Value.value}"));
        }

        static string Get(string key, string type) => Read().TryGetValue(key, out var v) && v.type == type ? v.value : null;

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Get(key, "int") is string s ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        /// <summary>
        /// Each Set in this stub reads and rewrites the whole file at once, whereas Unity keeps
        /// changes in memory and writes them to disk on PlayerPrefs.Save or when the application
        /// quits.
        /// </summary>
        public static void SetInt(string key, int value) => Write(key, "int", value.ToString(CultureInfo.InvariantCulture));
        public static float GetFloat(string key) => GetFloat(key, 0);
        public static float GetFloat(string key, float defaultValue) => Get(key, "float") is string s ? float.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetFloat(string key, float value) => Write(key, "float", value.ToString("R", CultureInfo.InvariantCulture));
    }
}
