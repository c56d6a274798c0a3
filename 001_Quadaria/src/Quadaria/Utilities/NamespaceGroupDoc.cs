namespace Quadaria.Utilities
{
  /// <summary>
  /// This class is a utility class for software developers implementing an 
  /// extension for Quadaria or implementing an stand-alone software that uses Quadaria. 
  /// It contains mostly
  /// the namespacing Subjects Model-Information Interface, Runtime Interface, Utilities, 
  /// which contain classes for accessing and manipulating model data. Model Information, consists mostly
  /// of a complete, constructible, from scratch, but fixed definition of a structural model. The Runtime Interface
  /// consists mostly simplified but high-level access to all features of Quadaria. The Utilities Namespace uses both namespaces and is often a backbone   
  /// of the Runtime Interface.
  /// </summary>
  /// <namespacegroup>true</namespacegroup>
  internal class NamespaceGroupDoc
  {
  }
}
