/*
 * Wraps a native checker derived from UtilChecker_EC3_Elastic and forwards construction,
 * assignment, cloning and copying to quadariaPINVOKE entry points. It adds no queries of its own:
 * accept, utilization_details and calculation_details are inherited from the Elastic layer, which
 * calls native code through the upcast pointer it holds. Disposal deletes the native object here,
 * at the most derived layer, and then lets each base layer clear its own handle. No public
 * parameterless constructor exists at this level.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

public class UtilChecker_EC3_Plastic : UtilChecker_EC3_Elastic {
  /// <summary>
  /// Holds the pointer as this layer's entry points take it; the base layers hold the upcast form.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The upcast entry point converts the pointer for the Elastic layer, and cMemoryOwn passes
  /// unchanged down the chain.
  /// </summary>
  internal UtilChecker_EC3_Plastic(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.UtilChecker_EC3_Plastic_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(UtilChecker_EC3_Plastic obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Once this layer has deleted the object and cleared swigCMemOwn, the Elastic and Simple_Elastic
  /// Dispose methods run with the flag false and only zero their handles, so the native delete
  /// happens once per object.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_UtilChecker_EC3_Plastic(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Owns the object from the native constructor and rethrows a native construction error after the
  /// wrapper exists.
  /// </summary>
  public UtilChecker_EC3_Plastic(CSForceCollection action, BucklingLength bkl_len, double gamma_m0, double gamma_m1, bool sway_frame) : this(quadariaPINVOKE.new_UtilChecker_EC3_Plastic__SWIG_0(CSForceCollection.getCPtr(action), BucklingLength.getCPtr(bkl_len), gamma_m0, gamma_m1, sway_frame), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Shorter overloads map to separate native entry points, which decide the values used for the
  /// parameters left out.
  /// </summary>
  public UtilChecker_EC3_Plastic(CSForceCollection action, BucklingLength bkl_len, double gamma_m0, double gamma_m1) : this(quadariaPINVOKE.new_UtilChecker_EC3_Plastic__SWIG_1(CSForceCollection.getCPtr(action), BucklingLength.getCPtr(bkl_len), gamma_m0, gamma_m1), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public UtilChecker_EC3_Plastic(CSForceCollection action, BucklingLength bkl_len, double gamma_m0) : this(quadariaPINVOKE.new_UtilChecker_EC3_Plastic__SWIG_2(CSForceCollection.getCPtr(action), BucklingLength.getCPtr(bkl_len), gamma_m0), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public UtilChecker_EC3_Plastic(CSForceCollection action, BucklingLength bkl_len) : this(quadariaPINVOKE.new_UtilChecker_EC3_Plastic__SWIG_3(CSForceCollection.getCPtr(action), BucklingLength.getCPtr(bkl_len)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Passes the source's handle and the opaque map handle together to native copy construction; the
  /// resulting object is owned.
  /// </summary>
  public UtilChecker_EC3_Plastic(UtilChecker_EC3_Plastic arg, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) : this(quadariaPINVOKE.new_UtilChecker_EC3_Plastic__SWIG_4(UtilChecker_EC3_Plastic.getCPtr(arg), SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public UtilChecker_EC3_Plastic(UtilChecker_EC3_Plastic arg) : this(quadariaPINVOKE.new_UtilChecker_EC3_Plastic__SWIG_5(UtilChecker_EC3_Plastic.getCPtr(arg)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The returned wrapper does not own the pointer from the native assign, so disposing it frees
  /// nothing.
  /// </summary>
  public UtilChecker_EC3_Plastic assign(UtilChecker_EC3_Plastic arg) {
    UtilChecker_EC3_Plastic ret = new UtilChecker_EC3_Plastic(quadariaPINVOKE.UtilChecker_EC3_Plastic_assign(swigCPtr, UtilChecker_EC3_Plastic.getCPtr(arg)), false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Null when native clone returns a zero pointer; otherwise a non-owning wrapper, so the caller's
  /// Dispose does not release the clone.
  /// </summary>
  public override UtilChecker clone(SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    IntPtr cPtr = quadariaPINVOKE.UtilChecker_EC3_Plastic_clone__SWIG_0(swigCPtr, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    return (cPtr == IntPtr.Zero) ? null : new UtilChecker_EC3_Plastic(cPtr, false);
}

  public override UtilChecker clone() {
    IntPtr cPtr = quadariaPINVOKE.UtilChecker_EC3_Plastic_clone__SWIG_1(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new UtilChecker_EC3_Plastic(cPtr, false);
}

  /// <summary>
  /// Overwrites this native object from orig in place; orig is taken as any UtilChecker and handed
  /// over as its base-typed pointer.
  /// </summary>
  public void copy(UtilChecker orig, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    quadariaPINVOKE.UtilChecker_EC3_Plastic_copy__SWIG_0(swigCPtr, UtilChecker.getCPtr(orig), SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public void copy(UtilChecker orig) {
    quadariaPINVOKE.UtilChecker_EC3_Plastic_copy__SWIG_1(swigCPtr, UtilChecker.getCPtr(orig));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }
}

}
