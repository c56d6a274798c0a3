using System;
using System.Collections.Generic;
using System.Linq;

namespace feb.kernel
{
    // Buckling lengths of the line elements: the given values (> 0), else the length of the straight member the element
    // belongs to (collinear line elements joined at unsupported nodes with no other element).
    public class BucklingLength
    {
        public double[][] len;

        public BucklingLength(Model m)
        {
            Dictionary<Node, List<ElementStraightLine>> at = new Dictionary<Node, List<ElementStraightLine>>();
            foreach (ElementStraightLine e in m.elements.OfType<ElementStraightLine>().Where(e => !(e is Spring3D)))
                foreach (Node n in e.nodes)
                {
                    if (!at.ContainsKey(n)) at[n] = new List<ElementStraightLine>();
                    at[n].Add(e);
                }
            HashSet<int> supported = new HashSet<int>(m.bcs.Select(b => b.node_ind));
            len = new double[m.elements.Count][];
            for (int i = 0; i < m.elements.Count; i++)
            {
                ElementStraightLine e = m.elements[i] as ElementStraightLine;
                if (e == null || e is Spring3D) { len[i] = new double[3]; continue; }
                double est = e.length() + walk(e, e.nodes[0], at, supported) + walk(e, e.nodes[1], at, supported);
                len[i] = new[] { e.bkl_y > 0 ? e.bkl_y : est, e.bkl_z > 0 ? e.bkl_z : est, e.bkl_lt > 0 ? e.bkl_lt : est };
            }
        }

        // Length of the member beyond node n, coming from element e.
        static double walk(ElementStraightLine e, Node n, Dictionary<Node, List<ElementStraightLine>> at, HashSet<int> supported)
        {
            double l = 0;
            HashSet<Element> seen = new HashSet<Element> { e };
            while (!supported.Contains(n.ind) && at[n].Count == 2)
            {
                ElementStraightLine f = at[n].First(x => x != e);
                if (seen.Contains(f) || Math.Abs(f.cs.ax[0].dot(e.cs.ax[0])) < 1 - 1e-6) break;
                l += f.length(); seen.Add(f);
                n = f.nodes[0] == n ? f.nodes[1] : f.nodes[0];
                e = f;
            }
            return l;
        }

        public void zeroElementBucklingLength(int i) { len[i] = new double[3]; }
    }
}
