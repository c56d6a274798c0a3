/*
 * Tests the Mesh Breps component on a plate with a hole. The first test checks the mesh's area,
 * that the inclusion point becomes a vertex, the edge-length bound, the Info text and that there
 * are no warnings; it then turns the mesh into shells, supports them and analyses them under
 * gravity. The second test meshes again with smoothing and compares the vertices with the
 * unsmoothed mesh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Xunit;

namespace Quadaria.Tests
{
    // Mesh Breps on a plate of 2 x 1 m with a square hole of 0.5 x 0.5 m (area 1.75 m2) and one inclusion point, at MRes 0.5 m.
    public class MeshBrepsTests
    {
        /// <summary>
        /// The inclusion point: it must appear as a vertex, and smoothing must leave it in place.
        /// </summary>
        private static readonly Point3d Ip = new Point3d(0.4, 0.3, 0);

        private static Curve Rect(double x0, double y0, double x1, double y1) =>
            new PolylineCurve(new[] { Chain.P(x0, y0), Chain.P(x1, y0), Chain.P(x1, y1), Chain.P(x0, y1), Chain.P(x0, y0) });

        /// <summary>
        /// Both outlines go into one planar Brep, so the inner square becomes a hole in the outer
        /// plate.
        /// </summary>
        private static GH_Component MeshBreps() => Host.Create("Mesh Breps")
            .Set("Brep", Brep.CreatePlanarBreps(new[] { Rect(0, 0, 2, 1), Rect(0.75, 0.25, 1.25, 0.75) }, 0.001)[0]).Set("IPts", Ip).Set("MRes", 0.5);

        /// <summary>
        /// Each face is read through its first three vertex indices, so every face is treated as a
        /// triangle.
        /// </summary>
        private static IEnumerable<Point3d[]> Triangles(Mesh m) => m.Faces.Select(f => new[] { f.A, f.B, f.C }.Select(i => (Point3d)m.Vertices[i]).ToArray());

        /// <summary>
        /// Half the cross-product length gives each triangle's area; the sum should be 2 - 0.25 =
        /// 1.75 m2.
        /// </summary>
        private static double Area(Mesh m) => Triangles(m).Sum(t => Vector3d.CrossProduct(t[1] - t[0], t[2] - t[0]).Length / 2);

        /// <summary>
        /// Exact comparisons: the point lies on the outer edges, or on the edges of the hole, which
        /// is centred at (1, 0.5) with half-width 0.25.
        /// </summary>
        private static bool OnBoundary(Point3d p) =>
            p.X == 0 || p.X == 2 || p.Y == 0 || p.Y == 1 || (Math.Abs(p.X - 1) <= 0.25 && Math.Abs(p.Y - 0.5) <= 0.25 && (Math.Abs(p.X - 1) == 0.25 || Math.Abs(p.Y - 0.5) == 0.25));

        [Fact]
        public void PlateWithHoleIsMeshedThroughItsInclusionPointAndAnalysed()
        {
            GH_Component mb = MeshBreps();
            Mesh m = (Mesh)mb.Out("Mesh").Single();
            Assert.Equal(1.75, Area(m), 9);
            Assert.Contains(m.Vertices, v => ((Point3d)v).DistanceTo(Ip) < 1e-6);
            // The longest edge of each triangle may exceed MRes (0.5 m) by at most 20 %, so at
            // most 0.6 m.
            Assert.All(Triangles(m), t => Assert.True(Enumerable.Range(0, 3).Max(k => t[k].DistanceTo(t[(k + 1) % 3])) <= 1.2 * 0.5));
            Assert.Equal($"Meshes: 1\nFaces: {m.Faces.Count}\nVertices: {m.Vertices.Count}", mb.Out("Info").Single());
            Assert.Empty(mb.Messages(GH_RuntimeMessageLevel.Warning));

            // Shells of 2 cm S235, held along x = 0, under their own weight: G = 1.75 m2 x 0.02 m x 78.5 kN/m3.
            GH_Component crosec = Host.Create("Cross Section", "Shell - Const.").Wire("Material", Host.Create("MatSelect").Set("Name|Ind", "S235")).Set("Height", 2.0);
            // Every vertex with x exactly 0 is fixed in all six directions.
            object[] edge = m.Vertices.Where(v => v.X == 0).Select(v => (object)(Point3d)v).ToArray();
            GH_Component a = Host.Create("Assemble").Wire("Elem", Host.Create("MeshToShell").Wire("Mesh", mb)).Wire("CroSec", crosec)
                .Wire("Support", Host.Create("Support").Set("Pos|Ind", edge).Set("Cond", true, true, true, true, true, true))
                .Wire("Load", Host.Create("Loads", "Gravity").Set("Vec", new Vector3d(0, 0, -1)));
            GH_Component analyze = Host.Create("Analyze").Wire("Model", a);
            // The self-weight works out as 1.75 x 0.02 x 78.5 = 2.7475 kN.
            Assert.Equal(1.75 * 0.02 * 78.5, analyze.D("G").Single(), 6);
            Assert.True(analyze.D("Disp").Single() > 0);
        }

        [Fact]
        public void SmoothingMovesInnerVerticesOnly()
        {
            GH_Component mb = MeshBreps();
            Mesh raw = (Mesh)mb.Out("Mesh").Single();
            // The same component is recomputed with smoothing, so raw keeps the unsmoothed mesh.
            Mesh smooth = (Mesh)mb.Set("SStep", 0.5).Set("SIter", 5).Out("Mesh").Single();
            Assert.Equal(raw.Vertices.Count, smooth.Vertices.Count);
            // Vertices are matched by index, so this relies on smoothing keeping the vertex order.
            var moved = Enumerable.Range(0, raw.Vertices.Count).Where(i => !raw.Vertices[i].Equals(smooth.Vertices[i])).Select(i => (Point3d)raw.Vertices[i]).ToList();
            Assert.NotEmpty(moved);
            Assert.DoesNotContain(moved, p => OnBoundary(p) || p.DistanceTo(Ip) < 1e-6);
            // No triangle folds over: the area stays the plate's.
            Assert.Equal(1.75, Area(smooth), 9);
        }
    }
}
