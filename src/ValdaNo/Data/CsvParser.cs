/*
 * Splits delimited text into a rectangular grid in one pass that tracks quote state, then drops
 * blank rows and sizes the grid to the widest row.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ValdaNo.Data
{
    public static class CsvParser
    {
        // Rows of cells; a quoted cell may hold delimiters, line breaks and doubled quotes.
        public static CsvCell[,] Parse(string text, CsvDelimiter delimiter)
        {
            // The delimiter's enum value is the separator character itself.
            char sep = (char)delimiter;
            var rows = new List<List<string>> { new() };
            var cell = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    // Inside quotes, a doubled quote adds one quote and skips the second; a single
                    // quote ends quoting.
                    if (c != '"') cell.Append(c);
                    else if (i + 1 < text.Length && text[i + 1] == '"') cell.Append(text[++i]);
                    else quoted = false;
                }
                else if (c == '"') quoted = true;
                else if (c == sep) { rows[^1].Add(cell.ToString()); cell.Clear(); }
                else if (c == '\n') { rows[^1].Add(cell.ToString()); cell.Clear(); rows.Add(new List<string>()); }
                else if (c != '\r') cell.Append(c);
            }
            // Flushes the last cell, since the text need not end with a line break.
            rows[^1].Add(cell.ToString());
            // Removes rows whose cells are all empty, such as the one after a trailing line break;
            // empty text yields a 0 by 0 grid.
            rows.RemoveAll(r => r.All(string.IsNullOrEmpty));

            // Short rows leave their missing cells with null text; "a,b\nc" gives a 2 by 2 grid
            // whose cell [1,1] is null.
            var result = new CsvCell[rows.Count, rows.Count == 0 ? 0 : rows.Max(r => r.Count)];
            for (int r = 0; r < rows.Count; r++)
                for (int c = 0; c < rows[r].Count; c++)
                    result[r, c].text = rows[r][c];
            return result;
        }
    }
}
