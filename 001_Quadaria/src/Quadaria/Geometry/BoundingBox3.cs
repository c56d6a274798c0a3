/*
 * Axis-aligned box stored as two corners. Diagonal is Max − Min, so (0,0,0) to (2,3,1) gives
 * (2,3,1). Nothing orders the corners, so swapped corners give negative components.
 */
using System;
using System.Runtime.Serialization;

namespace Quadaria.Geometry
{
    /// <summary>
    /// Axis-aligned box in three dimensions.
    /// </summary>
    [Serializable, DataContract]
    public struct BoundingBox3
    {
        [DataMember] public Point3 Min { get; set; }
        [DataMember] public Point3 Max { get; set; }

        public BoundingBox3(Point3 min, Point3 max)
        {
            Min = min;
            Max = max;
        }
        public BoundingBox3(double minX, double minY, double minZ, double maxX, double maxY, double maxZ)
            : this(new Point3(minX, minY, minZ), new Point3(maxX, maxY, maxZ)) { }

        public Vector3 Diagonal { get { return Max - Min; } }
    }
}
