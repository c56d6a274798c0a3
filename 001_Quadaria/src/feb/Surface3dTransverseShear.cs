/*
 * Creates a native field of transverse shear force vectors for one layer index, owned by this
 * wrapper and accepted as a Surface3DVecEvalStrategy. Disposal deletes through this type's delete
 * and clears the shared flag, so the base only zeroes its handle.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the field of the transverse shear force vectors.
public class Surface3dTransverseShear : Surface3DVecEvalStrategy {
  private HandleRef swigCPtr;

  internal Surface3dTransverseShear(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.Surface3dTransverseShear_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Surface3dTransverseShear obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Surface3dTransverseShear(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// layer_ind goes straight to native code.
  /// </summary>
  public Surface3dTransverseShear(int layer_ind) : this(quadariaPINVOKE.new_Surface3dTransverseShear(layer_ind), true) {
  }
}

}
