using System;
using System.Collections.Generic;
using System.Linq;

namespace feb.kernel
{
    /// <summary>
    /// Kernel mesh of faces with its topology, triangle faces and their geometry info.
    /// Mesh: finalizeConstruction() numbers the vertexes in order of first appearance and builds the
    /// face/vertex topology.
    /// </summary>
    public class Mesh : DeepCloneable
    {
        public List<VertexSet> faces = new List<VertexSet>();
        public List<Vertex> verts = new List<Vertex>();
        Dictionary<Vertex, int> vind = new Dictionary<Vertex, int>();
        Dictionary<int, int> idind = new Dictionary<int, int>();
        List<List<int>> fverts = new List<List<int>>(), vfaces = new List<List<int>>();

        public Mesh() { }

        // Without a map the copy shares the faces (vertexes).
        public Mesh(Mesh o, Dictionary<object, object> map) { copy(o, map); }

        public int add(VertexSet f) { faces.Add(f); return faces.Count - 1; }

        public int add(Mesh o) { foreach (VertexSet f in o.faces) add(f); return faces.Count; }

        public void finalizeConstruction()
        {
            verts = new List<Vertex>(); vind = new Dictionary<Vertex, int>(); idind = new Dictionary<int, int>();
            fverts = new List<List<int>>(); vfaces = new List<List<int>>();
            foreach (VertexSet f in faces)
            {
                List<int> l = new List<int>();
                foreach (Vertex v in f.verts)
                {
                    if (!vind.TryGetValue(v, out int i))
                    {
                        vind[v] = i = verts.Count;
                        if (!idind.ContainsKey(v.Id)) idind[v.Id] = i;
                        verts.Add(v);
                        vfaces.Add(new List<int>());
                    }
                    l.Add(i);
                    if (!vfaces[i].Contains(fverts.Count)) vfaces[i].Add(fverts.Count);
                }
                fverts.Add(l);
            }
        }

        void ensure() { if (fverts.Count != faces.Count) finalizeConstruction(); }

        public int numberOfFaces() { return faces.Count; }
        public VertexSet face(int i) { return faces[i]; }
        public int numberOfVertexes() { ensure(); return verts.Count; }
        public Vertex vertex(int i) { ensure(); return verts[i]; }

        // Mesh index of a vertex, or of the vertex with the given id; -1 if not in the mesh.
        public int meshInd(Vertex v) { ensure(); return vind.TryGetValue(v, out int i) ? i : -1; }
        public int meshInd(int id) { ensure(); return idind.TryGetValue(id, out int i) ? i : -1; }

        public List<int> vertexIndexesOfFace(int f) { ensure(); return new List<int>(fverts[f]); }
        public List<int> facesOfVertex(int v) { ensure(); return vfaces[v]; }
        public List<int> facesOfEdge(int a, int b) { ensure(); return vfaces[a].Where(f => fverts[f].Contains(b)).ToList(); }

        public void copy(Mesh o, Dictionary<object, object> map)
        {
            faces = map == null ? new List<VertexSet>(o.faces) : o.faces.Select(f => dc(f, map)).ToList();
            finalizeConstruction();
        }

        public override DeepCloneable clone(Dictionary<object, object> map) { return new Mesh(this, map); }
    }

    // Geometry of a triangle face: edge vectors and lengths, area, vertex positions in the local axes.
    public class TriFaceInfo
    {
        public List<Vec3d> localPos = new List<Vec3d>(), edgeVec = new List<Vec3d>(), edgeUnitVec = new List<Vec3d>();
        public List<double> edgeLength = new List<double>();
        public double area;
    }

    // A triangle of three vertexes; its local axes have z along the normal (v1-v0) x (v2-v0) and x
    // along edge 0 turned by alpha about z.
    public class TriFace : VertexSet
    {
        public double alpha_;
        public CooSys cs = new CooSys();
        bool flipped;

        public TriFace(Vertex a, Vertex b, Vertex c, double alpha) { verts.AddRange(new[] { a, b, c }); alpha_ = alpha; updateCooSys(); }

        public TriFace(TriFace o, double alpha) : this(o.verts[0], o.verts[1], o.verts[2], alpha) { }

        public TriFace(TriFace o, Dictionary<object, object> map) { copy(o, map); }

        public void copy(TriFace o, Dictionary<object, object> map)
        {
            verts = map == null ? new List<Vertex>(o.verts) : o.verts.Select(v => dc(v, map)).ToList();
            alpha_ = o.alpha_; flipped = o.flipped; cs = new CooSys(o.cs);
        }

        public override DeepCloneable clone(Dictionary<object, object> map) { return new TriFace(this, map); }

        public Vec3d p(int i) { return verts[i].Pos; }

        public double alpha() { return alpha_; }

        public double area() { return 0.5 * (p(1) - p(0)).cross(p(2) - p(0)).length(); }

        // Square root of the area.
        public double characteristicLength() { return Math.Sqrt(area()); }

        public CooSys coosys() { return cs; }

        public void updateCooSys()
        {
            Vec3d z = (p(1) - p(0)).cross(p(2) - p(0)).normalized() * (flipped ? -1 : 1);
            Vec3d e = (p(1) - p(0)).normalized();
            Vec3d x = e * Math.Cos(alpha_) + z.cross(e) * Math.Sin(alpha_);
            cs = new CooSys(x, z.cross(x));
        }

        public void flipZAxis() { flipped = !flipped; updateCooSys(); }

        // Axes with x along edge n (vertex n to n+1) and z along the face normal.
        public CooSys edgeCoosys(int n) { Vec3d x = p((n + 1) % 3) - p(n); return new CooSys(x, cs.ax[2].cross(x)); }

        // Angle of each edge's direction against the local x axis, about z.
        public Vec3d edgeAlphas(TriFaceInfo info)
        {
            Vec3d r = new Vec3d();
            for (int i = 0; i < 3; i++)
            {
                Vec3d e = info.edgeUnitVec.Count > i ? info.edgeUnitVec[i] : (p((i + 1) % 3) - p(i)).normalized();
                r[i] = Math.Atan2(cs.ax[1].dot(e), cs.ax[0].dot(e));
            }
            return r;
        }

        public void addInfo(TriFaceInfo info)
        {
            info.area = area();
            info.localPos = new List<Vec3d>(); info.edgeVec = new List<Vec3d>(); info.edgeUnitVec = new List<Vec3d>(); info.edgeLength = new List<double>();
            for (int i = 0; i < 3; i++)
            {
                Vec3d e = p((i + 1) % 3) - p(i);
                info.localPos.Add(cs.toLocal(p(i) - p(0)));
                info.edgeVec.Add(e);
                info.edgeUnitVec.Add(e.normalized());
                info.edgeLength.Add(e.length());
            }
        }

        // Vertex coordinates (x, y) in the local axes, origin at vertex 0.
        public List<double[]> localVertexCoordinates() { return verts.Select(v => { Vec3d l = cs.toLocal(v.Pos - p(0)); return new[] { l.x, l.y }; }).ToList(); }

        // Barycentric coordinates of the projection of x0 onto the face.
        public Vec3d global2barycentric(Vec3d x0)
        {
            Vec3d n = (p(1) - p(0)).cross(p(2) - p(0));
            double a = n.length2();
            Vec3d r = new Vec3d();
            for (int i = 0; i < 3; i++) r[i] = (p((i + 1) % 3) - x0).cross(p((i + 2) % 3) - x0).dot(n) / a;
            return r;
        }
    }
}
