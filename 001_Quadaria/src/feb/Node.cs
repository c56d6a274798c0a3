/*
 * Wraps a native node behind a handle and forwards each call to a matching quadariaPINVOKE entry
 * point. A node either is created natively and owned, or adopts an existing pointer. Dispose
 * deletes the native node only when owned, then clears the handle before the base cleanup. Some
 * calls check for a pending native exception afterwards and rethrow it.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of a kernel node: position, index, nodal axes, mass and point loads per load case.
public class Node : Vertex {
  private HandleRef swigCPtr;

  /// <summary>
  /// Vertex gets the upcast pointer, so the base holds its own handle to the same native object.
  /// </summary>
  internal Node(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.Node_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Node obj) {
    // A null node passes a zero handle to the native side.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          // Clearing ownership first means a repeated Dispose never deletes the native node twice.
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Node(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public Node(double x, double y, double z, int lc_num) : this(quadariaPINVOKE.new_Node(x, y, z, lc_num), true) {
  }

  public void add(LoadPoint load, int lc) {
    quadariaPINVOKE.Node_add(swigCPtr, LoadPoint.getCPtr(load), lc);
  }

  public void addMass(double mass) {
    quadariaPINVOKE.Node_addMass(swigCPtr, mass);
  }

  public int ind() {
    return quadariaPINVOKE.Node_ind(swigCPtr);
  }

  public void pos(Vec3d p) {
    quadariaPINVOKE.Node_pos(swigCPtr, Vec3d.getCPtr(p));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public double distance(Node other) {
    double ret = quadariaPINVOKE.Node_distance(swigCPtr, Node.getCPtr(other));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override DeepCloneable clone() {
    IntPtr cPtr = quadariaPINVOKE.Node_clone(swigCPtr);
    // The clone wrapper does not own its pointer, so disposing it leaves the native clone alone.
    return (cPtr == IntPtr.Zero) ? null : new Node(cPtr, false);
  }

  public void coosys(CooSys cs) {
    quadariaPINVOKE.Node_coosys(swigCPtr, CooSys.getCPtr(cs));
  }

  public Quaternion rotation(Model model, VectReal lc_facs) {
    Quaternion ret = new Quaternion(quadariaPINVOKE.Node_rotation(swigCPtr, Model.getCPtr(model), VectReal.getCPtr(lc_facs)), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public enum DOF {
    x_t,
    y_t,
    z_t,
    x_r,
    y_r,
    z_r,
    /// <summary>
    /// Following the six axes, n_dofs has the value 6, the count of degrees of freedom.
    /// </summary>
    n_dofs
  }

}

}
