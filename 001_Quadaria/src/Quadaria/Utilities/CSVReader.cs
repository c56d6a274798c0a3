/*
 * Loads a semicolon-separated text file into a table of trimmed string cells, and for each kept
 * row keeps the 1-based file line it came from, so errors can point back to the file. The value
 * helpers then read one cell of a row as a number, string or colour, and fall back to a default
 * when the column is missing or empty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Quadaria.Utilities
{
    /// <summary>
    /// Reads semicolon-separated tables row by row; lines starting with '#' and empty lines are skipped.
    /// </summary>
    public class CSVReader
    {
        /// <summary>
        /// Rows accumulate across read calls; _lineNumbers holds one entry per row at the same
        /// index.
        /// </summary>
        readonly List<List<string>> _items = new List<List<string>>();
        readonly List<int> _lineNumbers = new List<int>();

        public List<List<string>> itemsTable => _items;

        public int lineNumber(int row) { return _lineNumbers[row]; }

        public void read(string path, int fieldID, bool skipHeader, bool skipComments)
        {
            string[] lines = File.ReadAllLines(path);
            for (int i = skipHeader ? 1 : 0; i < lines.Length; ++i)
            {
                string line = lines[i].Trim();
                if (line.Length == 0 || (skipComments && line.StartsWith("#")))
                    continue;
                List<string> items = line.Split(';').Select(s => s.Trim()).ToList();
                // When fieldID names an existing column and the row has at least three columns,
                // that cell overwrites columns 1 and 2; e.g. fieldID 4 on a;b;c;d;e gives
                // a;e;e;d;e.
                if (fieldID >= 0 && fieldID < items.Count && items.Count > 2)
                    items[1] = items[2] = items[fieldID];
                _items.Add(items);
                _lineNumbers.Add(i + 1);
            }
        }

        public double doubleValue(List<string> items, int i)
        {
            if (i >= items.Count || !double.TryParse(items[i], NumberStyles.Float, CultureInfo.InvariantCulture, out double v))
                throw new Exception("column " + i + ": '" + (i < items.Count ? items[i] : string.Empty) + "' is not a number.");
            return v;
        }

        public string stringValue(List<string> items, int i, string defaultValue)
        {
            return i < items.Count && items[i] != string.Empty ? items[i] : defaultValue;
        }

        public Color? colourValue(List<string> items, int i, Color defaultValue)
        {
            return i < items.Count && items[i] != string.Empty ? Color.FromName(items[i]) : defaultValue;
        }
    }
}
