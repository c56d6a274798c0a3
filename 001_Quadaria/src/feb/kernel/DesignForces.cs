using System;
using System.Collections.Generic;
using System.Linq;

namespace feb.kernel
{
    /// <summary>
    /// Kernel: cross-section forces of elements over load cases (action visitor, force collection) for the design checks.
    /// Cross-section forces of elements in chosen load cases, each case scaled by its factor. A sample of a line element
    /// is (N, Vy, Vz, Mt, My, Mz) at a point of its axis, span loads included; of a surface element the section forces per
    /// unit width (n x, y, xy, m x, y, xy) from the strains and the section it was analysed with.
    /// </summary>
    public class CSForceSource
    {
        public Model model;
        public List<int> lcs;
        public List<double[]> facs;
        public int nSamples;
        protected readonly Dictionary<Element, List<double[]>[]> data = new Dictionary<Element, List<double[]>[]>();

        public CSForceSource(Model m, List<int> lcs, int n_samples, double lc_fac)
        {
            model = m; this.lcs = new List<int>(lcs); nSamples = n_samples;
            facs = lcs.Select(i => new[] { lc_fac }).ToList();
        }

        public CSForceSource(CSForceSource o)
        {
            model = o.model; lcs = new List<int>(o.lcs); nSamples = o.nSamples; facs = o.facs.Select(f => (double[])f.Clone()).ToList();
            lock (o.data) foreach (var kv in o.data) data[kv.Key] = kv.Value;
        }

        // The samples of element e, per load case of this source.
        public List<double[]>[] forces(Element e)
        {
            lock (data)
            {
                if (!data.TryGetValue(e, out List<double[]>[] r)) data[e] = r = collect(e);
                return r;
            }
        }

        public void collect(IEnumerable<Element> es) { lock (data) foreach (Element e in es) data[e] = collect(e); }

        List<double[]>[] collect(Element e)
        {
            List<double[]>[] r = new List<double[]>[lcs.Count];
            for (int k = 0; k < lcs.Count; k++)
            {
                ModelState ms = model.states[lcs[k]];
                double f = facs[k][0];
                r[k] = new List<double[]>();
                if (e is ElementStraightLine l)
                {
                    ElementState s = model.forces_ready && e.ind_ >= 0 && e.ind_ < ms.elemStates.Count ? ms.elemStates[e.ind_] : e.endState(ms, lcs[k], 1, true, null);
                    foreach (double p in l.interiorSamplingPoints(Math.Max(2, nSamples)))
                    {
                        double[] pf = new PointState(p, l, s, false).f, sp = e.spanForces(lcs[k], p);
                        r[k].Add(Enumerable.Range(0, 6).Select(i => (pf[i] + sp[i]) * f).ToArray());
                    }
                }
                else if (e is TriElement)
                    r[k].Add(EC3.resultants((Surface3DCroSec)e.crosec, e.strain(ms, 0)).Select(v => v * f).ToArray());
            }
            return r;
        }

        public int nSamplesOf(Element e) { List<double[]>[] f = forces(e); return f.Length == 0 ? 0 : f[0].Count; }
    }

    // Collects the forces of the visited elements for the given load cases (factor 1).
    public class ActionVisitor : CSForceSource
    {
        public ActionVisitor(Model m, List<int> lcs, int n_points) : base(m, lcs, n_points, 1) { }

        public void visit(List<Element> es) { collect(es.Where(e => e.active)); }
    }

    // The forces of a set of elements (all of the model if none are given) in the load cases with their factor.
    public class CSForceCollection : CSForceSource
    {
        public List<Element> elems;

        public CSForceCollection(Model m, List<Element> es, List<int> lcs, int n_samples, double lc_fac) : base(m, lcs, n_samples, lc_fac) { elems = es; }

        public CSForceCollection(CSForceCollection o) : base(o) { elems = o.elems; }

        public void update()
        {
            lock (data) data.Clear();
            collect((elems ?? model.elements).Where(e => e.active));
        }

        public CSForceIterator iter(Element e, int lc, int pos) { return new CSForceIterator(this, e, lc, pos); }
    }

    // Position of a sample in the forces of an element: load case (index in the collection) and sample index.
    public class CSForceIterator
    {
        public CSForceSource src;
        public Element elem;
        public int lc, pos;

        public CSForceIterator(CSForceSource s, Element e, int lc, int pos) { src = s; elem = e; this.lc = lc; this.pos = pos; }

        public CSForceIterator(CSForceIterator o) { copy(o); }

        public void copy(CSForceIterator o) { src = o.src; elem = o.elem; lc = o.lc; pos = o.pos; }
    }
}
