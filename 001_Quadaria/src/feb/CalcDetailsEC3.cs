/*
 * Exposes read-only values of a native EC3 check result: the section class, the sample point
 * index, and resistances, critical forces, moment factors, reduction factors and interaction
 * factors as doubles. Every property reads the native field anew on each access, so values follow
 * the native object, and after Dispose the getters pass a zero handle.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's EC3 calculation values of the governing check (resistances, buckling, interaction factors).
public class CalcDetailsEC3 : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal CalcDetailsEC3(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CalcDetailsEC3 obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~CalcDetailsEC3() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Ownership is given up before the native delete and the handle is zeroed after it, so the
  /// finaliser and repeat calls skip the delete.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_CalcDetailsEC3(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// No setters exist; crosec_class and sample_point_ind come back as ints, and every other
  /// property as a double.
  /// </summary>
  public int crosec_class {
    get { return quadariaPINVOKE.CalcDetailsEC3_crosec_class_get(swigCPtr); }
  }

  public int sample_point_ind {
    get { return quadariaPINVOKE.CalcDetailsEC3_sample_point_ind_get(swigCPtr); }
  }

  /// <summary>
  /// The resistance getters from N_Rd to Mz_Rd return whatever the native check stored; this proxy
  /// does no unit conversion or rounding.
  /// </summary>
  public double N_Rd {
    get { return quadariaPINVOKE.CalcDetailsEC3_N_Rd_get(swigCPtr); }
  }

  public double Vy_Rd {
    get { return quadariaPINVOKE.CalcDetailsEC3_Vy_Rd_get(swigCPtr); }
  }

  public double Vz_Rd {
    get { return quadariaPINVOKE.CalcDetailsEC3_Vz_Rd_get(swigCPtr); }
  }

  public double Mt_Rd {
    get { return quadariaPINVOKE.CalcDetailsEC3_Mt_Rd_get(swigCPtr); }
  }

  public double My_Rd {
    get { return quadariaPINVOKE.CalcDetailsEC3_My_Rd_get(swigCPtr); }
  }

  public double Mz_Rd {
    get { return quadariaPINVOKE.CalcDetailsEC3_Mz_Rd_get(swigCPtr); }
  }

  public double Mcr {
    get { return quadariaPINVOKE.CalcDetailsEC3_Mcr_get(swigCPtr); }
  }

  public double Ncr_y {
    get { return quadariaPINVOKE.CalcDetailsEC3_Ncr_y_get(swigCPtr); }
  }

  public double Ncr_z {
    get { return quadariaPINVOKE.CalcDetailsEC3_Ncr_z_get(swigCPtr); }
  }

  public double psi_y {
    get { return quadariaPINVOKE.CalcDetailsEC3_psi_y_get(swigCPtr); }
  }

  public double Cmy {
    get { return quadariaPINVOKE.CalcDetailsEC3_Cmy_get(swigCPtr); }
  }

  public double Cmz {
    get { return quadariaPINVOKE.CalcDetailsEC3_Cmz_get(swigCPtr); }
  }

  public double CmLT {
    get { return quadariaPINVOKE.CalcDetailsEC3_CmLT_get(swigCPtr); }
  }

  public double chi_y {
    get { return quadariaPINVOKE.CalcDetailsEC3_chi_y_get(swigCPtr); }
  }

  public double chi_z {
    get { return quadariaPINVOKE.CalcDetailsEC3_chi_z_get(swigCPtr); }
  }

  public double chi_LT_mod {
    get { return quadariaPINVOKE.CalcDetailsEC3_chi_LT_mod_get(swigCPtr); }
  }

  /// <summary>
  /// The four interaction factors kyy, kzz, kyz and kzy each have their own native getter; copy
  /// them to locals if several are used, since each property access crosses into native code.
  /// </summary>
  public double kyy {
    get { return quadariaPINVOKE.CalcDetailsEC3_kyy_get(swigCPtr); }
  }

  public double kzz {
    get { return quadariaPINVOKE.CalcDetailsEC3_kzz_get(swigCPtr); }
  }

  public double kyz {
    get { return quadariaPINVOKE.CalcDetailsEC3_kyz_get(swigCPtr); }
  }

  public double kzy {
    get { return quadariaPINVOKE.CalcDetailsEC3_kzy_get(swigCPtr); }
  }
}

}
