using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using Quadaria.GHopper.Joints;
using Quadaria.Utilities;
using Rhino.Geometry;
using Xunit;

namespace Quadaria.Tests
{
    // Hinges at beam ends and along shell lines, and beams set off their axis.
    public class JointTests
    {
        [Fact]
        public void HingeAtABeamEndMakesTheBeamStaticallyDeterminate()
        {
            // Beam "B" fixed at x = 0 to x = 2, beams "A" and "C" on to a roller at x = 4, "A" hinged (Ry) at its start; P = 10 kN
            // at x = 3. "A" and "C" rest on the roller and the hinge: 5 kN each; "B" carries 5 kN at 2 m: a root moment of 10 kNm.
            GH_Component beams = Chain.Beams(Chain.P(0, 0), Chain.P(2, 0), Chain.P(2, 0), Chain.P(3, 0), Chain.P(3, 0), Chain.P(4, 0)).Set("Id", "B", "A", "C");
            GH_Component hinge = Host.Create("Beam-Joints").Set("AtElemIds", "A").Set("Dofs-start", 4);
            GH_Component a = Chain.Assemble(beams, ("CroSec", AnalysisModels.Box()), ("Joint", hinge),
                ("Support", AnalysisModels.Support(AnalysisModels.Fixed, Chain.P(0, 0))),
                ("Support", AnalysisModels.Support(new[] { false, false, true, false, false, false }, Chain.P(4, 0))),
                ("Load", AnalysisModels.Load(Chain.P(3, 0), new Vector3d(0, 0, -10))));
            GH_Component analyzed = Host.Create("Analyze").Wire("Model", a);
            GH_Component root = Host.Create("React").Wire("Model", analyzed).Set("Pos|Inds", Chain.P(0, 0));
            // Within 1e-6: the kernel keeps a released end tied by a spring of 1e-12 of the element's stiffness.
            Assert.Equal(5, root.V("RF").Z, 6);
            Assert.Equal(-10, root.V("RM").Y, 6);
            Assert.Equal(5, Host.Create("React").Wire("Model", analyzed).Set("Pos|Inds", Chain.P(4, 0)).V("RF").Z, 6);
            // The same hinge given at the end of "B".
            hinge.Set("AtElemIds", "B").Set("Dofs-start").Set("Dofs-end", 4);
            Assert.Equal(-10, root.V("RM").Y, 6);
        }

        [Fact]
        public void AJointIsReadBackFromTheDocumentAndNoOtherTypeIsBuilt()
        {
            var joint = (Quadaria.Joints.Joint)Host.Create("Beam-Joints").Set("AtElemIds", "A").Set("Dofs-start", 4).Out("Joint").Single();
            var chunk = new GH_Chunk();
            new GH_Joint(joint).Write(chunk);
            var read = new GH_Joint();
            read.Read(chunk);
            Assert.Equal(joint.ToString(), read.Value.ToString());
            // The document's formatter refuses a type from outside the model, a StringBuilder here.
            var foreign = new MemoryStream();
            new BinaryFormatter().Serialize(foreign, new StringBuilder("text"));
            foreign.Position = 0;
            Assert.Throws<SerializationException>(() => ModelSerializer.GetInstance().Formatter.Deserialize(foreign));
        }

        [Fact]
        public void LineJointAcrossAPulledStripOpensByTheLineForceOverItsStiffness()
        {
            // The plate strip 2 x 0.5 m (1 cm S235) pulled with n = 200 kN/m along x; a line joint along x = 1 releases the
            // shift across the line (joint axis y, towards the faces at x > 1) with c = 1e5 kN/m/m: it opens by n / c.
            double n = 200, b = 0.5, t = 0.01, c = 1e5, eps = n / t / 2.1e8;
            GH_Component crosec = Host.Create("Cross Section", "Shell - Const.").Wire("Material", ResultModels.Steel()).Set("Height", 100 * t);
            var loads = new GH_Component[3];
            for (int j = 0; j <= 2; j++)
                loads[j] = AnalysisModels.Load(Chain.P(2, j * 0.25), new Vector3d(n * b * (j == 1 ? 0.5 : 0.25), 0, 0));
            GH_Component a = AnalysisModels.Plate(2, b, 4, 2, crosec, new[] {
                AnalysisModels.Support(new[] { true, false, false, false, true, false }, Chain.P(0, 0.25)),
                AnalysisModels.Support(new[] { true, true, true, false, true, false }, Chain.P(0, 0)),
                AnalysisModels.Support(new[] { true, false, true, false, true, false }, Chain.P(0, b)) }, loads);
            a.Wire("Joint", Host.Create("Line-Joint").Set("J-Curve", new LineCurve(Chain.P(1, -0.1), Chain.P(1, 0.6)))
                .Set("Y-Ori", new Vector3d(1, 0, 0)).Set("Ct", new Vector3d(0, c, 0)).Set("Dofs", 1));
            GH_Component nd = Host.Create("NodeDisp").Wire("Model", Host.Create("Analyze").Wire("Model", a)).Set("Pos|Inds", Chain.P(2, 0));
            Assert.Equal(2 * eps + n / c, nd.V("Trans").X, 12);
        }

        [Fact]
        public void EccentricAxialForceBendsTheBeam()
        {
            // Cantilever of 4 m, its axis 5 cm above the nodes (local z), pulled with N = 10 kN at the tip node: the axis carries
            // M = N e; the axis turns at the tip by M L / EI and moves along z by M L^2 / (2 EI); the tip node, e below it,
            // moves along x by N L / (E A) plus e times that turn.
            double N = 10, e = 0.05, L = AnalysisModels.L;
            GH_Component beam = Host.Create("Eccent-Beam").Wire("Beam", Chain.Beams(Chain.P(0, 0), Chain.P(L, 0))).Set("EcceLoc", new Vector3d(0, 0, 100 * e));
            GH_Component a = Chain.Assemble(beam, ("CroSec", AnalysisModels.Box()), ("Support", AnalysisModels.Support(AnalysisModels.Fixed, Chain.P(0, 0))),
                ("Load", AnalysisModels.Load(Chain.P(L, 0), new Vector3d(N, 0, 0))));
            Vector3d tip = Host.Create("NodeDisp").Wire("Model", Host.Create("Analyze").Wire("Model", a)).Set("Pos|Inds", Chain.P(L, 0)).V("Trans");
            Assert.Equal(N * L / (AnalysisModels.E * AnalysisModels.A) + e * N * e * L / AnalysisModels.EI, tip.X, 12);
            Assert.Equal(N * e * L * L / (2 * AnalysisModels.EI), Math.Abs(tip.Z), 12);
        }
    }
}
