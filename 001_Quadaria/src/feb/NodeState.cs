/*
 * Wraps a native node state and returns its global translation and rotation as Vec3d proxies. The
 * native state is deleted on disposal only when owned.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the result state of a node in one load case.
public class NodeState : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal NodeState(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(NodeState obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~NodeState() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The lock serialises disposal, and zeroing the handle makes later calls do nothing.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_NodeState(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Both getters return owned Vec3d proxies, a new one per call, each deleted when it is disposed
  /// or finalised.
  /// </summary>
  public Vec3d disp_trans_global() {
    return new Vec3d(quadariaPINVOKE.NodeState_disp_trans_global(swigCPtr), true);
  }

  public Vec3d disp_rotat_global() {
    return new Vec3d(quadariaPINVOKE.NodeState_disp_rotat_global(swigCPtr), true);
  }

}

}
