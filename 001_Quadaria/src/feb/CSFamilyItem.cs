/*
 * Pairs one element cross-section with an integer uid in a native record, and exposes both as
 * properties that read and write the native fields directly.
 */
namespace feb
{

using System;
using System.Runtime.InteropServices;

public class CSFamilyItem : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal CSFamilyItem(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CSFamilyItem obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~CSFamilyItem() {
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
          quadariaPINVOKE.delete_CSFamilyItem(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// The new native item is owned, so Dispose or the finalizer deletes it.
  /// </summary>
  public CSFamilyItem(ElementCroSec crosec_, int uid_) : this(quadariaPINVOKE.new_CSFamilyItem(ElementCroSec.getCPtr(crosec_), uid_), true) {
  }

  public ElementCroSec crosec { 
    set {
      // A null value reaches the native side as a zero pointer through getCPtr.
      quadariaPINVOKE.CSFamilyItem_crosec_set(swigCPtr, ElementCroSec.getCPtr(value));
    } 
    get {
      IntPtr cPtr = quadariaPINVOKE.CSFamilyItem_crosec_get(swigCPtr);
      // A zero pointer reads back as null. Otherwise the wrapper does not own the cross-section,
      // so disposing it leaves the native object alone.
      return (cPtr == IntPtr.Zero) ? null : new ElementCroSec(cPtr, false);
    }
  }

  public int uid { 
    set {
      quadariaPINVOKE.CSFamilyItem_uid_set(swigCPtr, value);
    } 
    get {
      return quadariaPINVOKE.CSFamilyItem_uid_get(swigCPtr);
    }
  }

}

}
