using System;
using System.Linq;
using Grasshopper.Kernel;
using Quadaria.Models;
using Rhino.Geometry;
using Xunit;

namespace Quadaria.Tests
{
    // Kernel results that came out wrong: plastic class of solid sections, mechanisms, local loads in large
    // deformation, shell bending energy. Default units: m, kN, stresses kN/cm2, Disp in cm.
    public class KernelFaultTests
    {
        [Fact]
        public void SolidTrapezoidIsCheckedPlastically()
        {
            // Cantilever of 4 m, 1 kN at the tip: My = 400 kNcm at the root. Trapezoid 5 cm high, 10 cm wide in S235,
            // bending about its weak axis (no lateral torsional buckling).
            GH_Component crosec = Host.Create("Cross Section", "Trapezoid").Wire("Material", ResultModels.Steel())
                .Set("Height", 5.0).Set("UpperWidth", 10.0).Set("LowerWidth", 10.0);
            GH_Component a = Chain.Assemble(Chain.Beams(Chain.P(0, 0), Chain.P(4, 0)), ("CroSec", crosec),
                ("Support", AnalysisModels.Support(AnalysisModels.Fixed, Chain.P(0, 0))), ("Load", AnalysisModels.Load(Chain.P(4, 0), new Vector3d(0, 0, -1))));
            GH_Component ut = Host.Create("Utilization").Wire("Model", Host.Create("Analyze").Wire("Model", a)).Set("Elast", false);
            // A solid section is class 1: Wpl = b h^2 / 4 = 62.5 cm3 (elastic b h^2 / 6).
            Assert.Equal(400 / 62.5 / 23.5, ut.Nums("Util-My").Single(), 9);
        }

        [Fact]
        public void BeamsHingedAtBothEndsAreReportedAsAMechanism()
        {
            // Two spans of 4 m held at x = 0, 4, 8; the beams meeting at x = 2 are hinged about y at both ends,
            // so the node at x = 2 can drop freely.
            GH_Component beams = Host.Create("LineToBeam").Set("Line", Enumerable.Range(0, 4).Select(i => (object)new LineCurve(Chain.P(2 * i, 0), Chain.P(2 * i + 2, 0))).ToArray())
                .Set("Id", "A", "B", "C", "D");
            GH_Component joint = Host.Create("Beam-Joints").Set("AtElemIds", "A", "B").Set("Dofs-start", 4).Set("Dofs-end", 4);
            GH_Component a = Chain.Assemble(beams, ("CroSec", AnalysisModels.Box()), ("Joint", joint),
                ("Support", AnalysisModels.Support(new[] { true, true, true, true, false, false }, Chain.P(0, 0), Chain.P(4, 0), Chain.P(8, 0))),
                ("Load", AnalysisModels.Load(Chain.P(2, 0), new Vector3d(0, 0, -1))));
            GH_Component an = Host.Create("Analyze").Wire("Model", a);
            an.Out("Disp");
            Assert.Contains(an.Messages(GH_RuntimeMessageLevel.Warning), w => w.StartsWith("There is 1 rigid body mode in the system."));
        }

        [Fact]
        public void LocalPointLoadTurnsWithItsNodeInLargeDeformation()
        {
            // A spring of 1 m (stiffness c, rotational stiffness k) on a fixed node; at its free end the moment
            // (k pi / 2, 0, 0) turns the node by 90 degrees about x, and a force of 1 kN along z moves it by 1 / c:
            // along global z, or, turning with the node, along its local z, now -y.
            double c = 1000, k = 100;
            foreach (bool local in new[] { false, true })
            {
                GH_Component spring = Host.Create("Cross Section", "Spring").Set("Ct", new Vector3d(c, c, c)).Set("Cr", new Vector3d(k, k, k));
                GH_Component load = AnalysisModels.Load(Chain.P(1, 0), new Vector3d(0, 0, 1), new Vector3d(k * Math.PI / 2, 0, 0)).Set("Local?", local);
                GH_Component a = Chain.Assemble(Chain.Beams(Chain.P(0, 0), Chain.P(1, 0)), ("CroSec", spring),
                    ("Support", AnalysisModels.Support(AnalysisModels.Fixed, Chain.P(0, 0))), ("Load", load));
                Model m = (Model)Host.Create("LaDeform").Wire("Model", a).Set("Inc", 10).Out("Model").Single();
                Geometry.Point3 tip = m.nodes.Single(n => n.pos.X > 0.5).pos;
                Assert.True(tip.DistanceTo(local ? new Geometry.Point3(1, -1 / c, 0) : new Geometry.Point3(1, 0, 1 / c)) < 1e-9, tip.ToString());
            }
        }

        [Fact]
        public void BendingEnergyOfAPlateIsHalfTheWorkOfItsLoad()
        {
            // Plate 2 x 1 m in 4 x 2 quads (16 triangles), 2 cm S235, clamped along x = 0, 1 kN down at the corner (2, 1):
            // the bending energy of all triangles is F w / 2.
            GH_Component crosec = Host.Create("Cross Section", "Shell - Const.").Wire("Material", ResultModels.Steel()).Set("Height", 2.0);
            GH_Component a = AnalysisModels.Plate(2, 1, 4, 2, crosec, new[] { AnalysisModels.Support(AnalysisModels.Fixed, Chain.P(0, 0), Chain.P(0, 0.5), Chain.P(0, 1)) },
                AnalysisModels.Load(Chain.P(2, 1), new Vector3d(0, 0, -1)));
            GH_Component an = Host.Create("Analyze").Wire("Model", a);
            double w = ((Vector3d)Host.Create("NodeDisp").Wire("Model", an).Set("Pos|Inds", Chain.P(2, 1)).Out("Trans").Single()).Z;
            GH_Component de = Host.Create("D-Energy").Wire("Model", an);
            Assert.Equal(16, de.Nums("Be-Energy").Count);
            AnalysisModels.Near(-0.5 * w, de.Nums("Be-Energy").Sum(), 1e-9);
        }
    }
}
