/*
 * A 2D loop, queried through its bounding box, line intersection tests and straight segments.
 */
using System.Collections.Generic;

namespace Quadaria.Geometry
{
  public interface ILoop2
  {
    AxisAlignedBoundingBox2 GetBoundingBox2();
    bool Intersects(Line2 line, ref Point2 pointIntersect);
    Point2 ProjectBack(Line2 line);
    IEnumerable<Line2> Segments();
  }
}
