/*
 * Sets up a native buckling analysis of a model for the given index range, iteration limit,
 * tolerance, sign and factor, and returns its load factors as an owned vector. It shares the
 * native object with Deform through an upcast pointer.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's buckling modes and load factors.
public class Buckling : Deform {
  private HandleRef swigCPtr;

  internal Buckling(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.Buckling_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Buckling obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Buckling(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public Buckling(Model model, int from_ind, int to_ind, int max_iter, double eps, int sign, double fac) : this(quadariaPINVOKE.new_Buckling(Model.getCPtr(model), from_ind, to_ind, max_iter, eps, sign, fac), true) {
    // A native error from the analysis surfaces here as a managed exception.
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public VectReal loadFactors() {
    return new VectReal(quadariaPINVOKE.Buckling_loadFactors(swigCPtr), true);
  }

}

}
