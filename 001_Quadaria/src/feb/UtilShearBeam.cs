/*
 * Wraps a native object holding three shear-related factors, fac_Vy, fac_Vz and fac_Mt, with a
 * util value computed from it natively. UtilDetailsEC3.shear hands out non-owning instances of
 * this type, while the public constructor creates an owned one. Disposal follows the same
 * once-only delete as the other wrappers.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

public class UtilShearBeam : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  /// <summary>
  /// cMemoryOwn is stored as given; only an owning wrapper deletes the native object on dispose.
  /// </summary>
  internal UtilShearBeam(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(UtilShearBeam obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~UtilShearBeam() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Clears swigCMemOwn before the delete, so a repeated Dispose or the finalizer does not delete
  /// twice.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_UtilShearBeam(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Reads and writes go straight to the native object and nothing is stored here, so a value set
  /// through one wrapper is seen through any other wrapper of the same object.
  /// </summary>
  public double fac_Vy {
    set {
      quadariaPINVOKE.UtilShearBeam_fac_Vy_set(swigCPtr, value);
    } 
    get {
      double ret = quadariaPINVOKE.UtilShearBeam_fac_Vy_get(swigCPtr);
      return ret;
    } 
  }

  public double fac_Vz {
    set {
      quadariaPINVOKE.UtilShearBeam_fac_Vz_set(swigCPtr, value);
    } 
    get {
      double ret = quadariaPINVOKE.UtilShearBeam_fac_Vz_get(swigCPtr);
      return ret;
    } 
  }

  public double fac_Mt {
    set {
      quadariaPINVOKE.UtilShearBeam_fac_Mt_set(swigCPtr, value);
    } 
    get {
      double ret = quadariaPINVOKE.UtilShearBeam_fac_Mt_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// Evaluated natively on each call from the current factors, with no pending-exception check.
  /// </summary>
  public double util() {
    double ret = quadariaPINVOKE.UtilShearBeam_util(swigCPtr);
    return ret;
  }

  public UtilShearBeam() : this(quadariaPINVOKE.new_UtilShearBeam(), true) {
  }

  /// <summary>
  /// Returns a non-owning wrapper around the pointer from the native assign.
  /// </summary>
  public UtilShearBeam assign(UtilShearBeam arg) {
    UtilShearBeam ret = new UtilShearBeam(quadariaPINVOKE.UtilShearBeam_assign(swigCPtr, UtilShearBeam.getCPtr(arg)), false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void copy(UtilShearBeam orig) {
    quadariaPINVOKE.UtilShearBeam_copy(swigCPtr, UtilShearBeam.getCPtr(orig));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
