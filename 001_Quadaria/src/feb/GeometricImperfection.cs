/*
 * Wraps a native imperfection load built from two Vec3d values. Load holds the upcast pointer and
 * this class holds its own pointer for deletion.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of an element imperfection: initial inclination psi0 and curvature kappa0.
public class GeometricImperfection : Load {
  private HandleRef swigCPtr;

  internal GeometricImperfection(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.GeometricImperfection_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(GeometricImperfection obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Deletes through this class's pointer and clears the inherited ownership flag before
  /// base.Dispose, so the base sees no ownership and does not delete the same native object again.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_GeometricImperfection(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// A null vector reaches the native constructor as a zero pointer, and any queued native error is
  /// rethrown.
  /// </summary>
  public GeometricImperfection(Vec3d psi0, Vec3d kappa0) : this(quadariaPINVOKE.new_GeometricImperfection(Vec3d.getCPtr(psi0), Vec3d.getCPtr(kappa0)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
