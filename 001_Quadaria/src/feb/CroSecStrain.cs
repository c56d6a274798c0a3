/*
 * Wraps a native strain state described by two curvatures and an axial strain. It can be built
 * directly from three scalars, from two vectors, or from a PointState and three scalars. It
 * evaluates strain at a point (y, z) as a number, strain at a height z as a vector, and stress at
 * z for a given material.
 */
namespace feb
{

using System;
using System.Runtime.InteropServices;

public class CroSecStrain : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal CroSecStrain(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CroSecStrain obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~CroSecStrain() {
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
          quadariaPINVOKE.delete_CroSecStrain(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public CroSecStrain() : this(quadariaPINVOKE.new_CroSecStrain__SWIG_0(), true) {
  }

  /// <summary>
  /// The vector and PointState constructors check for a pending native exception, but the scalar
  /// ones do not.
  /// </summary>
  public CroSecStrain(Vec3d eps, Vec3d kapa) : this(quadariaPINVOKE.new_CroSecStrain__SWIG_1(Vec3d.getCPtr(eps), Vec3d.getCPtr(kapa)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The arguments come in the order kapa_y, kapa_z, eps_x, unlike the vector constructor, which
  /// takes the strain vector first.
  /// </summary>
  public CroSecStrain(double kapa_y, double kapa_z, double eps_x) : this(quadariaPINVOKE.new_CroSecStrain__SWIG_2(kapa_y, kapa_z, eps_x), true) {
  }

  public CroSecStrain(PointState state, double invEA, double invEIyy, double invEIzz) : this(quadariaPINVOKE.new_CroSecStrain__SWIG_3(PointState.getCPtr(state), invEA, invEIyy, invEIzz), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public double strainAt(double y, double z) {
    return quadariaPINVOKE.CroSecStrain_strainAt__SWIG_0(swigCPtr, y, z);
  }

  public Vec3d strainAt(double z) {
    // The returned vector is owned by its new wrapper, so disposing it frees the native copy.
    return new Vec3d(quadariaPINVOKE.CroSecStrain_strainAt__SWIG_1(swigCPtr, z), true);
  }

  public Vec3d stressAt(double z, Material material) {
    // The owning wrapper is built before the exception check, so the check runs only after the
    // native call has returned.
    Vec3d ret = new Vec3d(quadariaPINVOKE.CroSecStrain_stressAt(swigCPtr, z, Material.getCPtr(material)), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double kapa_y() {
    return quadariaPINVOKE.CroSecStrain_kapa_y(swigCPtr);
  }

  public double kapa_z() {
    return quadariaPINVOKE.CroSecStrain_kapa_z(swigCPtr);
  }

  public double eps_x() {
    return quadariaPINVOKE.CroSecStrain_eps_x(swigCPtr);
  }

  public Vec3d kapa() {
    // Unlike strainAt and stressAt, this vector wrapper is non-owning, so disposing it frees
    // nothing.
    return new Vec3d(quadariaPINVOKE.CroSecStrain_kapa(swigCPtr), false);
  }

}

}
