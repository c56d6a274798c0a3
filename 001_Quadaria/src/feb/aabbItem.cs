/*
 * Wraps a native bounding-box tree item whose centroid, box and intersection queries all run in
 * the kernel. Returned geometry is wrapped without ownership, so it is never freed from this side.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Proxy of the kernel's item of an axis aligned bounding box tree.
/// </summary>
public class aabbItem : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal aabbItem(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(aabbItem obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~aabbItem() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_aabbItem(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// i goes to the kernel without a range check here.
  /// </summary>
  public virtual double centroid(int i) {
    return quadariaPINVOKE.aabbItem_centroid(swigCPtr, i);
  }

  /// <summary>
  /// The box comes back wrapped with cMemoryOwn false, so disposing it leaves the native box alone.
  /// </summary>
  public virtual AABox aaBox() {
    return new AABox(quadariaPINVOKE.aabbItem_aaBox(swigCPtr), false);
  }

  /// <summary>
  /// A null box is passed as a zero pointer.
  /// </summary>
  public virtual bool intersects(AABox box) {
    return quadariaPINVOKE.aabbItem_intersects(swigCPtr, AABox.getCPtr(box));
  }

  /// <summary>
  /// All four overloads share one pattern: the argument's address goes in, a zero pointer comes
  /// back as null, and any other point is wrapped without ownership.
  /// </summary>
  public virtual Vec3d intersect(Seg3d seg) {
    IntPtr cPtr = quadariaPINVOKE.aabbItem_intersect(swigCPtr, Seg3d.getCPtr(seg));
    return (cPtr == IntPtr.Zero) ? null : new Vec3d(cPtr, false);
  }

  public virtual Vec3d intersect(Line3d line) {
    IntPtr cPtr = quadariaPINVOKE.aabbItem_intersect(swigCPtr, Line3d.getCPtr(line));
    return (cPtr == IntPtr.Zero) ? null : new Vec3d(cPtr, false);
  }

  public virtual Vec3d intersect(Triangle3d tri) {
    IntPtr cPtr = quadariaPINVOKE.aabbItem_intersect(swigCPtr, Triangle3d.getCPtr(tri));
    return (cPtr == IntPtr.Zero) ? null : new Vec3d(cPtr, false);
  }

  public virtual Vec3d intersect(Plane3d plane) {
    IntPtr cPtr = quadariaPINVOKE.aabbItem_intersect(swigCPtr, Plane3d.getCPtr(plane));
    return (cPtr == IntPtr.Zero) ? null : new Vec3d(cPtr, false);
  }
}

}
