/*
 * Specialises the optimisation element for native family-based elements. optimize goes to the
 * family-based native implementation through this class's own pointer, while the base keeps the
 * upcast pointer for the shared queries.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

public class CSOptiElement_FamilyBased : CSOptiElement {
  /// <summary>
  /// Pointer to the derived native object. The base holds a separately upcast pointer to the same
  /// object, and Dispose zeroes both.
  /// </summary>
  private HandleRef swigCPtr;

  internal CSOptiElement_FamilyBased(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.CSOptiElement_FamilyBased_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CSOptiElement_FamilyBased obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Deletes through the derived pointer once and clears swigCMemOwn, so base.Dispose only zeroes
  /// its own handle without deleting a second time. The monitor is reentrant, so the base's lock on
  /// this object succeeds while this lock is held.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_CSOptiElement_FamilyBased(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public override void optimize(CSForceCollection action, SWIGTYPE_p_int n_changes, SWIGTYPE_p_int n_insufficient) {
    quadariaPINVOKE.CSOptiElement_FamilyBased_optimize(swigCPtr, CSForceCollection.getCPtr(action), SWIGTYPE_p_int.getCPtr(n_changes), SWIGTYPE_p_int.getCPtr(n_insufficient));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
