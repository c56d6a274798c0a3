namespace Quadaria.Elements

{
  /// <summary>
  /// Interface for visiting all types of model elements
  /// </summary>
  /// <typeparam name="T">Result type of a visit</typeparam>
  /// <typeparam name="R">Type of the argument passed to a visit</typeparam>
  public interface IModelElementVisitor<T, R>
  {
    /// <summary>
    /// Adding a method here forces every visitor to implement it, and each element kind dispatches
    /// to exactly one of these five methods.
    /// </summary>
    T VisitBeam(ModelBeam e, R arg);
    T VisitTruss(ModelTruss e, R arg);
    T VisitSpring(ModelSpring e, R arg);
    T VisitMembrane(ModelMembrane e, R arg);
    T VisitShell(ModelShell e, R arg);
  }
}
