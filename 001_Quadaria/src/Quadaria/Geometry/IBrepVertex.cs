/*
 * A Brep vertex, given by its 3D location and integer index.
 */
namespace Quadaria.Geometry
{
  public interface IBrepVertex
  {
    Point3 Location { get; }
    int VertexIndex { get; }
  }
}
