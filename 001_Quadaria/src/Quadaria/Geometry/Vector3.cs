/*
 * Holds a vector whose * is the dot product and ^ the cross product, with helpers for length,
 * unitizing, rotation and the rotation part of a Transform3. Unitize and Rotate change the value
 * in place and return false on failure, while Unitized returns a changed copy. Equality is exact
 * unless a tolerance is given.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Quadaria.Geometry
{
    /// <summary>
    /// Vector in three dimensions: * of two vectors is the dot product, ^ the cross product.
    /// </summary>
    [Serializable, DataContract]
    public partial struct Vector3 : IEquatable<Vector3>
    {
        [DataMember] public double X { get; set; }
        [DataMember] public double Y { get; set; }
        [DataMember] public double Z { get; set; }

        public Vector3(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
        public Vector3(Vector3 v) : this(v.X, v.Y, v.Z) { }
        public Vector3(Point3 p) : this(p.X, p.Y, p.Z) { }

        public static Vector3 Zero { get { return new Vector3(0, 0, 0); } }
        /// <summary>
        /// NaN never equals itself, so test IsNaN rather than == Unset.
        /// </summary>
        public static Vector3 Unset { get { return new Vector3(double.NaN, double.NaN, double.NaN); } }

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

        public double SquaredLength { get { return X * X + Y * Y + Z * Z; } }
        public double Length { get { return Math.Sqrt(SquaredLength); } }
        public bool IsNaN { get { return double.IsNaN(X) || double.IsNaN(Y) || double.IsNaN(Z); } }
        public bool IsTiny(double tolerance = 1e-12) { return Math.Abs(X) <= tolerance && Math.Abs(Y) <= tolerance && Math.Abs(Z) <= tolerance; }
        /// <summary>
        /// A zero or invalid vector comes back unchanged, not as Unset.
        /// </summary>
        public Vector3 Unitized
        {
            get
            {
                Vector3 v = this;
                v.Unitize();
                return v;
            }
        }

        // Leaves a zero or invalid vector unchanged and returns false.
        public bool Unitize()
        {
            double l = Length;
            // !(l > 0) also catches NaN. Example: (3,0,4) has length 5 and becomes (0.6,0,0.8).
            if (!(l > 0) || double.IsInfinity(l))
                return false;
            X /= l;
            Y /= l;
            Z /= l;
            return true;
        }
        public void Add(Vector3 v)
        {
            X += v.X;
            Y += v.Y;
            Z += v.Z;
        }
        /// <summary>
        /// Dividing by zero gives infinite or NaN components.
        /// </summary>
        public void DivideBy(double s)
        {
            X /= s;
            Y /= s;
            Z /= s;
        }
        public void Reverse() { this = -this; }
        public Point3 ToPoint3() { return new Point3(X, Y, Z); }
        // Rotation and scale only: translations do not move vectors.
        public void Transform(Transform3 t)
        {
            // Uses only the upper 3x3 block, with no translation and no division by w.
            this = new Vector3(t.M00 * X + t.M01 * Y + t.M02 * Z, t.M10 * X + t.M11 * Y + t.M12 * Z, t.M20 * X + t.M21 * Y + t.M22 * Z);
        }
        // Right-handed rotation by angleRadians about axis (Rodrigues).
        public bool Rotate(double angleRadians, Vector3 axis)
        {
            // A zero or invalid axis returns false and leaves the vector as it was.
            if (!axis.Unitize())
                return false;
            double c = Math.Cos(angleRadians), s = Math.Sin(angleRadians);
            // Example: (1,0,0) turned by pi/2 about (0,0,1): c = 0, s = 1, axis ^ v = (0,1,0) and
            // axis * v = 0, giving (0,1,0).
            this = c * this + s * (axis ^ this) + (1 - c) * (axis * this) * axis;
            return true;
        }
        /// <summary>
        /// Tests each component against tolerance separately; this is not a distance test.
        /// </summary>
        public bool Equals(Vector3 v, double tolerance)
        {
            return Math.Abs(X - v.X) <= tolerance && Math.Abs(Y - v.Y) <= tolerance && Math.Abs(Z - v.Z) <= tolerance;
        }

        public static double DotProduct(Vector3 a, Vector3 b) { return a.X * b.X + a.Y * b.Y + a.Z * b.Z; }
        public static double Multiply(Vector3 a, Vector3 b) { return DotProduct(a, b); }
        public static Vector3 CrossProduct(Vector3 a, Vector3 b)
        {
            return new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }
        // Angle in radians in [0, pi].
        public static double VectorAngle(Vector3 a, Vector3 b) { return Math.Atan2(CrossProduct(a, b).Length, DotProduct(a, b)); }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.X, -a.Y, -a.Z); }
        public static Vector3 operator *(double s, Vector3 v) { return new Vector3(s * v.X, s * v.Y, s * v.Z); }
        public static Vector3 operator *(Vector3 v, double s) { return s * v; }
        public static double operator *(Vector3 a, Vector3 b) { return DotProduct(a, b); }
        public static Vector3 operator /(Vector3 v, double s) { return new Vector3(v.X / s, v.Y / s, v.Z / s); }
        /// <summary>
        /// In C#, ^ binds more loosely than *, +, - and ==, so cross products need parentheses, as
        /// in (b - a) ^ (c - a).
        /// </summary>
        public static Vector3 operator ^(Vector3 a, Vector3 b) { return CrossProduct(a, b); }
        /// <summary>
        /// Compares exactly; use Equals with a tolerance for computed values.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) { return a.X == b.X && a.Y == b.Y && a.Z == b.Z; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

        public bool Equals(Vector3 v) { return this == v; }
        public override bool Equals(object obj) { return obj is Vector3 v && this == v; }
        public override int GetHashCode() { return X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Z.GetHashCode() * 7919); }
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", X, Y, Z);
        }
    }
}
