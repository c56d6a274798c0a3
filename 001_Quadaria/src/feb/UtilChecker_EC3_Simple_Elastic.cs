/*
 * Wraps the native checker directly under UtilChecker, the root of the chain that
 * UtilChecker_EC3_Elastic and UtilChecker_EC3_Plastic extend. Construction, assignment, cloning
 * and copying follow the same owning and non-owning pattern as the derived layers. It adds
 * pass-through queries, utilization, compressive and can_buckle, that ask the native object on
 * every call. Disposal deletes the native object only when this instance owns it and has not
 * already released it, then defers to UtilChecker.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

public class UtilChecker_EC3_Simple_Elastic : UtilChecker {
  /// <summary>
  /// This layer's handle; it is zeroed once disposed, and the derived layers keep their own
  /// separate handles.
  /// </summary>
  private HandleRef swigCPtr;

  internal UtilChecker_EC3_Simple_Elastic(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.UtilChecker_EC3_Simple_Elastic_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(UtilChecker_EC3_Simple_Elastic obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// When a derived layer has already deleted the object, swigCMemOwn is false here and only the
  /// handle is cleared.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_UtilChecker_EC3_Simple_Elastic(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public UtilChecker_EC3_Simple_Elastic() : this(quadariaPINVOKE.new_UtilChecker_EC3_Simple_Elastic__SWIG_0(), true) {
  }

  /// <summary>
  /// Owning construction from a force collection and, optionally, a buckling length; a native
  /// construction error is rethrown after the wrapper exists.
  /// </summary>
  public UtilChecker_EC3_Simple_Elastic(CSForceCollection action, BucklingLength bkl_len) : this(quadariaPINVOKE.new_UtilChecker_EC3_Simple_Elastic__SWIG_1(CSForceCollection.getCPtr(action), BucklingLength.getCPtr(bkl_len)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public UtilChecker_EC3_Simple_Elastic(CSForceCollection action) : this(quadariaPINVOKE.new_UtilChecker_EC3_Simple_Elastic__SWIG_2(CSForceCollection.getCPtr(action)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Copy construction that hands the opaque map handle through to native code together with the
  /// source.
  /// </summary>
  public UtilChecker_EC3_Simple_Elastic(UtilChecker_EC3_Simple_Elastic arg, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) : this(quadariaPINVOKE.new_UtilChecker_EC3_Simple_Elastic__SWIG_3(UtilChecker_EC3_Simple_Elastic.getCPtr(arg), SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public UtilChecker_EC3_Simple_Elastic(UtilChecker_EC3_Simple_Elastic arg) : this(quadariaPINVOKE.new_UtilChecker_EC3_Simple_Elastic__SWIG_4(UtilChecker_EC3_Simple_Elastic.getCPtr(arg)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The result wraps the pointer returned by the native assign without owning it.
  /// </summary>
  public UtilChecker_EC3_Simple_Elastic assign(UtilChecker_EC3_Simple_Elastic arg) {
    UtilChecker_EC3_Simple_Elastic ret = new UtilChecker_EC3_Simple_Elastic(quadariaPINVOKE.UtilChecker_EC3_Simple_Elastic_assign(swigCPtr, UtilChecker_EC3_Simple_Elastic.getCPtr(arg)), false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Null on a zero native pointer; otherwise a non-owning wrapper of this type, typed as
  /// UtilChecker.
  /// </summary>
  public override UtilChecker clone(SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    IntPtr cPtr = quadariaPINVOKE.UtilChecker_EC3_Simple_Elastic_clone__SWIG_0(swigCPtr, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    return (cPtr == IntPtr.Zero) ? null : new UtilChecker_EC3_Simple_Elastic(cPtr, false);
}

  public override UtilChecker clone() {
    IntPtr cPtr = quadariaPINVOKE.UtilChecker_EC3_Simple_Elastic_clone__SWIG_1(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new UtilChecker_EC3_Simple_Elastic(cPtr, false);
}

  /// <summary>
  /// In-place copy from any UtilChecker, passed as its base-typed pointer; a native error is
  /// rethrown.
  /// </summary>
  public void copy(UtilChecker orig, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    quadariaPINVOKE.UtilChecker_EC3_Simple_Elastic_copy__SWIG_0(swigCPtr, UtilChecker.getCPtr(orig), SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public void copy(UtilChecker orig) {
    quadariaPINVOKE.UtilChecker_EC3_Simple_Elastic_copy__SWIG_1(swigCPtr, UtilChecker.getCPtr(orig));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Computed by native code on each call and not cached here; this query does not check for a
  /// pending native exception.
  /// </summary>
  public double utilization() {
    double ret = quadariaPINVOKE.UtilChecker_EC3_Simple_Elastic_utilization(swigCPtr);
    return ret;
  }

  public override void accept(UtilCheckerVisitor visitor) {
    quadariaPINVOKE.UtilChecker_EC3_Simple_Elastic_accept(swigCPtr, UtilCheckerVisitor.getCPtr(visitor));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// compressive and can_buckle each query the native object afresh and keep no result on the
  /// managed side.
  /// </summary>
  public bool compressive() {
    bool ret = quadariaPINVOKE.UtilChecker_EC3_Simple_Elastic_compressive(swigCPtr);
    return ret;
  }

  public bool can_buckle() {
    bool ret = quadariaPINVOKE.UtilChecker_EC3_Simple_Elastic_can_buckle(swigCPtr);
    return ret;
  }
}

}
