/*
 * Computes utilization of straight-line elements from an analysed Response. The constructor hands
 * the response and settings to the kernel. utilization then queries by element id, buckling flag
 * and load case. Both calls rethrow a kernel-recorded error as a managed exception.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Proxy: elastic EC3 utilization of straight-line elements of an analysed model (zg, eps: 0 = from the section / from fy; n_samples: sample points per element).
/// </summary>
public class ElemSLDimElastic : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Protected rather than public, so only this class and its subclasses such as ElemSLDimPlastic
  /// can change ownership.
  /// </summary>
  protected bool swigCMemOwn;

  internal ElemSLDimElastic(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ElemSLDimElastic obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ElemSLDimElastic() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_ElemSLDimElastic(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// n_samples is declared double, so a whole sample count is passed as a floating value.
  /// </summary>
  public ElemSLDimElastic(Response response, double zg, double eps, double n_samples) : this(quadariaPINVOKE.new_ElemSLDimElastic(Response.getCPtr(response), zg, eps, n_samples), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public double utilization(int fe_id, bool canBuckle, int lc) {
    // fe_id and lc are not range-checked here, and whatever error the kernel records is thrown
    // below.
    double ret = quadariaPINVOKE.ElemSLDimElastic_utilization(swigCPtr, fe_id, canBuckle, lc);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
