/*
 * Wraps a native triangle given by three points, extending Plane3d with bounds, point-in-triangle
 * and intersection queries against segments, lines and other triangles. Its own handle points to
 * the triangle while the base holds the upcast pointer. Dispose releases the triangle handle first
 * and then calls the base Dispose under the same lock. The intersection methods return null when
 * the native side gives a zero pointer.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

public class Triangle3d : Plane3d {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base gets the pointer after Triangle3d_SWIGUpcast, while swigCPtr keeps the original
  /// pointer for the Triangle3d entry points.
  /// </summary>
  internal Triangle3d(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.Triangle3d_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Triangle3d obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Triangle3d(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// The three points go across by handle, and any native error is rethrown only after the owned
  /// handle has been stored.
  /// </summary>
  public Triangle3d(Vec3d p0, Vec3d p1, Vec3d p2) : this(quadariaPINVOKE.new_Triangle3d(Vec3d.getCPtr(p0), Vec3d.getCPtr(p1), Vec3d.getCPtr(p2)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns nothing, so any result reaches the caller only through the min and max objects passed
  /// in by handle.
  /// </summary>
  public void minMaxVerts(Vec3d min, Vec3d max) {
    quadariaPINVOKE.Triangle3d_minMaxVerts(swigCPtr, Vec3d.getCPtr(min), Vec3d.getCPtr(max));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool isInside(Vec3d point) {
    bool ret = quadariaPINVOKE.Triangle3d_isInside(swigCPtr, Vec3d.getCPtr(point));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// max and min wrap their pointers with false as the ownership flag, unlike the owned wrapper
  /// made by the public constructor.
  /// </summary>
  public Vec3d max() {
    return new Vec3d(quadariaPINVOKE.Triangle3d_max(swigCPtr), false);
  }

  public Vec3d min() {
    return new Vec3d(quadariaPINVOKE.Triangle3d_min(swigCPtr), false);
  }

  /// <summary>
  /// Overrides the base centroid and returns a single double for the given i on each call.
  /// </summary>
  public override double centroid(int i) {
    return quadariaPINVOKE.Triangle3d_centroid(swigCPtr, i);
  }

  public override AABox aaBox() {
    return new AABox(quadariaPINVOKE.Triangle3d_aaBox(swigCPtr), false);
  }

  /// <summary>
  /// Callers must check for null before using the result. The pending-exception check comes after
  /// wrapping, so a native error is thrown even when a pointer came back.
  /// </summary>
  public override Vec3d intersect(Seg3d seg) {
    IntPtr cPtr = quadariaPINVOKE.Triangle3d_intersect__SWIG_0(swigCPtr, Seg3d.getCPtr(seg));
    Vec3d ret = (cPtr == IntPtr.Zero) ? null : new Vec3d(cPtr, false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same null and error handling as the segment overload, using the line's handle.
  /// </summary>
  public override Vec3d intersect(Line3d line) {
    IntPtr cPtr = quadariaPINVOKE.Triangle3d_intersect__SWIG_1(swigCPtr, Line3d.getCPtr(line));
    Vec3d ret = (cPtr == IntPtr.Zero) ? null : new Vec3d(cPtr, false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same pattern for another triangle; passing null sends a zero pointer via Triangle3d.getCPtr.
  /// </summary>
  public override Vec3d intersect(Triangle3d tri) {
    IntPtr cPtr = quadariaPINVOKE.Triangle3d_intersect__SWIG_2(swigCPtr, Triangle3d.getCPtr(tri));
    Vec3d ret = (cPtr == IntPtr.Zero) ? null : new Vec3d(cPtr, false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
