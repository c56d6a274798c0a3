using Quadaria.Loads;

using Quadaria.Geometry;

namespace Quadaria.Utilities

{
  /// <summary>
  /// Degrees of freedom of a beam element
  /// </summary>
  public enum BeamDofs
  {
    /// <summary>
    /// The order matches DOF in feb, translations 0 to 2 and rotations 3 to 5.
    /// </summary>
    t_x, // displacement in x
    t_y, // displacement in y
    t_z, // displacement in z
    r_x, // rotation of the cross-section about the x-axis
    r_y, // rotation of the cross-section about the y-axis
    r_z  // rotation of the cross-section about the z-axis
  }
}
