using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Xunit;

namespace Quadaria.Tests
{
    // The analysis jobs, each on a small model with a hand value. Default units: m, kN, Disp in cm;
    // S235: E = 2.1e8, G = 8.1e7 kN/m2, gamma = 78.5 kN/m3, mass [kg] = weight [kN] * 1000 / (g = 10 m/s2).
    internal static class AnalysisModels
    {
        // Box 10 x 10 cm, walls 1 cm: A = 36 cm2, I = (10^4 - 8^4) / 12 = 492 cm4, webs Az = 2 t (h - t) = 18 cm2.
        public const double L = 4, E = 2.1e8, G = 8.1e7, A = 36e-4, I = 492e-8, Az = 18e-4, EI = E * I;
        public static readonly bool[] Fixed = { true, true, true, true, true, true };

        public static GH_Component Support(bool[] cond, params object[] at) => Host.Create("Support").Set("Pos|Ind", at).Set("Cond", cond.Cast<object>().ToArray());

        public static GH_Component Load(Point3d at, Vector3d force, Vector3d moment = default) =>
            Host.Create("Loads", "Point").Set("Force", force).Set("Moment", moment).Set("Pos|Ind", at);

        public static GH_Component Box() => Chain.Box(10, 10, 1).Wire("Material", Host.Create("MatSelect").Set("Name|Ind", "S235"));

        // Beams along the lines, in the box, fixed or held as given, with loads.
        public static GH_Component Frame(Point3d[] ends, bool bending, GH_Component[] supports, params GH_Component[] loads)
        {
            GH_Component a = Chain.Assemble(Chain.Beams(ends).Set("Bending", bending), ("CroSec", Box()));
            foreach (GH_Component s in supports)
                a.Wire("Support", s);
            foreach (GH_Component l in loads)
                a.Wire("Load", l);
            return a;
        }

        // The cantilever along x in 8 elements, fixed at the origin, with a force and a moment at its tip.
        public static GH_Component Cantilever(Vector3d force, Vector3d moment = default) =>
            Frame(Enumerable.Range(0, 8).SelectMany(i => new[] { Chain.P(i * 0.5, 0), Chain.P(i * 0.5 + 0.5, 0) }).ToArray(), true,
                new[] { Support(Fixed, Chain.P(0, 0)) }, Load(Chain.P(L, 0), force, moment));

        // Plane mesh of nx x ny quads over lx x ly, shells of the given section, the supports and loads.
        public static GH_Component Plate(double lx, double ly, int nx, int ny, GH_Component crosec, GH_Component[] supports, params GH_Component[] loads)
        {
            var m = new Mesh();
            for (int j = 0; j <= ny; j++)
                for (int i = 0; i <= nx; i++)
                    m.Vertices.Add(new Point3d(i * lx / nx, j * ly / ny, 0));
            for (int j = 0; j < ny; j++)
                for (int i = 0; i < nx; i++)
                    m.Faces.AddFace(j * (nx + 1) + i, j * (nx + 1) + i + 1, (j + 1) * (nx + 1) + i + 1, (j + 1) * (nx + 1) + i);
            GH_Component a = Host.Create("Assemble").Wire("Elem", Host.Create("MeshToShell").Set("Mesh", m)).Wire("CroSec", crosec);
            foreach (GH_Component s in supports)
                a.Wire("Support", s);
            foreach (GH_Component l in loads)
                a.Wire("Load", l);
            return a;
        }

        public static List<double> D(this GH_Component c, string output) => c.Out(output).Select(Convert.ToDouble).ToList();

        public static void Near(double expected, double actual, double rtol) =>
            Assert.True(Math.Abs(actual - expected) <= rtol * Math.Abs(expected), $"{actual} is not within {rtol} of {expected}");
    }

    public class SecondOrderTests
    {
        [Fact]
        public void CompressionAmplifiesTheDeflectionAndTensionCanStayFirstOrder()
        {
            double P = 50, H = 1, k = Math.Sqrt(P / AnalysisModels.EI), L = AnalysisModels.L, a = P * L / (AnalysisModels.E * AnalysisModels.A);
            // Tip: P = 50 kN pressing, H = 1 kN down: u = H / (P k) (tan kL - kL), k = sqrt(P / EI); the shortening
            // a = P L / (E A) adds to the largest displacement. Within 0.5 %: the formula has no shear deformation.
            double u = H / (P * k) * (Math.Tan(k * L) - k * L);
            GH_Component th2 = Host.Create("AnalyzeThII").Wire("Model", AnalysisModels.Cantilever(new Vector3d(-P, 0, -H)));
            AnalysisModels.Near(100 * Math.Sqrt(u * u + a * a), th2.D("Disp").Single(), 0.005);

            // Pulling with NoTenNII: no tension stiffening, first order u = H L^3 / (3 E I) + H L / (G Az).
            u = H * L * L * L / (3 * AnalysisModels.EI) + H * L / (AnalysisModels.G * AnalysisModels.Az);
            th2 = Host.Create("AnalyzeThII").Wire("Model", AnalysisModels.Cantilever(new Vector3d(P, 0, -H))).Set("NoTenNII", true);
            AnalysisModels.Near(100 * Math.Sqrt(u * u + a * a), th2.D("Disp").Single(), 1e-6);
        }

        [Fact]
        public void BucklingFactorsComeFromTheSecondOrderNormalForces()
        {
            GH_Component model = AnalysisModels.Cantilever(new Vector3d(-1, 0, 0));
            GH_Component modes = Host.Create("BModes").Wire("Model", model).Set("NModes", 2);
            Assert.Empty(modes.Out("BLFacs"));
            Assert.Contains(modes.Messages(GH_RuntimeMessageLevel.Error), e => e.Contains("no second order forces NII"));

            // P = 1 kN: Euler load of the cantilever pi^2 EI / (2 L)^2 with shear Pcr / (1 + Pcr / (G Az));
            // the square box buckles alike about both axes. 8 elements: within 0.1 %.
            double pe = Math.PI * Math.PI * AnalysisModels.EI / (4 * AnalysisModels.L * AnalysisModels.L), pcr = pe / (1 + pe / (AnalysisModels.G * AnalysisModels.Az));
            modes = Host.Create("BModes").Wire("Model", Host.Create("AnalyzeThII").Wire("Model", model)).Set("NModes", 2);
            List<double> f = modes.D("BLFacs");
            Assert.Equal(2, f.Count);
            Assert.All(f, x => AnalysisModels.Near(pcr, x, 1e-3));
        }
    }

    public class NonlinearTests
    {
        // Tip moment M = EI / L bends the cantilever into a circular arc of angle 1: the tip moves by
        // (L - L sin 1, L (1 - cos 1)); linear theory would give M L^2 / (2 EI) = L / 2.
        private static readonly double ArcTip = 100 * AnalysisModels.L * Math.Sqrt(Math.Pow(1 - Math.Sin(1), 2) + Math.Pow(1 - Math.Cos(1), 2));

        private static GH_Component TipMoment() => AnalysisModels.Cantilever(default, new Vector3d(0, AnalysisModels.EI / AnalysisModels.L, 0));

        [Fact]
        public void LargeDeformationFollowsTheArcAndScalesToAPrescribedDisplacement()
        {
            GH_Component ld = Host.Create("LaDeform").Wire("Model", TipMoment()).Set("Inc", 20);
            AnalysisModels.Near(ArcTip, ld.D("Disp").Single(), 1e-3);
            // MaxDisp: the load is scaled until the largest displacement is 0.1 m.
            ld = Host.Create("LaDeform").Wire("Model", AnalysisModels.Cantilever(new Vector3d(0, 0, -1))).Set("MaxDisp", 0.1).Set("Inc", 5);
            AnalysisModels.Near(10, ld.D("Disp").Single(), 1e-4);
        }

        [Fact]
        public void EachNonlinearSolverReachesTheArcAtFullLoad()
        {
            foreach (string unit in new[] { "ArcLength", "Newton-Raphson", "Dynamic Relaxation" })
            {
                GH_Component nl = Host.Create("AnalyzeNonlin WIP", unit).Wire("Model", TipMoment());
                if (unit != "ArcLength")
                    nl.Set("nLoadIncs", 10);
                AnalysisModels.Near(ArcTip, nl.D("Disp").Last(), 1e-3);
                Assert.Equal(1, nl.D("Lambdas").Last(), 6);
            }
        }
    }

    public class ModeTests
    {
        [Fact]
        public void EigenvaluesOfASpringOnAFixedNodeAreItsStiffnesses()
        {
            GH_Component spring = Host.Create("Cross Section", "Spring").Set("Ct", new Vector3d(100, 200, 300)).Set("Cr", new Vector3d(10, 20, 30));
            GH_Component a = Chain.Assemble(Chain.Beams(Chain.P(0, 0), Chain.P(1, 0)), ("CroSec", spring),
                ("Support", AnalysisModels.Support(AnalysisModels.Fixed, Chain.P(0, 0))));
            // K of the free node = diag(Ct [kN/m], Cr [kNm/rad]), in ascending order.
            Assert.Equal(new[] { 10.0, 20, 30, 100, 200, 300 }, Host.Create("EModes").Wire("Model", a).Set("NModes", 6).D("EVals").Select(x => Math.Round(x, 9)));
        }

        [Fact]
        public void CantileverFrequenciesAndModalMass()
        {
            GH_Component nv = Host.Create("NVibes").Wire("Model", AnalysisModels.Cantilever(new Vector3d(0, 0, -1))).Set("NModes", 2);
            // m = 7850 kg/m3 * A; f1 = 1.875^2 / (2 pi) sqrt(EI / (m L^4)) [EI in Nm2], alike about both axes;
            // modal mass with the tip moving 1: m L / 4. 8 elements with lumped masses: within 1.5 % and 2 %.
            double m = 7850 * AnalysisModels.A, b = 1.8751041;
            double f1 = b * b / (2 * Math.PI) * Math.Sqrt(AnalysisModels.EI * 1000 / (m * Math.Pow(AnalysisModels.L, 4)));
            Assert.Equal(2, nv.D("NFrequ").Count);
            Assert.All(nv.D("NFrequ"), f => AnalysisModels.Near(f1, f, 0.015));
            Assert.All(nv.D("MMass"), mm => AnalysisModels.Near(m * AnalysisModels.L / 4, mm, 0.02));
            // No iteration allowed: no modes, and no error.
            GH_Component none = Host.Create("NVibes").Wire("Model", AnalysisModels.Cantilever(new Vector3d(0, 0, -1))).Set("NModes", 2).Set("MaxIter", 0);
            Assert.Empty(none.D("NFrequ"));
            Assert.Empty(none.Messages(GH_RuntimeMessageLevel.Error));
        }
    }

    public class OptimizationTests
    {
        [Fact]
        public void TensionOrCompressionOnlyElementsStayActive()
        {
            // Node (0,0,1) under 10 kN down: struts from (-1,0,0) and (1,0,0), a hanger from (0,0,2); trusses, pinned ends.
            var ends = new[] { new Point3d(-1, 0, 0), new Point3d(0, 0, 1), new Point3d(1, 0, 0), new Point3d(0, 0, 1), new Point3d(0, 0, 1), new Point3d(0, 0, 2) };
            var pin = new[] { true, true, true, false, false, false };
            double ea = AnalysisModels.E * AnalysisModels.A;
            foreach (bool compr in new[] { true, false })
            {
                // The loaded node is held in y (and in x for the lone hanger).
                GH_Component a = AnalysisModels.Frame(ends, false, new[] { AnalysisModels.Support(pin, new Point3d(-1, 0, 0), new Point3d(1, 0, 0), new Point3d(0, 0, 2)),
                    AnalysisModels.Support(new[] { !compr, true, false, false, false, false }, new Point3d(0, 0, 1)) },
                    AnalysisModels.Load(new Point3d(0, 0, 1), new Vector3d(0, 0, -10)));
                GH_Component tc = Host.Create("TenComElim").Wire("Model", a).Set("Compr", compr);
                Assert.Equal(new[] { compr, compr, !compr }, tc.Out("Is active").Cast<bool>());
                // Vertical stiffness: struts 2 EA / sqrt(2) sin^2 45 = EA / sqrt(2), hanger EA / 1 m; the eliminated
                // members keep 1e-6 of theirs (soft kill). u = P / k [cm].
                double k = compr ? ea / Math.Sqrt(2) + 1e-6 * ea : ea + 1e-6 * ea / Math.Sqrt(2);
                AnalysisModels.Near(100 * 10 / k, tc.D("Max.disp").Single(), 1e-9);
            }
        }

        [Fact]
        public void BESOForBeamsKeepsTheTargetMassOfATruss()
        {
            // 3 panels of 1 x 1 m with both diagonals: 6 chords, 6 diagonals, 4 posts, all in the box section.
            var ends = new List<Point3d>();
            for (int i = 0; i < 3; i++)
                ends.AddRange(new[] { new Point3d(i, 0, 0), new Point3d(i + 1, 0, 0), new Point3d(i, 0, 1), new Point3d(i + 1, 0, 1),
                    new Point3d(i, 0, 0), new Point3d(i + 1, 0, 1), new Point3d(i, 0, 1), new Point3d(i + 1, 0, 0) });
            for (int i = 0; i <= 3; i++)
                ends.AddRange(new[] { new Point3d(i, 0, 0), new Point3d(i, 0, 1) });
            GH_Component a = AnalysisModels.Frame(ends.ToArray(), true, new[] { AnalysisModels.Support(AnalysisModels.Fixed, new Point3d(0, 0, 0), new Point3d(3, 0, 0)) },
                AnalysisModels.Load(new Point3d(1, 0, 1), new Vector3d(0, 0, -10)), AnalysisModels.Load(new Point3d(2, 0, 1), new Vector3d(0, 0, -10)));
            GH_Component beso = Host.Create("BESOBeam").Wire("Model", a).Set("TargetRatio", 0.6);
            List<bool> active = beso.Out("Is active").Cast<bool>().ToList();
            Assert.Equal(16, active.Count);
            // Mass goes with length: 6 + 6 sqrt(2) + 4 m in all; what is kept lies within one diagonal of 60 %.
            double total = 10 + 6 * Math.Sqrt(2), kept = Enumerable.Range(0, 16).Where(i => active[i]).Sum(i => (ends[2 * i + 1] - ends[2 * i]).Length);
            Assert.InRange(kept / total, 0.6 - Math.Sqrt(2) / total, 0.6 + Math.Sqrt(2) / total);
            // The optimized model analysed again gives the displacement reported.
            Assert.Equal(beso.D("Disp").Single(), Host.Create("Analyze").Wire("Model", beso, 1).D("Disp").Single(), 9);
        }

        [Fact]
        public void BESOForShellsReachesTheTargetVolume()
        {
            // Plate 3 x 1.5 m in 6 x 4 quads = 48 equal triangles, 1 cm S235, fixed along x = 0, held out of plane,
            // 10 kN in plane at the free end. Target 50 %: 24 of 48 triangles.
            GH_Component crosec = Host.Create("Cross Section", "Shell - Const.").Wire("Material", Host.Create("MatSelect").Set("Name|Ind", "S235")).Set("Height", 1.0);
            var edge = Enumerable.Range(0, 5).Select(j => (object)new Point3d(0, j * 0.375, 0)).ToArray();
            var rest = Enumerable.Range(0, 5).SelectMany(j => Enumerable.Range(1, 6).Select(i => (object)new Point3d(i * 0.5, j * 0.375, 0))).ToArray();
            GH_Component a = AnalysisModels.Plate(3, 1.5, 6, 4, crosec, new[] { AnalysisModels.Support(AnalysisModels.Fixed, edge),
                AnalysisModels.Support(new[] { false, false, true, true, true, false }, rest) }, AnalysisModels.Load(new Point3d(3, 0.75, 0), new Vector3d(0, -10, 0)));
            GH_Component beso = Host.Create("BESOShell").Wire("Model", a).Set("TargetRatio", 0.5).Set("MaxIter", 20);
            Assert.Equal(0.5, beso.D("VHist").Last(), 9);
            // One compliance f.u per iteration; the first is that of the full plate, twice its elastic energy.
            Assert.Equal(beso.D("VHist").Count, beso.D("CHist").Count);
            Assert.Equal(2 * Host.Create("Analyze").Wire("Model", a).D("DEnergy").Single(), beso.D("CHist")[0], 9);
        }

        [Fact]
        public void ReinforcementOfAMembraneInTension()
        {
            // Strip 2 x 1 m of the standard RC shell section pulled with n = 100 kN/m along x (lateral contraction free):
            // as = n gammaS / fy with fy = 50 kN/cm2, gammaS = 1.15; mass = as * 2 m2 * 7850 kg/m3.
            double n = 100, ly = 1;
            GH_Component crosec = Host.Create("Cross Section", "Shell RC Standard - Const.");
            var left = new object[] { new Point3d(0, 0.5, 0), new Point3d(0, 1, 0) };
            var rest = Enumerable.Range(0, 3).SelectMany(j => Enumerable.Range(1, 4).Select(i => (object)new Point3d(i * 0.5, j * 0.5, 0))).ToArray();
            var loads = Enumerable.Range(0, 3).Select(j => AnalysisModels.Load(new Point3d(2, j * 0.5, 0), new Vector3d(n * ly * (j == 1 ? 0.5 : 0.25), 0, 0))).ToArray();
            GH_Component a = AnalysisModels.Plate(2, ly, 4, 2, crosec, new[] { AnalysisModels.Support(AnalysisModels.Fixed, new Point3d(0, 0, 0)),
                AnalysisModels.Support(new[] { true, false, true, true, true, true }, left), AnalysisModels.Support(new[] { false, false, true, true, true, true }, rest) }, loads);
            double As = n * 1.15 / 5e5;
            Assert.Equal(As * 2 * ly * 7850, Host.Create("OptiReinf").Wire("Model", a).D("Mass").Single(), 6);
        }
    }

    // The first analysis job on the assembled cantilever.
    public class AnalysisTests
    {
        [Fact]
        public void CantileverTipDeflectionMatchesHandFormula()
        {
            GH_Component beams = Host.Create("LineToBeam").Set("Line",
                new Line(new Point3d(0, 0, 0), new Point3d(2, 0, 0)), new Line(new Point3d(2, 0, 0), new Point3d(4, 0, 0)));
            GH_Component support = Host.Create("Support").Set("Pos|Ind", new Point3d(0, 0, 0)).Set("Cond", true, true, true, true, true, true);
            GH_Component load = Host.Create("Loads", "Point").Set("Force", new Vector3d(0, 0, -1)).Set("Pos|Ind", new Point3d(4, 0, 0));
            GH_Component crosec = Host.Create("Cross Section", "Trapezoid").Wire("Material", Host.Create("MatSelect").Set("Name|Ind", "S235"));
            GH_Component assemble = Host.Create("Assemble").Wire("Elem", beams).Wire("Support", support).Wire("Load", load).Wire("CroSec", crosec);
            GH_Component analyze = Host.Create("Analyze").Wire("Model", assemble);
            // Default trapezoid 10 x 5 cm: A = 0.005 m2, I = b h^3 / 12 = 0.05 x 0.1^3 / 12 m4; S235: E = 2.1e8, G = 8.1e7 kN/m2.
            // F L^3 / (3 E I) with F = 1 kN, L = 4 m, plus the shear part F L / (G 5/6 A); Disp is in cm.
            double a = 0.005, i = 0.05 * 0.001 / 12;
            double expected = (1 * 64 / (3 * 2.1e8 * i) + 1 * 4 / (8.1e7 * 5.0 / 6 * a)) * 100;
            Assert.Equal(expected, (double)analyze.Out("Disp").Single(), 6);
        }
    }
}
