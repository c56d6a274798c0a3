/*
 * Builds beam optimisation elements from a list of straight-line elements, a beam cross-section
 * family and a utilisation checker, optionally with a utilisation target. Each class in the chain
 * holds its own pointer, upcast once per level. In the Dispose chain only the most derived level
 * deletes an owned native object.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

public class CSOptiElementBeam : CSOptiElement_FamilyBased {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base constructor receives the pointer upcast to the family-based type, while this class
  /// keeps the beam pointer for its own native calls.
  /// </summary>
  internal CSOptiElementBeam(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.CSOptiElementBeam_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CSOptiElementBeam obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The beam-level delete runs first; it clears the shared flag, so the family-based and base
  /// levels only zero their handles.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_CSOptiElementBeam(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public CSOptiElementBeam(VectElemStraightLine elems, Beam3D_CSFamily cs_family, UtilChecker util_checker, double util_target) : this(quadariaPINVOKE.new_CSOptiElementBeam__SWIG_0(VectElemStraightLine.getCPtr(elems), Beam3D_CSFamily.getCPtr(cs_family), UtilChecker.getCPtr(util_checker), util_target), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Leaving out util_target selects a separate native factory, which supplies its own target
  /// value.
  /// </summary>
  public CSOptiElementBeam(VectElemStraightLine elems, Beam3D_CSFamily cs_family, UtilChecker util_checker) : this(quadariaPINVOKE.new_CSOptiElementBeam__SWIG_1(VectElemStraightLine.getCPtr(elems), Beam3D_CSFamily.getCPtr(cs_family), UtilChecker.getCPtr(util_checker)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
