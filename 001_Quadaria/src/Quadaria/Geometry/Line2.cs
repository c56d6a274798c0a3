using System;

using Quadaria.Utilities;

namespace Quadaria.Geometry
{
  /// <summary>
  /// This class is a straight line in two dimensions. Points of this line are of type Point2.
  /// </summary>
  public class Line2
  {

    public Line2(Point2 p0, Point2 p1)
    {
      PStart = p0;
      PEnd = p1;
    }



    public Point2 PStart { get; private set; }
    public Point2 PEnd { get; private set; }

    /// <summary>
    /// Analytic calculation of a two-dimensional line-line intersection, returning an intersection point, if both lines cross and a boolean value.
    /// The boolean value acts a true, when intersection occured. If no intersection occured, then a false is returned along with an invalid intersection point.
    /// This intersection function returns an intersection within the closed interval [0,1].
    /// </summary>
    /// <param name="l0">two dimensional straight line in two dimensions.</param>
    /// <param name="l1">two dimensional straight line.</param>
    /// <param name="intersection">intersection point</param>
    /// <param name="considerCollinearOverlapAsIntersect">specifies if overlap is consider to be in an intersecting state.
    ///                                                   Mathematically, both situations are equally valid. Setting to true allows for the calculation of packing algorithms,
    ///                                                   which are known to result into lines which overlap each other.</param>
    /// <returns>true if both lines intersect, false otherwise.</returns>
    public static bool Intersect(Line2 l0, Line2 l1, out Point2 intersection, bool considerCollinearOverlapAsIntersect = false)
    {
      Point2 o1 = l0.PStart, d1 = l0.PEnd, o2 = l1.PStart, d2 = l1.PEnd;
      // NaN marks "no point". It is also left as NaN when collinear overlap returns true.
      intersection = new Point2(Double.NaN, Double.NaN);

      Vector2 e1 = d1 - o1;
      Vector2 e2 = d2 - o2;

      // denom is the cross product of the two directions and is zero for parallel lines. numer is
      // also zero when o2 lies on l0's line, which means the lines are collinear.
      double denom = e1.Cross(e2);
      double numer = (o2 - o1).Cross(e1);

      // collinear case
      if (denom.IsZero() && numer.IsZero())
      {
        if (considerCollinearOverlapAsIntersect)
        {
          // Overlap means o2 or d2 projects into l0 within [0, |e1|²], or o1 projects into l1 within [0,
          // |e2|²].
          if (
            ((o2 - o1) * e1 >= 0 && (o2 - o1) * e1 <= e1 * e1) ||
            ((d2 - o1) * e1 >= 0 && (d2 - o1) * e1 <= e1 * e1) ||
            ((o1 - o2) * e2 >= 0 && (o1 - o2) * e2 <= e2 * e2)
          )
            return true;
        }
        return false;
      }

      // parallel case
      if (denom.IsZero() && !numer.IsZero()) return false;

      // sN is the parameter along l0 and tN the parameter along l1. Both must lie in [0,1], so
      // touching endpoints count. For (0,0)-(2,0) against (1,-1)-(1,1): denom 4, sN = tN = 0.5,
      // point (1,0).
      double sN = (o2 - o1).Cross(e2) / denom;
      double tN = (o2 - o1).Cross(e1) / denom;

      if (!denom.IsZero() && (sN >= 0) && (sN <= 1) && (tN >= 0) && (tN <= 1))
      {
        intersection = o1 + sN * e1;
        return true;
      };
      return false;

    }
  }

}
