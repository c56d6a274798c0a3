/*
 * Variant of EnergyVisitor built with an extra n, which goes to the kernel along with the model,
 * state and load case. visit and the energy getters are inherited and act through the base's
 * upcast handle.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's strain energies integrated along the elements.
public class EnergyNumericIntegrationVisitor : EnergyVisitor {
  private HandleRef swigCPtr;

  internal EnergyNumericIntegrationVisitor(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.EnergyNumericIntegrationVisitor_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(EnergyNumericIntegrationVisitor obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // Deletes via this level's entry point and clears the flag before base.Dispose runs.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_EnergyNumericIntegrationVisitor(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Uses its own native constructor instead of EnergyVisitor's, so the base proxy wraps the upcast
  /// of the object made here.
  /// </summary>
  public EnergyNumericIntegrationVisitor(Model model, int n, ModelState state, int lc) : this(quadariaPINVOKE.new_EnergyNumericIntegrationVisitor(Model.getCPtr(model), n, ModelState.getCPtr(state), lc), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
