/*
 * Wraps a native quaternion whose one operation rotates a Vec3d, and deletes the native object on
 * disposal when owned.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Proxy of the kernel's rotation quaternion.
/// </summary>
public class Quaternion : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  /// <summary>
  /// cMemoryOwn decides whether Dispose or the finalizer deletes the native quaternion.
  /// </summary>
  internal Quaternion(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Quaternion obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Quaternion() {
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
          quadariaPINVOKE.delete_Quaternion(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Returns a new owned Vec3d. v goes over by pointer, and a null proxy becomes a zero pointer.
  /// </summary>
  public Vec3d rotatedVector(Vec3d v) {
    return new Vec3d(quadariaPINVOKE.Quaternion_rotatedVector(swigCPtr, Vec3d.getCPtr(v)), true);
  }
}

}
