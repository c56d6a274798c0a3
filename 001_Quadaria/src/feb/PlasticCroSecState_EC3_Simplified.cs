/*
 * Wraps a native cross-section state that derives directly from CroSecState, exposing
 * construction, assignment, cloning, copying and reinitialisation through quadariaPINVOKE calls on
 * the stored handle. It keeps its own typed pointer while the CroSecState base holds the upcast
 * one. Disposal deletes the native object only when this wrapper owns it. Constructors take at
 * most elems, can_buckle and target_util. Calls that check for native errors return them as
 * managed exceptions.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

public class PlasticCroSecState_EC3_Simplified : CroSecState {
  private HandleRef swigCPtr;

  internal
  PlasticCroSecState_EC3_Simplified(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.PlasticCroSecState_EC3_Simplified_SWIGUpcast(cPtr), cMemoryOwn) {
    // Kept apart from the base's upcast pointer; every call below passes this one.
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PlasticCroSecState_EC3_Simplified obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn)  {
          // Ownership is dropped before the native delete, so a second Dispose, or the base
          // Dispose that reads the same flag, skips the delete.
          swigCMemOwn = false;
          quadariaPINVOKE.delete_PlasticCroSecState_EC3_Simplified(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Omitting target_util, or both arguments, selects a different native constructor, so the values
  /// used for them are set on the native side.
  /// </summary>
  public PlasticCroSecState_EC3_Simplified(bool can_buckle, double target_util) : this(quadariaPINVOKE.new_PlasticCroSecState_EC3_Simplified__SWIG_0(can_buckle, target_util), true) {
  }

  public PlasticCroSecState_EC3_Simplified(bool can_buckle) : this(quadariaPINVOKE.new_PlasticCroSecState_EC3_Simplified__SWIG_1(can_buckle), true) {
  }

  public PlasticCroSecState_EC3_Simplified() : this(quadariaPINVOKE.new_PlasticCroSecState_EC3_Simplified__SWIG_2(), true) {
  }

  /// <summary>
  /// Only the elems handle and the plain values cross into native code. A native error during
  /// construction is rethrown right after the wrapper is built.
  /// </summary>
  public PlasticCroSecState_EC3_Simplified(VectElem elems, bool can_buckle, double target_util) : this(quadariaPINVOKE.new_PlasticCroSecState_EC3_Simplified__SWIG_3(VectElem.getCPtr(elems), can_buckle, target_util), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public PlasticCroSecState_EC3_Simplified(VectElem elems, bool can_buckle) : this(quadariaPINVOKE.new_PlasticCroSecState_EC3_Simplified__SWIG_4(VectElem.getCPtr(elems), can_buckle), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public PlasticCroSecState_EC3_Simplified(VectElem elems) : this(quadariaPINVOKE.new_PlasticCroSecState_EC3_Simplified__SWIG_5(VectElem.getCPtr(elems)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public PlasticCroSecState_EC3_Simplified(PlasticCroSecState_EC3_Simplified arg) : this(quadariaPINVOKE.new_PlasticCroSecState_EC3_Simplified__SWIG_6(PlasticCroSecState_EC3_Simplified.getCPtr(arg)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public PlasticCroSecState_EC3_Simplified assign(PlasticCroSecState_EC3_Simplified arg) {
    // Non-owning wrapper: disposing the returned object leaves the native object intact.
    PlasticCroSecState_EC3_Simplified ret = new PlasticCroSecState_EC3_Simplified(quadariaPINVOKE.PlasticCroSecState_EC3_Simplified_assign(swigCPtr, PlasticCroSecState_EC3_Simplified.getCPtr(arg)), false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Declared virtual with a return type of this class. mapDict goes to the native clone as is, and
  /// a zero result becomes null.
  /// </summary>
  public virtual PlasticCroSecState_EC3_Simplified clone(SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    IntPtr cPtr = quadariaPINVOKE.PlasticCroSecState_EC3_Simplified_clone__SWIG_0(swigCPtr, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    return (cPtr == IntPtr.Zero) ? null : new PlasticCroSecState_EC3_Simplified(cPtr, false);
  }

  public virtual PlasticCroSecState_EC3_Simplified clone() {
    IntPtr cPtr = quadariaPINVOKE.PlasticCroSecState_EC3_Simplified_clone__SWIG_1(swigCPtr);
    // The wrapper does not own the clone, so disposing it does not free the native copy.
    return (cPtr == IntPtr.Zero) ? null : new PlasticCroSecState_EC3_Simplified(cPtr, false);
  }

  public void copy(CroSecState orig) {
    quadariaPINVOKE.PlasticCroSecState_EC3_Simplified_copy(swigCPtr, CroSecState.getCPtr(orig));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Overrides the base init so the native call for this class receives its typed pointer along
  /// with elems and can_buckle.
  /// </summary>
  public override void init(VectElem elems, bool can_buckle) {
    quadariaPINVOKE.PlasticCroSecState_EC3_Simplified_init(swigCPtr, VectElem.getCPtr(elems), can_buckle);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
