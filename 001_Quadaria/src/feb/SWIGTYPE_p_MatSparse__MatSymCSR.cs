namespace feb {
using System;
using System.Runtime.InteropServices;

  /// <summary>
  /// Opaque proxy of a symmetric sparse matrix (CSR, upper triangle) of the kernel.
  /// </summary>
  public class SWIGTYPE_p_MatSparse__MatSymCSR {
    private HandleRef swigCPtr;

    internal SWIGTYPE_p_MatSparse__MatSymCSR(IntPtr cPtr, bool futureUse) {
      swigCPtr = new HandleRef(this, cPtr);
    }

    protected SWIGTYPE_p_MatSparse__MatSymCSR() {
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }

    internal static HandleRef getCPtr(SWIGTYPE_p_MatSparse__MatSymCSR obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }
  }
}
