/*
 * Builds a native layered shell section. The public constructor creates an empty native section
 * that this wrapper owns, and addLayer passes it one layer at a time. Disposal deletes through
 * this type's own delete before the section base runs.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's layered shell section.
public class Surface3DCroSec : ElementCroSec {
  private HandleRef swigCPtr;

  internal Surface3DCroSec(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.Surface3DCroSec_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Surface3DCroSec obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    // The shared flag is cleared before base.Dispose, so the base sees it as false.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Surface3DCroSec(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public Surface3DCroSec() : this(quadariaPINVOKE.new_Surface3DCroSec(), true) {
  }

  public void addLayer(Surface3DCroSecLayer layer) {
    // A null layer is passed as a zero handle.
    quadariaPINVOKE.Surface3DCroSec_addLayer(swigCPtr, Surface3DCroSecLayer.getCPtr(layer));
  }

}

}
