using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Quadaria.Models;
using Quadaria.Utilities;
using Rhino.Geometry;
using Xunit;

namespace Quadaria.Tests
{
    // The utilities of the plug-in, each through its component with hand values. Default units: m.
    public class UtilityTests
    {
        private static Line L(double x1, double y1, double z1, double x2, double y2, double z2) => new Line(new Point3d(x1, y1, z1), new Point3d(x2, y2, z2));

        private static void Near(Point3d expected, Point3d actual) => Assert.True(expected.DistanceTo(actual) < 1e-9, $"{actual} != {expected}");

        [Fact]
        public void CrossingLinesAreSplitAtTheirIntersection()
        {
            GH_Component c = Host.Create("LLInter").Set("Line", L(0, 0, 0, 2, 0, 0), L(1, -1, 0, 1, 1, 0), L(0, 5, 0, 2, 5, 0));
            // One point per hit on each of the two lines.
            Assert.All(c.Out("IP"), p => Near(new Point3d(1, 0, 0), (Point3d)p));
            Assert.Equal(2, c.Out("IP").Count);
            List<Line> pieces = c.Out("LSS").Cast<Line>().ToList();
            Assert.Equal(5, pieces.Count);
            Assert.Equal(4, pieces.Count(l => Math.Abs(l.Length - 1) < 1e-9));
        }

        [Fact]
        public void DuplicateAndShortLinesAndPointsAreRemoved()
        {
            // The second line repeats the first reversed; the third is shorter than LDist = 5 mm.
            GH_Component lines = Host.Create("RDLines").Set("L", L(0, 0, 0, 1, 0, 0), L(1, 0, 0, 0, 0, 0), L(0, 0, 0, 0.001, 0, 0), L(1, 0, 0, 1, 1, 0));
            Assert.Equal(2, lines.Out("L").Count);
            Assert.Equal(new object[] { 1, 2 }, lines.Out("I"));
            Assert.Equal("Number of duplicate lines removed: 1\nNumber of lines removed with length < LDist: 1", lines.Out("Info").Single());

            GH_Component points = Host.Create("RDPoints").Set("P", new Point3d(0, 0, 0), new Point3d(1, 0, 0), new Point3d(0.002, 0, 0));
            Assert.Equal(new object[] { new Point3d(0, 0, 0), new Point3d(1, 0, 0) }, points.Out("P"));
            Assert.Equal(new object[] { 2 }, points.Out("I"));
            // LDist of 1 mm keeps the points 2 mm apart.
            Assert.Empty(points.Set("LDist", 0.001).Out("I"));
        }

        [Fact]
        public void VectorInTheCoordinatesOfAPlane()
        {
            // Local x along global y, local y along global -x.
            GH_Component c = Host.Create("LocVec").Set("V", new Vector3d(1, 2, 3)).Set("P", new Plane(new Point3d(5, 5, 5), new Vector3d(0, 1, 0), new Vector3d(-1, 0, 0)));
            Assert.Equal(new Vector3d(2, -1, 3), (Vector3d)c.Out("V").Single());
        }

        [Fact]
        public void PrincipalValuesTurnedToAnotherDirection()
        {
            // sigma1 = 3 along x, sigma2 = 1 along y, turned by 45 deg (Mohr): sxx = syy = 2, sxy = -(3 - 1) / 2.
            GH_Component c = Host.Create("PrincTrans").Set("Vec1", new Vector3d(3, 0, 0)).Set("Vec2", new Vector3d(0, 1, 0))
                .Set("N", new Vector3d(0, 0, 1)).Set("DirX", new Vector3d(1, 1, 0));
            Assert.Equal(2.0, (double)c.Out("vXX").Single(), 9);
            Assert.Equal(2.0, (double)c.Out("vYY").Single(), 9);
            Assert.Equal(-1.0, (double)c.Out("vXY").Single(), 9);

            c.Set("DirX", new Vector3d(0, 0, 2));
            Assert.Empty(c.Out("vXX"));
            Assert.Contains("Vector DirX encountered which is parallel to n", c.Messages(GH_RuntimeMessageLevel.Error));
        }

        [Fact]
        public void ClosedCellsOfAGraph()
        {
            // Two unit squares side by side: 0 1 2 along y = 0, 3 4 5 along y = 1.
            var pts = new object[] { new Point3d(0, 0, 0), new Point3d(1, 0, 0), new Point3d(2, 0, 0), new Point3d(0, 1, 0), new Point3d(1, 1, 0), new Point3d(2, 1, 0) };
            int[][] neighbours = { new[] { 1, 3 }, new[] { 0, 2, 4 }, new[] { 1, 5 }, new[] { 0, 4 }, new[] { 3, 1, 5 }, new[] { 4, 2 } };
            GH_Component c = Host.Create("GCFL").Set("P", pts);
            var input = (GH_PersistentParam<GH_Integer>)Host.Input(c, "C");
            for (int i = 0; i < neighbours.Length; i++)
                foreach (int n in neighbours[i])
                    input.PersistentData.Append(new GH_Integer(n), new GH_Path(i));
            c.Out("C");
            IGH_Structure cells = c.Params.Output[0].VolatileData;
            var found = cells.Paths.Select(p => string.Join(" ", cells.get_Branch(p).Cast<IGH_Goo>().Select(g => g.ScriptVariable()))).OrderBy(s => s).ToList();
            // The two squares and the outer boundary, each from its lowest point.
            Assert.Equal(new[] { "0 1 4 3", "0 3 4 5 2 1", "1 2 5 4" }, found);
        }

        // Plate 2 x 1 m in 4 x 2 quads, assembled.
        private static GH_Component Plate() => AnalysisModels.Plate(2, 1, 4, 2, Host.Create("Cross Section", "Shell - Const."), new GH_Component[0]);

        [Fact]
        public void IsoLineOfNodalValuesThroughASource()
        {
            // Values = x of each node: the iso-line through the source at x = 0.7 runs along y at x = 0.7, with value 0.7.
            GH_Component plate = Plate();
            List<double> vals = ((Model)plate.Out("Model").Single()).nodes.Select(n => n.pos.X).ToList();
            GH_Component c = Host.Create("UserIsoLines").Wire("Model", plate).Set("Vals", vals.Cast<object>().ToArray())
                .Set("Sources", L(0.7, 0.3, -1, 0.7, 0.3, 1));
            List<Curve> lines = c.Out("Lines").Cast<Curve>().ToList();
            Assert.NotEmpty(lines);
            foreach (Curve l in lines)
                foreach (Point3d p in new[] { l.PointAtStart, l.PointAtEnd })
                    Assert.Equal(0.7, p.X, 9);
            Assert.Equal(1.0, lines.Sum(l => l.GetLength()), 9);
            Assert.All(c.Out("Value"), v => Assert.Equal(0.7, (double)v, 9));
        }

        [Fact]
        public void StreamLineFollowsTheTangentVectors()
        {
            // Tangents along x at every node: the stream line through (0.7, 0.3) runs along x over the whole plate.
            GH_Component plate = Plate();
            int n = ((Model)plate.Out("Model").Single()).nodes.Count;
            GH_Component c = Host.Create("UserStreamLines").Wire("Model", plate).Set("TVecs", Enumerable.Repeat((object)new Vector3d(1, 0, 0), n).ToArray())
                .Set("Sources", new Point3d(0.7, 0.3, 0));
            List<Line> lines = c.Out("Lines").Cast<Line>().ToList();
            Assert.All(lines, l => { Assert.Equal(0.3, l.From.Y, 9); Assert.Equal(0.3, l.To.Y, 9); });
            Assert.Equal(2.0, lines.Sum(l => l.Length), 9);
        }

        [Fact]
        public void SimplifiedChainsJoinTheirEndsAndLeaveShellsAsTheyAre()
        {
            // Chain (0,0)-(1,0)-(2,0)-(3,0) drawn as 2->1, 2->3, 0->1, fixed at the origin, 1 kN down at (3,0): both middle
            // nodes merge away, one beam of 3 m is left, w = F L^3 / (3 EI) + F L / (G Az) [cm].
            GH_Component chain = AnalysisModels.Frame(new[] { Chain.P(2, 0), Chain.P(1, 0), Chain.P(2, 0), Chain.P(3, 0), Chain.P(0, 0), Chain.P(1, 0) }, true,
                new[] { AnalysisModels.Support(AnalysisModels.Fixed, Chain.P(0, 0)) }, AnalysisModels.Load(Chain.P(3, 0), new Vector3d(0, 0, -1)));
            double L = 3, w = L * L * L / (3 * AnalysisModels.EI) + L / (AnalysisModels.G * AnalysisModels.Az);
            Assert.Equal(100 * w, Host.Create("Analyze").Wire("Model", Host.Create("Simplify").Wire("Model", chain)).D("Disp").Single(), 9);

            // A clamped plate 2 x 1 m with a beam hanging from its edge node (0.5, 0): nothing is merged.
            GH_Component crosec = Host.Create("Cross Section", "Shell - Const.").Wire("Material", Host.Create("MatSelect").Set("Name|Ind", "S235")).Set("Height", 2.0);
            GH_Component plate = AnalysisModels.Plate(2, 1, 4, 2, crosec, new[] { AnalysisModels.Support(AnalysisModels.Fixed, Chain.P(0, 0), Chain.P(0, 0.5), Chain.P(0, 1)) },
                AnalysisModels.Load(Chain.P(0.5, -1), new Vector3d(0, 0, -1))).Wire("Elem", Chain.Beams(Chain.P(0.5, 0), Chain.P(0.5, -1))).Wire("CroSec", AnalysisModels.Box());
            Assert.Equal(Host.Create("Analyze").Wire("Model", plate).D("Disp").Single(),
                Host.Create("Analyze").Wire("Model", Host.Create("Simplify").Wire("Model", plate)).D("Disp").Single(), 9);
        }

        [Fact]
        public void ImperialStrainsAreShownInMicrostrain()
        {
            try
            {
                UnitsConversionFactory.Conv();
                UnitsConversionFactory.initIU();
                UnitConversion strain = UnitsConversionFactory.Conv().mystrain();
                Assert.Equal("\u00b5strain", strain.unit);
                Assert.Equal(1000, strain.toUnit(0.001), 9);
            }
            finally
            {
                UnitsConversionFactory.ClearSingleton();
            }
        }
    }
}
