/*
 * Wraps a native iterative solver for linear systems behind the LinearSystemSolver interface. Each
 * member passes the native handle in swigCPtr to a quadariaPINVOKE entry point. Most members then
 * rethrow any error that the native call left pending. init takes a symmetric sparse matrix. The
 * solve overloads take right-hand sides as matrices, a vector or raw double pointers, with or
 * without a matrix. Dispose deletes the native solver only while this wrapper owns it.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

public class IterativeSolver_RCIISS : LinearSystemSolver {
  /// <summary>
  /// Handle typed as this class. The base class keeps its own handle to the upcast pointer, and
  /// both refer to the same native object.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The base class receives the pointer converted to its own view, and this class keeps the
  /// original. cMemoryOwn decides whether Dispose may delete the native object.
  /// </summary>
  internal IterativeSolver_RCIISS(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.IterativeSolver_RCIISS_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper becomes a zero handle, so native code receives a null pointer instead of C#
  /// throwing.
  /// </summary>
  internal static HandleRef getCPtr(IterativeSolver_RCIISS obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The ownership flag is cleared before the delete call, and base.Dispose runs afterwards. The
  /// base therefore sees the flag as false and does not delete the same object a second time. The
  /// lock keeps two concurrent Dispose calls from both deleting it.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_IterativeSolver_RCIISS(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Each public constructor owns the native solver it creates. The shorter overloads call separate
  /// native constructors that take only max_iter or no argument at all.
  /// </summary>
  public IterativeSolver_RCIISS(int max_iter, double rel_tol) : this(quadariaPINVOKE.new_IterativeSolver_RCIISS__SWIG_0(max_iter, rel_tol), true) {
  }

  public IterativeSolver_RCIISS(int max_iter) : this(quadariaPINVOKE.new_IterativeSolver_RCIISS__SWIG_1(max_iter), true) {
  }

  public IterativeSolver_RCIISS() : this(quadariaPINVOKE.new_IterativeSolver_RCIISS__SWIG_2(), true) {
  }

  public override LinearSystemSolver clone() {
    // A zero pointer from native code comes back as null. Otherwise the wrapper owns the
    // clone, so disposing it frees the native copy.
    IntPtr cPtr = quadariaPINVOKE.IterativeSolver_RCIISS_clone(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new IterativeSolver_RCIISS(cPtr, true);
  }

  public override void init(SWIGTYPE_p_MatSparse__MatSymCSR a) {
    quadariaPINVOKE.IterativeSolver_RCIISS_init(swigCPtr, SWIGTYPE_p_MatSparse__MatSymCSR.getCPtr(a));
    // Turns an error recorded by the native call into a thrown C# exception right after the call
    // returns.
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public override bool initialized() {
    return quadariaPINVOKE.IterativeSolver_RCIISS_initialized(swigCPtr);
  }

  public override void solve(SWIGTYPE_p_MatSparse__MatSymCSR a, SWIGTYPE_p_MatReal b, SWIGTYPE_p_MatReal x) {
    // a is passed by handle alongside b and x. A null argument reaches native code as a null
    // pointer.
    quadariaPINVOKE.IterativeSolver_RCIISS_solve__SWIG_0(swigCPtr, SWIGTYPE_p_MatSparse__MatSymCSR.getCPtr(a), SWIGTYPE_p_MatReal.getCPtr(b), SWIGTYPE_p_MatReal.getCPtr(x));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public override void solve(SWIGTYPE_p_MatReal b, SWIGTYPE_p_MatReal x) {
    quadariaPINVOKE.IterativeSolver_RCIISS_solve__SWIG_1(swigCPtr, SWIGTYPE_p_MatReal.getCPtr(b), SWIGTYPE_p_MatReal.getCPtr(x));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public override void solve(SWIGTYPE_p_MatReal b) {
    quadariaPINVOKE.IterativeSolver_RCIISS_solve__SWIG_2(swigCPtr, SWIGTYPE_p_MatReal.getCPtr(b));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public override void solve(SWIGTYPE_p_VecReal b) {
    quadariaPINVOKE.IterativeSolver_RCIISS_solve__SWIG_3(swigCPtr, SWIGTYPE_p_VecReal.getCPtr(b));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// nrhs is passed by value, and b and x are passed as raw double pointers. Unlike the other solve
  /// overloads, no pending native exception is checked after this call.
  /// </summary>
  public override void solve(int nrhs, SWIGTYPE_p_double b, SWIGTYPE_p_double x) {
    quadariaPINVOKE.IterativeSolver_RCIISS_solve__SWIG_4(swigCPtr, nrhs, SWIGTYPE_p_double.getCPtr(b), SWIGTYPE_p_double.getCPtr(x));
  }

  /// <summary>
  /// Both counts come straight from the native solver, with no exception check.
  /// </summary>
  public override int nNegEigenvalues() {
    return quadariaPINVOKE.IterativeSolver_RCIISS_nNegEigenvalues(swigCPtr);
  }

  public override int nKinematicModes() {
    return quadariaPINVOKE.IterativeSolver_RCIISS_nKinematicModes(swigCPtr);
  }

}

}
