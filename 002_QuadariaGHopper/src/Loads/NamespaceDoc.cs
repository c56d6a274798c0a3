namespace Quadaria.GHopper.Loads
{
  /// <summary>
  /// "This namespace provides all Grasshopper components that specify load on structures except weight."
  /// </summary>
  class NamespaceDoc
  {
  }
}
