/*
 * Holds an origin and three axis vectors. The X, Y and Z properties and GetAxis read and write one
 * shared three-slot array, so indices 0, 1 and 2 match X, Y and Z.
 */
namespace Quadaria.Geometry
{
    public class CoordinateSystem3
    {
        private readonly Vector3[] _axis = new Vector3[3];

        /// <summary>
        /// Axes are stored as given, with no normalising or orthogonality check.
        /// </summary>
        public CoordinateSystem3(Point3 origin, Vector3 xAxis, Vector3 yAxis, Vector3 zAxis)
        {
            Origin = origin;
            _axis[0] = xAxis;
            _axis[1] = yAxis;
            _axis[2] = zAxis;
        }

        public static CoordinateSystem3 Unset
        {
            // Builds a fresh instance on each access, so changing one Unset result leaves later
            // ones untouched.
            get { return new CoordinateSystem3(Point3.Unset, Vector3.Unset, Vector3.Unset, Vector3.Unset); }
        }

        public Point3 Origin { get; set; }
        public Vector3 X { get { return _axis[0]; } set { _axis[0] = value; } }
        public Vector3 Y { get { return _axis[1]; } set { _axis[1] = value; } }
        public Vector3 Z { get { return _axis[2]; } set { _axis[2] = value; } }

        public Vector3 GetAxis(int index)
        {
            return _axis[index];
        }

        public override string ToString()
        {
            return string.Format("(Origin: {0}; X: {1}; Y: {2}; Z: {3})", new[] { Origin.ToString(), X.ToString(), Y.ToString(), Z.ToString() });
        }
    }
}
