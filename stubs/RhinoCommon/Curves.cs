// Stand-in for the host CAD program's SDK, written from the plug-in's calls: curves, kept as point chains with parameters.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    public enum Continuity { None = 0, C0_continuous = 1, C1_continuous = 2, C2_continuous = 3, G1_continuous = 4, G2_continuous = 5 }
    public enum PointContainment { Unset = 0, Inside = 1, Outside = 2, Coincident = 3 }

    public abstract class Curve : GeometryBase
    {
        // Vertices of the chain, their parameters, and whether the chain samples a smooth curve (arcs, circles).
        internal Point3d[] P = new Point3d[0];
        internal double[] T = new double[0];
        internal bool Smooth;

        internal void Set(IList<Point3d> points, IList<double> parameters = null, bool smooth = false)
        {
            P = points.ToArray();
            T = parameters?.ToArray() ?? Enumerable.Range(0, P.Length).Select(i => (double)i).ToArray();
            Smooth = smooth;
        }

        internal static double[] ChordParameters(IList<Point3d> points)
        {
            var t = new double[points.Count];
            for (int i = 1; i < t.Length; i++) t[i] = t[i - 1] + points[i].DistanceTo(points[i - 1]);
            return t;
        }

        public Interval Domain
        {
            get => new Interval(T[0], T[T.Length - 1]);
            set
            {
                var d = Domain;
                T = T.Select(t => value.ParameterAt(d.NormalizedParameterAt(t))).ToArray();
            }
        }

        public Point3d PointAtStart => P[0];
        public Point3d PointAtEnd => P[P.Length - 1];
        public bool IsClosed => P.Length > 2 && P[0].DistanceTo(P[P.Length - 1]) <= RhinoMath.ZeroTolerance;

        private int Segment(double t)
        {
            int i = Array.BinarySearch(T, t);
            if (i < 0) i = ~i - 1;
            return Math.Max(0, Math.Min(P.Length - 2, i));
        }

        public Point3d PointAt(double t)
        {
            if (P.Length == 1) return P[0];
            int i = Segment(t);
            return new Line(P[i], P[i + 1]).PointAt(new Interval(T[i], T[i + 1]).NormalizedParameterAt(t));
        }

        public Vector3d TangentAt(double t)
        {
            int i = Segment(t);
            var v = Smooth && i > 0 && i + 2 < P.Length ? P[i + 2] - P[i - 1] : P[i + 1] - P[i];
            v.Unitize();
            return v;
        }

        public Vector3d CurvatureAt(double t)
        {
            if (!Smooth || P.Length < 3) return Vector3d.Zero;
            int i = Math.Max(1, Math.Min(P.Length - 2, Segment(t)));
            Vector3d a = P[i - 1] - P[i], b = P[i + 1] - P[i];
            var n = Vector3d.CrossProduct(a, b);
            if (n.IsZero) return Vector3d.Zero;
            var k = P[i] + (Vector3d.CrossProduct(n, a) * b.SquareLength + Vector3d.CrossProduct(b, n) * a.SquareLength) / (2 * n.SquareLength) - PointAt(t);
            return k / k.SquareLength;
        }

        /// <summary>
        /// Gives the length of the vertex chain, so on a smooth chain such as a sampled arc it is
        /// shorter than the true curve length RhinoCommon returns; DivideByCount and DivideByLength
        /// inherit this through the chord parameters.
        /// </summary>
        public double GetLength() => ChordParameters(P).Last();

        public bool IsLinear()
        {
            var l = new Line(P[0], P[P.Length - 1]);
            return l.Length > 0 && P.All(p => l.ClosestPoint(p, true).DistanceTo(p) <= RhinoMath.ZeroTolerance * Math.Max(1, l.Length));
        }

        public bool TryGetPolyline(out Polyline polyline)
        {
            polyline = Smooth ? null : new Polyline(P);
            return !Smooth;
        }

        // Each straight segment, or a smooth curve as a whole, is halved until the turn of the tangent,
        // the distance of the curve from the chord and the chord length keep within the limits that
        // are set (> 0); then vertices closer than minEdgeLength to the last one kept are dropped.
        public PolylineCurve ToPolyline(int mainSegmentCount, int subSegmentCount, double maxAngleRadians, double maxChordLengthRatio, double maxAspectRatio, double tolerance, double minEdgeLength, double maxEdgeLength, bool keepStartPoint)
        {
            // mainSegmentCount, subSegmentCount, maxChordLengthRatio, maxAspectRatio and
            // keepStartPoint are ignored in this stub, while RhinoCommon's ToPolyline takes them
            // into account.
            var t = new List<double> { T[0] };
            foreach (double tb in Smooth ? new[] { T[T.Length - 1] } : T.Skip(1))
                Refine(t[t.Count - 1], tb, maxAngleRadians, tolerance, maxEdgeLength, t, 0);
            var pts = new List<Point3d> { P[0] };
            for (int i = 1; i < t.Count; i++)
            {
                Point3d p = Evaluate(t[i], out _);
                if (i == t.Count - 1 || pts[pts.Count - 1].DistanceTo(p) >= minEdgeLength) pts.Add(p);
            }
            return new PolylineCurve(pts);
        }

        private void Refine(double ta, double tb, double maxAngle, double tolerance, double maxEdge, List<double> t, int depth)
        {
            double tm = 0.5 * (ta + tb);
            Point3d a = Evaluate(ta, out Vector3d va), b = Evaluate(tb, out Vector3d vb), m = Evaluate(tm, out _);
            var chord = new Line(a, b);
            bool split = depth < 16 && (
                (chord.Length <= RhinoMath.ZeroTolerance && a.DistanceTo(m) > RhinoMath.ZeroTolerance)
                || (maxEdge > 0 && chord.Length > maxEdge)
                || (tolerance > 0 && chord.ClosestPoint(m, true).DistanceTo(m) > tolerance)
                || (maxAngle > 0 && Vector3d.VectorAngle(va, b - a) + Vector3d.VectorAngle(b - a, vb) > maxAngle));
            if (!split)
            {
                t.Add(tb);
                return;
            }
            Refine(ta, tm, maxAngle, tolerance, maxEdge, t, depth + 1);
            Refine(tm, tb, maxAngle, tolerance, maxEdge, t, depth + 1);
        }

        // The point and unit tangent at t: on a smooth chain on the circle through the vertices
        // around the segment (exact for a sampled arc), elsewhere on the segment.
        private Point3d Evaluate(double t, out Vector3d tangent)
        {
            int i = Segment(t);
            Point3d p0 = P[i], p1 = P[i + 1];
            double f = new Interval(T[i], T[i + 1]).NormalizedParameterAt(t);
            tangent = p1 - p0;
            tangent.Unitize();
            if (Smooth && P.Length > 2)
            {
                int j = Math.Min(Math.Max(i - 1, 0), P.Length - 3);
                Vector3d a = P[j] - P[j + 1], b = P[j + 2] - P[j + 1], n = Vector3d.CrossProduct(a, b);
                if (!n.IsZero)
                {
                    Point3d c = P[j + 1] + (Vector3d.CrossProduct(n, a) * b.SquareLength + Vector3d.CrossProduct(b, n) * a.SquareLength) / (2 * n.SquareLength);
                    Vector3d u = p0 - c, v = p1 - c;
                    double phi = Vector3d.VectorAngle(u, v);
                    if (phi > RhinoMath.ZeroTolerance)
                    {
                        Vector3d r = (Math.Sin((1 - f) * phi) * u + Math.Sin(f * phi) * v) / Math.Sin(phi);
                        tangent = Vector3d.CrossProduct(n, r);
                        tangent.Unitize();
                        if (tangent * (p1 - p0) < 0) tangent = -tangent;
                        return c + r;
                    }
                }
            }
            return p0 + f * (p1 - p0);
        }

        private double[] ParametersAtLengths(IEnumerable<double> lengths)
        {
            var s = ChordParameters(P);
            return lengths.Select(l =>
            {
                int i = Math.Max(0, Math.Min(P.Length - 2, Array.BinarySearch(s, l) is int k && k >= 0 ? k : ~k - 1));
                return new Interval(T[i], T[i + 1]).ParameterAt(new Interval(s[i], s[i + 1]).NormalizedParameterAt(l));
            }).ToArray();
        }

        public double[] DivideByCount(int segmentCount, bool includeEnds, out Point3d[] points)
        {
            points = null;
            if (segmentCount < 1) return null;
            double l = GetLength();
            int last = IsClosed ? segmentCount - 1 : includeEnds ? segmentCount : segmentCount - 1;
            var t = ParametersAtLengths(Enumerable.Range(0, last + 1).Where(i => includeEnds || i > 0).Select(i => l * i / segmentCount));
            points = t.Select(PointAt).ToArray();
            return t;
        }

        public double[] DivideByLength(double segmentLength, bool includeEnds)
        {
            double l = GetLength();
            if (!(segmentLength > 0) || segmentLength > l) return null;
            var s = new List<double>();
            for (double x = includeEnds ? 0 : segmentLength; x <= l + RhinoMath.ZeroTolerance; x += segmentLength) s.Add(Math.Min(x, l));
            return ParametersAtLengths(s);
        }

        public bool ClosestPoint(Point3d testPoint, out double t, double maximumDistance)
        {
            t = T[0];
            double best = P[0].DistanceTo(testPoint);
            // Distances are measured to the straight segments between vertices even on a smooth
            // chain, whereas RhinoCommon measures to the curve itself.
            for (int i = 0; i + 1 < P.Length; i++)
            {
                var line = new Line(P[i], P[i + 1]);
                double f = Math.Max(0, Math.Min(1, line.ClosestParameter(testPoint))), d = line.PointAt(f).DistanceTo(testPoint);
                if (d < best) { best = d; t = T[i] + f * (T[i + 1] - T[i]); }
            }
            return maximumDistance <= 0 || best <= maximumDistance;
        }

        public PointContainment Contains(Point3d testPoint, Plane plane, double tolerance)
        {
            if (!IsClosed) return PointContainment.Unset;
            ClosestPoint(testPoint, out double t, 0);
            if (plane.ClosestPoint(PointAt(t)).DistanceTo(plane.ClosestPoint(testPoint)) <= tolerance) return PointContainment.Coincident;
            plane.RemapToPlaneSpace(testPoint, out var q);
            return Polygon.Inside(P.Select(p => { plane.RemapToPlaneSpace(p, out var r); return r; }).ToList(), q) ? PointContainment.Inside : PointContainment.Outside;
        }

        public bool GetNextDiscontinuity(Continuity continuityType, double t0, double t1, out double t)
        {
            t = RhinoMath.UnsetValue;
            if (Smooth || continuityType == Continuity.None || continuityType == Continuity.C0_continuous) return false;
            for (int i = 1; i + 1 < P.Length; i++)
                if (T[i] > Math.Min(t0, t1) && T[i] < Math.Max(t0, t1) && (P[i] - P[i - 1]).IsParallelTo(P[i + 1] - P[i], 1e-8) != 1)
                {
                    t = T[i];
                    return true;
                }
            return false;
        }

        public Curve DuplicateCurve() => (Curve)Duplicate();

        public NurbsCurve ToNurbsCurve() => new NurbsCurve(P, Smooth) { T = T };

        /// <summary>
        /// No curve of the given degree is built: the points are kept as a chain through them, and
        /// any degree above 1 only marks it smooth, unlike RhinoCommon, which fits an interpolating
        /// NURBS curve.
        /// </summary>
        public static Curve CreateInterpolatedCurve(IEnumerable<Point3d> points, int degree) => new NurbsCurve(points.ToList(), degree > 1);

        public override bool Transform(Transform xform)
        {
            P = P.Select(p => xform * p).ToArray();
            return true;
        }

        /// <summary>
        /// The box holds only the vertices, and accurate is ignored, so on a smooth chain the arc
        /// between vertices can reach outside it; RhinoCommon's accurate box encloses the whole
        /// curve.
        /// </summary>
        public override BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(P);
    }

    public class NurbsCurve : Curve
    {
        internal NurbsCurve(IList<Point3d> points, bool smooth) { Set(points, ChordParameters(points), smooth); }
    }

    public class LineCurve : Curve
    {
        public LineCurve(Point3d from, Point3d to) { Set(new[] { from, to }, new[] { 0.0, from.DistanceTo(to) }); }
    }

    public class PolylineCurve : Curve
    {
        public PolylineCurve() { }
        public PolylineCurve(IEnumerable<Point3d> points) { Set(points.ToList()); }
        public int PointCount => P.Length;
        public Point3d Point(int index) => P[index];
    }

    public class PolyCurve : Curve
    {
        public bool Append(Curve curve)
        {
            if (curve == null || curve.P.Length == 0) return false;
            if (P.Length == 0) { Set(curve.P, curve.T, curve.Smooth); return true; }
            var end = T[T.Length - 1];
            int skip = PointAtEnd.DistanceTo(curve.P[0]) <= RhinoMath.ZeroTolerance ? 1 : 0;
            double shift = end - curve.T[0] + (1 - skip);
            Set(P.Concat(curve.P.Skip(skip)).ToList(), T.Concat(curve.T.Skip(skip).Select(t => t + shift)).ToList(), Smooth || curve.Smooth);
            return true;
        }
        public bool Append(Arc arc) => Append(arc.ToNurbsCurve());
    }

    internal static class Polygon
    {
        internal static bool Inside(IList<Point3d> poly, Point3d p)
        {
            bool inside = false;
            for (int i = 0, j = poly.Count - 1; i < poly.Count; j = i++)
                if ((poly[i].Y > p.Y) != (poly[j].Y > p.Y) && p.X < (poly[j].X - poly[i].X) * (p.Y - poly[i].Y) / (poly[j].Y - poly[i].Y) + poly[i].X)
                    inside = !inside;
            return inside;
        }
    }
}
