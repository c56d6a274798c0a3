/*
 * Holds the geometric primitives and tests of the kernel. Lines, segments, planes and triangles
 * all derive from aabbItem, so a bounding-box tree can hold them together. Geom.intersect
 * dispatches on their runtime types: line against line goes through the closest-point search, and
 * line against plane goes through Plane3d.intersect, which clamps to the line's parameter range
 * and then asks isInside. CooSys and Quaternion handle rotations, and the projector classes strip
 * components from displacement vectors. Parallel and degenerate cases are caught by tolerance
 * tests built from the constants below.
 */
using System;
using System.Collections.Generic;

namespace feb.kernel
{
    /// <summary>
    /// Kernel geometry: module constants and functions, coordinate systems, quaternions, boxes, lines, segments, planes, triangles, projectors.
    /// </summary>
    public static class Geom
    {
        public const int all_loadcases = -1;
        public const int MAX_NUM_INTERSECTIONS = 2;
        public const int NO_EXCENTRICITY = -1;
        public const int N_DIMS = 3;
        public const double K_LIMIT_BJ_REAL = 1e15;
        /// <summary>
        /// VERY_SMALL_NUM is used as a relative threshold for parallel or zero directions;
        /// SMALL_NUM serves as the distance tolerance in intersect and isInside.
        /// </summary>
        public const double VERY_SMALL_NUM = 1e-12;
        public const double SMALL_NUM = 1e-8;
        public const double SMALL_NUM3 = 1e-3;
        public const double DEFAULT_SPLIT_TOLERANCE = 1e-6;
        public const double ABS_BEAM_LENGTH_LIMIT = 1e-6;
        public const double REL_BEAM_LENGTH_LIMIT = 1e-6;

        // Rotation matrix of the rotation vector (phix, phiy, phiz).
        public static double[,] rotationMatrix(double phix, double phiy, double phiz)
        {
            // Each column j of the result is the image of unit vector j, so phiz = pi/2 maps (1,
            // 0, 0) to column 0 = (0, 1, 0).
            Quaternion q = Quaternion.fromRotVec(new Vec3d(phix, phiy, phiz));
            double[,] m = new double[3, 3];
            for (int j = 0; j < 3; j++)
            {
                Vec3d e = new Vec3d(); e[j] = 1;
                Vec3d c = q.rotatedVector(e);
                for (int i = 0; i < 3; i++) m[i, j] = c[i];
            }
            return m;
        }

        // T applied to each 3-block of the first n entries of v; the rest is copied.
        public static double[] prod(double[,] T, double[] v, int n)
        {
            double[] r = (double[])v.Clone();
            // Only whole blocks are transformed: with n = 7 and seven entries, the blocks start at
            // 0 and 3, and entry 6 is copied unchanged.
            for (int b = 0; b + 3 <= Math.Min(n, v.Length); b += 3)
                for (int i = 0; i < 3; i++)
                    r[b + i] = T[i, 0] * v[b] + T[i, 1] * v[b + 1] + T[i, 2] * v[b + 2];
            return r;
        }

        /// <summary>
        /// An unbounded line keeps its t0 and t1 at the double extremes, so this clamp only bites
        /// for segments.
        /// </summary>
        static double clamp(Line3d l, double t) { return Math.Max(l.t0, Math.Min(l.t1, t)); }

        // The point of l nearest to p.
        public static Vec3d closestOn(Line3d l, Vec3d p) { double dd = l.d.length2(); return l.at(clamp(l, dd > 0 ? l.d.dot(p - l.o) / dd : 0)); }

        // Closest points of two lines within their parameter ranges; false when they are parallel.
        public static bool closest(Line3d a, Line3d b, out Vec3d pa, out Vec3d pb)
        {
            Vec3d r = a.o - b.o;
            // den equals the squared length of a.d x b.d; the lines count as crossing only when it
            // is large relative to aa*bb, which makes the test independent of direction lengths.
            double aa = a.d.length2(), bb = b.d.length2(), ab = a.d.dot(b.d), den = aa * bb - ab * ab;
            bool crossing = aa > 0 && bb > 0 && den > VERY_SMALL_NUM * aa * bb;
            // The crossing case solves the two normal equations for a's parameter; in the other
            // cases the search starts at a's parameter 0.
            pa = a.at(clamp(a, crossing ? (ab * b.d.dot(r) - bb * a.d.dot(r)) / den : 0));
            // One alternating step, first b's point nearest pa and then a's point nearest that,
            // corrects the answer when clamping to a range has moved pa.
            pb = closestOn(b, pa);
            pa = closestOn(a, pb);
            return crossing;
        }

        static Vec3d edgesThrough(Plane3d t, Plane3d p)
        {
            // Only a triangle has edges; for a plain plane the test gives null.
            if (!(t is Triangle3d tri)) return null;
            for (int i = 0; i < 3; i++)
            {
                // Each edge becomes a segment, and the point must also pass p.isInside, so with
                // two triangles an edge of one must pierce the other.
                Vec3d x = p.intersect(new Seg3d(tri.v[i], tri.v[(i + 1) % 3]));
                if (x != null) return x;
            }
            return null;
        }

        // The intersection point of two items, null if they do not meet.
        public static Vec3d intersect(aabbItem a, aabbItem b)
        {
            // Two lines meet when their closest points lie within SMALL_NUM; the midpoint is
            // returned.
            if (a is Line3d la && b is Line3d lb)
            {
                closest(la, lb, out Vec3d pa, out Vec3d pb);
                return Vec3d.dist2(pa, pb) <= SMALL_NUM * SMALL_NUM ? (pa + pb) * 0.5 : null;
            }
            // The swap leaves a as the non-plane item whenever there is one. Both items must be
            // lines or planes, or the casts below throw.
            if (a is Plane3d) { aabbItem c = a; a = b; b = c; }
            if (a is Line3d l) return ((Plane3d)b).intersect(l);
            return edgesThrough((Plane3d)a, (Plane3d)b) ?? edgesThrough((Plane3d)b, (Plane3d)a);
        }

        // Points where two segments meet closer than sqrt(lim_dist_2); overlapping parallel ones give the overlap's end points.
        public static List<Vec3d> intersectSegments(Seg3d s1, Seg3d s2, double lim_dist_2, double split_tol_2)
        {
            List<Vec3d> r = new List<Vec3d>();
            if (closest(s1, s2, out Vec3d pa, out Vec3d pb))
            {
                if (Vec3d.dist2(pa, pb) <= lim_dist_2) r.Add((pa + pb) * 0.5);
                return r;
            }
            // Parallel or degenerate segments: each end point within range of the other segment is
            // kept, unless it lies within split tolerance of a point already found, up to
            // MAX_NUM_INTERSECTIONS. Example: (0,0,0)-(2,0,0) against (1,0,0)-(3,0,0) gives
            // (2,0,0) and (1,0,0).
            foreach (var (e, other) in new[] { (s1.o, s2), (s1.end(), s2), (s2.o, s1), (s2.end(), s1) })
                if (Vec3d.dist2(e, closestOn(other, e)) <= lim_dist_2 && r.TrueForAll(x => Vec3d.dist2(x, e) > split_tol_2) && r.Count < MAX_NUM_INTERSECTIONS)
                    r.Add(e.copy());
            return r;
        }
    }

    // An orthonormal right-handed system: axis(0) along x, axis(2) = x cross y.
    public class CooSys
    {
        public Vec3d[] ax = { new Vec3d(1, 0, 0), new Vec3d(0, 1, 0), new Vec3d(0, 0, 1) };

        public CooSys() { }

        public CooSys(Vec3d x, Vec3d y) { set(x, y); }

        public CooSys(CooSys c) { for (int i = 0; i < 3; i++) ax[i] = c.ax[i].copy(); }

        /// <summary>
        /// y only fixes the xy plane: its part along x is dropped. If y is parallel to x, the other
        /// two axes come out as zero vectors.
        /// </summary>
        public void set(Vec3d x, Vec3d y)
        {
            ax[0] = x.normalized();
            ax[2] = ax[0].cross(y).normalize();
            ax[1] = ax[2].cross(ax[0]);
        }

        public Vec3d axis(int i) { return ax[i]; }

        public Vec3d toGlobal(Vec3d v) { return ax[0] * v.x + ax[1] * v.y + ax[2] * v.z; }

        /// <summary>
        /// Plain dot products serve as the inverse of toGlobal because the axes are orthonormal.
        /// </summary>
        public Vec3d toLocal(Vec3d v) { return new Vec3d(ax[0].dot(v), ax[1].dot(v), ax[2].dot(v)); }

        // This system turned by the rotation vector phi given in its own axes.
        public CooSys rotated(Vec3d phi)
        {
            // phi is turned into global axes before building the quaternion, and then x and y are
            // rotated; set() orthonormalizes the result again.
            Quaternion q = Quaternion.fromRotVec(toGlobal(phi));
            return new CooSys(q.rotatedVector(ax[0]), q.rotatedVector(ax[1]));
        }
    }

    // Unit quaternion of a rotation.
    public class Quaternion
    {
        public double w = 1, x, y, z;

        public Quaternion() { }

        public Quaternion(double w, double x, double y, double z) { this.w = w; this.x = x; this.y = y; this.z = z; }

        public static Quaternion fromRotVec(Vec3d r)
        {
            // The rotation angle is the vector's length and the axis its direction; scaling by
            // sin(a/2)/a yields the unit vector part.
            double a = r.length();
            if (a == 0) return new Quaternion();
            double s = Math.Sin(a / 2) / a;
            return new Quaternion(Math.Cos(a / 2), r.x * s, r.y * s, r.z * s);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            // Hamilton product: a * b applies b first and then a.
            return new Quaternion(a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z, a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x, a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w);
        }

        public Vec3d rotVec()
        {
            Vec3d v = new Vec3d(x, y, z);
            double s = v.length();
            // Inverse of fromRotVec: a quarter turn about z has w = cos(pi/4) and z = sin(pi/4),
            // and 2*atan2 brings back (0, 0, pi/2).
            return s == 0 ? new Vec3d() : v * (2 * Math.Atan2(s, w) / s);
        }

        public Vec3d rotatedVector(Vec3d v)
        {
            // Expanded form of q v q* for a unit quaternion. Example: the quarter turn about z
            // gives t = (0, sqrt2, 0) for v = (1, 0, 0), and the result is (0, 1, 0).
            Vec3d q = new Vec3d(x, y, z), t = q.cross(v) * 2;
            return v + t * w + q.cross(t);
        }
    }

    // Axis aligned box.
    public class AABox
    {
        public Vec3d min, max;

        public AABox(Vec3d min, Vec3d max) { this.min = min; this.max = max; }

        public static AABox of(params Vec3d[] p)
        {
            // At least one point is needed; the corners are copies, so widening them leaves the
            // inputs untouched.
            Vec3d a = p[0].copy(), b = p[0].copy();
            foreach (Vec3d v in p)
                for (int i = 0; i < 3; i++) { a[i] = Math.Min(a[i], v[i]); b[i] = Math.Max(b[i], v[i]); }
            return new AABox(a, b);
        }
    }

    // An item of an axis aligned bounding box tree.
    public abstract class aabbItem
    {
        public abstract double centroid(int i);

        public abstract AABox aaBox();

        public abstract bool intersects(AABox box);

        public Vec3d intersect(aabbItem other) { return Geom.intersect(this, other); }
    }

    // The line o + t d for t in [t0, t1].
    public class Line3d : aabbItem
    {
        public Vec3d o, d;
        /// <summary>
        /// By default the parameter range is unbounded, so aaBox spans all space and centroid is
        /// just the origin.
        /// </summary>
        public double t0 = double.MinValue, t1 = double.MaxValue;

        public Line3d(Vec3d orig, Vec3d dir) { o = orig.copy(); d = dir.copy(); }

        public Vec3d orig() { return o; }

        public Vec3d dir() { return d; }

        public Vec3d at(double t) { return o + d * t; }

        public override double centroid(int i) { return o[i]; }

        public override AABox aaBox() { return new AABox(new Vec3d(double.MinValue, double.MinValue, double.MinValue), new Vec3d(double.MaxValue, double.MaxValue, double.MaxValue)); }

        // Slab test of the parameter range against the box.
        public override bool intersects(AABox box)
        {
            double a = t0, b = t1;
            for (int i = 0; i < 3; i++)
            {
                // An axis the line hardly moves along sets no limits on t, but the origin must
                // already lie inside that slab.
                if (Math.Abs(d[i]) < Geom.VERY_SMALL_NUM)
                {
                    if (o[i] < box.min[i] || o[i] > box.max[i]) return false;
                    continue;
                }
                double u = (box.min[i] - o[i]) / d[i], v = (box.max[i] - o[i]) / d[i];
                // The range shrinks to the overlap of the entry and exit parameters. Example: o =
                // 0 and d = (1, 1, 0) against the box (1,1,-1)-(2,2,1) give [1, 2], so the line
                // hits.
                a = Math.Max(a, Math.Min(u, v)); b = Math.Min(b, Math.Max(u, v));
            }
            return a <= b;
        }
    }

    public class Seg3d : Line3d
    {
        Vec3d e;

        /// <summary>
        /// The direction is end minus origin and t runs over [0, 1], so pointAt takes a fraction of
        /// the way along.
        /// </summary>
        public Seg3d(Vec3d orig, Vec3d end) : base(orig, end - orig) { e = end.copy(); t0 = 0; t1 = 1; }

        public double length() { return d.length(); }

        public Vec3d pointAt(double rel_pos) { return at(rel_pos); }

        public Vec3d end() { return e; }

        public override double centroid(int i) { return o[i] + 0.5 * d[i]; }

        public override AABox aaBox() { return AABox.of(o, e); }
    }

    // The plane through p0 with unit normal n.
    public class Plane3d : aabbItem
    {
        public Vec3d p0, n;

        public Plane3d(Vec3d p0, Vec3d normal) { this.p0 = p0.copy(); n = normal.normalized(); }

        public override double centroid(int i) { return p0[i]; }

        public override AABox aaBox() { return new AABox(new Vec3d(double.MinValue, double.MinValue, double.MinValue), new Vec3d(double.MaxValue, double.MaxValue, double.MaxValue)); }

        public override bool intersects(AABox box)
        {
            double lo = double.MaxValue, hi = double.MinValue;
            for (int c = 0; c < 8; c++)
            {
                // The eight corners come from the three bits of c; each selects the min or max
                // coordinate of one axis.
                double s = n.dot(new Vec3d((c & 1) == 0 ? box.min.x : box.max.x, (c & 2) == 0 ? box.min.y : box.max.y, (c & 4) == 0 ? box.min.z : box.max.z) - p0);
                lo = Math.Min(lo, s); hi = Math.Max(hi, s);
            }
            // The box touches the plane when the corners' signed distances reach both sides of
            // zero.
            return lo <= 0 && hi >= 0;
        }

        // The point where the line crosses this plane (and lies inside it), null if none.
        public virtual Vec3d intersect(Line3d l)
        {
            double den = n.dot(l.d);
            // The parallel test is relative to the direction's length.
            if (Math.Abs(den) < Geom.VERY_SMALL_NUM * l.d.length()) return null;
            // tol turns the distance SMALL_NUM into parameter units, so a crossing just past a
            // segment's end is still accepted and then clamped onto it.
            double t = n.dot(p0 - l.o) / den, tol = Geom.SMALL_NUM / Math.Max(l.d.length(), Geom.VERY_SMALL_NUM);
            if (t < l.t0 - tol || t > l.t1 + tol) return null;
            Vec3d x = l.at(Math.Max(l.t0, Math.Min(l.t1, t)));
            return isInside(x) ? x : null;
        }

        public virtual bool isInside(Vec3d x) { return true; }
    }

    public class Triangle3d : Plane3d
    {
        public Vec3d[] v;
        public AABox box;

        /// <summary>
        /// The normal follows the vertex order by the right-hand rule; the base constructor
        /// normalizes it.
        /// </summary>
        public Triangle3d(Vec3d a, Vec3d b, Vec3d c) : base(a, (b - a).cross(c - a))
        {
            v = new[] { a.copy(), b.copy(), c.copy() };
            box = AABox.of(v);
        }

        public Vec3d min() { return box.min; }

        public Vec3d max() { return box.max; }

        public void minMaxVerts(Vec3d mi, Vec3d ma) { mi.set(box.min); ma.set(box.max); }

        public override double centroid(int i) { return (v[0][i] + v[1][i] + v[2][i]) / 3; }

        public override AABox aaBox() { return box; }

        public override bool intersects(AABox b)
        {
            // A cheap box overlap check runs before the corner test against the plane.
            for (int i = 0; i < 3; i++) if (box.max[i] < b.min[i] || box.min[i] > b.max[i]) return false;
            return base.intersects(b);
        }

        // Inside the triangle (on its plane's projection), edges included.
        public override bool isInside(Vec3d x)
        {
            Vec3d e0 = v[1] - v[0], e1 = v[2] - v[0], r = x - v[0];
            double a = e0.dot(e0), b = e0.dot(e1), c = e1.dot(e1), d0 = r.dot(e0), d1 = r.dot(e1), den = a * c - b * b;
            if (den <= 0) return false;
            // s and t solve the Gram system for r = s*e0 + t*e1, so a point off the plane is
            // judged by its projection. Example: the unit right triangle and x = (0.25, 0.25, 5)
            // give s = t = 0.25, which is inside. A degenerate triangle has den <= 0 and contains
            // nothing.
            double s = (c * d0 - b * d1) / den, t = (a * d1 - b * d0) / den, tol = Geom.SMALL_NUM;
            return s >= -tol && t >= -tol && s + t <= 1 + tol;
        }
    }

    // Adaptor for nanoflann-style point access.
    public class PointCloud3d
    {
        public class Point
        {
            public double[] v;

            public Point(double x, double y, double z) { v = new[] { x, y, z }; }
        }

        public List<Point> pts = new List<Point>();

        public int kdtree_get_point_count() { return pts.Count; }

        public double kdtree_get_pt(int idx, int dim) { return pts[idx].v[dim]; }

        public double kdtree_distance(double[] p1, int idx_p2, int size)
        {
            double s = 0;
            // Squared distance over the first size coordinates, with no square root.
            for (int i = 0; i < size; i++) s += (p1[i] - pts[idx_p2].v[i]) * (p1[i] - pts[idx_p2].v[i]);
            return s;
        }
    }

    // Projects a displacement vector; the plain one keeps it.
    public class Vec3dProjector
    {
        public virtual Vec3d project(Vec3d v) { return v.copy(); }
    }

    // Keeps the part of a vector in the plane with normal n.
    public class Vec3DProjectorOnPlane : Vec3dProjector
    {
        public Vec3d n;

        public Vec3DProjectorOnPlane(Vec3d normal) { n = normal.normalized(); }

        /// <summary>
        /// Removes the component along the normal: n = (0, 0, 2) maps (1, 2, 3) to (1, 2, 0). A
        /// zero normal normalizes to zero and leaves v unchanged.
        /// </summary>
        public override Vec3d project(Vec3d v) { return v - n * n.dot(v); }
    }

    // Keeps the part of a vector along direction dir.
    public class Vec3DProjectorOnVec3d : Vec3dProjector
    {
        public Vec3d dir;

        public Vec3DProjectorOnVec3d(Vec3d d) { dir = d.normalized(); }

        /// <summary>
        /// A zero direction normalizes to zero, so every vector is projected to zero.
        /// </summary>
        public override Vec3d project(Vec3d v) { return dir * dir.dot(v); }
    }
}
