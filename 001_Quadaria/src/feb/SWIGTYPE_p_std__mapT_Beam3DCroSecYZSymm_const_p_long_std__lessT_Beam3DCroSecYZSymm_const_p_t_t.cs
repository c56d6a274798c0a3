/*
 * Keeps a pointer to a native map for use in native calls. Having no Dispose or finalizer, this
 * proxy never frees the map.
 */
namespace feb {
using System;
using System.Runtime.InteropServices;

  /// <summary>
  /// Opaque proxy of the kernel's map beam section -> uid.
  /// </summary>
  public class SWIGTYPE_p_std__mapT_Beam3DCroSecYZSymm_const_p_long_std__lessT_Beam3DCroSecYZSymm_const_p_t_t {
    private HandleRef swigCPtr;

    /// <summary>
    /// futureUse plays no part.
    /// </summary>
    internal SWIGTYPE_p_std__mapT_Beam3DCroSecYZSymm_const_p_long_std__lessT_Beam3DCroSecYZSymm_const_p_t_t(IntPtr cPtr, bool futureUse) {
      swigCPtr = new HandleRef(this, cPtr);
    }

    /// <summary>
    /// The protected constructor leaves subclasses with a zero handle.
    /// </summary>
    protected SWIGTYPE_p_std__mapT_Beam3DCroSecYZSymm_const_p_long_std__lessT_Beam3DCroSecYZSymm_const_p_t_t() {
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }

    /// <summary>
    /// Maps null to a zero pointer instead of dereferencing it.
    /// </summary>
    internal static HandleRef getCPtr(SWIGTYPE_p_std__mapT_Beam3DCroSecYZSymm_const_p_long_std__lessT_Beam3DCroSecYZSymm_const_p_t_t obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }
  }
}
