/*
 * Wraps a native point cloud and its nested Point type, so managed code can build points, read or
 * replace the native point vector, and query points by index and coordinate. The kdtree_ methods
 * forward point counts, single-coordinate reads and distance queries to native code through the
 * stored handle. Both classes free native memory through Dispose or their finalizer, and delete
 * only when the wrapper owns the object.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

public class PointCloud3d : IDisposable {
  /// <summary>
  /// Public, so other code can change ownership. When it is false, Dispose only clears the handle.
  /// </summary>
  public bool swigCMemOwn;
  private HandleRef swigCPtr;

  internal PointCloud3d(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PointCloud3d obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PointCloud3d() {
    // Finalizer path: passes false, and deletes the native object if Dispose was never called and
    // the wrapper still owns it.
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // After an explicit Dispose the handle is already cleared, so finalization is suppressed.
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn)  {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_PointCloud3d(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public SWIGTYPE_p_std__vectorT_PointCloud3d__Point_t pts {
    set {
      quadariaPINVOKE.PointCloud3d_pts_set(swigCPtr, SWIGTYPE_p_std__vectorT_PointCloud3d__Point_t.getCPtr(value));
    } 
    get {
      IntPtr cPtr = quadariaPINVOKE.PointCloud3d_pts_get(swigCPtr);
      // The vector is wrapped without ownership, so disposing the returned object does not free
      // it.
      return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_std__vectorT_PointCloud3d__Point_t(cPtr, false);
    } 
  }

  public int kdtree_get_point_count() {
    return quadariaPINVOKE.PointCloud3d_kdtree_get_point_count(swigCPtr);
  }

  /// <summary>
  /// p1 is a native double pointer and idx_p2 an index into this cloud. size is passed through
  /// unchanged.
  /// </summary>
  public double kdtree_distance(SWIGTYPE_p_double p1, int idx_p2, int size) {
    return quadariaPINVOKE.PointCloud3d_kdtree_distance(swigCPtr, SWIGTYPE_p_double.getCPtr(p1), idx_p2, size);
  }

  public double kdtree_get_pt(int idx, int dim) {
    return quadariaPINVOKE.PointCloud3d_kdtree_get_pt(swigCPtr, idx, dim);
  }

  public PointCloud3d() : this(quadariaPINVOKE.new_PointCloud3d(), true) {
  }

  public class Point : IDisposable {
    public bool swigCMemOwn;
    private HandleRef swigCPtr;

    internal Point(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }

    internal static HandleRef getCPtr(PointCloud3d.Point obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~Point() {
      Dispose(false);
    }

    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing) {
      lock(this) {
        if(swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwn)  {
            swigCMemOwn = false;
            quadariaPINVOKE.delete_PointCloud3d_Point(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
      }
    }

    /// <summary>
    /// Creates an owning Point from three coordinates in one native call.
    /// </summary>
    public Point(double _x, double _y, double _z) : this(quadariaPINVOKE.new_PointCloud3d_Point(_x, _y, _z), true) {
    }

    public SWIGTYPE_p_double v {
      set {
        quadariaPINVOKE.PointCloud3d_Point_v_set(swigCPtr, SWIGTYPE_p_double.getCPtr(value));
      } 
      get {
        IntPtr cPtr = quadariaPINVOKE.PointCloud3d_Point_v_get(swigCPtr);
        // The returned pointer wrapper has no ownership, so disposing it leaves the point's native
        // data alone.
        return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_double(cPtr, false);
      } 
    }

  }

}

}
