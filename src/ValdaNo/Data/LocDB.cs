/*
 * Builds the localisation table from parsed CSV grids, where the first row names the languages and
 * the first column holds the keys. Each appended table adds its languages in first-seen order and
 * merges its rows, so a later table overrides earlier texts only where its cells are non-empty.
 */
using System.Collections.Generic;

namespace ValdaNo.Data
{
    // Localised texts from CSV tables: a header row "key, <language code>, ...", then one row per key.
    public static class LocDB
    {
        public static readonly List<string> languages = new();
        public static readonly Dictionary<string, Dictionary<string, string>> texts = new();

        public static bool Append(CsvCell[,] table)
        {
            // Starts at column 1 because column 0 holds the key header, not a language.
            for (int c = 1; c < table.GetLength(1); c++)
                if (!languages.Contains(table[0, c].text))
                    languages.Add(table[0, c].text);

            for (int r = 1; r < table.GetLength(0); r++)
            {
                if (!texts.TryGetValue(table[r, 0].text, out var row))
                    texts.Add(table[r, 0].text, row = new Dictionary<string, string>());
                for (int c = 1; c < table.GetLength(1); c++)
                    if (!string.IsNullOrEmpty(table[r, c].text))
                        row[table[0, c].text] = table[r, c].text;
            }
            // Returns true for any table with at least one row, even a header with no texts.
            return table.GetLength(0) > 0;
        }

        public static string Get(string key, string language) =>
            texts.TryGetValue(key, out var row) && row.TryGetValue(language, out string text) ? text : null;
    }
}
