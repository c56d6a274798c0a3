/*
 * Wraps a native cross-section check. init binds it to a list of elements and a buckling flag, and
 * utilization evaluates it for an action, a buckling length and a section. accept dispatches a
 * CroSecStateVisitor. After each of these native calls, an error the kernel recorded is rethrown
 * as a managed exception, so a failure surfaces at the call that caused it.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's cross-section state: the design check of a group of elements with one section.
public class CroSecState : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Public ownership flag: while true, Dispose deletes the native object; clearing it leaves
  /// deletion to whoever else holds the pointer.
  /// </summary>
  public bool swigCMemOwn;

  internal CroSecState(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CroSecState obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~CroSecState() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The lock keeps the finalizer and an explicit Dispose from both passing the zero check and
    // deleting twice.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_CroSecState(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Virtual so that ElasticCroSecState_EC3 can route the call to its own native entry point.
  /// </summary>
  public virtual void init(VectElem elems, bool can_buckle) {
    quadariaPINVOKE.CroSecState_init(swigCPtr, VectElem.getCPtr(elems), can_buckle);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public double utilization(ActionVisitor action, BucklingLength bkl_len, ElementCroSec crosec) {
    double ret = quadariaPINVOKE.CroSecState_utilization(swigCPtr, ActionVisitor.getCPtr(action), BucklingLength.getCPtr(bkl_len), ElementCroSec.getCPtr(crosec));
    // The result is read before the check but is discarded when an error is pending.
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void accept(CroSecStateVisitor visitor) {
    quadariaPINVOKE.CroSecState_accept(swigCPtr, CroSecStateVisitor.getCPtr(visitor));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }
}

}
