/*
 * Wraps a native eigen analysis of a Model for the range from_ind to to_ind. max_iter, eps, sign
 * and fac are passed through unchanged. eigenvalues returns the computed values as an owned
 * vector.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's eigen modes of the stiffness.
public class Eigenform : Deform {
  private HandleRef swigCPtr;

  internal Eigenform(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.Eigenform_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Eigenform obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // Deletes through this level's pointer first and clears the flag, so the base only zeroes
        // its handle.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Eigenform(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public Eigenform(Model model, int from_ind, int to_ind, int max_iter, double eps, int sign, double fac) : this(quadariaPINVOKE.new_Eigenform(Model.getCPtr(model), from_ind, to_ind, max_iter, eps, sign, fac), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public VectReal eigenvalues() {
    // Each call yields a fresh owned VectReal, which is disposed separately from this analysis.
    return new VectReal(quadariaPINVOKE.Eigenform_eigenvalues(swigCPtr), true);
  }

}

}
