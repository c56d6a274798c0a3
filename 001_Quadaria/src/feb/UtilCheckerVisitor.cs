/*
 * Managed handle for the base visitor type that UtilChecker.accept takes. It has no operations of
 * its own, and derived visitors such as the EC3 one pass their upcast pointer here.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's visitor over the utilization checkers.
public class UtilCheckerVisitor : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal UtilCheckerVisitor(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(UtilCheckerVisitor obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~UtilCheckerVisitor() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Derived wrappers call this last from their own Dispose, after they have already cleared
  /// swigCMemOwn.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_UtilCheckerVisitor(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }
}

}
