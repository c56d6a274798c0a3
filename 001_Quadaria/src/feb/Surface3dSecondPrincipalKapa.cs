/*
 * Creates a native field of second principal curvature directions for one layer index, owned by
 * this wrapper. It is passed as a Surface3DVecEvalStrategy. Its Dispose deletes through this
 * type's delete and clears the shared flag, so the base Dispose only zeroes its handle.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the field of the second principal curvature directions.
public class Surface3dSecondPrincipalKapa : Surface3DVecEvalStrategy {
  private HandleRef swigCPtr;

  internal Surface3dSecondPrincipalKapa(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.Surface3dSecondPrincipalKapa_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Surface3dSecondPrincipalKapa obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Surface3dSecondPrincipalKapa(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// layer_ind is passed unchanged.
  /// </summary>
  public Surface3dSecondPrincipalKapa(int layer_ind) : this(quadariaPINVOKE.new_Surface3dSecondPrincipalKapa(layer_ind), true) {
  }
}

}
