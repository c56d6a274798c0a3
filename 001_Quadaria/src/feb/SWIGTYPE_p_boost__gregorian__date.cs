namespace feb {
using System;
using System.Runtime.InteropServices;

  /// <summary>
  /// Opaque proxy of a calendar date of the kernel (licence dates, compiled_at).
  /// </summary>
  public class SWIGTYPE_p_boost__gregorian__date {
    private HandleRef swigCPtr;

    internal SWIGTYPE_p_boost__gregorian__date(IntPtr cPtr, bool futureUse) {
      swigCPtr = new HandleRef(this, cPtr);
    }

    protected SWIGTYPE_p_boost__gregorian__date() {
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }

    internal static HandleRef getCPtr(SWIGTYPE_p_boost__gregorian__date obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }
  }
}
