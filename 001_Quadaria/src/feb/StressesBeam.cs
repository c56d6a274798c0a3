/*
 * Reads the extreme stresses of a beam section from a native object. Each property calls a native
 * getter on every access. Only code in this assembly can create a wrapper, from an existing
 * pointer. The ownership flag decides whether Dispose or the finalizer deletes the native object.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's extreme stresses of a beam section (normal stress max/min, shear stress max).
public class StressesBeam : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal StressesBeam(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(StressesBeam obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~StressesBeam() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // Clearing the flag before the delete and the handle afterwards make later Dispose or
    // finalizer calls do nothing.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_StressesBeam(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public double sig_xx_max {
    get { return quadariaPINVOKE.StressesBeam_sig_xx_max_get(swigCPtr); }
  }

  public double sig_xx_min {
    get { return quadariaPINVOKE.StressesBeam_sig_xx_min_get(swigCPtr); }
  }

  public double tau_max {
    get { return quadariaPINVOKE.StressesBeam_tau_max_get(swigCPtr); }
  }
}

}
