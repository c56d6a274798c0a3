namespace Quadaria.Loads.Combinations
{
  using System;
  using System.Collections.Generic;
  using System.Runtime.Serialization;

  /// <summary>
  /// Orders integer ids numerically before every non-integer id, and non-integer ids by
  /// culture-sensitive string comparison; for example "2" before "10" before "Dead".
  /// </summary>
  [Serializable, DataContract]
  public class LoadCaseIdComparer : IComparer<string>
  {
    /// <summary>
    /// Compares LC numbers as integers and LC names as Strings
    /// </summary>
    public int Compare(string a, string b)
    {
      int ia;
      int ib;
      // Both ids must parse; otherwise exactly one integer id still decides the order.
      if (int.TryParse(a, out ia) && int.TryParse(b, out ib))
        return ia.CompareTo(ib);

      if (int.TryParse(a, out ia))
        return -1;
      else if (int.TryParse(b, out ib))
        return 1;
      else
        return string.Compare(a, b);
    }
  }
}
