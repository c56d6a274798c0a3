using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using Quadaria.CrossSections;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Loads;
using Quadaria.Models;
using Quadaria.Supports;
using Xunit;

namespace Quadaria.Tests
{
    // The SynoRo Toolkit, the core's scripting surface, as a script calls it.
    public class ToolkitTests
    {
        [Fact]
        public void CantileverAssembledAndAnalysedThroughTheToolkit()
        {
            var k = new SynoRo.Toolkit();
            var beam = new BuilderBeam(new Point3(0, 0, 0), new Point3(AnalysisModels.L, 0, 0));
            // Box 10 x 10 cm, walls 1 cm, no fillet, in the default steel.
            beam.crosec = k.CroSec.Box(10, 10, 10, 1, 1, 1, 0);
            var fixedEnd = new Support(new Point3(0, 0, 0), AnalysisModels.Fixed, new Plane3());
            PointLoad load = k.Load.PointLoad(new Point3(AnalysisModels.L, 0, 0), new Vector3(0, 0, -10));
            Model model = k.Model.AssembleModel(new List<BuilderElement> { beam }, new List<Support> { fixedEnd }, new List<Load> { load },
                out string info, out double mass, out Point3 cog, out string msg, out bool warning);
            Assert.False(warning, msg);
            // The Toolkit answers in base units: mass [t] = L A gamma / g = 4 m x 36 cm2 x 78.5 kN/m3 / 10 m/s2.
            Assert.Equal(AnalysisModels.L * AnalysisModels.A * 78.5 / 10, mass, 9);

            k.Algorithms.AnalyzeThI(model, out List<double> disp, out _, out _, out string analysisWarning);
            // F L^3 / (3 EI) + F L / (G Az) [m], with G = 8076 kN/cm2 of the default steel.
            double w = 10 * 64 / (3 * AnalysisModels.EI) + 10 * AnalysisModels.L / (8.076e7 * AnalysisModels.Az);
            Assert.Equal(w, disp[0], 9);
        }

        [Fact]
        public void SectionPropertiesOfOutlines()
        {
            // Rhombus with its corners on the axes, half-diagonals 1: Wply = 2 (1 x 1/3), twice the
            // first moment of the upper triangle.
            var rhombus = new PolyLine3(new[] { new Point3(0, 0, -1), new Point3(0, 1, 0), new Point3(0, 0, 1), new Point3(0, -1, 0) });
            Assert.Equal(2.0 / 3, SynoRo.Utilities.CroSecProperties.solve(new List<PolyLine3> { rhombus }).Wply, 12);

            // Equal-leg angle 10 x 10 x 1: Iyy = Izz, so the principal axes lie at 45 degrees and the
            // product moment about them vanishes.
            var angle = new PolyLine3(new[] { new Point3(0, 0, 0), new Point3(0, 10, 0), new Point3(0, 10, 1), new Point3(0, 1, 1),
                new Point3(0, 1, 10), new Point3(0, 0, 10) });
            var p = SynoRo.Utilities.CroSecProperties.solve(new List<PolyLine3> { angle });
            Assert.Equal(Math.PI / 4, Math.Abs(p.alpha), 12);
            Assert.Equal(0, p.inertia_princ.Z, 9);
        }

        [Fact]
        public void CrossSectionTablesAreReadFromTheOldBinaryFileAndNoOtherTypeIsBuilt()
        {
            var k = new SynoRo.Toolkit();
            List<CroSec> sections = k.CroSec.ReadCrossSectionTable(Path.Combine("CrossSections", "CrossSectionValues.csv"), out _).crosecs;
            Assert.NotEmpty(sections);
            string dat = Path.GetTempFileName() + ".dat";
            using (FileStream file = File.Create(dat))
                new BinaryFormatter().Serialize(file, sections);
            Assert.Equal(sections.Select(s => s.name), k.CroSec.ReadCrossSectionTable(dat, out _).crosecs.Select(s => s.name));
            // A file holding another type, a StringBuilder here, is refused before it is built.
            using (FileStream file = File.Create(dat))
                new BinaryFormatter().Serialize(file, new StringBuilder("text"));
            Assert.Throws<SerializationException>(() => k.CroSec.ReadCrossSectionTable(dat, out _));
        }
    }
}
