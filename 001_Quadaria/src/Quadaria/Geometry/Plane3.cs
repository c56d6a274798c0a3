using System;
using System.Runtime.Serialization;

namespace Quadaria.Geometry
{
    /// <summary>
    /// Plane as a frame: origin and three axes (unit and orthogonal unless given directly as an axis array).
    /// </summary>
    [Serializable, DataContract]
    public class Plane3
    {
        [DataMember] private Point3 _origin;
        [DataMember] private Vector3 _x, _y, _z;

        public Plane3() : this(Point3.Zero, new Vector3(1, 0, 0), new Vector3(0, 1, 0)) { }
        public Plane3(Plane3 p)
        {
            _origin = p._origin;
            _x = p._x;
            _y = p._y;
            _z = p._z;
        }
        // Axes are taken as given: x, y, z; the origin is the world origin.
        public Plane3(Vector3[] axes)
        {
            _origin = Point3.Zero;
            _x = axes[0];
            _y = axes[1];
            _z = axes.Length > 2 ? axes[2] : axes[0] ^ axes[1];
        }
        // The x axis is unitized, y is made orthogonal to it in the plane of x and y.
        public Plane3(Point3 origin, Vector3 xDir, Vector3 yDir)
        {
            _origin = origin;
            _x = xDir.Unitized;
            _z = (xDir ^ yDir).Unitized;
            _y = _z ^ _x;
        }
        // The x axis lies along the world axis least parallel to the normal, projected into the plane.
        public Plane3(Point3 origin, Vector3 normal)
        {
            Vector3 n = normal.Unitized;
            double ax = Math.Abs(n.X), ay = Math.Abs(n.Y), az = Math.Abs(n.Z);
            Vector3 a = ax <= ay && ax <= az ? new Vector3(1, 0, 0) : ay <= az ? new Vector3(0, 1, 0) : new Vector3(0, 0, 1);
            _origin = origin;
            _z = n;
            _x = (a - (a * n) * n).Unitized;
            _y = _z ^ _x;
        }

        public static Plane3 Default { get { return new Plane3(); } }

        public Point3 Origin { get { return _origin; } set { _origin = value; } }
        public Vector3 XAxis { get { return _x; } }
        public Vector3 YAxis { get { return _y; } }
        public Vector3 ZAxis { get { return _z; } }

        public Point3 PointAt(double u, double v) { return _origin + u * _x + v * _y; }
        // Local components (along XAxis, YAxis, ZAxis) to world components.
        public Vector3 transformToGlobal(Vector3 local) { return local.X * _x + local.Y * _y + local.Z * _z; }

        // Angles (a, b, c) of rotations about the world X, then Y, then Z axis that turn the world frame into this one.
        public Vector3 globalRotationsDeg()
        {
            double b = Math.Asin(Math.Max(-1, Math.Min(1, -_x.Z)));
            double a, c;
            if (Math.Abs(Math.Cos(b)) < 1e-9)
            {
                a = 0;
                c = Math.Atan2(-_y.X, _y.Y);
            }
            else
            {
                a = Math.Atan2(_y.Z, _z.Z);
                c = Math.Atan2(_x.Y, _x.X);
            }
            return new Vector3(a, b, c) * (180 / Math.PI);
        }
        // Euler angles (a, b, c) of rotations about x, then the new y, then the new z axis that turn the world frame into this one.
        public Vector3 eulerRotationsDeg()
        {
            double b = Math.Asin(Math.Max(-1, Math.Min(1, _z.X)));
            double a, c;
            if (Math.Abs(Math.Cos(b)) < 1e-9)
            {
                a = 0;
                c = Math.Atan2(_x.Y, _y.Y);
            }
            else
            {
                a = Math.Atan2(-_z.Y, _z.Z);
                c = Math.Atan2(-_y.X, _x.X);
            }
            return new Vector3(a, b, c) * (180 / Math.PI);
        }

        public override bool Equals(object obj)
        {
            return obj is Plane3 p && p._origin == _origin && p._x == _x && p._y == _y && p._z == _z;
        }
        public override int GetHashCode() { return _origin.GetHashCode() ^ (_x.GetHashCode() * 31) ^ (_y.GetHashCode() * 17); }
        public override string ToString()
        {
            return string.Format("(Origin: {0}; X: {1}; Y: {2}; Z: {3})", _origin, _x, _y, _z);
        }
    }
}
