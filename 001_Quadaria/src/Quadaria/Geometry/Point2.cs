using System;

namespace Quadaria.Geometry
{
    /// <summary>
    /// Point in two dimensions; Point2 - Point2 gives a Vector2.
    /// </summary>
    [Serializable]
    public struct Point2
    {
        public double X { get; set; }
        public double Y { get; set; }

        public Point2(double x, double y)
        {
            X = x;
            Y = y;
        }

        public static Vector2 operator -(Point2 a, Point2 b) { return new Vector2(a.X - b.X, a.Y - b.Y); }
        public static Point2 operator +(Point2 a, Vector2 b) { return new Point2(a.X + b.X, a.Y + b.Y); }
    }
}
