/*
 * Wraps a native imposed rotation with value d, an orientation and position pos. It sits below
 * DispTranslationalPoint and LoadOnLine, so each of the three levels keeps its own pointer and
 * disposal passes down through all of them.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of an imposed relative rotation inside an element at pos.
public class DispRotationalPoint : DispTranslationalPoint {
  private HandleRef swigCPtr;

  internal DispRotationalPoint(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.DispRotationalPoint_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(DispRotationalPoint obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      // Only the most derived level that still owns the object deletes it. The cleared flag makes
      // the two base levels only zero their handles.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_DispRotationalPoint(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// The orientation enum is passed as its int value, so both sides must use the same numbering.
  /// </summary>
  public DispRotationalPoint(Vec3d d, Load.loadOrientation orient, double pos) : this(quadariaPINVOKE.new_DispRotationalPoint(Vec3d.getCPtr(d), (int)orient, pos), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
