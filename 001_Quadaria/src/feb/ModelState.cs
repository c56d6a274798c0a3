/*
 * Wraps a native per-model state holding node states, element states and a load-case history. It
 * is built empty, from a Model and mapper, or as a copy, and can be bound to a model through init.
 * Accessors return non-owning wrappers, and the per-index state getters yield null when native
 * gives a zero pointer. Many clear and increment methods forward with only this pointer, changing
 * native state in place.
 */
using System;
using System.Runtime.InteropServices;

namespace feb {

public class ModelState : DeepCloneable {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base class gets the pointer converted by ModelState_SWIGUpcast, while this class keeps the
  /// raw pointer for its own calls.
  /// </summary>
  internal ModelState(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.ModelState_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ModelState obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Locks, clears ownership before deleting, zeroes the handle, then always runs base.Dispose, so
  /// repeated calls never delete twice.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_ModelState(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public ModelState() : this(quadariaPINVOKE.new_ModelState__SWIG_0(), true) {
  }

  /// <summary>
  /// Model and mapper pointers go to native; a null argument becomes a zero pointer, and a native
  /// error raised there is rethrown.
  /// </summary>
  public ModelState(Model model, SWIGTYPE_p_Mapper mapper) : this(quadariaPINVOKE.new_ModelState__SWIG_1(Model.getCPtr(model), SWIGTYPE_p_Mapper.getCPtr(mapper)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public ModelState(ModelState arg, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) : this(quadariaPINVOKE.new_ModelState__SWIG_2(ModelState.getCPtr(arg), SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public ModelState(ModelState arg) : this(quadariaPINVOKE.new_ModelState__SWIG_3(ModelState.getCPtr(arg)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The returned wrapper is non-owning; disposing it does not delete this state.
  /// </summary>
  public ModelState assign(ModelState arg) {
    ModelState ret = new ModelState(quadariaPINVOKE.ModelState_assign(swigCPtr, ModelState.getCPtr(arg)), false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// A zero pointer gives null; otherwise the clone is wrapped without ownership.
  /// </summary>
  public override DeepCloneable clone(SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    IntPtr cPtr = quadariaPINVOKE.ModelState_clone__SWIG_0(swigCPtr, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    return (cPtr == IntPtr.Zero) ? null : new ModelState(cPtr, false);
  }

  public override DeepCloneable clone() {
    IntPtr cPtr = quadariaPINVOKE.ModelState_clone__SWIG_1(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new ModelState(cPtr, false);
  }

  public virtual void copy(ModelState orig, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    quadariaPINVOKE.ModelState_copy__SWIG_0(swigCPtr, ModelState.getCPtr(orig), SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void copy(ModelState orig) {
    quadariaPINVOKE.ModelState_copy__SWIG_1(swigCPtr, ModelState.getCPtr(orig));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public VectNodeState const_nodeStates() {
    return new VectNodeState(quadariaPINVOKE.ModelState_const_nodeStates(swigCPtr), false);
  }

  /// <summary>
  /// These four per-index getters return null when native returns a zero pointer, unlike the vector
  /// getters, which always wrap.
  /// </summary>
  public NodeState nodeState(int ind) {
    IntPtr cPtr = quadariaPINVOKE.ModelState_nodeState(swigCPtr, ind);
    return (cPtr == IntPtr.Zero) ? null : new NodeState(cPtr, false);
  }

  public NodeState const_nodeState(int ind) {
    IntPtr cPtr = quadariaPINVOKE.ModelState_const_nodeState(swigCPtr, ind);
    return (cPtr == IntPtr.Zero) ? null : new NodeState(cPtr, false);
  }

  public VectElemState const_elemStates() {
    return new VectElemState(quadariaPINVOKE.ModelState_const_elemStates(swigCPtr), false);
  }

  public ElementState elemState(int ind) {
    IntPtr cPtr = quadariaPINVOKE.ModelState_elemState(swigCPtr, ind);
    return (cPtr == IntPtr.Zero) ? null : new ElementState(cPtr, false);
  }

  public ElementState const_elemState(int ind) {
    IntPtr cPtr = quadariaPINVOKE.ModelState_const_elemState(swigCPtr, ind);
    return (cPtr == IntPtr.Zero) ? null : new ElementState(cPtr, false);
  }

  public void clearNII() {
    quadariaPINVOKE.ModelState_clearNII(swigCPtr);
  }

  /// <summary>
  /// The other state's pointer is passed to native, and a pending native exception is rethrown.
  /// </summary>
  public void copyNII(ModelState other) {
    quadariaPINVOKE.ModelState_copyNII(swigCPtr, ModelState.getCPtr(other));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public SWIGTYPE_p_std__vectorT_LoadCaseHistoryEntry_t loadCaseHistory() {
    return new SWIGTYPE_p_std__vectorT_LoadCaseHistoryEntry_t(quadariaPINVOKE.ModelState_loadCaseHistory(swigCPtr), false);
  }

  /// <summary>
  /// The overload without lc_fac calls a separate native entry with only lc_ind.
  /// </summary>
  public void addLoadCaseHistoryEntry(int lc_ind, double lc_fac) {
    quadariaPINVOKE.ModelState_addLoadCaseHistoryEntry__SWIG_0(swigCPtr, lc_ind, lc_fac);
  }

  public void addLoadCaseHistoryEntry(int lc_ind) {
    quadariaPINVOKE.ModelState_addLoadCaseHistoryEntry__SWIG_1(swigCPtr, lc_ind);
  }

  public void clearLoadCaseHistory() {
    quadariaPINVOKE.ModelState_clearLoadCaseHistory(swigCPtr);
  }

  public int numberOfElementStates() {
    return quadariaPINVOKE.ModelState_numberOfElementStates(swigCPtr);
  }

  public int numberOfNodeStates() {
    return quadariaPINVOKE.ModelState_numberOfNodeStates(swigCPtr);
  }

  /// <summary>
  /// Binds this state to the given model on the native side; a null model is passed as a zero
  /// pointer.
  /// </summary>
  public void init(Model model) {
    quadariaPINVOKE.ModelState_init(swigCPtr, Model.getCPtr(model));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// This method and the clear and increment methods below pass only this pointer, so each acts on
  /// this state's own native data.
  /// </summary>
  public void set_BoundaryFextInc() {
    quadariaPINVOKE.ModelState_set_BoundaryFextInc(swigCPtr);
  }

  public void clear_BoundaryFextIte_DispNatIte() {
    quadariaPINVOKE.ModelState_clear_BoundaryFextIte_DispNatIte(swigCPtr);
  }

  public void incrementElementForces() {
    quadariaPINVOKE.ModelState_incrementElementForces(swigCPtr);
  }

  public void clearElemStateIte() {
    quadariaPINVOKE.ModelState_clearElemStateIte(swigCPtr);
  }

  public void clearFintFextIteBoundaryStates() {
    quadariaPINVOKE.ModelState_clearFintFextIteBoundaryStates(swigCPtr);
  }

  public void clearFintFextNodeStates() {
    quadariaPINVOKE.ModelState_clearFintFextNodeStates(swigCPtr);
  }

  public void clearFintIteBoundaryStates() {
    quadariaPINVOKE.ModelState_clearFintIteBoundaryStates(swigCPtr);
  }

  public void clearFintIteDispIteBoundaryStates() {
    quadariaPINVOKE.ModelState_clearFintIteDispIteBoundaryStates(swigCPtr);
  }

  public void clearFintFextNodal() {
    quadariaPINVOKE.ModelState_clearFintFextNodal(swigCPtr);
  }

}

}
