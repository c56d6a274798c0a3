using System;
using System.Collections.Generic;
using System.Linq;

namespace feb.kernel
{
    public partial class Vec3d
    {
        // Principal values of the plane tensor (xx, yy, xy): (first, second, angle of the first axis from x about z, rad).
        public Vec3d princ()
        {
            double m = 0.5 * (x + y), r = Math.Sqrt(0.25 * (x - y) * (x - y) + z * z);
            return new Vec3d(m + r, m - r, 0.5 * Math.Atan2(2 * z, x - y));
        }
    }

    // Section forces of a shell element in its axes: N = (nx, ny, nxy) kN/m, M = (mx, my, mxy) kNm/m, V = (vx, vy, 0) kN/m.
    public class Surface3DResultants
    {
        public Vec3d n = new Vec3d(), m = new Vec3d(), v = new Vec3d();

        public Vec3d N() { return new Vec3d(n); }
        public Vec3d M() { return new Vec3d(m); }
        public Vec3d V() { return new Vec3d(v); }
    }

    // Stress (sx, sy, txy) in kN/m2 and strain (ex, ey, exy = gamma_xy / 2) at a point of a layer, element axes.
    public class Surface3DSigEps
    {
        public Vec3d sig = new Vec3d(), eps = new Vec3d();

        public Vec3d sig_princ() { return sig.princ(); }
        public Vec3d eps_princ() { return eps.princ(); }
    }

    // State of a shell element for load case factors: membrane strain and curvature at the centre (engineering shear),
    // transverse shear forces (set by ShellResults).
    public class ShellElemState
    {
        public TriElement e;
        public Surface3DCroSec cs;
        public Vec3d eps = new Vec3d(), kap = new Vec3d(), v = new Vec3d();

        public ShellElemState(Model m, TriElement e, IList<double> facs)
        {
            this.e = e; cs = (Surface3DCroSec)e.crosec;
            for (int lc = 0; lc < facs.Count && lc < m.states.Count; lc++)
            {
                if (facs[lc] == 0) continue;
                CroSecStrain s = e.strain(m.states[lc], 0);
                eps = eps + s.eps * facs[lc]; kap = kap + s.kapa * facs[lc];
            }
        }

        static Vec3d mul(double[] a, Vec3d s) { return new Vec3d(a[0] * s.x + a[1] * s.y + a[2] * s.z, a[3] * s.x + a[4] * s.y + a[5] * s.z, a[6] * s.x + a[7] * s.y + a[8] * s.z); }

        public Surface3DResultants resultants()
        {
            cs.ABD(out double[] A, out double[] B, out double[] D, out _);
            Surface3DResultants r = new Surface3DResultants { n = mul(A, eps) + mul(B, kap) };
            if (e is TriShell3D) { r.m = mul(B, eps) + mul(D, kap); r.v = new Vec3d(v); }
            return r;
        }

        public Surface3DCroSecLayer layer(int i) { return cs.layers[Math.Max(0, Math.Min(i, cs.layers.Count - 1))]; }

        // At z_rel in -1..1 over the layer's thickness (z = ecc + z_rel h / 2).
        public Surface3DSigEps sigEps(int layer_ind, double z_rel)
        {
            Surface3DCroSecLayer l = layer(layer_ind);
            Vec3d s = eps + kap * (l.ecc + z_rel * l.h / 2);
            return new Surface3DSigEps { sig = mul(l.Q(), s), eps = new Vec3d(s.x, s.y, s.z / 2) };
        }

        // Stress in the material axes of the layer (turned by its angle).
        static Vec3d toMaterial(Vec3d s, double a)
        {
            double c = Math.Cos(a), n = Math.Sin(a);
            return new Vec3d(s.x * c * c + s.y * n * n + 2 * s.z * n * c, s.x * n * n + s.y * c * c - 2 * s.z * n * c, (s.y - s.x) * n * c + s.z * (c * c - n * n));
        }

        public double scalar(SurfaceResultTag tag, int layer_ind, double z_rel)
        {
            Surface3DCroSecLayer l = layer(layer_ind);
            switch (tag)
            {
                case SurfaceResultTag.m1: return resultants().m.princ().x;
                case SurfaceResultTag.m2: return resultants().m.princ().y;
                case SurfaceResultTag.thickness: return cs.layers.Max(q => q.ecc + q.h / 2) - cs.layers.Min(q => q.ecc - q.h / 2);
            }
            Surface3DSigEps se = sigEps(layer_ind, z_rel);
            Vec3d sm = toMaterial(se.sig, l.angle);
            switch (tag)
            {
                case SurfaceResultTag.eps1: return se.eps.princ().x;
                case SurfaceResultTag.eps2: return se.eps.princ().y;
                case SurfaceResultTag.sig1: return se.sig.princ().x;
                case SurfaceResultTag.sig2: return se.sig.princ().y;
                case SurfaceResultTag.sigV: return l.material.comparative_stress(sm);
                case SurfaceResultTag.sigV_signed: return l.material.comparative_stress_signed(sm);
                case SurfaceResultTag.util: return l.material.utilization(sm);
                case SurfaceResultTag.util_signed: return l.material.utilization_signed(sm);
            }
            throw new ArgumentException("no scalar shell result: " + tag);
        }

        // Unit vector at angle a from the element's x axis about z.
        public Vec3d dir(double a) { return e.cs.ax[0] * Math.Cos(a) + e.cs.ax[1] * Math.Sin(a); }
    }

    /// <summary>
    /// Shell results from the model states: section forces, layer stresses and strains, nodal values (averaged over the adjacent elements) and line fields.
    /// The result queries of a ShellMesh; nodal values are indexed like the mesh vertexes.
    /// </summary>
    public static class ShellResults
    {
        static List<ShellElemState> states(ShellMesh sm, Model m, IList<double> facs, bool with_shear = false)
        {
            List<ShellElemState> r = sm.elems.Select(e => new ShellElemState(m, e, facs)).ToList();
            if (!with_shear) return r;
            List<Vec3d> ms = r.Select(s => s.resultants().m).ToList();
            for (int i = 0; i < r.Count; i++) if (r[i].e is TriShell3D) r[i].v = shear(sm, r, ms, i);
            return r;
        }

        // Transverse shear of a shell element: vx = dmx/dx + dmxy/dy, vy = dmxy/dx + dmy/dy of the moments interpolated
        // linearly from its vertexes, where each vertex has the mean of the centre moments of its shells (turned into the element's axes, sign by their z).
        static Vec3d shear(ShellMesh sm, List<ShellElemState> ss, List<Vec3d> ms, int i)
        {
            CooSys c = ss[i].e.cs;
            List<int> vi = sm.vertexIndexesOfFace(i);
            double[] x = new double[3], y = new double[3];
            Vec3d[] mv = new Vec3d[3];
            for (int k = 0; k < 3; k++)
            {
                Vec3d l = c.toLocal(ss[i].e.p(k) - ss[i].e.p(0));
                x[k] = l.x; y[k] = l.y; mv[k] = new Vec3d();
                List<int> fs = sm.facesOfVertex(vi[k]).Where(f => ss[f].e is TriShell3D).ToList();
                foreach (int f in fs)
                {
                    Vec3d t = ms[f];
                    Vec3d[] a = ss[f].e.cs.ax;
                    double r00 = a[0].dot(c.ax[0]), r01 = a[1].dot(c.ax[0]), r10 = a[0].dot(c.ax[1]), r11 = a[1].dot(c.ax[1]), sg = a[2].dot(c.ax[2]) < 0 ? -1 : 1;
                    mv[k] = mv[k] + new Vec3d(r00 * r00 * t.x + 2 * r00 * r01 * t.z + r01 * r01 * t.y, r10 * r10 * t.x + 2 * r10 * r11 * t.z + r11 * r11 * t.y,
                        r00 * r10 * t.x + (r00 * r11 + r01 * r10) * t.z + r01 * r11 * t.y) * (sg / fs.Count);
                }
            }
            double a2 = (x[1] - x[0]) * (y[2] - y[0]) - (x[2] - x[0]) * (y[1] - y[0]);
            Func<int, double> dx = q => Enumerable.Range(0, 3).Sum(k => mv[k][q] * (y[(k + 1) % 3] - y[(k + 2) % 3])) / a2;
            Func<int, double> dy = q => Enumerable.Range(0, 3).Sum(k => mv[k][q] * (x[(k + 2) % 3] - x[(k + 1) % 3])) / a2;
            return new Vec3d(dx(0) + dy(2), dx(2) + dy(1), 0);
        }

        static Vec3d disp(Model m, Node n, IList<double> facs)
        {
            Vec3d u = new Vec3d();
            for (int lc = 0; lc < facs.Count && lc < m.states.Count; lc++) if (facs[lc] != 0) u = u + m.states[lc].nodeState(n.ind).disp_trans_global() * facs[lc];
            return u;
        }

        // Vertex values from element values: average, largest magnitude, max or min of the adjacent elements.
        static List<double> nodal(ShellMesh sm, IList<double> ev, ValueDistributionType t)
        {
            List<double> r = new List<double>();
            for (int v = 0; v < sm.numberOfVertexes(); v++)
            {
                List<double> a = sm.facesOfVertex(v).Select(f => ev[f]).ToList();
                r.Add(a.Count == 0 ? 0 : t == ValueDistributionType.max ? a.Max() : t == ValueDistributionType.min ? a.Min()
                    : t == ValueDistributionType.maxabs ? a.OrderBy(x => -Math.Abs(x)).First() : a.Average());
            }
            return r;
        }

        // Vertex vectors as the mean of the element vectors; line fields (director) are first turned to agree with the first one.
        static List<Vec3d> nodal(ShellMesh sm, IList<Vec3d> ev, bool director)
        {
            List<Vec3d> r = new List<Vec3d>();
            for (int v = 0; v < sm.numberOfVertexes(); v++)
            {
                Vec3d s = new Vec3d(), re = null;
                List<int> fs = sm.facesOfVertex(v);
                foreach (int f in fs)
                {
                    Vec3d x = ev[f];
                    if (director && re == null && x.length2() > 0) re = x;
                    s = s + (director && re != null && x.dot(re) < 0 ? -x : x);
                }
                r.Add(fs.Count == 0 ? s : s / fs.Count);
            }
            return r;
        }

        public static List<double> nodalScalarResult(ShellMesh sm, Model m, SurfaceResultTag tag, double z_rel, IList<double> facs, int layer, ValueDistributionType t)
        {
            if (tag == SurfaceResultTag.disp) return Enumerable.Range(0, sm.numberOfVertexes()).Select(v => disp(m, (Node)sm.vertex(v), facs).length()).ToList();
            return nodal(sm, states(sm, m, facs).Select(s => s.scalar(tag, layer, z_rel)).ToList(), t);
        }

        // Per element for load case lc times fac; the value of the layer with the largest magnitude.
        public static List<double> elementScalarResult(ShellMesh sm, Model m, SurfaceResultTag tag, double z_rel, int lc, double fac)
        {
            double[] facs = new double[Math.Max(lc + 1, m.states.Count)];
            facs[lc] = fac;
            if (tag == SurfaceResultTag.disp) return sm.elems.Select(e => e.nodes.Average(n => disp(m, n, facs).length())).ToList();
            return states(sm, m, facs).Select(s => Enumerable.Range(0, s.cs.layers.Count).Select(l => s.scalar(tag, l, z_rel)).OrderBy(x => -Math.Abs(x)).First()).ToList();
        }

        // disp: translations; displaced_position: vertex position plus translations.
        public static List<Vec3d> nodalVectorResult(ShellMesh sm, Model m, SurfaceResultTag tag, IList<double> facs)
        {
            if (tag != SurfaceResultTag.disp && tag != SurfaceResultTag.displaced_position) throw new ArgumentException("no vector shell result: " + tag);
            return Enumerable.Range(0, sm.numberOfVertexes()).Select(v =>
            {
                Node n = (Node)sm.vertex(v);
                return disp(m, n, facs) + (tag == SurfaceResultTag.disp ? new Vec3d() : n.pos);
            }).ToList();
        }

        public static List<Vec3d> nodalPrincipalResult(ShellMesh sm, Model m, Surface3DVecEvalStrategy st, IList<double> facs)
        {
            return nodal(sm, states(sm, m, facs, st is Surface3dTransverseShear).Select(st.eval).ToList(), true);
        }

        // Per element the given global direction nearest to its centre, projected into its plane, is replaced by the principal
        // stress direction (layer 0, z_rel) closest to it turned by theta about the normal, and kept pointing the given way.
        public static List<Vec3d> nodalFlowDirResult(ShellMesh sm, Model m, IList<Vec3d> dirs, IList<Vec3d> poss, double z_rel, IList<double> facs, double theta)
        {
            List<Vec3d> ev = new List<Vec3d>();
            foreach (ShellElemState s in states(sm, m, facs))
            {
                Vec3d c = s.e.centerPoint(), n = s.e.cs.ax[2];
                int k = Enumerable.Range(0, poss.Count).OrderBy(i => Vec3d.dist2(poss[i], c)).First();
                Vec3d g = dirs[Math.Min(k, dirs.Count - 1)], gp = g - n * g.dot(n);
                Vec3d p = s.sigEps(0, z_rel).sig.princ(), d1 = s.dir(p.z), d2 = n.cross(d1);
                Vec3d d = p.x == 0 && p.y == 0 ? gp.normalized() : Math.Abs(d1.dot(gp)) >= Math.Abs(d2.dot(gp)) ? d1 : d2;
                if (d.dot(gp) < 0) d = -d;
                ev.Add(d * Math.Cos(theta) + n.cross(d) * Math.Sin(theta));
            }
            return nodal(sm, ev, false);
        }

        public static List<Surface3DResultants> elementResultants(ShellMesh sm, Model m, IList<double> facs) { return states(sm, m, facs, true).Select(s => s.resultants()).ToList(); }

        public static List<Surface3DSigEps> elementSigEps(ShellMesh sm, Model m, double z_rel, IList<double> facs, int layer) { return states(sm, m, facs).Select(s => s.sigEps(layer, z_rel)).ToList(); }

        // The face of an element: its triangle with the element's axes.
        public static TriFace face(TriElement e) { TriFace f = new TriFace(e.nodes[0], e.nodes[1], e.nodes[2], 0); f.cs = new CooSys(e.cs); return f; }
    }

    // A vector field per element (global, direction times value) for line tracing, taken as a line field without sense.
    public abstract class Surface3DVecEvalStrategy
    {
        public int layer;
        public double z_rel;

        public abstract Vec3d eval(ShellElemState s);

        protected static Vec3d princ(ShellElemState s, Vec3d t, bool second)
        {
            Vec3d p = t.princ();
            return s.dir(p.z + (second ? Math.PI / 2 : 0)) * Math.Abs(second ? p.y : p.x);
        }
    }

    public class Surface3dFirstPrincipalKapa : Surface3DVecEvalStrategy
    {
        public Surface3dFirstPrincipalKapa(int layer) { this.layer = layer; }
        public override Vec3d eval(ShellElemState s) { return princ(s, new Vec3d(s.kap.x, s.kap.y, s.kap.z / 2), false); }
    }

    public class Surface3dSecondPrincipalKapa : Surface3DVecEvalStrategy
    {
        public Surface3dSecondPrincipalKapa(int layer) { this.layer = layer; }
        public override Vec3d eval(ShellElemState s) { return princ(s, new Vec3d(s.kap.x, s.kap.y, s.kap.z / 2), true); }
    }

    public class Surface3dFirstPrincipalStress : Surface3DVecEvalStrategy
    {
        public Surface3dFirstPrincipalStress(int layer, double z_rel) { this.layer = layer; this.z_rel = z_rel; }
        public override Vec3d eval(ShellElemState s) { return princ(s, s.sigEps(layer, z_rel).sig, false); }
    }

    public class Surface3dSecondPrincipalStress : Surface3DVecEvalStrategy
    {
        public Surface3dSecondPrincipalStress(int layer, double z_rel) { this.layer = layer; this.z_rel = z_rel; }
        public override Vec3d eval(ShellElemState s) { return princ(s, s.sigEps(layer, z_rel).sig, true); }
    }

    // The transverse shear force vector (vx, vy) in global axes.
    public class Surface3dTransverseShear : Surface3DVecEvalStrategy
    {
        public Surface3dTransverseShear(int layer) { this.layer = layer; }
        public override Vec3d eval(ShellElemState s) { return s.e.cs.toGlobal(s.v); }
    }
}
