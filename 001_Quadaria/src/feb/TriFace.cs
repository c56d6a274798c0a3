/*
 * Gives managed code a triangular face built on VertexSet and backed by a native face.
 * Constructors build it from three vertices, with or without an alpha value, or from another face;
 * other methods copy, clone, measure and assign it and convert points. The class keeps its own
 * handle to the native face while the base keeps the upcast pointer, and Dispose clears this
 * handle before calling the base Dispose. Calls whose native side can fail check
 * SWIGPendingException afterwards and rethrow it as a managed exception.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

public class TriFace : VertexSet {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base receives the pointer after TriFace_SWIGUpcast so base-class calls use the VertexSet
  /// view, while swigCPtr keeps the original pointer for TriFace calls.
  /// </summary>
  internal TriFace(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.TriFace_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(TriFace obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Deletes the native face only when swigCMemOwn is set, and clears that flag before deleting, so
  /// it is already false by the time base.Dispose runs under the same lock.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_TriFace(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// The pending-exception check runs only after this(...) has stored the new handle with ownership
  /// set to true.
  /// </summary>
  public TriFace(TriFace other, double alpha) : this(quadariaPINVOKE.new_TriFace__SWIG_1(TriFace.getCPtr(other), alpha), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public TriFace(Vertex node_1, Vertex node_2, Vertex node_3) : this(quadariaPINVOKE.new_TriFace__SWIG_2(Vertex.getCPtr(node_1), Vertex.getCPtr(node_2), Vertex.getCPtr(node_3)), true) {
  }

  public TriFace(Vertex node_1, Vertex node_2, Vertex node_3, double alpha) : this(quadariaPINVOKE.new_TriFace__SWIG_3(Vertex.getCPtr(node_1), Vertex.getCPtr(node_2), Vertex.getCPtr(node_3), alpha), true) {
  }

  public TriFace(TriFace arg, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) : this(quadariaPINVOKE.new_TriFace__SWIG_4(TriFace.getCPtr(arg), SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Passing null for arg sends a zero pointer, because TriFace.getCPtr maps null to IntPtr.Zero.
  /// </summary>
  public TriFace(TriFace arg) : this(quadariaPINVOKE.new_TriFace__SWIG_5(TriFace.getCPtr(arg)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public void copy(TriFace orig, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    quadariaPINVOKE.TriFace_copy__SWIG_0(swigCPtr, TriFace.getCPtr(orig), SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public void copy(TriFace orig) {
    quadariaPINVOKE.TriFace_copy__SWIG_1(swigCPtr, TriFace.getCPtr(orig));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A zero pointer from the native clone yields null; otherwise the result is wrapped with false
  /// as the ownership flag, where the public constructors pass true.
  /// </summary>
  public override DeepCloneable clone(SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    IntPtr cPtr = quadariaPINVOKE.TriFace_clone__SWIG_0(swigCPtr, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    return (cPtr == IntPtr.Zero) ? null : new TriFace(cPtr, false);
  }

  public override DeepCloneable clone() {
    IntPtr cPtr = quadariaPINVOKE.TriFace_clone__SWIG_1(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new TriFace(cPtr, false);
  }

  /// <summary>
  /// The returned wrapper is built from the pointer the native assignment gives back, with
  /// ownership false, and the pending-exception check runs after that wrapper is made.
  /// </summary>
  public TriFace assign(TriFace arg) {
    TriFace ret = new TriFace(quadariaPINVOKE.TriFace_assign(swigCPtr, TriFace.getCPtr(arg)), false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual double characteristicLength() {
    return quadariaPINVOKE.TriFace_characteristicLength(swigCPtr);
  }

  public virtual double area() {
    return quadariaPINVOKE.TriFace_area(swigCPtr);
  }

  public virtual double alpha() {
    return quadariaPINVOKE.TriFace_alpha(swigCPtr);
  }

  /// <summary>
  /// info is passed by handle, and the result is wrapped as a new Vec3d with true as the ownership
  /// flag.
  /// </summary>
  public virtual Vec3d edgeAlphas(TriFaceInfo info) {
    Vec3d ret = new Vec3d(quadariaPINVOKE.TriFace_edgeAlphas(swigCPtr, TriFaceInfo.getCPtr(info)), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Passes false as the ownership flag, whereas edgeCoosys passes true for its result.
  /// </summary>
  public virtual CooSys coosys() {
    return new CooSys(quadariaPINVOKE.TriFace_coosys(swigCPtr), false);
  }

  public virtual CooSys edgeCoosys(int n) {
    return new CooSys(quadariaPINVOKE.TriFace_edgeCoosys(swigCPtr, n), true);
  }

  public virtual void addInfo(TriFaceInfo info) {
    quadariaPINVOKE.TriFace_addInfo(swigCPtr, TriFaceInfo.getCPtr(info));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public SWIGTYPE_p_std__vectorT_tvmet__VectorT_real_2_t_t localVertexCoordinates() {
    return new SWIGTYPE_p_std__vectorT_tvmet__VectorT_real_2_t_t(quadariaPINVOKE.TriFace_localVertexCoordinates(swigCPtr), true);
  }

  /// <summary>
  /// x0 is passed by handle and the native result is wrapped as a new Vec3d with ownership true;
  /// native errors are rethrown here.
  /// </summary>
  public Vec3d global2barycentric(Vec3d x0) {
    Vec3d ret = new Vec3d(quadariaPINVOKE.TriFace_global2barycentric(swigCPtr, Vec3d.getCPtr(x0)), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void flipZAxis() {
    quadariaPINVOKE.TriFace_flipZAxis(swigCPtr);
  }

  public virtual void updateCooSys() {
    quadariaPINVOKE.TriFace_updateCooSys(swigCPtr);
  }

}

}
