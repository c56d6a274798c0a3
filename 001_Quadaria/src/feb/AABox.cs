/*
 * Holds a native axis aligned box and frees it when disposed, if this proxy owns it.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Proxy of the kernel's axis aligned box.
/// </summary>
public class AABox : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal AABox(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null proxy yields a zero handle for native calls.
  /// </summary>
  internal static HandleRef getCPtr(AABox obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~AABox() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Ownership is cleared before the native delete and the handle is zeroed after it, so a second
  /// Dispose or the finaliser skips both steps.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_AABox(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }
}

}
