/*
 * Creates a native spring section from six stiffness values that go straight to the native
 * constructor, and owns the result. It keeps its own pointer beside the upcast one held by the
 * section base. Its Dispose deletes through the spring section's delete before the base Dispose
 * runs.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's spring section (translational and rotational stiffnesses).
public class Spring3DCroSec : ElementCroSec {
  private HandleRef swigCPtr;

  internal Spring3DCroSec(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.Spring3DCroSec_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Spring3DCroSec obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    // The inherited flag is cleared here, so it is already false when base.Dispose runs.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Spring3DCroSec(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public Spring3DCroSec(double ct_x, double ct_y, double ct_z, double cr_x, double cr_y, double cr_z) : this(quadariaPINVOKE.new_Spring3DCroSec(ct_x, ct_y, ct_z, cr_x, cr_y, cr_z), true) {
  }

}

}
