using System.Linq;
using Quadaria.Geometry;
using Quadaria.Models;

namespace Quadaria.GHopper.Geometry
{
    /// <summary>
    /// The shells of a model seen from a point: the line through the nearest shell point along the normal of the nearest face.
    /// </summary>
    public class VicinityMesh
    {
        private readonly Model model_;

        public VicinityMesh(Model model)
        {
            model_ = model;
        }

        /// <summary>False when the model has no shell faces; the line is one face size long to each side of the surface.</summary>
        public bool IntersectionLine(Point3 point, out Line3 line)
        {
            line = new Line3();
            IMesh best = null;
            Point3 closest = Point3.Unset;
            foreach (IMesh mesh in model_.Meshes.Where(m => m.Faces.Count > 0))
            {
                Point3 cp = mesh.ClosestMeshPoint(point, 0);
                if (best == null || cp.DistanceTo(point) < closest.DistanceTo(point))
                {
                    best = mesh;
                    closest = cp;
                }
            }
            if (best == null)
                return false;
            int face = Enumerable.Range(0, best.Faces.Count).OrderBy(i => best.faceCOG(i).DistanceTo(closest)).First();
            Vector3 n = best.faceNormal(best.Faces[face]) * best.characteristicFaceSize();
            line = new Line3(closest - n, closest + n);
            return true;
        }
    }
}
