// Stand-in for the Unity engine's PlayerPrefs: kept in a plain text file, one
// "key<TAB>int|float|string<TAB>value" line each, read at first use and written by Save().
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Loads the file once into a dictionary that all getters and setters share; setters change
    /// only memory until Save rewrites the whole file, and Reset makes the next use read the file
    /// again.
    /// </summary>
    public static class PlayerPrefs
    {
        /// <summary>The file, a setting of the host.</summary>
        public static string FilePath = "PlayerPrefs.txt";
        static Dictionary<string, (string type, string value)> data;

        internal static void Reset() => data = null;

        static Dictionary<string, (string type, string value)> Data()
        {
            if (data != null) return data;
            data = new Dictionary<string, (string, string)>();
            if (File.Exists(FilePath))
                foreach (var line in File.ReadAllLines(FilePath))
                {
                    var f = line.Split('\t', 3);
                    if (f.Length == 3) data[f[0]] = (f[1], f[2]);
                }
            return data;
        }

        static string Get(string key, string type) => Data().TryGetValue(key, out var v) && v.type == type ? v.value : null;

        public static void SetInt(string key, int value) => Data()[key] = ("int", value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Data()[key] = ("float", value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Data()[key] = ("string", value);
        public static int GetInt(string key, int defaultValue = 0) => Get(key, "int") is string s ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, "float") is string s ? float.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, "string") ?? defaultValue;
        public static void DeleteKey(string key) => Data().Remove(key);
        public static void DeleteAll() => Data().Clear();

        public static void Save() => File.WriteAllLines(FilePath, Data().Select(p => $"{p.Key}\t{p.Value.type}\t{p.Value.value}"));
    }
}
