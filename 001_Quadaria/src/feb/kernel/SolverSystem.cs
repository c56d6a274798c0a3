using System;
using System.Collections.Generic;
using System.Linq;

namespace feb.kernel
{
    /// <summary>
    /// Kernel: the equation system of a model: dof numbering, assembly, loads, supports and the direct solution.
    /// Dofs: 6 per node in the nodal axes (global where a node has none), plus the released dofs of joints on surface
    /// elements. An element (global matrices, 6 per node) meets them through slots: its dofs at a node are t * u[eq].
    /// </summary>
    public class FESystem
    {
        public class Slot { public int[] eq; public double[,] t; }

        // The free dofs in solution order and their factorization.
        public class Factor
        {
            public int[] perm, pos;
            public LinearSystemSolver ls;

            public void solve(double[] b) { if (ls is IterativeSolver_RCIISS it) it.solve(b); else ls.solve(b); }
            public int nNeg() { return ls is IterativeSolver_RCIISS it ? it.nNegEigenvalues() : ls.nNegEigenvalues(); }
            public int nKin() { return ls is IterativeSolver_RCIISS it ? it.nKinematicModes() : ls.nKinematicModes(); }
        }

        public Model m;
        public List<Element> elems;
        public double[] fac;
        public Slot[][] slots;
        public double[][,] nodeT;
        public int nEq;
        public bool[] active;
        public List<Tuple<int[], double[], double>> springs = new List<Tuple<int[], double[], double>>();

        public FESystem(Model m)
        {
            this.m = m;
            int nn = m.nodes.Count;
            nEq = 6 * nn;
            nodeT = m.nodes.Select(n => n.cs == null ? null : blk(n.cs.ax)).ToArray();
            elems = m.elements.Where(e => e.active).ToList();
            fac = elems.Select(e => e.soft_killed ? m.soft_kill_fac : 1).ToArray();
            Dictionary<Tuple<Joint, Node>, Slot> js = new Dictionary<Tuple<Joint, Node>, Slot>();
            slots = new Slot[elems.Count][];
            for (int k = 0; k < elems.Count; k++)
            {
                Element e = elems[k];
                slots[k] = new Slot[e.nNodes()];
                for (int i = 0; i < e.nNodes(); i++)
                {
                    Node n = e.node(i);
                    Slot s = new Slot { eq = Enumerable.Range(6 * n.ind, 6).ToArray(), t = nodeT[n.ind] };
                    Joint j = e is ElementStraightLine ? null : e.joints.FirstOrDefault(x => x.nodeInd(e) == i && x.dofs().Any(d => d.dof_ind < 6));
                    if (j != null)
                    {
                        Tuple<Joint, Node> key = Tuple.Create(j, n);
                        if (!js.TryGetValue(key, out Slot s1)) js[key] = s1 = jointSlot(j, e, s);
                        s = s1;
                    }
                    slots[k][i] = s;
                }
            }
        }

        // 6x6 block diagonal of the axes as columns (local -> global).
        static double[,] blk(Vec3d[] ax)
        {
            double[,] t = new double[6, 6];
            for (int b = 0; b < 6; b += 3) for (int i = 0; i < 3; i++) for (int k = 0; k < 3; k++) t[b + i, b + k] = ax[k][i];
            return t;
        }

        static double[,] tr(double[,] a)
        {
            double[,] r = new double[a.GetLength(1), a.GetLength(0)];
            for (int i = 0; i < a.GetLength(0); i++) for (int j = 0; j < a.GetLength(1); j++) r[j, i] = a[i, j];
            return r;
        }

        // A joint on a surface element: its released dofs (joint axes: x along the line, y towards the element) get own
        // equations, tied to the node by springs c times the joint's effective length; the others follow the node.
        Slot jointSlot(Joint j, Element e, Slot s)
        {
            Vec3d x = j.dir();
            Vec3d[] ax = { new Vec3d(1, 0, 0), new Vec3d(0, 1, 0), new Vec3d(0, 0, 1) };
            if (x.length2() > 0)
            {
                x = x.normalized();
                Vec3d y = e.centerPoint() - e.node(j.nodeInd(e)).pos;
                y = y - x * x.dot(y);
                y = y.length2() > 0 ? y.normalized() : Element.lineCooSys(x, 0).ax[1];
                ax = new[] { x, y, x.cross(y) };
            }
            double[,] R = blk(ax), RtT = s.t == null ? tr(R) : Mat.Mul(tr(R), s.t);
            List<JointDOF> rel = j.dofs().Where(d => d.dof_ind < 6).GroupBy(d => d.dof_ind).Select(g => g.First()).ToList();
            int r = rel.Count;
            Slot js = new Slot { eq = s.eq.Concat(Enumerable.Range(nEq, r)).ToArray(), t = new double[6, 6 + r] };
            for (int a = 0; a < 6; a++)
            {
                for (int b = 0; b < 6; b++)
                    for (int k = 0; k < 6; k++) if (!rel.Any(d => d.dof_ind == k)) js.t[a, b] += R[a, k] * RtT[k, b];
                for (int k = 0; k < r; k++) js.t[a, 6 + k] = R[a, rel[k].dof_ind];
            }
            for (int k = 0; k < r; k++)
            {
                double[] g = new double[6 + r];
                for (int b = 0; b < 6; b++) g[b] = -RtT[rel[k].dof_ind, b];
                g[6 + k] = 1;
                springs.Add(Tuple.Create(js.eq, g, rel[k].c * j.length_eff()));
            }
            nEq += r;
            return js;
        }

        public Dictionary<int, double>[] newMatrix() { return Enumerable.Range(0, nEq).Select(i => new Dictionary<int, double>()).ToArray(); }

        public static void add(Dictionary<int, double>[] K, int i, int j, double v) { K[i].TryGetValue(j, out double o); K[i][j] = o + v; }

        // Element k's equations and the transformation of its dofs (null: identity).
        void map(int k, out int[] eq, out double[,] T)
        {
            Slot[] s = slots[k];
            eq = s.SelectMany(x => x.eq).ToArray();
            T = null;
            if (s.All(x => x.t == null)) return;
            T = new double[6 * s.Length, eq.Length];
            for (int i = 0, c = 0; i < s.Length; c += s[i].eq.Length, i++)
                for (int a = 0; a < 6; a++)
                    for (int b = 0; b < s[i].eq.Length; b++) T[6 * i + a, c + b] = s[i].t == null ? (a == b ? 1 : 0) : s[i].t[a, b];
        }

        public void addElement(Dictionary<int, double>[] K, int k, double[,] ke)
        {
            map(k, out int[] eq, out double[,] T);
            if (T != null) ke = Mat.TtAT(ke, T);
            for (int a = 0; a < eq.Length; a++) for (int b = 0; b < eq.Length; b++) if (ke[a, b] != 0) add(K, eq[a], eq[b], ke[a, b]);
        }

        public void addElement(double[] f, int k, double[] fe)
        {
            map(k, out int[] eq, out double[,] T);
            for (int a = 0; a < eq.Length; a++)
            {
                double v = 0;
                if (T == null) v = fe[a]; else for (int i = 0; i < fe.Length; i++) v += T[i, a] * fe[i];
                f[eq[a]] += v;
            }
        }

        // The element-side displacements (6 per node, global) of element k for the system vector u.
        public double[] elementDisp(int k, double[] u)
        {
            map(k, out int[] eq, out double[,] T);
            double[] ue = eq.Select(i => u[i]).ToArray();
            return T == null ? ue : Mat.Mul(T, ue);
        }

        // The sum of the element matrices ke(k) (null: none) times their factor, and of the joint springs.
        public Dictionary<int, double>[] assemble(Func<int, double[,]> ke, bool withSprings)
        {
            Dictionary<int, double>[] K = newMatrix();
            for (int k = 0; k < elems.Count; k++)
            {
                double[,] x = ke(k);
                if (x != null) addElement(K, k, fac[k] == 1 ? x : Mat.Scale(x, fac[k]));
            }
            if (withSprings)
                foreach (Tuple<int[], double[], double> s in springs)
                    for (int a = 0; a < s.Item1.Length; a++) for (int b = 0; b < s.Item1.Length; b++) add(K, s.Item1[a], s.Item1[b], s.Item3 * s.Item2[a] * s.Item2[b]);
            return K;
        }

        // Dofs with stiffness: the others (e.g. rotations at bar-only nodes) stay out of the solution.
        public void markActive(Dictionary<int, double>[] K)
        {
            double[] mx = new double[3];
            Func<int, int> cls = i => i >= 6 * m.nodes.Count ? 2 : i % 6 / 3;
            for (int i = 0; i < nEq; i++) { K[i].TryGetValue(i, out double d); mx[cls(i)] = Math.Max(mx[cls(i)], Math.Abs(d)); }
            active = new bool[nEq];
            for (int i = 0; i < nEq; i++) { K[i].TryGetValue(i, out double d); active[i] = Math.Abs(d) > 1e-12 * mx[cls(i)]; }
        }

        // Translations of element nodes without stiffness and support: kinematic modes outside the solution.
        public int looseDofs(ICollection<int> fixedEqs)
        {
            HashSet<int> used = new HashSet<int>(elems.SelectMany(e => e.nodes).Select(n => n.ind));
            return used.Sum(n => Enumerable.Range(6 * n, 3).Count(i => !active[i] && !fixedEqs.Contains(i)));
        }

        public double[] toNodal(int n, double[] g) { return nodeT[n] == null ? g : Mat.Mul(tr(nodeT[n]), g); }

        // Global 6-vector of node n from the system vector u.
        public double[] toGlobal(int n, double[] u)
        {
            double[] r = new double[6];
            Array.Copy(u, 6 * n, r, 0, 6);
            return nodeT[n] == null ? r : Mat.Mul(nodeT[n], r);
        }

        // External forces of load case lc: node loads and the equivalent loads of the elements (N: normal forces of second
        // order theory per element, for imperfections).
        public double[] loads(int lc, Func<int, double> N = null)
        {
            double[] f = new double[nEq];
            if (!m.loads_active) return f;
            foreach (Node n in m.nodes)
                if (lc < n.lcs.Count && n.lcs[lc].size() > 0)
                {
                    double[] p = toNodal(n.ind, n.lcs[lc].load_global());
                    for (int a = 0; a < 6; a++) f[6 * n.ind + a] += p[a];
                }
            for (int k = 0; k < elems.Count; k++)
            {
                double[] fe = elems[k].loadGlobal(lc, N == null ? 0 : N(k));
                if (fe.Any(v => v != 0)) addElement(f, k, fac[k] == 1 ? fe : fe.Select(v => v * fac[k]).ToArray());
            }
            return f;
        }

        // Supported dofs of load case lc with their prescribed values.
        public Dictionary<int, double> supports(int lc)
        {
            Dictionary<int, double> c = new Dictionary<int, double>();
            foreach (BoundaryCondition b in m.bcs) if (b.active && b.appliesTo(lc) && b.dof < 6) c[6 * b.node_ind + b.dof] = b.val;
            return c;
        }

        // Factorizes the rows of the free dofs (active, not supported), ordered by reverse Cuthill-McKee.
        public Factor factor(Dictionary<int, double>[] K, ICollection<int> fixedEqs, LinearSystemSolver proto)
        {
            bool[] free = (bool[])active.Clone();
            foreach (int i in fixedEqs) free[i] = false;
            Factor F = new Factor { perm = rcm(K, free), pos = Enumerable.Repeat(-1, nEq).ToArray() };
            int n = F.perm.Length;
            for (int r = 0; r < n; r++) F.pos[F.perm[r]] = r;
            MatSymCSR A = new MatSymCSR { n = n, ia = new int[n + 1] };
            List<int> ja = new List<int>();
            List<double> a = new List<double>();
            for (int r = 0; r < n; r++)
            {
                foreach (KeyValuePair<int, double> e in K[F.perm[r]].Where(e => F.pos[e.Key] >= r).OrderBy(e => F.pos[e.Key])) { ja.Add(F.pos[e.Key]); a.Add(e.Value); }
                A.ia[r + 1] = ja.Count;
            }
            A.ja = ja.ToArray(); A.a = a.ToArray();
            F.ls = proto == null ? new LinearSystemSolver() : proto.clone();
            if (F.ls is IterativeSolver_RCIISS it) it.init(A); else F.ls.init(A);
            return F;
        }

        static int[] rcm(Dictionary<int, double>[] K, bool[] free)
        {
            int n = K.Length;
            int[] deg = new int[n];
            for (int i = 0; i < n; i++) if (free[i]) deg[i] = K[i].Keys.Count(j => free[j]);
            bool[] seen = new bool[n];
            List<int> order = new List<int>();
            Func<int, bool[], List<int>> bfs = (s, mark) =>
            {
                List<int> q = new List<int> { s };
                mark[s] = true;
                for (int h = 0; h < q.Count; h++)
                    foreach (int j in K[q[h]].Keys.Where(j => free[j] && !mark[j]).OrderBy(j => deg[j]).ToList()) { mark[j] = true; q.Add(j); }
                return q;
            };
            foreach (int s0 in Enumerable.Range(0, n).Where(i => free[i]).OrderBy(i => deg[i]).ToList())
            {
                if (seen[s0]) continue;
                List<int> probe = bfs(s0, (bool[])seen.Clone());
                order.AddRange(bfs(probe[probe.Count - 1], seen));
            }
            order.Reverse();
            return order.ToArray();
        }

        public static double[] mul(Dictionary<int, double>[] K, double[] u)
        {
            double[] r = new double[K.Length];
            for (int i = 0; i < K.Length; i++) foreach (KeyValuePair<int, double> e in K[i]) r[i] += e.Value * u[e.Key];
            return r;
        }

        // The free part of a system vector in solution order, and back.
        public static double[] free(Factor F, double[] v) { return F.perm.Select(i => v[i]).ToArray(); }

        public double[] full(Factor F, double[] b)
        {
            double[] u = new double[nEq];
            for (int r = 0; r < b.Length; r++) u[F.perm[r]] = b[r];
            return u;
        }

        // Displacements for the forces f and the supports c (prescribed values) with the factor of K.
        public double[] solve(Factor F, Dictionary<int, double>[] K, double[] f, Dictionary<int, double> c)
        {
            double[] b = free(F, f);
            foreach (KeyValuePair<int, double> s in c)
                if (s.Value != 0) foreach (KeyValuePair<int, double> e in K[s.Key]) if (F.pos[e.Key] >= 0) b[F.pos[e.Key]] -= e.Value * s.Value;
            F.solve(b);
            double[] u = full(F, b);
            foreach (KeyValuePair<int, double> s in c) u[s.Key] = s.Value;
            return u;
        }

        // Node displacements, internal and external node forces (global) and the support reactions of load case lc, the
        // internal forces being fi (K u if null).
        public void store(int lc, double[] u, double[] f, double[] fi, Quaternion[] rot = null)
        {
            ModelState ms = m.states[lc];
            for (int n = 0; n < m.nodes.Count; n++)
            {
                NodeState s = ms.nodeStates[n];
                s.disp = toGlobal(n, u); s.fint = toGlobal(n, fi); s.fext = toGlobal(n, f);
                if (rot != null) { Vec3d r = rot[n].rotVec(); s.disp[3] = r.x; s.disp[4] = r.y; s.disp[5] = r.z; }
            }
            foreach (BoundaryCondition b in m.bcs) if (b.active && b.appliesTo(lc) && b.dof < 6) b.reaction(lc, fi[6 * b.node_ind + b.dof] - f[6 * b.node_ind + b.dof]);
        }

        // Lumped masses per dof: the elements' weight times the force to mass factor shared by their nodes, and the point masses.
        public double[] lumpedMass()
        {
            double[] M = new double[nEq];
            for (int k = 0; k < elems.Count; k++)
            {
                Element e = elems[k];
                double w = e.weight() * m.f2m * fac[k] / e.nNodes();
                foreach (Node n in e.nodes) for (int a = 0; a < 3; a++) M[6 * n.ind + a] += w;
            }
            foreach (Node n in m.nodes) for (int a = 0; a < 3; a++) M[6 * n.ind + a] += n.mass;
            return M;
        }
    }
}
