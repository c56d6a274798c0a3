/*
 * Creates an owned native family of shell cross sections through a parameterless constructor. It
 * keeps its own pointer beside the upcast one held by CSFamily. Its Dispose deletes through its
 * own delete and clears the shared flag before the base runs.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's family of shell cross sections to choose from.
public class TriShell3D_CSFamily : CSFamily {
  private HandleRef swigCPtr;

  internal TriShell3D_CSFamily(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.TriShell3D_CSFamily_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(TriShell3D_CSFamily obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    // The inherited flag is false once this block runs, so base.Dispose sees no ownership.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_TriShell3D_CSFamily(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public TriShell3D_CSFamily() : this(quadariaPINVOKE.new_TriShell3D_CSFamily(), true) {
  }
}

}
