/*
 * Wraps a native mesh of faces and vertexes, sending every call through quadariaPINVOKE with the
 * stored handle. Its public constructors create or copy a native mesh and own it. In contrast,
 * clone, assign, face and vertex return wrappers that own nothing. Index queries pass plain
 * integers straight to native code. Ownership of each returned collection follows the true or
 * false flag given to its wrapper, which decides whether disposing that wrapper frees the native
 * memory.
 */
namespace feb {
using System;
using System.Runtime.InteropServices;

public class Mesh : DeepCloneable {
  private HandleRef swigCPtr;

  internal Mesh(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.Mesh_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Mesh obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Mesh(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Allocates a new native mesh and owns it, so Dispose deletes it.
  /// </summary>
  public Mesh() : this(quadariaPINVOKE.new_Mesh__SWIG_0(), true) {
  }

  /// <summary>
  /// The native copy exists and is owned before the pending check runs, so a native error throws
  /// from this constructor after the wrapper already holds the new pointer.
  /// </summary>
  public Mesh(Mesh arg, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) : this(quadariaPINVOKE.new_Mesh__SWIG_1(Mesh.getCPtr(arg), SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public Mesh(Mesh arg) : this(quadariaPINVOKE.new_Mesh__SWIG_2(Mesh.getCPtr(arg)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void copy(Mesh orig, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    quadariaPINVOKE.Mesh_copy__SWIG_0(swigCPtr, Mesh.getCPtr(orig), SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void copy(Mesh orig) {
    quadariaPINVOKE.Mesh_copy__SWIG_1(swigCPtr, Mesh.getCPtr(orig));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A zero native pointer yields null. Otherwise the copy is wrapped with ownership false, so
  /// disposing the returned object does not delete it.
  /// </summary>
  public override DeepCloneable clone(SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    IntPtr cPtr = quadariaPINVOKE.Mesh_clone__SWIG_0(swigCPtr, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    return (cPtr == IntPtr.Zero) ? null : new Mesh(cPtr, false);
  }

  public override DeepCloneable clone() {
    IntPtr cPtr = quadariaPINVOKE.Mesh_clone__SWIG_1(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new Mesh(cPtr, false);
  }

  /// <summary>
  /// Non-owning result, as in Material.assign.
  /// </summary>
  public Mesh assign(Mesh arg) {
      Mesh tmp = new Mesh(quadariaPINVOKE.Mesh_assign(swigCPtr, Mesh.getCPtr(arg)), false);
      if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
      return tmp;
  }

  /// <summary>
  /// Returns the native int with no exception check, while the Mesh overload below does check.
  /// </summary>
  public int add(VertexSet face) {
    return quadariaPINVOKE.Mesh_add__SWIG_0(swigCPtr, VertexSet.getCPtr(face));
  }

  public int add(Mesh mesh) {
      int ret = quadariaPINVOKE.Mesh_add__SWIG_1(swigCPtr, Mesh.getCPtr(mesh));
      if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
      return ret;
  }

  public void finalizeConstruction() {
    quadariaPINVOKE.Mesh_finalizeConstruction(swigCPtr);
  }

  public int numberOfFaces() {
    return quadariaPINVOKE.Mesh_numberOfFaces(swigCPtr);
  }

  /// <summary>
  /// A zero native pointer yields null. The VertexSet wrapper never owns the face.
  /// </summary>
  public VertexSet face(int ind) {
    IntPtr cPtr = quadariaPINVOKE.Mesh_face__SWIG_0(swigCPtr, ind);
    return (cPtr == IntPtr.Zero) ? null : new VertexSet(cPtr, false);
  }

  /// <summary>
  /// Owned result, so disposing it frees the native index list. faces() and facesOfVertex wrap
  /// their results with false and leave that memory to the native side.
  /// </summary>
  public SWIGTYPE_p_VecIndexes vertexIndexesOfFace(int ind) {
    return new SWIGTYPE_p_VecIndexes(quadariaPINVOKE.Mesh_vertexIndexesOfFace(swigCPtr, ind), true);
  }

  public SWIGTYPE_p_std__vectorT_geom__VertexSet_p_t faces() {
    return new SWIGTYPE_p_std__vectorT_geom__VertexSet_p_t(quadariaPINVOKE.Mesh_faces__SWIG_0(swigCPtr), false);
  }

  public int numberOfVertexes() {
    return quadariaPINVOKE.Mesh_numberOfVertexes(swigCPtr);
  }

  public Vertex vertex(int ind) {
    IntPtr cPtr = quadariaPINVOKE.Mesh_vertex__SWIG_0(swigCPtr, ind);
    return (cPtr == IntPtr.Zero) ? null : new Vertex(cPtr, false);
  }

  public SWIGTYPE_p_std__vectorT_geom__Vertex_p_t vertexes() {
    return new SWIGTYPE_p_std__vectorT_geom__Vertex_p_t(quadariaPINVOKE.Mesh_vertexes__SWIG_0(swigCPtr), false);
  }

  public SWIGTYPE_p_VecIndexes facesOfVertex(int vertex_index) {
    return new SWIGTYPE_p_VecIndexes(quadariaPINVOKE.Mesh_facesOfVertex(swigCPtr, vertex_index), false);
  }

  /// <summary>
  /// n1 and n2 are forwarded as given, and the result is owned.
  /// </summary>
  public SWIGTYPE_p_VecIndexes facesOfEdge(int n1, int n2) {
    return new SWIGTYPE_p_VecIndexes(quadariaPINVOKE.Mesh_facesOfEdge(swigCPtr, n1, n2), true);
  }

  /// <summary>
  /// Only this overload checks for a pending native error. The int overload returns directly.
  /// </summary>
  public int meshInd(Vertex vert) {
      int ret = quadariaPINVOKE.Mesh_meshInd__SWIG_0(swigCPtr, Vertex.getCPtr(vert));
      if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
      return ret;
  }

  public int meshInd(int vert_id) {
    return quadariaPINVOKE.Mesh_meshInd__SWIG_1(swigCPtr, vert_id);
  }

}

}
