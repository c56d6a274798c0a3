using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Xunit;

namespace Quadaria.Tests
{
    // Results that went wrong off the axes and under other units: Node Forces on an inclined beam,
    // Shell Forces Principal with shells wired in, the older principal stress directions, a shell
    // moment in imperial units.
    public class ResultFaultTests
    {
        [Fact]
        public void NodeForcesOnAnInclinedBeamAreTheBeamsActionOnTheNode()
        {
            // Cantilever at 30 degrees in the xy plane, 4 m, fixed at the origin; at the tip P = (10, 0, 0) kN, M = (0, 10, 5) kNm.
            var tip = new Point3d(4 * Math.Cos(Math.PI / 6), 2, 0);
            GH_Component a = Chain.Assemble(Chain.Beams(Chain.P(0, 0), tip), ("CroSec", Chain.Box(20, 10, 1).Wire("Material", ResultModels.Steel())),
                ("Support", AnalysisModels.Support(AnalysisModels.Fixed, Chain.P(0, 0))), ("Load", ResultModels.Load(tip, new Vector3d(10, 0, 0), new Vector3d(0, 10, 5))));
            GH_Component nf = Host.Create("N-Forces").Wire("Model", Host.Create("Analyze").Wire("Model", a)).Set("Pos|Ind", Chain.P(0, 0));
            // At the support the beam acts with -R: P and r x P + M = (0, 0, -2 * 10) + M.
            ResultModels.Near(new Vector3d(10, 0, 0), nf.V("Fs"), 1e-9);
            ResultModels.Near(new Vector3d(0, 10, -15), nf.V("Ms"), 1e-9);
            // At the tip it holds the loads: -P and -M; Dir points back to the support.
            nf.Set("Pos|Ind", tip);
            ResultModels.Near(new Vector3d(-Math.Cos(Math.PI / 6), -0.5, 0), nf.V("Dir"), 1e-12);
            ResultModels.Near(new Vector3d(-10, 0, 0), nf.V("Fs"), 1e-9);
            ResultModels.Near(new Vector3d(0, -10, -5), nf.V("Ms"), 1e-9);
        }

        [Fact]
        public void ShellForcesPrincipalTakesShellsWiredIn()
        {
            // The strip of ResultModels.Plate in tension, n = 200 kN/m, its shells wired from Mesh to Shell.
            GH_Component crosec = Host.Create("Cross Section", "Shell - Const.").Wire("Material", ResultModels.Steel()).Set("Height", 2.0);
            GH_Component a = AnalysisModels.Plate(ResultModels.PL, ResultModels.PB, 4, 2, crosec, new[] {
                    AnalysisModels.Support(new[] { true, false, false, false, true, false }, Chain.P(0, 0.25)),
                    AnalysisModels.Support(new[] { true, true, true, false, true, false }, Chain.P(0, 0)),
                    AnalysisModels.Support(new[] { true, false, true, false, true, false }, Chain.P(0, ResultModels.PB)) },
                Enumerable.Range(0, 3).Select(j => ResultModels.Load(Chain.P(ResultModels.PL, j * 0.25), new Vector3d(ResultModels.N * ResultModels.PB * (j == 1 ? 0.5 : 0.25), 0, 0))).ToArray());
            GH_Component pf = Host.Create("S-Forces", "Principal").Wire("Model", Host.Create("Analyze").Wire("Model", a));
            Host.Input(pf, "Shells|Ids").AddSource(Host.Input(a, "Elem").Sources[0]);
            List<double> n1 = pf.Nums("n1");
            Assert.Equal(16, n1.Count);
            Assert.All(n1, v => Assert.Equal(ResultModels.N, v, 6));
        }

        [Fact]
        public void OlderPrincipalStressDirectionsSetOnlyItsOutputs()
        {
            // The hidden older component (saved definitions still load it): one point per face, no error.
            var ps = new Quadaria.GHopper.Results.Deprecated.Component_PrincipalStressDirs_GUI_0_OBSOLETE();
            ps.Wire("Model", Host.Create("ModelView").Wire("Model", ResultModels.Tension()));
            Assert.Equal(16, ps.Out("P").Count);
            Assert.Empty(ps.Messages(GH_RuntimeMessageLevel.Error));
        }

        [Fact]
        public void ShellMomentInImperialUnits()
        {
            // Imperial, forces shown in kN: the edge moment M * PB is read in kip.ft, so m = 0.3048 M kip.ft/ft over the
            // 0.5 m wide strip (lengths stay in m), in Local, Principal and a section across the strip.
            GH_Component settings = Host.Create("Settings").Set("New Settings", "UnitsSystem = imperial", "CustomUnits = kip > kN");
            try
            {
                settings.Out("All Settings");
                GH_Component model = ResultModels.Bending();
                Assert.All(Host.Create("S-Forces", "Local").Wire("Model", model).Nums("mxx"), v => Assert.Equal(0.3048 * ResultModels.M, v, 9));
                Assert.All(Host.Create("S-Forces", "Principal").Wire("Model", model).Nums("m1"), v => Assert.Equal(0.3048 * ResultModels.M, v, 9));
                var cut = new Polyline(new[] { new Point3d(1.1, -0.1, 1), new Point3d(1.1, 0.6, 1) }).ToNurbsCurve();
                List<double> mnn = ResultModels.ShellSection("Forces").Wire("Model", model).Set("PLine", cut).Nums("Mnn");
                Assert.Equal(4, mnn.Count);
                Assert.All(mnn, v => Assert.Equal(0.3048 * ResultModels.M, v, 9));
            }
            finally
            {
                // Back to the default units for the other tests.
                settings.Set("New Settings", "").Out("All Settings");
            }
        }
    }
}
