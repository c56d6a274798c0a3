/*
 * Wraps a native eccentricity built from two vectors, loc and glo. Apart from construction it
 * offers only its handle and disposal. When owned, the native object is deleted once at the first
 * Dispose.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of a kernel eccentricity: offset loc in element axes plus glo in global axes.
public class Eccentricity : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Public ownership flag; clearing it stops Dispose from deleting the native object.
  /// </summary>
  public bool swigCMemOwn;

  internal Eccentricity(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Eccentricity obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Eccentricity() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Eccentricity(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Both vectors are passed by handle. A kernel-reported error is thrown after the owning proxy
  /// exists.
  /// </summary>
  public Eccentricity(Vec3d loc, Vec3d glo) : this(quadariaPINVOKE.new_Eccentricity(Vec3d.getCPtr(loc), Vec3d.getCPtr(glo)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
