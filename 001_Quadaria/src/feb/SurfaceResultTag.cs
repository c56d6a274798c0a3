namespace feb
{
  /// <summary>
  /// This enumeration describes all results that are available per node. 
  /// </summary>
  public enum SurfaceResultTag
  {
    /// <summary>
    /// The implicit values count up from 0 in order, so members must only be appended to keep
    /// stored tags valid.
    /// </summary>
    eps1 = 0, //!< displacement based surface eps1
    eps2, //!< displacement based surface eps2

    sig1, //!< displacement based surface sig1
    sig2, //!< displacement based surface sig2
    sigV, //!< displacement based surface sigV

    epsPrinc, //!< Displacement based surface knot results eps1 and eps 2 for visualization.
    sigPrinc, //!< Displacement based surface knot results sig1 and sig 2 for visualization.

    disp, //!< result vector of nodal / elemental displacements
    /// <summary>
    /// Material utilization is computed only for shells; other elements report zero.
    /// </summary>
    util, //!<This result vector containa utilization of materials. Implemented only for shells, other materials return zero.
    m1,
    m2,
    thickness,
    nRes,
    mRes,
    vRes,
    displaced_position,
    /// <summary>
    /// The signed variants keep the sign of the value instead of its magnitude.
    /// </summary>
    sigV_signed,
    util_signed,
    // Other names of the same results.
    SIG1 = sig1, SIG2 = sig2, UTIL = util, DISP = disp, THICK = thickness, M1 = m1, M2 = m2
  };
}
