using System;
using System.Collections.Generic;
using System.Linq;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Factorization;

namespace feb.kernel
{
    /// <summary>
    /// Kernel: eigen modes of the stiffness, buckling modes and natural vibrations by subspace iteration.
    /// Eigenpairs of K x = nu M x on the free dofs, K being given by its factor: the q wanted ones are those with the smallest
    /// |nu| of the given sign (> 0 positive, &lt; 0 negative, 0 both), iterated until they change by less than eps (relative).
    /// </summary>
    public static class SubspaceIteration
    {
        public static void solve(FESystem.Factor F, Func<double[], double[]> M, int q, int maxIter, double eps, int sign, out List<double> nu, out List<double[]> X)
        {
            int n = F.perm.Length, p = Math.Min(n, Math.Max(2 * q, q + 8));
            Random rnd = new Random(17);
            double[][] x = Enumerable.Range(0, p).Select(j => Enumerable.Range(0, n).Select(i => j == 0 ? 1 : rnd.NextDouble() - 0.5).ToArray()).ToArray();
            nu = new List<double>(); X = new List<double[]>();
            List<double> old = null;
            for (int it = 0; it < Math.Max(1, maxIter); it++)
            {
                double[][] z = x.Select(M).ToArray(), y = z.Select(v => { double[] w = (double[])v.Clone(); F.solve(w); return w; }).ToArray(), my = y.Select(M).ToArray();
                Matrix<double> Kr = Matrix<double>.Build.Dense(p, p, (i, j) => 0.5 * (Mat.Dot(y[i], z[j]) + Mat.Dot(y[j], z[i])));
                Matrix<double> Mr = Matrix<double>.Build.Dense(p, p, (i, j) => 0.5 * (Mat.Dot(y[i], my[j]) + Mat.Dot(y[j], my[i])));
                var ek = Kr.Evd(Symmetricity.Symmetric);
                double emax = ek.EigenValues.Select(c => c.Real).Max();
                List<int> keep = Enumerable.Range(0, p).Where(i => ek.EigenValues[i].Real > 1e-12 * emax).ToList();
                Matrix<double> B = Matrix<double>.Build.Dense(p, keep.Count, (i, j) => ek.EigenVectors[i, keep[j]] / Math.Sqrt(ek.EigenValues[keep[j]].Real));
                var ec = (B.Transpose() * Mr * B).Evd(Symmetricity.Symmetric);
                List<int> ord = Enumerable.Range(0, keep.Count).Where(i => sign == 0 || Math.Sign(ec.EigenValues[i].Real) == Math.Sign(sign))
                    .Where(i => ec.EigenValues[i].Real != 0).OrderByDescending(i => sign == 0 ? Math.Abs(ec.EigenValues[i].Real) : sign * ec.EigenValues[i].Real).ToList();
                List<int> rest = Enumerable.Range(0, keep.Count).Except(ord).ToList();
                x = ord.Concat(rest).Take(p).Select(k =>
                {
                    Vector<double> c = B * ec.EigenVectors.Column(k);
                    double[] v = new double[n];
                    for (int j = 0; j < p; j++) for (int i = 0; i < n; i++) v[i] += c[j] * y[j][i];
                    double s = v.Select(Math.Abs).Max();
                    return s > 0 ? v.Select(t => t / s).ToArray() : v;
                }).ToArray();
                while (x.Length < p) x = x.Concat(new[] { Enumerable.Range(0, n).Select(i => rnd.NextDouble() - 0.5).ToArray() }).ToArray();
                nu = ord.Take(q).Select(i => 1 / ec.EigenValues[i].Real).ToList();
                X = x.Take(nu.Count).ToList();
                if (old != null && old.Count == nu.Count && nu.Select((v, i) => Math.Abs(v - old[i]) <= eps * Math.Abs(v)).All(b => b)) break;
                old = nu;
            }
        }
    }

    // Eigen tasks: modes from..to (counted from 1) of K x = lambda M x become the model's load cases, scaled to a largest
    // displacement of fac. Error codes: 61 too few dofs.
    public abstract class EigenTask : Deform
    {
        public int from, to, maxIter, sign;
        public double eps, fac;
        public List<double> vals = new List<double>();
        protected List<double[]> modes = new List<double[]>();
        protected double[] Md;

        protected EigenTask(Model m, int from, int to, int maxIter, double eps, int sign, double fac) : base(m)
        {
            this.from = Math.Max(1, from); this.to = Math.Max(this.from, to); this.maxIter = maxIter; this.eps = eps; this.sign = sign; this.fac = fac;
            loads = false;
        }

        // Solves with K, the matrix Ms or the diagonal Md (shift: K - shift Md is factorized), and stores the modes.
        protected int run(Dictionary<int, double>[] K, Dictionary<int, double>[] Ms, double shift, int sgn)
        {
            Dictionary<int, double> c = sys.supports(0);
            Dictionary<int, double>[] Ks = K;
            if (shift != 0) { Ks = sys.newMatrix(); for (int i = 0; i < sys.nEq; i++) { foreach (var e in K[i]) Ks[i][e.Key] = e.Value; FESystem.add(Ks, i, i, -shift * Md[i]); } }
            FESystem.Factor F = sys.factor(Ks, c.Keys, null);
            nKin = F.nKin() + sys.looseDofs(c.Keys); nNeg = F.nNeg(); nequ = F.perm.Length;
            if (nequ == 0 || to > nequ) return 61;
            Func<double[], double[]> M = Ms != null ? (Func<double[], double[]>)(v => FESystem.free(F, FESystem.mul(Ms, sys.full(F, v)))) : v => v.Select((t, r) => t * Md[F.perm[r]]).ToArray();
            SubspaceIteration.solve(F, M, to, maxIter, eps, sgn, out List<double> nu, out List<double[]> X);
            vals = nu.Skip(from - 1).Select(v => v + shift).ToList();
            modes = X.Skip(from - 1).Select(v => sys.full(F, v)).ToList();
            model.lcNum(Math.Max(1, modes.Count));
            model.initState();
            for (int k = 0; k < modes.Count; k++)
            {
                double[] u = modes[k];
                double s = Enumerable.Range(0, model.nodes.Count).Select(n => { double[] g = sys.toGlobal(n, u); return Math.Sqrt(g[0] * g[0] + g[1] * g[1] + g[2] * g[2]); }).DefaultIfEmpty(0).Max();
                double big = u.OrderByDescending(Math.Abs).FirstOrDefault();
                s = scale(u, s) * (big < 0 ? -1 : 1);
                for (int i = 0; i < u.Length; i++) u[i] *= s;
                sys.store(k, u, new double[sys.nEq], FESystem.mul(K, u));
            }
            return finish();
        }

        // Factor on a mode whose largest node displacement is dmax.
        protected virtual double scale(double[] u, double dmax) { return dmax > 0 ? fac / dmax : 1; }

        protected Dictionary<int, double>[] stiffness()
        {
            Dictionary<int, double>[] K = sys.assemble(k => sys.elems[k].K(), true);
            sys.markActive(K);
            return K;
        }
    }

    // Eigen modes of the stiffness (special eigenvalue problem K x = lambda x); rigid body modes have lambda 0.
    public class Eigenform : EigenTask
    {
        public Eigenform(Model m, int from, int to, int maxIter, double eps, int sign, double fac) : base(m, from, to, maxIter, eps, sign, fac) { }

        public override int analyze()
        {
            int r = init();
            if (r != 0) return r;
            Dictionary<int, double>[] K = stiffness();
            Md = Enumerable.Repeat(1.0, sys.nEq).ToArray();
            double d = Enumerable.Range(0, sys.nEq).Where(i => sys.active[i]).Select(i => K[i][i]).DefaultIfEmpty(1).Average();
            return run(K, null, -1e-6 * d, sign);
        }

        public List<double> eigenvalues() { return vals; }
    }

    // Buckling load factors: K x = lambda (-Kg(NII)) x with the elements' normal forces NII. Error code 51: no NII.
    public class Buckling : EigenTask
    {
        public Buckling(Model m, int from, int to, int maxIter, double eps, int sign, double fac) : base(m, from, to, maxIter, eps, sign, fac) { }

        public override int analyze()
        {
            int r = init();
            if (r != 0) return r;
            if (sys.elems.All(e => e.nII.All(v => v == 0))) return 51;
            Dictionary<int, double>[] K = stiffness();
            Dictionary<int, double>[] G = sys.assemble(k => Mat.Scale(sys.elems[k].Kg(sys.elems[k].nII), -1), false);
            return run(K, G, 0, sign);
        }

        public List<double> loadFactors() { return vals; }
    }

    // Natural vibrations with lumped masses (t, the model's force-to-mass factor; stiffness kN/m): frequencies (Hz), modal masses, participation factors.
    // Scaling 0: largest displacement 1 m, else unit modal mass.
    public class NaturalVibe : EigenTask
    {
        public int scaling;
        public List<double> R;

        public NaturalVibe(Model m, int from, int to, int maxIter, double eps, int sign, double fac) : base(m, from, to, maxIter, eps, sign, fac) { }

        public override int analyze()
        {
            int r = init();
            if (r != 0) return r;
            Dictionary<int, double>[] K = stiffness();
            Md = sys.lumpedMass();
            List<int> md = Enumerable.Range(0, sys.nEq).Where(i => sys.active[i] && Md[i] > 0).ToList();
            if (md.Count == 0) return 61;
            double s = md.Average(i => K[i][i]) / md.Average(i => Md[i]);
            return run(K, null, -1e-6 * s, 1);
        }

        protected override double scale(double[] u, double dmax)
        {
            if (scaling == 0) return base.scale(u, dmax);
            double m = u.Select((v, i) => v * v * Md[i]).Sum();
            return m > 0 ? 1 / Math.Sqrt(m) : 1;
        }

        Vec3d disp(double[] u, int n) { double[] g = sys.toGlobal(n, u); return new Vec3d(g[0], g[1], g[2]); }
        double nodeMass(int n) { return Md[6 * n]; }

        public List<double> naturalFrequencies() { return vals.Select(l => Math.Sqrt(Math.Max(0, l)) / (2 * Math.PI)).ToList(); }
        public List<double> modalMass() { return modes.Select(u => u.Select((v, i) => v * v * Md[i]).Sum()).ToList(); }

        public List<Vec3d> partCoeff()
        {
            return modes.Select(u => Enumerable.Range(0, model.nodes.Count).Select(n => disp(u, n) * nodeMass(n)).Aggregate(new Vec3d(), (a, b) => a + b)).ToList();
        }

        // Participation with the reference displacements R: a direction (3 values) or 6 values per node, global.
        public List<double> partCoeff_R()
        {
            if (R == null || R.Count == 0) return new List<double>();
            return modes.Select(u => Enumerable.Range(0, model.nodes.Count).Sum(n =>
            {
                Vec3d d = disp(u, n), r = R.Count >= 6 * model.nodes.Count ? new Vec3d(R[6 * n], R[6 * n + 1], R[6 * n + 2]) : new Vec3d(R[0], R.Count > 1 ? R[1] : 0, R.Count > 2 ? R[2] : 0);
                return nodeMass(n) * d.dot(r);
            })).ToList();
        }

        public List<Vec3d> nodalLumpedTranslationalMass() { return Enumerable.Range(0, model.nodes.Count).Select(n => new Vec3d(Md[6 * n], Md[6 * n + 1], Md[6 * n + 2])).ToList(); }
    }
}
