namespace feb {
using System;
using System.Runtime.InteropServices;

  /// <summary>
  /// Opaque proxy of the kernel's dof mapper (the numbering of the equations of a model).
  /// </summary>
  public class SWIGTYPE_p_Mapper {
    private HandleRef swigCPtr;

    internal SWIGTYPE_p_Mapper(IntPtr cPtr, bool futureUse) {
      swigCPtr = new HandleRef(this, cPtr);
    }

    protected SWIGTYPE_p_Mapper() {
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }

    internal static HandleRef getCPtr(SWIGTYPE_p_Mapper obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }
  }
}
