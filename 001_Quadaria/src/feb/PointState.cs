/*
 * Wraps a native state for a position on an element: construction from a position, element and
 * model state, deep cloning, in-place update and arithmetic, and queries for position,
 * displacements, forces and coordinate systems. Every member forwards the stored handle to
 * quadariaPINVOKE, and calls that check for native errors rethrow them. Query results such as
 * Vec3d, CooSys and vector wrappers are created with ownership, while assign and clone return
 * non-owning wrappers. Optional Vec3dProjector overloads pass the projector to native code.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

public class PointState : DeepCloneable {
  private HandleRef swigCPtr;

  internal
  PointState(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.PointState_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PointState obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn)  {
          // Cleared first so that base.Dispose, which reads the same flag, does not delete the
          // object again.
          swigCMemOwn = false;
          quadariaPINVOKE.delete_PointState(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// with_eccentricity is passed to native code. The three-argument overload below leaves it to the
  /// native side.
  /// </summary>
  public PointState(double pos, Element elem, ModelState model_state, bool with_eccentricity) : this(quadariaPINVOKE.new_PointState__SWIG_1(pos, Element.getCPtr(elem), ModelState.getCPtr(model_state), with_eccentricity), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public PointState(double pos, Element elem, ModelState model_state) : this(quadariaPINVOKE.new_PointState__SWIG_2(pos, Element.getCPtr(elem), ModelState.getCPtr(model_state)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Built from an element alone, with no position or model state supplied from managed code.
  /// </summary>
  public PointState(Element elem) : this(quadariaPINVOKE.new_PointState__SWIG_3(Element.getCPtr(elem)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Copies arg through native code, handing mapDict to the native copy along with it.
  /// </summary>
  public PointState(PointState arg, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) : this(quadariaPINVOKE.new_PointState__SWIG_4(PointState.getCPtr(arg), SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public PointState(PointState arg) : this(quadariaPINVOKE.new_PointState__SWIG_5(PointState.getCPtr(arg)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public PointState assign(PointState arg) {
    // Non-owning: the returned wrapper never deletes the native object it refers to.
    PointState ret = new PointState(quadariaPINVOKE.PointState_assign(swigCPtr, PointState.getCPtr(arg)), false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override DeepCloneable clone(SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    IntPtr cPtr = quadariaPINVOKE.PointState_clone__SWIG_0(swigCPtr, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    // A zero pointer becomes null. Otherwise the clone is returned as DeepCloneable and wrapped
    // without ownership.
    return (cPtr == IntPtr.Zero) ? null : new PointState(cPtr, false);
  }

  public override DeepCloneable clone() {
    IntPtr cPtr = quadariaPINVOKE.PointState_clone__SWIG_1(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new PointState(cPtr, false);
  }

  /// <summary>
  /// Overwrites this state from orig in native code, and a native error is rethrown here.
  /// </summary>
  public virtual void copy(PointState orig, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    quadariaPINVOKE.PointState_copy__SWIG_0(swigCPtr, PointState.getCPtr(orig), SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void copy(PointState orig) {
    quadariaPINVOKE.PointState_copy__SWIG_1(swigCPtr, PointState.getCPtr(orig));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Refreshes this state in place from a new position, element and model state instead of building
  /// a new object.
  /// </summary>
  public virtual void update(double pos, Element elem, ModelState model_state, bool with_eccentricity) {
    quadariaPINVOKE.PointState_update__SWIG_0(swigCPtr, pos, Element.getCPtr(elem), ModelState.getCPtr(model_state), with_eccentricity);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void update(double pos, Element elem, ModelState model_state) {
    quadariaPINVOKE.PointState_update__SWIG_1(swigCPtr, pos, Element.getCPtr(elem), ModelState.getCPtr(model_state));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// scale and scaleDisp make no pending-exception check after the native call, unlike add below.
  /// </summary>
  public virtual void scale(double fac) {
    quadariaPINVOKE.PointState_scale(swigCPtr, fac);
  }

  public virtual void scaleDisp(double fac) {
    quadariaPINVOKE.PointState_scaleDisp(swigCPtr, fac);
  }

  /// <summary>
  /// Modifies this state from other in native code. Nothing is returned, and a native error is
  /// rethrown.
  /// </summary>
  public virtual void add(PointState other) {
    quadariaPINVOKE.PointState_add(swigCPtr, PointState.getCPtr(other));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public Vec3d pos() {
    // Wrapped with ownership true: the returned Vec3d deletes its native value when disposed.
    return new Vec3d(quadariaPINVOKE.PointState_pos__SWIG_0(swigCPtr), true);
}

  public Vec3d pos(Vec3dProjector projector) {
    // The projector overload checks for a native error before the result is returned.
    Vec3d ret = new Vec3d(quadariaPINVOKE.PointState_pos__SWIG_1(swigCPtr, Vec3dProjector.getCPtr(projector)), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SWIGTYPE_p_VecReal8 dispGlobal() {
    // The displacement vector is owned by the returned wrapper, unlike the non-owning vectors from
    // PointStateAdapter.
    return new SWIGTYPE_p_VecReal8(quadariaPINVOKE.PointState_dispGlobal(swigCPtr), true);
}

  public virtual Vec3d dispTransGlobal() {
    return new Vec3d(quadariaPINVOKE.PointState_dispTransGlobal__SWIG_0(swigCPtr), true);
}

  public virtual Vec3d dispTransGlobal(Vec3dProjector projector) {
    Vec3d ret = new Vec3d(quadariaPINVOKE.PointState_dispTransGlobal__SWIG_1(swigCPtr, Vec3dProjector.getCPtr(projector)), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual Vec3d dispRotGlobal() {
    return new Vec3d(quadariaPINVOKE.PointState_dispRotGlobal(swigCPtr), true);
}

  public virtual Vec3d dispRotGlobalIte() {
    return new Vec3d(quadariaPINVOKE.PointState_dispRotGlobalIte(swigCPtr), true);
}

  public double resDispTrans() {
    // Returns a plain double, so no wrapper or disposal is involved.
    return quadariaPINVOKE.PointState_resDispTrans__SWIG_0(swigCPtr);
  }

  public double resDispTrans(Vec3dProjector projector) {
    double ret = quadariaPINVOKE.PointState_resDispTrans__SWIG_1(swigCPtr, Vec3dProjector.getCPtr(projector));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public CooSys coosys() {
    return new CooSys(quadariaPINVOKE.PointState_coosys(swigCPtr), true);
  }

  public CooSys coosys_rotated(CooSys coosys) {
    // coosys is passed by handle, and the rotated result comes back as a separate owning CooSys.
    CooSys ret = new CooSys(quadariaPINVOKE.PointState_coosys_rotated(swigCPtr, CooSys.getCPtr(coosys)), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SWIGTYPE_p_Mat33 transform_matrix_l2g(CooSys coosys) {
    // Returns an owning matrix wrapper computed for the given coordinate system.
    SWIGTYPE_p_Mat33 ret = new SWIGTYPE_p_Mat33(quadariaPINVOKE.PointState_transform_matrix_l2g(swigCPtr, CooSys.getCPtr(coosys)), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double disp_local(int ind) {
    // No managed check is made on ind before the native call.
    return quadariaPINVOKE.PointState_disp_local(swigCPtr, ind);
  }

  public double force(int ind) {
    // This overload returns one component as a double, while force() below returns the whole
    // vector in an owning wrapper.
    return quadariaPINVOKE.PointState_force__SWIG_0(swigCPtr, ind);
  }

  public SWIGTYPE_p_VecReal8 force() {
    return new SWIGTYPE_p_VecReal8(quadariaPINVOKE.PointState_force__SWIG_1(swigCPtr), true);
}

}

}
