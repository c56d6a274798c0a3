/*
 * Wraps a native cross-section optimisation element. optimize hands a force collection and two
 * native int pointers to the native routine, and the accessors return the element's cross-section,
 * id and element list as non-owning views. Subclasses keep their own derived pointer and pass an
 * upcast pointer here, so this base works only through the base part of the native object. There
 * is no public constructor; instances come from subclasses or from internal wrapping.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

public class CSOptiElement : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Public so derived wrappers can clear it in their own Dispose before calling this one, which
  /// then skips the delete.
  /// </summary>
  public bool swigCMemOwn;

  internal CSOptiElement(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CSOptiElement obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~CSOptiElement() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_CSOptiElement(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// n_changes and n_insufficient are handed over as native pointers. The C# side reads nothing
  /// back itself, so any counts live in the native ints they point at.
  /// </summary>
  public virtual void optimize(CSForceCollection action, SWIGTYPE_p_int n_changes, SWIGTYPE_p_int n_insufficient) {
    quadariaPINVOKE.CSOptiElement_optimize(swigCPtr, CSForceCollection.getCPtr(action), SWIGTYPE_p_int.getCPtr(n_changes), SWIGTYPE_p_int.getCPtr(n_insufficient));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns null when the native side returns a zero pointer. Otherwise the wrapper does not own
  /// the cross-section, so disposing it leaves the native object alive.
  /// </summary>
  public ElementCroSec optiCrosec() {
    IntPtr cPtr = quadariaPINVOKE.CSOptiElement_optiCrosec(swigCPtr);
    ElementCroSec ret = (cPtr == IntPtr.Zero) ? null : new ElementCroSec(cPtr, false);
    return ret;
  }

  public int optiUid() {
    return quadariaPINVOKE.CSOptiElement_optiUid(swigCPtr);
  }

  /// <summary>
  /// Ownership is false, so disposing the returned vector wrapper does not delete the native
  /// vector.
  /// </summary>
  public VectElem elems() {
    VectElem ret = new VectElem(quadariaPINVOKE.CSOptiElement_elems(swigCPtr), false);
    return ret;
  }

  public virtual void setElementCroSec(ElementCroSec _crosec) {
    quadariaPINVOKE.CSOptiElement_setElementCroSec(swigCPtr, ElementCroSec.getCPtr(_crosec));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual bool crosecHasChanged() {
    bool ret = quadariaPINVOKE.CSOptiElement_crosecHasChanged(swigCPtr);
    return ret;
  }

  public virtual bool concreteCrushed() {
    bool ret = quadariaPINVOKE.CSOptiElement_concreteCrushed(swigCPtr);
    return ret;
  }

  public virtual int nConcreteCrushed() {
    int ret = quadariaPINVOKE.CSOptiElement_nConcreteCrushed(swigCPtr);
    return ret;
  }

}

}
