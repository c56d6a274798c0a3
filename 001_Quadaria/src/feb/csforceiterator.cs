/*
 * Wraps a native force iterator so it can be copied and reassigned from C#. The copy constructor
 * yields an owned native object, while assign returns a wrapper that does not own its result. Both
 * rethrow errors the native call left pending.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

public class CSForceIterator : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal CSForceIterator(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CSForceIterator obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~CSForceIterator() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_CSForceIterator(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// The new wrapper owns what the native factory returns, whether or not other owns its own
  /// pointer. A null other sends a null pointer.
  /// </summary>
  public CSForceIterator(CSForceIterator other) : this(quadariaPINVOKE.new_CSForceIterator(CSForceIterator.getCPtr(other)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The result is wrapped with ownership false, so disposing it never deletes the native object it
  /// refers to.
  /// </summary>
  public CSForceIterator assign(CSForceIterator other) {
    CSForceIterator ret = new CSForceIterator(quadariaPINVOKE.CSForceIterator_assign(swigCPtr, CSForceIterator.getCPtr(other)), false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The native copy acts on this wrapper's existing pointer instead of creating a new wrapper. It
  /// is virtual so subclasses can replace it.
  /// </summary>
  public virtual void copy(CSForceIterator other) {
    quadariaPINVOKE.CSForceIterator_copy(swigCPtr, CSForceIterator.getCPtr(other));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }
}

}
