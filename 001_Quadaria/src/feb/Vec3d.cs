/*
 * Wraps a native three-component vector whose components are read and written through the kernel
 * on each access. scale changes the vector in place, and princ returns a new owned vector.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Proxy of the kernel's 3D vector.
/// </summary>
public class Vec3d : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal Vec3d(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Vec3d obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Vec3d() {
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
          quadariaPINVOKE.delete_Vec3d(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Allocates a new native vector that this wrapper owns.
  /// </summary>
  public Vec3d(double x, double y, double z) : this(quadariaPINVOKE.new_Vec3d(x, y, z), true) {
  }

  public double x() {
    return quadariaPINVOKE.Vec3d_x(swigCPtr);
  }

  public double y() {
    return quadariaPINVOKE.Vec3d_y(swigCPtr);
  }

  public double z() {
    return quadariaPINVOKE.Vec3d_z(swigCPtr);
  }

  /// <summary>
  /// The index is passed to the kernel without any range check on this side.
  /// </summary>
  public double this[int i] {
    get { return quadariaPINVOKE.Vec3d_get(swigCPtr, i); }
    set { quadariaPINVOKE.Vec3d_set(swigCPtr, i, value); }
  }

  public void scale(double s) {
    quadariaPINVOKE.Vec3d_scale(swigCPtr, s);
  }

  /// <summary>
  /// The result is wrapped with cMemoryOwn true, so disposing it, or its finalizer, deletes that
  /// native vector.
  /// </summary>
  public Vec3d princ() {
    return new Vec3d(quadariaPINVOKE.Vec3d_princ(swigCPtr), true);
  }
}

}
