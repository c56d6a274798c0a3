using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Quadaria.CrossSections;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Loads;
using Quadaria.Materials;
using Quadaria.Models;
using Rhino.Geometry;
using Xunit;

namespace Quadaria.Tests
{
    // The first user chain as the host wires it: Line to Beam, Support, Loads, Cross Section and
    // materials into Assemble Model. Default units (no INI file): m, kN, cm for sections, kg for
    // mass; g = 10 m/s2, so mass [kg] = L [m] * A [m2] * gamma [kN/m3] * 1000 / 10.
    internal static class Chain
    {
        public static Point3d P(double x, double y) => new Point3d(x, y, 0);

        // Line to Beam fed with lines given as pairs of end points.
        public static GH_Component Beams(params Point3d[] ends)
        {
            var lines = new List<object>();
            for (int i = 0; i < ends.Length; i += 2)
                lines.Add(new LineCurve(ends[i], ends[i + 1]));
            return Host.Create("LineToBeam").Set("Line", lines.ToArray());
        }

        public static GH_Component Assemble(GH_Component beams, params (string input, GH_Component source)[] wires)
        {
            GH_Component a = Host.Create("Assemble");
            if (beams != null)
                a.Wire("Elem", beams);
            foreach (var w in wires)
                a.Wire(w.input, w.source);
            return a;
        }

        // Symmetric box without fillet [cm]: A = 2 t (b + h - 2 t).
        public static GH_Component Box(double h, double b, double t) => Host.Create("Cross Section", "Box")
            .Set("Height", h).Set("UpperWidth", b).Set("LowerWidth", b)
            .Set("UpperThick", t).Set("LowerThick", t).Set("SWallThick", t).Set("Fillet Radius", 0.0);

        public static Model Model(GH_Component assemble) => (Model)assemble.Out("Model").Single();

        public static double Mass(GH_Component assemble) => (double)assemble.Out("Mass").Single();

        public static bool Near(Point3 a, double x, double y) => a.DistanceTo(new Point3(x, y, 0)) < 1e-9;
    }

    public class LineToBeamTests
    {
        [Fact]
        public void LinesBecomeBeamsWithSharedAndNearbyEndsMerged()
        {
            // Lines 0-1 share (4,0); line 2 starts 3 mm from the end of line 1 (default LDist 5 mm);
            // line 3 repeats line 0 reversed and is removed as a duplicate.
            GH_Component c = Chain.Beams(Chain.P(0, 0), Chain.P(4, 0), Chain.P(4, 0), Chain.P(4, 3),
                Chain.P(4.003, 3), Chain.P(8, 3), Chain.P(4, 0), Chain.P(0, 0));
            List<BuilderBeam> beams = c.Out("Elem").Cast<BuilderBeam>().ToList();
            Assert.Equal(3, beams.Count);
            // 8 ends -> (0,0), (4,0), (4,3), (8,3)
            Assert.Equal(4, c.Out("Pts").Count);
            Assert.Equal(beams[1].Pos.Points()[1], beams[2].Pos.Points()[0]);
            Assert.True(Chain.Near(beams[2].Pos.Points()[1], 8, 3));

            // 1 mm: the ends 3 mm apart stay two points.
            c.Set("LDist", 0.001);
            Assert.Equal(5, c.Out("Pts").Count);
        }
    }

    public class SupportTests
    {
        [Fact]
        public void SupportsByPositionAndIndexAreAttachedToTheirNodes()
        {
            GH_Component beams = Chain.Beams(Chain.P(0, 0), Chain.P(4, 0), Chain.P(4, 0), Chain.P(8, 0));
            var conds = new object[] { true, true, true, false, false, true };
            var plane = new Plane(new Point3d(8, 0, 0), new Vector3d(0, 1, 0), new Vector3d(-1, 0, 0));
            GH_Component sup = Host.Create("Support").Set("Pos|Ind", Chain.P(8, 0), 0).Set("Cond", conds).Set("Plane", plane);
            GH_Component assemble = Chain.Assemble(beams, ("Support", sup));
            Model m = Chain.Model(assemble);

            Assert.Equal(2, m.supports.Count);
            Assert.True(Chain.Near(m.nodes[m.supports[0].node_ind].pos, 8, 0));
            Assert.Equal(0, m.supports[1].node_ind);
            Assert.All(m.supports, s => Assert.Equal(conds.Cast<bool>(), s.Condition));
            Assert.True(m.supports[0].hasLocalCoosys);
            Assert.True(new Point3(m.supports[0].local_coosys.XAxis).DistanceTo(new Point3(0, 1, 0)) < 1e-9);

            // A support off every node stops the assembly with an error naming its position.
            sup.Set("Pos|Ind", Chain.P(20, 0));
            assemble.Out("Model");
            Assert.Contains(assemble.Messages(GH_RuntimeMessageLevel.Error), e => e.Contains("Could not find node at (20/0/0)"));

            // Conditions must be six.
            sup.Set("Cond", true, true, true);
            Assert.Empty(sup.Out("Support"));
            Assert.Contains(sup.Messages(GH_RuntimeMessageLevel.Error), e => e.Contains("six conditions"));
        }
    }

    public class LoadTests
    {
        [Fact]
        public void PointLoadAndGravityLandInTheirLoadCases()
        {
            GH_Component beams = Chain.Beams(Chain.P(0, 0), Chain.P(4, 0), Chain.P(4, 0), Chain.P(8, 0));
            GH_Component point = Host.Create("Loads", "Point")
                .Set("Force", new Vector3d(0, 0, -10)).Set("Pos|Ind", Chain.P(8, 0)).Set("LCase", "wind");
            GH_Component gravity = Host.Create("Loads", "Gravity").Set("Vec", new Vector3d(0, 0, -2)).Set("LCase", "dead");
            GH_Component assemble = Chain.Assemble(beams, ("Load", point), ("Load", gravity));
            Model m = Chain.Model(assemble);

            Assert.Equal(new[] { "dead", "wind" }, assemble.Out("LCNames").Cast<string>().OrderBy(s => s));
            PointLoad pl = Assert.Single(m.ploads);
            Assert.True(Chain.Near(m.nodes[pl.node_ind].pos, 8, 0));
            // kN is the base force unit: the force is taken as given.
            Assert.Equal(new Vector3(0, 0, -10), pl.force);
            Assert.Equal("wind", pl.LcName);
            Assert.Equal(new Vector3(0, 0, -2), Assert.Single(m.gravities).Value.force);
            Assert.Equal("dead", m.gravities.Keys.Single());
        }
    }

    public class CrossSectionTests
    {
        private static GH_Component Assemble(GH_Component crosec) =>
            Chain.Assemble(Chain.Beams(Chain.P(0, 0), Chain.P(4, 0), Chain.P(4, 0), Chain.P(8, 0)), ("CroSec", crosec));

        [Fact]
        public void BoxCircleAndSpringSectionsGiveTheModelItsMass()
        {
            // 8 m of beams in the default steel (gamma 78.5 kN/m3).
            // Box 20 x 10 cm, walls 0.5 cm: A = 2 * 0.5 * (10 + 20 - 1) = 29 cm2.
            Assert.Equal(8 * 29e-4 * 78.5 * 100, Chain.Mass(Assemble(Chain.Box(20, 10, 0.5))), 9);

            // Circular hollow D = 10 cm, t = 0.5 cm: A = pi / 4 * (10^2 - 9^2) = 19 pi / 4 cm2.
            GH_Component circle = Host.Create("Cross Section", "Circular Hollow").Set("Diameter", 10.0).Set("Thickness", 0.5);
            Assert.Equal(8 * 19 * Math.PI / 4 * 1e-4 * 78.5 * 100, Chain.Mass(Assemble(circle)), 9);

            // Spring: the beams become springs with the given stiffness [kN/m] and no mass.
            GH_Component spring = Host.Create("Cross Section", "Spring").Set("Ct", new Vector3d(100, 200, 300));
            GH_Component a = Assemble(spring);
            Model m = Chain.Model(a);
            Assert.All(m.elems, e => Assert.IsType<ModelSpring>(e));
            Assert.Equal(new double[] { 100, 200, 300, 0, 0, 0 }, ((CroSec_Spring)m.elems[0].crosec).c);
            Assert.Equal(0.0, Chain.Mass(a));
        }
    }

    public class MaterialTests
    {
        [Fact]
        public void ShippedTableIsReadAndAMaterialSelectedByNameFeedsTheSection()
        {
            GH_Component table = Host.Create("ReadMatTable");
            Assert.Equal(new[] { "S235", "C30/37", "GL24h" }, table.Out("Mat").Cast<FemMaterial>().Select(x => x.name));

            // Names match ignoring case; text after '#' is a comment.
            GH_Component select = Host.Create("MatSelect").Wire("Mat", table).Set("Name|Ind", "gl24h # wood");
            FemMaterial wood = (FemMaterial)Assert.Single(select.Out("Mat"));
            Assert.Equal(4.2, wood.gamma());


            select.Set("Name|Ind", "S355");
            Assert.Empty(select.Out("Mat"));
            Assert.Contains(select.Messages(GH_RuntimeMessageLevel.Error), e => e.Contains("Could not find material that matches 'S355'"));

            table.Set("Path", "no-such-table.csv");
            Assert.Empty(table.Out("Mat"));
            Assert.NotEmpty(table.Messages(GH_RuntimeMessageLevel.Error));
        }
    }

    public class AssembleModelTests
    {
        [Fact]
        public void ModelMassCentreOfGravityAndLoadCaseNames()
        {
            // 4 m along X, then 2 m along Y, Box of 29 cm2 in default steel.
            GH_Component beams = Chain.Beams(Chain.P(0, 0), Chain.P(4, 0), Chain.P(4, 0), Chain.P(4, 2));
            GH_Component load = Host.Create("Loads", "Point").Set("Force", new Vector3d(1, 0, 0)).Set("Pos|Ind", 2);
            GH_Component a = Chain.Assemble(beams, ("CroSec", Chain.Box(20, 10, 0.5)), ("Load", load));
            Model m = Chain.Model(a);

            Assert.Equal(2, m.elems.Count);
            Assert.Equal(3, m.nodes.Count);
            // COG = (4 * (2,0) + 2 * (4,1)) / 6
            var cog = (Point3d)a.Out("COG").Single();
            Assert.True(cog.DistanceTo(new Point3d(16.0 / 6, 2.0 / 6, 0)) < 1e-9, cog.ToString());
            // The load's default load case.
            Assert.Equal(new object[] { "0" }, a.Out("LCNames"));
            Assert.Empty(a.Messages(GH_RuntimeMessageLevel.Warning));
        }

        [Fact]
        public void NoElementsGiveAWarning()
        {
            GH_Component a = Chain.Assemble(null);
            a.Out("Model");
            Assert.Contains("There are no elements in the model.", a.Messages(GH_RuntimeMessageLevel.Warning));
        }
    }
}
