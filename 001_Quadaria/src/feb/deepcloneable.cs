/*
 * Wraps a native base type that offers shallow and deep cloning, each with or without a map passed
 * as a native pointer. Every clone result is null for a zero pointer and is otherwise wrapped
 * without ownership, so disposing a clone wrapper never frees the clone. The parameterless
 * constructor creates and owns a new native instance.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

public class DeepCloneable : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal DeepCloneable(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(DeepCloneable obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~DeepCloneable() {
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
          quadariaPINVOKE.delete_DeepCloneable(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// mapDict goes across as a raw native pointer. A null map wrapper becomes a null pointer.
  /// </summary>
  public virtual DeepCloneable clone(SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    IntPtr cPtr = quadariaPINVOKE.DeepCloneable_clone__SWIG_0(swigCPtr, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    // The result is always wrapped as the base DeepCloneable type, whatever native type the clone
    // has.
    DeepCloneable ret = (cPtr == IntPtr.Zero) ? null : new DeepCloneable(cPtr, false);
    return ret;
  }

  public virtual DeepCloneable clone() {
    IntPtr cPtr = quadariaPINVOKE.DeepCloneable_clone__SWIG_1(swigCPtr);
    DeepCloneable ret = (cPtr == IntPtr.Zero) ? null : new DeepCloneable(cPtr, false);
    return ret;
  }

  public virtual DeepCloneable deepclone() {
    IntPtr cPtr = quadariaPINVOKE.DeepCloneable_deepclone__SWIG_0(swigCPtr);
    DeepCloneable ret = (cPtr == IntPtr.Zero) ? null : new DeepCloneable(cPtr, false);
    return ret;
  }

  public virtual DeepCloneable deepclone(SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    IntPtr cPtr = quadariaPINVOKE.DeepCloneable_deepclone__SWIG_1(swigCPtr, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    DeepCloneable ret = (cPtr == IntPtr.Zero) ? null : new DeepCloneable(cPtr, false);
    // Among the four clone variants, only this one rethrows a pending native exception.
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The new native instance is owned here, so Dispose or the finalizer deletes it.
  /// </summary>
  public DeepCloneable() : this(quadariaPINVOKE.new_DeepCloneable(), true) {
  }

}

}
