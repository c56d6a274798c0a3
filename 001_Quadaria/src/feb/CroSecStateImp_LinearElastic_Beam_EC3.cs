/*
 * Holds and releases a handle to one kind of native cross-section state and has no operations of
 * its own. It is the argument type of one CroSecStateVisitor.visit overload. Dispose deletes the
 * native object only when this proxy owns it, then zeroes the handle so repeated calls do nothing.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of a cross-section state implementation of the kernel (LinearElastic_Beam_EC3).
public class CroSecStateImp_LinearElastic_Beam_EC3 : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal CroSecStateImp_LinearElastic_Beam_EC3(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CroSecStateImp_LinearElastic_Beam_EC3 obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only when Dispose was never called, because Dispose suppresses finalization.
  /// </summary>
  ~CroSecStateImp_LinearElastic_Beam_EC3() {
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
          quadariaPINVOKE.delete_CroSecStateImp_LinearElastic_Beam_EC3(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }
}

}
