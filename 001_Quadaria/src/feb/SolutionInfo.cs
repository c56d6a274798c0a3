/*
 * Gives read-only access to a native record of one load increment: load factor, step index,
 * iteration count, and relative displacement, force and overall errors. Each property calls a
 * native getter on every read, so no value is cached on the managed side. Dispose deletes the
 * record only when this wrapper owns it.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's record of a load increment.
public class SolutionInfo : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Decides whether Dispose deletes the native record. Wrappers over records held elsewhere pass
  /// false.
  /// </summary>
  public bool swigCMemOwn;

  /// <summary>
  /// Only code in this assembly can create one, from an existing native pointer plus its ownership.
  /// </summary>
  internal SolutionInfo(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SolutionInfo obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SolutionInfo() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // Clearing the flag before the delete and zeroing the handle afterwards make repeated calls
    // harmless.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_SolutionInfo(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public double load_fac {
    get { return quadariaPINVOKE.SolutionInfo_load_fac_get(swigCPtr); }
  }

  public int load_step_ind {
    get { return quadariaPINVOKE.SolutionInfo_load_step_ind_get(swigCPtr); }
  }

  public int n_iter {
    get { return quadariaPINVOKE.SolutionInfo_n_iter_get(swigCPtr); }
  }

  public double disp_err_rel {
    get { return quadariaPINVOKE.SolutionInfo_disp_err_rel_get(swigCPtr); }
  }

  public double force_err_rel {
    get { return quadariaPINVOKE.SolutionInfo_force_err_rel_get(swigCPtr); }
  }

  public double overall_err {
    get { return quadariaPINVOKE.SolutionInfo_overall_err_get(swigCPtr); }
  }

}

}
