/*
 * Wraps a native 3D truss element created in a model between two nodes. Its section index, angle,
 * count and three buckling values all pass straight to the native constructor. The wrapper keeps
 * its own pointer while the straight line base holds the upcast one, and Dispose deletes through
 * the truss's delete first.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's 3D truss.
public class Truss3D : ElementStraightLine {
  private HandleRef swigCPtr;

  internal Truss3D(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.Truss3D_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Truss3D obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    // The inherited flag is cleared before base.Dispose, so the base sees it as false.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Truss3D(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public Truss3D(Model femodel, Node n0, Node n1, int crosec_ind, double alpha, int lc_num, double bkl_y, double bkl_z, double bkl_lt) : this(quadariaPINVOKE.new_Truss3D(Model.getCPtr(femodel), Node.getCPtr(n0), Node.getCPtr(n1), crosec_ind, alpha, lc_num, bkl_y, bkl_z, bkl_lt), true) {
  }

}

}
