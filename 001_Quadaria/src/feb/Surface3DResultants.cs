/*
 * Exposes the section forces of a shell element that are held in a native object. N, M and V each
 * return a new Vec3d wrapper marked as owner, so disposing that wrapper deletes its native vector.
 * Instances come only from native pointers inside this assembly, such as the vector that
 * ShellMesh.elementResultants returns.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the section forces of a shell element in its axes: N (nx, ny, nxy), M (mx, my, mxy), V (vx, vy, 0).
public class Surface3DResultants : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal Surface3DResultants(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Surface3DResultants obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Surface3DResultants() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The flag is cleared before the delete and the handle is zeroed afterwards, so repeated calls
    // are no-ops.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Surface3DResultants(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public Vec3d N() {
    // true: the caller owns this vector, and disposing it frees the native memory.
    return new Vec3d(quadariaPINVOKE.Surface3DResultants_N(swigCPtr), true);
  }

  public Vec3d M() {
    return new Vec3d(quadariaPINVOKE.Surface3DResultants_M(swigCPtr), true);
  }

  public Vec3d V() {
    return new Vec3d(quadariaPINVOKE.Surface3DResultants_V(swigCPtr), true);
  }

}

}
