/*
 * Read-only edge list, accessed through Count and an integer indexer.
 */
namespace Quadaria.Geometry
{
  public interface IBrepEdgeList
  {
    int Count { get; }
    IBrepEdge this[int index] { get; }
  }
}
