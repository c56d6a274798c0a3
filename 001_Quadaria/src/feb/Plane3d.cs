/*
 * Wraps a native plane as an aabbItem. With only the internal constructor, instances come from
 * existing native pointers.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Proxy of the kernel's plane.
/// </summary>
public class Plane3d : aabbItem {
  private HandleRef swigCPtr;

  internal Plane3d(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.Plane3d_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Plane3d obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Deleting here and clearing swigCMemOwn before base.Dispose stops aabbItem from deleting it
  /// again.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Plane3d(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }
}

}
