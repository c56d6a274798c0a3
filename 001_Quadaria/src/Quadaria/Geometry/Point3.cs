/*
 * Holds a point in double coordinates with the arithmetic used together with Vector3: point minus
 * point gives a vector, and point plus vector gives a point. Point3 + Point3 and division by a
 * number allow averaging. Equality compares coordinates exactly, and Unset marks a missing point
 * with NaN.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Quadaria.Geometry
{
    /// <summary>
    /// Point in three dimensions; Point3 - Point3 gives a Vector3.
    /// </summary>
    [Serializable, DataContract]
    public partial struct Point3 : IEquatable<Point3>
    {
        [DataMember] public double X { get; set; }
        [DataMember] public double Y { get; set; }
        [DataMember] public double Z { get; set; }

        public Point3(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
        public Point3(Point3 p) : this(p.X, p.Y, p.Z) { }
        public Point3(Vector3 v) : this(v.X, v.Y, v.Z) { }

        public static Point3 Zero { get { return new Point3(0, 0, 0); } }
        /// <summary>
        /// NaN never equals itself, so Unset == Unset is false; detect Unset with double.IsNaN on a
        /// coordinate.
        /// </summary>
        public static Point3 Unset { get { return new Point3(double.NaN, double.NaN, double.NaN); } }

        /// <summary>
        /// Indices 0, 1 and 2 give X, Y and Z; any other index throws IndexOutOfRangeException.
        /// </summary>
        public double this[int i]
        {
            get
            {
                switch (i)
                {
                    case 0: return X;
                    case 1: return Y;
                    case 2: return Z;
                }
                throw new IndexOutOfRangeException();
            }
            set
            {
                switch (i)
                {
                    case 0: X = value; return;
                    case 1: Y = value; return;
                    case 2: Z = value; return;
                }
                throw new IndexOutOfRangeException();
            }
        }

        /// <summary>
        /// Changes this value only; on a point read from a list the change is lost with the copy.
        /// </summary>
        public void Add(Vector3 v)
        {
            X += v.X;
            Y += v.Y;
            Z += v.Z;
        }
        public double DistanceToSquared(Point3 p)
        {
            double dx = X - p.X, dy = Y - p.Y, dz = Z - p.Z;
            return dx * dx + dy * dy + dz * dz;
        }
        public double DistanceTo(Point3 p) { return Math.Sqrt(DistanceToSquared(p)); }
        /// <summary>
        /// Uses Transform3's operator *, which divides by the homogeneous w.
        /// </summary>
        public void Transform(Transform3 t) { this = t * this; }
        public Vector3 ToVector3() { return new Vector3(X, Y, Z); }

        public static Point3 operator +(Point3 a, Vector3 b) { return new Point3(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        /// <summary>
        /// Used for sums that are then divided, as in a face centroid.
        /// </summary>
        public static Point3 operator +(Point3 a, Point3 b) { return new Point3(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static Point3 operator -(Point3 a, Vector3 b) { return new Point3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static Vector3 operator -(Point3 a, Point3 b) { return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static Point3 operator *(double s, Point3 p) { return new Point3(s * p.X, s * p.Y, s * p.Z); }
        public static Point3 operator *(Point3 p, double s) { return s * p; }
        public static Point3 operator /(Point3 p, double s) { return new Point3(p.X / s, p.Y / s, p.Z / s); }
        public static bool operator ==(Point3 a, Point3 b) { return a.X == b.X && a.Y == b.Y && a.Z == b.Z; }
        public static bool operator !=(Point3 a, Point3 b) { return !(a == b); }

        public bool Equals(Point3 p) { return this == p; }
        public override bool Equals(object obj) { return obj is Point3 p && this == p; }
        /// <summary>
        /// The multipliers weight the three coordinates differently in the hash.
        /// </summary>
        public override int GetHashCode() { return X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Z.GetHashCode() * 7919); }
        public override string ToString()
        {
            // Uses invariant culture and commas between coordinates, e.g. 1.5,2,-3 in any locale.
            return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", X, Y, Z);
        }
    }
}
