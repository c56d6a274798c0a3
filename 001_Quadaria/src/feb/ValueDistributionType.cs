namespace feb
{
  /// <summary>
  /// Input value to parameter DISTRIBUTIONTYPE
  /// </summary>
  public enum ValueDistributionType
  {
    /// <summary>
    /// Values are averaged.
    /// </summary>
    average,

    /// <summary>
    /// Max signed von Mises stress. 
    /// </summary>
    maxabs,

    /// <summary>
    /// Max of end values.
    /// </summary>
    max,

    /// <summary>
    /// Min of end values.
    /// </summary>
    min
  }
}
