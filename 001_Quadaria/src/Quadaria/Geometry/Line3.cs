using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Quadaria.Geometry
{
    /// <summary>
    /// Straight line segment from PointAtStart to PointAtEnd.
    /// </summary>
    [Serializable, DataContract]
    public struct Line3
    {
        [DataMember] public Point3 PointAtStart { get; set; }
        [DataMember] public Point3 PointAtEnd { get; set; }

        public Line3(Point3 start, Point3 end)
        {
            PointAtStart = start;
            PointAtEnd = end;
        }
        // From the first to the last of the points.
        public Line3(IReadOnlyList<Point3> points) : this(points[0], points[points.Count - 1]) { }

        public double Length { get { return PointAtStart.DistanceTo(PointAtEnd); } }
    }
}
