/*
 * Wraps a native energy evaluation for a Model, a ModelState and a load case lc. visit runs the
 * kernel over a model and rethrows any recorded error. elasticEnergy, axialEnergy and
 * bendingEnergy read values from the native object without that check; the last two take an
 * element index.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's strain energies of the elements in a state.
public class EnergyVisitor : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Public ownership flag; clearing it hands deletion of the native object elsewhere.
  /// </summary>
  public bool swigCMemOwn;

  internal EnergyVisitor(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(EnergyVisitor obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~EnergyVisitor() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_EnergyVisitor(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// model, state and lc are fixed at construction, while visit takes a model again as its own
  /// argument.
  /// </summary>
  public EnergyVisitor(Model model, ModelState state, int lc) : this(quadariaPINVOKE.new_EnergyVisitor(Model.getCPtr(model), ModelState.getCPtr(state), lc), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public void visit(Model model) {
    quadariaPINVOKE.EnergyVisitor_visit(swigCPtr, Model.getCPtr(model));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public double elasticEnergy() {
    // Returns whatever the native object currently holds, with no error check.
    return quadariaPINVOKE.EnergyVisitor_elasticEnergy(swigCPtr);
  }

  public double axialEnergy(int elem_ind) {
    // elem_ind is not range-checked here.
    return quadariaPINVOKE.EnergyVisitor_axialEnergy(swigCPtr, elem_ind);
  }

  public double bendingEnergy(int elem_ind) {
    return quadariaPINVOKE.EnergyVisitor_bendingEnergy(swigCPtr, elem_ind);
  }

}

}
