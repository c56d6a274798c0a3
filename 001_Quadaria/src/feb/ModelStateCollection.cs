/*
 * Wraps a native collection of model states and exposes one query, a squared nodal displacement
 * combined over load cases. Disposal follows the usual owned-pointer pattern.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the states of all load cases of a model.
public class ModelStateCollection : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal ModelStateCollection(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ModelStateCollection obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ModelStateCollection() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Deletes at most once: the ownership flag is cleared before the delete and the handle is zeroed
  /// afterwards.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_ModelStateCollection(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// lc_facs and projector go over as native pointers, and a null proxy becomes a zero pointer. A
  /// native error queued during the call is rethrown instead of returning ret.
  /// </summary>
  public double squaredNodalDisplacement(int node_ind, VectReal lc_facs, Vec3dProjector projector) {
    double ret = quadariaPINVOKE.ModelStateCollection_squaredNodalDisplacement(swigCPtr, node_ind, VectReal.getCPtr(lc_facs), Vec3dProjector.getCPtr(projector));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
