/*
 * Maps each face index to the point where one ray meets that face. Callers either look up the
 * point for a known face or take the entry nearest to a reference point.
 */
using Quadaria.Geometry;
using System.Collections.Generic;

namespace Quadaria.Results.ShellSection
{
    public class RayMeshIntersection : Dictionary<int, Point3>
    {
        public Dictionary<int,Point3>.KeyCollection FaceIndexes
        {
            get {
                return Keys;
            }
        }

        /// <summary>
        /// Scans every entry and keeps the one whose point is strictly closer to the given point,
        /// so on ties the first entry met wins. An empty map yields key -1 with Point3.Zero.
        /// </summary>
        public KeyValuePair<int, Point3> GetClosestIntersection(Point3 point)
        {
            double minDist = double.MaxValue;
            Point3 resultPoint = Point3.Zero;
            int resultIndex = -1;

            foreach (var key in Keys)
            {
                Point3 currentPoint = this[key];
                var currentDistance = point.DistanceTo(currentPoint);
                if (minDist > currentDistance)
                {
                    minDist = currentDistance;
                    resultPoint = currentPoint;
                    resultIndex = key;
                }
            }
            return new KeyValuePair<int, Point3>(resultIndex, resultPoint);
        }

        public bool TryGetPoint(int faceIndex, out Point3 pt)
        {
            return TryGetValue(faceIndex, out pt);
        }
    }
}
