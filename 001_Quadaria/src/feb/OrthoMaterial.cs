/*
 * Wraps a native orthotropic material built from eighteen values and disposed through the Material
 * chain.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's orthotropic material (kN, m).
public class OrthoMaterial : Material {
  private HandleRef swigCPtr;

  internal OrthoMaterial(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.OrthoMaterial_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(OrthoMaterial obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Clearing swigCMemOwn before base.Dispose stops Material from deleting the native object a
  /// second time.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_OrthoMaterial(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Arguments go over in declaration order, with crit as its int value; no pending native error is
  /// checked here.
  /// </summary>
  public OrthoMaterial(double E1, double E2, double G12, double nue12, double G31, double G32, double gamma, double ft1, double ft2, double fc1, double fc2, double t12, double f12, Material.StrengthCriteria crit, double eps1, double eps2, double alphaT1, double alphaT2) : this(quadariaPINVOKE.new_OrthoMaterial(E1, E2, G12, nue12, G31, G32, gamma, ft1, ft2, fc1, fc2, t12, f12, (int)crit, eps1, eps2, alphaT1, alphaT2), true) {
  }

}

}
