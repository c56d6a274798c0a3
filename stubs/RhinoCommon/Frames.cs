// Stand-in for the host CAD program's SDK, written from the plug-in's calls: planes, transforms, lines, boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    public struct Plane
    {
        public Point3d Origin { get; set; }
        public Vector3d XAxis { get; set; }
        public Vector3d YAxis { get; set; }
        public Vector3d ZAxis { get; set; }
        public Plane(Point3d origin, Vector3d normal)
        {
            var z = normal; z.Unitize();
            var x = new Vector3d(); x.PerpendicularTo(z); x.Unitize();
            Origin = origin; XAxis = x; YAxis = Vector3d.CrossProduct(z, x); ZAxis = z;
        }
        public Plane(Point3d origin, Vector3d xDirection, Vector3d yDirection)
        {
            var x = xDirection; x.Unitize();
            var y = yDirection - (yDirection * x) * x; y.Unitize();
            Origin = origin; XAxis = x; YAxis = y; ZAxis = Vector3d.CrossProduct(x, y);
        }
        public static Plane WorldXY => new Plane(new Point3d(), Vector3d.XAxis, Vector3d.YAxis);
        public Point3d PointAt(double u, double v) => Origin + u * XAxis + v * YAxis;
        public Point3d PointAt(double u, double v, double w) => PointAt(u, v) + w * ZAxis;
        public double DistanceTo(Point3d p) => (p - Origin) * ZAxis;
        public Point3d ClosestPoint(Point3d p) => p - DistanceTo(p) * ZAxis;
        public bool RemapToPlaneSpace(Point3d p, out Point3d local)
        {
            var d = p - Origin;
            local = new Point3d(d * XAxis, d * YAxis, d * ZAxis);
            return true;
        }
        public bool Transform(Transform t)
        {
            var o = t * Origin;
            this = new Plane(o, t * (Origin + XAxis) - o, t * (Origin + YAxis) - o);
            return true;
        }
    }

    public struct Transform
    {
        /// <summary>
        /// Once the array exists, every copy of this struct shares it. Setting an entry through one
        /// copy, as WithMoved does, therefore shows in all the others. RhinoCommon's Transform
        /// holds its sixteen values directly, so each of its copies is independent.
        /// </summary>
        private double[] m;
        private double[] M => m ?? (m = new double[16]);
        internal double this[int row, int column] { get => M[row * 4 + column]; set => M[row * 4 + column] = value; }
        internal static Transform Rows(params double[] v)
        {
            var t = new Transform();
            v.CopyTo(t.M, 0);
            t[3, 3] = 1;
            return t;
        }
        internal static Transform Identity => Rows(1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0);
        public static Transform Translation(Vector3d v) => Rows(1, 0, 0, v.X, 0, 1, 0, v.Y, 0, 0, 1, v.Z);
        public static Transform Scale(Point3d c, double f) => Rows(f, 0, 0, (1 - f) * c.X, 0, f, 0, (1 - f) * c.Y, 0, 0, f, (1 - f) * c.Z);
        public static Transform Rotation(double angleRadians, Vector3d rotationAxis, Point3d rotationCenter)
        {
            var a = rotationAxis; a.Unitize();
            double c = Math.Cos(angleRadians), s = Math.Sin(angleRadians), k = 1 - c, x = a.X, y = a.Y, z = a.Z;
            var r = Rows(
                c + x * x * k, x * y * k - z * s, x * z * k + y * s, 0,
                y * x * k + z * s, c + y * y * k, y * z * k - x * s, 0,
                z * x * k - y * s, z * y * k + x * s, c + z * z * k, 0);
            return r.WithMoved(rotationCenter, rotationCenter);
        }
        public static Transform PlaneToPlane(Plane plane0, Plane plane1)
        {
            var t = Identity;
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    t[i, j] = plane1.XAxis[i] * plane0.XAxis[j] + plane1.YAxis[i] * plane0.YAxis[j] + plane1.ZAxis[i] * plane0.ZAxis[j];
            return t.WithMoved(plane0.Origin, plane1.Origin);
        }
        private Transform WithMoved(Point3d from, Point3d to)
        {
            var o = this * from;
            this[0, 3] = to.X - o.X; this[1, 3] = to.Y - o.Y; this[2, 3] = to.Z - o.Z;
            return this;
        }
        public static Point3d operator *(Transform t, Point3d p)
        {
            var a = t.M;
            var w = a[12] * p.X + a[13] * p.Y + a[14] * p.Z + a[15];
            if (w == 0) w = 1;
            return new Point3d((a[0] * p.X + a[1] * p.Y + a[2] * p.Z + a[3]) / w, (a[4] * p.X + a[5] * p.Y + a[6] * p.Z + a[7]) / w, (a[8] * p.X + a[9] * p.Y + a[10] * p.Z + a[11]) / w);
        }
        public static Vector3d operator *(Transform t, Vector3d v)
        {
            var a = t.M;
            return new Vector3d(a[0] * v.X + a[1] * v.Y + a[2] * v.Z, a[4] * v.X + a[5] * v.Y + a[6] * v.Z, a[8] * v.X + a[9] * v.Y + a[10] * v.Z);
        }
        public float[] ToFloatArray(bool rowDominant)
        {
            var r = new float[16];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++) r[rowDominant ? i * 4 + j : j * 4 + i] = (float)M[i * 4 + j];
            return r;
        }
    }

    public struct Line
    {
        public Point3d From { get; set; }
        public Point3d To { get; set; }
        public Line(Point3d from, Point3d to) { From = from; To = to; }
        public Line(Point3d start, Vector3d span) : this(start, start + span) { }
        public double Length => From.DistanceTo(To);
        public BoundingBox BoundingBox => new BoundingBox(new[] { From, To });
        public Point3d PointAt(double t) => From + t * (To - From);
        public double ClosestParameter(Point3d p)
        {
            var d = To - From;
            return d.IsZero ? 0 : ((p - From) * d) / d.SquareLength;
        }
        public Point3d ClosestPoint(Point3d p, bool limitToFiniteSegment)
        {
            var t = ClosestParameter(p);
            return PointAt(limitToFiniteSegment ? Math.Max(0, Math.Min(1, t)) : t);
        }
        public bool Transform(Transform t) { From = t * From; To = t * To; return true; }
        public NurbsCurve ToNurbsCurve() => new NurbsCurve(new[] { From, To }, false);
    }

    public struct BoundingBox
    {
        public Point3d Min { get; set; }
        public Point3d Max { get; set; }
        public BoundingBox(Point3d min, Point3d max) { Min = min; Max = max; }
        public BoundingBox(double minX, double minY, double minZ, double maxX, double maxY, double maxZ) : this(new Point3d(minX, minY, minZ), new Point3d(maxX, maxY, maxZ)) { }
        public BoundingBox(IEnumerable<Point3d> points) : this(new Point3d(1, 0, 0), new Point3d(-1, 0, 0))
        {
            foreach (var p in points) Union(p);
        }
        public BoundingBox(IEnumerable<Point3d> points, Transform xform) : this(points.Select(p => xform * p)) { }
        public static BoundingBox Empty => new BoundingBox(new Point3d[0]);
        public bool IsValid => Min.X <= Max.X && Min.Y <= Max.Y && Min.Z <= Max.Z;
        public Point3d Center => Min + 0.5 * (Max - Min);
        public Vector3d Diagonal => Max - Min;
        private IEnumerable<Point3d> Corners()
        {
            for (int i = 0; i < 8; i++) yield return new Point3d((i & 1) == 0 ? Min.X : Max.X, (i & 2) == 0 ? Min.Y : Max.Y, (i & 4) == 0 ? Min.Z : Max.Z);
        }
        internal void Union(Point3d p)
        {
            if (!IsValid) { Min = p; Max = p; return; }
            Min = new Point3d(Math.Min(Min.X, p.X), Math.Min(Min.Y, p.Y), Math.Min(Min.Z, p.Z));
            Max = new Point3d(Math.Max(Max.X, p.X), Math.Max(Max.Y, p.Y), Math.Max(Max.Z, p.Z));
        }
        public void Union(BoundingBox other)
        {
            if (!other.IsValid) return;
            Union(other.Min); Union(other.Max);
        }
        public void Inflate(double amount)
        {
            if (!IsValid) return;
            var v = new Vector3d(amount, amount, amount);
            Min -= v; Max += v;
        }
        public bool Transform(Transform xform)
        {
            if (!IsValid) return false;
            this = new BoundingBox(Corners().ToList(), xform);
            return true;
        }
    }
}
