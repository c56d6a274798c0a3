using System;
using System.Collections.Generic;

namespace feb.kernel
{
    /// <summary>
    /// Kernel KD-trees of points: merging of near points (order), snapping, nearest queries.
    /// NKDTree: order() merges each point into the nearest earlier kept point closer than the limit
    /// distance; the kept points, by insertion index, are the output points.
    /// </summary>
    public class NKDTree
    {
        protected List<Vec3d> pts;
        protected int[] outInd;                       // insertion index -> output index of its kept point
        protected List<int> kept = new List<int>();   // output index -> insertion index
        protected double limit = -1;
        int[] tree;                                   // insertion indexes in kd order (median split)

        public NKDTree(int n) { pts = new List<Vec3d>(Math.Max(n, 0)); }

        public void insert(double x, double y, double z) { pts.Add(new Vec3d(x, y, z)); tree = null; }

        public int numberOfPoints() { return pts.Count; }

        public double limitDist() { return limit; }

        public Vec3d point(int i) { return pts[i]; }

        // Points with index below nFixed are not merged when mergeable() says so (nFixed < 0: none is merged).
        protected virtual bool mergeable(int i, int nFixed) { return nFixed >= 0; }

        public List<int> order(double limitDist, int nFixed)
        {
            limit = limitDist;
            outInd = new int[pts.Count];
            kept.Clear();
            for (int i = 0; i < pts.Count; i++)
            {
                int best = -1;
                if (mergeable(i, nFixed) && limit >= 0)
                    best = nearestWhere(pts[i], limit, j => j < i && kept.Count > 0 && kept[outInd[j]] == j);
                if (best < 0) { outInd[i] = kept.Count; kept.Add(i); }
                else outInd[i] = outInd[best];
            }
            return new List<int>(kept);
        }

        protected void ensure()
        {
            if (outInd == null || outInd.Length != pts.Count) order(-1, -1);
            if (tree != null) return;
            c = new double[3 * pts.Count];
            for (int i = 0; i < pts.Count; i++) { c[3 * i] = pts[i].x; c[3 * i + 1] = pts[i].y; c[3 * i + 2] = pts[i].z; }
            tree = new int[pts.Count];
            for (int i = 0; i < tree.Length; i++) tree[i] = i;
            build(0, tree.Length, 0);
        }

        // Median split: tree[mid] has the median coordinate ax of tree[lo..hi).
        void build(int lo, int hi, int ax)
        {
            if (hi - lo < 2) return;
            int mid = (lo + hi) / 2, l = lo, h = hi - 1;
            while (l < h)
            {
                double pv = c[3 * tree[(l + h) / 2] + ax];
                int i = l, j = h;
                while (i <= j)
                {
                    while (c[3 * tree[i] + ax] < pv) i++;
                    while (c[3 * tree[j] + ax] > pv) j--;
                    if (i <= j) { int t = tree[i]; tree[i] = tree[j]; tree[j] = t; i++; j--; }
                }
                if (mid <= j) h = j; else if (mid >= i) l = i; else break;
            }
            build(lo, mid, (ax + 1) % 3);
            build(mid + 1, hi, (ax + 1) % 3);
        }

        double[] c;   // coordinates of the points, 3 per point

        // Visits the points within sqrt(r2) of q; f gets (point, squared distance) and returns the bound to go on with.
        void visit(int lo, int hi, int ax, double[] q, ref double r2, Func<int, double, double> f)
        {
            while (hi > lo)
            {
                int mid = (lo + hi) / 2, p = tree[mid], n = (ax + 1) % 3;
                double dx = q[0] - c[3 * p], dy = q[1] - c[3 * p + 1], dz = q[2] - c[3 * p + 2], d2 = dx * dx + dy * dy + dz * dz;
                if (d2 <= r2) r2 = f(p, d2);
                double d = q[ax] - c[3 * p + ax];
                if (d < 0) { visit(lo, mid, n, q, ref r2, f); if (d * d > r2) return; lo = mid + 1; }
                else { visit(mid + 1, hi, n, q, ref r2, f); if (d * d > r2) return; hi = mid; }
                ax = n;
            }
        }

        // Insertion indexes of the points within r of q that pass the filter, nearest first (ties by index).
        protected List<int> within(Vec3d q, double r, Predicate<int> ok)
        {
            ensure();
            List<KeyValuePair<double, int>> l = new List<KeyValuePair<double, int>>();
            double r2 = r * r;
            visit(0, tree.Length, 0, new[] { q.x, q.y, q.z }, ref r2, (p, d2) => { if (ok(p)) l.Add(new KeyValuePair<double, int>(d2, p)); return r2; });
            l.Sort((a, b) => a.Key != b.Key ? a.Key.CompareTo(b.Key) : a.Value.CompareTo(b.Value));
            return l.ConvertAll(x => x.Value);
        }

        // The nearest point within r of q that passes the filter (ties: lowest index), -1 if none.
        protected int nearestWhere(Vec3d q, double r, Predicate<int> ok)
        {
            ensure();
            int best = -1;
            double b2 = r >= double.MaxValue ? double.MaxValue : r * r;
            visit(0, tree.Length, 0, new[] { q.x, q.y, q.z }, ref b2, (p, d2) =>
            {
                if (ok(p) && (d2 < b2 || best < 0 || p < best)) { best = p; b2 = d2; }
                return b2;
            });
            return best;
        }

        protected bool isKept(int i) { return kept[outInd[i]] == i; }

        public int isNear(double x, double y, double z, double limitDist) { return limitDist < 0 ? -1 : nearestWhere(new Vec3d(x, y, z), limitDist, p => true); }

        public int snapIndex(int i) { ensure(); return outInd[i]; }

        public int snapIndex_isNear(double x, double y, double z, double limitDist)
        {
            int p = limitDist < 0 ? -1 : nearestWhere(new Vec3d(x, y, z), limitDist, isKept);
            return p < 0 ? -1 : outInd[p];
        }

        public int snapIndex_nearest(double x, double y, double z)
        {
            int p = nearestWhere(new Vec3d(x, y, z), double.MaxValue, isKept);
            return p < 0 ? -1 : outInd[p];
        }

        public List<int> nearest(double x, double y, double z, double limitDist) { return limitDist < 0 ? new List<int>() : within(new Vec3d(x, y, z), limitDist, p => true); }

        public List<int> nNearest(double x, double y, double z, int n)
        {
            ensure();
            List<KeyValuePair<double, int>> l = new List<KeyValuePair<double, int>>();
            Comparison<KeyValuePair<double, int>> c = (a, b) => a.Key != b.Key ? a.Key.CompareTo(b.Key) : a.Value.CompareTo(b.Value);
            double r2 = n > 0 ? double.MaxValue : -1;
            visit(0, tree.Length, 0, new[] { x, y, z }, ref r2, (p, d2) =>
            {
                l.Add(new KeyValuePair<double, int>(d2, p));
                l.Sort(c);
                if (l.Count > n) l.RemoveAt(n);
                return l.Count < n ? double.MaxValue : l[n - 1].Key;
            });
            return l.ConvertAll(v => v.Value);
        }
    }

    // A KD-tree whose first nFixed points stay apart even when they coincide; snapping picks among
    // coincident kept points the one with the fewest connections so far.
    public class NKDTreeDupli : NKDTree
    {
        int[] conn = new int[0];

        public NKDTreeDupli(int n) : base(n) { }

        protected override bool mergeable(int i, int nFixed) { return nFixed >= 0 && i >= nFixed; }

        public void initConnectionCount() { ensure(); conn = new int[kept.Count]; }

        // The kept point nearest to q within limitDist, or among those as near as it (up to the
        // merge limit) the least connected one; its connection count grows by one. -1 if none.
        public int snapIndex_minConnect(double x, double y, double z, double limitDist)
        {
            Vec3d q = new Vec3d(x, y, z);
            int p = limitDist < 0 ? -1 : nearestWhere(q, limitDist, isKept);
            if (p < 0) return -1;
            if (conn.Length != kept.Count) initConnectionCount();
            double r = Math.Min(limitDist, Vec3d.dist(q, pts[p]) + Math.Max(limit, 0));
            int best = outInd[p];
            foreach (int c in within(q, r, isKept))
                if (conn[outInd[c]] < conn[best] || (conn[outInd[c]] == conn[best] && outInd[c] < best)) best = outInd[c];
            conn[best]++;
            return best;
        }
    }
}
