/*
 * Builds a native circular hollow section from D, t and the section values. It hands the upcast
 * pointer to the YZ-symmetric base, whose members then work on this section.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's circular hollow section.
public class Beam3DCroSec_CHS : Beam3DCroSecYZSymm {
  private HandleRef swigCPtr;

  internal Beam3DCroSec_CHS(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.Beam3DCroSec_CHS_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Beam3DCroSec_CHS obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Frees the section if it is owned and zeroes this level's handle before the base runs its own
  /// Dispose.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Beam3DCroSec_CHS(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public Beam3DCroSec_CHS(Material material, double D, double t, double a, double Iyy, double Izz, double Ipp, double ky, double kz, int group, double Wely, double iy, double Welz, double iz, double alpha_y, double alpha_z, double Wply, double Wplz, double Wt, double Ay, double Az, double Cw, double alpha_LT) : this(quadariaPINVOKE.new_Beam3DCroSec_CHS(Material.getCPtr(material), D, t, a, Iyy, Izz, Ipp, ky, kz, group, Wely, iy, Welz, iz, alpha_y, alpha_z, Wply, Wplz, Wt, Ay, Az, Cw, alpha_LT), true) {
  }

}

}
