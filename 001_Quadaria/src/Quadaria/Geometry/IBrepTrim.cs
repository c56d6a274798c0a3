/*
 * A trim links a face and an edge, refers to its curve by index, and reports reversal.
 */
namespace Quadaria.Geometry
{
  public interface IBrepTrim
  {
    IBrepFace Face { get; }
    IBrepEdge Edge { get; }
    BrepTrimType3 TrimType { get; }
    int TrimCurveIndex { get; }
    IBrepVertex EndVertex { get; }
    int TrimIndex { get; }
    bool IsReversed();
  }
}
