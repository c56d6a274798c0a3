/*
 * Wraps a native 3D spring element under the straight line element wrapper. The base receives the
 * pointer converted by the upcast call, while this class keeps the original pointer for its own
 * calls and its delete. Both public constructors create a native spring that this wrapper owns.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's 3D spring.
public class Spring3D : ElementStraightLine {
  private HandleRef swigCPtr;

  internal Spring3D(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.Spring3D_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Spring3D obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Deletes through the spring's own delete and clears the inherited ownership flag first, so
  /// base.Dispose finds the flag already false.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Spring3D(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// One overload picks the section by index in the model, the other takes a section object and no
  /// model. Both pass x, y, z and alpha straight through.
  /// </summary>
  public Spring3D(Model femodel, Node n0, Node n1, int crosec_ind, double x, double y, double z, double alpha) : this(quadariaPINVOKE.new_Spring3D__SWIG_0(Model.getCPtr(femodel), Node.getCPtr(n0), Node.getCPtr(n1), crosec_ind, x, y, z, alpha), true) {
  }

  public Spring3D(Node n0, Node n1, Spring3DCroSec crosec, double x, double y, double z, double alpha) : this(quadariaPINVOKE.new_Spring3D__SWIG_1(Node.getCPtr(n0), Node.getCPtr(n1), Spring3DCroSec.getCPtr(crosec), x, y, z, alpha), true) {
  }

}

}
