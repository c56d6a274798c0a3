/*
 * Wraps a native nonlinear analysis by dynamic relaxation of a Model. It takes load steps and
 * increments, equilibrium and limit iteration limits and tolerances, a tangent flag, alpha_l,
 * c_rel and an adaptive step flag. Results come back through solutionInfo.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's nonlinear analysis by dynamic relaxation.
public class DynamicRelax : Deform {
  private HandleRef swigCPtr;

  internal DynamicRelax(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.DynamicRelax_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(DynamicRelax obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // Deletes via this level's entry point and clears the flag before the base Dispose runs.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_DynamicRelax(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// The argument order differs from DeformBisec: n_load_inc comes before max_equi_iter, and each
  /// tolerance follows its iteration limit.
  /// </summary>
  public DynamicRelax(Model model, int n_load_steps, int n_load_inc, int max_equi_iter, double equi_tol, int max_limit_iter, double limit_tol, bool use_cons_tang, double alpha_l, double c_rel, bool adapt_step) : this(quadariaPINVOKE.new_DynamicRelax(Model.getCPtr(model), n_load_steps, n_load_inc, max_equi_iter, equi_tol, max_limit_iter, limit_tol, use_cons_tang, alpha_l, c_rel, adapt_step), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public VectSolutionInfo solutionInfo() {
    // Shares the NonlinDeform entry point with DeformBisec, and the returned vector is owned by
    // its new proxy.
    return new VectSolutionInfo(quadariaPINVOKE.NonlinDeform_solutionInfo(swigCPtr), true);
  }

}

}
