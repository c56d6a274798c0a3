/*
 * Extends Joint0D with an opening angle, an effective length and a direction, given at
 * construction together with a vertex or a node. Its dir, opening_angle and length_eff overrides
 * read from native Joint1D. DOF queries, nodeInd and the applicability methods fall through to the
 * Joint0D overrides and use the upcast handle held there. Construction, copy, assign, clone and
 * convert follow the same ownership pattern as Joint0D.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

public class Joint1D : Joint0D {
  /// <summary>
  /// Handle typed as Joint1D. Each base level keeps its own upcast handle to the same object.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The pointer is upcast to Joint0D first, and Joint0D upcasts it further, so each level gets a
  /// handle of its own type.
  /// </summary>
  internal Joint1D(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.Joint1D_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Joint1D obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs first in the Dispose chain and clears the shared ownership flag, so the Joint0D, Joint
  /// and DeepCloneable levels do not delete the object again.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Joint1D(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// The Vertex and Node overloads differ only in the anchor they pass. opening_angle and
  /// length_eff are passed by value, and dir is passed by handle.
  /// </summary>
  public Joint1D(Vertex vertex, VectJointDof joint_dofs, double opening_angle, double length_eff, Vec3d dir) : this(quadariaPINVOKE.new_Joint1D__SWIG_0(Vertex.getCPtr(vertex), VectJointDof.getCPtr(joint_dofs), opening_angle, length_eff, Vec3d.getCPtr(dir)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public Joint1D(Node node, VectJointDof joint_dofs, double opening_angle, double length_eff, Vec3d dir) : this(quadariaPINVOKE.new_Joint1D__SWIG_1(Node.getCPtr(node), VectJointDof.getCPtr(joint_dofs), opening_angle, length_eff, Vec3d.getCPtr(dir)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Copy constructors own their result. mapDict is passed through by handle.
  /// </summary>
  public Joint1D(Joint1D arg, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) : this(quadariaPINVOKE.new_Joint1D__SWIG_2(Joint1D.getCPtr(arg), SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public Joint1D(Joint1D arg) : this(quadariaPINVOKE.new_Joint1D__SWIG_3(Joint1D.getCPtr(arg)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Overwrites this joint from arg and returns a non-owning wrapper around the result.
  /// </summary>
  public Joint1D assign(Joint1D arg) {
    Joint1D ret = new Joint1D(quadariaPINVOKE.Joint1D_assign(swigCPtr, Joint1D.getCPtr(arg)), false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Both clone overloads return non-owning Joint1D wrappers, or null for a zero pointer.
  /// </summary>
  public override DeepCloneable clone(SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    IntPtr cPtr = quadariaPINVOKE.Joint1D_clone__SWIG_0(swigCPtr, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    return (cPtr == IntPtr.Zero) ? null : new Joint1D(cPtr, false);
  }

  public override DeepCloneable clone() {
    IntPtr cPtr = quadariaPINVOKE.Joint1D_clone__SWIG_1(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new Joint1D(cPtr, false);
  }

  /// <summary>
  /// copy works in place and returns nothing. Errors are rethrown after the call.
  /// </summary>
  public void copy(Joint1D orig, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    quadariaPINVOKE.Joint1D_copy__SWIG_0(swigCPtr, Joint1D.getCPtr(orig), SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public void copy(Joint1D orig) {
    quadariaPINVOKE.Joint1D_copy__SWIG_1(swigCPtr, Joint1D.getCPtr(orig));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Owned result. Unlike Joint0D.dir, this one calls the Joint1D native entry point.
  /// </summary>
  public override Vec3d dir() {
    return new Vec3d(quadariaPINVOKE.Joint1D_dir(swigCPtr), true);
  }

  public override double opening_angle() {
    return quadariaPINVOKE.Joint1D_opening_angle(swigCPtr);
  }

  public override double length_eff() {
    return quadariaPINVOKE.Joint1D_length_eff(swigCPtr);
  }

  /// <summary>
  /// Returns an owned list of Joint built from the given Joint1D list. Errors are rethrown before
  /// it is returned.
  /// </summary>
  static public VectConstJoint convert(VectConstJoint1D joints) {
    VectConstJoint ret = new VectConstJoint(quadariaPINVOKE.Joint1D_convert(VectConstJoint1D.getCPtr(joints)), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
