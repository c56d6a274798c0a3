/*
 * Wraps a native coordinate system behind a handle. It is built from two vectors and can return an
 * axis or a rotated copy. swigCMemOwn decides whether Dispose, called explicitly or from the
 * finalizer, passes the pointer to the native delete entry. After the first Dispose the handle is
 * zero, so later calls do nothing.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Proxy of the kernel's orthonormal coordinate system.
/// </summary>
public class CooSys : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal CooSys(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null proxy maps to a zero handle, so native calls receive a null pointer instead of failing
  /// here.
  /// </summary>
  internal static HandleRef getCPtr(CooSys obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~CooSys() {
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
          // The flag is cleared before the delete, so a second Dispose or the finalizer cannot
          // delete the object again.
          swigCMemOwn = false;
          quadariaPINVOKE.delete_CooSys(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public CooSys(Vec3d x, Vec3d y) : this(quadariaPINVOKE.new_CooSys(Vec3d.getCPtr(x), Vec3d.getCPtr(y)), true) {
  }

  public Vec3d axis(int i) {
    // The vector is wrapped with ownership false, so disposing it never deletes its native object.
    return new Vec3d(quadariaPINVOKE.CooSys_axis(swigCPtr, i), false);
  }

  public CooSys rotated(Vec3d phi) {
    // Unlike axis, the new system is owned by the returned proxy.
    return new CooSys(quadariaPINVOKE.CooSys_rotated(swigCPtr, Vec3d.getCPtr(phi)), true);
  }
}

}
