/*
 * Wraps a native UTF-16 string pointer in a HandleRef that interop calls read through getCPtr.
 */
namespace feb {
using System;
using System.Runtime.InteropServices;

  /// <summary>
  /// Opaque proxy of a UTF-16 string of the kernel.
  /// </summary>
  public class SWIGTYPE_p_std__u16string {
    private HandleRef swigCPtr;

    internal SWIGTYPE_p_std__u16string(IntPtr cPtr, bool futureUse) {
      swigCPtr = new HandleRef(this, cPtr);
    }

    protected SWIGTYPE_p_std__u16string() {
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }

    /// <summary>
    /// A null proxy yields a zero handle, so a native call gets a null pointer instead of throwing.
    /// </summary>
    internal static HandleRef getCPtr(SWIGTYPE_p_std__u16string obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }
  }
}
