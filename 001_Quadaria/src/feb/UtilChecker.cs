/*
 * Wraps a native utilization checker. visitForUtilization runs the check of one element against
 * one cross section and returns the kernel's number, and accept hands a visitor to the checker.
 * Native errors raised during either call come back as managed exceptions.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's utilization checker: checks an element with a given cross section under collected forces.
public class UtilChecker : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal UtilChecker(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(UtilChecker obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~UtilChecker() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_UtilChecker(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Both clone overloads wrap the returned copy with cMemoryOwn false, so disposing the result
  /// never deletes the native clone. A null pointer from the kernel becomes null.
  /// </summary>
  public virtual UtilChecker clone(SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    IntPtr cPtr = quadariaPINVOKE.UtilChecker_clone__SWIG_0(swigCPtr, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    return (cPtr == IntPtr.Zero) ? null : new UtilChecker(cPtr, false);
  }

  public virtual UtilChecker clone() {
    IntPtr cPtr = quadariaPINVOKE.UtilChecker_clone__SWIG_1(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new UtilChecker(cPtr, false);
  }

  /// <summary>
  /// A null elem or crosec reaches the kernel as a zero pointer through getCPtr.
  /// </summary>
  public double visitForUtilization(Element elem, ElementCroSec crosec) {
    double ret = quadariaPINVOKE.UtilChecker_visitForUtilization(swigCPtr, Element.getCPtr(elem), ElementCroSec.getCPtr(crosec));
    // Rethrows any exception the native call recorded, before the result is returned.
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void accept(UtilCheckerVisitor visitor) {
    quadariaPINVOKE.UtilChecker_accept(swigCPtr, UtilCheckerVisitor.getCPtr(visitor));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }
}

}
