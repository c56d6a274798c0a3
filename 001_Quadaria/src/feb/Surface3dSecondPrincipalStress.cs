/*
 * Creates a native field of second principal stress directions for a layer index and a relative
 * position z_rel, owned by this wrapper. It serves as a Surface3DVecEvalStrategy. This class
 * deletes through its own delete and clears the shared flag before the base Dispose, which then
 * only zeroes its handle.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the field of the second principal stress directions at a layer position (-1..1).
public class Surface3dSecondPrincipalStress : Surface3DVecEvalStrategy {
  private HandleRef swigCPtr;

  internal Surface3dSecondPrincipalStress(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.Surface3dSecondPrincipalStress_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Surface3dSecondPrincipalStress obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Surface3dSecondPrincipalStress(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Neither value is checked on the managed side.
  /// </summary>
  public Surface3dSecondPrincipalStress(int layer_ind, double z_rel) : this(quadariaPINVOKE.new_Surface3dSecondPrincipalStress(layer_ind, z_rel), true) {
  }
}

}
