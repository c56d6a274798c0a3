namespace Quadaria.Results.ShellSection
{
  /// <summary>
  /// Exit codes describe the conditions that lead to the termination of a discrete march
  /// </summary>
  public enum MarchExitCodes : int
  {
    /// <summary>
    /// The codes start at 1, so 0 never marks a finished march.
    /// </summary>
    EndPointReached = 1,
    NakedEdgeReached = 2,
    InitialPositionOnMeshReached = 3,
    MarchDirectionInverted = 4
  }
}
