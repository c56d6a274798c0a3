/*
 * Holds a native read-only iterator created from a pointer through the internal constructor. This
 * class manages only its lifetime, deleting the iterator on Dispose or finalization when it was
 * given ownership.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's read-only iterator over the cross-section forces of an element.
public class const_CSForceIterator : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal const_CSForceIterator(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(const_CSForceIterator obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~const_CSForceIterator() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Calls after the first do nothing, since ownership is cleared and the handle zeroed.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_const_CSForceIterator(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }
}

}
