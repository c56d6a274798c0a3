using System.Collections.Generic;

namespace Quadaria.Geometry
{
  /// <summary>
  /// List of curves that describe all geometry in the Brep.
  /// </summary>
  public interface IBrepCurveList
  {
    /// <summary>
    /// The count is named ICount here, unlike the Count used by the other Brep lists.
    /// </summary>
    int ICount { get; }
    ICurve this[int index] { get; }
    IEnumerator<ICurve> GetEnumerator();
  }
}
