/*
 * Wraps a native imposed-strain load. Its two public constructors call separate native entry
 * points and share the Load-based disposal chain.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of imposed element strains eps0 and curvatures kappa0.
public class InitialStrain : Load {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base gets the upcast pointer, while swigCPtr keeps the pointer this class deletes.
  /// </summary>
  internal InitialStrain(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.InitialStrain_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(InitialStrain obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Deleting here and clearing swigCMemOwn before base.Dispose keeps Load from deleting the object
  /// a second time.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_InitialStrain(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Vector form: eps0 goes over as a Vec3d pointer.
  /// </summary>
  public InitialStrain(Vec3d eps0, Vec3d kappa0) : this(quadariaPINVOKE.new_InitialStrain__SWIG_0(Vec3d.getCPtr(eps0), Vec3d.getCPtr(kappa0)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Scalar form: eps0 is one double passed by value, while kappa0 is still a Vec3d pointer.
  /// </summary>
  public InitialStrain(double eps0, Vec3d kappa0) : this(quadariaPINVOKE.new_InitialStrain__SWIG_1(eps0, Vec3d.getCPtr(kappa0)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
