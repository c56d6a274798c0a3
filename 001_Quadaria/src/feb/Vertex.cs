/*
 * Wraps a native vertex under the DeepCloneable base. Coordinates, position and index are read
 * from the kernel on each call, and a wrapper built by the public constructor owns and deletes its
 * vertex.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of a kernel vertex: a point with an id.
public class Vertex : DeepCloneable {
  private HandleRef swigCPtr;

  internal Vertex(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.Vertex_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Vertex obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The derived delete runs first, then base.Dispose only clears the upcast handle.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Vertex(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public Vertex(double x, double y, double z) : this(quadariaPINVOKE.new_Vertex(x, y, z), true) {
  }

  public double x() {
    return quadariaPINVOKE.Vertex_x(swigCPtr);
  }

  public double y() {
    return quadariaPINVOKE.Vertex_y(swigCPtr);
  }

  public double z() {
    return quadariaPINVOKE.Vertex_z(swigCPtr);
  }

  /// <summary>
  /// The Vec3d is wrapped with cMemoryOwn false, so it never frees the position; keep the vertex
  /// alive while using it.
  /// </summary>
  public Vec3d pos() {
    return new Vec3d(quadariaPINVOKE.Vertex_pos(swigCPtr), false);
  }

  public int ind() {
    return quadariaPINVOKE.Vertex_ind(swigCPtr);
  }

}

}
