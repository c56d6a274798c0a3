using System;
using System.Collections.Generic;

namespace feb.kernel
{
    // Loads on nodes and elements (kN, kN/m, kNm, kNm/m; positions in m from the first node), with their orientation.
    public abstract partial class Load : DeepCloneable
    {
        public enum loadOrientation { local, global, proj }

        public loadOrientation orient = loadOrientation.global;

        // Brings the load into the axes cs of what it acts on.
        public virtual void update(CooSys cs) { }

        public override DeepCloneable clone(Dictionary<object, object> map)
        {
            Load l = (Load)MemberwiseClone();
            l.copy(this);
            return l;
        }

        // Takes over the values of o (of the same kind), vectors copied.
        public virtual void copy(Load o) { orient = o.orient; }

        protected static Vec3d cp(Vec3d v) { return v == null ? null : new Vec3d(v); }
    }

    // A force and a moment on a node; local means the nodal axes. L_global holds (f, m) in global axes after update.
    public class LoadPoint : Load
    {
        public Vec3d f, m;
        public double[] L = new double[6];

        public LoadPoint(Vec3d f, Vec3d m, loadOrientation orient)
        {
            this.f = new Vec3d(f); this.m = m == null ? new Vec3d() : new Vec3d(m); this.orient = orient;
            update((CooSys)null);
        }

        public LoadPoint(LoadPoint o) { copy(o); }

        public override void copy(Load o)
        {
            base.copy(o);
            LoadPoint p = (LoadPoint)o;
            f = cp(p.f); m = cp(p.m); L = (double[])p.L.Clone();
        }

        public double[] globalLoad(CooSys nodal_cs)
        {
            bool loc = orient == loadOrientation.local && nodal_cs != null;
            Vec3d fg = loc ? nodal_cs.toGlobal(f) : f, mg = loc ? nodal_cs.toGlobal(m) : m;
            return new[] { fg.x, fg.y, fg.z, mg.x, mg.y, mg.z };
        }

        public override void update(CooSys cs) { L = globalLoad(cs); }

        // tmat_l2g: rows are the global components of the local axes' images (global = T * local).
        public void update(double[,] t)
        {
            bool loc = orient == loadOrientation.local && t != null;
            L = new double[6];
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                {
                    double tij = loc ? t[i, j] : (i == j ? 1 : 0);
                    L[i] += tij * f[j]; L[i + 3] += tij * m[j];
                }
        }
    }

    // A load at or from a position along an element axis.
    public abstract class LoadOnLine : Load
    {
        public virtual double pos() { return 0; }
    }

    // A constant line load q along the whole element. After update q_loc and q_glo hold it in the element axes
    // and in global axes; proj means q acts on the length projected normal to q.
    public class LoadUniformlyDistributed : LoadOnLine
    {
        public Vec3d q, q_loc = new Vec3d(), q_glo = new Vec3d();

        public LoadUniformlyDistributed(Vec3d q, loadOrientation orient) { this.q = new Vec3d(q); this.orient = orient; q_glo = new Vec3d(q); q_loc = new Vec3d(q); }

        public LoadUniformlyDistributed(LoadUniformlyDistributed o) { copy(o); }

        protected LoadUniformlyDistributed() { }

        public override void copy(Load o)
        {
            base.copy(o);
            LoadUniformlyDistributed u = (LoadUniformlyDistributed)o;
            q = cp(u.q); q_loc = cp(u.q_loc); q_glo = cp(u.q_glo);
        }

        public Vec3d q_global(CooSys cs)
        {
            if (orient == loadOrientation.local) return cs.toGlobal(q);
            if (orient == loadOrientation.proj) return q * cs.ax[0].cross(q.normalized()).length();
            return new Vec3d(q);
        }

        public Vec3d q_local(CooSys cs) { return cs.toLocal(q_global(cs)); }

        public override void update(CooSys cs) { q_glo = q_global(cs); q_loc = cs.toLocal(q_glo); }
    }

    // A force q at position pos.
    public class LoadTranslationalPoint : LoadUniformlyDistributed
    {
        public double p;

        public LoadTranslationalPoint(Vec3d q, loadOrientation orient, double pos) : base(q, orient) { p = pos; }

        public LoadTranslationalPoint(LoadTranslationalPoint o) { copy(o); }

        public override void copy(Load o) { base.copy(o); p = ((LoadTranslationalPoint)o).p; }

        public override double pos() { return p; }
    }

    // A moment q at position pos.
    public class LoadRotationalPoint : LoadTranslationalPoint
    {
        public LoadRotationalPoint(Vec3d q, loadOrientation orient, double pos) : base(q, orient, pos) { }

        public LoadRotationalPoint(LoadRotationalPoint o) : base(o) { }
    }

    // A line load from pos to the element end: q * sum_k vals[k] * (x - pos)^k.
    public class LoadTranslationalLine : LoadUniformlyDistributed
    {
        public List<double> vals = new List<double>();
        public double p;

        public LoadTranslationalLine(Vec3d q, List<double> vals, loadOrientation orient, double pos) : base(q, orient) { this.vals = new List<double>(vals); p = pos; }

        public LoadTranslationalLine(LoadTranslationalLine o) { copy(o); }

        public override void copy(Load o)
        {
            base.copy(o);
            if (o is LoadTranslationalLine l) { vals = new List<double>(l.vals); p = l.p; }
        }

        public override double pos() { return p; }

        // The factor on q at x (m from the first node).
        public double factor(double x)
        {
            if (x < p) return 0;
            double r = 0, t = 1;
            foreach (double v in vals) { r += v * t; t *= x - p; }
            return r;
        }
    }

    // A line moment, as LoadTranslationalLine.
    public class LoadRotationalLine : LoadTranslationalLine
    {
        public LoadRotationalLine(Vec3d q, List<double> vals, loadOrientation orient, double pos) : base(q, vals, orient, pos) { }

        public LoadRotationalLine(LoadRotationalLine o) : base(o) { }
    }

    // Initial inclination psi0 (rad) and initial curvature kappa0 (1/m) of an element, in its axes.
    public class GeometricImperfection : Load
    {
        public Vec3d psi0, kappa0;

        public GeometricImperfection(Vec3d psi0, Vec3d kappa0) { this.psi0 = new Vec3d(psi0); this.kappa0 = new Vec3d(kappa0); }

        public override void copy(Load o) { base.copy(o); GeometricImperfection g = (GeometricImperfection)o; psi0 = cp(g.psi0); kappa0 = cp(g.kappa0); }
    }

    // Imposed strains in the element axes: eps0 (normal strains x, y and shear), kappa0 (curvatures).
    public class InitialStrain : Load
    {
        public Vec3d eps0, kappa0;

        public InitialStrain(Vec3d eps0, Vec3d kappa0) { this.eps0 = new Vec3d(eps0); this.kappa0 = new Vec3d(kappa0); }

        // A uniform expansion eps in all directions of the axis plane.
        public InitialStrain(double eps, Vec3d kappa0) : this(new Vec3d(eps, eps, 0), kappa0) { }

        public override void copy(Load o) { base.copy(o); InitialStrain s = (InitialStrain)o; eps0 = cp(s.eps0); kappa0 = cp(s.kappa0); }
    }

    // An imposed relative displacement (gap) d inside an element at position pos.
    public class DispTranslationalPoint : LoadOnLine
    {
        public Vec3d d;
        public double p;

        public DispTranslationalPoint(Vec3d d, loadOrientation orient, double pos) { this.d = new Vec3d(d); this.orient = orient; p = pos; }

        public override void copy(Load o) { base.copy(o); DispTranslationalPoint g = (DispTranslationalPoint)o; d = cp(g.d); p = g.p; }

        public override double pos() { return p; }

        public Vec3d d_local(CooSys cs) { return orient == loadOrientation.local ? new Vec3d(d) : cs.toLocal(d); }
    }

    // An imposed relative rotation (rad) inside an element at position pos.
    public class DispRotationalPoint : DispTranslationalPoint
    {
        public DispRotationalPoint(Vec3d d, loadOrientation orient, double pos) : base(d, orient, pos) { }
    }
}
