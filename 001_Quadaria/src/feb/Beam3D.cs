/*
 * Creates a native 3D beam between two nodes with the given section index, alpha, lc_num, end
 * eccentricities and bkl values. The beam is reached through the ElementStraightLine base via an
 * upcast pointer.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's 3D beam.
public class Beam3D : ElementStraightLine {
  private HandleRef swigCPtr;

  internal Beam3D(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.Beam3D_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Beam3D obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Clears ownership before the base Dispose runs, so only this level deletes the native beam.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Beam3D(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Unlike the analysis proxies, no pending native error is checked after construction.
  /// </summary>
  public Beam3D(Model femodel, Node n0, Node n1, int crosec_ind, double alpha, int lc_num, Eccentricity ecc0, Eccentricity ecc1, double bkl_y, double bkl_z, double bkl_lt) : this(quadariaPINVOKE.new_Beam3D(Model.getCPtr(femodel), Node.getCPtr(n0), Node.getCPtr(n1), crosec_ind, alpha, lc_num, Eccentricity.getCPtr(ecc0), Eccentricity.getCPtr(ecc1), bkl_y, bkl_z, bkl_lt), true) {
  }

}

}
