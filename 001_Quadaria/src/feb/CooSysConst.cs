/*
 * Gives access to the kernel's single block of coordinate-system constants. getInstance wraps it
 * in a proxy that never owns it, and limit_parallel reads or writes the value through the handle.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Proxy of the kernel's shared coordinate-system constants (one instance).
/// </summary>
public class CooSysConst : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal CooSysConst(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CooSysConst obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Only forgets the handle: no native delete is called and there is no finalizer, because no
  /// constructor path here gives this proxy ownership.
  /// </summary>
  public virtual void Dispose() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
    GC.SuppressFinalize(this);
  }

  public static CooSysConst getInstance() {
    // Each call creates a new proxy over the pointer the kernel returns.
    return new CooSysConst(quadariaPINVOKE.CooSysConst_getInstance(), false);
  }

  public double limit_parallel {
    set { quadariaPINVOKE.CooSysConst_limit_parallel_set(swigCPtr, value); }
    get { return quadariaPINVOKE.CooSysConst_limit_parallel_get(swigCPtr); }
  }
}

}
