using Quadaria.Geometry;

namespace Quadaria.Results.ShellSection
{
  /// <summary>
  /// Represents the state of a March over a polyline given some circumstances.
  /// </summary>
  public class MarchingBC
  {
    //// mesh info
    public Edge3ShellMesh StartingEdge { get; set; }
    public Vector3 StartingPositionOnEdge { get; set; }
    /// <summary>
    /// Stores the mesh intersections at the end of the current segment, kept between steps of the
    /// march.
    /// </summary>
    public RayMeshIntersection SegmentEndIntersections { get; set; }

    //// previous segment info
    public Vector3 InitialPositionOnMesh { get; set; }
    public Vector3 PreviousPositionOnMesh { get; set; }

    //// current face
    public int CurrentFaceIndex { get; set; }

    //// local switch
    public bool IsSwitchActive { get; set; }
    /// <summary>
    /// When the local switch is active, the march keeps the face it started from here.
    /// </summary>
    public int InitialFaceIndex { get; set; }

    public MarchingBC() {}
  }
}
