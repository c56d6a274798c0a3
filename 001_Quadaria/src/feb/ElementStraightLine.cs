/*
 * Proxy for a native straight-line element derived from Element. It adds only its own handle and
 * lifetime handling, and can be created only inside the assembly from an existing pointer.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's straight line elements.
public class ElementStraightLine : Element {
  private HandleRef swigCPtr;

  internal ElementStraightLine(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.ElementStraightLine_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ElementStraightLine obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // This runs before base.Dispose, so the delete uses this level's pointer and the base
        // skips deleting.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_ElementStraightLine(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

}

}
