/*
 * Sets up a native arc-length nonlinear analysis for a model with load step, equilibrium tolerance
 * and iteration limits, and exposes the per-step solution info. It chains to Deform, which shares
 * the native object through an upcast pointer.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's nonlinear analysis by the arc-length method.
public class ArcLength : Deform {
  private HandleRef swigCPtr;

  internal ArcLength(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.ArcLength_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ArcLength obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Frees the ArcLength object if it is owned, then lets the base clear its own handle. The
  /// ownership flag is cleared first, so the base does not delete the same object again.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_ArcLength(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public ArcLength(Model model, int n_load_steps, double equi_tol, int max_equi_iter, int target_equi_iter, int max_load_inc, double init_loadfac, bool disp_ctrl_flag) : this(quadariaPINVOKE.new_ArcLength(Model.getCPtr(model), n_load_steps, equi_tol, max_equi_iter, target_equi_iter, max_load_inc, init_loadfac, disp_ctrl_flag), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public VectSolutionInfo solutionInfo() {
    // The returned vector owns its native object.
    return new VectSolutionInfo(quadariaPINVOKE.NonlinDeform_solutionInfo(swigCPtr), true);
  }

}

}
