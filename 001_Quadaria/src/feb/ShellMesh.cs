/*
 * Exposes a native shell mesh through calls that each pass the handle in swigCPtr to a native
 * function. Callers build the mesh by adding triangular membrane elements or whole other meshes,
 * then query its elements, vertexes, face and edge adjacency, and results for a model. The
 * wrappers returned by elem, mesh and vertex do not own their native objects. The index lists and
 * result vectors are owned, so their Dispose or finalizer deletes them. elementScalarResult,
 * nodalScalarResult and nodalVectorResult rethrow any native error left pending by their call.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of a kernel shell mesh: triangular elements and the mesh of their faces.
public class ShellMesh : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native mesh. Dispose clears it before the delete, so
  /// the delete runs at most once per wrapper.
  /// </summary>
  public bool swigCMemOwn;

  internal ShellMesh(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    // HandleRef ties the pointer to this wrapper, so the garbage collector keeps the wrapper alive
    // while a native call holds the handle.
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ShellMesh obj) {
    // A null mesh becomes a zero handle, so native code receives a null pointer instead of a
    // managed exception.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only when Dispose was never called, because Dispose suppresses finalization.
  /// </summary>
  ~ShellMesh() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The lock serializes a user Dispose against any other caller. Clearing the flag before the
    // delete and zeroing the handle afterwards make every later call a no-op.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_ShellMesh(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Creates an empty native mesh that this wrapper owns.
  /// </summary>
  public ShellMesh() : this(quadariaPINVOKE.new_ShellMesh(), true) {
  }

  public void add(TriMembrane3D elem) {
    quadariaPINVOKE.ShellMesh_add__SWIG_0(swigCPtr, TriMembrane3D.getCPtr(elem));
  }

  public void add(ShellMesh other) {
    // The other mesh is passed as a handle; this wrapper does not change the other wrapper's
    // ownership flag.
    quadariaPINVOKE.ShellMesh_add__SWIG_1(swigCPtr, ShellMesh.getCPtr(other));
  }

  public void finalizeConstruction() {
    quadariaPINVOKE.ShellMesh_finalizeConstruction(swigCPtr);
  }

  public TriMembrane3D elem(int ind) {
    // false: the element wrapper never deletes its native object, so disposing it only clears its
    // handle. The index goes to native code unchecked.
    return new TriMembrane3D(quadariaPINVOKE.ShellMesh_elem(swigCPtr, ind), false);
  }

  public int numberOfElems() {
    return quadariaPINVOKE.ShellMesh_numberOfElems(swigCPtr);
  }

  public void softKilled(bool flg) {
    quadariaPINVOKE.ShellMesh_softKilled(swigCPtr, flg);
  }

  public Mesh mesh() {
    // Also a non-owning wrapper, so disposing the returned Mesh leaves the native mesh in place.
    return new Mesh(quadariaPINVOKE.ShellMesh_mesh(swigCPtr), false);
  }

  public int numberOfVertexes() {
    return quadariaPINVOKE.ShellMesh_numberOfVertexes(swigCPtr);
  }

  public Vertex vertex(int ind) {
    return new Vertex(quadariaPINVOKE.ShellMesh_vertex(swigCPtr, ind), false);
  }

  public int meshInd(int node_ind) {
    return quadariaPINVOKE.ShellMesh_meshInd(swigCPtr, node_ind);
  }

  public VectIndexes vertexIndexesOfFace(int face_ind) {
    // true: the caller owns the returned index vector, and disposing it frees that vector.
    return new VectIndexes(quadariaPINVOKE.ShellMesh_vertexIndexesOfFace(swigCPtr, face_ind), true);
  }

  public VectIndexes facesOfVertex(int vertex_ind) {
    return new VectIndexes(quadariaPINVOKE.ShellMesh_facesOfVertex(swigCPtr, vertex_ind), true);
  }

  public VectIndexes facesOfEdge(int n1, int n2) {
    return new VectIndexes(quadariaPINVOKE.ShellMesh_facesOfEdge(swigCPtr, n1, n2), true);
  }

  public VectReal elementScalarResult(Model femodel, SurfaceResultTag tag, double z_rel, int lc_ind, double lc_fac) {
    // The tag crosses as its int value. The owning wrapper is built before the pending check, so
    // if an exception is rethrown, the vector is left to its finalizer.
    VectReal ret = new VectReal(quadariaPINVOKE.ShellMesh_elementScalarResult(swigCPtr, Model.getCPtr(femodel), (int)tag, z_rel, lc_ind, lc_fac), true);
    // Rethrows in managed code an exception that the native side left pending during the call.
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public VectReal nodalScalarResult(Model femodel, SurfaceResultTag tag, double z_rel, VectReal lc_facs, int layer_ind, ValueDistributionType type) {
    // Both enums cross as ints, and lc_facs is passed as a handle. A null lc_facs becomes a zero
    // handle.
    VectReal ret = new VectReal(quadariaPINVOKE.ShellMesh_nodalScalarResult(swigCPtr, Model.getCPtr(femodel), (int)tag, z_rel, VectReal.getCPtr(lc_facs), layer_ind, (int)type), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public VectVec3d nodalVectorResult(Model femodel, SurfaceResultTag tag, VectReal lc_facs) {
    VectVec3d ret = new VectVec3d(quadariaPINVOKE.ShellMesh_nodalVectorResult(swigCPtr, Model.getCPtr(femodel), (int)tag, VectReal.getCPtr(lc_facs)), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public VectVec3d nodalPrincipalResult(Model femodel, Surface3DVecEvalStrategy strategy, VectReal lc_facs) {
    // The strategy selects which vector field is evaluated. Any Surface3DVecEvalStrategy subclass
    // is passed through the same base handle.
    return new VectVec3d(quadariaPINVOKE.ShellMesh_nodalPrincipalResult(swigCPtr, Model.getCPtr(femodel), Surface3DVecEvalStrategy.getCPtr(strategy), VectReal.getCPtr(lc_facs)), true);
  }

  public VectVec3d nodalFlowDirResult(Model femodel, VectVec3d dirs, VectVec3d dir_pos, double z_rel, VectReal lc_facs, double theta) {
    return new VectVec3d(quadariaPINVOKE.ShellMesh_nodalFlowDirResult(swigCPtr, Model.getCPtr(femodel), VectVec3d.getCPtr(dirs), VectVec3d.getCPtr(dir_pos), z_rel, VectReal.getCPtr(lc_facs), theta), true);
  }

  public VectSurface3DResultants elementResultants(Model femodel, VectReal lc_facs) {
    return new VectSurface3DResultants(quadariaPINVOKE.ShellMesh_elementResultants(swigCPtr, Model.getCPtr(femodel), VectReal.getCPtr(lc_facs)), true);
  }

  public VectSurface3DSigEps elementSigEps(Model femodel, double z_rel, VectReal lc_facs, int layer_ind) {
    return new VectSurface3DSigEps(quadariaPINVOKE.ShellMesh_elementSigEps(swigCPtr, Model.getCPtr(femodel), z_rel, VectReal.getCPtr(lc_facs), layer_ind), true);
  }

}

}
