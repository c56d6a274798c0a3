/*
 * Base wrapper of the displacement projectors. The public constructor makes an owned native plain
 * projector. Derived projectors pass their upcast pointer to the internal constructor, so this
 * class holds the base view of the same object.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Proxy of the kernel's displacement projector (the plain one keeps the vector).
/// </summary>
public class Vec3dProjector : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal Vec3dProjector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Vec3dProjector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Vec3dProjector() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Runs from Dispose, from the finalizer, or last inside a derived Dispose.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Vec3dProjector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public Vec3dProjector() : this(quadariaPINVOKE.new_Vec3dProjector(), true) {
  }
}

}
