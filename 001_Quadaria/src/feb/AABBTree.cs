/*
 * Holds a native bounding box tree over mesh faces. add passes meshes in, build and intersect act
 * on the native tree, and intersect writes the hits of a segment into the caller's point and
 * face-index vectors.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Proxy of the kernel's bounding box tree over mesh faces.
/// </summary>
public class AABBTree : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal AABBTree(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(AABBTree obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~AABBTree() {
    Dispose();
  }

  /// <summary>
  /// Deletes the native tree only when this proxy owns it, then zeroes the handle so later calls,
  /// including the finaliser's, do nothing.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_AABBTree(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public AABBTree() : this(quadariaPINVOKE.new_AABBTree(), true) {
  }

  public void add(Mesh mesh) {
    quadariaPINVOKE.AABBTree_add(swigCPtr, Mesh.getCPtr(mesh));
  }

  public void build() {
    quadariaPINVOKE.AABBTree_build(swigCPtr);
  }

  public void intersect(Seg3d seg, VectVec3dpoi points, VectIndexes faces) {
    quadariaPINVOKE.AABBTree_intersect(swigCPtr, Seg3d.getCPtr(seg), VectVec3dpoi.getCPtr(points), VectIndexes.getCPtr(faces));
  }
}

}
