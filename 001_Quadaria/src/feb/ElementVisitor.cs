/*
 * Proxy holding a handle to a native element visitor. Only ownership and disposal are exposed, and
 * it can be created only inside the assembly from an existing pointer.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's element visitor (base of the visitors that walk the elements of a model).
public class ElementVisitor : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Public ownership flag; Dispose deletes the native visitor only while it is true.
  /// </summary>
  public bool swigCMemOwn;

  internal ElementVisitor(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ElementVisitor obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ElementVisitor() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      // Repeated calls find a zero handle and do nothing.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_ElementVisitor(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }
}

}
