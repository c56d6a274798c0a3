/*
 * Exposes the stress and strain of one shell layer point, held in a native object. sig, eps,
 * sig_princ and eps_princ each wrap the native result in a new Vec3d marked as owner, so the
 * caller disposes each returned vector. Wrappers come from native pointers inside this assembly,
 * such as the vector that ShellMesh.elementSigEps returns.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the stress (sx, sy, txy) and strain (ex, ey, exy) at a point of a shell layer, element axes; princ: (first, second, angle).
public class Surface3DSigEps : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal Surface3DSigEps(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Surface3DSigEps obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Surface3DSigEps() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // Locking and clearing the flag before the delete keep the delete to one call even if Dispose
    // and the finalizer both run.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Surface3DSigEps(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public Vec3d sig() {
    return new Vec3d(quadariaPINVOKE.Surface3DSigEps_sig(swigCPtr), true);
  }

  public Vec3d eps() {
    return new Vec3d(quadariaPINVOKE.Surface3DSigEps_eps(swigCPtr), true);
  }

  public Vec3d sig_princ() {
    // Also owned by the caller, like sig and eps.
    return new Vec3d(quadariaPINVOKE.Surface3DSigEps_sig_princ(swigCPtr), true);
  }

  public Vec3d eps_princ() {
    return new Vec3d(quadariaPINVOKE.Surface3DSigEps_eps_princ(swigCPtr), true);
  }

}

}
