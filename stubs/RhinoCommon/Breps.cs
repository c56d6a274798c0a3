// Stand-in for the host CAD program's SDK, written from the plug-in's calls: planar surfaces and breps made of planar polygon faces.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry.Collections;

namespace Rhino.Geometry
{
    public enum BrepLoopType { Unknown = 0, Outer = 1, Inner = 2, Slit = 3, CurveOnSurface = 4, PointOnSurface = 5 }
    public enum BrepTrimType { Unknown = 0, Boundary = 1, Mated = 2, Seam = 3, Singular = 4, CurveOnSurface = 5, PointOnSurface = 6, Slit = 7 }
    public enum ComponentIndexType { InvalidType = 0, BrepVertex = 1, BrepEdge = 2, BrepFace = 3, BrepTrim = 4, BrepLoop = 5, NoType = -1 }
    public enum PipeCapMode { None = 0, Flat = 1, Round = 2 }

    public struct ComponentIndex
    {
        public ComponentIndex(ComponentIndexType type, int index) { ComponentIndexType = type; Index = index; }
        public ComponentIndexType ComponentIndexType { get; }
        public int Index { get; }
    }

    public abstract class Surface : GeometryBase
    {
        internal Plane Frame;
        internal Interval[] Extent = new Interval[2];
        internal Interval[] Dom = new Interval[2];

        public Interval Domain(int direction) => Dom[direction];
        public virtual bool SetDomain(int direction, Interval domain) { Dom[direction] = domain; return true; }
        private double Scale(int d) => Dom[d].Length == 0 ? 0 : Extent[d].Length / Dom[d].Length;
        internal Point3d ToUV(Point3d p)
        {
            Frame.RemapToPlaneSpace(p, out var q);
            return new Point3d(Dom[0].ParameterAt(Extent[0].NormalizedParameterAt(q.X)), Dom[1].ParameterAt(Extent[1].NormalizedParameterAt(q.Y)), 0);
        }
        public Point3d PointAt(double u, double v) => Frame.PointAt(Extent[0].ParameterAt(Dom[0].NormalizedParameterAt(u)), Extent[1].ParameterAt(Dom[1].NormalizedParameterAt(v)));
        public Vector3d NormalAt(double u, double v) => Frame.ZAxis;
        public bool Evaluate(double u, double v, int numberDerivatives, out Point3d point, out Vector3d[] derivatives)
        {
            point = PointAt(u, v);
            derivatives = new Vector3d[(numberDerivatives + 1) * (numberDerivatives + 2) / 2 - 1];
            if (numberDerivatives > 0) { derivatives[0] = Frame.XAxis * Scale(0); derivatives[1] = Frame.YAxis * Scale(1); }
            return true;
        }
        public Curve IsoCurve(int direction, double constantParameter)
        {
            var d = Dom[direction];
            Func<double, Point3d> at = t => direction == 0 ? PointAt(t, constantParameter) : PointAt(constantParameter, t);
            return new LineCurve(at(d.T0), at(d.T1)) { T = new[] { d.T0, d.T1 } };
        }
        public bool ClosestPoint(Point3d testPoint, out double u, out double v)
        {
            var uv = ToUV(testPoint);
            u = Math.Max(Dom[0].Min, Math.Min(Dom[0].Max, uv.X));
            v = Math.Max(Dom[1].Min, Math.Min(Dom[1].Max, uv.Y));
            return true;
        }
        public bool GetSurfaceSize(out double width, out double height)
        {
            width = Math.Abs(Extent[0].Length);
            height = Math.Abs(Extent[1].Length);
            return true;
        }
        public abstract Brep ToBrep();
        public override BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(new[] { PointAt(Dom[0].T0, Dom[1].T0), PointAt(Dom[0].T1, Dom[1].T0), PointAt(Dom[0].T1, Dom[1].T1), PointAt(Dom[0].T0, Dom[1].T1) });
        public override bool Transform(Transform xform) { Frame.Transform(xform); return true; }
    }

    internal class PlaneSurface : Surface
    {
        internal PlaneSurface(Plane frame, Interval u, Interval v) { Frame = frame; Extent = new[] { u, v }; Dom = new[] { u, v }; }
        public override Brep ToBrep()
        {
            var b = new Brep();
            b.AddFace(new[] { new[] { PointAt(Dom[0].T0, Dom[1].T0), PointAt(Dom[0].T1, Dom[1].T0), PointAt(Dom[0].T1, Dom[1].T1), PointAt(Dom[0].T0, Dom[1].T1) } }, Dom);
            return b;
        }
        public override GeometryBase Duplicate() => new PlaneSurface(Frame, Extent[0], Extent[1]) { Dom = (Interval[])Dom.Clone() };
    }

    public class BrepVertex : Point
    {
        internal BrepVertex(Point3d p, int index) : base(p) { VertexIndex = index; }
        public int VertexIndex { get; }
    }

    public class BrepEdge
    {
        internal List<BrepTrim> TrimList = new List<BrepTrim>();
        internal int EdgeIndex;
        public int EdgeCurveIndex { get; internal set; }
        public BrepVertex StartVertex { get; internal set; }
        public BrepVertex EndVertex { get; internal set; }
        public int[] AdjacentFaces() => TrimList.Select(t => t.Face.FaceIndex).Distinct().ToArray();
    }

    public class BrepTrim
    {
        public int TrimIndex { get; internal set; }
        public int TrimCurveIndex { get; internal set; }
        public BrepTrimType TrimType { get; internal set; }
        public BrepEdge Edge { get; internal set; }
        public BrepFace Face { get; internal set; }
        internal BrepVertex StartVertex;
        public BrepVertex EndVertex { get; internal set; }
        public bool IsReversed() => Edge.StartVertex != StartVertex;
    }

    public class BrepLoop
    {
        internal List<BrepTrim> TrimList = new List<BrepTrim>();
        internal Brep Owner;
        public int LoopIndex { get; internal set; }
        public BrepLoopType LoopType { get; internal set; }
        public BrepTrimList Trims => new BrepTrimList(() => TrimList);
        public Curve To2dCurve() => new PolylineCurve(TrimList.Select(t => Owner.C2[t.TrimCurveIndex].PointAtStart).Concat(new[] { Owner.C2[TrimList[0].TrimCurveIndex].PointAtStart }));
        public Curve To3dCurve() => new PolylineCurve(TrimList.Select(t => t.StartVertex.Location).Concat(new[] { TrimList[0].StartVertex.Location }));
    }

    public class BrepFace : Surface
    {
        internal List<BrepLoop> LoopList = new List<BrepLoop>();
        internal Brep Owner;
        internal BrepFace(PlaneSurface s) { Frame = s.Frame; Extent = s.Extent; Dom = s.Dom; }
        public int FaceIndex { get; internal set; }
        public BrepLoop OuterLoop => LoopList[0];
        public BrepLoopList Loops => new BrepLoopList(() => LoopList);
        public Surface UnderlyingSurface() => new PlaneSurface(Frame, Extent[0], Extent[1]) { Dom = Dom };
        public override bool SetDomain(int direction, Interval domain)
        {
            base.SetDomain(direction, domain);
            Owner.Defs[FaceIndex].Dom[direction] = domain;
            foreach (var t in LoopList.SelectMany(l => l.TrimList)) Owner.C2[t.TrimCurveIndex].Set(new[] { ToUV(t.StartVertex.Location), ToUV(t.EndVertex.Location) });
            return true;
        }
        public override Brep ToBrep()
        {
            var b = new Brep();
            b.AddFace(Owner.Defs[FaceIndex].Loops, Dom);
            return b;
        }
        internal IEnumerable<List<Point3d>> Polygons => LoopList.Select(l => l.TrimList.Select(t => t.StartVertex.Location).ToList());
        internal bool Contains(Point3d p)
        {
            var uv = Polygons.Select(poly => poly.Select(ToUV).ToList()).ToList();
            var q = ToUV(p);
            return Polygon.Inside(uv[0], q) && !uv.Skip(1).Any(h => Polygon.Inside(h, q));
        }
    }

    public class Brep : GeometryBase
    {
        internal class FaceDef { internal List<List<Point3d>> Loops; internal Interval[] Dom; }
        internal List<FaceDef> Defs = new List<FaceDef>();
        internal List<BrepFace> F = new List<BrepFace>();
        internal List<BrepEdge> E = new List<BrepEdge>();
        internal List<BrepVertex> V = new List<BrepVertex>();
        internal List<BrepTrim> Tr = new List<BrepTrim>();
        internal List<BrepLoop> L = new List<BrepLoop>();
        internal List<Curve> C2 = new List<Curve>();
        internal List<Curve> C3 = new List<Curve>();
        private Dictionary<(long, long, long), BrepVertex> vertexAt = new Dictionary<(long, long, long), BrepVertex>();
        private Dictionary<(int, int), BrepEdge> edgeOf = new Dictionary<(int, int), BrepEdge>();

        public BrepFaceList Faces => new BrepFaceList(() => F);
        public BrepEdgeList Edges => new BrepEdgeList(() => E);
        public BrepVertexList Vertices => new BrepVertexList(() => V);
        public BrepTrimList Trims => new BrepTrimList(() => Tr);
        public BrepCurveList Curves2D => new BrepCurveList(() => C2);
        public BrepCurveList Curves3D => new BrepCurveList(() => C3);
        internal bool IsSolid => E.Count > 0 && E.All(e => e.TrimList.Count == 2);

        internal void AddFace(IEnumerable<IList<Point3d>> loops, Interval[] dom = null)
        {
            var ls = loops.Select(l => l.Where((p, i) => p.DistanceTo(l[(i + 1) % l.Count]) > RhinoMath.ZeroTolerance).ToList()).Where(l => l.Count > 2).ToList();
            if (ls.Count == 0) return;
            var o = ls[0];
            var n = Vector3d.Zero;
            for (int i = 0; i < o.Count; i++) n += Vector3d.CrossProduct(o[i] - o[0], o[(i + 1) % o.Count] - o[0]);
            var frame = new Plane(o[0], o[1] - o[0], Vector3d.CrossProduct(n, o[1] - o[0]));
            var local = o.Select(p => { frame.RemapToPlaneSpace(p, out var q); return q; }).ToList();
            var s = new PlaneSurface(frame, new Interval(local.Min(q => q.X), local.Max(q => q.X)), new Interval(local.Min(q => q.Y), local.Max(q => q.Y)));
            if (dom != null) s.Dom = (Interval[])dom.Clone();
            Defs.Add(new FaceDef { Loops = ls, Dom = s.Dom });
            var face = new BrepFace(s) { Owner = this, FaceIndex = F.Count };
            F.Add(face);
            foreach (var poly in ls)
            {
                var loop = new BrepLoop { Owner = this, LoopIndex = L.Count, LoopType = face.LoopList.Count == 0 ? BrepLoopType.Outer : BrepLoopType.Inner };
                L.Add(loop); face.LoopList.Add(loop);
                var vs = poly.Select(Vertex).ToList();
                for (int i = 0; i < vs.Count; i++)
                {
                    BrepVertex a = vs[i], b = vs[(i + 1) % vs.Count];
                    var key = (Math.Min(a.VertexIndex, b.VertexIndex), Math.Max(a.VertexIndex, b.VertexIndex));
                    if (!edgeOf.TryGetValue(key, out var edge))
                    {
                        edgeOf[key] = edge = new BrepEdge { EdgeIndex = E.Count, EdgeCurveIndex = C3.Count, StartVertex = a, EndVertex = b };
                        E.Add(edge); C3.Add(new LineCurve(a.Location, b.Location));
                    }
                    var trim = new BrepTrim { TrimIndex = Tr.Count, TrimCurveIndex = C2.Count, Edge = edge, Face = face, StartVertex = a, EndVertex = b, TrimType = BrepTrimType.Boundary };
                    C2.Add(new LineCurve(face.ToUV(a.Location), face.ToUV(b.Location)));
                    Tr.Add(trim); loop.TrimList.Add(trim); edge.TrimList.Add(trim);
                    if (edge.TrimList.Count > 1) edge.TrimList.ForEach(t => t.TrimType = BrepTrimType.Mated);
                }
            }
        }

        private BrepVertex Vertex(Point3d p)
        {
            var key = ((long)Math.Round(p.X * 1e9), (long)Math.Round(p.Y * 1e9), (long)Math.Round(p.Z * 1e9));
            if (!vertexAt.TryGetValue(key, out var v)) V.Add(vertexAt[key] = v = new BrepVertex(p, V.Count));
            return v;
        }

        // Faces between rings of a surface of revolution: f(angle, v in [0, 1]) gives plane coordinates.
        internal static Brep Revolved(Plane plane, int rings, Func<double, double, Point3d> f)
        {
            const int n = 32;
            var p = Enumerable.Range(0, rings + 1).Select(j => Enumerable.Range(0, n).Select(i => f(2 * Math.PI * i / n, (double)j / rings)).Select(q => plane.PointAt(q.X, q.Y, q.Z)).ToArray()).ToArray();
            var b = new Brep();
            for (int j = 0; j < rings; j++)
                for (int i = 0; i < n; i++) b.AddFace(new[] { new[] { p[j][i], p[j][(i + 1) % n], p[j + 1][(i + 1) % n], p[j + 1][i] } });
            return b;
        }

        private static Brep Join(IEnumerable<Brep> breps, Transform? xform = null)
        {
            var b = new Brep();
            foreach (var d in breps.Where(x => x != null).SelectMany(x => x.Defs)) b.AddFace(xform == null ? d.Loops : d.Loops.Select(l => l.Select(p => xform.Value * p).ToList()).ToList(), d.Dom);
            return b;
        }

        public override GeometryBase Duplicate() => Join(new[] { this });

        public override bool Transform(Transform xform)
        {
            var b = Join(new[] { this }, xform);
            Defs = b.Defs; F = b.F; E = b.E; V = b.V; Tr = b.Tr; L = b.L; C2 = b.C2; C3 = b.C3; vertexAt = b.vertexAt; edgeOf = b.edgeOf;
            F.ForEach(f => f.Owner = this); L.ForEach(l => l.Owner = this);
            return true;
        }

        public override BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(V.Select(v => v.Location));

        /// <summary>
        /// The tolerance argument is ignored in both overloads. Corners that AddFace drops as
        /// coincident, leaving fewer than three, give null.
        /// </summary>
        public static Brep CreateFromCornerPoints(Point3d a, Point3d b, Point3d c, double tolerance) => Polygonal(a, b, c);
        public static Brep CreateFromCornerPoints(Point3d a, Point3d b, Point3d c, Point3d d, double tolerance) => Polygonal(a, b, c, d);
        private static Brep Polygonal(params Point3d[] pts) { var b = new Brep(); b.AddFace(new[] { pts }); return b.F.Count == 0 ? null : b; }

        // Each closed curve that no other one encloses bounds a face; the curves it encloses are its holes.
        public static Brep[] CreatePlanarBreps(IEnumerable<Curve> inputLoops, double tolerance)
        {
            var loops = inputLoops.Where(c => c.IsClosed).Select(c => c.P.Take(c.P.Length - 1).ToList()).ToList();
            var faces = loops.Select(l => Polygonal(l.ToArray())).ToList();
            bool encloses(int o, List<Point3d> l) => Polygon.Inside(loops[o].Select(faces[o].F[0].ToUV).ToList(), faces[o].F[0].ToUV(l[0]));
            var outer = Enumerable.Range(0, loops.Count).Where(o => faces[o] != null && !loops.Where((l, i) => i != o && faces[i] != null && encloses(i, loops[o])).Any());
            return outer.Select(o => { var b = new Brep(); b.AddFace(new[] { loops[o] }.Concat(loops.Where((l, i) => i != o && encloses(o, l)))); return b; }).ToArray();
        }

        // Breps that share an edge (two vertices within the tolerance) join into one; the others stay apart.
        public static Brep[] JoinBreps(IEnumerable<Brep> brepsToJoin, double tolerance)
        {
            var groups = new List<List<Brep>>();
            foreach (var b in brepsToJoin.Where(x => x != null))
            {
                var touching = groups.Where(g => g.Any(o => o.V.Count(v => b.V.Any(w => v.Location.DistanceTo(w.Location) <= tolerance)) >= 2)).ToList();
                groups.RemoveAll(touching.Contains);
                groups.Add(touching.SelectMany(g => g).Append(b).ToList());
            }
            return groups.Select(g => Join(g)).ToArray();
        }
        /// <summary>
        /// Both methods only collect every face of the inputs into one brep through Join. Nothing
        /// is trimmed, split or closed, unlike Rhino, which computes a solid or a true boolean
        /// union and can fail.
        /// </summary>
        public static Brep[] CreateSolid(IEnumerable<Brep> breps, double tolerance) => new[] { Join(breps) };
        public static Brep[] CreateBooleanUnion(IEnumerable<Brep> breps, double tolerance) => new[] { Join(breps) };

        /// <summary>
        /// The pipe is faceted. It has 16 planar quads around each point of the rail's point list,
        /// and localBlending, fitRail and both tolerances are ignored. Round caps come out flat,
        /// and a closed rail gets no caps and is not joined end to end.
        /// </summary>
        public static Brep[] CreatePipe(Curve rail, double radius, bool localBlending, PipeCapMode cap, bool fitRail, double absoluteTolerance, double angleToleranceRadians)
        {
            var pts = rail.P;
            const int n = 16;
            var rings = new List<Point3d[]>();
            var x = Vector3d.Zero;
            for (int i = 0; i < pts.Length; i++)
            {
                var tan = (i + 1 < pts.Length ? pts[i + 1] - pts[i] : Vector3d.Zero) + (i > 0 ? pts[i] - pts[i - 1] : Vector3d.Zero);
                if (x.IsZero) x.PerpendicularTo(tan);
                x -= (x * tan / tan.SquareLength) * tan; x.Unitize();
                var y = Vector3d.CrossProduct(tan, x); y.Unitize();
                var c = pts[i]; var xi = x;
                rings.Add(Enumerable.Range(0, n).Select(k => c + radius * (Math.Cos(2 * Math.PI * k / n) * xi + Math.Sin(2 * Math.PI * k / n) * y)).ToArray());
            }
            var b = new Brep();
            for (int i = 0; i + 1 < rings.Count; i++)
                for (int k = 0; k < n; k++) b.AddFace(new[] { new[] { rings[i][k], rings[i][(k + 1) % n], rings[i + 1][(k + 1) % n], rings[i + 1][k] } });
            if (cap != PipeCapMode.None && !rail.IsClosed) { b.AddFace(new[] { rings[0].Reverse().ToArray() }); b.AddFace(new[] { rings[rings.Count - 1] }); }
            return new[] { b };
        }

        public Point3d ClosestPoint(Point3d testPoint)
        {
            ClosestPoint(testPoint, out var p, out _, out _, out _, 0, out _);
            return p;
        }

        public bool ClosestPoint(Point3d testPoint, out Point3d closestPoint, out ComponentIndex ci, out double s, out double t, double maximumDistance, out Vector3d normal)
        {
            closestPoint = Point3d.Unset; ci = new ComponentIndex(ComponentIndexType.InvalidType, -1); s = t = 0; normal = Vector3d.Zero;
            double best = double.MaxValue;
            foreach (var f in F)
            {
                var q = f.Frame.ClosestPoint(testPoint);
                var c = new ComponentIndex(ComponentIndexType.BrepFace, f.FaceIndex);
                if (!f.Contains(q))
                {
                    var e = f.LoopList.SelectMany(l => l.TrimList).Select(tr => tr.Edge)
                        .Select(ed => (ed, p: new Line(ed.StartVertex.Location, ed.EndVertex.Location).ClosestPoint(testPoint, true))).OrderBy(x => x.p.DistanceTo(testPoint)).First();
                    q = e.p;
                    c = q.DistanceTo(e.ed.StartVertex.Location) <= RhinoMath.ZeroTolerance ? new ComponentIndex(ComponentIndexType.BrepVertex, e.ed.StartVertex.VertexIndex)
                        : q.DistanceTo(e.ed.EndVertex.Location) <= RhinoMath.ZeroTolerance ? new ComponentIndex(ComponentIndexType.BrepVertex, e.ed.EndVertex.VertexIndex)
                        : new ComponentIndex(ComponentIndexType.BrepEdge, e.ed.EdgeIndex);
                }
                var d = q.DistanceTo(testPoint);
                if (d >= best) continue;
                best = d; closestPoint = q; ci = c; normal = f.Frame.ZAxis;
                var uv = f.ToUV(q); s = uv.X; t = uv.Y;
            }
            return best < double.MaxValue && (maximumDistance <= 0 || best <= maximumDistance);
        }

        internal IEnumerable<Point3d> Hits(Point3d from, Vector3d dir, double t0, double t1)
        {
            foreach (var f in F)
            {
                var den = dir * f.Frame.ZAxis;
                if (Math.Abs(den) < 1e-14) continue;
                var t = ((f.Frame.Origin - from) * f.Frame.ZAxis) / den;
                var p = from + t * dir;
                if (t >= t0 && t <= t1 && f.Contains(p)) yield return p;
            }
        }

        public bool IsPointInside(Point3d point, double tolerance, bool strictlyIn)
        {
            if (!IsSolid) return false;
            if (ClosestPoint(point, out _, out _, out _, out _, tolerance, out _)) return !strictlyIn;
            return Hits(point, new Vector3d(0.3141, 0.5926, 0.7418), 0, double.MaxValue).Count() % 2 == 1;
        }
    }
}

namespace Rhino.Geometry.Intersect
{
    public static class Intersection
    {
        /// <summary>
        /// Overlaps are never reported, so overlapCurves is always empty and the method always
        /// returns true. Points are found only where each straight segment between the curve's
        /// points crosses a face, unlike Rhino, which intersects the actual curve.
        /// </summary>
        public static bool CurveBrep(Curve curve, Brep brep, double tolerance, out Curve[] overlapCurves, out Point3d[] intersectionPoints)
        {
            overlapCurves = new Curve[0];
            var pts = new List<Point3d>();
            for (int i = 0; i + 1 < curve.P.Length; i++)
                foreach (var p in brep.Hits(curve.P[i], curve.P[i + 1] - curve.P[i], 0, 1))
                    if (!pts.Any(q => q.DistanceTo(p) <= tolerance)) pts.Add(p);
            intersectionPoints = pts.ToArray();
            return true;
        }
    }
}

namespace Rhino.Geometry.Collections
{
    public class BrepList<T> : IEnumerable<T>
    {
        private readonly Func<List<T>> items;
        internal BrepList(Func<List<T>> items) { this.items = items; }
        public int Count => items().Count;
        public T this[int index] => items()[index];
        public IEnumerator<T> GetEnumerator() => items().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class BrepFaceList : BrepList<BrepFace> { internal BrepFaceList(Func<List<BrepFace>> f) : base(f) { } }
    public class BrepEdgeList : BrepList<BrepEdge> { internal BrepEdgeList(Func<List<BrepEdge>> f) : base(f) { } }
    public class BrepVertexList : BrepList<BrepVertex> { internal BrepVertexList(Func<List<BrepVertex>> f) : base(f) { } }
    public class BrepTrimList : BrepList<BrepTrim> { internal BrepTrimList(Func<List<BrepTrim>> f) : base(f) { } }
    public class BrepLoopList : BrepList<BrepLoop> { internal BrepLoopList(Func<List<BrepLoop>> f) : base(f) { } }
    public class BrepCurveList : BrepList<Curve> { internal BrepCurveList(Func<List<Curve>> f) : base(f) { } }
}
