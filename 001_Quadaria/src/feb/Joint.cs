/*
 * Base wrapper for native joints. It forwards queries to native code through swigCPtr: the joint's
 * degrees of freedom, its index, the node it uses in a given element, and its direction, opening
 * angle and effective length. Subclasses override the virtual members and point them at their own
 * native entry points. Both clone overloads, dof and dofs return wrappers that do not own their
 * native objects, while dir returns one that does.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

public class Joint : DeepCloneable {
  private HandleRef swigCPtr;

  /// <summary>
  /// The upcast pointer goes to DeepCloneable, which holds the ownership flag that this class reads
  /// and clears in Dispose.
  /// </summary>
  internal Joint(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.Joint_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Joint obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The ownership flag is cleared before delete_Joint runs, so base.Dispose afterwards only resets
  /// its handle.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Joint(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Clones are wrapped with ownership false, so disposing the returned object does not delete the
  /// native clone. mapDict is passed through by handle.
  /// </summary>
  public override DeepCloneable clone(SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    IntPtr cPtr = quadariaPINVOKE.Joint_clone__SWIG_0(swigCPtr, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    return (cPtr == IntPtr.Zero) ? null : new Joint(cPtr, false);
  }

  public override DeepCloneable clone() {
    IntPtr cPtr = quadariaPINVOKE.Joint_clone__SWIG_1(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new Joint(cPtr, false);
  }

  public virtual int numberOfDOFs() {
    return quadariaPINVOKE.Joint_numberOfDOFs(swigCPtr);
  }

  /// <summary>
  /// The returned JointDOF does not own its native object, so disposing it never deletes the
  /// joint's DOF record.
  /// </summary>
  public virtual JointDOF dof(int ind) {
    JointDOF ret = new JointDOF(quadariaPINVOKE.Joint_dof(swigCPtr, ind), false);
    return ret;
  }

  /// <summary>
  /// The returned list wrapper does not own its native vector either.
  /// </summary>
  public virtual VectJointDof dofs() {
    VectJointDof ret = new VectJointDof(quadariaPINVOKE.Joint_dofs(swigCPtr), false);
    return ret;
  }

  /// <summary>
  /// Sends new_ind to native code and returns the int it reports. The overload below only reads the
  /// index.
  /// </summary>
  public int ind(int new_ind) {
    return quadariaPINVOKE.Joint_ind__SWIG_0(swigCPtr, new_ind);
  }

  public int ind() {
    return quadariaPINVOKE.Joint_ind__SWIG_1(swigCPtr);
  }

  public virtual int n_applicable_dofs(int n_nodal_dofs) {
    return quadariaPINVOKE.Joint_n_applicable_dofs(swigCPtr, n_nodal_dofs);
  }

  public virtual void reduce_to_applicable_dofs(int n_nodal_dofs) {
    quadariaPINVOKE.Joint_reduce_to_applicable_dofs(swigCPtr, n_nodal_dofs);
  }

  /// <summary>
  /// A null elem reaches native code as a null pointer. A native error is rethrown before ret is
  /// returned.
  /// </summary>
  public virtual int nodeInd(Element elem) {
    int ret = quadariaPINVOKE.Joint_nodeInd(swigCPtr, Element.getCPtr(elem));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Unlike dof and dofs, the returned vector wrapper is created with ownership true.
  /// </summary>
  public virtual Vec3d dir() {
    return new Vec3d(quadariaPINVOKE.Joint_dir(swigCPtr), true);
  }

  public virtual double opening_angle() {
    return quadariaPINVOKE.Joint_opening_angle(swigCPtr);
  }

  public virtual double length_eff() {
    return quadariaPINVOKE.Joint_length_eff(swigCPtr);
  }

}

}
