/*
 * Wraps a native form-finding object behind quadariaPINVOKE calls. The public constructor builds
 * it from a Model and an increment count, findForm hands back the resulting Model, and the
 * deflection and transform queries read the same native object. An instance built through the
 * public constructor owns its native object, and Dispose or the finalizer deletes it once before
 * clearing the handle. The constructor, findForm and transformToGlobal check SWIGPendingException
 * after the native call and rethrow what the native side queued.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's form finding under large deformation.
public class FormFinder : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// When true, disposal deletes the native object; when false, only the handle is cleared.
  /// </summary>
  public bool swigCMemOwn;

  internal FormFinder(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(FormFinder obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~FormFinder() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Deletes only when the handle is non-zero and this proxy owns it. Clearing swigCMemOwn first
  /// and zeroing the handle make a second call do nothing.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_FormFinder(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public FormFinder(Model model, int number_of_increments) : this(quadariaPINVOKE.new_FormFinder(Model.getCPtr(model), number_of_increments), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public Model findForm() {
    IntPtr cPtr = quadariaPINVOKE.FormFinder_findForm(swigCPtr);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    // The Model proxy is created without ownership, so disposing it leaves the native model alive;
    // a zero pointer yields null.
    return (cPtr == IntPtr.Zero) ? null : new Model(cPtr, false);
  }

  public double maxTotDeflection() {
    return quadariaPINVOKE.FormFinder_maxTotDeflection(swigCPtr);
  }

  public double targetDeflection(double target) {
    return quadariaPINVOKE.FormFinder_targetDeflection(swigCPtr, target);
  }

  public Vec3d transformToGlobal(Model model, int node_ind, double x, double y, double z) {
    // This Vec3d owns its native vector, so its disposal deletes it.
    Vec3d ret = new Vec3d(quadariaPINVOKE.FormFinder_transformToGlobal(swigCPtr, Model.getCPtr(model), node_ind, x, y, z), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
