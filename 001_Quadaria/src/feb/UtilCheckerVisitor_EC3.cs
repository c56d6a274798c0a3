/*
 * Builds a native EC3 visitor that the wrapper owns and keeps both its own pointer and the upcast
 * base pointer. The two details objects it exposes are non-owning views.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's visitor that reads the EC3 utilization and calculation details of a checker.
public class UtilCheckerVisitor_EC3 : UtilCheckerVisitor {
  private HandleRef swigCPtr;

  internal UtilCheckerVisitor_EC3(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.UtilCheckerVisitor_EC3_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(UtilCheckerVisitor_EC3 obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The derived delete runs first and clears swigCMemOwn, so base.Dispose only zeroes its handle
  /// and the native object is deleted once.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_UtilCheckerVisitor_EC3(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public UtilCheckerVisitor_EC3() : this(quadariaPINVOKE.new_UtilCheckerVisitor_EC3(), true) {
  }

  /// <summary>
  /// Each read builds a new wrapper with cMemoryOwn false, which never frees the data, so keep the
  /// visitor alive while using it.
  /// </summary>
  public UtilDetailsEC3 util {
    get {
      IntPtr cPtr = quadariaPINVOKE.UtilCheckerVisitor_EC3_util_get(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new UtilDetailsEC3(cPtr, false);
    }
  }

  public CalcDetailsEC3 calc {
    get {
      IntPtr cPtr = quadariaPINVOKE.UtilCheckerVisitor_EC3_calc_get(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new CalcDetailsEC3(cPtr, false);
    }
  }
}

}
