using System.Collections.Generic;

namespace Quadaria.Geometry
{
  /// <summary>
  /// List of all loops in the Brep.
  /// </summary>
  public interface IBrepLoopList
  {
    /// <summary>
    /// The face's OuterLoop is also contained in this list alongside any inner loops.
    /// </summary>
    int Count { get; }
    IBrepLoop this[int index] { get; }
    IEnumerator<IBrepLoop> GetEnumerator();
  }
}
