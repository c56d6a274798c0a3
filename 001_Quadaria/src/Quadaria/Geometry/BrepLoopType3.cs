namespace Quadaria.Geometry
{
  /// <summary>
  /// Type of a loop in a Brep face.
  /// </summary>
  public enum BrepLoopType3 : int
  {
    /// <summary>
    /// The numeric values are fixed explicitly, so stored or exchanged integers keep their meaning
    /// only while these numbers stay unchanged.
    /// </summary>
    Unknown = 0,
    Outer = 1,
    Inner = 2,
    Slit = 3,
    CurveOnSurface = 4,
    PointOnSurface = 5
  }
}
