/*
 * Wraps a native imposed displacement with vector d, an orientation and position pos. It derives
 * from LoadOnLine and is itself the base of DispRotationalPoint.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of an imposed relative displacement (gap) inside an element at pos.
public class DispTranslationalPoint : LoadOnLine {
  private HandleRef swigCPtr;

  internal DispTranslationalPoint(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.DispTranslationalPoint_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(DispTranslationalPoint obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      // When reached from DispRotationalPoint.Dispose the flag is already false, so this level
      // only zeroes its handle before calling on.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_DispTranslationalPoint(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// A kernel-reported error is rethrown here, after the proxy has already been built as owner of
  /// the returned pointer.
  /// </summary>
  public DispTranslationalPoint(Vec3d d, Load.loadOrientation orient, double pos) : this(quadariaPINVOKE.new_DispTranslationalPoint(Vec3d.getCPtr(d), (int)orient, pos), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
