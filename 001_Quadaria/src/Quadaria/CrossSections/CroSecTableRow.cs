/*
 * Turns one split table row into typed fields and compares its stored properties with computed
 * ones. readFromTable must succeed before verifyProps is called, because it is what fills props.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;

namespace Quadaria.CrossSections
{
    /// <summary>
    /// Cross section table row: columns 1-6 family;name;country;shape;product;verified(0/1), then 10 dims and 19 props in base units.
    /// </summary>
    public class CroSecTableRow
    {
        const int firstDim = 7, nDims = 10, nProps = 19;

        public string name { get; set; }
        public string family { get; set; }
        public string country { get; set; }
        public string shape { get; set; }
        public int product { get; set; }
        public bool verified { get; private set; }
        public double?[] dims { get; set; }
        public double?[] props { get; set; }

        public bool readFromTable(List<string> items)
        {
            // Rows shorter than seven items, or with a non-integer product column, are rejected
            // and the fields are left unchanged. Item 0 is never read.
            if (items.Count < firstDim || !int.TryParse(items[5], out int prod))
                return false;
            family = items[1]; name = items[2]; country = items[3]; shape = items[4]; product = prod;
            // Only the exact string "1" counts as verified.
            verified = items[6] == "1";
            // The numeric part is padded with empty strings and then cut to 29 entries. Short rows
            // therefore get trailing nulls, and extra items are dropped. A cell that is not an
            // invariant-culture number becomes null instead of failing the row.
            double?[] values = items.Skip(firstDim).Concat(Enumerable.Repeat(string.Empty, nDims + nProps))
                .Take(nDims + nProps).Select(s => double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? v : (double?)null)
                .ToArray();
            dims = values.Take(nDims).ToArray();
            props = values.Skip(nDims).ToArray();
            return true;
        }

        public string verifyProps(double?[] computed)
        {
            string msg = string.Empty;
            // A property is reported when it differs from the table value by more than 1% of that
            // value. For example, table 100 against computed 101.5 is reported. Pairs with a null
            // on either side are skipped, and a table value of 0 reports any difference.
            for (int i = 0; i < Math.Min(computed.Length, props.Length); ++i)
                if (props[i].HasValue && computed[i].HasValue && Math.Abs(props[i].Value - computed[i].Value) > 0.01 * Math.Abs(props[i].Value))
                    msg += family + "/" + name + ": property " + i + " is " + props[i] + " in the table but " + computed[i] + " computed.\n";
            return msg;
        }
    }
}
