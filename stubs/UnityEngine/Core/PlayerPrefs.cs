// Stands in for UnityEngine.PlayerPrefs: int/float/string values by key, kept in a file under Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>Small preferences kept between runs.</summary>
    public static class PlayerPrefs
    {
        #region Fields
        private const string FILE_NAME = "PlayerPrefs.txt";

        /// <summary>Values by key (int, float or string); null until read from the file.</summary>
        private static Dictionary<string, object> s_Values;
        #endregion

        #region Setters
        public static void SetInt(string key, int value)
        {
            // The value sits only in memory until Save writes the file; unlike Unity, which also
            // writes preferences to disk when the application quits, nothing here saves them
            // without a call to Save.
            Values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }
        #endregion

        #region Getters
        /// <summary>The int under the key, or defaultValue where there is none (or it is not an int).</summary>
        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }
        #endregion

        #region Saving
        /// <summary>Writes every value to the file (one "type key value" line each, escaped).</summary>
        public static void Save()
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string value = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                text.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            File.WriteAllText(FilePath, text.ToString());
        }
        #endregion

        #region File
        private static string FilePath
        {
            // Unlike Unity, which keeps preferences in a per-platform store such as the registry
            // on Windows, this stub reads and writes a plain text file in persistentDataPath.
            get { return Path.Combine(Application.persistentDataPath, FILE_NAME); }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null)
                {
                    s_Values = Load();
                }
                return s_Values;
            }
        }

        private static Dictionary<string, object> Load()
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            if (!File.Exists(FilePath))
            {
                return values;
            }
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                {
                    continue;
                }
                string key = Unescape(parts[1]);
                string value = Unescape(parts[2]);
                if (parts[0] == "i")
                {
                    values[key] = int.Parse(value, CultureInfo.InvariantCulture);
                }
                else if (parts[0] == "f")
                {
                    values[key] = float.Parse(value, CultureInfo.InvariantCulture);
                }
                else
                {
                    values[key] = value;
                }
            }
            return values;
        }

        private static string Escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string text)
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\\' && i + 1 < text.Length)
                {
                    char next = text[++i];
                    result.Append(next == 't' ? '\t' : next == 'n' ? '\n' : next == 'r' ? '\r' : next);
                }
                else
                {
                    result.Append(text[i]);
                }
            }
            return result.ToString();
        }

        /// <summary>Forgets the values in memory; they are read again from the (new) persistentDataPath on next use.</summary>
        internal static void ForgetLoaded()
        {
            s_Values = null;
        }
        #endregion
    }
}
