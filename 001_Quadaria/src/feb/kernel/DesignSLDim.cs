using System;
using System.Collections.Generic;

namespace feb.kernel
{
    /// <summary>
    /// Kernel: elastic and plastic EC3 utilization of single straight-line elements from the member forces of a response.
    /// Utilization of an element in one load case by EC3.checkBeam, with the estimated buckling lengths where it can buckle;
    /// zg and eps 0 take them from the section and from fy; n_samples is the number of sample points along the element.
    /// </summary>
    public class ElemSLDimElastic
    {
        public Response resp;
        public EC3Params prm;
        public int nSamples;
        BucklingLength bkl;
        readonly Dictionary<int, CSForceCollection> forces = new Dictionary<int, CSForceCollection>();

        public ElemSLDimElastic(Response r, double zg, double eps, double n_samples)
        {
            resp = r; prm = new EC3Params { zg = zg, eps = eps }; nSamples = Math.Max(2, (int)Math.Round(n_samples));
        }

        public double utilization(int fe_id, bool canBuckle, int lc)
        {
            Model m = resp.model();
            Element e = m.elements[fe_id];
            if (!(e is ElementStraightLine) || !(e.crosec is Truss3DCroSec c)) return 0;
            if (!forces.TryGetValue(lc, out CSForceCollection a)) forces[lc] = a = new CSForceCollection(m, null, new List<int> { lc }, nSamples, 1);
            EC3Params p = prm.dup();
            if (canBuckle) p.bkl = (bkl ?? (bkl = new BucklingLength(m))).lengths(m, e);
            return EC3.checkBeam(c, a.forces(e), p, new UtilDetailsEC3(), new CalcDetailsEC3());
        }
    }

    public class ElemSLDimPlastic : ElemSLDimElastic
    {
        public ElemSLDimPlastic(Response r, double zg, double eps, double n_samples) : base(r, zg, eps, n_samples) { prm.plastic = true; }
    }
}
