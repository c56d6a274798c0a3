using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Xunit;

namespace Quadaria.Tests
{
    // The load types of Beam Loads on beams of the box section, checked against statics.
    public class BeamLoadTests
    {
        private static GH_Component BeamLoad(string unit, string lc) => Host.Create("Beam Loads", unit).Set("LCase", lc);

        [Fact]
        public void LineAndPointLoadsGiveTheReactionsOfStatics()
        {
            // Beam of L = 4 m on a pin at x = 0 and a roller at x = L; one load type per load case, down (local z is global z).
            double L = AnalysisModels.L;
            GH_Component a = AnalysisModels.Frame(new[] { Chain.P(0, 0), Chain.P(L, 0) }, true, new[] {
                AnalysisModels.Support(new[] { true, true, true, true, false, false }, Chain.P(0, 0)),
                AnalysisModels.Support(new[] { false, true, true, false, false, false }, Chain.P(L, 0)) },
                BeamLoad("Concentrated", "C").Set("Force", new Vector3d(0, 0, -10)).Set("t", 0.25),
                BeamLoad("Block", "B").Set("Force", new Vector3d(0, 0, -2)).Set("t0", 0.5).Set("t1", 1.0),
                BeamLoad("Polylinear", "P").Set("Dir", new Vector3d(0, 0, -1)).Set("Force", 0.0, 3.0).Set("ts", 0.0, 1.0),
                BeamLoad("Trapezoidal", "T").Set("Force", new Vector3d(0, 0, -2)).Set("t0", 0.5).Set("t1", 0.75).Set("t2", 1.0).Set("t3", 1.0));
            GH_Component analyzed = Host.Create("Analyze").Wire("Model", a);
            Func<string, double> right = lc => Host.Create("React").Wire("Model", analyzed).Set("Pos|Inds", Chain.P(L, 0)).Set("LCase", lc).V("RF").Z;
            // 10 kN at x = 1: 10 * 1 / 4. Block 2 kN/m over x = 2..4: 4 kN at x = 3, 4 * 3 / 4.
            Assert.Equal(2.5, right("C"), 9);
            Assert.Equal(3, right("B"), 9);
            // Triangle 0..3 kN/m: 6 kN at x = 2 L / 3, 6 * 2 / 3.
            Assert.Equal(4, right("P"), 9);
            // Ramp 0..2 kN/m over x = 2..3 (1 kN at x = 8/3), then 2 kN/m over x = 3..4 (2 kN at x = 3.5).
            Assert.Equal((8.0 / 3 + 2 * 3.5) / L, right("T"), 9);
        }

        [Fact]
        public void ALineLoadIsCopiedWithItsValuesAndPosition()
        {
            var line = new feb.LoadTranslationalLine(new feb.Vec3d(0, 0, -1), new feb.VectReal { 2.0, 0.5 }, feb.Load.loadOrientation.global, 1.5);
            var copy = new feb.LoadTranslationalLine(line);
            Assert.Equal(1.5, copy.pos());
            Assert.Equal(new[] { 2.0, 0.5 }, copy.vals());
        }

        [Fact]
        public void GapsMoveTheTipOfACantilever()
        {
            // Cantilever of 4 m, gaps at mid-length: a shift of 1 cm moves the tip by 1 cm, a kink of 0.01 rad
            // by 0.01 * 2 m = 2 cm (turning about y lowers the tip).
            double L = AnalysisModels.L;
            GH_Component a = AnalysisModels.Frame(new[] { Chain.P(0, 0), Chain.P(L, 0) }, true, new[] { AnalysisModels.Support(AnalysisModels.Fixed, Chain.P(0, 0)) },
                BeamLoad("Gap", "G").Set("TransGap", new Vector3d(0, 0, 0.01)).Set("RotGap", new Vector3d(0, 0.01, 0)).Set("t", 0.5));
            GH_Component nd = Host.Create("NodeDisp").Wire("Model", Host.Create("Analyze").Wire("Model", a)).Set("Pos|Inds", Chain.P(L, 0));
            Assert.Equal(0.01 - 0.02, nd.V("Trans").Z, 9);
        }

        [Fact]
        public void InclinationOfACompressedCantileverActsAsATipForceUnderSecondOrder()
        {
            // psi0 = 1/50 under P = 50 kN is a tip force H = P psi0 = 1 kN: u = H / (P k) (tan kL - kL), k = sqrt(P / EI);
            // within 0.5 % (the formula has no shear deformation).
            double P = 50, psi = 0.02, H = P * psi, k = Math.Sqrt(P / AnalysisModels.EI), L = AnalysisModels.L;
            GH_Component a = AnalysisModels.Cantilever(new Vector3d(-P, 0, 0)).Wire("Load", BeamLoad("Imperfection", "0").Set("psi0", new Vector3d(0, psi, 0)));
            GH_Component nd = Host.Create("NodeDisp").Wire("Model", Host.Create("AnalyzeThII").Wire("Model", a)).Set("Pos|Inds", Chain.P(L, 0));
            AnalysisModels.Near(H / (P * k) * (Math.Tan(k * L) - k * L), Math.Abs(nd.V("Trans").Z), 0.005);
        }
    }
}
