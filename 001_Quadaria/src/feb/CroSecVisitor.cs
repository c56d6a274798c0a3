/*
 * Base for visiting the four cross-section kinds, with one virtual visit per kind. Each visit
 * forwards to the native visitor and rethrows any exception the call leaves pending. The compiler
 * chooses the overload from the argument's declared type. The class itself has no public
 * constructor, and Dispose deletes the native visitor only when this wrapper owns it.
 */
namespace feb
{

using System;
using System.Runtime.InteropServices;

public class CroSecVisitor : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal CroSecVisitor(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CroSecVisitor obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~CroSecVisitor() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The flag is cleared before the delete and the handle is zeroed after, so repeated Dispose
  /// calls or a later finalizer run do nothing.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_CroSecVisitor(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// The method is virtual so managed subclasses can replace it. A null argument is passed to the
  /// native side as a zero pointer.
  /// </summary>
  public virtual void visit(Truss3DCroSec arg0) {
    quadariaPINVOKE.CroSecVisitor_visit__SWIG_0(swigCPtr, Truss3DCroSec.getCPtr(arg0));
    // The check runs right after the native call, so a native error becomes a managed exception
    // before control returns.
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void visit(Beam3DCroSecYZSymm arg0) {
    quadariaPINVOKE.CroSecVisitor_visit__SWIG_1(swigCPtr, Beam3DCroSecYZSymm.getCPtr(arg0));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void visit(Spring3DCroSec arg0) {
    quadariaPINVOKE.CroSecVisitor_visit__SWIG_2(swigCPtr, Spring3DCroSec.getCPtr(arg0));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void visit(Surface3DCroSec arg0) {
    quadariaPINVOKE.CroSecVisitor_visit__SWIG_3(swigCPtr, Surface3DCroSec.getCPtr(arg0));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
