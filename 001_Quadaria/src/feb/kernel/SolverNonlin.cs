/*
 * Geometrically nonlinear static analysis that keeps its state as total system displacements (ut),
 * per-element node translations and rotations (st, sq) and per-node rotations (nq). internalForces
 * rebuilds each element's current frame from that state, removes the rigid motion, applies the
 * reference stiffness and turns the forces back. residual sets them against the external loads. A
 * solver (Newton, dynamic relaxation or arc length) drives residual down through apply, and path
 * or ArcLength.path steps the load factor with save/restore for failed tries. init and start must
 * run first, and sup and lcNow must be set for the load case before any residual is formed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace feb.kernel
{
    // The record of one load increment.
    public class SolutionInfo
    {
        /// <summary>
        /// Filled by record: disp_err_rel is the last increment's norm over the total displacement
        /// norm, force_err_rel the residual norm over the external force norm, overall_err the
        /// larger of the two.
        /// </summary>
        public double load_fac, disp_err_rel, force_err_rel, overall_err;
        public int load_step_ind, n_iter;

        public SolutionInfo(double lam, int step) { load_fac = lam; load_step_ind = step; }
    }

    /// <summary>
    /// Kernel: geometrically nonlinear analysis with co-rotated elements: Newton iterations with bisection, arc-length method, dynamic relaxation, form finding.
    /// Each element moves with a frame through its displaced nodes (bars and beams: chord and mean twist; triangles: first
    /// edge and normal) and deforms elastically within it (small strains, reference stiffness). The first nSteps load cases
    /// are added one after the other (load factor 0 to 1 each); each later one is added alone to the state they reached.
    /// </summary>
    public abstract class NonlinDeform : Deform
    {
        /// <summary>
        /// One record per tried increment, failed bisection or arc-length tries included, because a
        /// record is added before solving; analyze clears it.
        /// </summary>
        public List<SolutionInfo> info = new List<SolutionInfo>();
        /// <summary>
        /// nSteps leading load cases are summed; maxIt caps iterations per increment; maxLimitIter
        /// defaults to 0, so path then returns the last converged factor without bisecting; target
        /// is the arc-length iteration goal.
        /// </summary>
        public int nSteps = 1, maxIt = 50, nInc = 1, maxLimitIter, target = 10;
        /// <summary>
        /// tol is compared with overall_err, limitTol with the width of the bisection interval;
        /// alpha is the fraction of that interval taken by each bisection try.
        /// </summary>
        public double tol = 1e-7, limitTol = 1e-3, alpha = 0.5;
        /// <summary>
        /// Reference stiffness of each element in its reference frame E0, built once by start and
        /// reused in every iteration.
        /// </summary>
        protected double[][,] K0;
        protected CooSys[] E0;
        /// <summary>
        /// Keys are the constrained dofs of the current load case; they are left out of residual
        /// and passed to every factorization.
        /// </summary>
        protected Dictionary<int, double> sup;
        protected double[] ut;
        protected Vec3d[][] st;
        protected Quaternion[][] sq;
        protected Quaternion[] nq;
        protected int lcNow;

        /// <summary>
        /// Snapshot for save/restore; apply only assigns new elements into these arrays, so copying
        /// each array one level deep keeps a snapshot apart from later increments.
        /// </summary>
        class Snap { public double[] u; public Vec3d[][] t; public Quaternion[][] q; public Quaternion[] n; }

        protected NonlinDeform(Model m) : base(m) { }

        public List<SolutionInfo> solutionInfo() { return info; }

        static CooSys triFrame(Vec3d p0, Vec3d p1, Vec3d p2) { return new CooSys(p1 - p0, p2 - p0); }
        static Quaternion conj(Quaternion q) { return new Quaternion(q.w, -q.x, -q.y, -q.z); }
        // q v - v, without cancellation for small rotations.
        static Vec3d turn(Quaternion q, Vec3d v) { Vec3d a = new Vec3d(q.x, q.y, q.z), t = a.cross(v) * 2; return t * q.w + a.cross(t); }
        /// <summary>
        /// Mean of the points, used for the reference centroid and the mean node translation of an
        /// element.
        /// </summary>
        static Vec3d avg(Vec3d[] p) { return p.Aggregate(new Vec3d(), (a, b) => a + b) / p.Length; }
        protected static double norm(double[] v) { return Math.Sqrt(Mat.Dot(v, v)); }

        // The rotation taking frame a0 to frame a.
        static Quaternion quat(CooSys a, CooSys a0)
        {
            double[,] r = new double[3, 3];
            // r is built so that r times each axis of a0 gives the same axis of a; the branches
            // convert it to a quaternion, dividing by the largest available term. For identical
            // frames t = 3, s = 4, giving w = 1 and a zero vector part.
            for (int i = 0; i < 3; i++) for (int j = 0; j < 3; j++) for (int k = 0; k < 3; k++) r[i, j] += a.ax[k][i] * a0.ax[k][j];
            double t = r[0, 0] + r[1, 1] + r[2, 2], s;
            if (t > 0) { s = 2 * Math.Sqrt(t + 1); return new Quaternion(s / 4, (r[2, 1] - r[1, 2]) / s, (r[0, 2] - r[2, 0]) / s, (r[1, 0] - r[0, 1]) / s); }
            if (r[0, 0] > r[1, 1] && r[0, 0] > r[2, 2]) { s = 2 * Math.Sqrt(1 + r[0, 0] - r[1, 1] - r[2, 2]); return new Quaternion((r[2, 1] - r[1, 2]) / s, s / 4, (r[0, 1] + r[1, 0]) / s, (r[0, 2] + r[2, 0]) / s); }
            if (r[1, 1] > r[2, 2]) { s = 2 * Math.Sqrt(1 + r[1, 1] - r[0, 0] - r[2, 2]); return new Quaternion((r[0, 2] - r[2, 0]) / s, (r[0, 1] + r[1, 0]) / s, s / 4, (r[1, 2] + r[2, 1]) / s); }
            s = 2 * Math.Sqrt(1 + r[2, 2] - r[0, 0] - r[1, 1]);
            return new Quaternion((r[1, 0] - r[0, 1]) / s, (r[0, 2] + r[2, 0]) / s, (r[1, 2] + r[2, 1]) / s, s / 4);
        }

        // Block diagonal of the transposed rotation q (size n).
        static double[,] blkT(Quaternion q, int n)
        {
            // c[i] is the rotation of unit vector i, so each 3x3 block holds the rotation matrix
            // transposed; n must be a multiple of 3.
            Vec3d[] c = { q.rotatedVector(new Vec3d(1, 0, 0)), q.rotatedVector(new Vec3d(0, 1, 0)), q.rotatedVector(new Vec3d(0, 0, 1)) };
            double[,] t = new double[n, n];
            for (int b = 0; b < n; b += 3) for (int i = 0; i < 3; i++) for (int j = 0; j < 3; j++) t[b + i, b + j] = c[i][j];
            return t;
        }

        static double[] each3(double[] v, Func<Vec3d, Vec3d> f)
        {
            // Applies f to each consecutive triple, so translation and rotation blocks of a
            // 6-per-node vector are turned alike.
            double[] r = new double[v.Length];
            for (int b = 0; b < v.Length; b += 3) { Vec3d w = f(new Vec3d(v[b], v[b + 1], v[b + 2])); r[b] = w.x; r[b + 1] = w.y; r[b + 2] = w.z; }
            return r;
        }

        protected void start()
        {
            // The reference stiffness is assembled once only to mark the active dofs; equations
            // are later assembled afresh per iteration.
            K0 = sys.elems.Select(e => e.K()).ToArray();
            sys.markActive(sys.assemble(k => K0[k], true));
            // Triangles take their reference frame from the node positions, so it matches the
            // frame triFrame builds from the displaced nodes; other elements copy their coordinate
            // system.
            E0 = sys.elems.Select(e => e is TriElement ? triFrame(e.pos(0), e.pos(1), e.pos(2)) : new CooSys(e.cs)).ToArray();
            // Every stored translation starts at zero and every rotation at new Quaternion().
            ut = new double[sys.nEq];
            st = sys.elems.Select(e => e.nodes.Select(n => new Vec3d()).ToArray()).ToArray();
            sq = sys.elems.Select(e => e.nodes.Select(n => new Quaternion()).ToArray()).ToArray();
            nq = model.nodes.Select(n => new Quaternion()).ToArray();
        }

        protected object save() { return new Snap { u = (double[])ut.Clone(), t = st.Select(a => a.ToArray()).ToArray(), q = sq.Select(a => a.ToArray()).ToArray(), n = nq.ToArray() }; }

        protected void restore(object o)
        {
            Snap s = (Snap)o;
            // The arrays are copied again, so one snapshot can be restored several times, as path
            // and analyze do.
            ut = (double[])s.u.Clone(); st = s.t.Select(a => a.ToArray()).ToArray(); sq = s.q.Select(a => a.ToArray()).ToArray(); nq = s.n.ToArray();
        }

        // Adds the increment du (system) to the state: translations summed, rotations composed.
        protected void apply(double[] du)
        {
            for (int i = 0; i < du.Length; i++) ut[i] += du[i];
            for (int k = 0; k < st.Length; k++)
            {
                // Each element's part of du holds 6 entries per node: three translations, then a
                // rotation vector.
                double[] d = sys.elementDisp(k, du);
                for (int i = 0; i < st[k].Length; i++)
                {
                    st[k][i] = st[k][i] + new Vec3d(d[6 * i], d[6 * i + 1], d[6 * i + 2]);
                    // Finite rotations do not add, so the increment's rotation is composed on the
                    // left of the rotation reached so far.
                    sq[k][i] = Quaternion.fromRotVec(new Vec3d(d[6 * i + 3], d[6 * i + 4], d[6 * i + 5])) * sq[k][i];
                }
            }
            // Node rotations are composed the same way from the global rotation entries of each
            // node; external uses them to turn local loads.
            for (int n = 0; n < nq.Length; n++) { double[] g = sys.toGlobal(n, du); nq[n] = Quaternion.fromRotVec(new Vec3d(g[3], g[4], g[5])) * nq[n]; }
        }

        // Internal forces of the state (system); with K the tangent stiffness (rotated elastic plus geometric stiffness of
        // the normal forces) is added to it; es receives the end states of bars and beams in element axes.
        protected double[] internalForces(Dictionary<int, double>[] K, ElementState[] es = null)
        {
            double[] F = new double[sys.nEq];
            for (int k = 0; k < sys.elems.Count; k++)
            {
                Element e = sys.elems[k];
                int nn = e.nNodes();
                // X are reference positions, x the current ones from the element's own node
                // translations.
                Vec3d[] X = e.nodes.Select(n => n.pos).ToArray(), x = X.Select((p, i) => p + st[k][i]).ToArray();
                // Triangles use their displaced corners; springs and zero-length lines follow the
                // first node's rotation of the reference axes; bars and beams take the current
                // chord as first axis and the sum of both ends' rotated second axes, the mean
                // twist.
                CooSys E = e is TriElement ? triFrame(x[0], x[1], x[2])
                    : e is Spring3D || (x[1] - x[0]).length2() == 0 ? new CooSys(sq[k][0].rotatedVector(E0[k].ax[0]), sq[k][0].rotatedVector(E0[k].ax[1]))
                    : new CooSys(x[1] - x[0], sq[k][0].rotatedVector(E0[k].ax[1]) + sq[k][1].rotatedVector(E0[k].ax[1]));
                // qr takes the reference frame to the current one; its conjugate undoes it.
                Quaternion qr = quat(E, E0[k]), qi = conj(qr);
                Vec3d C0 = avg(X), C = avg(st[k]);
                double[] d = new double[6 * nn];
                for (int i = 0; i < nn; i++)
                {
                    Quaternion p = qi * sq[k][i];
                    // Rotating the current position relative to the centroid back and subtracting
                    // the reference one leaves the deformation only; turn gives that difference
                    // directly. Flipping p to w >= 0 makes rotVec take the shorter of the two
                    // equivalent rotations.
                    Vec3d a = turn(qi, X[i] - C0) + qi.rotatedVector(st[k][i] - C), r = (p.w < 0 ? new Quaternion(-p.w, -p.x, -p.y, -p.z) : p).rotVec();
                    for (int j = 0; j < 3; j++) { d[6 * i + j] = a[j]; d[6 * i + 3 + j] = r[j]; }
                }
                // Local forces from the reference stiffness, scaled by the element's factor
                // sys.fac[k], then turned with qr into the current frame and assembled.
                double[] fd = Mat.Mul(K0[k], d).Select(v => v * sys.fac[k]).ToArray();
                sys.addElement(F, k, each3(fd, qr.rotatedVector));
                // Axial force from the second end's force along the reference axis; it is 0 for
                // non-line elements, so they get no geometric stiffness.
                double N = e is ElementStraightLine ? E0[k].ax[0].dot(new Vec3d(fd[6], fd[7], fd[8])) : 0;
                if (K != null)
                {
                    double[,] kt = (double[,])K0[k].Clone();
                    // N is divided by fac because the sum kt is multiplied by fac afterwards.
                    if (N != 0) { double[,] g = e.Kg(new[] { N / sys.fac[k], 0, 0 }); for (int i = 0; i < 6 * nn; i++) for (int j = 0; j < 6 * nn; j++) kt[i, j] += g[i, j]; }
                    sys.addElement(K, k, Mat.Scale(Mat.TtAT(kt, blkT(qr, 6 * nn)), sys.fac[k]));
                }
                if (es != null && e is ElementStraightLine)
                    es[k] = new ElementState(e) { dispNat = each3(d, E0[k].toLocal), fintNat = each3(fd, E0[k].toLocal), nII = new[] { N, 0, 0 } };
            }
            foreach (Tuple<int[], double[], double> s in sys.springs)
            {
                // Each spring is dof indices, coefficients and stiffness; v is stiffness times the
                // weighted sum of total displacements. With one dof, coefficient 1 and stiffness
                // k, the force is k u and the matrix entry k; springs are not turned with the
                // nodes.
                double v = s.Item3 * s.Item1.Select((i, a) => s.Item2[a] * ut[i]).Sum();
                for (int a = 0; a < s.Item1.Length; a++)
                {
                    F[s.Item1[a]] += v * s.Item2[a];
                    if (K != null) for (int b = 0; b < s.Item1.Length; b++) FESystem.add(K, s.Item1[a], s.Item1[b], s.Item3 * s.Item2[a] * s.Item2[b]);
                }
            }
            return F;
        }

        // lam f + f0 in the current state: the local point loads of load case lcNow (times lam) and of the load cases
        // below it that f0 holds turn with their nodes.
        protected double[] external(double[] f, double lam, double[] f0)
        {
            double[] p = f.Select((v, i) => lam * v + f0[i]).ToArray();
            // Count of summed leading load cases below lcNow. With nSteps 2 and four load cases,
            // lcNow 3 gives below 2: local loads of cases 0 and 1 at full value and case 3 times
            // lam are turned.
            int below = Math.Min(lcNow, Math.Max(1, Math.Min(nSteps, model.numLC)));
            if (model.loads_active)
                foreach (Node n in model.nodes)
                    for (int k = 0; k < n.lcs.Count; k++)
                        foreach (LoadPoint l in n.lcs[k].loads)
                            if (l.orient == Load.loadOrientation.local && (k < below || k == lcNow))
                            {
                                double w = k == lcNow ? lam : 1;
                                // turn yields the rotated load less the unrotated one, so only the
                                // change from the node's rotation is added on top of p.
                                Vec3d df = turn(nq[n.ind], new Vec3d(l.L[0], l.L[1], l.L[2])) * w, dm = turn(nq[n.ind], new Vec3d(l.L[3], l.L[4], l.L[5])) * w;
                                double[] g = sys.toNodal(n.ind, new[] { df.x, df.y, df.z, dm.x, dm.y, dm.z });
                                for (int a = 0; a < 6; a++) p[6 * n.ind + a] += g[a];
                            }
            return p;
        }

        // lam f + f0 less the internal forces on the free dofs; rn its norm, fn that of the external forces.
        protected double[] residual(Dictionary<int, double>[] K, double[] f, double lam, double[] f0, out double rn, out double fn)
        {
            double[] F = internalForces(K), R = new double[sys.nEq], P = external(f, lam, f0);
            double fe = 0;
            for (int i = 0; i < sys.nEq; i++)
                if (sys.active[i] && !sup.ContainsKey(i)) { double p = P[i]; R[i] = p - F[i]; fe += p * p; }
            rn = norm(R); fn = Math.Sqrt(fe);
            return R;
        }

        /// <summary>
        /// The residual is cut to the free dofs of the factor, solved in place and spread back to
        /// system size.
        /// </summary>
        protected double[] solveFull(FESystem.Factor F, double[] r) { double[] b = FESystem.free(F, r); F.solve(b); return sys.full(F, b); }

        protected void record(SolutionInfo si, int it, double[] du, double rn, double fn)
        {
            // The 1e-30 floors avoid division by zero when nothing has moved yet or there is no
            // external force.
            si.n_iter = it; si.disp_err_rel = norm(du) / Math.Max(norm(ut), 1e-30); si.force_err_rel = rn / Math.Max(fn, 1e-30);
            si.overall_err = Math.Max(si.disp_err_rel, si.force_err_rel);
        }

        // Newton iterations to equilibrium with lam f + f0.
        protected bool newton(double[] f, double lam, double[] f0, SolutionInfo si)
        {
            // Full Newton: the tangent is reassembled and refactored in each iteration, and
            // convergence is checked after the correction is applied. After maxIt the state stays
            // at the last iterate for the caller to restore.
            for (int it = 1; it <= maxIt; it++)
            {
                Dictionary<int, double>[] K = sys.newMatrix();
                double[] R = residual(K, f, lam, f0, out double rn, out double fn);
                FESystem.Factor F = sys.factor(K, sup.Keys, solver);
                // The counts of kinematic modes and negative eigenvalues come from the latest
                // factorization.
                nKin = F.nKin(); nNeg = F.nNeg();
                double[] du = solveFull(F, R);
                apply(du);
                record(si, it, du, rn, fn);
                if (si.overall_err < tol) return true;
            }
            return false;
        }

        // Equilibrium at load factor lam of f on top of f0 (from the current state).
        protected virtual bool solveAt(double[] f, double lam, double[] f0, SolutionInfo si) { return newton(f, lam, f0, si); }

        // Load factor 0 to 1 of f in nInc increments; an increment without equilibrium starts the search of the limit load
        // factor by bisection (alpha) to limitTol. The load factor reached.
        protected virtual double path(int lc, double[] f, double[] f0)
        {
            // Example with nInc 4: factors 0.25, 0.5, 0.75 are tried; if 0.75 fails the state goes
            // back to 0.5 and 0.625 is tried next, halving the interval with alpha 0.5 until it is
            // within limitTol or maxLimitIter is spent.
            double lam0 = 0;
            object good = save();
            // Each try starts from the current state, the last converged one after a restore.
            Func<double, bool> step = lam => { SolutionInfo si = new SolutionInfo(lam, lc); info.Add(si); return solveAt(f, lam, f0, si); };
            for (int i = 1; i <= Math.Max(1, nInc); i++)
            {
                double lam = (double)i / Math.Max(1, nInc);
                if (step(lam)) { lam0 = lam; good = save(); continue; }
                restore(good);
                double hi = lam;
                for (int j = 0; j < maxLimitIter && hi - lam0 > limitTol; j++)
                {
                    double mid = lam0 + alpha * (hi - lam0);
                    if (step(mid)) { lam0 = mid; good = save(); } else { restore(good); hi = mid; }
                }
                return lam0;
            }
            // Every increment converged, so the full load is reached.
            return 1;
        }

        public override int analyze()
        {
            // A nonzero code from init is passed back unchanged and nothing is solved.
            int r = init();
            if (r != 0) return r;
            start();
            info.Clear();
            compl = new double[model.numLC];
            // Leading summed load cases, clamped to at least 1 and at most the number of load
            // cases.
            int ns = Math.Max(1, Math.Min(nSteps, model.numLC));
            double[] f0 = new double[sys.nEq];
            object basis = null;
            for (int lc = 0; lc < model.numLC; lc++)
            {
                // The state after the summed cases is saved once; each later load case restores
                // it, so none of them sees another's deformation.
                if (lc >= ns) { if (basis == null) basis = save(); else restore(basis); }
                sup = sys.supports(lc);
                lcNow = lc;
                double[] f = sys.loads(lc);
                // sup and lcNow must be set before path, as residual and external read them.
                double lam = path(lc, f, f0);
                storeState(lc, f, lam, f0);
                // A summed case that does not reach factor 1 ends the loop; one that does adds its
                // loads to f0 for the following case. Later cases never enter f0.
                if (lc < ns) { if (lam < 1) break; for (int i = 0; i < f.Length; i++) f0[i] += f[i]; }
            }
            finish();
            model.forces_ready = true;
            return 0;
        }

        // The state as load case lc: node displacements and rotations, reactions, end states, normal forces.
        protected void storeState(int lc, double[] f, double lam, double[] f0)
        {
            ElementState[] es = new ElementState[sys.elems.Count];
            // External forces are taken at the factor reached, so a stopped case is stored at its
            // limit load.
            double[] F = internalForces(null, es), fe = external(f, lam, f0);
            sys.store(lc, ut, fe, F, nq);
            for (int k = 0; k < es.Length; k++)
                if (es[k] != null) { model.states[lc].elemStates[sys.elems[k].ind_].copy(es[k], null); sys.elems[k].nII = (double[])es[k].nII.Clone(); }
            // Product of external forces and total displacements, per load case.
            compl[lc] = Mat.Dot(fe, ut);
        }

        /// <summary>
        /// Does nothing; storeState already writes the end states for each load case.
        /// </summary>
        public override void memberForces() { }
    }

    // Newton-Raphson with load increments and bisection for limit loads.
    public class DeformBisec : NonlinDeform
    {
        public DeformBisec(Model m, int n_load_steps, double equi_tol, int max_equi_iter, int n_load_inc, double limit_tol, int max_limit_iter) : base(m)
        {
            // alpha and target keep their defaults here.
            nSteps = n_load_steps; tol = equi_tol; maxIt = max_equi_iter; nInc = n_load_inc; limitTol = limit_tol; maxLimitIter = max_limit_iter;
        }
    }

    // Dynamic relaxation with kinetic damping (the motion restarts where it works against the out-of-balance forces):
    // fictitious masses are the tangent stiffness (use_cons_tang) or a stable diagonal, over c_rel; alpha_l splits the
    // bisection interval; adapt_step renews the masses in each increment.
    public class DynamicRelax : NonlinDeform
    {
        public bool consTang, adapt;
        public double cRel;
        /// <summary>
        /// F is the factored tangent used with consTang, M the diagonal masses otherwise; ready
        /// marks that one of them is built.
        /// </summary>
        FESystem.Factor F;
        double[] M;
        bool ready;

        public DynamicRelax(Model m, int n_load_steps, int n_load_inc, int max_equi_iter, double equi_tol, int max_limit_iter, double limit_tol,
            bool use_cons_tang, double alpha_l, double c_rel, bool adapt_step) : base(m)
        {
            nSteps = n_load_steps; nInc = n_load_inc; maxIt = max_equi_iter; tol = equi_tol; maxLimitIter = max_limit_iter; limitTol = limit_tol;
            // alpha outside (0, 1) falls back to 0.5, a non-positive c_rel to 1.
            consTang = use_cons_tang; alpha = alpha_l > 0 && alpha_l < 1 ? alpha_l : 0.5; cRel = c_rel > 0 ? c_rel : 1; adapt = adapt_step;
        }

        protected override bool solveAt(double[] f, double lam, double[] f0, SolutionInfo si)
        {
            // Masses are built on the first call only, unless adapt renews them in every call.
            if (!ready || adapt)
            {
                ready = true;
                Dictionary<int, double>[] K = sys.newMatrix();
                internalForces(K);
                // Without consTang each mass is half the absolute row sum of the tangent over
                // cRel: row 4, -1, -1 with cRel 1 gives 3.
                if (consTang) { F = sys.factor(K, sup.Keys, solver); nKin = F.nKin(); nNeg = F.nNeg(); }
                else { M = K.Select(r => 0.5 * r.Values.Sum(Math.Abs) / cRel).ToArray(); }
            }
            // The motion starts at rest in each call.
            double[] v = new double[sys.nEq];
            for (int it = 1; it <= maxIt; it++)
            {
                double[] R = residual(null, f, lam, f0, out double rn, out double fn);
                // Kinetic damping: when the velocity no longer points along the residual it is
                // reset to zero. On the first iteration v is zero, so the reset is trivial there.
                if (Mat.Dot(R, v) <= 0)
                {
                    if (it > 1 && adapt && consTang) { Dictionary<int, double>[] K = sys.newMatrix(); internalForces(K); F = sys.factor(K, sup.Keys, solver); }
                    v = new double[sys.nEq];
                }
                // Acceleration: with consTang the tangent solve of R times cRel, otherwise R over
                // the masses, with zero where a mass is not positive.
                double[] a = consTang ? solveFull(F, R).Select(x => x * cRel).ToArray() : R.Select((x, i) => M[i] > 0 ? x / M[i] : 0).ToArray();
                for (int i = 0; i < v.Length; i++) v[i] += a[i];
                // The whole velocity is applied as the increment, and record measures it as such.
                apply(v);
                record(si, it, v, rn, fn);
                if (si.overall_err < tol) return true;
            }
            return false;
        }
    }

    // Cylindrical arc-length method: increments of constant length of the displacement increment, the first one from the
    // initial load factor, adapted to the target number of iterations and halved where an increment fails.
    public class ArcLength : NonlinDeform
    {
        public int maxLoadInc;
        public double iniFac;

        public ArcLength(Model m, int n_load_steps, double equi_tol, int max_equi_iter, int target_equi_iter, int max_load_inc, double init_loadfac, bool disp_ctrl_flag) : base(m)
        {
            nSteps = n_load_steps; tol = equi_tol; maxIt = max_equi_iter; target = Math.Max(1, target_equi_iter); maxLoadInc = max_load_inc; iniFac = init_loadfac;
        }

        protected override double path(int lc, double[] f, double[] f0)
        {
            // dl < 0 marks an arc length not yet set; prev is the last converged increment, which
            // fixes the direction.
            double lam = 0, dl = -1;
            double[] prev = null;
            for (int inc = 0; inc < maxLoadInc; inc++)
            {
                object s0 = save();
                SolutionInfo si = new SolutionInfo(lam, lc);
                info.Add(si);
                Dictionary<int, double>[] K = sys.newMatrix();
                internalForces(K);
                FESystem.Factor F = sys.factor(K, sup.Keys, solver);
                // Tangent displacement for the full load f at the state reached.
                double[] dt = solveFull(F, f);
                double nt = norm(dt);
                // A zero tangent displacement means f does not act on the free dofs, so plain
                // Newton to factor 1 settles the case.
                if (nt == 0) { si.load_fac = 1; return newton(f, 1, f0, si) ? 1 : lam; }
                // The first arc length makes the first load step equal iniFac: iniFac 0.1 gives
                // dlam 0.1.
                if (dl < 0) dl = iniFac * nt;
                // The step keeps the direction of the previous increment, so the path can pass a
                // limit point where the tangent turns over.
                double sg = prev == null || Mat.Dot(dt, prev) >= 0 ? 1 : -1, dlam = sg * dl / nt;
                // A step that would pass factor 1 is replaced by Newton at exactly 1; if that
                // fails the state goes back and dl is halved.
                if (lam + dlam >= 1)
                {
                    si.load_fac = 1;
                    if (newton(f, 1, f0, si)) return 1;
                    restore(s0); dl /= 2; continue;
                }
                double[] Du = dt.Select(v => v * dlam).ToArray();
                apply(Du);
                bool ok = false;
                for (int it = 1; it <= maxIt && !ok; it++)
                {
                    K = sys.newMatrix();
                    double[] R = residual(K, f, lam + dlam, f0, out double rn, out double fn);
                    F = sys.factor(K, sup.Keys, solver);
                    nKin = F.nKin(); nNeg = F.nNeg();
                    double[] dR = solveFull(F, R);
                    dt = solveFull(F, f);
                    double[] w = Du.Select((v, i) => v + dR[i]).ToArray();
                    // The correction dd solves |w + dd dt|^2 = dl^2, a quadratic in dd; without
                    // real roots -b/(2a), which makes that length closest to dl, is used.
                    double a = Mat.Dot(dt, dt), b = 2 * Mat.Dot(dt, w), c = Mat.Dot(w, w) - dl * dl, disc = b * b - 4 * a * c, dd = -b / (2 * a);
                    if (disc >= 0)
                    {
                        double r1 = (-b + Math.Sqrt(disc)) / (2 * a), r2 = (-b - Math.Sqrt(disc)) / (2 * a);
                        // The root whose increment points more along the predictor is taken, so
                        // the path does not turn back on itself.
                        Func<double, double> ang = t => Du.Select((v, i) => (w[i] + t * dt[i]) * v).Sum();
                        dd = ang(r1) >= ang(r2) ? r1 : r2;
                    }
                    double[] du = dR.Select((v, i) => v + dd * dt[i]).ToArray();
                    apply(du);
                    for (int i = 0; i < du.Length; i++) Du[i] += du[i];
                    dlam += dd;
                    si.load_fac = lam + dlam;
                    record(si, it, du, rn, fn);
                    ok = si.overall_err < tol;
                }
                // A failed increment returns to its start state and retries with half the arc
                // length.
                if (!ok) { restore(s0); dl /= 2; continue; }
                lam += dlam; prev = Du;
                // The next arc length scales by the root of target over iterations used, clamped
                // to 0.5..2: target 10 with 40 iterations halves it, with 3 iterations grows it by
                // about 1.83.
                dl *= Math.Max(0.5, Math.Min(2, Math.Sqrt((double)target / Math.Max(1, si.n_iter))));
            }
            // Reached when maxLoadInc increments end below factor 1; path in NonlinDeform then
            // treats the case as stopped.
            return lam;
        }
    }

    // Large deformation of load case 0 in load increments; the deformed geometry becomes the model's. A target deflection
    // scales the loads until the largest node displacement meets it.
    public class FormFinder : NonlinDeform
    {
        /// <summary>
        /// A negative targetDefl means no target; rot holds the node rotations after findForm.
        /// </summary>
        public double targetDefl = -1, maxDefl;
        public Quaternion[] rot;

        public FormFinder(Model m, int n_increments) : base(m) { nInc = Math.Max(1, n_increments); }

        public double targetDeflection(double t) { targetDefl = t; return t; }
        public double maxTotDeflection() { return maxDefl; }

        /// <summary>
        /// Largest length of a node's global translation, 0 for a model without nodes.
        /// </summary>
        double defl() { return Enumerable.Range(0, model.nodes.Count).Select(n => { double[] g = sys.toGlobal(n, ut); return Math.Sqrt(g[0] * g[0] + g[1] * g[1] + g[2] * g[2]); }).DefaultIfEmpty(0).Max(); }

        public Model findForm()
        {
            if (init() != 0) throw new Exception("There are no active elements in the system.");
            start();
            sup = sys.supports(0);
            double[] f = sys.loads(0), f0 = new double[sys.nEq];
            double lam = 0;
            // A load factor without equilibrium ends the search with an exception naming the
            // factor.
            Action<double> go = l => { if (!newton(f, l, f0, new SolutionInfo(l, 0))) throw new Exception("No equilibrium found at load factor " + l + "."); };
            for (int i = 1; i <= nInc; i++) go(lam = (double)i / nInc);
            // At most 20 rescalings: the factor is multiplied by target over current deflection.
            // Target 0.5 with deflection 0.4 at factor 1 gives 1.25, each time solved from the
            // state reached.
            for (int j = 0; targetDefl >= 0 && j < 20; j++)
            {
                double d = defl();
                if (d == 0 || Math.Abs(d - targetDefl) <= 1e-4 * Math.Max(targetDefl, 1e-9)) break;
                go(lam *= targetDefl / d);
            }
            maxDefl = defl();
            rot = nq.ToArray();
            // The model given in is changed in place: nodes move by their translations, elements
            // update and the state is reinitialised.
            for (int n = 0; n < model.nodes.Count; n++) { double[] g = sys.toGlobal(n, ut); model.nodes[n].pos = model.nodes[n].pos + new Vec3d(g[0], g[1], g[2]); }
            foreach (Element e in model.elements) e.updatePosition();
            model.initState();
            return model;
        }

        // A vector given in the axes of node ind (global where it has none), turned with the node's rotation.
        public Vec3d transformToGlobal(Model m, int ind, double x, double y, double z)
        {
            Vec3d v = new Vec3d(x, y, z);
            if (m.nodes[ind].cs != null) v = m.nodes[ind].cs.toGlobal(v);
            // Without stored rotations, or for an index beyond them, the vector is returned in
            // global axes unturned.
            return rot == null || ind >= rot.Length ? v : rot[ind].rotatedVector(v);
        }
    }
}
