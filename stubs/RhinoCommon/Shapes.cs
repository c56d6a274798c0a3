// Stand-in for the host CAD program's SDK, written from the plug-in's calls: circles, arcs, spheres, cylinders, cones, polylines.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    public struct Circle
    {
        public Plane Plane { get; set; }
        public double Radius { get; set; }
        public Circle(Plane plane, double radius) { Plane = plane; Radius = radius; }
        public Circle(Point3d center, double radius) : this(Plane.WorldXY, center, radius) { }
        public Circle(Plane plane, Point3d center, double radius) : this(plane, radius) { plane.Origin = center; Plane = plane; }
        public BoundingBox BoundingBox
        {
            get
            {
                var z = Plane.ZAxis; var r = Radius;
                var d = new Vector3d(r * Math.Sqrt(Math.Max(0, 1 - z.X * z.X)), r * Math.Sqrt(Math.Max(0, 1 - z.Y * z.Y)), r * Math.Sqrt(Math.Max(0, 1 - z.Z * z.Z)));
                return new BoundingBox(Plane.Origin - d, Plane.Origin + d);
            }
        }
        public bool Transform(Transform xform)
        {
            var p = Plane; var s = xform * p.PointAt(Radius, 0);
            p.Transform(xform);
            Plane = p; Radius = s.DistanceTo(p.Origin);
            return true;
        }
        public NurbsCurve ToNurbsCurve() => new Arc(Plane, Radius, 2 * Math.PI).ToNurbsCurve();
    }

    public struct Arc
    {
        public Plane Plane { get; set; }
        public double Radius { get; set; }
        public Interval AngleDomain { get; set; }
        public Arc(Plane plane, double radius, double angleRadians) { Plane = plane; Radius = radius; AngleDomain = new Interval(0, angleRadians); }
        public Point3d PointAt(double t) => Plane.PointAt(Radius * Math.Cos(t), Radius * Math.Sin(t));
        public Vector3d TangentAt(double t) => (AngleDomain.T1 < AngleDomain.T0 ? -1 : 1) * (-Math.Sin(t) * Plane.XAxis + Math.Cos(t) * Plane.YAxis);
        /// <summary>
        /// The box is taken from points sampled along the arc, so it can fall slightly inside the
        /// true extent. RhinoCommon computes the exact box of the arc.
        /// </summary>
        public BoundingBox BoundingBox() => new BoundingBox(Points());
        public void Reverse() { AngleDomain = new Interval(AngleDomain.T1, AngleDomain.T0); }
        public bool Transform(Transform xform)
        {
            var c = new Circle(Plane, Radius);
            c.Transform(xform);
            Plane = c.Plane; Radius = c.Radius;
            return true;
        }
        private Point3d[] Points()
        {
            var a = this;
            int n = Math.Max(8, (int)Math.Ceiling(Math.Abs(AngleDomain.Length) / (Math.PI / 32)));
            return Enumerable.Range(0, n + 1).Select(i => a.PointAt(a.AngleDomain.ParameterAt((double)i / n))).ToArray();
        }
        /// <summary>
        /// The curve is built from points sampled at most pi/32 apart, with at least eight
        /// segments. Circle.ToNurbsCurve also goes through this path. RhinoCommon gives an exact
        /// rational arc or circle.
        /// </summary>
        public NurbsCurve ToNurbsCurve() => new NurbsCurve(Points(), true);
    }

    public struct Sphere
    {
        public Point3d Center { get; set; }
        public double Radius { get; set; }
        public Sphere(Point3d center, double radius) { Center = center; Radius = radius; }
        public BoundingBox BoundingBox => new BoundingBox(Center - new Vector3d(Radius, Radius, Radius), Center + new Vector3d(Radius, Radius, Radius));
        public bool Transform(Transform xform)
        {
            var s = xform * (Center + new Vector3d(Radius, 0, 0));
            Center = xform * Center; Radius = s.DistanceTo(Center);
            return true;
        }
        public Brep ToBrep()
        {
            var r = Radius;
            return Brep.Revolved(new Plane(Center, Vector3d.ZAxis), 16, (u, v) => new Point3d(r * Math.Sin(Math.PI * v) * Math.Cos(u), r * Math.Sin(Math.PI * v) * Math.Sin(u), -r * Math.Cos(Math.PI * v)));
        }
    }

    public struct Cylinder
    {
        public Circle BaseCircle { get; set; }
        public double Height1 { get; set; }
        public double Height2 { get; set; }
        public Cylinder(Circle baseCircle) : this(baseCircle, 0) { }
        public Cylinder(Circle baseCircle, double height) { BaseCircle = baseCircle; Height1 = 0; Height2 = height; }
        public Brep ToBrep(bool capBottom, bool capTop)
        {
            var c = this;
            return Brep.Revolved(BaseCircle.Plane, 3, (u, v) =>
            {
                double r = (v == 0 && capBottom) || (v == 1 && capTop) ? 0 : c.BaseCircle.Radius;
                return new Point3d(r * Math.Cos(u), r * Math.Sin(u), v < 0.5 ? c.Height1 : c.Height2);
            });
        }
    }

    public struct Cone
    {
        public Plane Plane { get; set; }
        public double Height { get; set; }
        public double Radius { get; set; }
        public Cone(Plane plane, double height, double radius) { Plane = plane; Height = height; Radius = radius; }
        public Point3d BasePoint => Plane.Origin + Height * Plane.ZAxis;
        public Brep ToBrep(bool capBottom)
        {
            var c = this;
            return Brep.Revolved(Plane, 2, (u, v) =>
            {
                double r = v == 0 || capBottom && v == 1 ? 0 : c.Radius;
                return new Point3d(r * Math.Cos(u), r * Math.Sin(u), v == 0 ? 0 : c.Height);
            });
        }
    }

    public class Polyline : Rhino.Collections.Point3dList
    {
        public Polyline() { }
        public Polyline(IEnumerable<Point3d> collection) : base(collection) { }
        public Line[] GetSegments() => Enumerable.Range(0, Math.Max(0, Count - 1)).Select(i => new Line(this[i], this[i + 1])).ToArray();
        public PolylineCurve ToPolylineCurve() => new PolylineCurve(this);
        public NurbsCurve ToNurbsCurve() => new NurbsCurve(this, false);
    }
}
