/*
 * Builds elements with components and checks what comes out, often through an assembled model. One
 * test fills a connectivity tree into ConToBeam, assembles it with three points and counts the
 * beams and mass. Another wraps a Line-to-Beam beam in Eccent-Beam and reads its parts back with
 * the disassembler. The third splits three beams by identifier with Dispatch Elements.
 */
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Quadaria.Elements;
using Quadaria.GHopper.Elements;
using Rhino.Geometry;
using Xunit;

namespace Quadaria.Tests
{
    // Elements from a connectivity diagram, taken apart, and dispatched by identifier.
    public class ElementTests
    {
        [Fact]
        public void ConnectivityDiagramGivesOneBeamPerPair()
        {
            // Branch i lists the nodes linked to node i: 0-1 and 1-2, each pair listed from both ends.
            GH_Component con = Host.Create("ConToBeam").Set("Id", "X").Set("CroSec", Chain.Box(20, 10, 0.5).Out("CroSec").Single());
            // The tree is written straight into the persistent data of input "C"; the path index
            // of each branch is the node index it describes.
            var tree = ((Param_Integer)Host.Input(con, "C")).PersistentData;
            tree.Append(new GH_Integer(1), new GH_Path(0));
            tree.AppendRange(new[] { new GH_Integer(0), new GH_Integer(2) }, new GH_Path(1));
            tree.Append(new GH_Integer(1), new GH_Path(2));
            // Four listed links give two beams, so each pair counts once; every beam takes the
            // single Id "X".
            Assert.Equal(new[] { "X", "X" }, con.Out("Elem").Cast<BuilderBeam>().Select(b => b.id));
            // The nodes are the assembly's points (0,0), (4,0), (4,3): 7 m of the box of 29 cm2 in steel.
            GH_Component a = Chain.Assemble(con).Set("Pt", Chain.P(0, 0), Chain.P(4, 0), Chain.P(4, 3));
            Assert.Equal(2, Chain.Model(a).elems.Count);
            // 78.5 kN/m3 over 10 m/s2 is 7.85 t/m3, or 7850 kg/m3; with A in m2 as 29e-4, the
            // factor 100 times 78.5 gives kg.
            Assert.Equal(7 * 29e-4 * 78.5 * 100, Chain.Mass(a), 9);
        }

        [Fact]
        public void DisassembledBeamGivesBackItsIdentifierAxisAndEccentricity()
        {
            GH_Component beam = Host.Create("Eccent-Beam").Wire("Beam", Chain.Beams(Chain.P(0, 0), Chain.P(4, 0)).Set("Id", "B"))
                .Set("EcceLoc", new Vector3d(0, 0, 5));
            GH_Component dis = new Component_DisassembleBeam().Wire("Elem", beam);
            Assert.Equal("B", dis.Out("ElemId").Single());
            Assert.Equal(new Line(new Point3d(0, 0, 0), new Point3d(4, 0, 0)), dis.Out("Axis").Single());
            Plane lcs = (Plane)dis.Out("LCoSys").Single();
            Assert.Equal(new Point3d(0, 0, 0), lcs.Origin);
            Assert.Equal(new Vector3d(1, 0, 0), lcs.XAxis);
            // The local frame starts at the start node, with x along the axis from (0,0) to (4,0).
            Assert.Equal(true, dis.Out("Bending").Single());
            // Eccentricities in cm, as given.
            Assert.Equal(new Vector3d(0, 0, 5), dis.Out("Ecce-loc").Single());
            // Only the local eccentricity was set, so the global one stays zero.
            Assert.Equal(new Vector3d(0, 0, 0), dis.Out("Ecce-glo").Single());
        }

        [Fact]
        public void ElementsAreDispatchedByIdentifier()
        {
            // Three segments of 1 m, each given as a pair of points; the three Ids go to the beams
            // in that order.
            GH_Component beams = Chain.Beams(Chain.P(0, 0), Chain.P(1, 0), Chain.P(1, 0), Chain.P(2, 0), Chain.P(2, 0), Chain.P(3, 0)).Set("Id", "A", "B", "A");
            GH_Component d = Host.Create("Dispatch Elements").Wire("Elems", beams).Set("Ids", "A");
            // SElem keeps the beams whose Id matches, in input order; RElem gets the rest.
            Assert.Equal(new[] { "A", "A" }, d.Out("SElem").Cast<BuilderElement>().Select(e => e.id));
            Assert.Equal(new[] { "B" }, d.Out("RElem").Cast<BuilderElement>().Select(e => e.id));
        }
    }
}
