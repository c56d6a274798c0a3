/*
 * Carries a native cross-section state pointer between native calls. It has no Dispose or
 * finalizer, so it never deletes the object.
 */
namespace feb {
using System;
using System.Runtime.InteropServices;

  /// <summary>
  /// Opaque proxy of a cross-section state implementation of the kernel (LinearElastic_Beam_EC3_Simplified).
  /// </summary>
  public class SWIGTYPE_p_CroSecDesign__CroSecStateImp_LinearElastic_Beam_EC3_Simplified {
    private HandleRef swigCPtr;

    /// <summary>
    /// futureUse is accepted but unused.
    /// </summary>
    internal SWIGTYPE_p_CroSecDesign__CroSecStateImp_LinearElastic_Beam_EC3_Simplified(IntPtr cPtr, bool futureUse) {
      swigCPtr = new HandleRef(this, cPtr);
    }

    /// <summary>
    /// Subclasses start from a zero handle.
    /// </summary>
    protected SWIGTYPE_p_CroSecDesign__CroSecStateImp_LinearElastic_Beam_EC3_Simplified() {
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }

    /// <summary>
    /// Returns a zero pointer for null, so callers get no NullReferenceException here.
    /// </summary>
    internal static HandleRef getCPtr(SWIGTYPE_p_CroSecDesign__CroSecStateImp_LinearElastic_Beam_EC3_Simplified obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }
  }
}
