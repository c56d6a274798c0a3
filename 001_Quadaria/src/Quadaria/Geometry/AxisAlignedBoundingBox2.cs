using System;
using System.Collections.Generic;
using System.Linq;

namespace Quadaria.Geometry
{
  /// <summary>
  /// Axis-aligned bounding box in two dimensions.
  /// </summary>
  public class AxisAlignedBoundingBox2
  {
    /// <summary>
    /// Axis aligned bounding box in two dimensions from a lower bounded to an upper bound.
    /// </summary>
    /// <param name="lower">lower bound</param>
    /// <param name="upper">upper bound</param>
    public AxisAlignedBoundingBox2(Point2 lower, Point2 upper)
    {
      // Strict inequalities, so a box with zero width or height throws. For example, a loop whose
      // vertices all share one Y value cannot get a box.
      if (lower.X < upper.X && lower.Y < upper.Y)
      {
        Lower = lower;
        Upper = upper;
      }
      else
      {
        throw new Exception("error in construction of axis-aligned bounding box: lower is beyond upper.");
      }
    }

    /// <summary>
    /// lower left corner of the bounding box
    /// </summary>
    public Point2 Lower { get; set; }
    /// <summary>
    /// upper right corner of the bounding box
    /// </summary>
    public Point2 Upper { get; set; }

    /// <summary>
    /// Center of the bounding box.
    /// </summary>
    /// <returns>center of the box</returns>
    public Point2 Center()
    {
      // Each coordinate is halved before adding, so two values near double.MaxValue do not
      // overflow to infinity. Lower (0,2) and Upper (4,6) give (2,4).
      return new Point2(Lower.X / 2 + Upper.X / 2,
          Lower.Y / 2 + Upper.Y / 2);
    }

    /// <summary>
    /// diameter of the box: length of its diagonal from lower to upper corner
    /// </summary>
    public double Diameter()
    {
      return (Upper - Lower).Length();
    }


    /// <summary>
    /// Converts the box to a loop (counter-clock-wise) in two dimensions.
    /// </summary>
    public SimpleLoop2 ToLoop2()
    {
      // The order lower-left, lower-right, upper-right, upper-left is counter-clockwise when Y
      // points up.
      var loop_vtx = new List<Point2>() {Lower,
                                         new Point2(Upper.X, Lower.Y),
                                         Upper,
                                         new Point2(Lower.X, Upper.Y)
                                                      };
      return new SimpleLoop2(loop_vtx);
    }

  }
}
