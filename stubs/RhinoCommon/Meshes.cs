// Stand-in for the host CAD program's SDK, written from the plug-in's calls: geometry base, points and meshes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.Geometry.Collections;

namespace Rhino.Geometry
{
    public abstract class GeometryBase
    {
        public abstract bool Transform(Transform xform);
        public abstract BoundingBox GetBoundingBox(bool accurate);
        public bool Rotate(double angleRadians, Vector3d rotationAxis, Point3d rotationCenter) => Transform(Geometry.Transform.Rotation(angleRadians, rotationAxis, rotationCenter));
        public virtual GeometryBase Duplicate() => (GeometryBase)MemberwiseClone();
    }

    public class Point : GeometryBase
    {
        public Point(Point3d location) { Location = location; }
        public Point3d Location { get; set; }
        public override bool Transform(Transform xform) { Location = xform * Location; return true; }
        public override BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(Location, Location);
    }

    public struct MeshFace
    {
        public int A { get; set; }
        public int B { get; set; }
        public int C { get; set; }
        public int D { get; set; }
        public MeshFace(int a, int b, int c, int d) { A = a; B = b; C = c; D = d; }
        internal int[] Indices => C == D ? new[] { A, B, C } : new[] { A, B, C, D };
    }

    public class Mesh : GeometryBase
    {
        public Mesh()
        {
            Normals = new MeshVertexNormalList(this);
            FaceNormals = new MeshFaceNormalList(this);
        }
        public MeshVertexList Vertices { get; private set; } = new MeshVertexList();
        public MeshFaceList Faces { get; private set; } = new MeshFaceList();
        public MeshVertexNormalList Normals { get; private set; }
        public MeshFaceNormalList FaceNormals { get; private set; }
        public MeshVertexColorList VertexColors { get; private set; } = new MeshVertexColorList();

        internal Vector3f FaceNormal(MeshFace f)
        {
            Point3d a = Vertices[f.A], b = Vertices[f.B], c = Vertices[f.C], d = Vertices[f.D];
            var n = Vector3d.CrossProduct(c - a, d - b);
            if (f.C == f.D) n = Vector3d.CrossProduct(b - a, c - a);
            n.Unitize();
            return new Vector3f((float)n.X, (float)n.Y, (float)n.Z);
        }

        public override bool Transform(Transform xform)
        {
            for (int i = 0; i < Vertices.Count; i++) Vertices[i] = (Point3f)(xform * (Point3d)Vertices[i]);
            // If vertex or face normals are present, this stub recomputes them from the moved
            // faces, so any normals set by hand are replaced. RhinoCommon transforms the stored
            // normals instead.
            if (Normals.Count > 0) Normals.ComputeNormals();
            if (FaceNormals.Count > 0) FaceNormals.ComputeFaceNormals();
            return true;
        }

        public override BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(Vertices.Select(v => (Point3d)v));

        public override GeometryBase Duplicate()
        {
            var m = (Mesh)MemberwiseClone();
            m.Vertices = new MeshVertexList(); m.Vertices.AddRange(Vertices);
            m.Faces = new MeshFaceList(); m.Faces.AddRange(Faces);
            m.VertexColors = new MeshVertexColorList(); m.VertexColors.AddRange(VertexColors);
            m.Normals = new MeshVertexNormalList(m); m.Normals.AddRange(Normals);
            m.FaceNormals = new MeshFaceNormalList(m); m.FaceNormals.AddRange(FaceNormals);
            return m;
        }

        public Point3d ClosestPoint(Point3d testPoint)
        {
            var best = Point3d.Unset;
            foreach (var f in Faces)
            {
                var v = f.Indices.Select(i => (Point3d)Vertices[i]).ToArray();
                for (int k = 1; k + 1 < v.Length; k++)
                {
                    var q = Triangle.ClosestPoint(testPoint, v[0], v[k], v[k + 1]);
                    if (best == Point3d.Unset || q.DistanceTo(testPoint) < best.DistanceTo(testPoint)) best = q;
                }
            }
            return best;
        }
    }

    internal static class Triangle
    {
        internal static Point3d ClosestPoint(Point3d p, Point3d a, Point3d b, Point3d c)
        {
            var n = Vector3d.CrossProduct(b - a, c - a);
            if (!n.IsZero)
            {
                var q = p - ((p - a) * n / n.SquareLength) * n;
                if (Vector3d.CrossProduct(b - a, q - a) * n >= 0 && Vector3d.CrossProduct(c - b, q - b) * n >= 0 && Vector3d.CrossProduct(a - c, q - c) * n >= 0) return q;
            }
            return new[] { new Line(a, b), new Line(b, c), new Line(c, a) }.Select(l => l.ClosestPoint(p, true)).OrderBy(q => q.DistanceTo(p)).First();
        }
    }
}

namespace Rhino.Geometry.Collections
{
    public class MeshVertexList : List<Point3f>
    {
        public int Add(Point3d vertex) { base.Add((Point3f)vertex); return Count - 1; }
        public void AddVertices(IEnumerable<Point3f> vertices) => AddRange(vertices);
    }

    public class MeshFaceList : List<MeshFace>
    {
        public int AddFace(MeshFace face) { Add(face); return Count - 1; }
        public int AddFace(int vertex1, int vertex2, int vertex3, int vertex4) => AddFace(new MeshFace(vertex1, vertex2, vertex3, vertex4));
        public int[] AddFaces(IEnumerable<MeshFace> faces) => faces.Select(AddFace).ToArray();
    }

    public class MeshVertexColorList : List<Color>
    {
        public new int Add(Color color) { base.Add(color); return Count - 1; }
    }

    public class MeshVertexNormalList : List<Vector3f>
    {
        private readonly Mesh mesh;
        internal MeshVertexNormalList(Mesh mesh) { this.mesh = mesh; }
        public bool ComputeNormals()
        {
            var sum = new Vector3d[mesh.Vertices.Count];
            foreach (var f in mesh.Faces)
            {
                var n = mesh.FaceNormal(f);
                foreach (var i in f.Indices) sum[i] += new Vector3d(n.X, n.Y, n.Z);
            }
            Clear();
            AddRange(sum.Select(v => { v.Unitize(); return new Vector3f((float)v.X, (float)v.Y, (float)v.Z); }));
            return true;
        }
    }

    public class MeshFaceNormalList : List<Vector3f>
    {
        private readonly Mesh mesh;
        internal MeshFaceNormalList(Mesh mesh) { this.mesh = mesh; }
        public bool ComputeFaceNormals()
        {
            Clear();
            AddRange(mesh.Faces.Select(mesh.FaceNormal));
            return true;
        }
    }
}
