/*
 * Creates a native condition on one dof of a node for a load case, passing the dof and type enums
 * as ints. It reads back whether the condition is active and its reaction for a given load case.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of a kernel support condition of one nodal dof; reactions per load case.
public class BoundaryCondition : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal BoundaryCondition(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(BoundaryCondition obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~BoundaryCondition() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Deletes the native condition only if it is owned and zeroes the handle, so repeated Dispose
  /// calls do nothing more.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_BoundaryCondition(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// The enums cross to native code as their int values; BCType has the single member disp, with
  /// value 0.
  /// </summary>
  public BoundaryCondition(int node_ind, Node.DOF dof, BoundaryCondition.BCType type, double val, int lc) : this(quadariaPINVOKE.new_BoundaryCondition(node_ind, (int)dof, (int)type, val, lc), true) {
  }

  public bool isActive() {
    return quadariaPINVOKE.BoundaryCondition_isActive(swigCPtr);
  }

  public double reaction(int lc) {
    return quadariaPINVOKE.BoundaryCondition_reaction(swigCPtr, lc);
  }

  public enum BCType {
    disp
  }

}

}
