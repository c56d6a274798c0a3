using System;
using Quadaria.Geometry;
using Quadaria.Utilities;

namespace Quadaria.Elements
{
    /// <summary>
    /// Local axes of a straight element: x along it, z up in the vertical plane (vertical: y = X x x), turned by alpha.
    /// </summary>
    public static class BuilderElementStraightLineOrientation
    {
        public static Vector3[] localCoordinateSystem(Vector3 dir, double alpha)
        {
            Vector3 x = dir / dir.Length;
            bool vertical = Math.Abs(x.Z) > INIReader.Instance().asDouble("limit_parallel", INIReader.default_limit_parallel);
            Vector3 y = Vector3.CrossProduct(vertical ? new Vector3(1, 0, 0) : new Vector3(0, 0, 1), x);
            y = y / y.Length;
            Vector3 z = Vector3.CrossProduct(x, y);
            double c = Math.Cos(alpha), s = Math.Sin(alpha);
            return new Vector3[] { x, c * y + s * z, c * z - s * y };
        }
    }
}
