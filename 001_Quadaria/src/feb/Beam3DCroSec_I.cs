namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's I section.
public class Beam3DCroSec_I : Beam3DCroSecZSymm {
  private HandleRef swigCPtr;

  internal Beam3DCroSec_I(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.Beam3DCroSec_I_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Beam3DCroSec_I obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Beam3DCroSec_I(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Arguments go to the native constructor unchanged and in order, and the new proxy owns the
  /// result.
  /// </summary>
  public Beam3DCroSec_I(Material material, double height, double w_thick, double uf_width, double uf_thick, double lf_width, double lf_thick, double zs, double r, double a, double Iyy, double Izz, double Ipp, double ky, double kz, int group, double Wely_neg, double Wely_pos, double iy, double Welz, double iz, double alpha_y, double alpha_z, double Wply, double Wplz, double Wt, double Ay, double Az, double Cw, double alpha_LT) : this(quadariaPINVOKE.new_Beam3DCroSec_I(Material.getCPtr(material), height, w_thick, uf_width, uf_thick, lf_width, lf_thick, zs, r, a, Iyy, Izz, Ipp, ky, kz, group, Wely_neg, Wely_pos, iy, Welz, iz, alpha_y, alpha_z, Wply, Wplz, Wt, Ay, Az, Cw, alpha_LT), true) {
  }

}

}
