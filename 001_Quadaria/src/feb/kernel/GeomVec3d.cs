/*
 * Arithmetic for the 3-vector type. The operators and most methods return new vectors; normalize,
 * scale and set change the vector in place.
 */
using System;

namespace feb.kernel
{
    /// <summary>
    /// Kernel Vec3d arithmetic: operators, dot, cross, length, normalize, indexer.
    /// </summary>
    public partial class Vec3d
    {
        public Vec3d(Vec3d v) { x = v.x; y = v.y; z = v.z; }

        public double this[int i]
        {
            // Any index other than 0 or 1 reads or writes z, so 2, 5 and -1 all reach z.
            get { return i == 0 ? x : i == 1 ? y : z; }
            set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; }
        }

        public static Vec3d operator +(Vec3d a, Vec3d b) { return new Vec3d(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vec3d operator -(Vec3d a, Vec3d b) { return new Vec3d(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vec3d operator -(Vec3d a) { return new Vec3d(-a.x, -a.y, -a.z); }
        public static Vec3d operator *(Vec3d a, double s) { return new Vec3d(a.x * s, a.y * s, a.z * s); }
        public static Vec3d operator *(double s, Vec3d a) { return new Vec3d(a.x * s, a.y * s, a.z * s); }
        public static Vec3d operator /(Vec3d a, double s) { return new Vec3d(a.x / s, a.y / s, a.z / s); }

        public double dot(Vec3d b) { return x * b.x + y * b.y + z * b.z; }

        /// <summary>
        /// Right-handed: (1, 0, 0) x (0, 1, 0) = (0, 0, 1).
        /// </summary>
        public Vec3d cross(Vec3d b) { return new Vec3d(y * b.z - z * b.y, z * b.x - x * b.z, x * b.y - y * b.x); }

        public double length2() { return x * x + y * y + z * z; }

        public double length() { return Math.Sqrt(length2()); }

        /// <summary>
        /// The squared distance skips the square root when only comparisons against squared limits
        /// are needed.
        /// </summary>
        public static double dist2(Vec3d a, Vec3d b) { return (a - b).length2(); }

        public static double dist(Vec3d a, Vec3d b) { return Math.Sqrt(dist2(a, b)); }

        // A unit copy; the zero vector stays zero.
        public Vec3d normalized() { double l = length(); return l > 0 ? this / l : new Vec3d(); }

        // Normalizes in place and returns this.
        public Vec3d normalize() { double l = length(); if (l > 0) scale(1 / l); return this; }

        /// <summary>
        /// Scales in place and returns this, so calls can be chained as normalize does.
        /// </summary>
        public Vec3d scale(double s) { x *= s; y *= s; z *= s; return this; }

        public void set(Vec3d v) { x = v.x; y = v.y; z = v.z; }

        public Vec3d copy() { return new Vec3d(x, y, z); }

        /// <summary>
        /// The numbers use the default formatting of double, which follows the current culture.
        /// </summary>
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }
}
