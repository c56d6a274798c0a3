/*
 * Holds a handle to the shell kind of linear elastic cross-section state and offers only lifetime
 * handling. It is the argument type of one CroSecStateVisitor.visit overload. A proxy created with
 * ownership false never deletes its native object.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of a cross-section state implementation of the kernel (LinearElastic_Shell).
public class CroSecStateImp_LinearElastic_Shell : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal CroSecStateImp_LinearElastic_Shell(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CroSecStateImp_LinearElastic_Shell obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~CroSecStateImp_LinearElastic_Shell() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // The flag is cleared before the delete so a repeated Dispose only finds a zero handle.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_CroSecStateImp_LinearElastic_Shell(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }
}

}
