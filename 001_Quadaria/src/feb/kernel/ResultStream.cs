using System;
using System.Collections.Generic;
using System.Linq;

namespace feb.kernel
{
    /// <summary>
    /// Stream lines of nodal vector fields and iso-lines of nodal scalar fields over a triangle mesh at given vertex positions.
    /// A point of a flow path and the face it lies in.
    /// </summary>
    public class FlowPathPos
    {
        public Vec3d pos_disp;
        public int face;

        public FlowPathPos(Vec3d p, int f) { pos_disp = new Vec3d(p); face = f; }
    }

    // Fields are linear over each face. A trace replaces the flow paths of the previous one.
    public class TriStream
    {
        Mesh mesh;
        List<Vec3d> x;
        int[][] fv;
        int maxIter = 500, layers;
        double tol, dA = 5 * Math.PI / 180, h0;
        public List<List<Vec3d>> vecs = new List<List<Vec3d>>();
        public List<List<double>> scals = new List<List<double>>();
        public List<List<FlowPathPos>> paths = new List<List<FlowPathPos>>();

        // layers > 0: iso-lines through that many points along a seeding line instead of its intersections with the mesh.
        public TriStream(Mesh m, List<Vec3d> pos, int layers)
        {
            mesh = m; x = pos.Select(p => new Vec3d(p)).ToList(); this.layers = layers;
            fv = Enumerable.Range(0, m.numberOfFaces()).Select(f => m.vertexIndexesOfFace(f).ToArray()).ToArray();
            h0 = fv.Length == 0 ? 1 : fv.Average(f => Enumerable.Range(0, 3).Average(i => Vec3d.dist(x[f[i]], x[f[(i + 1) % 3]])));
            tol = 1e-10 * h0;
        }

        // max_iter: steps per segment on average; dA: largest turn (rad) of the line within one segment.
        public TriStream(Mesh m, List<Vec3d> pos, int max_iter, double tol, double dA) : this(m, pos, 0)
        {
            maxIter = max_iter; this.tol = Math.Max(tol, this.tol); this.dA = dA;
        }

        public void addNodalScals(List<double> s) { scals.Add(new List<double>(s)); }
        public void addNodalVecs(List<Vec3d> v) { vecs.Add(v.Select(p => new Vec3d(p)).ToList()); }
        public int numberOfFlowPaths() { return paths.Count; }
        public List<FlowPathPos> flowpath(int i) { return paths[i]; }

        Vec3d P(int f, int i) { return x[fv[f][i]]; }
        Vec3d normal(int f) { return (P(f, 1) - P(f, 0)).cross(P(f, 2) - P(f, 0)); }

        // Barycentric coordinates of q (or, with dir, their rate along the direction q).
        double[] bary(int f, Vec3d q, bool dir)
        {
            Vec3d n = normal(f);
            double a = n.length2();
            double[] b = new double[3];
            for (int i = 0; i < 3; i++) b[i] = (P(f, (i + 2) % 3) - P(f, (i + 1) % 3)).cross(dir ? q : q - P(f, (i + 1) % 3)).dot(n) / a;
            return b;
        }

        Vec3d inPlane(int f, Vec3d v) { Vec3d n = normal(f).normalized(); return v - n * v.dot(n); }

        // Field at p interpolated from the face's vertexes, each first turned to agree with re (line fields).
        Vec3d field(List<Vec3d> V, int f, Vec3d p, Vec3d re)
        {
            double[] b = bary(f, p, false);
            Vec3d r = new Vec3d();
            for (int i = 0; i < 3; i++) { Vec3d v = V[fv[f][i]]; r = r + (v.dot(re) < 0 ? -v : v) * b[i]; }
            return inPlane(f, r).normalized();
        }

        // Distance from p along the unit in-plane direction v to the border of face f.
        double exit(int f, Vec3d p, Vec3d v)
        {
            double[] b = bary(f, p, false), db = bary(f, v, true);
            double t = double.MaxValue;
            for (int i = 0; i < 3; i++) if (db[i] < 0) t = Math.Min(t, Math.Max(b[i], 0) / -db[i]);
            return t;
        }

        bool contains(int f, Vec3d p) { return bary(f, p, false).All(b => b > -1e-9); }

        // The face around p into which v leads furthest (f itself if p is inside it); -1 at the mesh border.
        int enter(int f, Vec3d p, ref Vec3d v, out double t)
        {
            t = exit(f, p, inPlane(f, v).normalized());
            if (t > tol) { v = inPlane(f, v).normalized(); return f; }
            int best = -1;
            foreach (int g in fv[f].SelectMany(i => mesh.facesOfVertex(i)).Distinct())
            {
                if (g == f || !contains(g, p)) continue;
                Vec3d w = inPlane(g, v).normalized();
                double tg = exit(g, p, w);
                if (tg > t && w.length2() > 0) { t = tg; best = g; }
            }
            if (best >= 0) v = inPlane(best, v).normalized();
            return t > tol ? best : -1;
        }

        // Follows the field from p in face f along d; a point is set after length L or a turn of dA, at most n segments.
        List<FlowPathPos> trace(List<Vec3d> V, int f, Vec3d p, Vec3d d, double L, int n)
        {
            List<FlowPathPos> path = new List<FlowPathPos> { new FlowPathPos(p, f) };
            double seg = 0;
            Vec3d ds = d;
            int steps = 0;
            while (path.Count <= n && steps++ < (n + 1) * maxIter)
            {
                Vec3d v = field(V, f, p, d);
                if (v.length2() == 0) break;
                int g = enter(f, p, ref v, out double t);
                if (g < 0) break;
                f = g;
                double hmax = 0.5 * Math.Sqrt(normal(f).length());
                double h = Math.Min(Math.Min(L - seg, t), hmax);
                p = p + v * h; seg += h; d = v;
                if (seg >= L * (1 - 1e-9) || Math.Acos(Math.Max(-1, Math.Min(1, v.dot(ds)))) > dA)
                {
                    path.Add(new FlowPathPos(p, f));
                    seg = 0; ds = v;
                }
            }
            if (seg > tol && path.Count <= n) path.Add(new FlowPathPos(p, f));
            return path;
        }

        // Points where the segment a-b passes through the faces.
        List<KeyValuePair<int, Vec3d>> intersections(Vec3d a, Vec3d b)
        {
            List<KeyValuePair<int, Vec3d>> r = new List<KeyValuePair<int, Vec3d>>();
            Vec3d dir = b - a;
            for (int f = 0; f < fv.Length; f++)
            {
                Vec3d n = normal(f);
                double den = n.dot(dir);
                if (den == 0) continue;
                double s = n.dot(P(f, 0) - a) / den;
                if (s < -1e-9 || s > 1 + 1e-9) continue;
                Vec3d q = a + dir * s;
                if (contains(f, q) && !r.Any(e => Vec3d.dist(e.Value, q) <= Math.Max(tol, 1e-9 * h0))) r.Add(new KeyValuePair<int, Vec3d>(f, q));
            }
            return r;
        }

        // The point of the mesh nearest to q.
        KeyValuePair<int, Vec3d> closest(Vec3d q)
        {
            KeyValuePair<int, Vec3d> best = new KeyValuePair<int, Vec3d>(-1, null);
            for (int f = 0; f < fv.Length; f++)
            {
                Vec3d n = normal(f).normalized(), c = q - n * (q - P(f, 0)).dot(n);
                if (!contains(f, c))
                    for (int i = 0; i < 3; i++)
                    {
                        Vec3d e0 = P(f, i), e = P(f, (i + 1) % 3) - e0;
                        Vec3d ce = e0 + e * Math.Max(0, Math.Min(1, (q - e0).dot(e) / e.length2()));
                        if (i == 0 || Vec3d.dist2(ce, q) < Vec3d.dist2(c, q)) c = ce;
                    }
                if (best.Key < 0 || Vec3d.dist2(c, q) < Vec3d.dist2(best.Value, q)) best = new KeyValuePair<int, Vec3d>(f, c);
            }
            return best;
        }

        // Stream lines of vector field i from the points where the segment a-b meets the mesh, in both senses if bidir.
        // L <= 0: segments of the mean edge length.
        public void traceNodalDirections(int i, Vec3d a, Vec3d b, double L, int max_iter, bool bidir)
        {
            paths = new List<List<FlowPathPos>>();
            List<Vec3d> V = vecs[i];
            if (L <= 0) L = h0;
            foreach (KeyValuePair<int, Vec3d> s in intersections(a, b))
            {
                Vec3d re = fv[s.Key].Select(k => V[k]).OrderBy(v => -v.length2()).First();
                Vec3d d = field(V, s.Key, s.Value, re);
                if (d.length2() == 0) continue;
                paths.Add(trace(V, s.Key, s.Value, d, L, max_iter));
                if (bidir) paths.Add(trace(V, s.Key, s.Value, -d, L, max_iter));
            }
        }

        // Iso-line crossing of the edges of a face: vertex i counts as above c if s >= c.
        List<int[]> crossings(List<double> S, int f, double c)
        {
            List<int[]> r = new List<int[]>();
            for (int i = 0; i < 3; i++)
            {
                int p = fv[f][i], q = fv[f][(i + 1) % 3];
                if ((S[p] >= c) != (S[q] >= c)) r.Add(new[] { p, q });
            }
            return r;
        }

        Vec3d edgePoint(List<double> S, int[] e, double c) { double t = (c - S[e[0]]) / (S[e[1]] - S[e[0]]); return x[e[0]] + (x[e[1]] - x[e[0]]) * t; }

        static bool same(int[] e, int[] o) { return e[0] == o[0] && e[1] == o[1] || e[0] == o[1] && e[1] == o[0]; }

        // From face f out over edge e and on through the neighbours until the border or a face already passed.
        List<FlowPathPos> walk(List<double> S, int f, int[] e, double c, HashSet<int> seen)
        {
            List<FlowPathPos> r = new List<FlowPathPos> { new FlowPathPos(edgePoint(S, e, c), f) };
            while (true)
            {
                int g = mesh.facesOfEdge(e[0], e[1]).Where(h => h != f && !seen.Contains(h)).DefaultIfEmpty(-1).First();
                if (g < 0) break;
                seen.Add(g);
                int[] e2 = crossings(S, g, c).FirstOrDefault(o => !same(o, e));
                if (e2 == null) break;
                r.Add(new FlowPathPos(edgePoint(S, e2, c), g));
                f = g; e = e2;
            }
            return r;
        }

        // The iso-line of value c through face f (and the point p in it, if given).
        List<FlowPathPos> isoLine(List<double> S, int f, Vec3d p, double c, HashSet<int> seen)
        {
            List<int[]> cr = crossings(S, f, c);
            List<FlowPathPos> path = new List<FlowPathPos>();
            if (p != null) path.Add(new FlowPathPos(p, f));
            if (cr.Count != 2) return path;
            seen.Add(f);
            List<FlowPathPos> fw = walk(S, f, cr[0], c, seen), bw = walk(S, f, cr[1], c, seen);
            bw.Reverse();
            return bw.Concat(path).Concat(fw).ToList();
        }

        // Iso-lines of scalar field i through the points where the segment a-b meets the mesh (or through layers points along it); their values.
        public List<double> traceIsoLine(int i, Vec3d a, Vec3d b)
        {
            paths = new List<List<FlowPathPos>>();
            List<double> S = scals[i], vals = new List<double>();
            IEnumerable<KeyValuePair<int, Vec3d>> seeds = layers > 0
                ? Enumerable.Range(0, layers).Select(k => closest(a + (b - a) * (layers == 1 ? 0.5 : (double)k / (layers - 1))))
                : intersections(a, b);
            foreach (KeyValuePair<int, Vec3d> s in seeds.Where(s => s.Key >= 0).ToList())
            {
                double[] w = bary(s.Key, s.Value, false);
                double c = Enumerable.Range(0, 3).Sum(k => w[k] * S[fv[s.Key][k]]);
                paths.Add(isoLine(S, s.Key, s.Value, c, new HashSet<int>()));
                vals.Add(c);
            }
            return vals;
        }

        // All iso-lines of value c over the mesh.
        public List<double> traceIsoLine(int i, double c)
        {
            paths = new List<List<FlowPathPos>>();
            HashSet<int> seen = new HashSet<int>();
            for (int f = 0; f < fv.Length; f++)
                if (!seen.Contains(f) && crossings(scals[i], f, c).Count == 2) paths.Add(isoLine(scals[i], f, null, c, seen));
            return paths.Select(p => c).ToList();
        }
    }
}
