namespace Quadaria.Geometry
{
  /// <summary>
  /// The Brep (boundary representation) primitive is supposed to contain at least the following types of points
  ///     1. 0D points defining vertices.
  ///     2. 1D or 2D points defining NURBS trimming curves.
  ///     3. 2D or 3D points defining NURBS surfaces.
  ///     4. 3D points defining meshes.
  /// Should implement an indexed data structure for faster random access.
  ///     Brep Member index = last index 
  ///     Brep.Faces index = array of faces (a face can have more than one loop), 
  ///     Face loops index = array of all outer and inner loops
  ///     Loop trims index = array of curves that make up a loop
  /// 
  /// </summary>
  public interface IBrep
  {
    /// <summary>
    /// The edge, trim and loop indices below refer to positions in these lists, so the lists must
    /// not be reordered while those indices are held.
    /// </summary>
    IBrepCurveList Curves2D { get; }
    IBrepCurveList Curves3D { get; }
    IBrepFaceList Faces { get; }
    IBrepEdgeList Edges { get; }
    IBrepVertexList Vertices { get; }
    IBrepTrimList Trims { get; }
    /// <summary>
    /// Passing false allows a quicker, looser box, while true asks for a tight fit.
    /// </summary>
    BoundingBox3 GetBoundingBox(bool accurate);
    /// <summary>
    /// Returns false when no point lies within maximumDistance, in which case the out values should
    /// not be relied on.
    /// </summary>
    bool ClosestPoint(Point3 testPoint, out Point3 closestPoint, out ComponentIndex3 ci, out double s, out double t,
      double maximumDistance, out Vector3 normal);
    Point3 ClosestPoint(Point3 testPoint);
  }
}
