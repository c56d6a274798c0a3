/*
 * Base visitor over the kernel's kinds of cross-section state. It has one virtual visit overload
 * per kind, and each is empty here. A subclass overrides only the kinds it handles and is passed
 * to CroSecState.accept.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's visitor over the cross-section state implementations.
public class CroSecStateVisitor : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Public ownership flag; Dispose deletes the native visitor only while it is true.
  /// </summary>
  public bool swigCMemOwn;

  internal CroSecStateVisitor(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CroSecStateVisitor obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~CroSecStateVisitor() {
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
          quadariaPINVOKE.delete_CroSecStateVisitor(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Two overloads take opaque pointer types instead of proxy classes.
  /// </summary>
  public virtual void visit(SWIGTYPE_p_CroSecDesign__CroSecStateImp_LinearElastic_Beam_EC3_Simplified state) {
  }

  public virtual void visit(SWIGTYPE_p_CroSecDesign__CroSecStateImp_Plastic_Beam_EC3_Simplified state) {
  }

  /// <summary>
  /// Empty by default, so a kind that is not overridden is ignored.
  /// </summary>
  public virtual void visit(CroSecStateImp_LinearElastic_Beam_EC3 state) {
  }

  public virtual void visit(CroSecStateImp_Plastic_Beam_EC3 state) {
  }

  public virtual void visit(CroSecStateImp_LinearElastic_Shell state) {
  }

  public virtual void visit(CroSecStateImp_Plastic_Shell state) {
  }
}

}
