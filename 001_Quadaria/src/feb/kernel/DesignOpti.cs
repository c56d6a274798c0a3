/*
 * Chooses sections for groups of elements by checking each candidate's utilization under collected
 * forces. A checker (a UtilChecker, or a CroSecState reached through an ElementDesigner) takes an
 * element, a section and the forces of a CSForceCollection or ActionVisitor and returns a
 * utilization. A family iterator walks the weight-ordered candidates, linearly or by bisection,
 * and keeps the lightest sufficient one. DesignLoop.optimize drives the search. Each pass
 * reanalyses the response, collects the forces again and lets every group choose, until a pass
 * changes nothing. It then steps sections up for displacement, and at the end collects forces
 * again for the sections finally chosen.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace feb.kernel
{
    /// <summary>
    /// Kernel: utilization checkers, section families with linear / bisection search, and the section optimisation loops.
    /// Checkers of an element with a given section under the forces of a collection (EN 1993-1-1).
    /// </summary>
    public abstract class UtilChecker : DeepCloneable
    {
        /// <summary>
        /// Forces of the elements under check; CSOptiElement_FamilyBased.optimize replaces it with
        /// the loop's collection before it searches.
        /// </summary>
        public CSForceCollection action;
        /// <summary>
        /// When null, the check gets no buckling lengths.
        /// </summary>
        public BucklingLength bkl;

        public abstract double visitForUtilization(Element e, ElementCroSec c);
        public abstract void accept(UtilCheckerVisitor v);

        public virtual void copy(UtilChecker o, Dictionary<object, object> map) { action = o.action; bkl = o.bkl; }

        /// <summary>
        /// Shallow copy first; copy() then gives the clone its own parameters and details, while it
        /// shares the force collection and the buckling lengths.
        /// </summary>
        public override DeepCloneable clone(Dictionary<object, object> map) { UtilChecker c = (UtilChecker)MemberwiseClone(); c.copy(this, map); return c; }
    }

    // Elastic check with flexural buckling only (partial factors 1); shells by the strength criterion of their layers.
    public class UtilChecker_EC3_Simple_Elastic : UtilChecker
    {
        /// <summary>
        /// Shared defaults; each check works on a duplicate, so one element's buckling lengths
        /// never stay in here.
        /// </summary>
        public EC3Params prm = new EC3Params { simplified = true };
        public UtilDetailsEC3 util = new UtilDetailsEC3();
        public CalcDetailsEC3 calc = new CalcDetailsEC3();
        /// <summary>
        /// Utilization and compression flag of the last visited element, kept for callers that read
        /// the checker afterwards.
        /// </summary>
        public double u;
        public bool compr;

        public UtilChecker_EC3_Simple_Elastic(CSForceCollection a, BucklingLength b) { action = a; bkl = b; }

        public override double visitForUtilization(Element e, ElementCroSec c)
        {
            List<double[]>[] f = action.forces(e);
            // Duplicated so that setting bkl below leaves prm unchanged for the next element's
            // check.
            EC3Params p = prm.dup();
            p.bkl = bkl == null ? null : bkl.lengths(action.model, e);
            UtilDetailsEC3 ud = new UtilDetailsEC3();
            CalcDetailsEC3 cd = new CalcDetailsEC3();
            // Any sample with a negative normal force, in any load case, marks compression
            // (tension is positive); shells never count.
            compr = e is ElementStraightLine && f.Any(s => s.Any(x => x[0] < 0));
            // Shells are checked layer by layer and the result is also stored as the cross-section
            // utilization; Truss3DCroSec sections take the beam check; any other section gives 0.
            if (c is Surface3DCroSec sc) u = ud.crosec = EC3.checkShell(sc, f, p.plastic, p.gm0);
            else u = c is Truss3DCroSec t ? EC3.checkBeam(t, f, p, ud, cd) : 0;
            // The details are filled in fresh objects first and copied afterwards, so the fields
            // always describe one whole check; UtilCheckerVisitor_EC3 reads them from here.
            util.copy(ud); calc.copy(cd);
            return u;
        }

        public override void accept(UtilCheckerVisitor v) { v.visit(this); }

        public override void copy(UtilChecker o, Dictionary<object, object> map)
        {
            base.copy(o, map);
            if (o is UtilChecker_EC3_Simple_Elastic s)
            {
                // Copies by value, so a cloned checker can run without touching the details of the
                // original.
                prm = s.prm.dup(); util = new UtilDetailsEC3().copy(s.util); calc = new CalcDetailsEC3().copy(s.calc); u = s.u; compr = s.compr;
            }
        }
    }

    public class UtilChecker_EC3_Elastic : UtilChecker_EC3_Simple_Elastic
    {
        public UtilChecker_EC3_Elastic(CSForceCollection a, BucklingLength b, double gamma_m0, double gamma_m1, bool sway) : base(a, b)
        {
            // Replaces the simplified defaults with a full parameter set; the plastic subclass
            // edits this object after this line has run.
            prm = new EC3Params { gm0 = gamma_m0, gm1 = gamma_m1, sway = sway };
        }
    }

    public class UtilChecker_EC3_Plastic : UtilChecker_EC3_Elastic
    {
        public UtilChecker_EC3_Plastic(CSForceCollection a, BucklingLength b, double gamma_m0, double gamma_m1, bool sway) : base(a, b, gamma_m0, gamma_m1, sway)
        {
            // Runs after the elastic constructor has built prm, so the plastic flag lands on the
            // final parameter set.
            prm.plastic = true;
        }
    }

    /// <summary>
    /// The default visit does nothing, so a visitor overrides only the checker kinds it reads.
    /// </summary>
    public class UtilCheckerVisitor
    {
        public virtual void visit(UtilChecker_EC3_Simple_Elastic c) { }
    }

    // Reads the utilization and calculation details of the last check of the visited checker.
    public class UtilCheckerVisitor_EC3 : UtilCheckerVisitor
    {
        public UtilDetailsEC3 util = new UtilDetailsEC3();
        public CalcDetailsEC3 calc = new CalcDetailsEC3();

        public override void visit(UtilChecker_EC3_Simple_Elastic c) { util.copy(c.util); calc.copy(c.calc); }
    }

    public class CSFamilyItem
    {
        public ElementCroSec crosec;
        public int uid;

        public CSFamilyItem(ElementCroSec c, int uid) { crosec = c; this.uid = uid; }
    }

    // Sections to choose from, ordered from light to heavy, walked linearly or by bisection.
    public class CSFamily
    {
        public List<CSFamilyItem> items = new List<CSFamilyItem>();
        public bool bisection;

        public void add(ElementCroSec c, int uid)
        {
            // Inserts after the last item of equal or lower weight, which keeps the list sorted
            // and equal weights in the order they were added. Example: weights 10, 20, 20, 30 and
            // a new 20 give 2 + 1 = 3; a new lightest item gets -1 + 1 = 0.
            int i = items.FindLastIndex(x => x.crosec.weight_per_unit() <= c.weight_per_unit()) + 1;
            items.Insert(i, new CSFamilyItem(c, uid));
        }

        /// <summary>
        /// Each search gets a fresh iterator over the family's own item list.
        /// </summary>
        public CSFamilyIterator croSecIter() { return bisection ? new CSFamilyBisectionIterator(items) : new CSFamilyLinearIterator(items); }
    }

    public class Beam3D_CSFamily : CSFamily { }

    public class TriShell3D_CSFamily : CSFamily { }

    // Walks the items from the lightest on and stops at the first sufficient one.
    public class CSFamilyIterator
    {
        public List<CSFamilyItem> items;
        public int cur;
        public CSFamilyItem last;

        public CSFamilyIterator(List<CSFamilyItem> items) { this.items = items; }

        public virtual void first() { cur = 0; last = null; }
        public virtual void next() { cur++; }
        public virtual bool isDone() { return cur >= items.Count; }
        public CSFamilyItem currentItem() { return items[cur]; }
        /// <summary>
        /// Moving cur past the end stops a linear walk at its first sufficient item, and the loop's
        /// following next() keeps it there.
        /// </summary>
        public virtual void currentItemSuffices() { last = items[cur]; cur = items.Count; }
        public bool sufficientItemEncountered() { return last != null; }
        public CSFamilyIterator clone() { return (CSFamilyIterator)MemberwiseClone(); }
    }

    public class CSFamilyLinearIterator : CSFamilyIterator
    {
        public CSFamilyLinearIterator(List<CSFamilyItem> items) : base(items) { }
    }

    // Halves the range of items: a sufficient item moves the upper end below it, an insufficient one the lower end above it.
    public class CSFamilyBisectionIterator : CSFamilyIterator
    {
        /// <summary>
        /// Inclusive index range still to search; ok records whether the current item sufficed,
        /// which decides the side next() drops.
        /// </summary>
        int lo, hi;
        bool ok;

        public CSFamilyBisectionIterator(List<CSFamilyItem> items) : base(items) { }

        /// <summary>
        /// With no items, hi is -1 and isDone is true at once, so currentItem is never read.
        /// </summary>
        public override void first() { lo = 0; hi = items.Count - 1; last = null; ok = false; cur = (lo + hi) / 2; }
        /// <summary>
        /// Example with five items: item 2 suffices, so hi = 1 and cur = 0; item 0 fails, so lo = 1
        /// and cur = 1; item 1 suffices, so hi = 0, and lo &gt; hi ends the search with item 1 in
        /// last. The result is the lightest sufficient item when sufficiency never drops as weight
        /// grows.
        /// </summary>
        public override void next() { if (ok) hi = cur - 1; else lo = cur + 1; ok = false; cur = (lo + hi) / 2; }
        public override bool isDone() { return lo > hi; }
        /// <summary>
        /// Only records the result; the range shrinks in next().
        /// </summary>
        public override void currentItemSuffices() { last = items[cur]; ok = true; }
    }

    // A group of elements that get one section of a family: the lightest one whose utilization is within the target.
    public class CSOptiElement
    {
        public List<Element> elems = new List<Element>();
        public CSFamily family;
        public UtilChecker checker;
        /// <summary>
        /// Utilizations are divided by this, so 0.9 accepts a section whose largest utilization is
        /// at most 0.9.
        /// </summary>
        public double target = 1;
        public CSFamilyItem opti;
        public bool changed;

        public virtual void optimize(CSForceCollection a, int[] n_changes, int[] n_insufficient) { }

        public void setElementCroSec(ElementCroSec c) { foreach (Element e in elems) e.crosec = c; }

        // Sets the next heavier section of the family; false if there is none.
        public bool stepUp()
        {
            // With no section chosen yet, or one that is not in the family, i is -1 and the
            // lightest item is set.
            int i = opti == null ? -1 : family.items.IndexOf(opti);
            if (i + 1 >= family.items.Count) return false;
            opti = family.items[i + 1]; setElementCroSec(opti.crosec); changed = true;
            return true;
        }
    }

    public class CSOptiElement_FamilyBased : CSOptiElement
    {
        public CSOptiElement_FamilyBased(IEnumerable<Element> es, CSFamily f, UtilChecker c, double target)
        {
            elems = es.ToList(); family = f; checker = c; this.target = target;
        }

        /// <summary>
        /// The worst element of the group decides. Example: utilizations 0.6 and 0.85 with target
        /// 0.9 give 0.85 / 0.9 = 0.94, which suffices.
        /// </summary>
        double utilization(ElementCroSec c) { return elems.Max(e => checker.visitForUtilization(e, c)) / target; }

        public override void optimize(CSForceCollection a, int[] n_changes, int[] n_insufficient)
        {
            if (a != null) checker.action = a;
            CSFamilyIterator it = family.croSecIter();
            for (it.first(); !it.isDone(); it.next()) if (utilization(it.currentItem().crosec) <= 1) it.currentItemSuffices();
            // If no item suffices, the heaviest is used and the group counts as insufficient.
            CSFamilyItem r = it.sufficientItemEncountered() ? it.last : family.items.Last();
            if (!it.sufficientItemEncountered() && n_insufficient != null) n_insufficient[0]++;
            // Compares references: only a different family item counts as a change, and only a
            // change reassigns the elements' sections.
            changed = r != opti;
            if (!changed) return;
            opti = r; setElementCroSec(r.crosec);
            if (n_changes != null) n_changes[0]++;
        }
    }

    public class CSOptiElementBeam : CSOptiElement_FamilyBased
    {
        public CSOptiElementBeam(List<ElementStraightLine> es, Beam3D_CSFamily f, UtilChecker c, double target) : base(es, f, c, target) { }
    }

    public class CSOptiElementShell : CSOptiElement_FamilyBased
    {
        public CSOptiElementShell(List<TriElement> es, TriShell3D_CSFamily f, UtilChecker c, double target) : base(es, f, c, target) { }
    }

    // Design loop of a model: ultimate limit state passes (analyse, collect forces, choose sections) until no section
    // changes, then serviceability passes (one section step up everywhere) while the largest displacement exceeds the
    // target. Returns the number of groups without a sufficient section, or minus the error code of the analysis.
    public abstract class DesignLoop
    {
        public Response response;
        public int maxULS = 10, maxSLS;
        /// <summary>
        /// Displacement limit of the serviceability passes; a value of 0 or less skips them.
        /// </summary>
        public double maxDeform;

        protected abstract void collect();
        protected abstract int designPass(int[] n_changes, int[] n_insufficient);
        protected abstract bool stepUp();

        public int optimize()
        {
            Response r = response;
            // Count of groups without a sufficient section; it is reset each pass, so it reports
            // the last pass that ran.
            int[] ins = { 0 };
            for (int it = 0; it < maxULS; it++)
            {
                r.touch();
                int err = r.updateMemberForces();
                // Errors come back negated, so they never mix with a count of insufficient groups,
                // which is zero or more.
                if (err != 0) return -Math.Abs(err);
                collect();
                int[] ch = { 0 };
                ins[0] = 0;
                // A pass that changes no section ends the loop; otherwise the next pass reanalyses
                // with the new sections, for up to maxULS passes.
                if (designPass(ch, ins) == 0) break;
            }
            for (int it = 0; it < maxSLS && maxDeform > 0; it++)
            {
                r.touch();
                int err = r.updateNodalDisplacements();
                if (err != 0) return -Math.Abs(err);
                // Stops once the displacement is within the limit or no group can step up; each
                // step-up is followed by a new analysis, and these passes leave the insufficient
                // count unchanged.
                if (r.maxDisplacement() <= maxDeform || !stepUp()) break;
            }
            // Final analysis and collection, so that the stored forces belong to the sections
            // finally chosen, whichever loop changed them last.
            r.touch();
            int e = r.updateMemberForces();
            if (e != 0) return -Math.Abs(e);
            collect();
            return ins[0];
        }
    }

    public class CSOptiModel : DesignLoop
    {
        public CSForceCollection actions;
        public List<CSOptiElement> elems = new List<CSOptiElement>();

        public CSOptiModel(Response response, CSForceCollection a, int uls, int sls, double max_deform)
        {
            this.response = response; actions = a; maxULS = uls; maxSLS = sls; maxDeform = max_deform;
        }

        protected override void collect() { actions.update(); }
        /// <summary>
        /// All groups add to one change counter, whose total the loop tests against zero.
        /// </summary>
        protected override int designPass(int[] ch, int[] ins) { foreach (CSOptiElement e in elems) e.optimize(actions, ch, ins); return ch[0]; }
        /// <summary>
        /// |= still calls stepUp on every group after one has succeeded, so all groups step up in
        /// the same pass.
        /// </summary>
        protected override bool stepUp() { bool any = false; foreach (CSOptiElement e in elems) any |= e.stepUp(); return any; }
    }

    // The same loop over element designers that choose from a space of sections with cross-section states.
    public class ModelDesigner : DesignLoop
    {
        public ActionVisitor actions;
        public List<ElementDesigner> designers = new List<ElementDesigner>();
        public BucklingLength bkl;

        public ModelDesigner(Response response, ActionVisitor a, int uls, int sls) { this.response = response; actions = a; maxULS = uls; maxSLS = sls; }

        public void add(CroSecState s, ElementCroSecSpace space) { designers.Add(new ElementDesigner(s, space)); }

        /// <summary>
        /// Collects the forces of every element of any design state, then builds the buckling
        /// lengths anew from the analysed model for this pass.
        /// </summary>
        protected override void collect() { actions.visit(designers.SelectMany(d => ((CroSecState)d.crosecState).elems).ToList()); bkl = new BucklingLength(actions.model); }
        protected override int designPass(int[] ch, int[] ins) { foreach (ElementDesigner d in designers) d.optimize(actions, bkl, ch, ins); return ch[0]; }

        protected override bool stepUp()
        {
            bool any = false;
            foreach (ElementDesigner d in designers)
            {
                // A section that is not in the space gives -1, so the first section of the space
                // is set.
                int i = d.crosecSpace.croSecs.IndexOf(d.crosec);
                if (i + 1 < d.crosecSpace.croSecs.Count) { d.setCroSec(d.crosecSpace.croSecs[i + 1]); any = true; }
            }
            return any;
        }

        /// <summary>
        /// Index of the first designer that holds an element with model index ind, or -1.
        /// </summary>
        public int elemInd2DesignSpaceInd(int ind) { return designers.FindIndex(d => d.elems.Any(e => e.ind_ == ind)); }

        /// <summary>
        /// &amp;&amp; binds before ||, so a designer matches if its current section has index ind
        /// or if any section of its space has it.
        /// </summary>
        public int crosecInd2DesignSpaceInd(int ind) { return designers.FindIndex(d => d.crosec != null && d.crosec.ind_ == ind || d.crosecSpace.croSecs.Any(c => c.ind_ == ind)); }
    }

    public static class ElementDesignerOpti
    {
        // Chooses the first sufficient section of the designer's space (linear or bisection search), else the strongest.
        public static void optimize(this ElementDesigner d, CSForceSource a, BucklingLength bkl, int[] n_changes, int[] n_insufficient)
        {
            CroSecState s = (CroSecState)d.crosecState;
            // On its first optimisation the designer takes the state's elements if it has none.
            if (d.elems.Count == 0) d.elems.AddRange(s.elems);
            List<ElementCroSec> cs = d.crosecSpace.croSecs;
            // The space's iterator searches by index with this predicate; a negative result means
            // no section suffices.
            int i = d.crosecSpace.iter.first(k => s.utilization(a, bkl, cs[k]) <= 1);
            if (i < 0 && n_insufficient != null) n_insufficient[0]++;
            // If none suffices, the last section of the space is used; an empty space gives null
            // and leaves the designer unchanged.
            ElementCroSec c = i < 0 ? cs.LastOrDefault() : cs[i];
            if (c == null || c == d.crosec) return;
            d.setCroSec(c);
            if (n_changes != null) n_changes[0]++;
        }
    }
}
