/*
 * Wraps a native bending-interaction object so managed code can read its three force shares and
 * the combined utilization. Each read is a fresh call through quadariaPINVOKE on the held pointer.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's bending interaction of a beam (shares of N, My, Mz).
public class UtilBendingBeam : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal UtilBendingBeam(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(UtilBendingBeam obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~UtilBendingBeam() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Clearing swigCMemOwn before the delete and zeroing the handle afterwards turn any second call
  /// into a no-op, whether it comes from user code or the finalizer. lock(this) keeps those two
  /// calls from overlapping.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_UtilBendingBeam(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public double fac_N {
    get { return quadariaPINVOKE.UtilBendingBeam_fac_N_get(swigCPtr); }
  }

  public double fac_My {
    get { return quadariaPINVOKE.UtilBendingBeam_fac_My_get(swigCPtr); }
  }

  public double fac_Mz {
    get { return quadariaPINVOKE.UtilBendingBeam_fac_Mz_get(swigCPtr); }
  }

  public double util() {
    return quadariaPINVOKE.UtilBendingBeam_util(swigCPtr);
  }
}

}
