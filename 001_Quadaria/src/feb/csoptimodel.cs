/*
 * Wraps a native optimisation model built from a response and a force collection, with optional
 * ULS and SLS iteration limits and a deformation target. Callers add optimisation elements one by
 * one and then call optimize, which runs the native routine and returns its integer result
 * unchanged. Each limit has a no-argument query and an overload that passes a new value to a
 * separate native entry point; both return the native result. Constructors rethrow pending native
 * exceptions, while add and the limit accessors do not check for them.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

public class CSOptiModel : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal CSOptiModel(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CSOptiModel obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~CSOptiModel() {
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
          quadariaPINVOKE.delete_CSOptiModel(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Each shorter overload calls its own native factory, which fills in the arguments left out.
  /// Null response or actions wrappers are sent as null pointers.
  /// </summary>
  public CSOptiModel(Response response, CSForceCollection actions, int max_ULS_design_iter, int max_SLS_design_iter, double max_deform_target) : this(quadariaPINVOKE.new_CSOptiModel__SWIG_0(Response.getCPtr(response), CSForceCollection.getCPtr(actions), max_ULS_design_iter, max_SLS_design_iter, max_deform_target), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public CSOptiModel(Response response, CSForceCollection actions, int max_ULS_design_iter, int max_SLS_design_iter) : this(quadariaPINVOKE.new_CSOptiModel__SWIG_1(Response.getCPtr(response), CSForceCollection.getCPtr(actions), max_ULS_design_iter, max_SLS_design_iter), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public CSOptiModel(Response response, CSForceCollection actions, int max_ULS_design_iter) : this(quadariaPINVOKE.new_CSOptiModel__SWIG_2(Response.getCPtr(response), CSForceCollection.getCPtr(actions), max_ULS_design_iter), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public CSOptiModel(Response response, CSForceCollection actions) : this(quadariaPINVOKE.new_CSOptiModel__SWIG_3(Response.getCPtr(response), CSForceCollection.getCPtr(actions)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Only the native pointer is passed; the element wrapper's ownership flag is left as it is. If
  /// that wrapper owns its object, disposing it still deletes the native element.
  /// </summary>
  public void add(CSOptiElement cs_opti_elem) {
    quadariaPINVOKE.CSOptiModel_add(swigCPtr, CSOptiElement.getCPtr(cs_opti_elem));
  }

  /// <summary>
  /// Returned as an opaque pointer type with ownership false, so disposing it leaves the native
  /// vector alone.
  /// </summary>
  public SWIGTYPE_p_std__vectorT_CroSecDesign__CSOptiElement_p_t csOptiElements() {
    SWIGTYPE_p_std__vectorT_CroSecDesign__CSOptiElement_p_t ret = new SWIGTYPE_p_std__vectorT_CroSecDesign__CSOptiElement_p_t(quadariaPINVOKE.CSOptiModel_csOptiElements(swigCPtr), false);
    return ret;
  }

  public int optimize() {
    return quadariaPINVOKE.CSOptiModel_optimize(swigCPtr);
  }

  public int maxULSDesignIterations() {
    return quadariaPINVOKE.CSOptiModel_maxULSDesignIterations__SWIG_0(swigCPtr);
  }

  /// <summary>
  /// The overload with n passes n to a separate native entry point and returns that call's int.
  /// </summary>
  public int maxULSDesignIterations(int n) {
    return quadariaPINVOKE.CSOptiModel_maxULSDesignIterations__SWIG_1(swigCPtr, n);
  }

  public int maxSLSDesignIterations() {
    return quadariaPINVOKE.CSOptiModel_maxSLSDesignIterations__SWIG_0(swigCPtr);
  }

  public int maxSLSDesignIterations(int n) {
    return quadariaPINVOKE.CSOptiModel_maxSLSDesignIterations__SWIG_1(swigCPtr, n);
  }

  public double maxDeformationTarget() {
    return quadariaPINVOKE.CSOptiModel_maxDeformationTarget__SWIG_0(swigCPtr);
  }

  /// <summary>
  /// The overload with val passes val to a separate native entry point and returns that call's
  /// double.
  /// </summary>
  public double maxDeformationTarget(double val) {
    return quadariaPINVOKE.CSOptiModel_maxDeformationTarget__SWIG_1(swigCPtr, val);
  }

}

}
