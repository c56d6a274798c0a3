/*
 * Creates one native layer of a shell section from a material and four values passed straight to
 * the native constructor. It is the type that Surface3DCroSec.addLayer accepts. The wrapper owns
 * the native layer and deletes it in Dispose or its finalizer.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of one layer of the kernel's shell section: material, thickness, own bending stiffness, offset, material angle (rad).
public class Surface3DCroSecLayer : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal Surface3DCroSecLayer(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Surface3DCroSecLayer obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Surface3DCroSecLayer() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // Runs under the lock and clears the flag first, so a user Dispose and the finalizer never
    // delete twice.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Surface3DCroSecLayer(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// The material goes in as a handle, and a null material becomes a zero handle.
  /// </summary>
  public Surface3DCroSecLayer(Material material, double height, bool bending, double eccent, double direct) : this(quadariaPINVOKE.new_Surface3DCroSecLayer(Material.getCPtr(material), height, bending, eccent, direct), true) {
  }
}

}
