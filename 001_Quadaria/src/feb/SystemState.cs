/*
 * Wraps a native system-state object by handle so managed code can get and set its model state and
 * displacement matrix through quadariaPINVOKE calls. Dispose and the finalizer share the handle
 * and the ownership flag: the first run with the flag set deletes the native object, and zeroing
 * the handle makes any later run do nothing.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

public class SystemState : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;
  internal SystemState(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SystemState obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SystemState() {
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
          quadariaPINVOKE.delete_SystemState(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public ModelState state {
    set {
      quadariaPINVOKE.SystemState_state_set(swigCPtr, ModelState.getCPtr(value));
    } 
    get {
      IntPtr cPtr = quadariaPINVOKE.SystemState_state_get(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new ModelState(cPtr, false);
    } 
  }

  public SWIGTYPE_p_MatReal disp {
    set {
      quadariaPINVOKE.SystemState_disp_set(swigCPtr, SWIGTYPE_p_MatReal.getCPtr(value));
      if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      // Passes true as the ownership flag, unlike the state getter, and checks
      // SWIGPendingException after the native call so a native error becomes a managed exception
      // before the wrapper is returned.
      SWIGTYPE_p_MatReal ret = new SWIGTYPE_p_MatReal(quadariaPINVOKE.SystemState_disp_get(swigCPtr), true);
      if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public SystemState() : this(quadariaPINVOKE.new_SystemState(), true) {
  }

}

}
