/*
 * Wraps a native 3D segment as a subclass of Line3d, keeping its own Seg3d pointer alongside the
 * upcast pointer held by the base. Geometry queries forward to quadariaPINVOKE: length, pointAt,
 * bounding box, and intersection with a segment, line, triangle or plane. Intersection results
 * come back as null when native code returns a zero pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace feb {
public class Seg3d : Line3d {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base receives the pointer converted by Seg3d_SWIGUpcast, while this class keeps the
  /// original for Seg3d-specific calls; both refer to one native object.
  /// </summary>
  internal Seg3d(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.Seg3d_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Seg3d obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // swigCMemOwn is the inherited flag; clearing it before delete_Seg3d makes the following
        // base.Dispose skip its own delete, so the object is freed once.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Seg3d(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public Seg3d(Vec3d orig, Vec3d end) : this(quadariaPINVOKE.new_Seg3d(Vec3d.getCPtr(orig), Vec3d.getCPtr(end)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public double length() {
    double ret = quadariaPINVOKE.Seg3d_length(swigCPtr);
    return ret;
  }

  public Vec3d pointAt(double rel_pos) {
    // The point is a new native value owned by the returned Vec3d, unlike end(), whose wrapper
    // does not own its vector.
    Vec3d ret = new Vec3d(quadariaPINVOKE.Seg3d_pointAt(swigCPtr, rel_pos), true);
    return ret;
  }

  public Vec3d end() {
    Vec3d ret = new Vec3d(quadariaPINVOKE.Seg3d_end(swigCPtr), false);
    return ret;
  }

  public override double centroid(int i) {
    double ret = quadariaPINVOKE.Seg3d_centroid(swigCPtr, i);
    return ret;
  }

  public override AABox aaBox() {
    AABox ret = new AABox(quadariaPINVOKE.Seg3d_aaBox(swigCPtr), false);
    return ret;
  }

  public override bool intersects(AABox box) {
    bool ret = quadariaPINVOKE.Seg3d_intersects(swigCPtr, AABox.getCPtr(box));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Vec3d intersect(Seg3d seg) {
    IntPtr cPtr = quadariaPINVOKE.Seg3d_intersect__SWIG_0(swigCPtr, Seg3d.getCPtr(seg));
    // The result wrapper is built before the pending-exception check, so a native error is still
    // thrown even if a pointer came back.
    Vec3d ret = (cPtr == IntPtr.Zero) ? null : new Vec3d(cPtr, false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Vec3d intersect(Line3d line) {
    IntPtr cPtr = quadariaPINVOKE.Seg3d_intersect__SWIG_1(swigCPtr, Line3d.getCPtr(line));
    Vec3d ret = (cPtr == IntPtr.Zero) ? null : new Vec3d(cPtr, false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Vec3d intersect(Triangle3d tri) {
    IntPtr cPtr = quadariaPINVOKE.Seg3d_intersect__SWIG_2(swigCPtr, Triangle3d.getCPtr(tri));
    Vec3d ret = (cPtr == IntPtr.Zero) ? null : new Vec3d(cPtr, false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Vec3d intersect(Plane3d tri) {
    IntPtr cPtr = quadariaPINVOKE.Seg3d_intersect__SWIG_3(swigCPtr, Plane3d.getCPtr(tri));
    Vec3d ret = (cPtr == IntPtr.Zero) ? null : new Vec3d(cPtr, false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}
}
