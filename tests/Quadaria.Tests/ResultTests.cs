using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Quadaria.GHopper.Results;
using Rhino.Geometry;
using Xunit;

namespace Quadaria.Tests
{
    // The result jobs on an analysed cantilever beam and an analysed plate strip, checked against hand values.
    // Default units: m, kN, kNm; stresses kN/cm2, Disp and shell-section displacements in cm.
    internal static class ResultModels
    {
        // S235: E = 21000, G = 8100, fy = 23.5 kN/cm2, 7850 kg/m3, nu = E / (2 G) - 1.
        // Box 20 x 10 cm, walls 1 cm: A = 56 cm2, I = (10 * 20^3 - 8 * 18^3) / 12 cm4, Wel = I / 10 cm, webs Az = 2 * 1 * 19 = 38 cm2.
        public const double L = 4, F = 10, E = 2.1e8, G = 8.1e7, A = 56e-4, I = 33344e-8 / 12, Az = 38e-4, EI = E * I, Wel = I / 0.1;
        // Tip deflection w = F L^3 / (3 EI) + F L / (G Az) [m].
        public static readonly double W = F * L * L * L / (3 * EI) + F * L / (G * Az);

        public static GH_Component Steel() => Host.Create("MatSelect").Set("Name|Ind", "S235");

        public static GH_Component Load(Point3d at, Vector3d force, Vector3d moment = default, string lc = "0") =>
            Host.Create("Loads", "Point").Set("Force", force).Set("Moment", moment).Set("Pos|Ind", at).Set("LCase", lc);

        // Beam 'B' from (0,0,0) to (4,0,0), fixed at the origin, tip force in load case "0" (and twice F down in "LC2"), analysed.
        public static GH_Component Cantilever(Vector3d force, bool lc2 = false)
        {
            GH_Component a = Chain.Assemble(Chain.Beams(Chain.P(0, 0), Chain.P(L, 0)).Set("Id", "B"), ("CroSec", Chain.Box(20, 10, 1).Wire("Material", Steel())),
                ("Support", Host.Create("Support").Set("Pos|Ind", Chain.P(0, 0)).Set("Cond", true, true, true, true, true, true)), ("Load", Load(Chain.P(L, 0), force)));
            if (lc2)
                a.Wire("Load", Load(Chain.P(L, 0), new Vector3d(0, 0, -2 * F), default, "LC2"));
            return Host.Create("Analyze").Wire("Model", a);
        }

        public static GH_Component Cantilever(bool lc2 = false) => Cantilever(new Vector3d(0, 0, -F), lc2);

        // Plate strip 2 x 0.5 m, 2 cm S235, 4 x 2 quads (16 triangles), analysed. Edge x = 0 held in x and in the
        // bending slope; (0,0) also in y and z, (0,0.5) in z: contraction and anticlastic bending stay free.
        // Along x = 2 a total force [kN] and moment [kNm] are shared 1/4, 1/2, 1/4 by the three nodes: uniform n and m.
        public const double PL = 2, PB = 0.5, T = 0.02, Nu = 21000.0 / (2 * 8100) - 1;

        public static GH_Component Plate(Vector3d force, Vector3d moment)
        {
            var m = new Mesh();
            for (int j = 0; j <= 2; j++)
                for (int i = 0; i <= 4; i++)
                    m.Vertices.Add(new Point3d(i * 0.5, j * 0.25, 0));
            for (int j = 0; j < 2; j++)
                for (int i = 0; i < 4; i++)
                    m.Faces.AddFace(j * 5 + i, j * 5 + i + 1, j * 5 + i + 6, j * 5 + i + 5);
            GH_Component crosec = Host.Create("Cross Section", "Shell - Const.").Wire("Material", Steel()).Set("Height", 100 * T);
            GH_Component a = Host.Create("Assemble").Wire("Elem", Host.Create("MeshToShell").Set("Mesh", m)).Wire("CroSec", crosec)
                .Wire("Support", Host.Create("Support").Set("Pos|Ind", Chain.P(0, 0.25)).Set("Cond", true, false, false, false, true, false))
                .Wire("Support", Host.Create("Support").Set("Pos|Ind", Chain.P(0, 0)).Set("Cond", true, true, true, false, true, false))
                .Wire("Support", Host.Create("Support").Set("Pos|Ind", Chain.P(0, PB)).Set("Cond", true, false, true, false, true, false));
            for (int j = 0; j <= 2; j++)
                a.Wire("Load", Load(Chain.P(PL, j * 0.25), force * (j == 1 ? 0.5 : 0.25), moment * (j == 1 ? 0.5 : 0.25)));
            return Host.Create("Analyze").Wire("Model", a);
        }

        // n = 100 kN / 0.5 m = 200 kN/m along x: sigma = n / t = 1 kN/cm2, strain eps = sigma / E.
        public const double N = 200, Sig = N / T / 1e4;
        public static GH_Component Tension() => Plate(new Vector3d(N * PB, 0, 0), default);

        // m = 1 kNm / 0.5 m = 2 kNm/m bending about y: sigma = 6 m / t^2 = 3 kN/cm2 on the faces.
        public const double M = 2, SigM = 6 * M / (T * T) / 1e4;
        public static GH_Component Bending() => Plate(default, new Vector3d(0, M * PB, 0));

        public static List<double> Nums(this GH_Component c, string output) => c.Out(output).Select(Convert.ToDouble).ToList();
        public static Vector3d V(this GH_Component c, string output) => (Vector3d)c.Out(output).Single();

        public static void Near(Vector3d expected, Vector3d actual, double tol) =>
            Assert.True((expected - actual).Length <= tol, $"{actual} is not within {tol} of {expected}");

        // A menu button pressed as the user does.
        public static GH_Component Press(this GH_Component c, string button)
        {
            object w = c.GetType().GetField(button, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(c);
            w.GetType().GetProperty("Active").SetValue(w, true);
            return c;
        }

        // Shell Section has the nick name of Shell Forces: created by its type, the unit chosen as the host does.
        public static GH_Component ShellSection(string unit)
        {
            var c = new Component_ShellSection();
            c.SwitchUnit(unit);
            return c;
        }
    }

    public class BeamResultTests
    {
        [Fact]
        public void NodalDisplacementsAtTheTipPerLoadCase()
        {
            GH_Component nd = Host.Create("NodeDisp").Wire("Model", ResultModels.Cantilever(true)).Set("Pos|Inds", Chain.P(ResultModels.L, 0));
            // w as above, slope F L^2 / (2 EI) (shear does not turn the section); load case index 0 = "0".
            ResultModels.Near(new Vector3d(0, 0, -ResultModels.W), nd.V("Trans"), 1e-12);
            ResultModels.Near(new Vector3d(0, ResultModels.F * ResultModels.L * ResultModels.L / (2 * ResultModels.EI), 0), nd.V("Rot"), 1e-12);
            // Node index 1 in "LC2" with twice the load.
            nd.Set("Pos|Inds", 1).Set("LCase", "LC2");
            ResultModels.Near(new Vector3d(0, 0, -2 * ResultModels.W), nd.V("Trans"), 1e-12);
        }

        [Fact]
        public void ReactionsBalanceTheLoad()
        {
            GH_Component re = Host.Create("React").Wire("Model", ResultModels.Cantilever());
            // Sum of forces F up; moment about the support (4,0,0) x (0,0,-F) = (0, F L, 0) balanced by (0, -F L, 0).
            ResultModels.Near(new Vector3d(0, 0, ResultModels.F), re.V("RF"), 1e-9);
            ResultModels.Near(new Vector3d(0, -ResultModels.F * ResultModels.L, 0), re.V("RM"), 1e-9);
            ResultModels.Near(new Vector3d(0, 0, ResultModels.F), re.V("SumRF"), 1e-9);
            ResultModels.Near(new Vector3d(0, -ResultModels.F * ResultModels.L, 0), re.V("SumRM"), 1e-9);
        }

        private static readonly object[] Ts = { 0.0, 0.25, 0.5, 1.0 };

        [Fact]
        public void BeamDisplacementsAlongTheAxis()
        {
            GH_Component bd = Host.Create("BeamDisp").Wire("Model", ResultModels.Cantilever()).Set("Beams|Ids", "B").Set("ts", Ts);
            List<Vector3d> u = bd.Out("Trans").Cast<Vector3d>().ToList(), r = bd.Out("Rot").Cast<Vector3d>().ToList();
            for (int i = 0; i < Ts.Length; i++)
            {
                double x = (double)Ts[i] * ResultModels.L, F = ResultModels.F, L = ResultModels.L;
                // w(x) = F x^2 (3 L - x) / (6 EI) + F x / (G Az), section slope F x (2 L - x) / (2 EI).
                ResultModels.Near(new Vector3d(0, 0, -(F * x * x * (3 * L - x) / (6 * ResultModels.EI) + F * x / (ResultModels.G * ResultModels.Az))), u[i], 1e-12);
                ResultModels.Near(new Vector3d(0, F * x * (2 * L - x) / (2 * ResultModels.EI), 0), r[i], 1e-12);
            }
        }

        [Fact]
        public void BeamForcesAlongTheAxis()
        {
            GH_Component bf = Host.Create("B-Forces").Wire("Model", ResultModels.Cantilever()).Set("Beams|Ids", "B").Set("ts", Ts);
            // Vz = -F, My = -F (L - x) (My > 0 compresses +z), nothing else.
            Assert.Equal(Ts.Select(t => Math.Round(-ResultModels.F * ResultModels.L * (1 - (double)t), 9)), bf.Nums("My").Select(v => Math.Round(v, 9)));
            Assert.All(bf.Nums("Vz"), v => Assert.Equal(-ResultModels.F, v, 9));
            Assert.All(new[] { "N", "Vy", "Mt", "Mz" }, o => Assert.All(bf.Nums(o), v => Assert.Equal(0, v, 9)));
        }

        [Fact]
        public void DeformationEnergyOfBendingAndOfTheNormalForce()
        {
            // Tip force (20, 0, -10): axial N^2 L / (2 E A), bending F^2 L^3 / (6 EI) (the shear part is in neither).
            GH_Component de = Host.Create("D-Energy").Wire("Model", ResultModels.Cantilever(new Vector3d(20, 0, -ResultModels.F)));
            Assert.Equal(400 * ResultModels.L / (2 * ResultModels.E * ResultModels.A), de.Nums("Ax-Energy").Single(), 12);
            Assert.Equal(100 * Math.Pow(ResultModels.L, 3) / (6 * ResultModels.EI), de.Nums("Be-Energy").Single(), 9);
        }

        [Fact]
        public void NodeForcesAreTheSectionForcesOfTheBeamsAtTheNode()
        {
            GH_Component nf = Host.Create("N-Forces").Wire("Model", ResultModels.Cantilever()).Set("Pos|Ind", Chain.P(0, 0));
            Assert.Equal("B", Assert.IsType<Quadaria.Elements.BuilderBeam>(nf.Out("Elems").Single()).id);
            ResultModels.Near(new Vector3d(1, 0, 0), nf.V("Dir"), 1e-12);
            // The section forces at x = 0 as vectors, the beam's action on the support (-R): Vz = -F, and
            // My = -F L of B-Forces (My > 0 compresses +z) is the moment vector (0, F L, 0).
            ResultModels.Near(new Vector3d(0, 0, -ResultModels.F), nf.V("Fs"), 1e-9);
            ResultModels.Near(new Vector3d(0, ResultModels.F * ResultModels.L, 0), nf.V("Ms"), 1e-9);
        }

        [Fact]
        public void UtilizationOfTheBeamElasticAndPlastic()
        {
            GH_Component ut = Host.Create("Utilization").Wire("Model", ResultModels.Cantilever());
            // Root: sigma = F L / Wel, tau = F / Az [kN/cm2]; Util-My = sigma / fy, Util-Vz = F / (Az fy / sqrt 3) (gammaM0 = 1);
            // Util = sqrt(sigma^2 + 3 tau^2) / fy.
            double sig = ResultModels.F * ResultModels.L / ResultModels.Wel / 1e4, tau = ResultModels.F / ResultModels.Az / 1e4, fy = 23.5;
            Assert.Equal(sig, ut.Nums("sig-max").Single(), 9);
            Assert.Equal(-sig, ut.Nums("sig-min").Single(), 9);
            Assert.Equal(tau, ut.Nums("tau-max").Single(), 9);
            Assert.Equal(sig / fy, ut.Nums("Util-My").Single(), 9);
            Assert.Equal(tau * Math.Sqrt(3) / fy, ut.Nums("Util-Vz").Single(), 9);
            Assert.Equal(Math.Sqrt(sig * sig + 3 * tau * tau) / fy, ut.Nums("Util").Single(), 9);
            // Plastic: Wpl = (10 * 20^2 - 8 * 18^2) / 4 = 352 cm3.
            Assert.Equal(ResultModels.F * ResultModels.L * 100 / 352 / fy, ut.Set("Elast", false).Nums("Util-My").Single(), 9);
        }

        [Fact]
        public void ElementQueryGivesMassSurfaceAndVolume()
        {
            GH_Component eq = Host.Create("ElemQuery").Wire("Model", ResultModels.Cantilever());
            // mass = 7850 A L [kg], surface = perimeter 2 (0.2 + 0.1) * L, volume = A L.
            Assert.Equal(7850 * ResultModels.A * ResultModels.L, eq.Nums("Mass").Single(), 9);
            Assert.Equal(0.6 * ResultModels.L, eq.Nums("Surface").Single(), 9);
            Assert.Equal(ResultModels.A * ResultModels.L, eq.Nums("Volume").Single(), 12);
        }

        [Fact]
        public void ModelViewDeformsTheAxesByTheChosenCaseAndFactors()
        {
            GH_Component mv = Host.Create("ModelView").Wire("Model", ResultModels.Cantilever(true));
            Func<double> tip = () => ((Curve)mv.Out("defAxes").Single()).PointAtEnd.Z;
            // Displacements drawn 50 times (default scale): all load cases, "0" (w) + "LC2" (2 w).
            Assert.Equal(-50 * 3 * ResultModels.W, tip(), 9);
            // Result case index 1 = "LC2" (the default -1 shows all).
            mv.Set("ResCase", 1);
            Assert.Equal(-50 * 2 * ResultModels.W, tip(), 9);
            // All cases with the factors 1 and 0.5: w + 0.5 * 2 w.
            mv.Set("ResCase", -1).Set("R-Factors", 1.0, 0.5);
            Assert.Equal(-50 * 2 * ResultModels.W, tip(), 9);
            // Only the elements named: none is called "X".
            Assert.Empty(mv.Set("Ids|Breps", "X").Out("defAxes"));
        }

        [Fact]
        public void BeamViewRendersTheSectionsColouredByStress()
        {
            GH_Component mv = Host.Create("ModelView").Wire("Model", ResultModels.Cantilever());
            GH_Component bv = Host.Create("BeamView").Wire("Model", mv).Press("_drawColouredCrossSectionStressBasedButton");
            // The box 10 wide and 20 high along the deflected axis (drawn 50 times): y in +-0.05, z from -0.1 - 50 w to 0.1.
            BoundingBox bb = ((Mesh)bv.Out("Mesh").Single()).GetBoundingBox(true);
            Assert.Equal(0.05, bb.Max.Y, 6);
            Assert.Equal(0.1, bb.Max.Z, 6);
            Assert.Equal(-0.1 - 50 * ResultModels.W, bb.Min.Z, 6);
            // The legend spans -+ F L / Wel = -+14.4 kN/cm2.
            List<string> tags = bv.Out("Legend T").Cast<string>().Where(t => t != "").ToList();
            Assert.Equal((-ResultModels.F * ResultModels.L / ResultModels.Wel / 1e4).ToString("0.00e+00"), tags[1].Trim());
            Assert.Equal((ResultModels.F * ResultModels.L / ResultModels.Wel / 1e4).ToString("0.00e+00"), tags.Last().Trim());
        }

        [Fact]
        public void ModifiedNodePositionsAreAnalysedAnew()
        {
            GH_Component model = ResultModels.Cantilever();
            GH_Component modified = Host.Create("Modify").Wire("Model", model).Set("Pt", new Point3d(0, 0, 0), new Point3d(5, 0, 0));
            // The tip moved to x = 5: F L'^3 / (3 EI) + F L' / (G Az) with L' = 5 m.
            double w5 = ResultModels.F * 125 / (3 * ResultModels.EI) + ResultModels.F * 5 / (ResultModels.G * ResultModels.Az);
            Assert.Equal(100 * w5, Host.Create("Analyze").Wire("Model", modified).Nums("Disp").Single(), 9);
        }

        [Fact]
        public void ElementsAreSelectedByIdLengthAndType()
        {
            GH_Component model = ResultModels.Cantilever();
            Func<GH_Component, int> count = s => s.Wire("Model", model).Out("Elems").Count;
            Assert.Equal(1, count(Host.Create("SelectElems").Set("ElemIds", "B")));
            Assert.Equal(0, count(Host.Create("SelectElems").Set("ElemIds", "X")));
            // 'and' of the criteria: beam 'B' is 4 m long.
            Assert.Equal(0, count(Host.Create("SelectElems").Set("ElemIds", "B").Set("LenInter", new Interval(5, 6))));
            // Types: 0 trusses, 1 beams.
            Assert.Equal(1, count(Host.Create("SelectElems").Set("ElemTypes", 1)));
            Assert.Equal(0, count(Host.Create("SelectElems").Set("ElemTypes", 0)));
        }
    }

    public class ShellResultTests
    {
        [Fact]
        public void ShellForcesInTensionAndBending()
        {
            // Principal: n1 = n, n2 = 0, no moments; local in bending: mxx = m, myy = mxy = 0, no shear forces.
            GH_Component pf = Host.Create("S-Forces", "Principal").Wire("Model", ResultModels.Tension());
            Assert.Equal(16, pf.Nums("n1").Count);
            Assert.All(pf.Nums("n1"), v => Assert.Equal(ResultModels.N, v, 6));
            Assert.All(new[] { "n2", "m1", "m2", "vx", "vy" }, o => Assert.All(pf.Nums(o), v => Assert.Equal(0, v, 6)));
            GH_Component lf = Host.Create("S-Forces", "Local").Wire("Model", ResultModels.Bending());
            Assert.Equal(16, lf.Nums("mxx").Count);
            Assert.All(lf.Nums("mxx"), v => Assert.Equal(ResultModels.M, v, 6));
            Assert.All(new[] { "nxx", "nyy", "nxy", "myy", "mxy", "vx", "vy" }, o => Assert.All(lf.Nums(o), v => Assert.Equal(0, v, 6)));
        }

        [Fact]
        public void ShellVectorResultsPointAlongThePull()
        {
            GH_Component model = ResultModels.Tension();
            GH_Component ps = Host.Create("ShellVecResults", "PrincStress").Wire("Model", model);
            // One per face at its centre: sigma1 = n / t along x, sigma2 = 0.
            Assert.Equal(16, ps.Out("P").Count);
            Assert.All(ps.Nums("Sig1-Val"), v => Assert.Equal(ResultModels.Sig, v, 9));
            Assert.All(ps.Nums("Sig2-Val"), v => Assert.Equal(0, v, 9));
            Assert.All(ps.Out("Sig1-Vec").Cast<Vector3d>(), v => ResultModels.Near(new Vector3d(ResultModels.Sig, 0, 0), new Vector3d(Math.Abs(v.X), v.Y, v.Z), 1e-9));
            GH_Component pn = Host.Create("ShellVecResults", "PrincForce").Wire("Model", model);
            Assert.All(pn.Nums("N1-Val"), v => Assert.Equal(ResultModels.N, v, 6));
            Assert.All(pn.Nums("M1-Val"), v => Assert.Equal(0, v, 6));
        }

        [Fact]
        public void ShellSectionAcrossTheStrip()
        {
            // Cut at x = 1.1 across the strip: through 4 triangles, 5 points.
            var cut = new Polyline(new[] { new Point3d(1.1, -0.1, 1), new Point3d(1.1, 0.6, 1) }).ToNurbsCurve();
            GH_Component sf = ResultModels.ShellSection("Forces").Wire("Model", ResultModels.Tension()).Set("PLine", cut);
            Assert.Equal(4, sf.Nums("Nnn").Count);
            Assert.All(sf.Nums("Nnn"), v => Assert.Equal(ResultModels.N, v, 6));
            Assert.All(sf.Nums("Ntt").Concat(sf.Nums("Ntn")), v => Assert.Equal(0, v, 6));
            // Upper face in bending (tension: the tip turns down): sigma = 6 m / t^2.
            GH_Component ss = ResultModels.ShellSection("Stresses").Wire("Model", ResultModels.Bending()).Set("PLine", cut).Set("LayerPos", 1.0);
            Assert.Equal(4, ss.Nums("Sig_nn").Count);
            Assert.All(ss.Nums("Sig_nn"), v => Assert.Equal(ResultModels.SigM, v, 6));
            // In tension u = eps x, v = -nu eps y [cm] at the cut's vertices.
            GH_Component sd = ResultModels.ShellSection("Displacements").Wire("Model", ResultModels.Tension()).Set("PLine", cut);
            double eps = ResultModels.Sig / 21000;
            Assert.Equal(5, sd.Nums("X-disp").Count);
            Assert.All(sd.Nums("X-disp"), v => Assert.Equal(100 * eps * 1.1, v, 9));
            List<double> y = sd.Nums("Y-disp");
            Assert.Equal(0, y.Max(), 12);
            Assert.Equal(-100 * ResultModels.Nu * eps * ResultModels.PB, y.Min(), 12);
        }

        [Fact]
        public void ShellLineResultsFollowThePull()
        {
            GH_Component model = ResultModels.Tension();
            // Force flow along x from (1, 0.25): straight along y = 0.25 to the loaded edge, drawn deformed: x = L (1 + eps).
            GH_Component ff = Host.Create("ShellLineResults", "ForceFlow").Wire("Model", model).Set("Sources", new Point3d(1, 0.25, 0)).Set("ForceDirs", new Vector3d(1, 0, 0));
            List<Line> lines = ff.Out("Lines").Cast<Line>().ToList();
            Assert.NotEmpty(lines);
            Assert.All(lines, l => { Assert.Equal(0.25, l.From.Y, 6); Assert.Equal(0.25, l.To.Y, 6); });
            double eps = ResultModels.Sig / 21000;
            Assert.Equal(ResultModels.PL * (1 + eps), lines.Max(l => Math.Max(l.From.X, l.To.X)), 9);
            // Iso-line of the displacement through (1, 0.25) on the deformed plate, i.e. at x = 1 / (1 + eps), y = 0.25 / (1 - nu eps)
            // before: |u| = eps sqrt(x^2 + (nu y)^2) [cm], within 1e-6 (interpolated in the face).
            GH_Component iso = Host.Create("ShellLineResults", "IsoLines").Wire("Model", model).Set("Values|Pts|Lines", new Point3d(1, 0.25, 0));
            double x = 1 / (1 + eps), y = 0.25 / (1 - ResultModels.Nu * eps);
            double iu = 100 * eps * Math.Sqrt(x * x + Math.Pow(ResultModels.Nu * y, 2));
            Assert.Equal(iu, iso.Nums("Value").Single(), 1e-6 * iu);
            // A model without its analysis model has no mesh, not even for the thickness alone.
            Exception e = Assert.Throws<Exception>(() => Quadaria.Results.IsoLines.Solve(new Quadaria.Models.Model(), 0, new List<feb.SurfaceResultTag> { feb.SurfaceResultTag.thickness },
                new List<Quadaria.Geometry.Line3>(), new List<double>(), 0, false, new Quadaria.Loads.Combinations.LCSuperPosition("0"), out _, out _));
            Assert.StartsWith("There are no calculated results", e.Message);
        }

        [Fact]
        public void NegativeSegLIsASegmentCountInEveryLengthUnit()
        {
            // Lengths in cm: Seg-L = -2 still asks for 2 segments per line (in both senses for the principal and shear
            // lines), and -3 for 3 iso-lines along a seeding line in the plate's plane.
            GH_Component settings = Host.Create("Settings").Set("New Settings", "CustomUnits = m > cm");
            try
            {
                settings.Out("All Settings");
                GH_Component tension = ResultModels.Tension(), bending = ResultModels.Plate(new Vector3d(0, 0, -1), new Vector3d(0, ResultModels.M * ResultModels.PB, 0));
                Func<GH_Component, GH_Component, string, int> count = (c, model, o) =>
                    c.Wire("Model", model).Set("Sources", new Point3d(1, 0.25, 0)).Set("Seg-L", -2.0).Out(o).Count;
                Assert.Equal(2, count(Host.Create("ShellLineResults", "ForceFlow").Set("ForceDirs", new Vector3d(1, 0, 0)), tension, "Lines"));
                Assert.Equal(4, count(Host.Create("ShellLineResults", "PrincStress"), tension, "Lines1"));
                Assert.Equal(4, count(Host.Create("ShellLineResults", "PrincMoment"), bending, "Lines1"));
                Assert.Equal(4, count(Host.Create("ShellLineResults", "TransverseShear"), bending, "Lines"));
                GH_Component iso = Host.Create("ShellLineResults", "IsoLines").Wire("Model", tension)
                    .Set("Values|Pts|Lines", new Line(new Point3d(0.2, 0.1, 0), new Point3d(1.8, 0.1, 0))).Set("Seg-L", -3.0);
                Assert.Equal(3, iso.Out("Value").Count);
            }
            finally
            {
                // Back to the default units for the other tests.
                settings.Set("New Settings", "").Out("All Settings");
            }
        }

        [Fact]
        public void UtilizationOfShellsIsTheirVonMisesStressOverFy()
        {
            // Uniaxial sigma = 6 m / t^2 on the faces of each of the 16 triangles: sigma / fy.
            List<double> util = Host.Create("Utilization", "Shells").Wire("Model", ResultModels.Bending()).Nums("Util");
            Assert.Equal(16, util.Count);
            Assert.All(util, v => Assert.Equal(ResultModels.SigM / 23.5, v, 9));
        }

        [Fact]
        public void ShellViewColoursTheFacesByTheFirstPrincipalStress()
        {
            GH_Component sv = Host.Create("ShellView").Wire("Model", Host.Create("ModelView").Wire("Model", ResultModels.Tension())).Press("_displaySigma1Button");
            List<string> tags = sv.Out("Legend T").Cast<string>().Select(t => t.Trim()).Where(t => t != "").ToList();
            Assert.Equal("stress[kN/cm2]", tags[0]);
            // sigma1 = 1 kN/cm2 everywhere.
            Assert.True(tags.Count > 1);
            Assert.All(tags.Skip(1), t => Assert.Equal(ResultModels.Sig.ToString("0.00e+00"), t));
            Assert.Single(sv.Out("Mesh"));
        }
    }
}
