/*
 * Wraps a native buckling length store built from a model and read per element index for y, z and
 * LT. zeroElementBucklingLength acts on one element's entry in the same native object that the
 * getters read.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's buckling lengths of the line elements of a model (m).
public class BucklingLength : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal BucklingLength(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(BucklingLength obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~BucklingLength() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Frees the native store only when it is owned and zeroes the handle, so a later finaliser run
  /// does nothing.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_BucklingLength(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public BucklingLength(Model model) : this(quadariaPINVOKE.new_BucklingLength(Model.getCPtr(model)), true) {
  }

  /// <summary>
  /// Each getter calls into native code on every read; none of them caches.
  /// </summary>
  public double bklLengthY(int elem_ind) {
    return quadariaPINVOKE.BucklingLength_bklLengthY(swigCPtr, elem_ind);
  }

  public double bklLengthZ(int elem_ind) {
    return quadariaPINVOKE.BucklingLength_bklLengthZ(swigCPtr, elem_ind);
  }

  public double bklLengthLT(int elem_ind) {
    return quadariaPINVOKE.BucklingLength_bklLengthLT(swigCPtr, elem_ind);
  }

  public void zeroElementBucklingLength(int elem_ind) {
    quadariaPINVOKE.BucklingLength_zeroElementBucklingLength(swigCPtr, elem_ind);
  }
}

}
