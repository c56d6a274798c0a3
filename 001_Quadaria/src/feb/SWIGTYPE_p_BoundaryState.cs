namespace feb {
using System;
using System.Runtime.InteropServices;

  /// <summary>
  /// Opaque proxy of the kernel's boundary state of an element end (element states).
  /// </summary>
  public class SWIGTYPE_p_BoundaryState {
    private HandleRef swigCPtr;

    internal SWIGTYPE_p_BoundaryState(IntPtr cPtr, bool futureUse) {
      swigCPtr = new HandleRef(this, cPtr);
    }

    protected SWIGTYPE_p_BoundaryState() {
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }

    internal static HandleRef getCPtr(SWIGTYPE_p_BoundaryState obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }
  }
}
