/*
 * Managed face of a native linear iterator over a family's item vector. It adds its own clone and
 * isDone to the base operations.
 */
namespace feb
{

using System;
using System.Runtime.InteropServices;

public class CSFamilyLinearIterator : CSFamilyIterator {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base gets the upcast pointer, which can differ from cPtr, so this class keeps cPtr for its
  /// own calls.
  /// </summary>
  internal CSFamilyLinearIterator(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.CSFamilyLinearIterator_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CSFamilyLinearIterator obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_CSFamilyLinearIterator(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // The flag is already false, so the base Dispose only clears its handle.
      base.Dispose(disposing);
    }
  }

  public CSFamilyLinearIterator(SWIGTYPE_p_std__vectorT_CroSecDesign__CSFamilyItem_t vec) : this(quadariaPINVOKE.new_CSFamilyLinearIterator(SWIGTYPE_p_std__vectorT_CroSecDesign__CSFamilyItem_t.getCPtr(vec)), true) {}

  /// <summary>
  /// This hides the base clone rather than overriding it, so a call through a CSFamilyIterator
  /// variable gets the base version.
  /// </summary>
  public CSFamilyLinearIterator clone() {
    IntPtr cPtr = quadariaPINVOKE.CSFamilyLinearIterator_clone(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new CSFamilyLinearIterator(cPtr, false);
  }

  public bool isDone() {
    return quadariaPINVOKE.CSFamilyLinearIterator_isDone(swigCPtr);
  }

}

}
