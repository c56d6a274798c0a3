/*
 * Extension helpers on double: culture-independent text, and a zero test with tolerance 1E-10, so
 * 5E-11 counts as zero.
 */
using System;
using System.Globalization;

namespace Quadaria.Utilities
{
    public static class UtilsExtensions
    {
        const double Epsilon = 1E-10;
        public static string ToStringInv(this double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
        public static bool IsZero(this double d)
        {
            return Math.Abs(d) < Epsilon;
        }
    }
}
