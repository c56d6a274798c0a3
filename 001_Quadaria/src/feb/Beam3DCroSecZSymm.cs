/*
 * Builds a native beam section from a material and section values, with separate negative and
 * positive Wely for the two z fibres. It passes the upcast pointer to the YZ-symmetric base, so
 * base members act on the same native object.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's beam section symmetric about z (moduli of the fibres at -z and +z).
public class Beam3DCroSecZSymm : Beam3DCroSecYZSymm {
  private HandleRef swigCPtr;

  internal Beam3DCroSecZSymm(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.Beam3DCroSecZSymm_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Beam3DCroSecZSymm obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Deletes the native section only if it is owned, then defers to the base Dispose, which finds
  /// ownership already cleared.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Beam3DCroSecZSymm(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Every argument is passed to the native constructor in the order received, and this proxy owns
  /// the result.
  /// </summary>
  public Beam3DCroSecZSymm(Material material, double a, double Iyy, double Izz, double Ipp, double ky, double kz, int group, double Wely_neg, double Wely_pos, double iy, double Welz, double iz, double alpha_y, double alpha_z, double Wply, double Wplz, double Wt, double Ay, double Az, double Cw, double alpha_LT, double zg) : this(quadariaPINVOKE.new_Beam3DCroSecZSymm(Material.getCPtr(material), a, Iyy, Izz, Ipp, ky, kz, group, Wely_neg, Wely_pos, iy, Welz, iz, alpha_y, alpha_z, Wply, Wplz, Wt, Ay, Az, Cw, alpha_LT, zg), true) {
  }

}

}
