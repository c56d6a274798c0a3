/*
 * Wraps a native visitor built from a model, load case indexes and a point count. visit hands it a
 * vector of elements, and native errors from construction or visiting come back as managed
 * exceptions.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's action visitor: collects the cross-section forces of elements for chosen load cases.
public class ActionVisitor : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal ActionVisitor(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ActionVisitor obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ActionVisitor() {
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
          quadariaPINVOKE.delete_ActionVisitor(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public ActionVisitor(Model model, VectIndexes lc_inds, int n_points) : this(quadariaPINVOKE.new_ActionVisitor(Model.getCPtr(model), VectIndexes.getCPtr(lc_inds), n_points), true) {
    // A native error set during the call is raised here as a managed exception, so a failed
    // construction never returns a proxy to the caller.
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Results stay in the native visitor; nothing is returned.
  /// </summary>
  public void visit(VectElem elems) {
    quadariaPINVOKE.ActionVisitor_visit(swigCPtr, VectElem.getCPtr(elems));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }
}

}
