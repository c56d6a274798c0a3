/*
 * Read-only view of a mesh's vertices, normals, vertex colours and faces, with per-vertex lookup
 * and Copy returning a writable IMesh.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Quadaria.Geometry
{
  public interface IReadonlyMesh
  {
    IReadOnlyList<Point3> Vertices { get; }
    IReadOnlyList<Vector3> Normals { get; }
    IReadOnlyList<Color> VertexColors { get; }
    IReadOnlyList<Face3> Faces { get; }
    IMesh Copy();
    Point3 GetVertex(int idx);
  }
}
