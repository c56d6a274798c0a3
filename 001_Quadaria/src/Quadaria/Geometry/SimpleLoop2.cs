using System.Collections.Generic;
using System.Linq;
using System.Collections;


namespace Quadaria.Geometry
{
  /// <summary>
  /// An interface to a two dimensional loop is provided in
  /// this class.
  /// </summary>
  public class SimpleLoop2 : ILoop2
  {

    /// <summary>
    /// Simple two dimensional loop.
    /// Assumption: Every vertex is conntected to adjunct vertices in the order s.t.
    /// if the loop is followed in the order of the vertices, the loop is closed.
    /// On example for such a loop could be a closed rectangle.
    /// </summary>
    /// <param name="vertices">guaranteed to be in order around the loop.</param>
    public SimpleLoop2(List<Point2> vertices)
    {
      // The list is kept, not copied, so later changes by the caller alter the loop.
      _vertices = vertices;
    }

    /// <summary>
    /// Iterable range of segments of the loop.
    /// </summary>
    public IEnumerable<Line2> Segments()
    {
      int i = 0;

      for (; i < _vertices.Count - 1; ++i)
      {
        yield return new Line2(_vertices[i], _vertices[i + 1]);
      }
      // Closing segment from the last vertex back to the first, so n vertices yield n segments. An
      // empty list throws here, and a single vertex yields one zero-length segment.
      i = _vertices.Count - 1;
      yield return new Line2(_vertices[i], _vertices[0]);
    }

    /// <summary>
    /// Checks if line intersects the loop and returns the intersection point, if there is one.
    /// This function is used by QuadTree.
    /// </summary>
    /// <param name="line">two dimensional straight line.</param>
    /// <param name="pointIntersect">intersection point</param>
    /// <returns>true if there are intersections. false otherwise</returns>
    public bool Intersects(Line2 line, ref Point2 pointIntersect)
    {
      // Returns the first segment hit in vertex order, which is not necessarily the hit nearest to
      // the line's start. Collinear overlap does not count.
      foreach (var seg in Segments())
      {
        // The out argument overwrites pointIntersect on every call, so after a miss it holds NaN.
        if (Line2.Intersect(seg, line, out pointIntersect, false))
          return true;
      }
      return false;
    }


    /// <summary>
    /// Objects in a QuadTree can be moved out of the domain only if there will
    /// be an artificial treatment, i.e. an invocation of the projectBack Function,
    /// which corrects the endpoint of the line back into the domain by finding 
    /// the intersection of the imaginary line with the other real line. The intersection
    /// point is then the corrected coordinate of the endpoint of the Line.
    /// </summary>
    /// <param name="line">two dimensional straight line</param>
    /// <returns>projected endpoint back in the domain</returns>
    public Point2 ProjectBack(Line2 line)
    {
      Point2 intersect = new Point2();
      // With no hit, the line's own end point is returned unchanged.
      if (!Intersects(line, ref intersect))
      {
        return line.PEnd;
      }

      return intersect;
    }

    /// <summary>
    /// returns the axis aligned bounding box encompassing the loop.
    /// </summary>
    public AxisAlignedBoundingBox2 GetBoundingBox2()
    {
      // An empty loop throws in Min. A loop that is flat in X or Y makes the box constructor
      // throw.
      double x_min = _vertices.Min(v => v.X);
      double y_min = _vertices.Min(v => v.Y);
      double x_max = _vertices.Max(v => v.X);
      double y_max = _vertices.Max(v => v.Y);

      return new AxisAlignedBoundingBox2(new Point2(x_min, y_min),
                                      new Point2(x_max, y_max));
    }

    private readonly List<Point2> _vertices;
  }
}
