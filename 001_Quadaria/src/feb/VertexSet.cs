/*
 * Wraps a native vertex set under DeepCloneable. The public constructor makes an owned empty set,
 * addVertex hands the kernel a vertex's address, and nVertexes asks the kernel for the current
 * count.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of a kernel vertex set (a face of a mesh, a line of vertexes).
public class VertexSet : DeepCloneable {
  private HandleRef swigCPtr;

  internal VertexSet(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.VertexSet_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(VertexSet obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_VertexSet(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public VertexSet() : this(quadariaPINVOKE.new_VertexSet(), true) {
  }

  /// <summary>
  /// Only the address is passed and v keeps its swigCMemOwn, so disposing v still deletes that
  /// native vertex. A null v sends a zero pointer.
  /// </summary>
  public void addVertex(Vertex v) {
    quadariaPINVOKE.VertexSet_addVertex(swigCPtr, Vertex.getCPtr(v));
  }

  public int nVertexes() {
    return quadariaPINVOKE.VertexSet_nVertexes(swigCPtr);
  }

}

}
