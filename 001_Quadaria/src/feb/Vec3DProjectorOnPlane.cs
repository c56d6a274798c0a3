/*
 * Creates a native plane projector from a normal vector and ties its lifetime to this wrapper. The
 * wrapper shares that one native object with its Vec3dProjector base through an upcast pointer.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Proxy of the kernel's projector onto the plane with the given normal.
/// </summary>
public class Vec3DProjectorOnPlane : Vec3dProjector {
  private HandleRef swigCPtr;

  internal Vec3DProjectorOnPlane(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.Vec3DProjectorOnPlane_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Vec3DProjectorOnPlane obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Vec3DProjectorOnPlane(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// A null normal reaches the kernel as a zero pointer. The new object is owned, so Dispose
  /// deletes it.
  /// </summary>
  public Vec3DProjectorOnPlane(Vec3d normal) : this(quadariaPINVOKE.new_Vec3DProjectorOnPlane(Vec3d.getCPtr(normal)), true) {
  }
}

}
