/*
 * Wraps a native nonlinear analysis of a Model. Load steps, increments, tolerances and iteration
 * limits go straight to the kernel. The base Deform proxy receives the upcast pointer while this
 * class keeps the original one. Dispose deletes through this class's entry point first and then
 * lets the base clear its own handle.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's nonlinear analysis by Newton-Raphson iterations with bisection.
public class DeformBisec : Deform {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base gets the pointer converted by the upcast entry, which need not equal cPtr, so each
  /// level keeps its own handle.
  /// </summary>
  internal DeformBisec(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.DeformBisec_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(DeformBisec obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // Clearing the inherited flag here keeps base.Dispose from deleting the same object a
        // second time.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_DeformBisec(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// A kernel-reported error is thrown here, after the proxy already wraps the returned pointer as
  /// owner.
  /// </summary>
  public DeformBisec(Model model, int n_load_steps, double equi_tol, int max_equi_iter, int n_load_inc, double limit_tol, int max_limit_iter) : this(quadariaPINVOKE.new_DeformBisec(Model.getCPtr(model), n_load_steps, equi_tol, max_equi_iter, n_load_inc, limit_tol, max_limit_iter), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public VectSolutionInfo solutionInfo() {
    // Uses the NonlinDeform entry point with this class's pointer, and the returned vector is
    // owned by its new proxy.
    return new VectSolutionInfo(quadariaPINVOKE.NonlinDeform_solutionInfo(swigCPtr), true);
  }

}

}
