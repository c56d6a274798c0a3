/*
 * Checks that a licence file is refused and the free limits still hold. One test first reads the
 * free state from the License component's status lines and the plug-in's assembly info. It then
 * writes a licence file and a key file into the licence folder, checks the refusal text in status
 * lines and warnings, and checks that Analyze stops a model of 21 beams. The files, and any folder
 * the test made, are removed in a finally block, and License.unload runs after them. A second test
 * checks that BESOShell stops a plate of 64 triangles with an error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Grasshopper.Kernel;
using Quadaria.Licenses;
using Rhino.Geometry;
using Xunit;

namespace Quadaria.Tests
{
    // The licence: the free state, every licence file refused, the free limits held by the kernel on every solve.
    public class LicenceTests
    {
        /// <summary>
        /// The License component's status output has an empty nick name; each value is one status
        /// line as a string.
        /// </summary>
        private static List<string> Lines(GH_Component licence) => licence.Out("").Cast<string>().ToList();

        [Fact]
        public void LicenceFileWithAKeyBesideItIsRefusedAndTheFreeLimitsStay()
        {
            GH_Component licence = Host.Create("License");
            // The assembly info is the first GH_AssemblyInfo type in the plug-in, created anew;
            // its License is read both before and after the licence file is written.
            var info = (GH_AssemblyInfo)Activator.CreateInstance(Host.Plugin.GetTypes().First(t => typeof(GH_AssemblyInfo).IsAssignableFrom(t)));
            // No licence file: the free licence, not for commercial use.
            Assert.Contains("License type: Free", Lines(licence));
            Assert.Contains("FOR NON-COMMERCIAL USE ONLY", Lines(licence));
            Assert.DoesNotContain(licence.Messages(GH_RuntimeMessageLevel.Warning), m => m.Contains("refused"));
            Assert.Equal(GH_LibraryLicense.opensource, info.License);

            // A professional, commercial licence in the licence folder with a public.key beside it (no key pair is made).
            string dir = License.licensePath(), lic = Path.Combine(dir, "license.lic"), key = License.keyFilePath();
            // Only a folder that this test itself created is deleted in the finally block.
            bool made = !Directory.Exists(dir);
            Directory.CreateDirectory(dir);
            try
            {
                File.WriteAllLines(lic, new[] { "type=Professional", "commercial=true", "user=test", "signature=" + Convert.ToBase64String(new byte[256]) });
                File.WriteAllText(key, "any content");
                // The expected text holds the full path of the licence file; the same string must
                // appear as a status line and as a warning.
                string refused = "The licence '" + lic + "' is refused: no verification key ships with this build. The limits of the free licence apply.";
                List<string> lines = Lines(licence);
                Assert.Contains(refused, lines);
                Assert.Contains(refused, licence.Messages(GH_RuntimeMessageLevel.Warning));
                Assert.Contains("License type: Free", lines);
                Assert.Contains("FOR NON-COMMERCIAL USE ONLY", lines);
                Assert.Equal(GH_LibraryLicense.opensource, info.License);
                // 21 beams of 1 m stay refused.
                GH_Component beams = Chain.Beams(Enumerable.Range(0, 21).SelectMany(i => new[] { Chain.P(i, 0), Chain.P(i + 1, 0) }).ToArray());
                GH_Component analyze = Host.Create("Analyze").Wire("Model", Chain.Assemble(beams, ("CroSec", AnalysisModels.Box())));
                // An empty Disp shows the solve was stopped; the single error is the refusal text
                // followed by the beam limit, 21 against 20.
                Assert.Empty(analyze.Out("Disp"));
                Assert.Equal(refused + " The free licence allows at most 20 beams (TRIALVERSION_MAX_BEAMS); the model has 21.",
                    analyze.Messages(GH_RuntimeMessageLevel.Error).Single());
            }
            finally
            {
                File.Delete(lic);
                File.Delete(key);
                if (made)
                    Directory.Delete(dir);
                // Runs after the files are deleted, so no licence state loaded during this test
                // remains.
                License.unload();
            }
        }

        [Fact]
        public void BESOForShellsRefusesAPlateOverTheFreeLimit()
        {
            // Plate 4 x 2 m in 8 x 4 quads = 64 triangles, 1 cm S235, fixed along x = 0, 10 kN down at the free end.
            GH_Component crosec = Host.Create("Cross Section", "Shell - Const.").Wire("Material", Host.Create("MatSelect").Set("Name|Ind", "S235")).Set("Height", 1.0);
            // Five points at y = 0, 0.5, 1, 1.5 and 2 on x = 0: the nodes of the clamped edge, 4
            // quads of 0.5 m.
            var edge = Enumerable.Range(0, 5).Select(j => (object)new Point3d(0, j * 0.5, 0)).ToArray();
            GH_Component a = AnalysisModels.Plate(4, 2, 8, 4, crosec, new[] { AnalysisModels.Support(AnalysisModels.Fixed, edge) },
                AnalysisModels.Load(new Point3d(4, 1, 0), new Vector3d(0, 0, -10)));
            GH_Component beso = Host.Create("BESOShell").Wire("Model", a).Set("TargetRatio", 0.5);
            // 8 x 4 quads give 32 quads and 64 triangles, over the limit of 50; the Model output
            // stays empty and one error names both counts.
            Assert.Empty(beso.Out("Model"));
            Assert.Equal("The free licence allows at most 50 shell elements (TRIALVERSION_MAX_SHELLS); the model has 64.",
                beso.Messages(GH_RuntimeMessageLevel.Error).Single());
        }
    }
}
