/*
 * Wraps a native designer built from a Response and an ActionVisitor, with optional iteration
 * limits for its ULS and SLS design loops. Cross-section states and their spaces are registered
 * with add, then optimize runs on the native side and returns an int. Index-mapping and limit
 * accessors read or set native values. Unlike the model wrappers it manages its own lifetime
 * directly, with a finalizer as backup.
 */
using System;
using System.Runtime.InteropServices;

namespace feb {

public class ModelDesigner : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Public ownership flag; when true, Dispose deletes the native designer.
  /// </summary>
  public bool swigCMemOwn;

  internal ModelDesigner(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ModelDesigner obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Finalizer path: releases the native object if Dispose was never called.
  /// </summary>
  ~ModelDesigner() {
    Dispose(false);
  }

  /// <summary>
  /// Suppressing finalization after an explicit Dispose keeps the finalizer from running the
  /// release path again.
  /// </summary>
  public void Dispose() {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Under a lock, ownership is cleared before the delete and the handle is zeroed, so a second
  /// call finds zero and does nothing.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_ModelDesigner(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// The three constructors differ only in how many iteration limits they pass; each result is
  /// owned by this wrapper.
  /// </summary>
  public ModelDesigner(Response response, ActionVisitor actions, int max_ULS_design_iter, int max_SLS_design_iter) : this(quadariaPINVOKE.new_ModelDesigner__SWIG_0(Response.getCPtr(response), ActionVisitor.getCPtr(actions), max_ULS_design_iter, max_SLS_design_iter), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public ModelDesigner(Response response, ActionVisitor actions, int max_ULS_design_iter) : this(quadariaPINVOKE.new_ModelDesigner__SWIG_1(Response.getCPtr(response), ActionVisitor.getCPtr(actions), max_ULS_design_iter), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public ModelDesigner(Response response, ActionVisitor actions) : this(quadariaPINVOKE.new_ModelDesigner__SWIG_2(Response.getCPtr(response), ActionVisitor.getCPtr(actions)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public void add(CroSecState crosec_state, ElementCroSecSpace crosec_space) {
    quadariaPINVOKE.ModelDesigner_add(swigCPtr, CroSecState.getCPtr(crosec_state), ElementCroSecSpace.getCPtr(crosec_space));
  }

  public int optimize() {
    return quadariaPINVOKE.ModelDesigner_optimize(swigCPtr);
  }

  /// <summary>
  /// Both index mappings pass ind to native and return its int unchanged.
  /// </summary>
  public int crosecInd2DesignSpaceInd(int ind) {
    return quadariaPINVOKE.ModelDesigner_crosecInd2DesignSpaceInd(swigCPtr, ind);
  }

  public int elemInd2DesignSpaceInd(int ind) {
    return quadariaPINVOKE.ModelDesigner_elemInd2DesignSpaceInd(swigCPtr, ind);
  }

  public int maxULSDesignIterations() {
    return quadariaPINVOKE.ModelDesigner_maxULSDesignIterations__SWIG_0(swigCPtr);
  }

  /// <summary>
  /// The int overloads send n to native and return the int native gives back.
  /// </summary>
  public int maxULSDesignIterations(int n) {
    return quadariaPINVOKE.ModelDesigner_maxULSDesignIterations__SWIG_1(swigCPtr, n);
  }

  public int maxSLSDesignIterations() {
    return quadariaPINVOKE.ModelDesigner_maxSLSDesignIterations__SWIG_0(swigCPtr);
  }

  public int maxSLSDesignIterations(int n) {
    return quadariaPINVOKE.ModelDesigner_maxSLSDesignIterations__SWIG_1(swigCPtr, n);
  }

  public double maxDeformationTarget() {
    return quadariaPINVOKE.ModelDesigner_maxDeformationTarget__SWIG_0(swigCPtr);
  }

  public double maxDeformationTarget(double val) {
    return quadariaPINVOKE.ModelDesigner_maxDeformationTarget__SWIG_1(swigCPtr, val);
  }

}

}
