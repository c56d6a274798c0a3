/*
 * Holds a native pointer to a vector of beam section pointers as an opaque handle that can only be
 * passed back into native calls. It has no Dispose or finalizer, so it never frees that memory.
 */
namespace feb {
using System;
using System.Runtime.InteropServices;

  /// <summary>
  /// Opaque proxy of the kernel's vector of beam sections.
  /// </summary>
  public class SWIGTYPE_p_std__vectorT_Beam3DCroSecYZSymm_p_t {
    private HandleRef swigCPtr;

    internal SWIGTYPE_p_std__vectorT_Beam3DCroSecYZSymm_p_t(IntPtr cPtr, bool futureUse) {
      swigCPtr = new HandleRef(this, cPtr);
    }

    protected SWIGTYPE_p_std__vectorT_Beam3DCroSecYZSymm_p_t() {
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }

    internal static HandleRef getCPtr(SWIGTYPE_p_std__vectorT_Beam3DCroSecYZSymm_p_t obj) {
      // A null wrapper becomes a zero handle.
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }
  }
}
