/*
 * Creates a native field of first principal curvature directions for one layer index. This wrapper
 * owns it, and it can be passed wherever a Surface3DVecEvalStrategy is accepted. Its Dispose
 * deletes through this type's delete and clears the shared flag, then the base Dispose only zeroes
 * its own handle.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the field of the first principal curvature directions.
public class Surface3dFirstPrincipalKapa : Surface3DVecEvalStrategy {
  private HandleRef swigCPtr;

  internal Surface3dFirstPrincipalKapa(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.Surface3dFirstPrincipalKapa_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Surface3dFirstPrincipalKapa obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Surface3dFirstPrincipalKapa(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// layer_ind goes straight to the native constructor.
  /// </summary>
  public Surface3dFirstPrincipalKapa(int layer_ind) : this(quadariaPINVOKE.new_Surface3dFirstPrincipalKapa(layer_ind), true) {
  }
}

}
