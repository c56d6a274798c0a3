namespace Quadaria.Geometry

{
  /// <summary>
  /// Implement this interface if you need to check if a point is close to something.
  /// </summary>
  public interface IVicinity
  {
    /// <summary>
    /// Check whether or not given point is in the vicinity of something.
    /// </summary>
    /// <param name="p"></param>
    /// <returns></returns>
    bool IsNear(Point3 p);
    /// <summary>
    /// Listed so that implementers give a readable description of what they test proximity against.
    /// </summary>
    string ToString();
  }
}
