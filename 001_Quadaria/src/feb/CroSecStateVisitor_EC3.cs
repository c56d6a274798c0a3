/*
 * Visitor over cross-section states that forwards each visit to a native visitor. The compiler
 * picks the native overload from the declared type of the state argument. It exposes util and calc
 * detail objects as properties that read and write native fields. Every visit rethrows an
 * exception left pending by the native call, so native errors surface before the method returns.
 * It keeps its own native pointer alongside the upcast one held by CroSecStateVisitor, and Dispose
 * deletes through its own pointer before calling the base.
 */
namespace feb
{

using System;
using System.Runtime.InteropServices;

public class CroSecStateVisitor_EC3 : CroSecStateVisitor {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base stores the upcast pointer, while cPtr is kept here for the calls that need the
  /// derived native type.
  /// </summary>
  internal CroSecStateVisitor_EC3(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.CroSecStateVisitor_EC3_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CroSecStateVisitor_EC3 obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_CroSecStateVisitor_EC3(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // swigCMemOwn is already false at this point, so the base only clears its handle and does
      // not delete again.
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// The new native visitor is owned, so Dispose or the finalizer deletes it.
  /// </summary>
  public CroSecStateVisitor_EC3() : this(quadariaPINVOKE.new_CroSecStateVisitor_EC3(), true) {
  }

  public UtilDetailsEC3 util { 
    set {
      // A null value reaches the native field as a zero pointer.
      quadariaPINVOKE.CroSecStateVisitor_EC3_util_set(swigCPtr, UtilDetailsEC3.getCPtr(value));
    } 
    get {
      IntPtr cPtr = quadariaPINVOKE.CroSecStateVisitor_EC3_util_get(swigCPtr);
      // A zero pointer reads back as null. Otherwise the wrapper does not own the details, so
      // disposing it frees nothing.
      return (cPtr == IntPtr.Zero) ? null : new UtilDetailsEC3(cPtr, false);
    }
  }

  public CalcDetailsEC3 calc { 
    set {
      quadariaPINVOKE.CroSecStateVisitor_EC3_calc_set(swigCPtr, CalcDetailsEC3.getCPtr(value));
    } 
    get {
      IntPtr cPtr = quadariaPINVOKE.CroSecStateVisitor_EC3_calc_get(swigCPtr);
      // As with util, the returned wrapper is non-owning, and a zero pointer becomes null.
      return (cPtr == IntPtr.Zero) ? null : new CalcDetailsEC3(cPtr, false);
    }
  }

  /// <summary>
  /// The two Simplified states are reachable only through opaque pointer types. The other four
  /// states have full wrapper classes.
  /// </summary>
  public override void visit(SWIGTYPE_p_CroSecDesign__CroSecStateImp_LinearElastic_Beam_EC3_Simplified state) {
    quadariaPINVOKE.CroSecStateVisitor_EC3_visit__SWIG_0(swigCPtr, SWIGTYPE_p_CroSecDesign__CroSecStateImp_LinearElastic_Beam_EC3_Simplified.getCPtr(state));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public override void visit(SWIGTYPE_p_CroSecDesign__CroSecStateImp_Plastic_Beam_EC3_Simplified state) {
    quadariaPINVOKE.CroSecStateVisitor_EC3_visit__SWIG_1(swigCPtr, SWIGTYPE_p_CroSecDesign__CroSecStateImp_Plastic_Beam_EC3_Simplified.getCPtr(state));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public override void visit(CroSecStateImp_LinearElastic_Beam_EC3 state) {
    quadariaPINVOKE.CroSecStateVisitor_EC3_visit__SWIG_2(swigCPtr, CroSecStateImp_LinearElastic_Beam_EC3.getCPtr(state));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public override void visit(CroSecStateImp_Plastic_Beam_EC3 state) {
    quadariaPINVOKE.CroSecStateVisitor_EC3_visit__SWIG_3(swigCPtr, CroSecStateImp_Plastic_Beam_EC3.getCPtr(state));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The shell states go through the same visitor, so this class handles beam and shell states
  /// alike.
  /// </summary>
  public override void visit(CroSecStateImp_LinearElastic_Shell state) {
    quadariaPINVOKE.CroSecStateVisitor_EC3_visit__SWIG_4(swigCPtr, CroSecStateImp_LinearElastic_Shell.getCPtr(state));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public override void visit(CroSecStateImp_Plastic_Shell state) {
    quadariaPINVOKE.CroSecStateVisitor_EC3_visit__SWIG_5(swigCPtr, CroSecStateImp_Plastic_Shell.getCPtr(state));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }
}

}
