using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Wedding.Core.Extensions.Csv
{
    /// <summary>
    /// Reads what CsvWriter writes: the first row names the columns, and a value may be wrapped
    /// in double quotes, with inner quotes doubled, to hold the separator or a line break.
    /// </summary>
    public static class CsvReader
    {
        public static IEnumerable<CsvLine> Read(TextReader reader, char separator = ',')
        {
            if (reader == null)
                throw new ArgumentNullException(nameof(reader));

            var rows = ReadRows(reader.ReadToEnd(), separator);
            if (rows.Count == 0)
                yield break;

            var columns = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < rows[0].Count; i++)
                columns[rows[0][i].Trim()] = i;

            for (int i = 1; i < rows.Count; i++)
                yield return new CsvLine(columns, rows[i]);
        }

        private static List<List<string>> ReadRows(string text, char separator)
        {
            var rows = new List<List<string>>();
            var row = new List<string>();
            var value = new StringBuilder();
            bool quoted = false, rowStarted = false;

            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c != '"')
                        value.Append(c);
                    else if (i + 1 < text.Length && text[i + 1] == '"')
                        value.Append(text[++i]);
                    else
                        quoted = false;
                    continue;
                }

                if (c == '"')
                {
                    quoted = true;
                    rowStarted = true;
                }
                else if (c == separator)
                {
                    row.Add(value.ToString());
                    value.Clear();
                    rowStarted = true;
                }
                else if (c == '\n' || c == '\r')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                        i++;
                    if (rowStarted || value.Length > 0)
                    {
                        row.Add(value.ToString());
                        rows.Add(row);
                    }
                    row = new List<string>();
                    value.Clear();
                    rowStarted = false;
                }
                else
                {
                    value.Append(c);
                    rowStarted = true;
                }
            }

            if (rowStarted || value.Length > 0)
            {
                row.Add(value.ToString());
                rows.Add(row);
            }

            return rows;
        }
    }

    /// <summary>
    /// One data row, read by column name.
    /// </summary>
    public class CsvLine
    {
        private readonly Dictionary<string, int> _columns;
        private readonly List<string> _values;

        internal CsvLine(Dictionary<string, int> columns, List<string> values)
        {
            _columns = columns;
            _values = values;
        }

        /// <summary>
        /// True when the header names the column and this row has a value for it.
        /// </summary>
        public bool HasColumn(string column) =>
            _columns.TryGetValue(column, out int index) && index < _values.Count;

        public string this[string column] => HasColumn(column) ? _values[_columns[column]] : null;
    }
}
