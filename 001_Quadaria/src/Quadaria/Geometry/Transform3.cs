/*
 * Stores a 4x4 matrix as 16 doubles, row by row. The factories build identity, translation,
 * rotation about an axis and plane-to-plane changes of frame. Operator * applies the matrix to a
 * point and divides by w, while Vector3.Transform uses only the upper 3x3 block.
 */
using System;

namespace Quadaria.Geometry
{
    /// <summary>
    /// 4x4 affine or projective transformation, applied to column points as M * (x, y, z, 1).
    /// </summary>
    [Serializable]
    public class Transform3
    {
        /// <summary>
        /// Entry (row, col) is at 4 * row + col; M03, M13 and M23 hold the translation.
        /// </summary>
        private readonly double[] _m = new double[16];

        /// <summary>
        /// Starts with every entry zero; Identity fills the diagonal.
        /// </summary>
        private Transform3() { }
        // Sixteen values, row by row.
        public Transform3(float[] rowMajor)
        {
            for (int i = 0; i < 16; i++)
                _m[i] = rowMajor[i];
        }

        public double this[int row, int col]
        {
            get { return _m[4 * row + col]; }
            set { _m[4 * row + col] = value; }
        }
        public double M00 { get { return _m[0]; } }
        public double M01 { get { return _m[1]; } }
        public double M02 { get { return _m[2]; } }
        public double M03 { get { return _m[3]; } }
        public double M10 { get { return _m[4]; } }
        public double M11 { get { return _m[5]; } }
        public double M12 { get { return _m[6]; } }
        public double M13 { get { return _m[7]; } }
        public double M20 { get { return _m[8]; } }
        public double M21 { get { return _m[9]; } }
        public double M22 { get { return _m[10]; } }
        public double M23 { get { return _m[11]; } }
        public double M30 { get { return _m[12]; } }
        public double M31 { get { return _m[13]; } }
        public double M32 { get { return _m[14]; } }
        public double M33 { get { return _m[15]; } }

        public static Transform3 Identity
        {
            get
            {
                var t = new Transform3();
                t._m[0] = t._m[5] = t._m[10] = t._m[15] = 1;
                return t;
            }
        }

        public static Transform3 Translation(Vector3 v)
        {
            var t = Identity;
            t._m[3] = v.X;
            t._m[7] = v.Y;
            t._m[11] = v.Z;
            return t;
        }

        // Right-handed rotation by angleRadians about the axis through center.
        public static Transform3 Rotation(double angleRadians, Vector3 axis, Point3 center)
        {
            // Column j is world axis j rotated, so the 3x3 block is the rotation matrix.
            var t = Identity;
            for (int j = 0; j < 3; j++)
            {
                var e = new Vector3(j == 0 ? 1 : 0, j == 1 ? 1 : 0, j == 2 ? 1 : 0);
                e.Rotate(angleRadians, axis);
                for (int i = 0; i < 3; i++)
                    t[i, j] = e[i];
            }
            // The translation center − R·center keeps center fixed; it is zero when center is the
            // origin.
            Point3 c = t * center;
            for (int i = 0; i < 3; i++)
                t[i, 3] = center[i] - c[i];
            return t;
        }

        // Turns coordinates in the frame of plane a into coordinates in the frame of plane b (e.g. local results into a reference plane).
        public static Transform3 PlaneToPlane(Plane3 a, Plane3 b)
        {
            var t = Identity;
            Vector3[] ax = { a.XAxis, a.YAxis, a.ZAxis };
            Vector3[] bx = { b.XAxis, b.YAxis, b.ZAxis };
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    t[i, j] = bx[i] * ax[j];
            for (int i = 0; i < 3; i++)
                t[i, 3] = bx[i] * (a.Origin - b.Origin);
            return t;
        }

        public static Point3 operator *(Transform3 t, Point3 p)
        {
            // An affine bottom row 0,0,0,1 makes w = 1; a w of 0 gives infinite or NaN
            // coordinates.
            double w = t.M30 * p.X + t.M31 * p.Y + t.M32 * p.Z + t.M33;
            return new Point3(
                (t.M00 * p.X + t.M01 * p.Y + t.M02 * p.Z + t.M03) / w,
                (t.M10 * p.X + t.M11 * p.Y + t.M12 * p.Z + t.M13) / w,
                (t.M20 * p.X + t.M21 * p.Y + t.M22 * p.Z + t.M23) / w);
        }
    }
}
