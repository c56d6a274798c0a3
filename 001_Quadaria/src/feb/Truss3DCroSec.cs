/*
 * Wraps a native truss section and exposes stress queries. sig_min and sig_max take an axial force
 * with optional bending moments. tau_y_max and tau_z_max take a torsion moment with optional shear
 * forces. Each shorter overload calls its own native entry, so no value is filled in for omitted
 * arguments on the managed side. Only code in this assembly can create a wrapper, from an existing
 * pointer.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's truss section (area A).
public class Truss3DCroSec : ElementCroSec {
  private HandleRef swigCPtr;

  internal Truss3DCroSec(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.Truss3DCroSec_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Truss3DCroSec obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    // Deletes through the truss section's own delete and clears the shared flag before the section
    // base runs.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Truss3DCroSec(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Virtual, so a derived wrapper can override it. Here it forwards N, My and Mz unchanged.
  /// </summary>
  public virtual double sig_min(double N, double My, double Mz) {
    return quadariaPINVOKE.Truss3DCroSec_sig_min__SWIG_0(swigCPtr, N, My, Mz);
  }

  /// <summary>
  /// This overload sends no Mz, and the native entry decides how the missing moment is treated.
  /// </summary>
  public virtual double sig_min(double N, double My) {
    return quadariaPINVOKE.Truss3DCroSec_sig_min__SWIG_1(swigCPtr, N, My);
  }

  /// <summary>
  /// This overload sends axial force only.
  /// </summary>
  public virtual double sig_min(double N) {
    return quadariaPINVOKE.Truss3DCroSec_sig_min__SWIG_2(swigCPtr, N);
  }

  /// <summary>
  /// This overload mirrors sig_min with the same three arities, each a separate native call.
  /// </summary>
  public virtual double sig_max(double N, double My, double Mz) {
    return quadariaPINVOKE.Truss3DCroSec_sig_max__SWIG_0(swigCPtr, N, My, Mz);
  }

  public virtual double sig_max(double N, double My) {
    return quadariaPINVOKE.Truss3DCroSec_sig_max__SWIG_1(swigCPtr, N, My);
  }

  public virtual double sig_max(double N) {
    return quadariaPINVOKE.Truss3DCroSec_sig_max__SWIG_2(swigCPtr, N);
  }

  /// <summary>
  /// This overload forwards torsion and both shear forces. The two-argument and one-argument forms
  /// drop Vz, then Vy.
  /// </summary>
  public virtual double tau_y_max(double Mt, double Vy, double Vz) {
    return quadariaPINVOKE.Truss3DCroSec_tau_y_max__SWIG_0(swigCPtr, Mt, Vy, Vz);
  }

  public virtual double tau_y_max(double Mt, double Vy) {
    return quadariaPINVOKE.Truss3DCroSec_tau_y_max__SWIG_1(swigCPtr, Mt, Vy);
  }

  public virtual double tau_y_max(double Mt) {
    return quadariaPINVOKE.Truss3DCroSec_tau_y_max__SWIG_2(swigCPtr, Mt);
  }

  /// <summary>
  /// This overload is the z counterpart of tau_y_max, with the same argument lists and the same
  /// separate native calls.
  /// </summary>
  public virtual double tau_z_max(double Mt, double Vy, double Vz) {
    return quadariaPINVOKE.Truss3DCroSec_tau_z_max__SWIG_0(swigCPtr, Mt, Vy, Vz);
  }

  public virtual double tau_z_max(double Mt, double Vy) {
    return quadariaPINVOKE.Truss3DCroSec_tau_z_max__SWIG_1(swigCPtr, Mt, Vy);
  }

  public virtual double tau_z_max(double Mt) {
    return quadariaPINVOKE.Truss3DCroSec_tau_z_max__SWIG_2(swigCPtr, Mt);
  }

}

}
