namespace feb
{
  /// <summary>
  /// Indices for 6 dofs and number of dofs.
  /// </summary>
  public enum DOF
  {
    /// <summary>
    /// These values are used as array indices; n_dofs = 6 gives the per-node stride, so node i's z
    /// rotation sits at 6*i + 5.
    /// </summary>
    x_t = 0,
    y_t = 1,
    z_t = 2,

    x_r = 3,
    y_r = 4,
    z_r = 5,

    n_dofs = 6
  };
}
