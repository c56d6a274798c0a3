using System.Collections.Generic;
using System.Linq;
using Quadaria.Utilities;

namespace Quadaria.CrossSections
{
    /// <summary>
    /// Alias names of cross sections for exports: each row holds a name followed by its aliases.
    /// </summary>
    public class CroSecAliasNameTable : CSVReader
    {
        public Dictionary<string, List<string>> alias_names { get; } = new Dictionary<string, List<string>>();

        public void read(string path)
        {
            read(path, -1, true, true);
            foreach (List<string> row in itemsTable)
                alias_names[row[0]] = row.Skip(1).ToList();
        }
    }
}
