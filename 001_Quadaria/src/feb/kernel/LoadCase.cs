using System.Collections.Generic;
using System.Linq;

namespace feb.kernel
{
    // The loads of one load case on a node, on an element, and on the whole model (gravity); history entries of states.
    public class LoadCaseNode : DeepCloneable
    {
        public List<LoadPoint> loads = new List<LoadPoint>();

        public LoadCaseNode() { }

        public LoadCaseNode(LoadCaseNode o) { copy(o); }

        public void copy(LoadCaseNode o) { loads = o.loads.Select(l => (LoadPoint)l.clone()).ToList(); }

        public override DeepCloneable clone(Dictionary<object, object> map)
        {
            LoadCaseNode c = new LoadCaseNode();
            c.loads = loads.Select(l => dc(l, map)).ToList();
            return c;
        }

        public void add(LoadPoint l) { loads.Add(l); }
        public LoadPoint load(int i) { return i >= 0 && i < loads.Count ? loads[i] : null; }
        public int size() { return loads.Count; }

        public void update(double[,] t_l2g) { foreach (LoadPoint l in loads) l.update(t_l2g); }

        // The loads in global axes as updated, and for given nodal axes.
        public double[] load_global() { return sum(loads.Select(l => l.L)); }
        public double[] load_global(CooSys nodal_cs) { return sum(loads.Select(l => l.globalLoad(nodal_cs))); }

        static double[] sum(IEnumerable<double[]> ls)
        {
            double[] r = new double[6];
            foreach (double[] l in ls) for (int i = 0; i < 6; i++) r[i] += l[i];
            return r;
        }

        // The loads as given, in global axes.
        public virtual void init() { update((double[,])null); }
    }

    public class LoadCaseElement : DeepCloneable
    {
        public List<Load> loads = new List<Load>();
        // The self weight in this load case per unit of element size, global axes (null: none).
        public LoadUniformlyDistributed gravity;

        public LoadCaseElement() { }

        public LoadCaseElement(LoadCaseElement o) { copy(o); }

        public void copy(LoadCaseElement o)
        {
            loads = o.loads.Select(l => (Load)l.clone()).ToList();
            gravity = o.gravity == null ? null : new LoadUniformlyDistributed(o.gravity);
        }

        public override DeepCloneable clone(Dictionary<object, object> map)
        {
            LoadCaseElement c = new LoadCaseElement();
            c.loads = loads.Select(l => dc(l, map)).ToList();
            c.gravity = dc(gravity, map);
            return c;
        }

        public void add(Load l) { loads.Add(l); }
        public Load load(int i) { return i >= 0 && i < loads.Count ? loads[i] : null; }
        public int size() { return loads.Count; }

        // weight: weight per unit of element size (kN/m, kN/m2); the gravity of the load case scales it.
        public void update(LoadCaseModel lcm, double weight, CooSys cs)
        {
            gravity = lcm.g_isActive() ? new LoadUniformlyDistributed(lcm.gravity_global() * weight, Load.loadOrientation.global) : null;
            update(cs);
        }

        public void update(CooSys cs)
        {
            foreach (Load l in loads) l.update(cs);
            gravity?.update(cs);
        }

        // Back to the loads as given: no self weight, values in global axes.
        public virtual void init()
        {
            gravity = null;
            update(new CooSys());
        }
    }

    // Gravity of a load case: the factor vector on the self weight, e.g. (0, 0, -1).
    public class LoadCaseModel : DeepCloneable
    {
        public Vec3d g = new Vec3d();
        public bool g_active;

        public LoadCaseModel() { }

        public LoadCaseModel(LoadCaseModel o) { copy(o); }

        public void copy(LoadCaseModel o) { g = new Vec3d(o.g); g_active = o.g_active; }

        public override DeepCloneable clone(Dictionary<object, object> map) { return new LoadCaseModel(this); }

        public Vec3d gravity_global() { return g; }
        public Vec3d gravity_local(CooSys cs) { return cs.toLocal(g); }

        public Vec3d setGravity(Vec3d v)
        {
            g = new Vec3d(v);
            g_active = true;
            return g;
        }

        public bool g_isActive() { return g_active; }
        public bool g_isActive(bool v) { g_active = v; return g_active; }
    }

    public class LoadCaseHistoryEntry
    {
        public int lc_ind;
        public double lc_fac;

        public LoadCaseHistoryEntry(int lc_ind, double lc_fac) { this.lc_ind = lc_ind; this.lc_fac = lc_fac; }
    }
}
