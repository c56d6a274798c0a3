/*
 * Wraps a native reorder-handler object in a managed IDisposable class and sends every call
 * through quadariaPINVOKE with the stored native pointer. Instances built with the public
 * constructors own their native object and delete it on Dispose or finalization. Accessors such as
 * nodeInfo, activeElemInds and elementPartitioning return wrappers that do not own what they point
 * to. The nested NodeInfo class has the same ownership pattern and exposes per-node fields as
 * properties that read and write native memory directly. Calls that can raise native errors check
 * the pending-exception slot afterwards and rethrow in managed code.
 */
using System;
using System.Runtime.InteropServices;

namespace feb {
public class ReorderHandler : IDisposable {
  /// <summary>
  /// Native pointer; HandleRef keeps this wrapper reachable for the duration of each native call,
  /// so the finalizer cannot run mid-call.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// When true, Dispose deletes the native object; wrappers made by accessors pass false and only
  /// alias memory owned elsewhere.
  /// </summary>
  public bool swigCMemOwn;

  internal ReorderHandler(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ReorderHandler obj) {
    // A null wrapper maps to a zero handle, so native code receives a null pointer rather than the
    // call failing in managed code.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ReorderHandler() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The lock serialises concurrent Dispose calls on the same instance.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // Clearing the flag before deleting means a repeated Dispose never deletes the native
          // object twice.
          swigCMemOwn = false;
          quadariaPINVOKE.delete_ReorderHandler(swigCPtr);
        }
        // A zeroed handle turns later Dispose calls into no-ops; other methods would then pass a
        // null pointer to native code.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public ReorderHandler(Model model) : this(quadariaPINVOKE.new_ReorderHandler__SWIG_1(Model.getCPtr(model)), true) {
    // Native code records failures in a pending-exception slot instead of unwinding across the
    // boundary; this rethrows that exception once the call returns.
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public ReorderHandler(ReorderHandler arg) : this(quadariaPINVOKE.new_ReorderHandler__SWIG_2(ReorderHandler.getCPtr(arg)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public ReorderHandler assign(ReorderHandler arg) {
    // The result is wrapped with cMemoryOwn false, so disposing it leaves the native object
    // returned by the native assign alone.
    ReorderHandler ret = new ReorderHandler(quadariaPINVOKE.ReorderHandler_assign(swigCPtr, ReorderHandler.getCPtr(arg)), false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual ReorderHandler clone(SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    IntPtr cPtr = quadariaPINVOKE.ReorderHandler_clone__SWIG_0(swigCPtr, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    // A zero pointer from native code becomes null; otherwise the clone is wrapped without
    // ownership.
    ReorderHandler ret = (cPtr == IntPtr.Zero) ? null : new ReorderHandler(cPtr, false);
    return ret;
  }

  public virtual ReorderHandler clone() {
    IntPtr cPtr = quadariaPINVOKE.ReorderHandler_clone__SWIG_1(swigCPtr);
    ReorderHandler ret = (cPtr == IntPtr.Zero) ? null : new ReorderHandler(cPtr, false);
    return ret;
  }

  public virtual void copy(ReorderHandler orig) {
    quadariaPINVOKE.ReorderHandler_copy(swigCPtr, ReorderHandler.getCPtr(orig));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public void update() {
    quadariaPINVOKE.ReorderHandler_update(swigCPtr);
  }

  public SWIGTYPE_p_std__vectorT_ReorderHandler__NodeInfo_t nodeInfo() {
    // The vector is not owned by the returned wrapper, so disposing that wrapper does not free it.
    SWIGTYPE_p_std__vectorT_ReorderHandler__NodeInfo_t ret = new SWIGTYPE_p_std__vectorT_ReorderHandler__NodeInfo_t(quadariaPINVOKE.ReorderHandler_nodeInfo(swigCPtr), false);
    return ret;
  }

  public int nActiveNodes() {
    int ret = quadariaPINVOKE.ReorderHandler_nActiveNodes(swigCPtr);
    return ret;
  }

  public bool nodeIsActive(int ind) {
    bool ret = quadariaPINVOKE.ReorderHandler_nodeIsActive(swigCPtr, ind);
    return ret;
  }

  /// <summary>
  /// ind is passed straight to native code with no range check on this side.
  /// </summary>
  public int activeNodeInd(int ind) {
    int ret = quadariaPINVOKE.ReorderHandler_activeNodeInd(swigCPtr, ind);
    return ret;
  }

  public int nActiveElems() {
    int ret = quadariaPINVOKE.ReorderHandler_nActiveElems(swigCPtr);
    return ret;
  }

  public VectIndexes activeElemInds() {
    VectIndexes ret = new VectIndexes(quadariaPINVOKE.ReorderHandler_activeElemInds(swigCPtr), false);
    return ret;
  }

  public VectLong connectedNodes() {
    // Unlike the other accessors, this result owns its native vector, so disposing the VectLong
    // frees it.
    VectLong ret = new VectLong(quadariaPINVOKE.ReorderHandler_connectedNodes(swigCPtr), true);
    return ret;
  }

  public SWIGTYPE_p_std__vectorT_VecIndexes_t elementPartitioning() {
    SWIGTYPE_p_std__vectorT_VecIndexes_t ret = new SWIGTYPE_p_std__vectorT_VecIndexes_t(quadariaPINVOKE.ReorderHandler_elementPartitioning(swigCPtr), false);
    return ret;
  }

  public SWIGTYPE_p_int xadj() {
    // Returns null when the native pointer is zero; otherwise a wrapper that does not own the
    // pointed-to ints.
    IntPtr cPtr = quadariaPINVOKE.ReorderHandler_xadj(swigCPtr);
    SWIGTYPE_p_int ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_int(cPtr, false);
    return ret;
  }

  public SWIGTYPE_p_int adjncy() {
    IntPtr cPtr = quadariaPINVOKE.ReorderHandler_adjncy(swigCPtr);
    SWIGTYPE_p_int ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_int(cPtr, false);
    return ret;
  }

  /// <summary>
  /// Holds per-node state as native fields; every property getter and setter goes straight to
  /// native memory, so no value is cached in managed code.
  /// </summary>
  public class NodeInfo : IDisposable {
    private HandleRef swigCPtr;
    public bool swigCMemOwn;

    internal NodeInfo(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }

    internal static HandleRef getCPtr(ReorderHandler.NodeInfo obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~NodeInfo() {
      Dispose(false);
    }

    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing) {
      lock(this) {
        if(swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwn) {
            swigCMemOwn = false;
            quadariaPINVOKE.delete_ReorderHandler_NodeInfo(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
      }
    }

    public BoundaryCondition bc {
      set {
        // Passes only the pointer held by value, so a null value stores a null pointer.
        quadariaPINVOKE.ReorderHandler_NodeInfo_bc_set(swigCPtr, BoundaryCondition.getCPtr(value));
      } 
      get {
        IntPtr cPtr = quadariaPINVOKE.ReorderHandler_NodeInfo_bc_get(swigCPtr);
        // Wrapped without ownership, so disposing the returned BoundaryCondition leaves the node's
        // object in place.
        BoundaryCondition ret = (cPtr == IntPtr.Zero) ? null : new BoundaryCondition(cPtr, false);
        return ret;
      } 
    }

    public SWIGTYPE_p_Constraint constraint {
      set {
        quadariaPINVOKE.ReorderHandler_NodeInfo_constraint_set(swigCPtr, SWIGTYPE_p_Constraint.getCPtr(value));
      } 
      get {
        IntPtr cPtr = quadariaPINVOKE.ReorderHandler_NodeInfo_constraint_get(swigCPtr);
        SWIGTYPE_p_Constraint ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_Constraint(cPtr, false);
        return ret;
      } 
    }

    public bool is_active {
      set {
        quadariaPINVOKE.ReorderHandler_NodeInfo_is_active_set(swigCPtr, value);
      } 
      get {
        bool ret = quadariaPINVOKE.ReorderHandler_NodeInfo_is_active_get(swigCPtr);
        return ret;
      } 
    }

    public int active_ind {
      set {
        quadariaPINVOKE.ReorderHandler_NodeInfo_active_ind_set(swigCPtr, value);
      } 
      get {
        int ret = quadariaPINVOKE.ReorderHandler_NodeInfo_active_ind_get(swigCPtr);
        return ret;
      } 
    }

    /// <summary>
    /// Allocates a new native record that this wrapper owns and deletes on Dispose.
    /// </summary>
    public NodeInfo() : this(quadariaPINVOKE.new_ReorderHandler_NodeInfo(), true) {
    }

  }

}
}
