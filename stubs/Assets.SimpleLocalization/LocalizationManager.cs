// Replacement for the outside asset Simple Localization (not available here), written from its callers: CSV localization.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Assets.SimpleLocalization
{
    /// <summary>
    /// Reads every CSV file in Resources/Localization under the program folder on first use. Each
    /// file starts with a header row "Key,Language1,Language2,..." and then holds one row a key.
    /// </summary>
    public static class LocalizationManager
    {
        public static event Action LocalizationChanged;
        public static event Action PostLocalizationChanged;

        private static readonly List<string> languages = new List<string>();
        private static readonly Dictionary<string, Dictionary<string, string>> texts = new Dictionary<string, Dictionary<string, string>>();
        private static bool loaded;
        private static string language;

        public static List<string> Languages
        {
            get
            {
                Load();
                return languages;
            }
        }

        /// <summary>
        /// Starts as the first language column. Setting a language that no file has throws
        /// KeyNotFoundException and changes nothing.
        /// </summary>
        public static string Language
        {
            get
            {
                Load();
                return language;
            }
            set
            {
                if (GetLanguageIndex(value) == -1)
                {
                    throw new KeyNotFoundException("Language not found: " + value);
                }
                language = value;
                LocalizationChanged?.Invoke();
                PostLocalizationChanged?.Invoke();
            }
        }

        public static int GetLanguageIndex(string name)
        {
            return Languages.IndexOf(name);
        }

        /// <summary>
        /// Throws KeyNotFoundException when the key is not in the current language.
        /// </summary>
        public static string Localize(string key)
        {
            if (Language == null || !texts[Language].TryGetValue(key, out string text))
            {
                throw new KeyNotFoundException("Localization key not found: " + key);
            }
            return text;
        }

        private static void Load()
        {
            if (loaded)
            {
                return;
            }
            loaded = true;

            // This stub reads the CSV files from disk under the program folder, where the library
            // loads its Localization text assets through Unity's Resources.
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization");
            if (!Directory.Exists(folder))
            {
                return;
            }
            string[] files = Directory.GetFiles(folder, "*.csv");
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                List<List<string>> rows = ParseCsv(File.ReadAllText(file));
                if (rows.Count == 0)
                {
                    continue;
                }
                List<string> header = rows[0];
                for (int c = 1; c < header.Count; c++)
                {
                    if (!texts.ContainsKey(header[c]))
                    {
                        languages.Add(header[c]);
                        texts[header[c]] = new Dictionary<string, string>();
                    }
                }
                for (int r = 1; r < rows.Count; r++)
                {
                    for (int c = 1; c < header.Count && c < rows[r].Count; c++)
                    {
                        texts[header[c]][rows[r][0]] = rows[r][c];
                    }
                }
            }
            if (languages.Count > 0)
            {
                language = languages[0];
            }
        }

        /// <summary>
        /// Fields may be double-quoted; inside quotes, commas and line breaks are kept and "" is
        /// one quote. Empty lines are skipped.
        /// </summary>
        private static List<List<string>> ParseCsv(string text)
        {
            var rows = new List<List<string>>();
            var row = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char ch = text[i];
                if (quoted)
                {
                    if (ch == '"' && i + 1 < text.Length && text[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else if (ch == '"')
                    {
                        quoted = false;
                    }
                    else
                    {
                        field.Append(ch);
                    }
                }
                else if (ch == '"')
                {
                    quoted = true;
                }
                else if (ch == ',')
                {
                    row.Add(field.ToString());
                    field.Clear();
                }
                else if (ch == '\n')
                {
                    EndRow(rows, row, field);
                    row = new List<string>();
                }
                else if (ch != '\r')
                {
                    field.Append(ch);
                }
            }
            EndRow(rows, row, field);
            return rows;
        }

        private static void EndRow(List<List<string>> rows, List<string> row, StringBuilder field)
        {
            row.Add(field.ToString());
            field.Clear();
            if (row.Count > 1 || row[0].Length > 0)
            {
                rows.Add(row);
            }
        }
    }
}
