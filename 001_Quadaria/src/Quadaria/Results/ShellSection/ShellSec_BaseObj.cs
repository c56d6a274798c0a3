namespace Quadaria.Results.ShellSection
{
  /// <summary>
  /// Base object type for ShellSec
  /// </summary>
  public enum ShellSec_BaseObj : int
  {
    /// <summary>
    /// Sets whether values attach to mesh vertices or to elements.
    /// </summary>
    Vertex = 0,
    Element = 1
  }
}
