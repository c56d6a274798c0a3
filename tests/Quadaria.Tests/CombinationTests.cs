/*
 * Tests load-case combinations on a cantilever of length L fixed at x = 0, with tip loads F in LC1
 * and 2 F in LC2, both down. Rules text from the hidden LCCombi component goes into Assemble Model
 * through its Load input, alongside the ordinary loads. The model is then analysed, and the summed
 * support reactions are read under a combination name in the same way as under a load case name.
 * Hidden finds LCCombi by creating every registered component type and taking the first one with a
 * matching nick name.
 */
using System;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Xunit;

namespace Quadaria.Tests
{
    // Load-case combinations: rules from the (hidden) Load-Case Combination component into Assemble Model, results per combination name.
    public class CombinationTests
    {
        // Host.Create skips hidden components; LCCombi is hidden.
        private static GH_Component Hidden(string nick) =>
            Host.ComponentTypes.Select(t => (GH_Component)Activator.CreateInstance(t)).First(c => c.NickName == nick);

        [Fact]
        public void ReactionUnderACombinationIsTheFactoredSum()
        {
            double F = ResultModels.F, L = ResultModels.L;
            GH_Component a = Chain.Assemble(Chain.Beams(Chain.P(0, 0), Chain.P(L, 0)), ("CroSec", Chain.Box(20, 10, 1).Wire("Material", ResultModels.Steel())),
                ("Support", Host.Create("Support").Set("Pos|Ind", Chain.P(0, 0)).Set("Cond", true, true, true, true, true, true)),
                ("Load", ResultModels.Load(Chain.P(L, 0), new Vector3d(0, 0, -F), default, "LC1")),
                ("Load", ResultModels.Load(Chain.P(L, 0), new Vector3d(0, 0, -2 * F), default, "LC2")),
                ("Load", Hidden("LCCombi").Set("Rules", "C = 1.35*LC1 + 1.5*LC2")));
            // The combination name follows the load case names in the model's list of names.
            Assert.Equal(new object[] { "LC1", "LC2", "C" }, a.Out("LCNames"));
            // React takes the combination name "C" through the same LCase input that takes a load
            // case name.
            GH_Component re = Host.Create("React").Wire("Model", Host.Create("Analyze").Wire("Model", a)).Set("LCase", "C");
            // R = 1.35 F + 1.5 (2 F) = 4.35 F up; moment at the support -R L about y.
            ResultModels.Near(new Vector3d(0, 0, 4.35 * F), re.V("SumRF"), 1e-9);
            ResultModels.Near(new Vector3d(0, -4.35 * F * L, 0), re.V("SumRM"), 1e-9);
        }

        [Fact]
        public void ACombinationMayUseOneDefinedInALaterLine()
        {
            double F = ResultModels.F, L = ResultModels.L;
            // The rule for C names D, and D is only defined on the next line, so rules are not
            // resolved strictly in their given order.
            GH_Component a = Chain.Assemble(Chain.Beams(Chain.P(0, 0), Chain.P(L, 0)), ("CroSec", Chain.Box(20, 10, 1).Wire("Material", ResultModels.Steel())),
                ("Support", Host.Create("Support").Set("Pos|Ind", Chain.P(0, 0)).Set("Cond", true, true, true, true, true, true)),
                ("Load", ResultModels.Load(Chain.P(L, 0), new Vector3d(0, 0, -F), default, "LC1")),
                ("Load", ResultModels.Load(Chain.P(L, 0), new Vector3d(0, 0, -2 * F), default, "LC2")),
                ("Load", Hidden("LCCombi").Set("Rules", "C = 2 D", "D = LC1 + LC2")));
            GH_Component analyzed = Host.Create("Analyze").Wire("Model", a);
            // D = 3 F, C = 6 F, each once.
            ResultModels.Near(new Vector3d(0, 0, 6 * F), Host.Create("React").Wire("Model", analyzed).Set("LCase", "C").V("SumRF"), 1e-9);
            // D is also a result of its own: 1 * F + 1 * 2 F = 3 F, half of C.
            ResultModels.Near(new Vector3d(0, 0, 3 * F), Host.Create("React").Wire("Model", analyzed).Set("LCase", "D").V("SumRF"), 1e-9);
        }
    }
}
