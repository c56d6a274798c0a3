using Quadaria.Geometry;
using System.Collections.Concurrent;

namespace SynoRo.Utilities
{
  /// <summary>
  /// A mutable struct, so it is copied on assignment, and all of its fields start at zero when
  /// default-constructed.
  /// </summary>
  public struct CrossSectionProperties
  {
    /// <summary>
    /// The cross-sectional area
    /// </summary>
    public double A;
    /// <summary>
    /// Location of center of mass
    /// </summary>
    public Point3 cog;
    /// <summary>
    /// Moments of intertia
    /// </summary>
    public Vector3 inertia;
    /// <summary>
    /// Main axes rotation angle
    /// </summary>
    public double alpha;
    /// <summary>
    /// Principal moments of inertia
    /// </summary>
    public Vector3 inertia_princ;

    //============================================
    // section moduli
    //============================================

    /// <summary>
    /// Elastic section modulus about y-axis (+z fibres)
    /// </summary>
    public double Wely_z_pos;
    /// <summary>
    /// Elastic section modulus about y-axis (-z fibres)
    /// </summary>
    public double Wely_z_neg;
    /// <summary>
    /// Elastic section modulus about z-axis (+y fibres)
    /// </summary>
    public double Welz_y_pos;
    /// <summary>
    /// Elastic section modulus about z-axis (-y fibres)
    /// </summary>
    public double Welz_y_neg;
    /// <summary>
    /// Plastic section modulus about y-axis
    /// </summary>
    public double Wply;
    /// <summary>
    /// Plastic section modulus about z-axis
    /// </summary>
    public double Wplz;
  }
}
