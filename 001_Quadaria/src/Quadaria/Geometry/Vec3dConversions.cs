using feb;

namespace Quadaria.Geometry
{
    /// <summary>
    /// Conversions of Point3 and Vector3 from and to the kernel's Vec3d (the only geometry part that needs feb).
    /// </summary>
    public partial struct Point3
    {
        public Point3(Vec3d v) : this(v.x(), v.y(), v.z()) { }
        public Vec3d vec3d { get { return new Vec3d(X, Y, Z); } }
    }

    public partial struct Vector3
    {
        public Vector3(Vec3d v) : this(v.x(), v.y(), v.z()) { }
    }
}
