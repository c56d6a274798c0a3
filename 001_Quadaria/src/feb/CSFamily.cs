/*
 * Wraps a native cross-section family so managed code can add cross-sections keyed by integer
 * uids, ask for its size and get an iterator over its items. The wrapper holds a native pointer
 * and a flag saying whether it owns that object, and Dispose or the finalizer deletes the object
 * only when it is owned. The vector returned by croSecItems has the type that the iterator
 * constructors take.
 */
namespace feb
{

using System;
using System.Runtime.InteropServices;

public class CSFamily : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal CSFamily(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CSFamily obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~CSFamily() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Clearing the flag before the delete and zeroing the handle after it turn a second Dispose, or
  /// a later finalizer run, into a no-op.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_CSFamily(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public CSFamily() : this(quadariaPINVOKE.new_CSFamily(), true) {}

  public CSFamilyIterator croSecIter() {
    IntPtr cPtr = quadariaPINVOKE.CSFamily_croSecIter(swigCPtr);
    // A zero native pointer comes back as null. Otherwise the wrapper is non-owning, so disposing
    // it leaves the native iterator alive.
    return (cPtr == IntPtr.Zero) ? null : new CSFamilyIterator(cPtr, false);
  }

  public SWIGTYPE_p_std__vectorT_CroSecDesign__CSFamilyItem_t croSecItems() {
    // The vector wrapper is non-owning, so disposing it frees nothing.
    return new SWIGTYPE_p_std__vectorT_CroSecDesign__CSFamilyItem_t(quadariaPINVOKE.CSFamily_croSecItems(swigCPtr), false);
  }

  public void setLinearSearchIterator() {
    quadariaPINVOKE.CSFamily_setLinearSearchIterator(swigCPtr);
  }

  public void setBisectionSearchIterator() {
    quadariaPINVOKE.CSFamily_setBisectionSearchIterator(swigCPtr);
  }

  public void add(ElementCroSec crosec, int crosec_uid) {
    quadariaPINVOKE.CSFamily_add__SWIG_0(swigCPtr, ElementCroSec.getCPtr(crosec), crosec_uid);
  }

  public void add(VectCroSec crosecs, VectLong crosecs_uid) {
    quadariaPINVOKE.CSFamily_add__SWIG_1(swigCPtr, VectCroSec.getCPtr(crosecs), VectLong.getCPtr(crosecs_uid));
    // Of the two add overloads, only this one rethrows an exception left pending by the native
    // call.
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public int size() {
    return quadariaPINVOKE.CSFamily_size(swigCPtr);
  }

}

}
