/*
 * Wraps a native material object in a managed class, and it has no public constructor, so
 * instances come only from the internal one given a native pointer. Each method passes the stored
 * handle and its arguments to quadariaPINVOKE and returns the native number or a wrapper around
 * the returned pointer. Most calls that take object arguments are followed by a
 * SWIGPendingException check, which rethrows a stored native error as a managed exception.
 * Property getters come in pairs: one takes a MatDir cast to int and one takes no direction.
 */
namespace feb {
using System;
using System.Runtime.InteropServices;

public class Material : DeepCloneable {
  /// <summary>
  /// Handle to the native object as this derived type, kept apart from the base class pointer,
  /// which first passes through Material_SWIGUpcast.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// cMemoryOwn decides whether Dispose deletes the native object. The HandleRef keeps this wrapper
  /// reachable for the length of each native call that receives it.
  /// </summary>
  internal Material(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.Material_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null Material becomes a zero handle, so native code receives a null pointer and nothing
  /// throws here.
  /// </summary>
  internal static HandleRef getCPtr(Material obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The ownership flag is cleared before delete_Material, so a second Dispose cannot free the same
  /// object again. The handle is zeroed even when this wrapper never owned it.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Material(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Cast to int for native calls, so mat_x, mat_y and mat_z travel as 0, 1 and 2.
  /// </summary>
  public enum MatDir {
    mat_x,
    mat_y,
    mat_z
  }

  /// <summary>
  /// The returned wrapper is built with ownership false, so disposing it never deletes the native
  /// object it points to.
  /// </summary>
  public Material assign(Material arg) {
      Material tmp = new Material(quadariaPINVOKE.Material_assign(swigCPtr, Material.getCPtr(arg)), false);
      if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
      return tmp;
  }

  /// <summary>
  /// mapDict travels as an opaque native map handle.
  /// </summary>
  public virtual void copy(Material orig, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    quadariaPINVOKE.Material_copy__SWIG_0(swigCPtr, Material.getCPtr(orig), SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void copy(Material orig) {
    quadariaPINVOKE.Material_copy__SWIG_1(swigCPtr, Material.getCPtr(orig));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Forwards new_ind and returns the native int. Neither ind overload checks for a pending native
  /// exception.
  /// </summary>
  public int ind(int new_ind) {
    return quadariaPINVOKE.Material_ind__SWIG_0(swigCPtr, new_ind);
  }

  public int ind() {
    return quadariaPINVOKE.Material_ind__SWIG_1(swigCPtr);
  }

  /// <summary>
  /// The result owns its native memory (true), so disposing it frees the vector the call produced.
  /// </summary>
  public virtual Vec3d stress(Vec3d strain) {
      Vec3d tmp = new Vec3d(quadariaPINVOKE.Material_stress(swigCPtr, Vec3d.getCPtr(strain)), true);
      if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
      return tmp;
  }

  /// <summary>
  /// Owned result like stress, but no exception check follows the call.
  /// </summary>
  public virtual SWIGTYPE_p_VecReal stiff() {
    return new SWIGTYPE_p_VecReal(quadariaPINVOKE.Material_stiff(swigCPtr), true);
  }

  /// <summary>
  /// Without theta, the other overload calls its own native entry point and does not supply a
  /// default here.
  /// </summary>
  public virtual SWIGTYPE_p_VecReal kapaCT(VectVec3d vec_unit_edge, double theta) {
      SWIGTYPE_p_VecReal tmp = new SWIGTYPE_p_VecReal(quadariaPINVOKE.Material_kapaCT__SWIG_0(swigCPtr, VectVec3d.getCPtr(vec_unit_edge), theta), true);
      if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
      return tmp;
  }

  public virtual SWIGTYPE_p_VecReal kapaCT(VectVec3d vec_unit_edge) {
      SWIGTYPE_p_VecReal tmp = new SWIGTYPE_p_VecReal(quadariaPINVOKE.Material_kapaCT__SWIG_1(swigCPtr, VectVec3d.getCPtr(vec_unit_edge)), true);
      if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
      return tmp;
  }

  public virtual double comparative_stress(Vec3d sig) {
    double ret = quadariaPINVOKE.Material_comparative_stress(swigCPtr, Vec3d.getCPtr(sig));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual double comparative_stress_signed(Vec3d sig) {
    double ret = quadariaPINVOKE.Material_comparative_stress_signed(swigCPtr, Vec3d.getCPtr(sig));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual double utilization(Vec3d sig) {
    double ret = quadariaPINVOKE.Material_utilization(swigCPtr, Vec3d.getCPtr(sig));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual double utilization_signed(Vec3d sig) {
    double ret = quadariaPINVOKE.Material_utilization_signed(swigCPtr, Vec3d.getCPtr(sig));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Each member has an explicit number, so reordering the list leaves its values unchanged.
  /// </summary>
  public enum StrengthCriteria {
    mises = 0,
    tresca = 1,
    rankine = 2,
    tsaiwu = 3,
    druckerprager = 4,
    mohrcoulomb = 5
  }

  /// <summary>
  /// The same two-overload pattern repeats for Gip, Gtr, ft, fc, eps and alphaT.
  /// </summary>
  public virtual double E(Material.MatDir dir) {
    return quadariaPINVOKE.Material_E__SWIG_0(swigCPtr, (int)dir);
  }

  public virtual double E() {
    return quadariaPINVOKE.Material_E__SWIG_1(swigCPtr);
  }

  public virtual double Gip(Material.MatDir dir) {
    return quadariaPINVOKE.Material_Gip__SWIG_0(swigCPtr, (int)dir);
  }

  public virtual double Gip() {
    return quadariaPINVOKE.Material_Gip__SWIG_1(swigCPtr);
  }

  public virtual double Gtr(Material.MatDir dir) {
    return quadariaPINVOKE.Material_Gtr__SWIG_0(swigCPtr, (int)dir);
  }

  public virtual double Gtr() {
    return quadariaPINVOKE.Material_Gtr__SWIG_1(swigCPtr);
  }

  public virtual double ft(Material.MatDir dir) {
    return quadariaPINVOKE.Material_ft__SWIG_0(swigCPtr, (int)dir);
  }

  public virtual double ft() {
    return quadariaPINVOKE.Material_ft__SWIG_1(swigCPtr);
  }

  public virtual double fc(Material.MatDir dir) {
    return quadariaPINVOKE.Material_fc__SWIG_0(swigCPtr, (int)dir);
  }

  public virtual double fc() {
    return quadariaPINVOKE.Material_fc__SWIG_1(swigCPtr);
  }

  public virtual double eps(Material.MatDir dir) {
    return quadariaPINVOKE.Material_eps__SWIG_0(swigCPtr, (int)dir);
  }

  public virtual double eps() {
    return quadariaPINVOKE.Material_eps__SWIG_1(swigCPtr);
  }

  /// <summary>
  /// c, phi, t12, f12 and gamma have no direction overload.
  /// </summary>
  public virtual double c() {
    return quadariaPINVOKE.Material_c(swigCPtr);
  }

  public virtual double phi() {
    return quadariaPINVOKE.Material_phi(swigCPtr);
  }

  public virtual double t12() {
    return quadariaPINVOKE.Material_t12(swigCPtr);
  }

  public virtual double f12() {
    return quadariaPINVOKE.Material_f12(swigCPtr);
  }

  public virtual double alphaT(Material.MatDir dir) {
    return quadariaPINVOKE.Material_alphaT__SWIG_0(swigCPtr, (int)dir);
  }

  public virtual double alphaT() {
    return quadariaPINVOKE.Material_alphaT__SWIG_1(swigCPtr);
  }

  public virtual double gamma() {
    return quadariaPINVOKE.Material_gamma(swigCPtr);
  }

}

}
