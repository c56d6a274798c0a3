using System;
using System.Linq;
using Grasshopper.Kernel;
using Quadaria.Elements;
using Quadaria.Licenses;
using Quadaria.Models;
using Rhino.Geometry;
using Xunit;

namespace Quadaria.Tests
{
    // The rules model assembly rests on: shells and trusses in the kernel model, merging of near points, the free licence.
    public class KernelTests
    {
        // Line to Beam over the lines, with its limit distance [m] and bending flag.
        private static GH_Component Beams(double ldist, bool bending, params Line[] lines) =>
            Host.Create("LineToBeam").Set("Line", lines.Cast<object>().ToArray()).Set("LDist", ldist).Set("Bending", bending);

        // n beams of 1 m in a row.
        private static GH_Component Row(int n) =>
            Beams(0.005, true, Enumerable.Range(0, n).Select(i => new Line(new Point3d(i, 0, 0), new Point3d(i + 1, 0, 0))).ToArray());

        // Mesh to Shell over a plane mesh of nx x ny quads of 1 m, shell section of S235, 10 cm high.
        private static GH_Component Shells(int nx, int ny)
        {
            var m = new Mesh();
            for (int j = 0; j <= ny; j++)
                for (int i = 0; i <= nx; i++)
                    m.Vertices.Add(new Point3d(i, j, 0));
            for (int j = 0; j < ny; j++)
                for (int i = 0; i < nx; i++)
                    m.Faces.AddFace(j * (nx + 1) + i, j * (nx + 1) + i + 1, (j + 1) * (nx + 1) + i + 1, (j + 1) * (nx + 1) + i);
            GH_Component crosec = Host.Create("Cross Section", "Shell - Const.").Wire("Material", Host.Create("MatSelect").Set("Name|Ind", "S235")).Set("Height", 10.0);
            return Host.Create("Assemble").Wire("Elem", Host.Create("MeshToShell").Set("Mesh", m)).Wire("CroSec", crosec);
        }

        private static Model Assembled(GH_Component assemble) => (Model)assemble.Out("Model").Single();

        [Fact]
        public void ShellMeshIsAssembledWithItsMass()
        {
            GH_Component assemble = Shells(2, 1);
            Model model = Assembled(assemble);
            // 2 x 1 quads: 3 x 2 vertices; one shell of 2 x 2 triangles in the kernel model
            Assert.Equal(6, model.nodes.Count);
            Assert.IsType<ModelShell>(model.elems.Single());
            Assert.Equal(4, model.febmodel.numberOfElements());
            // mass = area x thickness x density = 2 m2 x 0.1 m x 78.5 kN/m3 / (10 m/s2) = 1.57 t = 1570 kg
            Assert.Equal(1570.0, (double)assemble.Out("Mass").Single(), 6);
        }

        [Fact]
        public void BeamWithoutBendingIsATruss()
        {
            Model model = Assembled(Host.Create("Assemble").Wire("Elem", Beams(0.005, false, new Line(new Point3d(0, 0, 0), new Point3d(3, 0, 0)))));
            Assert.Equal(2, model.nodes.Count);
            Assert.IsType<ModelTruss>(model.elems.Single());
        }

        [Fact]
        public void FixedPointsAreNeverMergedAndNearEndsSnapToTheLeastConnected()
        {
            // Line to Beam keeps the ends 3 mm apart (LDist 1 mm); Assemble merges closer than its default 5 mm.
            GH_Component beams = Beams(0.001, true, new Line(new Point3d(0, 0, 0), new Point3d(1, 0, 0)), new Line(new Point3d(1.003, 0, 0), new Point3d(2, 0, 0)));
            // Two coincident input points are fixed: both stay, and the ends at x = 1 and x = 1.003 take one each.
            Model model = Assembled(Host.Create("Assemble").Set("Pt", new Point3d(1, 0, 0), new Point3d(1, 0, 0)).Wire("Elem", beams));
            // nodes: the 2 fixed, then the free ends 0 and 2; x = 1.003 has no node of its own
            Assert.Equal(new[] { 1.0, 1, 0, 2 }, model.nodes.Select(n => n.pos.X));
            Assert.Equal(0, model.elems[0].node_inds[1]);
            Assert.Equal(1, model.elems[1].node_inds[0]);
        }

        [Fact]
        public void FreeLicenceRefusesModelsOverItsLimits()
        {
            Assert.False(License.license_is_valid(Assembled(Host.Create("Assemble").Wire("Elem", Row(21))), out string msg));
            Assert.Contains("at most 20 beams", msg);
            Assert.True(License.license_is_valid(Assembled(Host.Create("Assemble").Wire("Elem", Row(20))), out msg));
            Assert.Equal("", msg);
            // 4 x 7 quads = 56 triangles > 50; 5 x 5 quads = 50 triangles pass
            Assert.False(License.license_is_valid(Assembled(Shells(4, 7)), out msg));
            Assert.Contains("at most 50 shell elements", msg);
            Assert.True(License.license_is_valid(Assembled(Shells(5, 5)), out msg));
        }
    }
}
