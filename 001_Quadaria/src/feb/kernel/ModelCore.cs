/*
 * Holds the finite element model's parts, its per-load-case gravity, the states and the result
 * flags. Each add call sets an item's index to its list position. lcNum keeps the model's, nodes'
 * and elements' load-case lists at the same length. initState builds one state per load case and
 * brings the element and node loads into their axes, then clears the result flags through touch.
 * copy clones every part through one shared map and drops the cached state collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace feb.kernel
{
    // The finite element model: its parts, the load cases with their gravity, the states (one per load case) and flags.
    public partial class Model : DeepCloneable
    {
        public List<Eccentricity> eccs = new List<Eccentricity>();
        public List<Joint> joints = new List<Joint>();
        public List<ShellMesh> meshes = new List<ShellMesh>();
        public List<object> constraints = new List<object>();
        public List<LoadCaseModel> lcms = new List<LoadCaseModel>();
        public List<ModelState> states = new List<ModelState>();
        public ModelState initial;
        /// <summary>
        /// f2m divides the nodal masses in weight().
        /// </summary>
        public double f2m = 1, soft_kill_fac = 1e-6;
        public bool disp_ready, forces_ready, loads_active = true;
        /// <summary>
        /// Built lazily by statesCollection; copy and initState drop it so it is rebuilt.
        /// </summary>
        ModelStateCollection coll;

        // Eccentricity 0 is the default one (none).
        public Model(int lc_num)
        {
            eccs.Add(new Eccentricity());
            eccs[0].ind_ = 0;
            // Creates lc_num LoadCaseModels with gravity off.
            lcNum(lc_num);
        }

        public Model() : this(1) { }

        /// <summary>
        /// Each add call sets the index from list position, so the indices follow the order of the
        /// given lists.
        /// </summary>
        public Model(List<Node> ns, List<Element> es, List<Material> ms, List<ElementCroSec> cs, List<BoundaryCondition> bs, int lc_num) : this(lc_num)
        {
            foreach (Node n in ns) add(n);
            foreach (Material m in ms) add(m);
            foreach (ElementCroSec c in cs) add(c);
            foreach (Element e in es) add(e);
            foreach (BoundaryCondition b in bs) add(b);
        }

        public Model(Model o, Dictionary<object, object> map) { copy(o, map); }

        public override DeepCloneable clone(Dictionary<object, object> map) { return new Model(this, map); }

        // A copy whose parts are cloned through map (a fresh map if null), so shared parts stay shared.
        public void copy(Model o, Dictionary<object, object> map)
        {
            // The map is keyed by source object, so dc can reuse a clone and an object referenced
            // from several lists is cloned only once.
            if (map == null) map = newMap();
            // Lets references back to the source model resolve to this copy.
            map[o] = this;
            numLC = o.numLC;
            nodes = o.nodes.Select(x => dc(x, map)).ToList();
            materials = o.materials.Select(x => dc(x, map)).ToList();
            crosecs = o.crosecs.Select(x => dc(x, map)).ToList();
            eccs = o.eccs.Select(x => dc(x, map)).ToList();
            elements = o.elements.Select(x => dc(x, map)).ToList();
            bcs = o.bcs.Select(x => dc(x, map)).ToList();
            joints = o.joints.Select(x => dc(x, map)).ToList();
            meshes = o.meshes.Select(x => dc(x, map)).ToList();
            // Only the list is new; the constraint objects are shared with the source.
            constraints = new List<object>(o.constraints);
            lcms = o.lcms.Select(x => dc(x, map)).ToList();
            states = o.states.Select(x => dc(x, map)).ToList();
            initial = dc(o.initial, map);
            f2m = o.f2m; soft_kill_fac = o.soft_kill_fac;
            disp_ready = o.disp_ready; forces_ready = o.forces_ready; loads_active = o.loads_active;
            coll = null;
        }

        public int lcNum() { return numLC; }

        /// <summary>
        /// Grows lcms with fresh load cases that have gravity off, or trims them. For example,
        /// going from 3 to 1 also cuts every element's lcs to 1. With n=0 the lists are emptied and
        /// loadCase is not called.
        /// </summary>
        public int lcNum(int n)
        {
            numLC = n;
            while (lcms.Count < n) lcms.Add(new LoadCaseModel());
            if (lcms.Count > n) lcms.RemoveRange(n, lcms.Count - n);
            foreach (Node x in nodes) x.lcNum(n);
            foreach (Element e in elements)
            {
                if (n > 0) e.loadCase(n - 1);
                if (e.lcs.Count > n) e.lcs.RemoveRange(n, e.lcs.Count - n);
            }
            return numLC;
        }

        /// <summary>
        /// An lc outside 0..lcNum()-1 throws ArgumentOutOfRangeException.
        /// </summary>
        public LoadCaseModel loadCase(int lc) { return lcms[lc]; }

        // Results no longer match the model.
        public void touch() { disp_ready = false; forces_ready = false; }

        public bool displacementsReady(bool flg) { disp_ready = flg; return disp_ready; }
        public bool displacementsReady() { return disp_ready; }
        public bool memberForcesReady() { return forces_ready; }
        public bool memberForcesReady(bool flg) { forces_ready = flg; return forces_ready; }

        public int add(Node n)
        {
            n.ind = nodes.Count;
            // A node keeps any extra load cases it already has beyond numLC.
            n.lcNum(Math.Max(numLC, n.lcs.Count));
            nodes.Add(n);
            return n.ind;
        }

        public int add(List<Node> ns) { int r = -1; foreach (Node n in ns) r = add(n); return r; }

        public int add(Element e)
        {
            e.ind(elements.Count);
            // Called with the last load-case index, as lcNum does for existing elements.
            if (numLC > 0) e.loadCase(numLC - 1);
            elements.Add(e);
            return elements.Count - 1;
        }

        public int add(List<Element> es) { int r = -1; foreach (Element e in es) r = add(e); return r; }

        public int add(ShellMesh m) { meshes.Add(m); return meshes.Count - 1; }
        public int addConstraint(object c) { constraints.Add(c); return constraints.Count - 1; }
        public int add(ElementCroSec c) { c.ind(crosecs.Count); crosecs.Add(c); return crosecs.Count - 1; }
        public int add(Material m) { m.ind(materials.Count); materials.Add(m); return materials.Count - 1; }
        /// <summary>
        /// Boundary conditions get no index, unlike the other parts.
        /// </summary>
        public int add(BoundaryCondition b) { bcs.Add(b); return bcs.Count - 1; }
        public int add(Eccentricity e) { e.ind_ = eccs.Count; eccs.Add(e); return e.ind_; }
        public int add(Joint j) { j.ind(joints.Count); joints.Add(j); return j.ind(); }
        public int add(List<Joint> js) { int r = -1; foreach (Joint j in js) r = add(j); return r; }

        // Diagonal of the nodes' bounding box, 1 for an empty or point-like model.
        public double characteristicLength()
        {
            if (nodes.Count == 0) return 1;
            Vec3d mi = new Vec3d(nodes[0].pos), ma = new Vec3d(nodes[0].pos);
            foreach (Node n in nodes)
                for (int i = 0; i < 3; i++) { mi[i] = Math.Min(mi[i], n.pos[i]); ma[i] = Math.Max(ma[i], n.pos[i]); }
            // For example, nodes at (0,0,0) and (3,4,0) give 5; coincident nodes give 0, which
            // becomes 1.
            double d = Vec3d.dist(mi, ma);
            return d > 0 ? d : 1;
        }

        public int numberOfTriShells() { return elements.Count(e => e is TriShell3D); }

        public ModelStateCollection statesCollection() { return coll ?? (coll = new ModelStateCollection(this)); }

        // lc < 0 (all_loadcases) sets every load case.
        public void gravity(Vec3d g, int lc = 0)
        {
            // setGravity also switches gravity on for that load case.
            if (lc < 0) foreach (LoadCaseModel l in lcms) l.setGravity(g);
            else loadCase(lc).setGravity(g);
        }

        /// <summary>
        /// Clears and deactivates gravity in every load case.
        /// </summary>
        public void remove_gravity() { foreach (LoadCaseModel l in lcms) { l.g = new Vec3d(); l.g_active = false; } }

        // Self weight of the active elements (length x area x specific weight) and of the point masses, kN.
        public double weight()
        {
            // Skips inactive and soft-killed elements, but counts every node's mass, converted to
            // force by dividing by f2m.
            double w = elements.Where(e => e.active && !e.soft_killed).Sum(e => e.weight());
            return w + nodes.Sum(n => n.mass) / f2m;
        }

        // The weight in load case lc: scaled by the length of its gravity vector, 0 without gravity.
        public double weight(int lc) { return lcms[lc].g_isActive() ? weight() * lcms[lc].g.length() : 0; }

        // One state per load case, reactions per load case, element loads brought into the element axes with their self weight.
        public void initState(object mapper = null)
        {
            // Replaces all states; each one starts as a copy of initial when that is set.
            states = new List<ModelState>();
            for (int lc = 0; lc < numLC; lc++)
            {
                ModelState s = new ModelState(this, mapper);
                if (initial != null) s.copyNII(initial);
                states.Add(s);
            }
            // One zero reaction per load case for every boundary condition.
            foreach (BoundaryCondition b in bcs) b.reactions = new List<double>(new double[numLC]);
            foreach (Element e in elements)
                for (int lc = 0; lc < numLC; lc++) e.loadCase(lc).update(lcms[lc], e.weight_per_unit(), e.cs);
            foreach (Node n in nodes)
                foreach (LoadCaseNode l in n.lcs)
                    foreach (LoadPoint p in l.loads) p.update(n.cs);
            // Results and the cached collection no longer match the fresh states.
            coll = null;
            touch();
        }

        public void initInitialState(ModelState s)
        {
            // Kept for later initState calls and copied into the existing states now.
            initial = s;
            foreach (ModelState x in states) x.copyNII(s);
        }

        // Moves the nodes by factor x the displacements of load case lc in model m (optionally projected).
        public void updatePosition(Model m, double factor, Vec3dProjector proj = null, int lc = 0)
        {
            // The displacements can come from another model m; nodes are matched by index, and the
            // loop stops at the shorter list. A factor of 0.5 moves each node by half its
            // displacement.
            ModelState s = m.states[lc];
            for (int i = 0; i < nodes.Count && i < s.nodeStates.Count; i++)
            {
                Vec3d d = s.nodeStates[i].disp_trans_global();
                if (proj != null) d = proj.project(d);
                nodes[i].pos = nodes[i].pos + d * factor;
            }
            foreach (Element e in elements) e.updatePosition();
        }

        // Reactions from the node states: internal minus external force at the supported dof.
        public void updateReactions()
        {
            // For each load case, a boundary condition on dof 0-5 gets fint minus fext at its
            // node; a node with no state is skipped.
            for (int lc = 0; lc < states.Count; lc++)
                foreach (BoundaryCondition b in bcs)
                {
                    NodeState s = states[lc].nodeState(b.node_ind);
                    if (s != null && b.dof < 6) b.reaction(lc, s.fint[b.dof] - s.fext[b.dof]);
                }
        }

        public double force_to_mass_conversion_factor() { return f2m; }
        public double force_to_mass_conversion_factor(double v) { f2m = v; return f2m; }

        public bool loadsActive() { return loads_active; }

        // Switches the loads off; returns whether they were on.
        public bool loadsDeactivate() { bool r = loads_active; loads_active = false; return r; }

        public double softKillFactor() { return soft_kill_fac; }
        public double softKillFactor(double v) { soft_kill_fac = v; return soft_kill_fac; }
    }
}
