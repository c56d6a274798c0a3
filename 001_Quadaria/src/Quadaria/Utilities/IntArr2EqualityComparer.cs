using System.Collections.Generic;
using System.Linq;

namespace Quadaria.Utilities
{
    /// <summary>
    /// Compares int arrays by their elements, so equal index pairs find the same dictionary entry.
    /// </summary>
    public class IntArr2EqualityComparer : IEqualityComparer<int[]>
    {
        public bool Equals(int[] a, int[] b) { return a.SequenceEqual(b); }

        public int GetHashCode(int[] a) { return a.Aggregate(17, (h, i) => h * 31 + i); }
    }
}
