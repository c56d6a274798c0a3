namespace Quadaria.Geometry
{
  /// <summary>
  /// Edges define the domain of curves. Edges define the boundary of edge based topology.
  /// </summary>
  public interface IBrepEdge
  {
    /// <summary>
    /// This is an index into the Brep curve lists, not a curve object, so it is only meaningful
    /// alongside the owning Brep.
    /// </summary>
    int EdgeCurveIndex { get; }
    IBrepVertex StartVertex { get; }
    IBrepVertex EndVertex { get; }
    int[] AdjacentFaces();
  }
}
