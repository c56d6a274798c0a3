/*
 * Collects report lines in one list; the add overloads append lines, addInSameLine extends the
 * last line, and message gives every line ending in a newline, or an empty string when there are
 * none.
 */
using System.Collections.Generic;
using System.Linq;

namespace Quadaria.Utilities
{
    /// <summary>
    /// Collects messages line by line for the caller to report; message() joins them with line breaks.
    /// </summary>
    public class MessageLogger
    {
        readonly List<string> _lines = new List<string>();

        public void add(string line) { _lines.Add(line); }

        public void add(MessageLogger other) { _lines.AddRange(other._lines); }

        public void add(List<int> inds, string singular, string plural)
        {
            // An empty list adds no line; a single index uses the singular prefix, so [3] adds
            // singular + "3", while [3, 5] adds plural + "3, 5".
            if (inds.Count == 1) add(singular + inds[0]);
            else if (inds.Count > 1) add(plural + string.Join(", ", inds));
        }

        public void addInSameLine(string text)
        {
            if (_lines.Count == 0) _lines.Add(text);
            else _lines[_lines.Count - 1] += text;
        }

        public bool hasMessage() { return _lines.Count > 0; }

        public string message() { return string.Concat(_lines.Select(l => l + "\n")); }
    }
}
