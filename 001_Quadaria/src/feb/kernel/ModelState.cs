/*
 * Holds the per-node and per-element result arrays of one load case and the steps a solver uses to
 * reset, promote and accumulate iteration and increment parts. The clear and increment methods
 * work in place on these arrays, so their call order decides which values survive a step.
 * ModelStateCollection sums translations over the load case states with factors. Logger is a
 * process-wide switch for messages to standard error plus named counters guarded by a lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace feb.kernel
{
    // The result state of a model in one load case (node and element states), the states of all load cases, the logger.
    public class ModelState : DeepCloneable
    {
        public List<NodeState> nodeStates = new List<NodeState>();
        public List<ElementState> elemStates = new List<ElementState>();
        /// <summary>
        /// Pairs of load case index and factor, appended in call order; init leaves it as is.
        /// </summary>
        public List<LoadCaseHistoryEntry> lcHistory = new List<LoadCaseHistoryEntry>();

        public ModelState() { }

        // The mapper (the solver's dof numbering) does not change the states.
        public ModelState(Model m, object mapper) { init(m); }

        public ModelState(ModelState o, Dictionary<object, object> map) { copy(o, map); }

        public void init(Model m)
        {
            // One state per node and per element, in model order, so index i matches
            // model.nodes[i] or model.elements[i].
            nodeStates = m.nodes.Select(n => new NodeState()).ToList();
            elemStates = m.elements.Select(e => new ElementState(e)).ToList();
        }

        public void copy(ModelState o, Dictionary<object, object> map)
        {
            nodeStates = o.nodeStates.Select(s => (NodeState)s.clone(map)).ToList();
            elemStates = o.elemStates.Select(s => (ElementState)s.clone(map)).ToList();
            // Entries are recreated, so the copy's history does not share objects with the source.
            lcHistory = o.lcHistory.Select(h => new LoadCaseHistoryEntry(h.lc_ind, h.lc_fac)).ToList();
        }

        public override DeepCloneable clone(Dictionary<object, object> map) { return new ModelState(this, map); }

        /// <summary>
        /// Out-of-range indexes give null instead of throwing, so callers that dereference the
        /// result need a valid index.
        /// </summary>
        public NodeState nodeState(int i) { return i >= 0 && i < nodeStates.Count ? nodeStates[i] : null; }
        public ElementState elemState(int i) { return i >= 0 && i < elemStates.Count ? elemStates[i] : null; }

        public void clearNII() { foreach (ElementState s in elemStates) s.zeroNII(); }
        /// <summary>
        /// Pairs by index and stops at the shorter list.
        /// </summary>
        public void copyNII(ModelState o) { for (int i = 0; i < elemStates.Count && i < o.elemStates.Count; i++) elemStates[i].copyNII(o.elemStates[i]); }

        public void addLoadCaseHistoryEntry(int lc_ind, double lc_fac) { lcHistory.Add(new LoadCaseHistoryEntry(lc_ind, lc_fac)); }

        /// <summary>
        /// Clears in place; the arrays keep their length and identity.
        /// </summary>
        static void zero(params double[][] vs) { foreach (double[] v in vs) Array.Clear(v, 0, v.Length); }

        void nodes(Action<NodeState> f) { foreach (NodeState s in nodeStates) f(s); }

        void boundary() { foreach (ElementState s in elemStates) foreach (double[] b in s.boundaryStates) zero(b); }

        // The external force of the iteration becomes that of the increment.
        public void set_BoundaryFextInc() { nodes(s => s.fext_inc = (double[])s.fext_ite.Clone()); }

        public void clear_BoundaryFextIte_DispNatIte()
        {
            nodes(s => zero(s.fext_ite));
            foreach (ElementState s in elemStates) zero(s.dispNatIte);
        }

        // Adds the forces of the iteration to the totals.
        public void incrementElementForces()
        {
            foreach (ElementState s in elemStates) for (int i = 0; i < s.fintNat.Length; i++) s.fintNat[i] += s.fintNatIte[i];
            nodes(s => { for (int i = 0; i < 6; i++) s.fint[i] += s.fint_ite[i]; });
        }

        public void clearElemStateIte()
        {
            foreach (ElementState s in elemStates) { zero(s.fintNatIte, s.dispNatIte); s.clearDispLocIte(); }
        }

        public void clearFintFextIteBoundaryStates() { nodes(s => zero(s.fint_ite, s.fext_ite)); boundary(); }
        public void clearFintFextNodeStates() { nodes(s => zero(s.fint, s.fext)); }
        public void clearFintIteBoundaryStates() { nodes(s => zero(s.fint_ite)); boundary(); }
        public void clearFintIteDispIteBoundaryStates() { nodes(s => zero(s.fint_ite, s.disp_ite)); boundary(); }
        /// <summary>
        /// Zeroes totals and iteration parts of forces, but not displacements.
        /// </summary>
        public void clearFintFextNodal() { nodes(s => zero(s.fint, s.fext, s.fint_ite, s.fext_ite)); }
    }

    // The states of all load cases of a model.
    public class ModelStateCollection
    {
        public Model model;

        public ModelStateCollection(Model m) { model = m; }

        // |projected displacement of node|^2 for the load cases summed with the factors.
        public double squaredNodalDisplacement(int node, List<double> facs, Vec3dProjector proj)
        {
            Vec3d d = new Vec3d();
            // Stops at the shorter of facs and states; e.g. x translations 2 and 1 with factors
            // 1.35 and 1.5 give 4.2, squared 17.64.
            for (int lc = 0; lc < facs.Count && lc < model.states.Count; lc++)
                d = d + model.states[lc].nodeState(node).disp_trans_global() * facs[lc];
            return (proj == null ? d : proj.project(d)).length2();
        }
    }

    public class SystemState
    {
        public ModelState state;
        public object disp;
    }

    public static class Logger
    {
        static bool active;
        static readonly Dictionary<string, int> counters = new Dictionary<string, int>();

        public static void log(string msg) { if (active) Console.Error.WriteLine(msg); }
        public static void activate() { active = true; }
        public static void deactivate() { active = false; }

        public static void incCounter(string name)
        {
            // A missing name leaves n at 0, so the first call stores 1.
            lock (counters) { counters.TryGetValue(name, out int n); counters[name] = n + 1; }
        }

        public static void listCounters()
        {
            lock (counters) foreach (var c in counters) Console.Error.WriteLine(c.Key + ": " + c.Value);
        }

        public static void resetCounters() { lock (counters) counters.Clear(); }
    }
}
