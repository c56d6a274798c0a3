/*
 * Wraps a native deformation analysis bound to a model, optionally with a mapper, and lets it be
 * copied, assigned, cloned and copied into. analyze runs the native analysis and returns its int.
 * compliance and deadWeight return a double for an index lc, and touch, stiffness_numequ,
 * nKinematicModes and setSolver forward straight to the native object. Constructors, assign and
 * copy rethrow pending native exceptions; the queries do not check.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

public class Deform : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal Deform(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Deform obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Deform() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Deform(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Owns the new native object. A null model is sent as a null pointer.
  /// </summary>
  public Deform(Model model) : this(quadariaPINVOKE.new_Deform__SWIG_1(Model.getCPtr(model)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The mapper is an opaque native pointer; this overload calls a different native factory from
  /// the model-only one.
  /// </summary>
  public Deform(Model model, SWIGTYPE_p_Mapper mapper) : this(quadariaPINVOKE.new_Deform__SWIG_2(Model.getCPtr(model), SWIGTYPE_p_Mapper.getCPtr(mapper)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The copy is a new native object owned by this wrapper, whatever arg's ownership flag is.
  /// </summary>
  public Deform(Deform arg) : this(quadariaPINVOKE.new_Deform__SWIG_3(Deform.getCPtr(arg)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The returned wrapper does not own its native object, so disposing it deletes nothing.
  /// </summary>
  public Deform assign(Deform arg) {
    Deform ret = new Deform(quadariaPINVOKE.Deform_assign(swigCPtr, Deform.getCPtr(arg)), false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns null for a zero pointer; otherwise the clone is wrapped without ownership and is never
  /// freed by this wrapper.
  /// </summary>
  public virtual Deform clone(SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    IntPtr cPtr = quadariaPINVOKE.Deform_clone__SWIG_0(swigCPtr, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    Deform ret = (cPtr == IntPtr.Zero) ? null : new Deform(cPtr, false);
    return ret;
  }

  public virtual Deform clone() {
    IntPtr cPtr = quadariaPINVOKE.Deform_clone__SWIG_1(swigCPtr);
    Deform ret = (cPtr == IntPtr.Zero) ? null : new Deform(cPtr, false);
    return ret;
  }

  /// <summary>
  /// Works on this wrapper's existing pointer, then rethrows any error the native copy left
  /// pending.
  /// </summary>
  public virtual void copy(Deform orig) {
    quadariaPINVOKE.Deform_copy(swigCPtr, Deform.getCPtr(orig));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns null for a zero pointer. Otherwise the Model wrapper does not own the model, so
  /// disposing it leaves the native model alive.
  /// </summary>
  public Model model() {
    IntPtr cPtr = quadariaPINVOKE.Deform_model(swigCPtr);
    Model ret = (cPtr == IntPtr.Zero) ? null : new Model(cPtr, false);
    return ret;
  }

  public virtual int analyze() {
    return quadariaPINVOKE.Deform_analyze(swigCPtr);
  }

  /// <summary>
  /// lc is passed to the native side unchecked; the C# side does no range test.
  /// </summary>
  public double compliance(int lc) {
    return quadariaPINVOKE.Deform_compliance(swigCPtr, lc);
  }

  public double deadWeight(int lc) {
    return quadariaPINVOKE.Deform_deadWeight(swigCPtr, lc);
  }

  public void touch() {
    quadariaPINVOKE.Deform_touch(swigCPtr);
  }

  public int stiffness_numequ() {
    return quadariaPINVOKE.Deform_stiffness_numequ(swigCPtr);
  }

  public virtual int nKinematicModes() {
    return quadariaPINVOKE.Deform_nKinematicModes(swigCPtr);
  }

  /// <summary>
  /// Only the solver's native pointer is passed; the solver wrapper keeps its ownership flag, so
  /// disposing it still deletes an owned solver.
  /// </summary>
  public void setSolver(LinearSystemSolver linsys_solver) {
    quadariaPINVOKE.Deform_setSolver(swigCPtr, LinearSystemSolver.getCPtr(linsys_solver));
  }

}

}
