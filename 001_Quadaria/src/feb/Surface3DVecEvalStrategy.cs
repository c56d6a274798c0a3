/*
 * Serves as the base wrapper for native vector fields passed to ShellMesh.nodalPrincipalResult. It
 * has no public constructor and no members beyond disposal. The derived field classes create the
 * native objects, hand their upcast pointer to this class, and clear its shared ownership flag
 * before this Dispose runs.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of a vector field of shell elements for line tracing (ShellMesh.nodalPrincipalResult).
public class Surface3DVecEvalStrategy : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal Surface3DVecEvalStrategy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Surface3DVecEvalStrategy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Surface3DVecEvalStrategy() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // When a derived class has already run, the flag is false here, so only the handle is zeroed.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Surface3DVecEvalStrategy(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

}

}
