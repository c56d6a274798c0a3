/*
 * Wraps a native natural-vibration analysis of a Model. The constructor passes the model, an index
 * range and iteration controls to the native side, setters adjust scaling and the R vector, and
 * the getters return new owned proxies of the results. Disposal runs through the Deform chain.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's natural vibrations.
public class NaturalVibe : Deform {
  private HandleRef swigCPtr;

  internal NaturalVibe(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.NaturalVibe_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(NaturalVibe obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Clearing swigCMemOwn before base.Dispose keeps Deform from deleting the same native object
  /// again.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_NaturalVibe(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// All seven arguments go over unchanged, and a native error queued during construction is
  /// rethrown.
  /// </summary>
  public NaturalVibe(Model model, int from_ind, int to_ind, int max_iter, double eps, int sign, double fac) : this(quadariaPINVOKE.new_NaturalVibe(Model.getCPtr(model), from_ind, to_ind, max_iter, eps, sign, fac), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setResultScaling(int scaling) {
    quadariaPINVOKE.NaturalVibe_setResultScaling(swigCPtr, scaling);
  }

  /// <summary>
  /// r is passed as a native pointer; a null proxy becomes a zero pointer.
  /// </summary>
  public void set_R(VectReal r) {
    quadariaPINVOKE.NaturalVibe_set_R(swigCPtr, VectReal.getCPtr(r));
  }

  /// <summary>
  /// Each getter wraps a new owned vector, so every call gives a separate result that its proxy
  /// deletes on disposal or finalization.
  /// </summary>
  public VectReal naturalFrequencies() {
    return new VectReal(quadariaPINVOKE.NaturalVibe_naturalFrequencies(swigCPtr), true);
  }

  public VectReal modalMass() {
    return new VectReal(quadariaPINVOKE.NaturalVibe_modalMass(swigCPtr), true);
  }

  public VectVec3d partCoeff() {
    return new VectVec3d(quadariaPINVOKE.NaturalVibe_partCoeff(swigCPtr), true);
  }

  public VectReal partCoeff_R() {
    return new VectReal(quadariaPINVOKE.NaturalVibe_partCoeff_R(swigCPtr), true);
  }

  public VectVec3d nodalLumpedTranslationalMass() {
    return new VectVec3d(quadariaPINVOKE.NaturalVibe_nodalLumpedTranslationalMass(swigCPtr), true);
  }

}

}
