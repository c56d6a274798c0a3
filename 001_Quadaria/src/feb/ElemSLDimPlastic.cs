/*
 * Plastic variant of ElemSLDimElastic. It takes the same constructor arguments but uses a
 * different native constructor. utilization is inherited and runs through the base proxy's upcast
 * handle.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Proxy: plastic EC3 utilization of straight-line elements (plastic resistances for sections of class 1 and 2).
/// </summary>
public class ElemSLDimPlastic : ElemSLDimElastic {
  private HandleRef swigCPtr;

  internal ElemSLDimPlastic(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.ElemSLDimPlastic_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ElemSLDimPlastic obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        // Deletes through the derived pointer when owning and clears the protected flag, so the
        // base Dispose only zeroes its handle.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_ElemSLDimPlastic(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// A kernel-reported error is thrown after the owning proxy has been built.
  /// </summary>
  public ElemSLDimPlastic(Response response, double zg, double eps, double n_samples) : this(quadariaPINVOKE.new_ElemSLDimPlastic(Response.getCPtr(response), zg, eps, n_samples), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }
}

}
