using System;
using System.Collections.Generic;
using System.Linq;

namespace feb.kernel
{
    /// <summary>
    /// Kernel: the loads of an element in a load case as equivalent node forces, its end forces and the share of span loads in its section forces.
    /// </summary>
    public abstract partial class Element
    {
        static readonly double[] gx = { -0.8611363115940526, -0.3399810435848563, 0.3399810435848563, 0.8611363115940526 };
        static readonly double[] gw = { 0.3478548451374538, 0.6521451548625461, 0.6521451548625461, 0.3478548451374538 };

        // Span loads of load case lc between 0 and xmax along a line element, element axes: f(x, force, moment) per point
        // load and per integration point of line loads (values times weight).
        public void lineLoads(int lc, double xmax, Action<double, Vec3d, Vec3d> f)
        {
            if (lc < 0 || lc >= lcs.Count) return;
            LoadCaseElement c = lcs[lc];
            double L = size();
            xmax = Math.Min(xmax, L);
            List<Load> ls = new List<Load>(c.loads);
            if (c.gravity != null) ls.Add(c.gravity);
            Vec3d o = new Vec3d();
            foreach (Load l in ls)
            {
                LoadUniformlyDistributed u = l as LoadUniformlyDistributed;
                if (u == null) continue;
                if (l is LoadTranslationalPoint tp)
                {
                    if (tp.p < xmax || (tp.p >= L && xmax >= L)) f(Math.Max(0, Math.Min(L, tp.p)), l is LoadRotationalPoint ? o : u.q_loc, l is LoadRotationalPoint ? u.q_loc : o);
                    continue;
                }
                LoadTranslationalLine tl = l as LoadTranslationalLine;
                double a = tl == null ? 0 : Math.Max(0, tl.p), h = (xmax - a) / 2;
                if (h <= 0) continue;
                for (int g = 0; g < 4; g++)
                {
                    double x = a + h * (1 + gx[g]);
                    Vec3d v = u.q_loc * ((tl == null ? 1 : tl.factor(x)) * gw[g] * h);
                    f(x, l is LoadRotationalLine ? o : v, l is LoadRotationalLine ? v : o);
                }
            }
        }

        // Equivalent node forces of the loads of lc on a bar or beam in element axes (12, element ends): span loads by the
        // beam's cubic (bar: linear) shape functions; imposed strains, gaps and (second order) imperfections as K u0.
        public double[] loadLocal(int lc, double N = 0)
        {
            double[] r = new double[12];
            ElementStraightLine sl = this as ElementStraightLine;
            if (sl == null || this is Spring3D || lc < 0 || lc >= lcs.Count) return r;
            double L = size();
            bool beam = this is Beam3D;
            lineLoads(lc, L, (x, q, m) =>
            {
                double t = x / L, h1 = 1 - 3 * t * t + 2 * t * t * t, h2 = L * (t - 2 * t * t + t * t * t), h3 = 3 * t * t - 2 * t * t * t, h4 = L * (t * t * t - t * t);
                double d1 = (-6 * t + 6 * t * t) / L, d2 = 1 - 4 * t + 3 * t * t, d4 = 3 * t * t - 2 * t;
                r[0] += q.x * (1 - t); r[6] += q.x * t;
                if (!beam) { r[1] += q.y * (1 - t); r[7] += q.y * t; r[2] += q.z * (1 - t); r[8] += q.z * t; return; }
                r[3] += m.x * (1 - t); r[9] += m.x * t;
                r[1] += q.y * h1 + m.z * d1; r[5] += q.y * h2 + m.z * d2; r[7] += q.y * h3 - m.z * d1; r[11] += q.y * h4 + m.z * d4;
                r[2] += q.z * h1 - m.y * d1; r[4] += -q.z * h2 + m.y * d2; r[8] += q.z * h3 + m.y * d1; r[10] += -q.z * h4 + m.y * d4;
            });
            double[] u0 = new double[12], i0 = new double[12];
            foreach (Load l in lcs[lc].loads)
            {
                if (l is InitialStrain s)
                {
                    Vec3d k = s.kappa0;
                    u0[6] += s.eps0.x * L; u0[7] += k.z * L * L / 2; u0[8] -= k.y * L * L / 2; u0[9] += k.x * L; u0[10] += k.y * L; u0[11] += k.z * L;
                }
                else if (l is DispTranslationalPoint g)
                {
                    Vec3d d = g.d_local(cs);
                    double b = L - Math.Max(0, Math.Min(L, g.p));
                    if (l is DispRotationalPoint) { u0[7] += d.z * b; u0[8] -= d.y * b; for (int i = 0; i < 3; i++) u0[9 + i] += d[i]; }
                    else for (int i = 0; i < 3; i++) u0[6 + i] += d[i];
                }
                else if (l is GeometricImperfection p && N != 0)
                {
                    Vec3d s0 = p.psi0, k = p.kappa0;
                    i0[4] += s0.y - k.y * L / 2; i0[5] += s0.z - k.z * L / 2; i0[7] += s0.z * L; i0[8] -= s0.y * L;
                    i0[10] += s0.y + k.y * L / 2; i0[11] += s0.z + k.z * L / 2;
                }
            }
            if (u0.Any(v => v != 0)) { double[] f = Mat.Mul(sl.Klocal(), u0); for (int i = 0; i < 12; i++) r[i] += f[i]; }
            if (i0.Any(v => v != 0))
            {
                double[] f = Mat.Mul(Kg(new[] { N, 0, 0 }), toGlobal12(i0));
                for (int b = 0; b < 12; b += 3) { Vec3d v = cs.toLocal(new Vec3d(f[b], f[b + 1], f[b + 2])); r[b] -= v.x; r[b + 1] -= v.y; r[b + 2] -= v.z; }
            }
            return r;
        }

        Vec3d[] blocks(double[] v) { return Enumerable.Range(0, v.Length / 3).Select(b => new Vec3d(v[3 * b], v[3 * b + 1], v[3 * b + 2])).ToArray(); }

        double[] toGlobal12(double[] l) { return blocks(l).SelectMany(v => { Vec3d g = cs.toGlobal(v); return new[] { g.x, g.y, g.z }; }).ToArray(); }

        // The equivalent loads seen from the nodes (element axes): loads at ends released by joints are carried to the node side.
        public double[] loadNodeLocal(int lc, double N = 0)
        {
            double[] f = loadLocal(lc, N);
            ElementStraightLine sl = this as ElementStraightLine;
            if (sl == null || !f.Any(v => v != 0)) return f;
            sl.Kjoint(out List<int> rel, out double[,] rec);
            if (rec == null) return f;
            double[] fa = (double[])f.Clone();
            foreach (int i in rel) fa[i] = 0;
            for (int j = 0; j < rel.Count; j++) for (int i = 0; i < 12; i++) fa[i] += rec[j, i] * f[rel[j]];
            return fa;
        }

        // The loads of lc as forces on the element's nodes, global axes, 6 per node (eccentricities and joints included).
        public double[] loadGlobal(int lc, double N = 0)
        {
            double[] r = new double[6 * nNodes()];
            if (lc < 0 || lc >= lcs.Count) return r;
            if (this is TriElement)
            {
                LoadCaseElement c = lcs[lc];
                double A = size();
                foreach (Load l in c.loads.Concat(c.gravity == null ? new Load[0] : new Load[] { c.gravity }))
                {
                    if (l is LoadUniformlyDistributed q)
                        for (int n = 0; n < 3; n++) for (int i = 0; i < 3; i++) r[6 * n + i] += q.q_glo[i] * A / 3;
                    else if (l is InitialStrain s)
                    {
                        double[] u0 = new double[18];
                        Vec3d c0 = centerPoint();
                        for (int n = 0; n < 3; n++)
                        {
                            Vec3d p = cs.toLocal(nodes[n].pos - c0);
                            Vec3d g = cs.toGlobal(new Vec3d(s.eps0.x * p.x + 0.5 * s.eps0.z * p.y, s.eps0.y * p.y + 0.5 * s.eps0.z * p.x, 0));
                            for (int i = 0; i < 3; i++) u0[6 * n + i] = g[i];
                        }
                        double[] f = Mat.Mul(K(), u0);
                        for (int i = 0; i < 18; i++) r[i] += f[i];
                    }
                }
                return r;
            }
            double[] fl = loadNodeLocal(lc, N);
            if (!fl.Any(v => v != 0)) return r;
            double[] fg = toGlobal12(fl);
            for (int n = 0; n < 2; n++)
            {
                Vec3d e = ecc(n), f = new Vec3d(fg[6 * n], fg[6 * n + 1], fg[6 * n + 2]), m = e.cross(f);
                for (int i = 0; i < 3; i++) { r[6 * n + i] = fg[6 * n + i]; r[6 * n + 3 + i] = fg[6 * n + 3 + i] + m[i]; }
            }
            return r;
        }

        // End forces of a bar or beam in element axes (12, node side) in state ms of load case lc: K d less the equivalent
        // loads (loads: with them; n: the normal forces of second order theory). fk scales the stiffness (soft kill).
        public ElementState endState(ModelState ms, int lc, double fk, bool loads, double[] n)
        {
            ElementState s = new ElementState(this);
            ElementStraightLine sl = this as ElementStraightLine;
            if (sl == null) return s;
            double[] d = sl.localDisp(ms), f = Mat.Mul(sl.Kjoint(out _, out _), d), fl = loads ? loadNodeLocal(lc, n == null ? 0 : n[0]) : new double[12];
            double[] g = n == null ? new double[12] : Mat.Mul(Kg(n), nodeDisp(ms));
            for (int b = 0; b < 12; b += 3)
            {
                Vec3d v = cs.toLocal(new Vec3d(g[b], g[b + 1], g[b + 2]));
                for (int i = 0; i < 3; i++) f[b + i] = fk * (f[b + i] + v[i] - fl[b + i]);
            }
            s.dispNat = d; s.fintNat = f;
            s.nII = n == null ? (double[])nII.Clone() : (double[])n.Clone();
            s.lc = loads ? lc : -1; s.nKg = n == null ? 0 : n[0];
            return s;
        }

        // The share of the span loads of lc in the section forces (N, Vy, Vz, Mt, My, Mz as in PointState) at x: the loads
        // between the first node and x.
        public double[] spanForces(int lc, double x)
        {
            double[] r = new double[6];
            if (!(this is ElementStraightLine) || this is Spring3D) return r;
            lineLoads(lc, x, (s, q, m) =>
            {
                if (s >= x) return;
                r[0] -= q.x; r[1] -= q.y; r[2] -= q.z; r[3] -= m.x; r[4] += (x - s) * q.z + m.y; r[5] += (x - s) * q.y - m.z;
            });
            return r;
        }
    }
}
