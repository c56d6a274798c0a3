using Quadaria.Geometry;
using Quadaria.Models;
using feb;

namespace Quadaria.Results.ShellSection
{
  /// <summary>
  /// THis structure contain useful information to retrieve results from the polyline.
  /// It use the RetrieverInfo and add AABBTree structure. In this structure Mesh element, ele boundinx Boxes and 
  /// polyline segments are stored
  /// </summary>
  public struct MarchingInfo
  {
    /// <summary>
    /// Copies the retriever settings into a read-only value alongside the spatial tree that is used
    /// to find faces near the polyline.
    /// </summary>
    public MarchingInfo(RetrieverInfo retrieverInfo, AABBTree aabbTree)
    {
      InputPolyline = retrieverInfo.InputPolyline;
      ProjectionVector = retrieverInfo.InputVector;
      MeshGroup = retrieverInfo.MeshGroup;
      Tolerance = retrieverInfo.Tol;
      Delta = retrieverInfo.Delta;
      AABBTree = aabbTree;
    }

    public PolyLine3 InputPolyline { get; }
    public Vector3 ProjectionVector { get; }
    public ShellMesh MeshGroup { get; }
    public double Tolerance { get; }
    public double Delta { get; }
    public AABBTree AABBTree { get; }

    public int GetInputPolylineCount() { return InputPolyline.Count; }
  }
}
