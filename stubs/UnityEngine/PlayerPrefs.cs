// Stand-in for Unity's UnityEngine: PlayerPrefs, kept in a file in Application.persistentDataPath
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string kFileName = "PlayerPrefs.json";

        static Dictionary<string, string> sValues = new Dictionary<string, string>();
        static string sLoadedFrom;

        static Dictionary<string, string> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, kFileName);
                if (file != sLoadedFrom)
                {
                    sLoadedFrom = file;
                    sValues = File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
                        : new Dictionary<string, string>();
                }
                return sValues;
            }
        }

        static void Save()
        {
            File.WriteAllText(Path.Combine(Application.persistentDataPath, kFileName), JsonSerializer.Serialize(Values));
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            // Writes the file on every call in this stub, unlike Unity, which keeps changes in
            // memory until PlayerPrefs.Save or a normal quit.
            Save();
        }
    }
}
