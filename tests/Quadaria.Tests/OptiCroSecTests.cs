using System;
using System.Linq;
using Grasshopper.Kernel;
using Quadaria.CrossSections;
using Quadaria.Models;
using Rhino.Geometry;
using Xunit;

namespace Quadaria.Tests
{
    public class OptiCroSecTests
    {
        // Square box h x h, walls t, sharp corners [cm], in family "F" (told apart by their areas).
        private static GH_Component Box(double h, double t) => Chain.Box(h, h, t).Set("Family", "F").Set("Name", "F");

        // Optimize Cross Section is hidden (an older version kept for saved definitions): created by its type.
        private static GH_Component Opti(GH_Component model, params GH_Component[] crosecs)
        {
            var c = (GH_Component)Activator.CreateInstance(Host.ComponentTypes.Single(t => t.Name == "Component_OptiCroSec_4_OBSOLETE"));
            c.Wire("Model", model);
            foreach (GH_Component cs in crosecs)
                c.Wire("CroSecs", cs);
            return c;
        }

        private static double[] Areas(GH_Component opti) =>
            ((Model)opti.Out("Model").Single()).elems.Select(e => Math.Round(((CroSec_Beam)e.crosec).A, 8)).ToArray();

        [Fact]
        public void EachBeamOfACantileverGetsTheLightestBoxThatHolds()
        {
            // Cantilever of 4 x 1 m along x, fixed at the origin, P = 7 kN down at the tip: the beams carry
            // M = 4P, 3P, 2P, P at their fixed-side ends. Elastic S235: M_Rd = W fy, W = I / (h / 2), fy = 23.5 kN/cm2.
            // S 10 x 0.5: I = (10^4 - 9^4) / 12, M_Rd = 13.47 kNm; M 10 x 1: M_Rd = 23.12 kNm; L 15 x 1: M_Rd = 57.61 kNm.
            // 28 kNm needs L, 21 and 14 kNm need M (14 > 13.47), 7 kNm is held by S.
            GH_Component s = Box(10, 0.5), m = Box(10, 1), l = Box(15, 1);
            var ends = Enumerable.Range(0, 4).SelectMany(i => new[] { Chain.P(i, 0), Chain.P(i + 1, 0) }).ToArray();
            GH_Component a = Chain.Assemble(Chain.Beams(ends), ("CroSec", s.Wire("Material", Host.Create("MatSelect").Set("Name|Ind", "S235"))),
                ("Support", AnalysisModels.Support(AnalysisModels.Fixed, Chain.P(0, 0))),
                ("Load", AnalysisModels.Load(Chain.P(4, 0), new Vector3d(0, 0, -7))));
            // Group identifiers cleared: each beam is sized on its own.
            GH_Component opti = Opti(a, l, s, m).Set("GroupIds");
            // A = 2 t (2 h - 2 t): L 56, M 36, S 19 cm2; mass [kg] = (56 + 36 + 36 + 19) cm2 * 1 m * 78.5 kN/m3 * 100.
            Assert.Equal(new[] { 56e-4, 36e-4, 36e-4, 19e-4 }, Areas(opti));
            Assert.Equal(147e-4 * 78.5 * 100, opti.D("Mass").Single(), 9);

            // The default group identifier "" takes in every beam: one section for all, the one the first beam needs.
            Assert.Equal(new[] { 56e-4, 56e-4, 56e-4, 56e-4 }, Areas(Opti(a, l, s, m)));

            // One section alone leaves nothing to choose from.
            GH_Component one = Opti(a, m);
            Assert.Empty(one.Out("Model"));
            Assert.Contains(one.Messages(GH_RuntimeMessageLevel.Error), e => e.Contains("only one cross section"));
        }
    }
}
