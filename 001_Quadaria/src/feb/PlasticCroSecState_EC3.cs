/*
 * Wraps a native cross-section state object so managed code can construct, assign, clone, copy and
 * reinitialise it, with every member forwarding the stored handle to a quadariaPINVOKE entry
 * point. The class extends ElasticCroSecState_EC3 and holds two pointers to the same native
 * object: the base gets the upcast pointer, while swigCPtr keeps the pointer typed for this class,
 * which is what every call here passes. Dispose deletes the native object only if the wrapper owns
 * it. Public constructors take ownership, while assign and clone return non-owning wrappers. Calls
 * that check for a native error rethrow it as a managed exception right after the call.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

public class PlasticCroSecState_EC3 : ElasticCroSecState_EC3 {
  /// <summary>
  /// Native pointer typed as this class; Dispose replaces it with a zero handle, so later calls
  /// pass a null pointer.
  /// </summary>
  private HandleRef swigCPtr;

  internal
  PlasticCroSecState_EC3(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.PlasticCroSecState_EC3_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PlasticCroSecState_EC3 obj) {
    // A null wrapper maps to a zero handle, so native code receives a null pointer instead of the
    // call failing in managed code.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    // Locking on the instance keeps an explicit Dispose and a concurrent Dispose on the same
    // object from both deleting the native object.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn)  {
          // The flag is cleared before the delete, so a repeated Dispose, or the base Dispose
          // below that reads the same inherited flag, does not delete again.
          swigCMemOwn = false;
          quadariaPINVOKE.delete_PlasticCroSecState_EC3(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Runs after this handle is cleared so the base can release its own upcast handle.
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// The constructors without elems differ only in how many trailing arguments they pass. Each
  /// calls its own native entry point, so values for omitted arguments come from the native
  /// constructor, and each result is an owning wrapper.
  /// </summary>
  public PlasticCroSecState_EC3(bool can_buckle, double target_util, double gamma_m0, double gamma_m1, double zg, double eps) : this(quadariaPINVOKE.new_PlasticCroSecState_EC3__SWIG_0(can_buckle, target_util, gamma_m0, gamma_m1, zg, eps), true) {
  }

  public PlasticCroSecState_EC3(bool can_buckle, double target_util, double gamma_m0, double gamma_m1, double zg) : this(quadariaPINVOKE.new_PlasticCroSecState_EC3__SWIG_1(can_buckle, target_util, gamma_m0, gamma_m1, zg), true) {
  }

  public PlasticCroSecState_EC3(bool can_buckle, double target_util, double gamma_m0, double gamma_m1) : this(quadariaPINVOKE.new_PlasticCroSecState_EC3__SWIG_2(can_buckle, target_util, gamma_m0, gamma_m1), true) {
  }

  public PlasticCroSecState_EC3(bool can_buckle, double target_util, double gamma_m0) : this(quadariaPINVOKE.new_PlasticCroSecState_EC3__SWIG_3(can_buckle, target_util, gamma_m0), true) {
  }

  public PlasticCroSecState_EC3(bool can_buckle, double target_util) : this(quadariaPINVOKE.new_PlasticCroSecState_EC3__SWIG_4(can_buckle, target_util), true) {
  }

  public PlasticCroSecState_EC3(bool can_buckle) : this(quadariaPINVOKE.new_PlasticCroSecState_EC3__SWIG_5(can_buckle), true) {
  }

  public PlasticCroSecState_EC3() : this(quadariaPINVOKE.new_PlasticCroSecState_EC3__SWIG_6(), true) {
  }

  public PlasticCroSecState_EC3(VectElem elems, bool can_buckle, double target_util, double gamma_m0, double gamma_m1, double zg, double eps) : this(quadariaPINVOKE.new_PlasticCroSecState_EC3__SWIG_7(VectElem.getCPtr(elems), can_buckle, target_util, gamma_m0, gamma_m1, zg, eps), true) {
    // Overloads that take elems check for a native error raised while building the object and
    // rethrow it here, after the chained constructor has already created the wrapper.
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public PlasticCroSecState_EC3(VectElem elems, bool can_buckle, double target_util, double gamma_m0, double gamma_m1, double zg) : this(quadariaPINVOKE.new_PlasticCroSecState_EC3__SWIG_8(VectElem.getCPtr(elems), can_buckle, target_util, gamma_m0, gamma_m1, zg), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public PlasticCroSecState_EC3(VectElem elems, bool can_buckle, double target_util, double gamma_m0, double gamma_m1) : this(quadariaPINVOKE.new_PlasticCroSecState_EC3__SWIG_9(VectElem.getCPtr(elems), can_buckle, target_util, gamma_m0, gamma_m1), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public PlasticCroSecState_EC3(VectElem elems, bool can_buckle, double target_util, double gamma_m0) : this(quadariaPINVOKE.new_PlasticCroSecState_EC3__SWIG_10(VectElem.getCPtr(elems), can_buckle, target_util, gamma_m0), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public PlasticCroSecState_EC3(VectElem elems, bool can_buckle, double target_util) : this(quadariaPINVOKE.new_PlasticCroSecState_EC3__SWIG_11(VectElem.getCPtr(elems), can_buckle, target_util), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public PlasticCroSecState_EC3(VectElem elems, bool can_buckle) : this(quadariaPINVOKE.new_PlasticCroSecState_EC3__SWIG_12(VectElem.getCPtr(elems), can_buckle), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public PlasticCroSecState_EC3(VectElem elems) : this(quadariaPINVOKE.new_PlasticCroSecState_EC3__SWIG_13(VectElem.getCPtr(elems)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Copy constructor: a new native object is built from arg's native object and is owned by the
  /// new wrapper.
  /// </summary>
  public PlasticCroSecState_EC3(PlasticCroSecState_EC3 arg) : this(quadariaPINVOKE.new_PlasticCroSecState_EC3__SWIG_14(PlasticCroSecState_EC3.getCPtr(arg)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public PlasticCroSecState_EC3 assign(PlasticCroSecState_EC3 arg) {
    // The result is wrapped with ownership false, so disposing it never deletes the native object
    // it refers to.
    PlasticCroSecState_EC3 ret = new PlasticCroSecState_EC3(quadariaPINVOKE.PlasticCroSecState_EC3_assign(swigCPtr, PlasticCroSecState_EC3.getCPtr(arg)), false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override ElasticCroSecState_EC3 clone(SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    // mapDict is forwarded unchanged to the native clone, and a zero pointer coming back becomes
    // null.
    IntPtr cPtr = quadariaPINVOKE.PlasticCroSecState_EC3_clone__SWIG_0(swigCPtr, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    // The clone is wrapped without ownership, so disposing the returned wrapper does not free the
    // native copy.
    return (cPtr == IntPtr.Zero) ? null : new PlasticCroSecState_EC3(cPtr, false);
  }

  public override ElasticCroSecState_EC3 clone() {
    IntPtr cPtr = quadariaPINVOKE.PlasticCroSecState_EC3_clone__SWIG_1(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new PlasticCroSecState_EC3(cPtr, false);
  }

  /// <summary>
  /// The parameter is typed as CroSecState, so any wrapper derived from it can be passed, and its
  /// CroSecState handle is what reaches native code.
  /// </summary>
  public void copy(CroSecState orig) {
    quadariaPINVOKE.PlasticCroSecState_EC3_copy(swigCPtr, CroSecState.getCPtr(orig));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Overrides the base init so that the native call receives this class's typed pointer together
  /// with elems and can_buckle.
  /// </summary>
  public override void init(VectElem elems, bool can_buckle) {
    quadariaPINVOKE.PlasticCroSecState_EC3_init(swigCPtr, VectElem.getCPtr(elems), can_buckle);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
