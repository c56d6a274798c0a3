/*
 * Holds a mesh as parallel lists: vertex positions, faces of three or four vertex indices, and
 * optional normals and colours. Normals and colours count as per-vertex only while their count
 * equals the vertex count. AddVertex, AddFace, Append and DuplicateVertex grow the lists, and
 * Append, Compact and Cleaned keep colours and normals aligned with the vertices or discard them.
 * Normals, areas, naked edges and closest points are all derived from doubleFaceArea and the face
 * lists. Where triangles are needed, a quad is split along its A–C diagonal.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using Quadaria.Utilities;
using feb;

namespace Quadaria.Geometry
{
    /// <summary>
    /// Mesh of triangles and quads with per-vertex colours and normals.
    /// </summary>
    [Serializable]
    public class Mesh3 : IMesh
    {
        private readonly List<Point3> _vertices;
        private readonly List<Face3> _faces;
        /// <summary>
        /// Empty until ComputeVertexNormals fills it or a copied mesh brings full normals; unless
        /// the mesh has no vertices, an empty list fails the count checks in Append,
        /// DuplicateVertex and Compact.
        /// </summary>
        private readonly List<Vector3> _normals = new List<Vector3>();
        private readonly List<Color> _colors = new List<Color>();

        public Mesh3() : this(0, 0) { }
        public Mesh3(int vertexCapacity, int faceCapacity)
        {
            // Every new mesh, copies included, gets a fresh Guid.
            Guid = Guid.NewGuid();
            _vertices = new List<Point3>(vertexCapacity);
            _faces = new List<Face3>(faceCapacity);
        }
        public Mesh3(IReadonlyMesh mesh) : this(mesh.Vertices.Count, mesh.Faces.Count) { Append(mesh); }
        // All meshes joined into one; each keeps its vertex colours, a mesh without them takes the given colour.
        public Mesh3(List<IMesh> meshes, Color color) : this()
        {
            // Append clears this mesh's colours as soon as one mesh lacks them, so colours are
            // gathered here and put back at the end. Each mesh adds exactly as many entries as it
            // has vertices, e.g. 3 copies of color for a 3-vertex mesh without colours.
            var colors = new List<Color>();
            foreach (var m in meshes)
                if (m != null)
                {
                    Append(m);
                    colors.AddRange(m.VertexColors.Count == m.Vertices.Count ? m.VertexColors : Enumerable.Repeat(color, m.Vertices.Count));
                }
            _colors.Clear();
            _colors.AddRange(colors);
        }
        /// <summary>
        /// Reads back the five entries GetObjectData writes; the key names must match.
        /// </summary>
        protected Mesh3(SerializationInfo info, StreamingContext context)
        {
            Guid = (Guid)info.GetValue("Guid", typeof(Guid));
            _vertices = new List<Point3>((Point3[])info.GetValue("Vertices", typeof(Point3[])));
            _faces = new List<Face3>((Face3[])info.GetValue("Faces", typeof(Face3[])));
            _normals.AddRange((Vector3[])info.GetValue("Normals", typeof(Vector3[])));
            // Colours travel as ARGB integers and are rebuilt with Color.FromArgb.
            _colors.AddRange(((int[])info.GetValue("Colors", typeof(int[]))).Select(Color.FromArgb));
        }
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Guid", Guid);
            info.AddValue("Vertices", _vertices.ToArray());
            info.AddValue("Faces", _faces.ToArray());
            info.AddValue("Normals", _normals.ToArray());
            info.AddValue("Colors", _colors.Select(c => c.ToArgb()).ToArray());
        }

        public Guid Guid { get; private set; }
        public IReadOnlyList<Point3> Vertices { get { return _vertices; } }
        public IReadOnlyList<Vector3> Normals { get { return _normals; } }
        public IReadOnlyList<Color> VertexColors { get { return _colors; } }
        public IReadOnlyList<Face3> Faces { get { return _faces; } }
        public bool IsValid
        {
            // False when there are no faces; all four index slots are checked, triangles included.
            get { return _faces.Count > 0 && _faces.All(f => Enumerable.Range(0, 4).All(i => f[i] >= 0 && f[i] < _vertices.Count)); }
        }
        public bool ContainsQuads { get { return _faces.Any(f => f.IsQuad); } }

        /// <summary>
        /// Goes through the Mesh3(IReadonlyMesh) constructor, so the copy has a new Guid and takes
        /// colours and normals only where the source has one per vertex.
        /// </summary>
        public IMesh Copy() { return new Mesh3(this); }
        public IMesh DuplicateMesh() { return new Mesh3(this); }
        public Point3 GetVertex(int idx) { return _vertices[idx]; }

        public int AddVertex(double x, double y, double z) { return AddVertex(new Point3(x, y, z)); }
        public int AddVertex(Point3 vertex)
        {
            _vertices.Add(vertex);
            return _vertices.Count - 1;
        }
        /// <summary>
        /// Appends without pairing the colour to a vertex; the colours count as per-vertex only
        /// once their number equals the vertex count.
        /// </summary>
        public void AddVertexColor(Color color) { _colors.Add(color); }
        public void ClearVertexColors() { _colors.Clear(); }
        public bool AddFace(int v1, int v2, int v3) { return AddFace(new Face3(v1, v2, v3)); }
        public bool AddFace(int v1, int v2, int v3, int v4) { return AddFace(new Face3(v1, v2, v3, v4)); }
        /// <summary>
        /// Indices are not checked here and the result is true; IsValid checks them.
        /// </summary>
        public bool AddFace(Face3 face)
        {
            _faces.Add(face);
            return true;
        }
        public bool SetVertex(int index, double x, double y, double z) { return SetVertex(index, new Point3(x, y, z)); }
        public bool SetVertex(int index, Point3 position)
        {
            // An index out of range returns false instead of throwing.
            if (index < 0 || index >= _vertices.Count)
                return false;
            _vertices[index] = position;
            return true;
        }
        // Appends a copy of the last vertex, or of vertex index, with its colour and normal.
        public void DuplicateVertex() { DuplicateVertex(_vertices.Count - 1); }
        public void DuplicateVertex(int index)
        {
            // Both counts are compared before the vertex is added, so a full list gets one more
            // entry and a short list stays short.
            if (_colors.Count == _vertices.Count)
                _colors.Add(_colors[index]);
            if (_normals.Count == _vertices.Count)
                _normals.Add(_normals[index]);
            _vertices.Add(_vertices[index]);
        }

        // Adds the vertices and faces of the other mesh; colours and normals are kept where both meshes have them for every vertex.
        public void Append(IReadonlyMesh other)
        {
            // Flags compare against the old count n, so they are taken before anything is added.
            // Example: 5 vertices with 5 colours plus 4 vertices with 4 colours gives 9 aligned
            // colours; a source without colours clears the list instead.
            int n = _vertices.Count;
            bool colors = _colors.Count == n && other.VertexColors.Count == other.Vertices.Count;
            bool normals = _normals.Count == n && other.Normals.Count == other.Vertices.Count;
            _vertices.AddRange(other.Vertices);
            // Indices shift by n into the appended block: with n = 5, face (0,1,2,3) becomes
            // (5,6,7,8).
            _faces.AddRange(other.Faces.Select(f => new Face3(f.A + n, f.B + n, f.C + n, f.D + n)));
            if (colors)
                _colors.AddRange(other.VertexColors);
            else
                _colors.Clear();
            if (normals)
                _normals.AddRange(other.Normals);
            else
                _normals.Clear();
        }

        // Side faces joining the naked edges of top to the same edges of bottom; both meshes must share vertex numbering.
        public static Mesh3 CapMesh(IMesh top, IMesh bottom)
        {
            var cap = new Mesh3();
            cap.Append(top);
            cap.Append(bottom);
            // Only the vertices of both meshes are kept, so bottom's copy of top vertex i sits at
            // i + n.
            cap._faces.Clear();
            int n = top.Vertices.Count;
            foreach (var e in top.NakedEdges())
                cap.AddFace(e.B, e.A, e.A + n, e.B + n);
            cap.Compact();
            return cap;
        }

        // Removes vertices that no face uses.
        public void Compact()
        {
            // used[i] is 1 for each vertex that any face slot names.
            var used = new int[_vertices.Count];
            foreach (var f in _faces)
                for (int i = 0; i < 4; i++)
                    used[f[i]] = 1;
            var map = new int[_vertices.Count];
            int k = 0;
            // map[i] is the new index of a kept vertex, else -1. Example: faces using 0, 2 and 3
            // of 4 vertices give used = [1,0,1,1] and map = [0,-1,1,2].
            for (int i = 0; i < _vertices.Count; i++)
                map[i] = used[i] == 1 ? k++ : -1;
            Keep(_vertices, used);
            Keep(_colors, used);
            Keep(_normals, used);
            for (int i = 0; i < _faces.Count; i++)
            {
                var f = _faces[i];
                _faces[i] = new Face3(map[f.A], map[f.B], map[f.C], map[f.D]);
            }
        }
        /// <summary>
        /// Moves kept items forward in place; k never passes i, so nothing is overwritten before it
        /// is read. A list whose count differs from used.Length is left unchanged.
        /// </summary>
        private static void Keep<T>(List<T> list, int[] used)
        {
            if (list.Count != used.Length)
                return;
            int k = 0;
            for (int i = 0; i < used.Length; i++)
                if (used[i] == 1)
                    list[k++] = list[i];
            list.RemoveRange(k, list.Count - k);
        }

        public IMesh Triangulated()
        {
            // The copy keeps vertices, colours and normals; quad A,B,C,D becomes A,B,C and A,C,D.
            var m = new Mesh3(this);
            m._faces.Clear();
            foreach (var f in _faces)
            {
                m._faces.Add(new Face3(f.A, f.B, f.C));
                if (f.IsQuad)
                    m._faces.Add(new Face3(f.A, f.C, f.D));
            }
            return m;
        }

        // Vertices snapped to the nearest of points through point_tree; faces that collapse or have a doubled area below lim_area are dropped.
        public IMesh Cleaned(double lim_area, NKDTreeDupli point_tree, IReadOnlyList<Point3> points, out List<int> cleaned_global_indexes, MessageLogger logger)
        {
            var m = new Mesh3(_vertices.Count, _faces.Count);
            cleaned_global_indexes = new List<int>();
            // local maps a global point index to its new vertex, so source vertices snapping to
            // the same point merge; cleaned_global_indexes[li] is the global index of new vertex
            // li.
            var local = new Dictionary<int, int>();
            var map = new int[_vertices.Count];
            for (int i = 0; i < _vertices.Count; i++)
            {
                Point3 p = _vertices[i];
                int g = point_tree.snapIndex_minConnect(p.X, p.Y, p.Z);
                if (!local.TryGetValue(g, out int li))
                {
                    li = m.AddVertex(points[g]);
                    local[g] = li;
                    cleaned_global_indexes.Add(g);
                    // The colour comes from the first source vertex that snaps there; normals are
                    // not carried over.
                    if (_colors.Count == _vertices.Count)
                        m._colors.Add(_colors[i]);
                }
                map[i] = li;
            }
            int dropped = 0;
            foreach (var f in _faces)
            {
                var g = new Face3(map[f.A], map[f.B], map[f.C], map[f.D]);
                // Merging can repeat an index, e.g. a triangle whose B and C snap to one point.
                // Such faces are dropped and counted, as are faces whose doubled area is below
                // lim_area.
                bool collapsed = g.A == g.B || g.B == g.C || g.A == g.C || (g.IsQuad && (g.D == g.A || g.D == g.B));
                if (collapsed || m.doubleFaceArea(g).Length < lim_area)
                    dropped++;
                else
                    m._faces.Add(g);
            }
            if (dropped > 0)
                logger.add(dropped + " degenerate face(s) removed.");
            return m;
        }

        public bool ComputeNormals()
        {
            ComputeVertexNormals();
            // Also false when any vertex got Unset, which includes vertices no face uses.
            return _faces.Count > 0 && _normals.All(v => !v.IsNaN);
        }
        // Each vertex normal is the unitized sum of the area vectors of the faces around it.
        public void ComputeVertexNormals()
        {
            // Summing unnormalized area vectors weights faces by area: triangles of area 1 and 3
            // contribute in ratio 1 to 3. A zero sum cannot be unitized and becomes Unset.
            var sum = new Vector3[_vertices.Count];
            foreach (var f in _faces)
            {
                Vector3 a = doubleFaceArea(f);
                for (int i = 0; i < (f.IsQuad ? 4 : 3); i++)
                    sum[f[i]] += a;
            }
            _normals.Clear();
            _normals.AddRange(sum.Select(v => v.Unitize() ? v : Vector3.Unset));
        }
        public void Flip(bool vertexNormals, bool faceNormals, bool faceOrientation)
        {
            if (vertexNormals)
                for (int i = 0; i < _normals.Count; i++)
                    _normals[i] = -_normals[i];
            if (faceOrientation)
                for (int i = 0; i < _faces.Count; i++)
                {
                    var f = _faces[i];
                    // Reversing the order after A flips the winding and the sign of
                    // doubleFaceArea: (0,1,2,3) becomes (0,3,2,1).
                    _faces[i] = f.IsQuad ? new Face3(f.A, f.D, f.C, f.B) : new Face3(f.A, f.C, f.B);
                }
        }

        // Normal scaled to twice the face area (for a quad: the cross product of its diagonals).
        public Vector3 doubleFaceArea(Face3 face)
        {
            Point3 a = _vertices[face.A], b = _vertices[face.B], c = _vertices[face.C];
            // The unit square (0,0,0), (1,0,0), (1,1,0), (0,1,0) has diagonals (1,1,0) and
            // (-1,1,0), giving (0,0,2): length 2, twice the area.
            return face.IsQuad ? (c - a) ^ (_vertices[face.D] - b) : (b - a) ^ (c - a);
        }
        public Vector3 faceNormal(Face3 face) { return doubleFaceArea(face).Unitized; }
        public double faceArea(Face3 face, out Vector3 n)
        {
            Vector3 d = doubleFaceArea(face);
            n = d.Unitized;
            return 0.5 * d.Length;
        }
        public double faceArea(int face_ind, out Vector3 n) { return faceArea(_faces[face_ind], out n); }
        // Normals scaled to the face areas.
        public IReadOnlyList<Vector3> faceAreas(bool parallel = false)
        {
            // AsOrdered keeps parallel results in face order, so entry i belongs to face i.
            var q = parallel ? _faces.AsParallel().AsOrdered().Select(f => 0.5 * doubleFaceArea(f)) : _faces.Select(f => 0.5 * doubleFaceArea(f));
            return q.ToList();
        }
        public Point3 faceCOG(int faceInd)
        {
            var f = _faces[faceInd];
            Point3 s = _vertices[f.A] + _vertices[f.B] + _vertices[f.C];
            // A plain average of the corners, which for an irregular quad is not the area
            // centroid.
            return f.IsQuad ? (s + _vertices[f.D]) / 4 : s / 3;
        }
        // Mean edge length over all faces.
        public double characteristicFaceSize()
        {
            double sum = 0;
            int n = 0;
            foreach (var f in _faces)
            {
                int k = f.IsQuad ? 4 : 3;
                // Each face counts all its edges, so a shared edge counts twice; a unit square
                // gives 4 edges of length 1 and size 1.
                for (int i = 0; i < k; i++, n++)
                    sum += _vertices[f[i]].DistanceTo(_vertices[f[(i + 1) % k]]);
            }
            return n > 0 ? sum / n : 0;
        }

        public IEnumerable<Edge3> NakedEdges()
        {
            var count = new Dictionary<long, int>();
            var order = new List<Edge3>();
            foreach (var f in _faces)
            {
                int k = f.IsQuad ? 4 : 3;
                for (int i = 0; i < k; i++)
                {
                    var e = new Edge3(f[i], f[(i + 1) % k]);
                    // The key ignores direction, with the smaller index in the upper 32 bits, so
                    // 3→7 and 7→3 share a key.
                    long key = ((long)Math.Min(e.A, e.B) << 32) + Math.Max(e.A, e.B);
                    count.TryGetValue(key, out int c);
                    // order keeps each edge once, in the direction of the first face that has it.
                    if (c == 0)
                        order.Add(e);
                    count[key] = c + 1;
                }
            }
            // Naked means used by exactly one face; the filter runs when the result is enumerated.
            return order.Where(e => count[((long)Math.Min(e.A, e.B) << 32) + Math.Max(e.A, e.B)] == 1);
        }

        // Nearest point on any face; Point3.Unset if none lies within maximumDistance (0 or less: no limit).
        public Point3 ClosestMeshPoint(Point3 testPoint, double maximumDistance)
        {
            Point3 best = Point3.Unset;
            // Distances are compared squared; because of <= a later face wins a tie, and no faces
            // returns Unset.
            double bestD = maximumDistance > 0 ? maximumDistance * maximumDistance : double.MaxValue;
            foreach (var f in _faces)
                for (int t = 0; t < (f.IsQuad ? 2 : 1); t++)
                {
                    // t = 0 takes A,B,C and t = 1 takes A,C,D, the same split as Triangulated.
                    Point3 q = ClosestOnTriangle(testPoint, _vertices[f.A], _vertices[t == 0 ? f.B : f.C], _vertices[t == 0 ? f.C : f.D]);
                    double d = q.DistanceToSquared(testPoint);
                    if (d <= bestD)
                    {
                        bestD = d;
                        best = q;
                    }
                }
            return best;
        }
        private static Point3 ClosestOnTriangle(Point3 p, Point3 a, Point3 b, Point3 c)
        {
            // A zero n (degenerate triangle) skips straight to the edges.
            Vector3 n = (b - a) ^ (c - a);
            if (n.SquaredLength > 0)
            {
                // The projection of p onto the plane is the answer if the cross-product sign tests
                // put it inside all three edges.
                Point3 q = p - ((p - a) * n / n.SquaredLength) * n;
                if (((b - a) ^ (q - a)) * n >= 0 && ((c - b) ^ (q - b)) * n >= 0 && ((a - c) ^ (q - c)) * n >= 0)
                    return q;
            }
            Point3[] e = { ClosestOnSegment(p, a, b), ClosestOnSegment(p, b, c), ClosestOnSegment(p, c, a) };
            return e.OrderBy(x => x.DistanceToSquared(p)).First();
        }
        private static Point3 ClosestOnSegment(Point3 p, Point3 a, Point3 b)
        {
            Vector3 d = b - a;
            double l2 = d.SquaredLength;
            // The parameter is clamped to [0,1]. Example: a = (0,0,0), b = (2,0,0), p = (3,1,0)
            // gives 6/4 = 1.5, clamped to 1, so b. A zero-length segment returns a.
            return l2 > 0 ? a + Math.Max(0, Math.Min(1, ((p - a) * d) / l2)) * d : a;
        }
    }
}
