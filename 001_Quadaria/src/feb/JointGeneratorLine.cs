/*
 * Creates joints for a set of nodes of a shell mesh. The generator is tied to a ShellMesh at
 * construction. addJoints takes the nodes, a DOF list, two direction vectors and a dalpha_lim
 * value, and returns the new joints in an owned VectJoint. It has its own finalizer and Dispose,
 * and deletes its native object only while swigCMemOwn is true.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

public class JointGeneratorLine : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal JointGeneratorLine(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(JointGeneratorLine obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~JointGeneratorLine() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Clears ownership before deleting, so a later finalizer run or a second Dispose finds a zero
  /// handle and does nothing.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_JointGeneratorLine(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// shell_mesh is passed by handle, so a null mesh reaches native code as a null pointer. A native
  /// error is thrown after the owning wrapper has been built.
  /// </summary>
  public JointGeneratorLine(ShellMesh shell_mesh) : this(quadariaPINVOKE.new_JointGeneratorLine(ShellMesh.getCPtr(shell_mesh)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// nodes, joint_dofs, y_dir and z_dir are passed by handle, and dalpha_lim is passed by value.
  /// Errors are rethrown before the owned result is returned.
  /// </summary>
  public VectJoint addJoints(VertexSet nodes, VectJointDof joint_dofs, Vec3d y_dir, Vec3d z_dir, double dalpha_lim) {
    VectJoint ret = new VectJoint(quadariaPINVOKE.JointGeneratorLine_addJoints(swigCPtr, VertexSet.getCPtr(nodes), VectJointDof.getCPtr(joint_dofs), Vec3d.getCPtr(y_dir), Vec3d.getCPtr(z_dir), dalpha_lim), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
