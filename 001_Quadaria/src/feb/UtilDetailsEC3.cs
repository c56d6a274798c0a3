/*
 * Wraps a native record grouping bending results about Y and Z, shear results and stresses, with
 * an overall util value computed natively. Whether disposal deletes the record depends on
 * cMemoryOwn: the public constructor owns its record, while instances from
 * UtilChecker_EC3_Elastic.utilization_details do not. The finalizer and Dispose both route through
 * Dispose(bool), and Dispose suppresses the finalizer afterwards.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

public class UtilDetailsEC3 : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Public, so callers can hand ownership over or take it back; Dispose reads it to decide whether
  /// to delete.
  /// </summary>
  public bool swigCMemOwn;

  internal UtilDetailsEC3(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(UtilDetailsEC3 obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Finalizer path; it deletes the record only if this wrapper still owns it.
  /// </summary>
  ~UtilDetailsEC3() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // Prevents a second, finalizer-driven cleanup after an explicit Dispose.
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_UtilDetailsEC3(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public UtilDetailsEC3 assign(UtilDetailsEC3 arg) {
    UtilDetailsEC3 ret = new UtilDetailsEC3(quadariaPINVOKE.UtilDetailsEC3_assign(swigCPtr, UtilDetailsEC3.getCPtr(arg)), false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void copy(UtilDetailsEC3 orig) {
    quadariaPINVOKE.UtilDetailsEC3_copy(swigCPtr, UtilDetailsEC3.getCPtr(orig));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each get returns a new non-owning wrapper, or null for a zero pointer; set passes the value's
  /// pointer, with null becoming a null pointer.
  /// </summary>
  public UtilBendingBeam bending_Y {
    set {
      quadariaPINVOKE.UtilDetailsEC3_bending_Y_set(swigCPtr, UtilBendingBeam.getCPtr(value));
    } 
    get {
      IntPtr cPtr = quadariaPINVOKE.UtilDetailsEC3_bending_Y_get(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new UtilBendingBeam(cPtr, false);
    } 
  }

  public UtilBendingBeam bending_Z {
    set {
      quadariaPINVOKE.UtilDetailsEC3_bending_Z_set(swigCPtr, UtilBendingBeam.getCPtr(value));
    } 
    get {
      IntPtr cPtr = quadariaPINVOKE.UtilDetailsEC3_bending_Z_get(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new UtilBendingBeam(cPtr, false);
    } 
  }

  public UtilShearBeam shear {
    set {
      quadariaPINVOKE.UtilDetailsEC3_shear_set(swigCPtr, UtilShearBeam.getCPtr(value));
    } 
    get {
      IntPtr cPtr = quadariaPINVOKE.UtilDetailsEC3_shear_get(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new UtilShearBeam(cPtr, false);
    } 
  }

  public StressesBeam stresses {
    set {
      quadariaPINVOKE.UtilDetailsEC3_stresses_set(swigCPtr, StressesBeam.getCPtr(value));
    } 
    get {
      IntPtr cPtr = quadariaPINVOKE.UtilDetailsEC3_stresses_get(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new StressesBeam(cPtr, false);
    } 
  }

  /// <summary>
  /// Computed natively from the record on each call.
  /// </summary>
  public double util() {
    double ret = quadariaPINVOKE.UtilDetailsEC3_util(swigCPtr);
    return ret;
  }

  public UtilDetailsEC3() : this(quadariaPINVOKE.new_UtilDetailsEC3(), true) {
  }

}

}
