/*
 * Wraps a native point tree. Points are added with insert, then order and the snap and nearest
 * queries work on the stored set. Index vectors come back as owned VectIndexes proxies, while
 * point returns a non-owning Vec3d.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Proxy of the kernel's KD-tree of points: order() merges points closer than the limit distance.
/// </summary>
public class NKDTree : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal NKDTree(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(NKDTree obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~NKDTree() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Subclasses delete their own pointer first and clear swigCMemOwn, so this method then skips the
  /// delete and only zeroes its handle.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_NKDTree(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Passes 0 to the same native constructor that NKDTree(int n) uses.
  /// </summary>
  public NKDTree() : this(quadariaPINVOKE.new_NKDTree(0), true) {
  }

  public NKDTree(int n) : this(quadariaPINVOKE.new_NKDTree(n), true) {
  }

  public void insert(double x, double y, double z) {
    quadariaPINVOKE.NKDTree_insert(swigCPtr, x, y, z);
  }

  /// <summary>
  /// Passes -1 for both the limit distance and the fixed count; order(limit_dist) passes 0 fixed
  /// points instead.
  /// </summary>
  public VectIndexes order() {
    return new VectIndexes(quadariaPINVOKE.NKDTree_order(swigCPtr, -1, -1), true);
  }

  public VectIndexes order(double limit_dist) {
    return new VectIndexes(quadariaPINVOKE.NKDTree_order(swigCPtr, limit_dist, 0), true);
  }

  /// <summary>
  /// n_fixed is passed unchanged to the native ordering.
  /// </summary>
  public VectIndexes order(double limit_dist, int n_fixed) {
    return new VectIndexes(quadariaPINVOKE.NKDTree_order(swigCPtr, limit_dist, n_fixed), true);
  }

  public int numberOfPoints() {
    return quadariaPINVOKE.NKDTree_numberOfPoints(swigCPtr);
  }

  public double limitDist() {
    return quadariaPINVOKE.NKDTree_limitDist(swigCPtr);
  }

  /// <summary>
  /// The returned Vec3d does not own its native object, so disposing it does not delete the point.
  /// </summary>
  public Vec3d point(int i) {
    return new Vec3d(quadariaPINVOKE.NKDTree_point(swigCPtr, i), false);
  }

  public int isNear(double x, double y, double z, double limit_dist) {
    return quadariaPINVOKE.NKDTree_isNear(swigCPtr, x, y, z, limit_dist);
  }

  public int snapIndex(int i) {
    return quadariaPINVOKE.NKDTree_snapIndex(swigCPtr, i);
  }

  public int snapIndex_isNear(double x, double y, double z, double limit_dist) {
    return quadariaPINVOKE.NKDTree_snapIndex_isNear(swigCPtr, x, y, z, limit_dist);
  }

  public int snapIndex_nearest(double x, double y, double z) {
    return quadariaPINVOKE.NKDTree_snapIndex_nearest(swigCPtr, x, y, z);
  }

  public VectIndexes nearest(double x, double y, double z, double limit_dist) {
    return new VectIndexes(quadariaPINVOKE.NKDTree_nearest(swigCPtr, x, y, z, limit_dist), true);
  }

  /// <summary>
  /// n is passed unchanged, and the result is a new owned index vector.
  /// </summary>
  public VectIndexes nNearest(double x, double y, double z, int n) {
    return new VectIndexes(quadariaPINVOKE.NKDTree_nNearest(swigCPtr, x, y, z, n), true);
  }
}

}
