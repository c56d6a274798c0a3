/*
 * Creates a native projector along a given direction, owned by this wrapper. The derived pointer
 * is kept here and the upcast one in the Vec3dProjector base.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Proxy of the kernel's projector onto the given direction.
/// </summary>
public class Vec3DProjectorOnVec3d : Vec3dProjector {
  private HandleRef swigCPtr;

  internal Vec3DProjectorOnVec3d(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.Vec3DProjectorOnVec3d_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Vec3DProjectorOnVec3d obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Deleting through the derived type first clears ownership, so the base Dispose that follows
  /// only resets its own handle.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Vec3DProjectorOnVec3d(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public Vec3DProjectorOnVec3d(Vec3d dir) : this(quadariaPINVOKE.new_Vec3DProjectorOnVec3d(Vec3d.getCPtr(dir)), true) {
  }
}

}
