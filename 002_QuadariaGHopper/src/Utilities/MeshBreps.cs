/*
 * Builds triangle meshes from Breps. Each face is triangulated in a 2D copy of its parameter
 * space, with u and v multiplied by the surface's first-derivative lengths at the domain middle so
 * that distances approximate lengths. Loop points are taken from edge divisions shared through
 * dictionaries keyed by edge curve and Brep vertex. As a result, adjacent faces of one joined Brep
 * reuse the same mesh vertices along common edges. After a constrained Delaunay triangulation,
 * refinement, optional point reduction and smoothing, each face's triangles are added to the
 * Brep's mesh; a face that fails is reported and skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NetTopologySuite.Algorithm;
using NetTopologySuite.Algorithm.Locate;
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Distance;
using NetTopologySuite.Triangulate;
using Rhino.Geometry;

namespace Quadaria.Utilities
{
    /// <summary>
    /// Meshes Breps face by face in each face's parameter space, scaled to lengths: the loops divided at the edge
    /// size (edge_ref times the target size), the inclusion points added, a conforming Delaunay triangulation
    /// (NetTopologySuite) refined at circumcentres to the target size, then point reduction and smoothing.
    /// The faces of a Brep share the vertices of their edges; one mesh per Brep.
    /// </summary>
    public static class MeshBreps
    {
        /// <summary>
        /// Outputs one mesh per joined Brep that got at least one face, so Mesh indices need not
        /// match the input Breps. runtime_message collects the per-face failures, and Info gives
        /// totals.
        /// </summary>
        public static void solve(List<Brep> breps, List<Point3d> incl_pts, double target_mesh_size, int point_reduction, double edge_ref,
            double snap_size, double abs_tol, double step_s, int n_smoo, out string runtime_message, out string Info, out List<Rhino.Geometry.Mesh> Mesh)
        {
            // Example: target 1.0 and edge_ref 0.5 give hb = 0.5 for the loop spacing and h = 1.0
            // far from the loops.
            double h = target_mesh_size, hb = edge_ref * h;
            var messages = new List<string>();
            var factory = new GeometryFactory();
            Mesh = new List<Rhino.Geometry.Mesh>();
            // Touching input Breps are joined first, so their shared edges become common edge
            // curves; if joining returns null, nothing is meshed.
            Brep[] joined = Brep.JoinBreps(breps, abs_tol) ?? new Brep[0];
            for (int bi = 0; bi < joined.Length; bi++)
            {
                Brep brep = joined[bi];
                var mesh = new Rhino.Geometry.Mesh();
                // Mesh vertices at the Brep's vertices (-1, vertex) and at the inner division points of its edges (edge curve, i).
                var shared = new Dictionary<(int, int), int>();
                // Keyed by edge curve index, so every face that uses an edge sees the same
                // division points.
                var divisions = new Dictionary<int, Point3d[]>();
                foreach (BrepFace face in brep.Faces)
                {
                    // The scale factors come from the first partial derivatives at the domain
                    // middle; a zero-length derivative is replaced by 1 to avoid dividing by zero
                    // in at3d.
                    Interval du = face.Domain(0), dv = face.Domain(1);
                    face.Evaluate(du.ParameterAt(0.5), dv.ParameterAt(0.5), 1, out _, out Vector3d[] d);
                    double su = d[0].Length > 0 ? d[0].Length : 1, sv = d[1].Length > 0 ? d[1].Length : 1;
                    // Local points: scaled parameters, position, shared key, fixed (boundary and inclusion points).
                    var xy = new List<Coordinate>();
                    var pos = new List<Point3d?>();
                    var keys = new List<(int, int)?>();
                    var fix = new List<bool>();
                    void add(Coordinate c, Point3d? p, (int, int)? key, bool isFixed) { xy.Add(c); pos.Add(p); keys.Add(key); fix.Add(isFixed); }
                    // Maps a 3D point to scaled parameter coordinates measured from the domain
                    // start, via the face's closest point.
                    Coordinate at(Point3d p) { face.ClosestPoint(p, out double u, out double v); return new Coordinate((u - du.T0) * su, (v - dv.T0) * sv); }
                    try
                    {
                        var rings = new List<LinearRing>();
                        foreach (BrepLoop loop in face.Loops)
                        {
                            int start = xy.Count;
                            foreach (BrepTrim trim in loop.Trims)
                            {
                                BrepEdge e = trim.Edge;
                                if (!divisions.TryGetValue(e.EdgeCurveIndex, out Point3d[] pts))
                                {
                                    Curve c = brep.Curves3D[e.EdgeCurveIndex];
                                    // Example: length 2.0 with hb 0.5 gives ceil(4 - 1e-6) = 4
                                    // segments; the small subtraction keeps exact multiples from
                                    // rounding up to 5. A closed edge gets at least 3 segments, so
                                    // its loop is not degenerate.
                                    int n = Math.Max(c.IsClosed ? 3 : 1, (int)Math.Ceiling(c.GetLength() / hb - 1e-6));
                                    c.DivideByCount(n, true, out pts);
                                    // For a closed edge the first point is appended again, so open
                                    // and closed edges both run from the first array point to the
                                    // last.
                                    divisions[e.EdgeCurveIndex] = pts = c.IsClosed ? pts.Concat(new[] { pts[0] }).ToArray() : pts;
                                }
                                // Each trim adds every point but its last, because the next trim
                                // of the loop starts there. A reversed trim walks the array
                                // backwards.
                                for (int k = 0; k + 1 < pts.Length; k++)
                                {
                                    int i = trim.IsReversed() ? pts.Length - 1 - k : k;
                                    // End points take the Brep vertex's location and a (-1, vertex
                                    // index) key, so all faces meeting at a vertex share one mesh
                                    // vertex. Inner points key on (edge curve, index), which does
                                    // not depend on trim direction.
                                    BrepVertex end = i == 0 ? e.StartVertex : i == pts.Length - 1 ? e.EndVertex : null;
                                    Point3d p = end?.Location ?? pts[i];
                                    add(at(p), p, end != null ? (-1, end.VertexIndex) : (e.EdgeCurveIndex, i), true);
                                }
                            }
                            // The ring is closed by repeating its first coordinate.
                            rings.Add(factory.CreateLinearRing(xy.Skip(start).Concat(new[] { xy[start] }).ToArray()));
                        }
                        // The first loop is used as the shell and every later loop as a hole.
                        Polygon domain = factory.CreatePolygon(rings[0], rings.Skip(1).ToArray());
                        var inside = new IndexedPointInAreaLocator(domain);
                        var edges = new IndexedFacetDistance(domain.Boundary);
                        // Everything up to nb is loop points; duplicate checks for inclusion
                        // points look only past it.
                        int nb = xy.Count;
                        foreach (Point3d ip in incl_pts)
                        {
                            face.ClosestPoint(ip, out double u, out double v);
                            Point3d q = face.PointAt(u, v);
                            Coordinate c = at(q);
                            // An inclusion point is kept only when its closest face point lies
                            // within snap_size and inside the domain. It must also be no nearer
                            // than abs_tol, in scaled parameter units, to an inclusion point kept
                            // earlier. Kept points are fixed and keep their 3D position.
                            if (q.DistanceTo(ip) <= snap_size && inside.Locate(c) == Location.Interior && !xy.Skip(nb).Any(x => x.Distance(c) < abs_tol))
                                add(c, q, null, true);
                        }
                        // Delaunay triangles inside the domain, counter-clockwise; points that it adds on the loops stay fixed.
                        List<int[]> triangulate()
                        {
                            // The whole triangulation is rebuilt from all current points on every
                            // call, so any points added in between are included.
                            var b = new ConformingDelaunayTriangulationBuilder { Constraints = domain };
                            b.SetSites(factory.CreateMultiPointFromCoords(xy.ToArray()));
                            var index = new Dictionary<Coordinate, int>();
                            for (int i = 0; i < xy.Count; i++) index[xy[i]] = i;
                            var list = new List<int[]>();
                            foreach (var t in b.GetTriangles(factory).Geometries)
                            {
                                // Triangles whose centroid is not interior are dropped, which
                                // removes those in holes and outside concave parts of the domain.
                                if (inside.Locate(t.Centroid.Coordinate) != Location.Interior) continue;
                                var tri = t.Coordinates.Take(3).Select(c =>
                                {
                                    // A vertex the builder inserted is appended as a fixed point
                                    // without a 3D position; at3d later evaluates it from its
                                    // parameters.
                                    if (!index.TryGetValue(c, out int i)) { index[c] = i = xy.Count; add(c, null, null, true); }
                                    return i;
                                }).ToArray();
                                // Clockwise triangles have two corners swapped, so every triangle
                                // is counter-clockwise in parameter space.
                                list.Add(Orientation.Index(xy[tri[0]], xy[tri[1]], xy[tri[2]]) == OrientationIndex.Clockwise ? new[] { tri[0], tri[2], tri[1] } : tri);
                            }
                            return list;
                        }
                        // The local size: hb at the loops, growing with the distance from them up to h.
                        double size(Coordinate c) => Math.Min(h, hb + edges.Distance(factory.CreatePoint(c)));
                        // Refinement: the circumcentres of the triangles too large for the local size are inserted, none near a loop or another new one.
                        List<int[]> tris = triangulate();
                        // At most 50 rounds. Each round adds a batch of circumcentres and
                        // retriangulates, and the loop stops early when a round adds none.
                        for (int round = 0; round < 50; round++)
                        {
                            var centres = new List<Coordinate>();
                            foreach (int[] t in tris)
                            {
                                Coordinate cc = Triangle.Circumcentre(xy[t[0]], xy[t[1]], xy[t[2]]);
                                double s = size(cc);
                                // Example: a local size of 1.0 accepts a circumcentre when the
                                // circumradius exceeds 0.6, the centre lies more than 0.55*hb from
                                // the loops, and no centre already taken this round lies within
                                // 0.5. New points are free, so smoothing may move them.
                                if (cc.Distance(xy[t[0]]) > 0.6 * s && edges.Distance(factory.CreatePoint(cc)) > 0.55 * hb && inside.Locate(cc) == Location.Interior && centres.All(c => c.Distance(cc) > 0.5 * s))
                                    centres.Add(cc);
                            }
                            if (centres.Count == 0) break;
                            centres.ForEach(c => add(c, null, null, false));
                            tris = triangulate();
                        }
                        // A stored position is used when there is one; otherwise the scaled
                        // coordinates are divided back by su and sv and evaluated on the face.
                        Point3d at3d(int i) => pos[i] ?? face.PointAt(du.T0 + xy[i].X / su, dv.T0 + xy[i].Y / sv);
                        // Point reduction: inner points nearer on the face than half the local size to a neighbour are dropped.
                        if (point_reduction == 1)
                        {
                            // A free point is dropped when its 3D distance to the next corner of a
                            // triangle is below half its local size. The check is skipped when
                            // that neighbour is already marked, so two close points are not
                            // dropped for each other.
                            var drop = new HashSet<int>();
                            foreach (int[] t in tris)
                                for (int k = 0; k < 3; k++)
                                    if (!fix[t[k]] && !drop.Contains(t[(k + 1) % 3]) && at3d(t[k]).DistanceTo(at3d(t[(k + 1) % 3])) < 0.5 * size(xy[t[k]])) drop.Add(t[k]);
                            int n = xy.Count;
                            // The four lists are parallel and must stay aligned, so each one loses
                            // the same indices, highest first, which keeps the lower indices valid
                            // while removing.
                            foreach (System.Collections.IList list in new System.Collections.IList[] { xy, pos, keys, fix })
                                for (int i = n - 1; i >= 0; i--)
                                    if (drop.Contains(i)) list.RemoveAt(i);
                            tris = triangulate();
                        }
                        // Thrown so that the catch below reports this face and moves on to the
                        // next one.
                        if (tris.Count == 0) throw new Exception("no triangle lies inside its loops");
                        // Laplacian smoothing of the free points towards the mean of their neighbours.
                        for (int it = 0; it < n_smoo && step_s != 0; it++)
                        {
                            // Each triangle adds both other corners to every corner, so a
                            // neighbour across an edge shared by two triangles counts twice in the
                            // mean. Connectivity is not recomputed while smoothing.
                            var sum = new double[xy.Count, 3];
                            foreach (int[] t in tris)
                                for (int k = 0; k < 3; k++)
                                    foreach (int a in new[] { t[(k + 1) % 3], t[(k + 2) % 3] }) { sum[t[k], 0] += xy[a].X; sum[t[k], 1] += xy[a].Y; sum[t[k], 2]++; }
                            for (int i = 0; i < xy.Count; i++)
                                if (!fix[i] && sum[i, 2] > 0)
                                    xy[i] = new Coordinate(xy[i].X + step_s * (sum[i, 0] / sum[i, 2] - xy[i].X), xy[i].Y + step_s * (sum[i, 1] / sum[i, 2] - xy[i].Y));
                        }
                        // Keyed points reuse a vertex already added for the same key by another
                        // face of this Brep; unkeyed points always get a new vertex.
                        var ids = new int[xy.Count];
                        for (int i = 0; i < xy.Count; i++)
                            if (keys[i] == null || !shared.TryGetValue(keys[i].Value, out ids[i]))
                            {
                                ids[i] = mesh.Vertices.Add(at3d(i));
                                if (keys[i] != null) shared[keys[i].Value] = ids[i];
                            }
                        // Repeating the third index makes a triangular face.
                        foreach (int[] t in tris) mesh.Faces.AddFace(ids[t[0]], ids[t[1]], ids[t[2]], ids[t[2]]);
                    }
                    catch (Exception ex)
                    {
                        messages.Add("Face " + face.FaceIndex + " of Brep " + bi + " could not be meshed: " + ex.Message);
                    }
                }
                // A Brep none of whose faces could be meshed adds no mesh.
                if (mesh.Faces.Count == 0) continue;
                mesh.Normals.ComputeNormals();
                Mesh.Add(mesh);
            }
            // Messages are joined one per line; with no failures the result is an empty string.
            runtime_message = string.Join("\n", messages);
            Info = "Meshes: " + Mesh.Count + "\nFaces: " + Mesh.Sum(m => m.Faces.Count) + "\nVertices: " + Mesh.Sum(m => m.Vertices.Count);
        }
    }
}
