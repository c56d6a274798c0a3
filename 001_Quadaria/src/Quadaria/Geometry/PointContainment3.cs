namespace Quadaria.Geometry
{
  /// <summary>
  /// Relation of a point to a closed curve.
  /// </summary>
  public enum PointContainment3 : int
  {
    /// <summary>
    /// Unset is zero, so a default-initialized value reads as no containment result rather than as
    /// Inside.
    /// </summary>
    Unset = 0,
    Inside = 1,
    Outside = 2,
    Coincident = 3
  }
}
