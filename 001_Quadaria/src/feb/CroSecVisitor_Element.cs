/*
 * Like the plain cross-section visitor, but each visit also carries the Element the cross-section
 * belongs to. There is one virtual visit per cross-section kind, and each one forwards both
 * pointers to the native visitor and rethrows any exception left pending. The compiler chooses the
 * overload from the declared type of the first argument. Ownership follows the flag set at
 * construction: Dispose deletes the native visitor only when the wrapper owns it.
 */
namespace feb
{

using System;
using System.Runtime.InteropServices;

public class CroSecVisitor_Element : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal CroSecVisitor_Element(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CroSecVisitor_Element obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~CroSecVisitor_Element() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Zeroing the handle after the first pass turns later Dispose calls, or the finalizer, into
  /// no-ops.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_CroSecVisitor_Element(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Both arguments pass through getCPtr, so a null cross-section or element reaches the native
  /// side as a zero pointer.
  /// </summary>
  public virtual void visit(Truss3DCroSec arg0, Element arg1) {
    quadariaPINVOKE.CroSecVisitor_Element_visit__SWIG_0(swigCPtr, Truss3DCroSec.getCPtr(arg0), Element.getCPtr(arg1));
    // Each overload checks for a pending exception right after its native call, before returning.
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void visit(Beam3DCroSecYZSymm arg0, Element arg1) {
    quadariaPINVOKE.CroSecVisitor_Element_visit__SWIG_1(swigCPtr, Beam3DCroSecYZSymm.getCPtr(arg0), Element.getCPtr(arg1));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void visit(Spring3DCroSec arg0, Element arg1) {
    quadariaPINVOKE.CroSecVisitor_Element_visit__SWIG_2(swigCPtr, Spring3DCroSec.getCPtr(arg0), Element.getCPtr(arg1));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void visit(Surface3DCroSec arg0, Element arg1) {
    quadariaPINVOKE.CroSecVisitor_Element_visit__SWIG_3(swigCPtr, Surface3DCroSec.getCPtr(arg0), Element.getCPtr(arg1));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
