using Grasshopper.Kernel;
using Rhino.Geometry;
using Xunit;

namespace Quadaria.Tests
{
    public class JointAgentTests
    {
        [Fact]
        public void TheEndTouchingTheOtherBeamGetsTheSpringHinge()
        {
            // Cantilever of 4 m: beam "B" from the fixed origin to x = 2, beam "A" on to the loaded tip.
            double P = 1, k = 1000, L = AnalysisModels.L;
            GH_Component beams = Host.Create("LineToBeam").Set("Line", new LineCurve(Chain.P(0, 0), Chain.P(2, 0)),
                new LineCurve(Chain.P(2, 0), Chain.P(4, 0))).Set("Id", "B", "A");
            GH_Component agent = Host.Create("Joint-Agent").Set("AtElemIds", "B").Set("ToElemIds", "A")
                .Set("Cr", new Vector3d(0, k, k)).Set("Dofs", 4, 5);
            GH_Component model = Chain.Assemble(beams, ("CroSec", AnalysisModels.Box()), ("Joint", agent),
                ("Support", AnalysisModels.Support(AnalysisModels.Fixed, Chain.P(0, 0))),
                ("Load", AnalysisModels.Load(Chain.P(L, 0), new Vector3d(0, 0, -P))));
            // Only the end of "B" at x = 2 touches "A": its spring turns by M / k = P 2 / k, which moves the tip by
            // another 2 m. w = P L^3 / (3 E I) + P L / (G Az) + P 2 * 2 / k; Disp is in cm.
            double w = P * L * L * L / (3 * AnalysisModels.EI) + P * L / (AnalysisModels.G * AnalysisModels.Az) + P * 4 / k;
            AnalysisModels.Near(100 * w, Host.Create("Analyze").Wire("Model", model).D("Disp")[0], 1e-6);
        }
    }
}
