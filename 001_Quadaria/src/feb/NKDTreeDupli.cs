/*
 * Extends NKDTree with connection counting. The base keeps the upcast pointer and this class keeps
 * its own, which both the minimum-connection snaps and deletion use.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Proxy of the kernel's KD-tree that keeps coincident fixed points apart and snaps to the least connected one.
/// </summary>
public class NKDTreeDupli : NKDTree {
  private HandleRef swigCPtr;

  internal NKDTreeDupli(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.NKDTreeDupli_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(NKDTreeDupli obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Clearing swigCMemOwn before base.Dispose means NKDTree.Dispose only zeroes its handle instead
  /// of deleting again.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_NKDTreeDupli(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Only a sized constructor exists; there is no parameterless one as in NKDTree.
  /// </summary>
  public NKDTreeDupli(int n) : this(quadariaPINVOKE.new_NKDTreeDupli(n), true) {
  }

  public void initConnectionCount() {
    quadariaPINVOKE.NKDTreeDupli_initConnectionCount(swigCPtr);
  }

  /// <summary>
  /// Calls the same native function as the four-argument overload, with double.MaxValue, the
  /// largest double, as limit_dist.
  /// </summary>
  public int snapIndex_minConnect(double x, double y, double z) {
    return quadariaPINVOKE.NKDTreeDupli_snapIndex_minConnect(swigCPtr, x, y, z, double.MaxValue);
  }

  public int snapIndex_minConnect(double x, double y, double z, double limit_dist) {
    return quadariaPINVOKE.NKDTreeDupli_snapIndex_minConnect(swigCPtr, x, y, z, limit_dist);
  }
}

}
