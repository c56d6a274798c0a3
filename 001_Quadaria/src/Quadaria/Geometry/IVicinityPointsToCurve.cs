using Quadaria.Utilities;
using System.Collections.Generic;

namespace Quadaria.Geometry
{
  /// <summary>
  /// Implement this interface if you need to check if a point is close to something.
  /// </summary>
  public interface IVicinityPointsToCurve
  {
    /// <summary>
    /// Moves points onto the curve; limit_dist caps how far a point may be pulled.
    /// </summary>
    IEnumerable<Point3> Pull(IEnumerable<Point3> points, double limit_dist);
  }
}
