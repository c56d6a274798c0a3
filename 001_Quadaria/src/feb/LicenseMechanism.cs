namespace feb
{
  /// <summary>
  /// License mechanism used to deploy this component.
  /// </summary>
  public enum LicenseMechanism
  {
    /// <summary>
    /// The implicit values are 0 and 1, so reordering the members changes their meaning.
    /// </summary>
    lic_static,
    lic_floating
  }
}
