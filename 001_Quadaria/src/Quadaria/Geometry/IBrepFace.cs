namespace Quadaria.Geometry
{
  /// <summary>
  /// Subset of a bounded surface.
  /// </summary>
  public interface IBrepFace : ISurface
  {
    /// <summary>
    /// SetDomain below takes direction 0 for U and 1 for V, the same convention ISurface.Domain
    /// uses.
    /// </summary>
    int FaceIndex { get; }
    IBrepLoop OuterLoop { get; }
    IBrepLoopList Loops { get; }
    ISurface UnderlyingSurface();
    /// <summary>
    /// Wraps this face alone as a Brep, so indices in the result need not match those in the parent
    /// Brep.
    /// </summary>
    IBrep ToBrep();

    /// <summary>
    /// Enlarges or decreases the size of the face by modifying its domains.
    /// </summary>
    /// <param name="direction">U==0, V==1</param>
    /// <param name="domain">Domain value that replaces the existing one</param>
    /// <returns></returns>
    bool SetDomain(int direction, IInterval domain);
  }
}
