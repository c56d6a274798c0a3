/*
 * Holds a native constraint pointer without owning it; there is no Dispose, so nothing is deleted
 * here.
 */
namespace feb {
using System;
using System.Runtime.InteropServices;

  /// <summary>
  /// Opaque proxy of a constraint of the kernel.
  /// </summary>
  public class SWIGTYPE_p_Constraint {
    private HandleRef swigCPtr;

    /// <summary>
    /// futureUse is ignored.
    /// </summary>
    internal SWIGTYPE_p_Constraint(IntPtr cPtr, bool futureUse) {
      swigCPtr = new HandleRef(this, cPtr);
    }

    /// <summary>
    /// Gives subclasses a zero handle.
    /// </summary>
    protected SWIGTYPE_p_Constraint() {
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }

    internal static HandleRef getCPtr(SWIGTYPE_p_Constraint obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }
  }
}
