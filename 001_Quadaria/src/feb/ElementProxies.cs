/*
 * Wraps native cross-section, design and element-state objects as C# proxies that each hold a raw
 * native handle and forward every method to quadariaPINVOKE. Ownership decides cleanup: a proxy
 * built with its ownership flag set deletes the native object when disposed or finalized, while a
 * proxy built without it only borrows a pointer whose lifetime is governed natively. Most calls
 * that can fail natively are followed by a check of SWIGPendingException, which rethrows in C# an
 * error recorded during the native call. ElementDesigner and ElementDesignerImp are built from a
 * CroSecState and an ElementCroSecSpace and hand back borrowed views of them, of a cross-section
 * and of the elements.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Proxy for a native cross-section placed in the DeepCloneable hierarchy, so it keeps two handles:
/// the base class holds the upcast pointer and this class holds the pointer typed for the
/// ElementCroSec entry points.
/// </summary>
public class ElementCroSec : DeepCloneable {
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2006:UseSafeHandleToEncapsulateNativeResources")]
  private HandleRef swigCPtr;

  /// <summary>
  /// The raw pointer is converted by ElementCroSec_SWIGUpcast before reaching the base constructor,
  /// because the base-class pointer of a derived native object need not equal the derived pointer;
  /// the ownership flag is stored by the base.
  /// </summary>
  internal ElementCroSec(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.ElementCroSec_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null proxy becomes a zero handle, so passing null to any method here sends a null pointer to
  /// native code instead of throwing in C#.
  /// </summary>
  internal static HandleRef getCPtr(ElementCroSec obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Locking this serialises disposal between Dispose and the finalizer; the ownership flag is
  /// cleared before the native delete, so a repeated Dispose never deletes twice, and the handle is
  /// then zeroed so a later call skips the whole block.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_ElementCroSec(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Runs inside the lock after this handle is cleared, so the base releases its own upcast
      // handle; it runs even when this handle was already zero.
      base.Dispose(disposing);
    }
  }

  public ElementCroSec assign(ElementCroSec arg) {
    // The returned pointer is wrapped without ownership, so disposing the result never deletes the
    // native object; the wrapper is built before the pending check, and if that check throws it is
    // simply dropped.
    ElementCroSec ret = new ElementCroSec(quadariaPINVOKE.ElementCroSec_assign(swigCPtr, ElementCroSec.getCPtr(arg)), false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Forwards the caller's map handle to the native clone and returns null when the native clone is
  /// a zero pointer; the clone is wrapped without ownership, so disposing the returned proxy does
  /// not delete it.
  /// </summary>
  public override DeepCloneable clone(SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    IntPtr cPtr = quadariaPINVOKE.ElementCroSec_clone__SWIG_0(swigCPtr, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    return (cPtr == IntPtr.Zero) ? null : new ElementCroSec(cPtr, false);
  }

  /// <summary>
  /// Same as the map overload but through the native entry that takes no map; the zero-pointer and
  /// ownership rules are the same.
  /// </summary>
  public override DeepCloneable clone() {
    IntPtr cPtr = quadariaPINVOKE.ElementCroSec_clone__SWIG_1(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new ElementCroSec(cPtr, false);
  }

  /// <summary>
  /// Copies from orig into this native object, passing the map by handle; a null orig reaches
  /// native code as a null pointer and any recorded native error is rethrown here.
  /// </summary>
  public virtual void copy(ElementCroSec orig, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    quadariaPINVOKE.ElementCroSec_copy__SWIG_0(swigCPtr, ElementCroSec.getCPtr(orig), SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The form without a map uses its own native entry point; null and error handling match the map
  /// overload.
  /// </summary>
  public virtual void copy(ElementCroSec orig) {
    quadariaPINVOKE.ElementCroSec_copy__SWIG_1(swigCPtr, ElementCroSec.getCPtr(orig));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The comparison is done entirely natively; the bool is read before the pending check, so on a
  /// native error it is discarded and the exception thrown instead.
  /// </summary>
  public virtual bool strongerThan(ElementCroSec other) {
    bool ret = quadariaPINVOKE.ElementCroSec_strongerThan(swigCPtr, ElementCroSec.getCPtr(other));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Get and set each make a separate native call and nothing is cached in C#, so a read always
  /// reflects the native field at that moment.
  /// </summary>
  public int family {
    set {
      quadariaPINVOKE.ElementCroSec_family_set(swigCPtr, value);
    } 
    get {
      return quadariaPINVOKE.ElementCroSec_family_get(swigCPtr);
    } 
  }

  public int id {
    set {
      quadariaPINVOKE.ElementCroSec_id_set(swigCPtr, value);
    } 
    get {
      return quadariaPINVOKE.ElementCroSec_id_get(swigCPtr);
    } 
  }

  /// <summary>
  /// Two native entry points share this name: the overload with new_ind passes that value to native
  /// code, the parameterless one passes none, and both return the native int unchanged.
  /// </summary>
  public int ind(int new_ind) {
    return quadariaPINVOKE.ElementCroSec_ind__SWIG_0(swigCPtr, new_ind);
  }

  public int ind() {
    return quadariaPINVOKE.ElementCroSec_ind__SWIG_1(swigCPtr);
  }

  /// <summary>
  /// The result is wrapped with ownership, so each call yields a distinct Vec3d proxy that deletes
  /// its native vector when disposed.
  /// </summary>
  public Vec3d eccentricity() {
    return new Vec3d(quadariaPINVOKE.ElementCroSec_eccentricity__SWIG_0(swigCPtr), true);
  }

  /// <summary>
  /// The argument travels by handle and the returned vector is again owned by the new proxy; a null
  /// ecc reaches native code as a null pointer.
  /// </summary>
  public Vec3d eccentricity(Vec3d ecc) {
    Vec3d ret = new Vec3d(quadariaPINVOKE.ElementCroSec_eccentricity__SWIG_1(swigCPtr, Vec3d.getCPtr(ecc)), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Dispatch to the visitor happens natively; a null visitor is passed as a null pointer and any
  /// native error is rethrown after the call.
  /// </summary>
  public virtual void accept(CroSecVisitor v) {
    quadariaPINVOKE.ElementCroSec_accept__SWIG_0(swigCPtr, CroSecVisitor.getCPtr(v));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Overload that also passes an Element; both handles come from getCPtr, so null arguments arrive
  /// as null pointers.
  /// </summary>
  public virtual void accept(CroSecVisitor_Element v, Element e) {
    quadariaPINVOKE.ElementCroSec_accept__SWIG_1(swigCPtr, CroSecVisitor_Element.getCPtr(v), Element.getCPtr(e));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The material is wrapped without ownership: it is a view of a native object and is never
  /// deleted through this proxy.
  /// </summary>
  public virtual Material material() {
    return new Material(quadariaPINVOKE.ElementCroSec_material(swigCPtr), false);
  }

  /// <summary>
  /// Returns null when the native conversion yields a zero pointer; otherwise a borrowed
  /// Surface3DCroSec proxy.
  /// </summary>
  public Surface3DCroSec asSurface3DCroSec() {
    IntPtr cPtr = quadariaPINVOKE.ElementCroSec_asSurface3DCroSec(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new Surface3DCroSec(cPtr, false);
  }

}

}
namespace feb {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Proxy for a native container of cross-sections outside the DeepCloneable hierarchy, so it
/// carries its own ownership flag, finalizer and Dispose.
/// </summary>
public class ElementCroSecSpace : IDisposable {
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2006:UseSafeHandleToEncapsulateNativeResources")]
  private HandleRef swigCPtr;
  /// <summary>
  /// Set from the constructor argument; while true, Dispose deletes the native object, and Dispose
  /// clears it before deleting.
  /// </summary>
  public bool swigCMemOwn;

  internal ElementCroSecSpace(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ElementCroSecSpace obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer runs Dispose(false), so an owned native object is freed even when Dispose is
  /// never called.
  /// </summary>
  ~ElementCroSecSpace() {
    Dispose(false);
  }

  /// <summary>
  /// After explicit disposal the finalizer is suppressed, since no native object is left to free.
  /// </summary>
  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Same guard as the other proxies: lock, clear the flag before deleting, then zero the handle so
  /// repeated calls do nothing.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_ElementCroSecSpace(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Creates a new native container and takes ownership of it, so disposing this proxy deletes it.
  /// </summary>
  public ElementCroSecSpace() : this(quadariaPINVOKE.new_ElementCroSecSpace(), true) {
  }

  /// <summary>
  /// Passes the cross-section by handle together with crosec_uid; a null crosec reaches native code
  /// as a null pointer.
  /// </summary>
  public void add(ElementCroSec crosec, int crosec_uid) {
    quadariaPINVOKE.ElementCroSecSpace_add(swigCPtr, ElementCroSec.getCPtr(crosec), crosec_uid);
  }

  /// <summary>
  /// The vector is wrapped without ownership, so disposing it leaves the container's native
  /// contents in place.
  /// </summary>
  public VectCroSec croSecs() {
    return new VectCroSec(quadariaPINVOKE.ElementCroSecSpace_croSecs(swigCPtr), false);
  }

  /// <summary>
  /// Returns null for a zero native pointer, otherwise a borrowed iterator proxy; the overload
  /// below passes a replacement iterator by handle.
  /// </summary>
  public SWIGTYPE_p_CroSecDesign__CroSecSpaceIteratorT_ElementCroSec_p_t croSecIter() {
    IntPtr cPtr = quadariaPINVOKE.ElementCroSecSpace_croSecIter__SWIG_0(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_CroSecDesign__CroSecSpaceIteratorT_ElementCroSec_p_t(cPtr, false);
  }

  public void croSecIter(SWIGTYPE_p_CroSecDesign__CroSecSpaceIteratorT_ElementCroSec_p_t crosec_iter) {
    quadariaPINVOKE.ElementCroSecSpace_croSecIter__SWIG_1(swigCPtr, SWIGTYPE_p_CroSecDesign__CroSecSpaceIteratorT_ElementCroSec_p_t.getCPtr(crosec_iter));
  }

  /// <summary>
  /// This call and setBisectionSearchIterator pass only this handle; which iterator is installed is
  /// decided natively.
  /// </summary>
  public void setLinearSearchIterator() {
    quadariaPINVOKE.ElementCroSecSpace_setLinearSearchIterator(swigCPtr);
  }

  public void setBisectionSearchIterator() {
    quadariaPINVOKE.ElementCroSecSpace_setBisectionSearchIterator(swigCPtr);
  }

  /// <summary>
  /// The map is passed by handle, so native code works on the caller's map object; recorded native
  /// errors are rethrown.
  /// </summary>
  public void mapCroSecToUID(SWIGTYPE_p_std__mapT_ElementCroSec_const_p_long_std__lessT_ElementCroSec_const_p_t_t crosec_to_uid) {
    quadariaPINVOKE.ElementCroSecSpace_mapCroSecToUID(swigCPtr, SWIGTYPE_p_std__mapT_ElementCroSec_const_p_long_std__lessT_ElementCroSec_const_p_t_t.getCPtr(crosec_to_uid));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }
}

}
namespace feb {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Proxy for a native designer; it owns its native object only when created through the public
/// constructor, and all views it returns are borrowed.
/// </summary>
public class ElementDesigner : IDisposable {
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2006:UseSafeHandleToEncapsulateNativeResources")]
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal ElementDesigner(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ElementDesigner obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ElementDesigner() {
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
          quadariaPINVOKE.delete_ElementDesigner(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Both arguments are passed by handle to the native constructor and the new object is owned; a
  /// pending native error is thrown from the constructor body, after the native object has been
  /// created and wrapped.
  /// </summary>
  public ElementDesigner(CroSecState crosec_state, ElementCroSecSpace crosec_space) : this(quadariaPINVOKE.new_ElementDesigner(CroSecState.getCPtr(crosec_state), ElementCroSecSpace.getCPtr(crosec_space)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// n_changes and n_insufficient are native int pointers passed by handle, so the native optimizer
  /// works on those ints rather than on C# values.
  /// </summary>
  public virtual void optimize(ActionVisitor action, BucklingLength bkl_len, SWIGTYPE_p_int n_changes, SWIGTYPE_p_int n_insufficient) {
    quadariaPINVOKE.ElementDesigner_optimize(swigCPtr, ActionVisitor.getCPtr(action), BucklingLength.getCPtr(bkl_len), SWIGTYPE_p_int.getCPtr(n_changes), SWIGTYPE_p_int.getCPtr(n_insufficient));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool hasChanged() {
    return quadariaPINVOKE.ElementDesigner_hasChanged(swigCPtr);
  }

  /// <summary>
  /// crosecState, crosecSpace and elems return proxies without ownership; disposing them never
  /// deletes what the designer refers to.
  /// </summary>
  public CroSecState crosecState() {
    return new CroSecState(quadariaPINVOKE.ElementDesigner_crosecState(swigCPtr), false);
  }

  public ElementCroSecSpace crosecSpace() {
    return new ElementCroSecSpace(quadariaPINVOKE.ElementDesigner_crosecSpace(swigCPtr), false);
  }

  public VectElem elems() {
    return new VectElem(quadariaPINVOKE.ElementDesigner_elems(swigCPtr), false);
  }

  /// <summary>
  /// Getter and setter share one name: the getter's result is borrowed, while the setter passes a
  /// handle and rethrows native errors.
  /// </summary>
  public ElementCroSec crosec() {
    return new ElementCroSec(quadariaPINVOKE.ElementDesigner_crosec__SWIG_0(swigCPtr), false);
  }

  public void crosec(ElementCroSec crosec) {
    quadariaPINVOKE.ElementDesigner_crosec__SWIG_1(swigCPtr, ElementCroSec.getCPtr(crosec));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }
}

}
namespace feb {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Same shape as ElementDesigner, bound to its own native entry points, with getElementCroSec and
/// setElementCroSec in place of the crosec overloads.
/// </summary>
public class ElementDesignerImp : IDisposable {
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2006:UseSafeHandleToEncapsulateNativeResources")]
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal ElementDesignerImp(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ElementDesignerImp obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ElementDesignerImp() {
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
          quadariaPINVOKE.delete_ElementDesignerImp(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public ElementDesignerImp(CroSecState crosec_state, ElementCroSecSpace crosec_space) : this(quadariaPINVOKE.new_ElementDesignerImp(CroSecState.getCPtr(crosec_state), ElementCroSecSpace.getCPtr(crosec_space)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void optimize(ActionVisitor action, BucklingLength bkl_len, SWIGTYPE_p_int n_changes, SWIGTYPE_p_int n_insufficient) {
    quadariaPINVOKE.ElementDesignerImp_optimize(swigCPtr, ActionVisitor.getCPtr(action), BucklingLength.getCPtr(bkl_len), SWIGTYPE_p_int.getCPtr(n_changes), SWIGTYPE_p_int.getCPtr(n_insufficient));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool hasChanged() {
    return quadariaPINVOKE.ElementDesignerImp_hasChanged(swigCPtr);
  }

  public CroSecState crosecState() {
    return new CroSecState(quadariaPINVOKE.ElementDesignerImp_crosecState(swigCPtr), false);
  }

  public ElementCroSecSpace crosecSpace() {
    return new ElementCroSecSpace(quadariaPINVOKE.ElementDesignerImp_crosecSpace(swigCPtr), false);
  }

  public VectElem elems() {
    return new VectElem(quadariaPINVOKE.ElementDesignerImp_elems(swigCPtr), false);
  }

  /// <summary>
  /// The returned cross-section is borrowed; the setter below passes a handle and rethrows native
  /// errors.
  /// </summary>
  public ElementCroSec getElementCroSec() {
    return new ElementCroSec(quadariaPINVOKE.ElementDesignerImp_getElementCroSec(swigCPtr), false);
  }

  public void setElementCroSec(ElementCroSec crosec) {
    quadariaPINVOKE.ElementDesignerImp_setElementCroSec(swigCPtr, ElementCroSec.getCPtr(crosec));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }
}

}
namespace feb {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Proxy for a native strategy with a single query; it has no public constructor, so instances come
/// only from native pointers given to the internal one.
/// </summary>
public class ElementDirectionStrategy : IDisposable {
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2006:UseSafeHandleToEncapsulateNativeResources")]
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal ElementDirectionStrategy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ElementDirectionStrategy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ElementDirectionStrategy() {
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
          quadariaPINVOKE.delete_ElementDirectionStrategy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// The Vec3d for index i is wrapped without ownership, so disposing it never deletes the native
  /// vector.
  /// </summary>
  public virtual Vec3d elementDir(int i) {
    return new Vec3d(quadariaPINVOKE.ElementDirectionStrategy_elementDir(swigCPtr, i), false);
  }
}

}
namespace feb {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Proxy for native element state in the DeepCloneable hierarchy; like ElementCroSec it keeps a
/// derived pointer beside the base's upcast pointer.
/// </summary>
public class ElementState : DeepCloneable {
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2006:UseSafeHandleToEncapsulateNativeResources")]
  private HandleRef swigCPtr;

  /// <summary>
  /// Upcast before the base constructor for the same reason as in ElementCroSec; the base keeps the
  /// ownership flag.
  /// </summary>
  internal ElementState(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.ElementState_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ElementState obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_ElementState(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public void copy(ElementState orig, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    quadariaPINVOKE.ElementState_copy__SWIG_0(swigCPtr, ElementState.getCPtr(orig), SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public void copy(ElementState orig) {
    quadariaPINVOKE.ElementState_copy__SWIG_1(swigCPtr, ElementState.getCPtr(orig));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public override DeepCloneable clone(SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    IntPtr cPtr = quadariaPINVOKE.ElementState_clone__SWIG_0(swigCPtr, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    return (cPtr == IntPtr.Zero) ? null : new ElementState(cPtr, false);
  }

  public override DeepCloneable clone() {
    IntPtr cPtr = quadariaPINVOKE.ElementState_clone__SWIG_1(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new ElementState(cPtr, false);
  }

  /// <summary>
  /// nNodes and nNodalDofs read their counts from native code on every call.
  /// </summary>
  public virtual int nNodes() {
    return quadariaPINVOKE.ElementState_nNodes(swigCPtr);
  }

  public virtual int nNodalDofs() {
    return quadariaPINVOKE.ElementState_nNodalDofs(swigCPtr);
  }

  /// <summary>
  /// The indexed overload returns a borrowed vector, while the parameterless overload returns an
  /// owned one that must be disposed separately.
  /// </summary>
  public SWIGTYPE_p_VecReal6 dispLocIte(int ind) {
    return new SWIGTYPE_p_VecReal6(quadariaPINVOKE.ElementState_dispLocIte__SWIG_0(swigCPtr, ind), false);
  }

  public SWIGTYPE_p_VecReal6 dispLocIte() {
    return new SWIGTYPE_p_VecReal6(quadariaPINVOKE.ElementState_dispLocIte__SWIG_1(swigCPtr), true);
  }

  /// <summary>
  /// residualLocalForce, internalLocalForce and globalForce wrap their result with ownership, so
  /// each call makes a new proxy that deletes its native vector when disposed.
  /// </summary>
  public SWIGTYPE_p_VecReal6 residualLocalForce(int ind) {
    return new SWIGTYPE_p_VecReal6(quadariaPINVOKE.ElementState_residualLocalForce(swigCPtr, ind), true);
  }

  public SWIGTYPE_p_VecReal6 internalLocalForce(int ind) {
    return new SWIGTYPE_p_VecReal6(quadariaPINVOKE.ElementState_internalLocalForce(swigCPtr, ind), true);
  }

  public virtual SWIGTYPE_p_VecReal6 globalForce(int ind) {
    return new SWIGTYPE_p_VecReal6(quadariaPINVOKE.ElementState_globalForce(swigCPtr, ind), true);
  }

  /// <summary>
  /// Passes the vector by handle for index ind; recorded native errors are rethrown here.
  /// </summary>
  public virtual void setDispLocIte(int ind, SWIGTYPE_p_VecReal6 disp_loc_ite) {
    quadariaPINVOKE.ElementState_setDispLocIte(swigCPtr, ind, SWIGTYPE_p_VecReal6.getCPtr(disp_loc_ite));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void clearDispLocIte() {
    quadariaPINVOKE.ElementState_clearDispLocIte(swigCPtr);
  }

  /// <summary>
  /// ecc_local and ecc_global each return an owned Vec3d; is_eccentric is decided natively.
  /// </summary>
  public Vec3d ecc_local() {
    return new Vec3d(quadariaPINVOKE.ElementState_ecc_local(swigCPtr), true);
  }

  public Vec3d ecc_global() {
    return new Vec3d(quadariaPINVOKE.ElementState_ecc_global(swigCPtr), true);
  }

  public bool is_eccentric() {
    return quadariaPINVOKE.ElementState_is_eccentric(swigCPtr);
  }

  public virtual void init() {
    quadariaPINVOKE.ElementState_init(swigCPtr);
  }

  /// <summary>
  /// fac is passed unchanged; add takes the other state by handle and rethrows recorded native
  /// errors.
  /// </summary>
  public virtual void scale(double fac) {
    quadariaPINVOKE.ElementState_scale(swigCPtr, fac);
  }

  public void add(ElementState other) {
    quadariaPINVOKE.ElementState_add(swigCPtr, ElementState.getCPtr(other));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual double axialNormalForce() {
    return quadariaPINVOKE.ElementState_axialNormalForce(swigCPtr);
  }

  /// <summary>
  /// coosys returns an owned CooSys, while rotation returns a Quaternion without ownership.
  /// </summary>
  public CooSys coosys() {
    return new CooSys(quadariaPINVOKE.ElementState_coosys(swigCPtr), true);
  }

  public Quaternion rotation() {
    return new Quaternion(quadariaPINVOKE.ElementState_rotation(swigCPtr), false);
  }

  /// <summary>
  /// boundaryStates and constBoundaryStates both return borrowed vectors through separate native
  /// entry points.
  /// </summary>
  public SWIGTYPE_p_VecBoundaryState boundaryStates() {
    return new SWIGTYPE_p_VecBoundaryState(quadariaPINVOKE.ElementState_boundaryStates(swigCPtr), false);
  }

  public SWIGTYPE_p_VecBoundaryState constBoundaryStates() {
    return new SWIGTYPE_p_VecBoundaryState(quadariaPINVOKE.ElementState_constBoundaryStates(swigCPtr), false);
  }

  /// <summary>
  /// Returns null when native code gives a zero pointer for ind, otherwise a borrowed
  /// BoundaryState; constBoundaryState follows the same rule.
  /// </summary>
  public SWIGTYPE_p_BoundaryState boundaryState(int ind) {
    IntPtr cPtr = quadariaPINVOKE.ElementState_boundaryState(swigCPtr, ind);
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_BoundaryState(cPtr, false);
  }

  public SWIGTYPE_p_BoundaryState constBoundaryState(int ind) {
    IntPtr cPtr = quadariaPINVOKE.ElementState_constBoundaryState(swigCPtr, ind);
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_BoundaryState(cPtr, false);
  }

  /// <summary>
  /// Ownership differs among these vectors: dispNat and fintNat are owned results, while
  /// dispNatIte, dispRigIte, fintNatIte and fintNatInc are borrowed.
  /// </summary>
  public SWIGTYPE_p_VecReal12 dispNat() {
    return new SWIGTYPE_p_VecReal12(quadariaPINVOKE.ElementState_dispNat(swigCPtr), true);
  }

  public SWIGTYPE_p_VecReal12 dispNatIte() {
    return new SWIGTYPE_p_VecReal12(quadariaPINVOKE.ElementState_dispNatIte(swigCPtr), false);
  }

  public SWIGTYPE_p_VecReal6 dispRigIte() {
    return new SWIGTYPE_p_VecReal6(quadariaPINVOKE.ElementState_dispRigIte(swigCPtr), false);
  }

  public SWIGTYPE_p_VecReal12 fintNat() {
    return new SWIGTYPE_p_VecReal12(quadariaPINVOKE.ElementState_fintNat(swigCPtr), true);
  }

  public SWIGTYPE_p_VecReal12 fintNatIte() {
    return new SWIGTYPE_p_VecReal12(quadariaPINVOKE.ElementState_fintNatIte(swigCPtr), false);
  }

  public SWIGTYPE_p_VecReal12 fintNatInc() {
    return new SWIGTYPE_p_VecReal12(quadariaPINVOKE.ElementState_fintNatInc(swigCPtr), false);
  }

  /// <summary>
  /// nII returns an owned three-component vector; nII_abs returns a double directly.
  /// </summary>
  public SWIGTYPE_p_VecReal3 nII() {
    return new SWIGTYPE_p_VecReal3(quadariaPINVOKE.ElementState_nII(swigCPtr), true);
  }

  public double nII_abs() {
    return quadariaPINVOKE.ElementState_nII_abs(swigCPtr);
  }

  /// <summary>
  /// The other state is passed by handle, so a null argument reaches native code as a null pointer;
  /// recorded errors are rethrown.
  /// </summary>
  public void copyNII(ElementState other) {
    quadariaPINVOKE.ElementState_copyNII(swigCPtr, ElementState.getCPtr(other));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public void zeroNII() {
    quadariaPINVOKE.ElementState_zeroNII(swigCPtr);
  }

  public bool hasIncrement() {
    return quadariaPINVOKE.ElementState_hasIncrement(swigCPtr);
  }

  /// <summary>
  /// The joint state is passed by handle; jointState returns null for a zero pointer and otherwise
  /// a borrowed proxy.
  /// </summary>
  public void setJointState(SWIGTYPE_p_JointState joint_state) {
    quadariaPINVOKE.ElementState_setJointState(swigCPtr, SWIGTYPE_p_JointState.getCPtr(joint_state));
  }

  public SWIGTYPE_p_JointState jointState() {
    IntPtr cPtr = quadariaPINVOKE.ElementState_jointState(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_JointState(cPtr, false);
  }
}

}
namespace feb {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Proxy for a native adapter over element quantities; like ElementDirectionStrategy it has no
/// public constructor.
/// </summary>
public class ElementStateAdapter : IDisposable {
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2006:UseSafeHandleToEncapsulateNativeResources")]
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal ElementStateAdapter(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ElementStateAdapter obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ElementStateAdapter() {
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
          quadariaPINVOKE.delete_ElementStateAdapter(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// forceLoc and dispLoc return owned vectors for node index ind.
  /// </summary>
  public virtual SWIGTYPE_p_VecReal6 forceLoc(int ind) {
    return new SWIGTYPE_p_VecReal6(quadariaPINVOKE.ElementStateAdapter_forceLoc(swigCPtr, ind), true);
  }

  public virtual SWIGTYPE_p_VecReal6 dispLoc(int ind) {
    return new SWIGTYPE_p_VecReal6(quadariaPINVOKE.ElementStateAdapter_dispLoc(swigCPtr, ind), true);
  }

  /// <summary>
  /// dispNat and fintNat here return borrowed vectors, unlike the owned results of the same names
  /// on ElementState.
  /// </summary>
  public virtual SWIGTYPE_p_VecReal12 dispNat() {
    return new SWIGTYPE_p_VecReal12(quadariaPINVOKE.ElementStateAdapter_dispNat(swigCPtr), false);
  }

  public virtual double shallowArchStrain() {
    return quadariaPINVOKE.ElementStateAdapter_shallowArchStrain(swigCPtr);
  }

  /// <summary>
  /// coosys returns an owned CooSys; isIncremental and shallowArchStrain are read natively on each
  /// call.
  /// </summary>
  public virtual CooSys coosys() {
    return new CooSys(quadariaPINVOKE.ElementStateAdapter_coosys(swigCPtr), true);
  }

  public virtual bool isIncremental() {
    return quadariaPINVOKE.ElementStateAdapter_isIncremental(swigCPtr);
  }

  public virtual SWIGTYPE_p_VecReal12 fintNat() {
    return new SWIGTYPE_p_VecReal12(quadariaPINVOKE.ElementStateAdapter_fintNat(swigCPtr), false);
  }
}

}
