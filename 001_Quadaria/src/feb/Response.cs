/*
 * Wraps a native response object built from a Deform analysis and forwards queries about it, such
 * as maximum displacements and dead weight, to quadariaPINVOKE using the stored native pointer.
 * Objects from the public constructors own their native counterpart and delete it on Dispose or
 * finalization. analysis() and model() return non-owning wrappers, or null for a zero pointer.
 * Only construction, assign and copy check the native pending-exception slot; the query and update
 * methods return native results unchecked.
 */
using System;
using System.Runtime.InteropServices;

namespace feb {
public class Response : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True only for wrappers that must delete the native object; Dispose clears it before the delete
  /// so the delete runs at most once.
  /// </summary>
  public bool swigCMemOwn;

  internal Response(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Response obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Response() {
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
          quadariaPINVOKE.delete_Response(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Passes the analysis pointer to native code; a null analysis becomes a zero handle via getCPtr.
  /// </summary>
  public Response(Deform analysis) : this(quadariaPINVOKE.new_Response__SWIG_1(Deform.getCPtr(analysis)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public Response(Response arg) : this(quadariaPINVOKE.new_Response__SWIG_2(Response.getCPtr(arg)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public Response assign(Response arg) {
    // The returned wrapper does not own its native object, so disposing it deletes nothing.
    Response ret = new Response(quadariaPINVOKE.Response_assign(swigCPtr, Response.getCPtr(arg)), false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual Response clone(SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    IntPtr cPtr = quadariaPINVOKE.Response_clone__SWIG_0(swigCPtr, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    Response ret = (cPtr == IntPtr.Zero) ? null : new Response(cPtr, false);
    return ret;
  }

  public virtual Response clone() {
    IntPtr cPtr = quadariaPINVOKE.Response_clone__SWIG_1(swigCPtr);
    Response ret = (cPtr == IntPtr.Zero) ? null : new Response(cPtr, false);
    return ret;
  }

  public virtual void copy(Response orig) {
    quadariaPINVOKE.Response_copy(swigCPtr, Response.getCPtr(orig));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public Deform analysis() {
    IntPtr cPtr = quadariaPINVOKE.Response_analysis(swigCPtr);
    // Returns null for a zero pointer; otherwise a wrapper that does not own the Deform, so
    // disposing it leaves the analysis intact.
    Deform ret = (cPtr == IntPtr.Zero) ? null : new Deform(cPtr, false);
    return ret;
  }

  public Model model() {
    IntPtr cPtr = quadariaPINVOKE.Response_model(swigCPtr);
    Model ret = (cPtr == IntPtr.Zero) ? null : new Model(cPtr, false);
    return ret;
  }

  public void setDisplacementProjector(Vec3dProjector projector) {
    quadariaPINVOKE.Response_setDisplacementProjector(swigCPtr, Vec3dProjector.getCPtr(projector));
  }

  /// <summary>
  /// Overload without a load-case argument; the lc overload below passes one through, and how
  /// either result is computed is decided on the native side.
  /// </summary>
  public double maxNodalDisplacement() {
    double ret = quadariaPINVOKE.Response_maxNodalDisplacement__SWIG_0(swigCPtr);
    return ret;
  }

  public double maxNodalDisplacement(int lc) {
    double ret = quadariaPINVOKE.Response_maxNodalDisplacement__SWIG_1(swigCPtr, lc);
    return ret;
  }

  public double maxDisplacement() {
    double ret = quadariaPINVOKE.Response_maxDisplacement__SWIG_0(swigCPtr);
    return ret;
  }

  public double maxDisplacement(int lc) {
    double ret = quadariaPINVOKE.Response_maxDisplacement__SWIG_1(swigCPtr, lc);
    return ret;
  }

  public double deadWeight(int lc) {
    double ret = quadariaPINVOKE.Response_deadWeight(swigCPtr, lc);
    return ret;
  }

  public int updateMemberForces() {
    // Returns the native int result as is; no pending-exception check follows this call.
    int ret = quadariaPINVOKE.Response_updateMemberForces(swigCPtr);
    return ret;
  }

  public int updateNodalDisplacements() {
    int ret = quadariaPINVOKE.Response_updateNodalDisplacements(swigCPtr);
    return ret;
  }

  public void touch() {
    quadariaPINVOKE.Response_touch(swigCPtr);
  }

}
}
