namespace feb {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Wraps a native adapter that exposes the local displacement and force vectors, and deletes the
/// native object on disposal only when this wrapper owns it. Its only constructor is internal, so
/// instances are created inside this assembly from native pointers.
/// </summary>
public class PointStateAdapter : IDisposable {
  public bool swigCMemOwn;
  private HandleRef swigCPtr;

  internal PointStateAdapter(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PointStateAdapter obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PointStateAdapter() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn)  {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_PointStateAdapter(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual SWIGTYPE_p_VecReal8 disp_loc() {
    // Wrapped with ownership false, so the vector stays owned by native code and disposing the
    // wrapper does not free it.
    return new SWIGTYPE_p_VecReal8(quadariaPINVOKE.PointStateAdapter_disp_loc(swigCPtr), false);
  }

  public virtual SWIGTYPE_p_VecReal8 force_loc() {
    // Wrapped without ownership in the same way as disp_loc.
    return new SWIGTYPE_p_VecReal8(quadariaPINVOKE.PointStateAdapter_force_loc(swigCPtr), false);
  }

}

}
