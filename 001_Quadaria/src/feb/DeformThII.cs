/*
 * Wraps a native second-order analysis of a Model. One constructor passes lc_nii, rtol, max_iter
 * and nii_lt0 through. The other uses a separate native constructor that takes only the model.
 * converged, equiError and nNegEigenvalues read results from the native object without checking
 * for a pending kernel error.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's second order analysis.
public class DeformThII : Deform {
  private HandleRef swigCPtr;

  internal DeformThII(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.DeformThII_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(DeformThII obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // Deletes through this level's pointer when owning and clears the flag, so the base
        // Dispose only zeroes its handle.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_DeformThII(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public DeformThII(Model model, int lc_nii, double rtol, int max_iter, bool nii_lt0) : this(quadariaPINVOKE.new_DeformThII__SWIG_0(Model.getCPtr(model), lc_nii, rtol, max_iter, nii_lt0), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The kernel-side constructor picks the values the longer overload takes as arguments.
  /// </summary>
  public DeformThII(Model model) : this(quadariaPINVOKE.new_DeformThII__SWIG_1(Model.getCPtr(model)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool converged() {
    // Unlike the constructors, this getter and the two below do not rethrow kernel errors.
    return quadariaPINVOKE.DeformThII_converged(swigCPtr);
  }

  public double equiError() {
    return quadariaPINVOKE.DeformThII_equiError(swigCPtr);
  }

  public int nNegEigenvalues() {
    // Returned as the kernel reports it, with no range check here.
    return quadariaPINVOKE.DeformThII_nNegEigenvalues(swigCPtr);
  }

}

}
