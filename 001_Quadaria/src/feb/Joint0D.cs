/*
 * Joint built from a vertex and a list of DOFs, or from the DOF list alone. It adds copy
 * constructors with an optional mapDict, plus assign and copy, which overwrite this joint from
 * another. It also overrides every Joint query to call the Joint0D native entry points. The static
 * convert turns a list of Joint0D into a list of Joint. Constructed objects, dir results and
 * convert results are owned by their wrappers, while clone, assign, dof and dofs results are not.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

public class Joint0D : Joint {
  /// <summary>
  /// Handle typed as Joint0D. Joint and DeepCloneable hold upcast handles to the same native
  /// object.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The pointer is upcast to Joint before it is passed down, and Joint upcasts it again for
  /// DeepCloneable.
  /// </summary>
  internal Joint0D(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.Joint0D_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Joint0D obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs before Joint.Dispose. The inherited ownership flag is cleared here, so the base levels
  /// only reset their handles rather than deleting the object again.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Joint0D(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// vertex and joint_dofs are passed by handle. A native error is thrown after the owning wrapper
  /// has been built.
  /// </summary>
  public Joint0D(Vertex vertex, VectJointDof joint_dofs) : this(quadariaPINVOKE.new_Joint0D__SWIG_0(Vertex.getCPtr(vertex), VectJointDof.getCPtr(joint_dofs)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same as above, but without a vertex.
  /// </summary>
  public Joint0D(VectJointDof joint_dofs) : this(quadariaPINVOKE.new_Joint0D__SWIG_1(VectJointDof.getCPtr(joint_dofs)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Both copy constructors own the new native object. One passes mapDict through by handle, and
  /// the other omits it.
  /// </summary>
  public Joint0D(Joint0D arg, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) : this(quadariaPINVOKE.new_Joint0D__SWIG_2(Joint0D.getCPtr(arg), SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public Joint0D(Joint0D arg) : this(quadariaPINVOKE.new_Joint0D__SWIG_3(Joint0D.getCPtr(arg)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Overwrites this joint's native object from arg. The returned pointer is wrapped without
  /// ownership, so disposing ret deletes nothing.
  /// </summary>
  public Joint0D assign(Joint0D arg) {
    Joint0D ret = new Joint0D(quadariaPINVOKE.Joint0D_assign(swigCPtr, Joint0D.getCPtr(arg)), false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Results are non-owning wrappers, as in Joint, and a zero pointer becomes null.
  /// </summary>
  public override DeepCloneable clone(SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    IntPtr cPtr = quadariaPINVOKE.Joint0D_clone__SWIG_0(swigCPtr, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    return (cPtr == IntPtr.Zero) ? null : new Joint0D(cPtr, false);
  }

  public override DeepCloneable clone() {
    IntPtr cPtr = quadariaPINVOKE.Joint0D_clone__SWIG_1(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new Joint0D(cPtr, false);
  }

  /// <summary>
  /// Changes this object in place and returns nothing, unlike assign. Errors are rethrown after the
  /// call.
  /// </summary>
  public void copy(Joint0D orig, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    quadariaPINVOKE.Joint0D_copy__SWIG_0(swigCPtr, Joint0D.getCPtr(orig), SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public void copy(Joint0D orig) {
    quadariaPINVOKE.Joint0D_copy__SWIG_1(swigCPtr, Joint0D.getCPtr(orig));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public override int numberOfDOFs() {
    return quadariaPINVOKE.Joint0D_numberOfDOFs(swigCPtr);
  }

  /// <summary>
  /// Non-owning view of one native DOF record at index ind.
  /// </summary>
  public override JointDOF dof(int ind) {
    JointDOF ret = new JointDOF(quadariaPINVOKE.Joint0D_dof(swigCPtr, ind), false);
    return ret;
  }

  public override VectJointDof dofs() {
    VectJointDof ret = new VectJointDof(quadariaPINVOKE.Joint0D_dofs(swigCPtr), false);
    return ret;
  }

  /// <summary>
  /// A native error is rethrown before ret is returned.
  /// </summary>
  public override int nodeInd(Element elem) {
    int ret = quadariaPINVOKE.Joint0D_nodeInd(swigCPtr, Element.getCPtr(elem));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes the number of DOFs per node and returns a count. reduce_to_applicable_dofs takes the
  /// same argument, changes the native joint and returns nothing.
  /// </summary>
  public override int n_applicable_dofs(int n_nodal_dofs) {
    return quadariaPINVOKE.Joint0D_n_applicable_dofs(swigCPtr, n_nodal_dofs);
  }

  public override void reduce_to_applicable_dofs(int n_nodal_dofs) {
    quadariaPINVOKE.Joint0D_reduce_to_applicable_dofs(swigCPtr, n_nodal_dofs);
  }

  /// <summary>
  /// Owned result, as in Joint.dir.
  /// </summary>
  public override Vec3d dir() {
    return new Vec3d(quadariaPINVOKE.Joint0D_dir(swigCPtr), true);
  }

  public override double opening_angle() {
    return quadariaPINVOKE.Joint0D_opening_angle(swigCPtr);
  }

  public override double length_eff() {
    return quadariaPINVOKE.Joint0D_length_eff(swigCPtr);
  }

  /// <summary>
  /// The returned list wrapper is created with ownership true, so it owns a new native vector.
  /// Errors from the conversion are rethrown before it is returned.
  /// </summary>
  static public VectConstJoint convert(VectConstJoint0D joints) {
    VectConstJoint ret = new VectConstJoint(quadariaPINVOKE.Joint0D_convert(VectConstJoint0D.getCPtr(joints)), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
