// Stand-in for Unity's UnityEngine.PlayerPrefs (ints only): kept in "PlayerPrefs.txt" under
// Application.persistentDataPath, written on each change, so later runs see earlier values.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";

        private static Dictionary<string, int> s_Values;
        private static string s_LoadedFrom;

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        // Forgets the values held in memory, so the file is read again on the next use.
        internal static void Reset()
        {
            s_Values = null;
            s_LoadedFrom = null;
        }

        // The values of the current save folder, read from its file on first use or when the folder changed.
        private static Dictionary<string, int> Values
        {
            get
            {
                string path = FilePath;
                if (s_Values == null || s_LoadedFrom != path)
                {
                    s_Values = Load(path);
                    s_LoadedFrom = path;
                }
                return s_Values;
            }
        }

        private static string FilePath => Path.Combine(Application.persistentDataPath, FileName);

        // One "key<TAB>value" line per entry.
        private static Dictionary<string, int> Load(string path)
        {
            var values = new Dictionary<string, int>();
            if (!File.Exists(path))
            {
                return values;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                int tab = line.LastIndexOf('\t');
                if (tab > 0 && int.TryParse(line.Substring(tab + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value))
                {
                    values[line.Substring(0, tab)] = value;
                }
            }
            return values;
        }

        private static void Save()
        {
            var lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in s_Values)
            {
                lines.Add(pair.Key + "\t" + pair.Value.ToString(CultureInfo.InvariantCulture));
            }
            File.WriteAllLines(s_LoadedFrom, lines);
        }
    }
}
