/*
 * Wraps a native elastic EC3 cross-section check derived from CroSecState. It is built either with
 * explicit target_util, gamma_m0, gamma_m1, zg and eps, or with only the elements and the buckling
 * flag. clone asks the kernel for a copy, optionally with a pointer map. init rebinds the check
 * through this class's own native entry point.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's EC3 cross-section state with elastic resistances.
public class ElasticCroSecState_EC3 : CroSecState {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base CroSecState proxy gets the upcast pointer, and this field keeps the derived one used
  /// by clone and init.
  /// </summary>
  internal ElasticCroSecState_EC3(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.ElasticCroSecState_EC3_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ElasticCroSecState_EC3 obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // Cleared here so CroSecState.Dispose, called next, does not delete the same object.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_ElasticCroSecState_EC3(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public ElasticCroSecState_EC3(VectElem elems, bool can_buckle, double target_util, double gamma_m0, double gamma_m1, double zg, double eps) : this(quadariaPINVOKE.new_ElasticCroSecState_EC3__SWIG_0(VectElem.getCPtr(elems), can_buckle, target_util, gamma_m0, gamma_m1, zg, eps), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A separate native constructor supplies the values the longer overload takes as arguments.
  /// </summary>
  public ElasticCroSecState_EC3(VectElem elems, bool can_buckle) : this(quadariaPINVOKE.new_ElasticCroSecState_EC3__SWIG_1(VectElem.getCPtr(elems), can_buckle), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// mapDict is a native map keyed and valued by pointers, passed by handle.
  /// </summary>
  public virtual ElasticCroSecState_EC3 clone(SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    IntPtr cPtr = quadariaPINVOKE.ElasticCroSecState_EC3_clone__SWIG_0(swigCPtr, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    // The copy is wrapped without ownership, so disposing the result never deletes it. A zero
    // pointer from the kernel yields null.
    return (cPtr == IntPtr.Zero) ? null : new ElasticCroSecState_EC3(cPtr, false);
  }

  public virtual ElasticCroSecState_EC3 clone() {
    IntPtr cPtr = quadariaPINVOKE.ElasticCroSecState_EC3_clone__SWIG_1(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new ElasticCroSecState_EC3(cPtr, false);
  }

  /// <summary>
  /// Because this overrides the base init, a call through a CroSecState reference uses this type's
  /// native entry point.
  /// </summary>
  public override void init(VectElem elems, bool can_buckle) {
    quadariaPINVOKE.ElasticCroSecState_EC3_init(swigCPtr, VectElem.getCPtr(elems), can_buckle);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }
}

}
