/*
 * Wraps a native checker object, derived from UtilChecker_EC3_Simple_Elastic, in a managed class
 * that forwards construction, copying, cloning, visitor dispatch and detail queries to
 * quadariaPINVOKE entry points. Each layer of the class chain keeps its own handle, and the base
 * layer receives the pointer converted by the upcast entry point. Disposal deletes the native
 * object at the most derived layer that owns it and then hands on to the base, which only clears
 * its handle. Calls that can fail natively check the pending-exception slot afterwards, so a
 * native error surfaces as a managed throw.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

public class UtilChecker_EC3_Elastic : UtilChecker_EC3_Simple_Elastic {
  /// <summary>
  /// Handle for every native call made at this level; Dispose resets it to a zero handle.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The base constructor gets the pointer converted by the upcast entry point, while this layer
  /// stores the unconverted one. Each level therefore calls native code with the pointer form its
  /// own entry points take. cMemoryOwn decides whether disposal deletes the native object.
  /// </summary>
  internal UtilChecker_EC3_Elastic(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.UtilChecker_EC3_Elastic_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper becomes a zero handle, so native code receives a null pointer and no managed
  /// exception is thrown here.
  /// </summary>
  internal static HandleRef getCPtr(UtilChecker_EC3_Elastic obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The lock keeps two Dispose calls on one instance from running at once. swigCMemOwn is cleared
  /// before the delete, so a repeated Dispose or a later finalizer run finds it false and does not
  /// delete again.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_UtilChecker_EC3_Elastic(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Runs after this layer's cleanup; swigCMemOwn is already false, so the Simple_Elastic layer
      // only zeroes its own handle before passing on to UtilChecker.
      base.Dispose(disposing);
    }
  }

  public UtilChecker_EC3_Elastic() : this(quadariaPINVOKE.new_UtilChecker_EC3_Elastic__SWIG_0(), true) {
  }

  /// <summary>
  /// The wrapper owns the object returned by the native constructor. A native construction error is
  /// rethrown only after the wrapper exists. A null action or bkl_len reaches native code as a null
  /// pointer.
  /// </summary>
  public UtilChecker_EC3_Elastic(CSForceCollection action, BucklingLength bkl_len, double gamma_m0, double gamma_m1, bool sway_frame) : this(quadariaPINVOKE.new_UtilChecker_EC3_Elastic__SWIG_1(CSForceCollection.getCPtr(action), BucklingLength.getCPtr(bkl_len), gamma_m0, gamma_m1, sway_frame), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each shorter overload calls its own native entry point, and the values used for the omitted
  /// parameters are decided there.
  /// </summary>
  public UtilChecker_EC3_Elastic(CSForceCollection action, BucklingLength bkl_len, double gamma_m0, double gamma_m1) : this(quadariaPINVOKE.new_UtilChecker_EC3_Elastic__SWIG_2(CSForceCollection.getCPtr(action), BucklingLength.getCPtr(bkl_len), gamma_m0, gamma_m1), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public UtilChecker_EC3_Elastic(CSForceCollection action, BucklingLength bkl_len, double gamma_m0) : this(quadariaPINVOKE.new_UtilChecker_EC3_Elastic__SWIG_3(CSForceCollection.getCPtr(action), BucklingLength.getCPtr(bkl_len), gamma_m0), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public UtilChecker_EC3_Elastic(CSForceCollection action, BucklingLength bkl_len) : this(quadariaPINVOKE.new_UtilChecker_EC3_Elastic__SWIG_4(CSForceCollection.getCPtr(action), BucklingLength.getCPtr(bkl_len)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Copy construction that passes the source and the opaque map handle to native code; the new
  /// native object is owned by this wrapper.
  /// </summary>
  public UtilChecker_EC3_Elastic(UtilChecker_EC3_Elastic arg, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) : this(quadariaPINVOKE.new_UtilChecker_EC3_Elastic__SWIG_5(UtilChecker_EC3_Elastic.getCPtr(arg), SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public UtilChecker_EC3_Elastic(UtilChecker_EC3_Elastic arg) : this(quadariaPINVOKE.new_UtilChecker_EC3_Elastic__SWIG_6(UtilChecker_EC3_Elastic.getCPtr(arg)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Wraps whatever pointer the native assign returns without owning it, so disposing the result
  /// never deletes that native object.
  /// </summary>
  public UtilChecker_EC3_Elastic assign(UtilChecker_EC3_Elastic arg) {
    UtilChecker_EC3_Elastic ret = new UtilChecker_EC3_Elastic(quadariaPINVOKE.UtilChecker_EC3_Elastic_assign(swigCPtr, UtilChecker_EC3_Elastic.getCPtr(arg)), false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// A zero pointer from the native clone yields null. Otherwise the result is typed as UtilChecker
  /// but wraps this concrete type without owning it, so disposing it leaves the native clone
  /// allocated.
  /// </summary>
  public override UtilChecker clone(SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    IntPtr cPtr = quadariaPINVOKE.UtilChecker_EC3_Elastic_clone__SWIG_0(swigCPtr, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    return (cPtr == IntPtr.Zero) ? null : new UtilChecker_EC3_Elastic(cPtr, false);
}

  public override UtilChecker clone() {
    IntPtr cPtr = quadariaPINVOKE.UtilChecker_EC3_Elastic_clone__SWIG_1(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new UtilChecker_EC3_Elastic(cPtr, false);
}

  /// <summary>
  /// Copies orig into the existing native object in place. orig is passed through its UtilChecker
  /// handle, so any checker type is accepted here and native code decides how it is handled.
  /// </summary>
  public void copy(UtilChecker orig, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    quadariaPINVOKE.UtilChecker_EC3_Elastic_copy__SWIG_0(swigCPtr, UtilChecker.getCPtr(orig), SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public void copy(UtilChecker orig) {
    quadariaPINVOKE.UtilChecker_EC3_Elastic_copy__SWIG_1(swigCPtr, UtilChecker.getCPtr(orig));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Dispatch happens on the native side using the visitor's native pointer; an error raised there
  /// is rethrown here.
  /// </summary>
  public override void accept(UtilCheckerVisitor visitor) {
    quadariaPINVOKE.UtilChecker_EC3_Elastic_accept(swigCPtr, UtilCheckerVisitor.getCPtr(visitor));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Both detail accessors return non-owning wrappers and skip the pending-exception check.
  /// </summary>
  public UtilDetailsEC3 utilization_details() {
    UtilDetailsEC3 ret = new UtilDetailsEC3(quadariaPINVOKE.UtilChecker_EC3_Elastic_utilization_details(swigCPtr), false);
    return ret;
  }

  public CalcDetailsEC3 calculation_details() {
    CalcDetailsEC3 ret = new CalcDetailsEC3(quadariaPINVOKE.UtilChecker_EC3_Elastic_calculation_details(swigCPtr), false);
    return ret;
  }
}

}
