/*
 * Snaps points onto a stored curve and thins them out. Points farther than limit_dist from the
 * curve are dropped, and the rest are replaced by their closest curve points. Those points are
 * sorted by curve parameter, and a point is kept only if it lies more than limit_dist from the
 * last kept point. The curve is also serialized under the key "Curve".
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using Rhino.Geometry;

using Quadaria.Geometry;
using Quadaria.GHopper.Geometry;

namespace Quadaria.src._Grasshopper.Geometry
{
  [Serializable]
  [DataContract]
  public class VicinityPullPointsToCurve
    : IVicinityPointsToCurve, ISerializable
  {
    [DataMember]
    private readonly Curve _curve;

    public VicinityPullPointsToCurve(Curve curve)
    {
      // Stores a duplicate, so later edits to the caller's curve do not reach this object.
      _curve = curve.DuplicateCurve();
    }

    /// <summary>
    /// Deserialization constructor; it reads the same "Curve" key that GetObjectData writes.
    /// </summary>
    protected VicinityPullPointsToCurve(SerializationInfo info, StreamingContext context)
    {
      _curve = (Curve)info.GetValue("Curve", typeof(Curve));
    }

    public IEnumerable<Point3> Pull(IEnumerable<Point3> points, double limit_dist)
    {
      double t;
      // A ConcurrentBag keeps no order; the sort below restores the order along the curve.
      var ins_pts_paras = new ConcurrentBag<double>();
      // For every point get the point's closest point on the Vicinity Curve
      foreach (Point3 p3 in points)
      {
        // RhinoCommon returns false when no curve point lies within limit_dist, so that input
        // point is skipped. A limit of 0 switches the distance limit off, and the filter below
        // then removes only exact duplicates.
        if (_curve.ClosestPoint(p3.Convert(), out t, limit_dist))
          ins_pts_paras.Add(t);
      }
      // Order by the curve parameter
      List<Point3> oredered_pts = (from paras in ins_pts_paras
                                   orderby paras ascending
                                   select _curve.PointAt(paras).Convert())
                                   .ToList();
      // Filter the ordered parameter values down by maintaining a certain limit distance.
      List<Point3> reduced_pts = new List<Point3>(oredered_pts.Count);

      if (oredered_pts.Count == 0)
        return reduced_pts;

      // The distance test is straight-line, not along the curve. Example with limit 1 on a
      // straight curve, points at 0, 0.6, 1.2 and 1.5: 0 is kept, 0.6 is skipped, 1.2 is kept (1.2
      // > 1), and 1.5 is skipped (0.3 from 1.2).
      var pivot = oredered_pts[0];
      reduced_pts.Add(pivot);

      var limitSquared = limit_dist * limit_dist;
      for (int i = 1; i < oredered_pts.Count; i++)
      {
        if (pivot.DistanceToSquared(oredered_pts[i]) > limitSquared)
        {
          pivot = oredered_pts[i];
          reduced_pts.Add(pivot);
        }
      }

      return reduced_pts;
    }

    /// <summary>
    /// Writes the curve under "Curve", the key the protected constructor reads back.
    /// </summary>
    public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      if (info == null)
        throw new ArgumentNullException(nameof(info));

      info.AddValue("Curve", _curve);
    }
  }

}
