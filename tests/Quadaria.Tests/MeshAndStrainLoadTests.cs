using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Xunit;

namespace Quadaria.Tests
{
    // Strain, temperature and mesh loads of the Loads component, and Disassemble Mesh Load.
    public class MeshAndStrainLoadTests
    {
        private static Vector3d React(GH_Component analyzed, Point3d at, string lc, string output) =>
            Host.Create("React").Wire("Model", analyzed).Set("Pos|Inds", at).Set("LCase", lc).V(output);

        [Fact]
        public void StrainsAndTemperaturesInABeamFixedAtBothEnds()
        {
            // The box beam of 4 m held at both ends: an imposed strain eps gives N = E A eps, a curvature kappa gives M = EI kappa.
            // Strain 1 mm/m; curvature 0.001 1/m; 10 degrees with alphaT = 1.2e-5; 10 degrees per m of height.
            double L = AnalysisModels.L, EA = AnalysisModels.E * AnalysisModels.A, at = 1.2e-5;
            GH_Component a = AnalysisModels.Frame(new[] { Chain.P(0, 0), Chain.P(L, 0) }, true,
                new[] { AnalysisModels.Support(AnalysisModels.Fixed, Chain.P(0, 0), Chain.P(L, 0)) },
                Host.Create("Loads", "InitialStrain").Set("Eps0", 1.0).Set("LCase", "eps"),
                Host.Create("Loads", "InitialStrain").Set("Kappa0", new Vector3d(0, 0.001, 0)).Set("LCase", "kappa"),
                Host.Create("Loads", "Temperature").Set("T", 10.0).Set("LCase", "T"),
                Host.Create("Loads", "Temperature").Set("ΔT", new Vector3d(0, 10, 0)).Set("LCase", "dT"));
            GH_Component analyzed = Host.Create("Analyze").Wire("Model", a);
            Assert.Equal(EA * 1e-3, React(analyzed, Chain.P(0, 0), "eps", "RF").X, 6);
            Assert.Equal(AnalysisModels.EI * 1e-3, React(analyzed, Chain.P(0, 0), "kappa", "RM").Y, 9);
            Assert.Equal(EA * at * 10, React(analyzed, Chain.P(0, 0), "T", "RF").X, 6);
            Assert.Equal(AnalysisModels.EI * at * 10, React(analyzed, Chain.P(0, 0), "dT", "RM").Y, 9);
        }

        // Mesh of two faces of 1 x 1 m between two beams along x at y = 0 and y = 1, each on a pin and a roller.
        private static GH_Component OnTwoBeams(GH_Component meshLoad)
        {
            var m = new Mesh();
            for (int j = 0; j <= 1; j++)
                for (int i = 0; i <= 2; i++)
                    m.Vertices.Add(new Point3d(i, j, 0));
            m.Faces.AddFace(0, 1, 4, 3);
            m.Faces.AddFace(1, 2, 5, 4);
            meshLoad.Set("Mesh", m);
            GH_Component a = AnalysisModels.Frame(new[] { Chain.P(0, 0), Chain.P(2, 0), Chain.P(0, 1), Chain.P(2, 1) }, true, new[] {
                AnalysisModels.Support(new[] { true, true, true, true, false, false }, Chain.P(0, 0), Chain.P(0, 1)),
                AnalysisModels.Support(new[] { false, true, true, false, false, false }, Chain.P(2, 0), Chain.P(2, 1)) }, meshLoad);
            return Host.Create("Analyze").Wire("Model", a);
        }

        [Fact]
        public void MeshLoadsReachTheSupportsAsStaticsSays()
        {
            // 1 kN/m2 on 2 m2: 0.5 kN at each of the four supports.
            GH_Component analyzed = OnTwoBeams(Host.Create("Loads", "MeshLoad -Const.").Set("Vec", new Vector3d(0, 0, -1)));
            Assert.Equal(0.5, React(analyzed, Chain.P(0, 0), "0", "RF").Z, 9);
            Assert.Equal(0.5, React(analyzed, Chain.P(2, 1), "0", "RF").Z, 9);
            // 1 kN/m2 on the face at x = 0..1, 3 kN/m2 on the one at x = 1..2: per beam 0.5 kN at x = 0.5 and 1.5 kN at
            // x = 1.5, so 1.25 kN at the roller and 0.75 kN at the pin.
            analyzed = OnTwoBeams(Host.Create("Loads", "MeshLoad -Variable").Set("Vecs", new Vector3d(0, 0, -1), new Vector3d(0, 0, -3)));
            Assert.Equal(0.75, React(analyzed, Chain.P(0, 1), "0", "RF").Z, 9);
            Assert.Equal(1.25, React(analyzed, Chain.P(2, 0), "0", "RF").Z, 9);
        }

        [Fact]
        public void MeshLoadNotYetAssembledCannotBeDisassembled()
        {
            var m = new Mesh();
            m.Vertices.Add(new Point3d(0, 0, 0));
            m.Vertices.Add(new Point3d(1, 0, 0));
            m.Vertices.Add(new Point3d(1, 1, 0));
            m.Vertices.Add(new Point3d(0, 1, 0));
            m.Faces.AddFace(0, 1, 2, 3);
            GH_Component dis = Host.Create("DisMLoad").Wire("MLoad", Host.Create("Loads", "MeshLoad -Const.").Set("Vec", new Vector3d(0, 0, -1)).Set("Mesh", m));
            // Both parts fail; the message of the element loads, the second, is the one kept. The mesh is still given back.
            Assert.Empty(dis.Out("PLoad"));
            Assert.Empty(dis.Out("ELoad"));
            Assert.Equal(new[] { "MeshLoads can be disassembled into Element-Loads only after integration into a model via the 'Assemble'-component." },
                dis.Messages(GH_RuntimeMessageLevel.Warning));
            Assert.Equal(4, ((Mesh)dis.Out("Mesh").Single()).Vertices.Count);
        }

        [Fact]
        public void LocalInPlaneMeshLoadsKeepTheirSize()
        {
            // One face of 2 m2 between beams along y at its two long edges, all four corners fixed; 1 kN/m2 in the plane
            // of the face along y gives 2 kN: on a face normal to x (local x) and on one tilted by 37 degrees from z (local y).
            foreach (var (top, load) in new[] { (new Point3d(0, 0, 1), new Vector3d(1, 0, 0)), (new Point3d(-0.6, 0, 0.8), new Vector3d(0, 1, 0)) })
            {
                var m = new Mesh();
                m.Vertices.Add(new Point3d(0, 0, 0));
                m.Vertices.Add(new Point3d(0, 2, 0));
                m.Vertices.Add(top + new Vector3d(0, 2, 0));
                m.Vertices.Add(top);
                m.Faces.AddFace(0, 1, 2, 3);
                GH_Component a = AnalysisModels.Frame(new[] { new Point3d(0, 0, 0), new Point3d(0, 2, 0), top, top + new Vector3d(0, 2, 0) }, true,
                    new[] { AnalysisModels.Support(AnalysisModels.Fixed, new Point3d(0, 0, 0), new Point3d(0, 2, 0), top, top + new Vector3d(0, 2, 0)) },
                    Host.Create("Loads", "MeshLoad -Const.").Set("Vec", load).Set("Mesh", m));
                Vector3d sum = Host.Create("React").Wire("Model", Host.Create("Analyze").Wire("Model", a)).Set("LCase", "0").V("SumRF");
                Assert.Equal(2, System.Math.Abs(sum.Y), 6);
            }
        }
    }
}
