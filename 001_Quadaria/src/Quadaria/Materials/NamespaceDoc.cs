namespace Quadaria.Materials {
  /// <summary>
  /// The <c>Quadaria.Materials</c> namespace contains material definitions.
  /// </summary>
  class NamespaceDoc {
  }
}
