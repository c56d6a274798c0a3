/*
 * Traces lines over a native triangle mesh at the vertex positions given at construction. Callers
 * add nodal scalar or vector fields, then trace by field index. traceIsoLine returns its values
 * directly. traceNodalDirections returns nothing, and the flow paths are read through
 * numberOfFlowPaths and flowpath. All returned vectors are owned by the caller.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's stream- and iso-line tracer over a triangle mesh at given vertex positions.
public class TriStream : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal TriStream(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(TriStream obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~TriStream() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // Clearing the flag before the delete and the handle afterwards make a second Dispose or the
    // finalizer do nothing.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_TriStream(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// The mesh and positions are passed as handles, and a null argument becomes a zero handle.
  /// </summary>
  public TriStream(Mesh mesh, VectVec3d pos) : this(quadariaPINVOKE.new_TriStream__SWIG_0(Mesh.getCPtr(mesh), VectVec3d.getCPtr(pos)), true) {
  }

  /// <summary>
  /// The three constructors differ only in their extra values: a layer increment here, and an
  /// iteration limit with two tolerances below.
  /// </summary>
  public TriStream(Mesh mesh, VectVec3d pos, int calc_layers_inc) : this(quadariaPINVOKE.new_TriStream__SWIG_1(Mesh.getCPtr(mesh), VectVec3d.getCPtr(pos), calc_layers_inc), true) {
  }

  public TriStream(Mesh mesh, VectVec3d pos, int max_iter, double tol, double dAtol) : this(quadariaPINVOKE.new_TriStream__SWIG_2(Mesh.getCPtr(mesh), VectVec3d.getCPtr(pos), max_iter, tol, dAtol), true) {
  }

  public void addNodalScals(VectReal scals) {
    // The scalars are passed as a handle. The managed side does not check their count against the
    // positions.
    quadariaPINVOKE.TriStream_addNodalScals(swigCPtr, VectReal.getCPtr(scals));
  }

  public void addNodalVecs(VectVec3d vecs) {
    quadariaPINVOKE.TriStream_addNodalVecs(swigCPtr, VectVec3d.getCPtr(vecs));
  }

  /// <summary>
  /// The field index, points, tolerance, iteration limit and bidir all go straight through, and
  /// this call returns no result.
  /// </summary>
  public void traceNodalDirections(int field_ind, Vec3d p0, Vec3d p1, double dLtol, int max_iter, bool bidir) {
    quadariaPINVOKE.TriStream_traceNodalDirections(swigCPtr, field_ind, Vec3d.getCPtr(p0), Vec3d.getCPtr(p1), dLtol, max_iter, bidir);
  }

  public VectReal traceIsoLine(int field_ind, Vec3d p0, Vec3d p1) {
    return new VectReal(quadariaPINVOKE.TriStream_traceIsoLine__SWIG_0(swigCPtr, field_ind, Vec3d.getCPtr(p0), Vec3d.getCPtr(p1)), true);
  }

  /// <summary>
  /// This overload takes a scalar level instead of two points.
  /// </summary>
  public VectReal traceIsoLine(int field_ind, double value) {
    return new VectReal(quadariaPINVOKE.TriStream_traceIsoLine__SWIG_1(swigCPtr, field_ind, value), true);
  }

  public int numberOfFlowPaths() {
    return quadariaPINVOKE.TriStream_numberOfFlowPaths(swigCPtr);
  }

  public VectFlowPathPos flowpath(int ind) {
    // The returned path vector is owned by the caller, and ind is not range-checked here.
    return new VectFlowPathPos(quadariaPINVOKE.TriStream_flowpath(swigCPtr, ind), true);
  }

}

}
