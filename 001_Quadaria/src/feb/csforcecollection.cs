/*
 * Lets managed code build a native force collection from a model, elements and load case indexes,
 * refresh it, walk its stored forces with iterators and read load case data. Each public
 * constructor calls a native factory and passes the returned pointer to the internal constructor
 * with ownership set. It then rethrows any exception the native side left pending. Queries forward
 * the stored handle. They return either owned wrappers, which free their native object on Dispose,
 * or non-owning views that never delete it. Dispose, called directly or from the finalizer,
 * releases the native object at most once.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

public class CSForceCollection : IDisposable {
  /// <summary>
  /// Handle to the native object, with this wrapper as its target so the wrapper stays reachable
  /// while a native call that uses the handle runs. It is zero after Dispose.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// When true, Dispose deletes the native object. Public constructors set it; wrappers built
  /// around pointers returned from other calls pass their own value.
  /// </summary>
  public bool swigCMemOwn;

  /// <summary>
  /// Adopts an existing native pointer without copying it. cMemoryOwn decides whether this wrapper
  /// becomes responsible for deleting it.
  /// </summary>
  internal CSForceCollection(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper yields a zero handle instead of throwing, so native functions receive a null
  /// pointer for a missing argument.
  /// </summary>
  internal static HandleRef getCPtr(CSForceCollection obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only when Dispose was never called, because Dispose suppresses finalization.
  /// </summary>
  ~CSForceCollection() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The lock keeps a direct Dispose and the finalizer from overlapping. Clearing swigCMemOwn
  /// before the delete and zeroing the handle afterwards turn any later call into a no-op: calling
  /// Dispose twice deletes once.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_CSForceCollection(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Leaving out trailing arguments selects a different native factory, which supplies its own
  /// values for them. Null Model, VectElem or VectIndexes arguments reach the factory as null
  /// pointers.
  /// </summary>
  public CSForceCollection(Model model, VectElem elems, VectIndexes lc_inds, int n_samples, double lc_fac) : this(quadariaPINVOKE.new_CSForceCollection__SWIG_0(Model.getCPtr(model), VectElem.getCPtr(elems), VectIndexes.getCPtr(lc_inds), n_samples, lc_fac), true) {
    // Native errors are recorded instead of crossing the boundary, and this check rethrows them
    // here. The wrapper already exists at this point, so its finalizer will still release any
    // non-zero pointer the factory returned.
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public CSForceCollection(Model model, VectElem elems, VectIndexes lc_inds, int n_samples) : this(quadariaPINVOKE.new_CSForceCollection__SWIG_1(Model.getCPtr(model), VectElem.getCPtr(elems), VectIndexes.getCPtr(lc_inds), n_samples), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public CSForceCollection(Model model, VectElem elems, VectIndexes lc_inds) : this(quadariaPINVOKE.new_CSForceCollection__SWIG_2(Model.getCPtr(model), VectElem.getCPtr(elems), VectIndexes.getCPtr(lc_inds)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// These overloads take no element list, only the model and the index list; the native factory
  /// works out the rest.
  /// </summary>
  public CSForceCollection(Model model, VectIndexes lc_inds, int n_samples, double lc_fac) : this(quadariaPINVOKE.new_CSForceCollection__SWIG_3(Model.getCPtr(model), VectIndexes.getCPtr(lc_inds), n_samples, lc_fac), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public CSForceCollection(Model model, VectIndexes lc_inds, int n_samples) : this(quadariaPINVOKE.new_CSForceCollection__SWIG_4(Model.getCPtr(model), VectIndexes.getCPtr(lc_inds), n_samples), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public CSForceCollection(Model model, VectIndexes lc_inds) : this(quadariaPINVOKE.new_CSForceCollection__SWIG_5(Model.getCPtr(model), VectIndexes.getCPtr(lc_inds)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The native factory receives other's pointer, and this wrapper owns whatever the factory
  /// returns, whatever other's ownership flag is.
  /// </summary>
  public CSForceCollection(CSForceCollection other) : this(quadariaPINVOKE.new_CSForceCollection__SWIG_6(CSForceCollection.getCPtr(other)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public void update() {
    quadariaPINVOKE.CSForceCollection_update(swigCPtr);
  }

  /// <summary>
  /// Begin and end for one element are meant to be used as a pair. Both returned iterators are
  /// owned by the caller, who should dispose them to free their native storage.
  /// </summary>
  public const_CSForceIterator const_csForceIteratorBegin(Element elem) {
    const_CSForceIterator ret = new const_CSForceIterator(quadariaPINVOKE.CSForceCollection_const_csForceIteratorBegin__SWIG_0(swigCPtr, Element.getCPtr(elem)), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public const_CSForceIterator const_csForceIteratorEnd(Element elem) {
    const_CSForceIterator ret = new const_CSForceIterator(quadariaPINVOKE.CSForceCollection_const_csForceIteratorEnd(swigCPtr, Element.getCPtr(elem)), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This overload also passes lc_ind, to a separate native entry point. Last and Middle below take
  /// the same element and index.
  /// </summary>
  public const_CSForceIterator const_csForceIteratorBegin(Element elem, int lc_ind) {
    const_CSForceIterator ret = new const_CSForceIterator(quadariaPINVOKE.CSForceCollection_const_csForceIteratorBegin__SWIG_1(swigCPtr, Element.getCPtr(elem), lc_ind), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public const_CSForceIterator const_csForceIteratorLast(Element elem, int lc_ind) {
    const_CSForceIterator ret = new const_CSForceIterator(quadariaPINVOKE.CSForceCollection_const_csForceIteratorLast(swigCPtr, Element.getCPtr(elem), lc_ind), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public const_CSForceIterator const_csForceIteratorMiddle(Element elem, int lc_ind) {
    const_CSForceIterator ret = new const_CSForceIterator(quadariaPINVOKE.CSForceCollection_const_csForceIteratorMiddle(swigCPtr, Element.getCPtr(elem), lc_ind), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int numberOfLoadCases() {
    return quadariaPINVOKE.CSForceCollection_numberOfLoadCases(swigCPtr);
  }

  public int modelLoadCaseInd(int ind) {
    return quadariaPINVOKE.CSForceCollection_modelLoadCaseInd(swigCPtr, ind);
  }

  /// <summary>
  /// The returned pointer wrapper does not own its target, so disposing it never frees the double
  /// it points at.
  /// </summary>
  public SWIGTYPE_p_double modelLoadCaseFac(int ind) {
    SWIGTYPE_p_double ret = new SWIGTYPE_p_double(quadariaPINVOKE.CSForceCollection_modelLoadCaseFac(swigCPtr, ind), false);
    return ret;
  }

  /// <summary>
  /// Unlike modelLoadCaseFac, the vector comes back owned, so the caller must dispose it to release
  /// its native storage.
  /// </summary>
  public VectReal modelLoadCaseFacs() {
    VectReal ret = new VectReal(quadariaPINVOKE.CSForceCollection_modelLoadCaseFacs(swigCPtr), true);
    return ret;
  }

  /// <summary>
  /// Unlike the plain integer queries above, this one rethrows a pending native exception, for
  /// example one raised for the element passed in.
  /// </summary>
  public int nSamples(Element elem) {
    int ret = quadariaPINVOKE.CSForceCollection_nSamples(swigCPtr, Element.getCPtr(elem));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
