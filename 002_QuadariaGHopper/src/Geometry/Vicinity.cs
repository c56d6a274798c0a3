/*
 * For each input point, yields the nearest of all candidate targets, provided it lies within
 * limit_dist. Candidates are the stored points themselves plus the closest point on each curve,
 * line, plane, brep and mesh. A point with no candidate in range yields nothing, so the output can
 * be shorter than the input and no longer line up with it by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using Quadaria.Geometry;

namespace Quadaria.GHopper.Geometry
{
    /// <summary>
    /// Points, curves, lines, planes, breps and meshes that points are pulled to: a point within limit_dist goes to its nearest target point.
    /// </summary>
    [Serializable]
    public class Vicinity : IVicinityPointsToCurve
    {
        private readonly List<Point3d> points_;
        private readonly List<Curve> curves_;
        private readonly List<Line> lines_;
        private readonly List<Plane> planes_;
        private readonly List<Brep> breps_;
        private readonly List<Mesh> meshes_;

        public Vicinity(List<Point3d> points, List<Curve> curves, List<Line> lines, List<Plane> planes,
            List<Brep> breps, List<Mesh> meshes)
        {
            points_ = points;
            curves_ = curves;
            lines_ = lines;
            planes_ = planes;
            breps_ = breps;
            meshes_ = meshes;
        }

        /// <summary>
        /// An iterator: nothing is computed until the result is enumerated, and the stored lists
        /// are read at that time.
        /// </summary>
        public IEnumerable<Point3> Pull(IEnumerable<Point3> points, double limit_dist)
        {
            foreach (Point3 point in points)
            {
                Point3d p = point.Convert();
                // Lines are clamped to their finite segment by the true argument; Where then
                // Take(1) after sorting keeps only the nearest in range. For example, candidates
                // at 0.3 and 0.1 with a limit of 0.2 yield only the one at 0.1.
                var near = points_
                    .Concat(curves_.Select(c => { c.ClosestPoint(p, out double t, 0); return c.PointAt(t); }))
                    .Concat(lines_.Select(l => l.ClosestPoint(p, true)))
                    .Concat(planes_.Select(pl => pl.ClosestPoint(p)))
                    .Concat(breps_.Select(b => b.ClosestPoint(p)))
                    .Concat(meshes_.Select(m => m.ClosestPoint(p)))
                    .Where(q => q.DistanceTo(p) <= limit_dist)
                    .OrderBy(q => q.DistanceTo(p)).Take(1);
                foreach (Point3d q in near)
                    yield return q.Convert();
            }
        }
    }
}
