/*
 * Measures how well one section serves a group of elements that share it. CroSecState.utilization
 * builds, through make(), a checker for the kind of section (beam or shell, elastic or plastic).
 * It runs that checker over each element's collected forces with that element's buckling lengths
 * and returns the largest result divided by the target utilization. The checker keeps the details
 * of its governing element, which a CroSecStateVisitor reads afterwards through accept().
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace feb.kernel
{
    /// <summary>
    /// Kernel: cross-section states (elastic, plastic, simplified EC3) of element groups, their implementations and visitors.
    /// The check of one kind of section (beam or shell, elastic or plastic) with the details of its governing result.
    /// </summary>
    public abstract class CroSecStateImp
    {
        public UtilDetailsEC3 util = new UtilDetailsEC3();
        public CalcDetailsEC3 calc = new CalcDetailsEC3();

        public abstract double check(ElementCroSec c, List<double[]>[] forces, EC3Params p);
        public abstract void accept(CroSecStateVisitor v);

        // Keeps the details of the larger of the results so far and this one.
        protected double beam(ElementCroSec c, List<double[]>[] f, EC3Params p)
        {
            UtilDetailsEC3 u = new UtilDetailsEC3();
            CalcDetailsEC3 d = new CalcDetailsEC3();
            double r = EC3.checkBeam((Truss3DCroSec)c, f, p, u, d);
            // Ties go to the later check. Since utilization() makes a new checker for each
            // section, the kept details cover only the elements checked with that section.
            if (r >= util.util()) { util.copy(u); calc.copy(d); }
            return r;
        }
    }

    public class CroSecStateImp_LinearElastic_Beam_EC3 : CroSecStateImp
    {
        public override double check(ElementCroSec c, List<double[]>[] f, EC3Params p) { return beam(c, f, p); }
        /// <summary>
        /// Each class overrides accept so that this has its own static type and the matching visit
        /// overload is chosen.
        /// </summary>
        public override void accept(CroSecStateVisitor v) { v.visit(this); }
    }

    public class CroSecStateImp_Plastic_Beam_EC3 : CroSecStateImp_LinearElastic_Beam_EC3
    {
        public override void accept(CroSecStateVisitor v) { v.visit(this); }
    }

    public class CroSecStateImp_LinearElastic_Beam_EC3_Simplified : CroSecStateImp_LinearElastic_Beam_EC3
    {
        public override void accept(CroSecStateVisitor v) { v.visit(this); }
    }

    public class CroSecStateImp_Plastic_Beam_EC3_Simplified : CroSecStateImp_LinearElastic_Beam_EC3
    {
        public override void accept(CroSecStateVisitor v) { v.visit(this); }
    }

    public class CroSecStateImp_LinearElastic_Shell : CroSecStateImp
    {
        /// <summary>
        /// Returns the running maximum, which it also stores as the cross-section utilization, not
        /// this call's result alone.
        /// </summary>
        public override double check(ElementCroSec c, List<double[]>[] f, EC3Params p) { return util.crosec = Math.Max(util.crosec, EC3.checkShell((Surface3DCroSec)c, f, p.plastic, p.gm0)); }
        public override void accept(CroSecStateVisitor v) { v.visit(this); }
    }

    public class CroSecStateImp_Plastic_Shell : CroSecStateImp_LinearElastic_Shell
    {
        public override void accept(CroSecStateVisitor v) { v.visit(this); }
    }

    /// <summary>
    /// The default visits do nothing, so a visitor overrides only the kinds it reads.
    /// </summary>
    public class CroSecStateVisitor
    {
        public virtual void visit(CroSecStateImp_LinearElastic_Beam_EC3_Simplified s) { }
        public virtual void visit(CroSecStateImp_Plastic_Beam_EC3_Simplified s) { }
        public virtual void visit(CroSecStateImp_LinearElastic_Beam_EC3 s) { }
        public virtual void visit(CroSecStateImp_Plastic_Beam_EC3 s) { }
        public virtual void visit(CroSecStateImp_LinearElastic_Shell s) { }
        public virtual void visit(CroSecStateImp_Plastic_Shell s) { }
    }

    // Reads the utilization and calculation details of the visited state.
    public class CroSecStateVisitor_EC3 : CroSecStateVisitor
    {
        public UtilDetailsEC3 util = new UtilDetailsEC3();
        public CalcDetailsEC3 calc = new CalcDetailsEC3();

        void take(CroSecStateImp s) { util.copy(s.util); calc.copy(s.calc); }
        public override void visit(CroSecStateImp_LinearElastic_Beam_EC3_Simplified s) { take(s); }
        public override void visit(CroSecStateImp_Plastic_Beam_EC3_Simplified s) { take(s); }
        public override void visit(CroSecStateImp_LinearElastic_Beam_EC3 s) { take(s); }
        public override void visit(CroSecStateImp_Plastic_Beam_EC3 s) { take(s); }
        public override void visit(CroSecStateImp_LinearElastic_Shell s) { take(s); }
        public override void visit(CroSecStateImp_Plastic_Shell s) { take(s); }
    }

    // Design state of elements that share one section: their utilization under collected actions for a given section.
    public abstract class CroSecState : DeepCloneable
    {
        public List<Element> elems = new List<Element>();
        /// <summary>
        /// When false, every element's check gets no buckling lengths.
        /// </summary>
        public bool canBuckle = true;
        public double target = 1;
        public EC3Params prm = new EC3Params();
        public CroSecStateImp imp;

        public virtual void init(List<Element> es, bool can_buckle) { elems = new List<Element>(es); canBuckle = can_buckle; }

        protected abstract CroSecStateImp make(ElementCroSec c);

        // Largest utilization of the elements with section c, relative to the target utilization.
        public double utilization(CSForceSource a, BucklingLength bkl, ElementCroSec c)
        {
            // A new checker for each call, so after a search imp holds the details of the last
            // section tried.
            imp = make(c);
            double u = 0;
            // A section that is neither a Surface3DCroSec nor a Truss3DCroSec gets no checker, and
            // the result is 0.
            if (imp != null)
                foreach (Element e in elems)
                {
                    // Duplicated per element, so one element's buckling lengths do not remain in
                    // prm for the next.
                    EC3Params p = prm.dup();
                    p.bkl = canBuckle && bkl != null ? bkl.lengths(a.model, e) : null;
                    u = Math.Max(u, imp.check(c, a.forces(e), p));
                }
            // Example: a largest utilization of 0.72 with target 0.8 gives 0.9.
            return u / target;
        }

        public void accept(CroSecStateVisitor v) { if (imp != null) imp.accept(v); }

        public void copy(CroSecState o)
        {
            // imp is shared, not copied; the parameters are duplicated.
            elems = new List<Element>(o.elems); canBuckle = o.canBuckle; target = o.target; prm = o.prm.dup(); imp = o.imp;
        }

        public override DeepCloneable clone(Dictionary<object, object> map)
        {
            CroSecState s = (CroSecState)MemberwiseClone();
            s.copy(this);
            // With a clone map, each element is replaced through the map; without one, the clone
            // keeps the same elements in a new list.
            if (map != null) s.elems = elems.Select(e => dc(e, map)).ToList();
            return s;
        }
    }

    public class ElasticCroSecState_EC3 : CroSecState
    {
        public ElasticCroSecState_EC3(List<Element> es, bool can_buckle, double target_util, double gamma_m0, double gamma_m1, double zg, double eps)
        {
            init(es, can_buckle); target = target_util;
            prm = new EC3Params { gm0 = gamma_m0, gm1 = gamma_m1, zg = zg, eps = eps };
        }

        protected override CroSecStateImp make(ElementCroSec c)
        {
            if (c is Surface3DCroSec) return new CroSecStateImp_LinearElastic_Shell();
            return c is Truss3DCroSec ? new CroSecStateImp_LinearElastic_Beam_EC3() : null;
        }
    }

    public class PlasticCroSecState_EC3 : ElasticCroSecState_EC3
    {
        /// <summary>
        /// The base constructor builds prm before this body sets the plastic flag on it.
        /// </summary>
        public PlasticCroSecState_EC3(List<Element> es, bool can_buckle, double target_util, double gamma_m0, double gamma_m1, double zg, double eps)
            : base(es, can_buckle, target_util, gamma_m0, gamma_m1, zg, eps) { prm.plastic = true; }

        protected override CroSecStateImp make(ElementCroSec c)
        {
            if (c is Surface3DCroSec) return new CroSecStateImp_Plastic_Shell();
            return c is Truss3DCroSec ? new CroSecStateImp_Plastic_Beam_EC3() : null;
        }
    }

    // Plastic cross-section check with flexural buckling only (no lateral torsional buckling, interaction factors 1).
    public class PlasticCroSecState_EC3_Simplified : CroSecState
    {
        public PlasticCroSecState_EC3_Simplified(List<Element> es, bool can_buckle, double target_util)
        {
            init(es, can_buckle); target = target_util;
            // Only the plastic and simplified flags are set; the partial factors and the other
            // parameters keep the defaults of EC3Params.
            prm = new EC3Params { plastic = true, simplified = true };
        }

        protected override CroSecStateImp make(ElementCroSec c)
        {
            if (c is Surface3DCroSec) return new CroSecStateImp_Plastic_Shell();
            return c is Truss3DCroSec ? new CroSecStateImp_Plastic_Beam_EC3_Simplified() : null;
        }
    }

    public static class DesignUtil
    {
        // Buckling lengths (y, z, lateral torsional) of element e of model m.
        public static double[] lengths(this BucklingLength b, Model m, Element e)
        {
            // Uses the element's own index while it still points at e in the model, otherwise
            // searches the list; an element that is not in the model gets null lengths.
            int i = e.ind_ >= 0 && e.ind_ < b.len.Length && m.elements[e.ind_] == e ? e.ind_ : m.elements.IndexOf(e);
            return i < 0 ? null : b.len[i];
        }
    }
}
