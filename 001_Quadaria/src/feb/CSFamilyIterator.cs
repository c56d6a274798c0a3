/*
 * Base wrapper for the family iterators. It marks the current item as sufficient, reports whether
 * a sufficient item was met, and returns the last sufficient one. The subclasses add traversal
 * methods and keep separate native pointers, which they delete before this class's Dispose runs.
 */
namespace feb
{

using System;
using System.Runtime.InteropServices;

public class CSFamilyIterator : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal CSFamilyIterator(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CSFamilyIterator obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~CSFamilyIterator() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_CSFamilyIterator(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Built straight from a family's item vector. The native iterator is owned and is deleted on
  /// Dispose.
  /// </summary>
  public CSFamilyIterator(SWIGTYPE_p_std__vectorT_CroSecDesign__CSFamilyItem_t vec) : this(quadariaPINVOKE.new_CSFamilyIterator(SWIGTYPE_p_std__vectorT_CroSecDesign__CSFamilyItem_t.getCPtr(vec)), true) {}

  public CSFamilyIterator clone() {
    IntPtr cPtr = quadariaPINVOKE.CSFamilyIterator_clone(swigCPtr);
    // The clone wrapper is non-owning, so disposing it does not delete the native clone.
    return (cPtr == IntPtr.Zero) ? null : new CSFamilyIterator(cPtr, false);
  }

  public void currentItemSuffices() {
    quadariaPINVOKE.CSFamilyIterator_currentItemSuffices(swigCPtr);
  }

  public CSFamilyItem lastSufficientCroSecItem() {
    // There is no zero check here, so this always returns a wrapper and never null. The wrapper
    // does not own the item.
    return new CSFamilyItem(quadariaPINVOKE.CSFamilyIterator_lastSufficientCroSecItem(swigCPtr), false);
  }

  public bool sufficientItemEncountered() {
    return quadariaPINVOKE.CSFamilyIterator_sufficientItemEncountered(swigCPtr);
  }

}

}
