/*
 * Managed face of a native bisection iterator over a family's item vector, walked with first,
 * next, currentItem and isDone. It keeps its own native pointer while the base class keeps an
 * upcast one. Dispose deletes through its own pointer before running the base Dispose.
 */
namespace feb
{

using System;
using System.Runtime.InteropServices;

public class CSFamilyBisectionIterator : CSFamilyIterator {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base gets the upcast pointer, which can differ from cPtr, so this class stores cPtr
  /// separately for its own calls.
  /// </summary>
  internal CSFamilyBisectionIterator(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.CSFamilyBisectionIterator_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CSFamilyBisectionIterator obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_CSFamilyBisectionIterator(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // swigCMemOwn was cleared above, so the base call only zeroes its handle and does not delete
      // a second time.
      base.Dispose(disposing);
    }
  }

  public CSFamilyBisectionIterator(SWIGTYPE_p_std__vectorT_CroSecDesign__CSFamilyItem_t vec) : this(quadariaPINVOKE.new_CSFamilyBisectionIterator(SWIGTYPE_p_std__vectorT_CroSecDesign__CSFamilyItem_t.getCPtr(vec)), true) {}

  /// <summary>
  /// This has the same signature as the base clone, so it hides the base method rather than
  /// overriding it. A call through a CSFamilyIterator variable runs the base version.
  /// </summary>
  public CSFamilyBisectionIterator clone() {
    IntPtr cPtr = quadariaPINVOKE.CSFamilyBisectionIterator_clone(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new CSFamilyBisectionIterator(cPtr, false);
  }

  public void first() {
    quadariaPINVOKE.CSFamilyBisectionIterator_first(swigCPtr);
  }

  public void next() {
    quadariaPINVOKE.CSFamilyBisectionIterator_next(swigCPtr);
  }

  public CSFamilyItem currentItem() {
    // Unlike the other getters here, this item wrapper owns its native object, so disposing it
    // deletes that object.
    return new CSFamilyItem(quadariaPINVOKE.CSFamilyBisectionIterator_currentItem(swigCPtr), true);
  }

  public bool isDone() {
    return quadariaPINVOKE.CSFamilyBisectionIterator_isDone(swigCPtr);
  }

}

}
