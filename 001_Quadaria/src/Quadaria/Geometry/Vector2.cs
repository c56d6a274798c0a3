using System;

namespace Quadaria.Geometry
{
    /// <summary>
    /// Vector in two dimensions: * of two vectors is the dot product, Cross the z of the cross product.
    /// </summary>
    [Serializable]
    public struct Vector2
    {
        public double X { get; set; }
        public double Y { get; set; }

        public Vector2(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double Length() { return Math.Sqrt(X * X + Y * Y); }
        public double Cross(Vector2 v) { return X * v.Y - Y * v.X; }

        public static double operator *(Vector2 a, Vector2 b) { return a.X * b.X + a.Y * b.Y; }
        public static Vector2 operator *(double s, Vector2 v) { return new Vector2(s * v.X, s * v.Y); }
        public static Vector2 operator *(Vector2 v, double s) { return s * v; }
    }
}
