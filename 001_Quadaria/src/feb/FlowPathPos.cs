/*
 * Wraps a native point of a flow path and exposes one read-only vector, pos_disp. Everything else
 * is handle ownership and disposal.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of a point of a flow path on a shell mesh.
public class FlowPathPos : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal FlowPathPos(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(FlowPathPos obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~FlowPathPos() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_FlowPathPos(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// There is no setter, so this proxy can only read the vector.
  /// </summary>
  public Vec3d pos_disp {
    get {
      IntPtr cPtr = quadariaPINVOKE.FlowPathPos_pos_disp_get(swigCPtr);
      // Each get builds a new non-owning proxy, so disposing it never deletes the vector. A zero
      // pointer yields null.
      return (cPtr == IntPtr.Zero) ? null : new Vec3d(cPtr, false);
    }
  }

}

}
