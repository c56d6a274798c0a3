/*
 * Wraps a native record for one joint degree of freedom. The index and the value c are read and
 * written directly on native fields. Public constructors own the record, while the instances that
 * Joint.dof returns do not.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

public class JointDOF : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Public flag, so other wrappers in this library can clear it to take over ownership. Dispose
  /// deletes only while it is true.
  /// </summary>
  public bool swigCMemOwn;

  internal JointDOF(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(JointDOF obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer passes false, and Dispose() passes true and suppresses the finalizer. Both paths
  /// release the native record at most once.
  /// </summary>
  ~JointDOF() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_JointDOF(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// The shorter overloads call separate native constructors that lack gap_, or both c_ and gap_.
  /// </summary>
  public JointDOF(int dof_ind_, double c_, double gap_) : this(quadariaPINVOKE.new_JointDOF__SWIG_0(dof_ind_, c_, gap_), true) {
  }

  public JointDOF(int dof_ind_, double c_) : this(quadariaPINVOKE.new_JointDOF__SWIG_1(dof_ind_, c_), true) {
  }

  public JointDOF(int dof_ind_) : this(quadariaPINVOKE.new_JointDOF__SWIG_2(dof_ind_), true) {
  }

  /// <summary>
  /// Every get and set is a native call, and nothing is cached on the C# side.
  /// </summary>
  public int dof_ind {
    set {
      quadariaPINVOKE.JointDOF_dof_ind_set(swigCPtr, value);
    } 
    get {
      return quadariaPINVOKE.JointDOF_dof_ind_get(swigCPtr);
    } 
  }

  public double c {
    set {
      quadariaPINVOKE.JointDOF_c_set(swigCPtr, value);
    } 
    get {
      return quadariaPINVOKE.JointDOF_c_get(swigCPtr);
    } 
  }

}

}
