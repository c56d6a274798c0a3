namespace Quadaria.Geometry
{
  /// <summary>
  /// A 2D loop lying in the parameter space of the face.
  /// </summary>
  public interface IBrepLoop
  {
    /// <summary>
    /// A loop's Trims list is a subset of the Brep-wide trim list, so TrimIndex values refer to the
    /// Brep list.
    /// </summary>
    IBrepTrimList Trims { get; }
    int LoopIndex { get; }
    BrepLoopType3 LoopType { get; }
    /// <summary>
    /// The 2D curve lies in the face's parameter space and the 3D curve in model space.
    /// </summary>
    ICurve To2dCurve();
    ICurve To3dCurve();
  }
}
