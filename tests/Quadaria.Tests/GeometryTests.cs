using System;
using System.Collections.Generic;
using System.Linq;
using Quadaria.Geometry;
using Xunit;

namespace Quadaria.Tests
{
    // Frames and projections that supports, results and element orientations rest on.
    public class PlaneAndTransformTests
    {
        private static void Near(Point3 e, Point3 a) { Assert.True(e.DistanceTo(a) < 1e-9, $"{e} != {a}"); }

        [Fact]
        public void PlaneFromSkewAxesIsOrthonormalAndRightHanded()
        {
            var p = new Plane3(new Point3(1, 2, 3), new Vector3(2, 0, 0), new Vector3(1, 1, 0));
            Assert.Equal(1.0, p.XAxis.Length, 9);
            Assert.Equal(0.0, p.XAxis * p.YAxis, 9);
            Near(new Point3(0, 0, 1), new Point3(p.ZAxis));
            Near(new Point3(1, 5, 3), p.PointAt(0, 3));

            var fromNormal = new Plane3(Point3.Zero, new Vector3(0, 0, -5));
            Near(new Point3(0, 0, -1), new Point3(fromNormal.ZAxis));
            Assert.Equal(0.0, fromNormal.XAxis * fromNormal.ZAxis, 9);
        }

        [Fact]
        public void PlaneToPlaneMapsOriginAndAxes()
        {
            var target = new Plane3(new Point3(5, 0, 0), new Vector3(0, 1, 0), new Vector3(-1, 0, 0));
            var t = Transform3.PlaneToPlane(new Plane3(), target);
            Near(new Point3(5, 0, 0), t * Point3.Zero);
            Near(new Point3(5, 2, 0), t * new Point3(2, 0, 0));
            Near(new Point3(2, 0, 7), t * new Point3(0, 3, 7));
        }

        [Fact]
        public void RotationAndTranslationMovePoints()
        {
            var r = Transform3.Rotation(Math.PI / 2, new Vector3(0, 0, 1), new Point3(1, 0, 0));
            Near(new Point3(1, 1, 0), r * new Point3(2, 0, 0));
            var p = new Point3(1, 1, 1);
            p.Transform(Transform3.Translation(new Vector3(0, 0, -1)));
            Near(new Point3(1, 1, 0), p);
        }
    }

    // Vector algebra the element orientations and loads use.
    public class VectorTests
    {
        [Fact]
        public void DotCrossAndUnitize()
        {
            var x = new Vector3(2, 0, 0);
            var y = new Vector3(0, 3, 0);
            Assert.Equal(0.0, x * y);
            var z = x ^ y;
            Assert.Equal(new Vector3(0, 0, 6), z);
            Assert.True(z.Unitize());
            Assert.Equal(1.0, z.Length, 12);
            Assert.False(Vector3.Zero.Unitize());
            Assert.Equal(Math.PI / 2, Vector3.VectorAngle(x, y), 12);
            Assert.True(Vector3.Unset.IsNaN);
        }
    }

    // Splitting of crossing lines, as the Line-Line intersection and Line to Beam use it.
    public class LineIntersectionTests
    {
        [Fact]
        public void CrossingLinesAreSplitAtTheirIntersection()
        {
            var lines = new List<Line3>
            {
                new Line3(new Point3(0, 0, 0), new Point3(2, 0, 0)),
                new Line3(new Point3(1, -1, 0), new Point3(1, 1, 0)),
                new Line3(new Point3(0, 5, 0), new Point3(2, 5, 0)),
            };
            var res = Line3Line3Intersection.solve(lines, 0.01);
            Assert.Equal(2, res.Item1[0].Count);
            Assert.Equal(2, res.Item1[1].Count);
            Assert.Single(res.Item1[2]);
            Assert.Equal(1.0, res.Item1[0][0].Length, 6);
            Assert.Contains(res.Item2, p => p.DistanceTo(new Point3(1, 0, 0)) < 1e-6);
        }
    }
}
