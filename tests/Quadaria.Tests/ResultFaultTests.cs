using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Results;
using Rhino.Geometry;
using Xunit;

namespace Quadaria.Tests
{
    // Results that went wrong off the axes and under other units: Node Forces on an inclined beam,
    // Shell Forces Principal with shells wired in, the older principal stress directions, beam results
    // beside a shell, Element Query in other units, a shell moment in imperial units.
    public class ResultFaultTests
    {
        [Fact]
        public void NodeForcesOnAnInclinedBeamAreTheBeamsActionOnTheNode()
        {
            // Cantilever at 30 degrees in the xy plane, 4 m, fixed at the origin; at the tip P = (10, 0, 0) kN, M = (0, 10, 5) kNm.
            var tip = new Point3d(4 * Math.Cos(Math.PI / 6), 2, 0);
            GH_Component a = Chain.Assemble(Chain.Beams(Chain.P(0, 0), tip), ("CroSec", Chain.Box(20, 10, 1).Wire("Material", ResultModels.Steel())),
                ("Support", AnalysisModels.Support(AnalysisModels.Fixed, Chain.P(0, 0))), ("Load", ResultModels.Load(tip, new Vector3d(10, 0, 0), new Vector3d(0, 10, 5))));
            GH_Component nf = Host.Create("N-Forces").Wire("Model", Host.Create("Analyze").Wire("Model", a)).Set("Pos|Ind", Chain.P(0, 0));
            // At the support the beam acts with -R: P and r x P + M = (0, 0, -2 * 10) + M.
            ResultModels.Near(new Vector3d(10, 0, 0), nf.V("Fs"), 1e-9);
            ResultModels.Near(new Vector3d(0, 10, -15), nf.V("Ms"), 1e-9);
            // At the tip it holds the loads: -P and -M; Dir points back to the support.
            nf.Set("Pos|Ind", tip);
            ResultModels.Near(new Vector3d(-Math.Cos(Math.PI / 6), -0.5, 0), nf.V("Dir"), 1e-12);
            ResultModels.Near(new Vector3d(-10, 0, 0), nf.V("Fs"), 1e-9);
            ResultModels.Near(new Vector3d(0, -10, -5), nf.V("Ms"), 1e-9);
        }

        [Fact]
        public void ShellForcesPrincipalTakesShellsWiredIn()
        {
            // The strip of ResultModels.Plate in tension, n = 200 kN/m, its shells wired from Mesh to Shell.
            GH_Component crosec = Host.Create("Cross Section", "Shell - Const.").Wire("Material", ResultModels.Steel()).Set("Height", 2.0);
            GH_Component a = AnalysisModels.Plate(ResultModels.PL, ResultModels.PB, 4, 2, crosec, new[] {
                    AnalysisModels.Support(new[] { true, false, false, false, true, false }, Chain.P(0, 0.25)),
                    AnalysisModels.Support(new[] { true, true, true, false, true, false }, Chain.P(0, 0)),
                    AnalysisModels.Support(new[] { true, false, true, false, true, false }, Chain.P(0, ResultModels.PB)) },
                Enumerable.Range(0, 3).Select(j => ResultModels.Load(Chain.P(ResultModels.PL, j * 0.25), new Vector3d(ResultModels.N * ResultModels.PB * (j == 1 ? 0.5 : 0.25), 0, 0))).ToArray());
            GH_Component pf = Host.Create("S-Forces", "Principal").Wire("Model", Host.Create("Analyze").Wire("Model", a));
            Host.Input(pf, "Shells|Ids").AddSource(Host.Input(a, "Elem").Sources[0]);
            List<double> n1 = pf.Nums("n1");
            Assert.Equal(16, n1.Count);
            Assert.All(n1, v => Assert.Equal(ResultModels.N, v, 6));
        }

        [Fact]
        public void OlderPrincipalStressDirectionsSetOnlyItsOutputs()
        {
            // The hidden older component (saved definitions still load it): one point per face, no error.
            var ps = new Quadaria.GHopper.Results.Deprecated.Component_PrincipalStressDirs_GUI_0_OBSOLETE();
            ps.Wire("Model", Host.Create("ModelView").Wire("Model", ResultModels.Tension()));
            Assert.Equal(16, ps.Out("P").Count);
            Assert.Empty(ps.Messages(GH_RuntimeMessageLevel.Error));
        }

        [Fact]
        public void BeamResultsKeepTheirPlaceBesideAShell()
        {
            // A shell (element 0), fixed at its corners, beside the cantilever 'B' (element 1); all elements queried:
            // the beam's results sit in the branch of element 1, none in the shell's.
            var m = new Mesh();
            foreach (Point3d p in new[] { Chain.P(0, 2), Chain.P(1, 2), Chain.P(1, 3), Chain.P(0, 3) })
                m.Vertices.Add(p);
            m.Faces.AddFace(0, 1, 2, 3);
            GH_Component a = Host.Create("Assemble").Wire("Elem", Host.Create("MeshToShell").Set("Mesh", m))
                .Wire("Elem", Chain.Beams(Chain.P(0, 0), Chain.P(ResultModels.L, 0)).Set("Id", "B"))
                .Wire("CroSec", Host.Create("Cross Section", "Shell - Const.").Wire("Material", ResultModels.Steel()))
                .Wire("CroSec", Chain.Box(20, 10, 1).Wire("Material", ResultModels.Steel()))
                .Wire("Support", AnalysisModels.Support(AnalysisModels.Fixed, Chain.P(0, 0), Chain.P(0, 2), Chain.P(1, 2), Chain.P(1, 3), Chain.P(0, 3)))
                .Wire("Load", ResultModels.Load(Chain.P(ResultModels.L, 0), new Vector3d(0, 0, -ResultModels.F)));
            GH_Component an = Host.Create("Analyze").Wire("Model", a);
            GH_Component bd = Host.Create("BeamDisp").Wire("Model", an).Set("ts", 1.0);
            ResultModels.Near(new Vector3d(0, 0, -ResultModels.W), (Vector3d)Branch(bd, "Trans", 1).Single(), 1e-12);
            Assert.Empty(Branch(bd, "Trans", 0));
            GH_Component bf = new Component_BeamForces_1_OBSOLETE().Wire("Model", an).Set("NRes", 2);
            Assert.Equal(-ResultModels.F * ResultModels.L, Convert.ToDouble(Branch(bf, "My", 1).First()), 9);
            Assert.Empty(Branch(bf, "My", 0));
        }

        // The items of an output under the paths whose last index is the element's.
        private static List<object> Branch(GH_Component c, string output, int element)
        {
            c.Out(output);
            IGH_Structure data = c.Params.Output.First(p => p.NickName == output).VolatileData;
            return data.Paths.Where(p => p.Indices.Last() == element).SelectMany(p => data.get_Branch(p).Cast<IGH_Goo>()).Select(g => g.ScriptVariable()).ToList();
        }

        [Fact]
        public void ElementQueryGivesAreaAndVolumeInTheChosenUnits()
        {
            // Areas shown in cm2 and volumes in cm3: surface = perimeter 2 (0.2 + 0.1) * L, volume = A L.
            GH_Component settings = Host.Create("Settings").Set("New Settings", "CustomUnits = m2 > cm2, m3 > cm3");
            try
            {
                settings.Out("All Settings");
                GH_Component eq = Host.Create("ElemQuery").Wire("Model", ResultModels.Cantilever());
                Assert.Equal(0.6 * ResultModels.L * 1e4, eq.Nums("Surface").Single(), 9);
                Assert.Equal(ResultModels.A * ResultModels.L * 1e6, eq.Nums("Volume").Single(), 9);
            }
            finally
            {
                settings.Set("New Settings", "").Out("All Settings");
            }
        }

        [Fact]
        public void ShellMomentInImperialUnits()
        {
            // Imperial, forces shown in kN: the edge moment M * PB is read in kip.ft, so m = 0.3048 M kip.ft/ft over the
            // 0.5 m wide strip (lengths stay in m), in Local, Principal and a section across the strip.
            GH_Component settings = Host.Create("Settings").Set("New Settings", "UnitsSystem = imperial", "CustomUnits = kip > kN");
            try
            {
                settings.Out("All Settings");
                GH_Component model = ResultModels.Bending();
                Assert.All(Host.Create("S-Forces", "Local").Wire("Model", model).Nums("mxx"), v => Assert.Equal(0.3048 * ResultModels.M, v, 9));
                Assert.All(Host.Create("S-Forces", "Principal").Wire("Model", model).Nums("m1"), v => Assert.Equal(0.3048 * ResultModels.M, v, 9));
                var cut = new Polyline(new[] { new Point3d(1.1, -0.1, 1), new Point3d(1.1, 0.6, 1) }).ToNurbsCurve();
                List<double> mnn = ResultModels.ShellSection("Forces").Wire("Model", model).Set("PLine", cut).Nums("Mnn");
                Assert.Equal(4, mnn.Count);
                Assert.All(mnn, v => Assert.Equal(0.3048 * ResultModels.M, v, 9));
            }
            finally
            {
                // Back to the default units for the other tests.
                settings.Set("New Settings", "").Out("All Settings");
            }
        }
    }
}
