using System;
using System.IO;
using System.Linq;
using Grasshopper.Kernel;
using Quadaria.CrossSections;
using Quadaria.Elements;
using Quadaria.GHopper.CrossSections.Deprecated;
using Quadaria.GHopper.Materials;
using Quadaria.Materials;
using Rhino.Geometry;
using Xunit;

namespace Quadaria.Tests
{
    // Model building through the components: materials from their properties, shells, the exchange
    // of models (JSON, BSON, DStV) and curves into beams. Default units: E, G, strengths in kN/cm2,
    // gamma in kN/m3, sections in cm; mass [kg] = volume [m3] * gamma * 100 (g = 10 m/s2).
    public class ModelBuildingTests
    {
        // Material Properties in the given unit.
        private static GH_Component Props(string unit, string family, string name) =>
            Host.Create("MatProps", unit).Set("Family", family).Set("Name", name);

        // Plane mesh of two quads 1 x 1 m.
        private static Mesh TwoQuads()
        {
            var m = new Mesh();
            for (int j = 0; j <= 1; j++)
                for (int i = 0; i <= 2; i++)
                    m.Vertices.Add(new Point3d(i, j, 0));
            m.Faces.AddFace(0, 1, 4, 3);
            m.Faces.AddFace(1, 2, 5, 4);
            return m;
        }

        private static string TempFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "quadaria-mb-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void MaterialPropertiesGiveBeamsAndShellsTheirMaterial()
        {
            // Isotropic wood on a circular hollow section of 19 pi / 4 cm2 over 8 m.
            GH_Component iso = Props("Isotrop", "Wood", "W5").Set("E", 1000.0).Set("G12", 400.0).Set("gamma", 5.0);
            var wood = (FemMaterial)Assert.Single(iso.Out("Mat"));
            Assert.IsType<FemMaterial_Isotrop>(wood);
            Assert.Equal(("Wood", "W5"), (wood.family, wood.name));
            Assert.Empty(iso.Messages(GH_RuntimeMessageLevel.Warning));
            GH_Component circle = Host.Create("Cross Section", "Circular Hollow").Set("Diameter", 10.0).Set("Thickness", 0.5).Wire("Material", iso);
            GH_Component beams = Chain.Assemble(Chain.Beams(Chain.P(0, 0), Chain.P(8, 0)), ("CroSec", circle));
            Assert.Equal(8 * 19 * Math.PI / 4 * 1e-4 * 5 * 100, Chain.Mass(beams), 9);

            // Orthotropic material on 2 m2 of shells 10 cm thick: 2 * 0.1 * 6 * 100 kg.
            GH_Component ortho = Props("Orthotropic", "Ply", "P6").Set("E1", 1000.0).Set("E2", 500.0).Set("G12", 300.0).Set("gamma", 6.0);
            Assert.IsType<FemMaterial_Orthotropic>(Assert.Single(ortho.Out("Mat")));
            GH_Component shell = Host.Create("Cross Section", "Shell - Const.").Set("Height", 10.0).Wire("Material", ortho);
            GH_Component mesh = Host.Create("MeshToShell").Set("Mesh", TwoQuads());
            Assert.Equal(2 * 0.1 * 6 * 100, Chain.Mass(Host.Create("Assemble").Wire("Elem", mesh).Wire("CroSec", shell)), 9);
            // Mesh to Shell tells how many quads it split.
            Assert.Contains("Number of quads split to triangles: 2", (string)mesh.Out("Info").Single());

            // G above E / 2 (nu < 0): the material comes with the unit's warning.
            iso.Set("G12", 600.0);
            Assert.Single(iso.Out("Mat"));
            Assert.Contains(iso.Messages(GH_RuntimeMessageLevel.Warning), w => w.Contains("G must be larger than E/3 and smaller than E/2"));
        }

        [Fact]
        public void OlderModifyShellCrossSectionSetsTheHeightsOnTheSectionOrByItsName()
        {
            // Shells "Deck" of the default steel, 1 cm on 2 m2 (157 kg), become 2 cm thick (314 kg).
            GH_Component deck = Host.Create("Cross Section", "Shell - Const.").Set("Height", 1.0).Set("Name", "Deck");
            GH_Component modify = new Component_CroSec_ShellModify_0_OBSOLETE().Wire("CroSec", deck).Set("Heights", 2.0, 3.0);
            Assert.Equal(new[] { 0.02, 0.03 }, ((CroSec_Shell)modify.Out("CroSec").Single()).heights());
            GH_Component mesh = Host.Create("MeshToShell").Set("Mesh", TwoQuads());
            Assert.Equal(314, Chain.Mass(Host.Create("Assemble").Wire("Elem", mesh).Wire("CroSec", modify.Set("Heights", 2.0))), 9);
            // Without a section it modifies the section of that name when the model is assembled.
            GH_Component byName = new Component_CroSec_ShellModify_0_OBSOLETE().Set("Name", "Deck").Set("Heights", 2.0);
            Assert.Equal(314, Chain.Mass(Host.Create("Assemble").Wire("Elem", mesh).Wire("CroSec", deck).Wire("CroSec", byName)), 9);
        }

        [Fact]
        public void TsaiWuCoefficientIsTakenWithoutUnit()
        {
            var mat = (FemMaterial_Orthotropic)Assert.Single(Props("Orthotropic", "Ply", "P6").Set("F12", 0.1).Out("Mat"));
            Assert.Equal(0.1, mat.f12(), 12);
        }

        [Fact]
        public void OlderCrossSectionsGiveEveryListedBeamTheSection()
        {
            // The hidden older component (saved definitions still load it): created by its type.
            var crosec = new Component_CroSec_2_OBSOLETE();
            crosec.SwitchUnit("I");
            crosec.Set("Name", "X").Set("Elems|Ids", "B1", "B2");
            GH_Component beams = Chain.Beams(Chain.P(0, 0), Chain.P(1, 0), Chain.P(1, 0), Chain.P(2, 0)).Set("Id", "B1", "B2");
            Assert.All(Chain.Model(Chain.Assemble(beams, ("CroSec", crosec))).elems, e => Assert.Equal("X", ((ModelBeam)e).crosec.name));
        }

        [Fact]
        public void DisassembleMaterialGivesItsPropertiesInTheDisplayUnits()
        {
            GH_Component ortho = Props("Orthotropic", "Ply", "P6").Set("E1", 1000.0).Set("E2", 500.0).Set("G12", 300.0)
                .Set("gamma", 6.0).Set("t12", 1.5);
            // Its nick name is that of Disassemble Element: created by its type.
            GH_Component dis = new Component_Material_Disassemble().Wire("Mat", ortho);
            Assert.Equal(new object[] { "Ply" }, dis.Out("Family"));
            Assert.Equal(new[] { 1000.0, 500.0 }, dis.Out("E1/2").Select(Convert.ToDouble));
            Assert.Equal(300.0, Convert.ToDouble(dis.Out("G12").Single()), 9);
            Assert.Equal(6.0, Convert.ToDouble(dis.Out("gamma").Single()), 9);
            // kN/cm2 like its neighbours, not the base kN/m2 (15000).
            Assert.Equal(1.5, Convert.ToDouble(dis.Out("t12").Single()), 9);
        }

        [Fact]
        public void ModelsTravelThroughJsonAndBsonFiles()
        {
            GH_Component model = AnalysisModels.Cantilever(new Vector3d(0, 0, -1));
            double disp = Host.Create("Analyze").Wire("Model", model).D("Disp").Single();
            string dir = TempFolder();
            try
            {
                foreach (string file in new[] { "model.json", "model.bson" })
                {
                    string path = Path.Combine(dir, file);
                    Host.Create("ExTo(J|B)SON").Wire("Model", model).Set("Path", path).Out("(J|B)SON");
                    // The BSON? flag stays false: a path ending in .bson is read as BSON.
                    GH_Component imported = Host.Create("ImpFrom(J|B)SON").Set("Path", path);
                    Assert.Equal(disp, Host.Create("Analyze").Wire("Model", imported).D("Disp").Single(), 12);
                }
                Assert.Equal((byte)'{', File.ReadAllBytes(Path.Combine(dir, "model.json"))[0]);
                Assert.NotEqual((byte)'{', File.ReadAllBytes(Path.Combine(dir, "model.bson"))[0]);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void DStVExportWritesNodesMembersAndStandardSections()
        {
            // Three beams in the sections of the shipped table, each attached by the beam's id.
            GH_Component beams = Chain.Beams(Chain.P(0, 0), Chain.P(2, 0), Chain.P(2, 0), Chain.P(4, 0), Chain.P(4, 0), Chain.P(6, 0))
                .Set("Id", "a", "b", "c");
            GH_Component ipe = Host.Create("Cross Section", "I").Set("Family", "IPE").Set("Name", "IPE200").Set("Elem|Id", "a");
            GH_Component shs = Chain.Box(10, 10, 0.5).Set("Family", "SHS").Set("Name", "SHS100x5").Set("Elem|Id", "b");
            GH_Component chs = Host.Create("Cross Section", "Circular Hollow").Set("Diameter", 11.43).Set("Thickness", 0.5)
                .Set("Family", "CHS").Set("Name", "CHS114.3x5").Set("Elem|Id", "c");
            var box = (Quadaria.CrossSections.CroSec)shs.Out("CroSec").Single();
            Assert.Equal(("SHS", "SHS100x5"), (box.family, box.name));
            GH_Component model = Chain.Assemble(beams, ("CroSec", ipe), ("CroSec", shs), ("CroSec", chs));

            string dir = TempFolder();
            try
            {
                string path = Path.Combine(dir, "model.stp");
                GH_Component dstv = Host.Create("ExToDStV").Wire("Model", model).Set("Path", path);
                dstv.Out("DStV");
                Assert.Empty(dstv.Messages(GH_RuntimeMessageLevel.Warning));
                string[] lines = File.ReadAllLines(path);
                Assert.Equal(4, lines.Count(l => l.Contains("=NODE(")));
                Assert.Equal(3, lines.Count(l => l.Contains("=ELEMENT(")));
                // Standard sections by their RStab names, in the order of the beams.
                Assert.Equal(new[] { ".I.,$,'IPE 200'", ".M.,$,'QRO 100x5'", ".RO.,$,'RO 114.3x5'" },
                    lines.Where(l => l.Contains("=CROSS_SECTION(")).Select(l => l.Substring(l.IndexOf('.'), l.IndexOf("',") - l.IndexOf('.') + 1)));

                // Robot: its own table.
                string robot = (string)dstv.Press("_robotCheck").Out("DStV").Single();
                Assert.Contains("'CHS 114.3x5'", robot);
                Assert.Empty(dstv.Messages(GH_RuntimeMessageLevel.Warning));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ArcsBecomeBeamsWithinTheAngleToleranceAndEdgeLength()
        {
            // Quarter circle of radius 2: the limits halve it until each chord spans at most the
            // angle (pi / 8 <= 0.4), keeps within the tolerance (sagitta 2 (1 - cos pi / 32) = 0.0096
            // <= 0.02, but 0.038 over pi / 8) or is at most the edge length (chord of pi / 4:
            // 4 sin pi / 8 = 1.53 <= 2).
            Curve arc = new Arc(Plane.WorldXY, 2, Math.PI / 2).ToNurbsCurve();
            GH_Component c = Host.Create("LineToBeam").Set("Line", arc);
            Assert.Equal(4, c.Set("ToPAng", 0.4).Set("ToPTol", 0.0).Set("ToPMaxL", 0.0).Out("Elem").Count);
            Assert.Equal(8, c.Set("ToPAng", 0.0).Set("ToPTol", 0.02).Out("Elem").Count);
            Assert.Equal(2, c.Set("ToPTol", 0.0).Set("ToPMaxL", 2.0).Out("Elem").Count);
            // Every vertex lies on the arc.
            Assert.All(c.Out("Pts").Cast<Point3d>(), p => Assert.Equal(2, p.DistanceTo(new Point3d(0, 0, 0)), 9));
        }
    }
}
