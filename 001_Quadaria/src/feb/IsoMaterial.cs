/*
 * Wraps a native isotropic material created from scalar properties and disposed through the
 * Material chain.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's isotropic material (kN, m).
public class IsoMaterial : Material {
  private HandleRef swigCPtr;

  internal IsoMaterial(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.IsoMaterial_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IsoMaterial obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Clearing swigCMemOwn before base.Dispose stops Material from deleting the native object again.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_IsoMaterial(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// The strength criterion is passed as the integer value of the enum; all other arguments go over
  /// unchanged and in the same order.
  /// </summary>
  public IsoMaterial(double E, double Gip, double Gtr, double gamma, double ft, double fc, Material.StrengthCriteria crit, double eps, double alphaT) : this(quadariaPINVOKE.new_IsoMaterial(E, Gip, Gtr, gamma, ft, fc, (int)crit, eps, alphaT), true) {
  }

}

}
