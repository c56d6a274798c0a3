/*
 * Runs first and second order static analyses of a model over its load cases, stores the
 * displacements and member end forces in the model's states, and reads results and strain energies
 * back from them. Deform.analyze calls init to rebuild the states and the equation system,
 * assembles and marks the stiffness, solves every load case in solveAll and ends in finish, which
 * sets the ready flags. DeformThII reruns solveAll with geometric stiffness added and feeds its
 * normal forces back through nii. Response runs analyze only when those flags are cleared, and
 * memberForces only once per analysis. The energy visitors read element displacements or section
 * forces of one state.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace feb.kernel
{
    /// <summary>
    /// Kernel: first and second order analysis of a model per load case, its response (displacements, member forces) and strain energies.
    /// First order analysis: one solution per load case, written into the model's states. Error codes: 31 no active elements.
    /// </summary>
    public class Deform
    {
        public Model model;
        public LinearSystemSolver solver;
        public FESystem sys;
        /// <summary>
        /// loads false makes solveAll solve with zero load vectors; done is cleared by touch and
        /// set by finish.
        /// </summary>
        public bool done, loads = true;
        /// <summary>
        /// nKin and nNeg are maxima over all factorizations of one solve; nequ comes from the last
        /// new factorization.
        /// </summary>
        public int nKin, nNeg, nequ;
        /// <summary>
        /// Per load case the product f·u of load and displacement vectors, filled by solveAll.
        /// </summary>
        public double[] compl = new double[0];

        public Deform(Model m) { LicenseValidation.instance().test(m); model = m; }

        /// <summary>
        /// The clone shares every field, the compl array included, with the original, while copy
        /// takes its own copy of compl.
        /// </summary>
        public Deform clone() { return (Deform)MemberwiseClone(); }

        public void copy(Deform o)
        {
            model = o.model; solver = o.solver; sys = o.sys; done = o.done; loads = o.loads;
            nKin = o.nKin; nNeg = o.nNeg; nequ = o.nequ; compl = (double[])o.compl.Clone();
        }

        public void touch() { done = false; }
        /// <summary>
        /// Load cases outside the last solve give 0.
        /// </summary>
        public double compliance(int lc) { return lc >= 0 && lc < compl.Length ? compl[lc] : 0; }
        public double deadWeight(int lc) { return model.weight(lc); }
        public int stiffness_numequ() { return nequ; }
        public virtual int nKinematicModes() { return nKin; }

        // Fresh states and the equation system.
        protected int init()
        {
            model.initState();
            sys = new FESystem(model);
            // The states are reset before the check, so even on error 31 the old results are gone.
            return sys.elems.Count == 0 ? 31 : 0;
        }

        /// <summary>
        /// forces_ready is cleared so the next updateMemberForces recomputes end forces from the
        /// new displacements.
        /// </summary>
        protected int finish() { done = true; model.disp_ready = true; model.forces_ready = false; return 0; }

        public virtual int analyze()
        {
            int r = init();
            if (r != 0) return r;
            Dictionary<int, double>[] K = sys.assemble(k => sys.elems[k].K(), true);
            sys.markActive(K);
            solveAll(K, null);
            return finish();
        }

        // Solves every load case with K (one factorization per set of supports), stores the states; the displacements.
        protected List<double[]> solveAll(Dictionary<int, double>[] K, Func<int, double> N)
        {
            List<double[]> us = new List<double[]>();
            Dictionary<string, FESystem.Factor> fs = new Dictionary<string, FESystem.Factor>();
            nKin = nNeg = 0;
            compl = new double[model.numLC];
            for (int lc = 0; lc < model.numLC; lc++)
            {
                Dictionary<int, double> c = sys.supports(lc);
                // Keyed by the sorted supported dofs, so load cases with the same supports share
                // one factorization: supports {3,1} and {1,3} both give "1,3".
                string key = string.Join(",", c.Keys.OrderBy(i => i));
                if (!fs.TryGetValue(key, out FESystem.Factor F))
                {
                    fs[key] = F = sys.factor(K, c.Keys, solver);
                    // Kinematic modes add the loose dofs of the system to those found by the
                    // factorization.
                    nKin = Math.Max(nKin, F.nKin() + sys.looseDofs(c.Keys)); nNeg = Math.Max(nNeg, F.nNeg()); nequ = F.perm.Length;
                }
                // N gives each element's normal force to the load assembly; null in first order.
                double[] f = loads ? sys.loads(lc, N) : new double[sys.nEq];
                double[] u = sys.solve(F, K, f, c);
                compl[lc] = Mat.Dot(f, u);
                // Stores displacements, loads and K·u, the internal forces, in state lc.
                sys.store(lc, u, f, FESystem.mul(K, u));
                us.Add(u);
            }
            return us;
        }

        // Normal forces of second order theory used for element e (null: first order).
        protected virtual double[] nii(Element e) { return null; }

        // End forces of the bars and beams in every state.
        public virtual void memberForces()
        {
            for (int lc = 0; lc < model.states.Count; lc++)
                foreach (Element e in model.elements)
                    if (e.active && e is ElementStraightLine && e.ind_ >= 0 && e.ind_ < model.states[lc].elemStates.Count)
                        model.states[lc].elemStates[e.ind_].copy(e.endState(model.states[lc], lc, e.soft_killed ? model.soft_kill_fac : 1, loads, nii(e)), null);
        }
    }

    // Second order theory: the geometric stiffness of the normal forces NII enters the stiffness. With a load case lcNII
    // (-1: the most compressive of all load cases) NII is iterated from its initial values until the displacements change
    // by less than rtol (m); without one the elements' NII are used as they are.
    public class DeformThII : Deform
    {
        /// <summary>
        /// lcNII int.MinValue means one pass without iterating N; the second constructor keeps
        /// maxIter at least 1.
        /// </summary>
        public int lcNII = int.MinValue, maxIter = 1;
        public double rtol = 1e-7, err;
        public bool lt0, conv = true;
        /// <summary>
        /// Normal forces per element, starting in analyze as copies of the elements' own nII.
        /// </summary>
        Dictionary<Element, double[]> N = new Dictionary<Element, double[]>();

        public DeformThII(Model m) : base(m) { }

        public DeformThII(Model m, int lc, double rtol, int maxIter, bool nii_lt0) : base(m) { lcNII = lc; this.rtol = rtol; this.maxIter = Math.Max(1, maxIter); lt0 = nii_lt0; }

        public int nNegEigenvalues() { return nNeg; }
        public bool converged() { return conv; }
        public double equiError() { return err; }

        protected override double[] nii(Element e) { return N.TryGetValue(e, out double[] n) ? n : e.nII; }

        public override int analyze()
        {
            int r = init();
            if (r != 0) return r;
            N = sys.elems.ToDictionary(e => e, e => (double[])e.nII.Clone());
            Dictionary<int, double>[] K0 = sys.assemble(k => sys.elems[k].K(), true);
            sys.markActive(K0);
            List<double[]> prev = null;
            // Without iteration the result counts as converged; with it, conv only turns true when
            // the tolerance is met.
            conv = lcNII == int.MinValue;
            for (int it = 1; it <= maxIter; it++)
            {
                // Geometric stiffness of the current N, then the elastic stiffness K0 is added
                // entry by entry.
                Dictionary<int, double>[] K = sys.assemble(k => sys.elems[k].Kg(N[sys.elems[k]]), false);
                for (int i = 0; i < sys.nEq; i++) foreach (KeyValuePair<int, double> e in K0[i]) FESystem.add(K, i, e.Key, e.Value);
                List<double[]> us = solveAll(K, k => N[sys.elems[k]][0]);
                if (lcNII == int.MinValue) break;
                // Euclidean norm over all load cases of the change in displacements; with prev
                // null it is the norm of the displacements themselves, so convergence is only
                // tested from the second pass.
                err = Math.Sqrt(Enumerable.Range(0, us.Count).Sum(l => us[l].Select((v, i) => v - (prev == null ? 0 : prev[l][i])).Sum(v => v * v)));
                prev = us;
                // The next pass uses normal forces taken from the states solveAll just stored.
                N = sys.elems.ToDictionary(e => e, e => normalForces(e));
                // With rtol 1e-7, a second pass whose displacements change by 3e-8 ends the loop
                // as converged.
                if (it > 1 && err < rtol) { conv = true; break; }
            }
            // Iterated forces replace the elements' nII; every state's element states always get
            // N.
            if (lcNII != int.MinValue) foreach (Element e in sys.elems) e.nII = (double[])N[e].Clone();
            foreach (ModelState s in model.states) foreach (Element e in sys.elems) s.elemState(e.ind_).nII = (double[])N[e].Clone();
            return finish();
        }

        // Normal forces of the states (load case lcNII, or the most compressive one): bars and beams N (tension > 0),
        // surfaces the membrane forces nx, ny, nxy.
        double[] normalForces(Element e)
        {
            double[] best = null;
            for (int lc = 0; lc < model.numLC; lc++)
            {
                // lcNII >= 0 restricts the search to that load case; otherwise all load cases
                // compete.
                if (lcNII >= 0 && lc != lcNII) continue;
                ModelState ms = model.states[lc];
                double[] n;
                // A bar's normal force is fintNat[6] of its end state, computed with the current
                // N.
                if (e is ElementStraightLine) n = new[] { e.endState(ms, lc, 1, loads, N[e]).fintNat[6], 0, 0 };
                else if (e.crosec is Surface3DCroSec c)
                {
                    c.ABD(out double[] A, out double[] B, out _, out _);
                    CroSecStrain s = e.strain(ms, 0);
                    n = new double[3];
                    // Membrane forces n = A·eps + B·kapa from the section's ABD matrices.
                    for (int i = 0; i < 3; i++) for (int j = 0; j < 3; j++) n[i] += A[3 * i + j] * s.eps[j] + B[3 * i + j] * s.kapa[j];
                }
                else n = new double[3];
                // Keeps the most compressive: the smallest N for bars, the smallest nx + ny for
                // surfaces; bar forces -5 and -2 keep -5.
                if (best == null || n[0] + (e is ElementStraightLine ? 0 : n[1]) < best[0] + (e is ElementStraightLine ? 0 : best[1])) best = n;
            }
            best = best ?? new double[3];
            // With lt0 tension is cut to zero: {3, -2, 1} becomes {0, -2, 0}.
            if (lt0) best = best.Select(v => Math.Min(v, 0)).ToArray();
            return best;
        }
    }

    // Reads the results of an analysis, running it first where needed.
    public class Response
    {
        public Deform a;
        public Vec3dProjector proj;

        public Response(Deform a) { this.a = a; }
        public Response(Response o) { copy(o); }

        public Response clone() { return (Response)MemberwiseClone(); }
        public void copy(Response o) { a = o.a; proj = o.proj; }
        public Model model() { return a.model; }
        public void touch() { a.touch(); }

        /// <summary>
        /// Reuses the stored results unless touch or a new analysis cleared the flags.
        /// </summary>
        public int updateNodalDisplacements() { return a.done && a.model.disp_ready ? 0 : a.analyze(); }

        public int updateMemberForces()
        {
            int r = updateNodalDisplacements();
            if (r == 0 && !a.model.forces_ready) { a.memberForces(); a.model.forces_ready = true; }
            return r;
        }

        /// <summary>
        /// With a projector the length is taken of the projected displacement.
        /// </summary>
        double len(Vec3d d) { return (proj == null ? d : proj.project(d)).length(); }

        public double maxNodalDisplacement(int lc)
        {
            if (lc < 0 || lc >= a.model.states.Count) return 0;
            return a.model.states[lc].nodeStates.Select(s => len(s.disp_trans_global())).DefaultIfEmpty(0).Max();
        }

        // Largest displacement at the nodes and the middle of the bars and beams.
        public double maxDisplacement(int lc)
        {
            double r = maxNodalDisplacement(lc);
            if (lc < 0 || lc >= a.model.states.Count) return r;
            foreach (Element e in a.model.elements)
                if (e.active && e is ElementStraightLine && !(e is Spring3D)) r = Math.Max(r, len(e.dispAt(a.model.states[lc], 0.5 * e.size())));
            return r;
        }

        /// <summary>
        /// Maximum over all states; 0 without states.
        /// </summary>
        public double maxNodalDisplacement() { return Enumerable.Range(0, a.model.states.Count).Select(maxNodalDisplacement).DefaultIfEmpty(0).Max(); }
        public double maxDisplacement() { return Enumerable.Range(0, a.model.states.Count).Select(maxDisplacement).DefaultIfEmpty(0).Max(); }
        public double deadWeight(int lc) { return a.deadWeight(lc); }
    }

    // Strain energy of the elements in a state: axial (membrane) and bending part per element index.
    public class EnergyVisitor
    {
        public Model m;
        public ModelState ms;
        public int lc;
        public double[] ax = new double[0], be = new double[0];

        public EnergyVisitor(Model m, ModelState ms, int lc) { this.m = m; this.ms = ms; this.lc = lc; }

        public void visit(Model mod)
        {
            // Arrays follow the element list of mod; inactive elements keep 0.
            ax = new double[mod.elements.Count]; be = new double[mod.elements.Count];
            for (int i = 0; i < mod.elements.Count; i++)
            {
                Element e = mod.elements[i];
                if (!e.active) continue;
                energy(e, out ax[i], out be[i]);
                double f = e.soft_killed ? mod.soft_kill_fac : 1;
                ax[i] *= f; be[i] *= f;
            }
        }

        protected virtual void energy(Element e, out double a, out double b)
        {
            a = b = 0;
            if (e is ElementStraightLine l)
            {
                double[] d = l.localDisp(ms);
                double[,] k = l.Kjoint(out _, out _);
                // Axial part from the local axial dofs 0 and 6; the rest of 0.5·d·K·d is booked as
                // bending.
                a = 0.5 * (k[0, 0] * d[0] * d[0] + 2 * k[0, 6] * d[0] * d[6] + k[6, 6] * d[6] * d[6]);
                b = 0.5 * Mat.Dot(d, Mat.Mul(k, d)) - a;
            }
            else if (e is TriElement t && e.crosec is Surface3DCroSec c)
            {
                c.ABD(out double[] A, out _, out double[] D, out _);
                foreach (double[] g in TriShell3D.gp)
                {
                    CroSecStrain s = t.strain(ms, g[0], g[1]);
                    for (int i = 0; i < 3; i++)
                        for (int j = 0; j < 3; j++) { a += e.size() / 6 * s.eps[i] * A[3 * i + j] * s.eps[j]; b += e.size() / 6 * s.kapa[i] * D[3 * i + j] * s.kapa[j]; }
                }
                // Membranes have no bending part.
                if (e is TriMembrane3D) b = 0;
            }
        }

        /// <summary>
        /// Indexes outside the arrays, also before visit, give 0.
        /// </summary>
        public double axialEnergy(int i) { return i >= 0 && i < ax.Length ? ax[i] : 0; }
        public double bendingEnergy(int i) { return i >= 0 && i < be.Length ? be[i] : 0; }
        public double elasticEnergy() { return ax.Sum() + be.Sum(); }
    }

    // Strain energy of bars and beams by Simpson's rule over 2n intervals of their section forces (span loads included).
    public class EnergyNumericIntegrationVisitor : EnergyVisitor
    {
        public int n;

        /// <summary>
        /// n is at least 1, so there are at least two Simpson intervals.
        /// </summary>
        public EnergyNumericIntegrationVisitor(Model m, int n, ModelState ms, int lc) : base(m, ms, lc) { this.n = Math.Max(1, n); }

        protected override void energy(Element e, out double a, out double b)
        {
            Truss3DCroSec c = e.crosec as Truss3DCroSec;
            // Other elements or sections use the stiffness-based energy of the base class.
            if (!(e is Beam3D || e is Truss3D) || c == null) { base.energy(e, out a, out b); return; }
            ElementState s = e.ind_ >= 0 && e.ind_ < ms.elemStates.Count ? ms.elemStates[e.ind_] : null;
            // Without a stored state or with all natural displacements zero, the end state is
            // computed with span loads.
            if (s == null || s.dispNat.All(v => v == 0)) s = e.endState(ms, lc, 1, true, null);
            Beam3DCroSecYZSymm bc = c as Beam3DCroSecYZSymm;
            double E = c.material.E(0), G = c.material.Gip(0), L = e.size(), h = L / (2 * n);
            a = b = 0;
            for (int i = 0; i <= 2 * n; i++)
            {
                // Simpson weights 1, 4, 2, …, 4, 1 times h/3: n = 1, L = 2 gives h = 1 and weights
                // 1/3, 4/3, 1/3 at x = 0, 1, 2.
                double x = i * h, w = (i == 0 || i == 2 * n ? 1 : i % 2 == 1 ? 4 : 2) * h / 3;
                double[] f = new PointState(x, e, s, false).f, sp = e.spanForces(lc, x);
                // Span load forces are added to the section forces from the end state.
                for (int k = 0; k < 6; k++) f[k] += sp[k];
                a += w * f[0] * f[0] / (2 * E * c.A);
                // Torsion with G·Ipp, bending about y and z with E·Iyy and E·Izz, only for
                // Beam3DCroSecYZSymm sections.
                if (bc != null) b += w * (f[3] * f[3] / (2 * G * bc.Ipp) + f[4] * f[4] / (2 * E * bc.Iyy) + f[5] * f[5] / (2 * E * bc.Izz));
            }
        }
    }
}
