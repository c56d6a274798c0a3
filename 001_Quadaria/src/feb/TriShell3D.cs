/*
 * Wraps a native flat triangular shell element under the membrane wrapper. The membrane base
 * receives the pointer upcast to the membrane type, while this class keeps the original pointer.
 * Dispose deletes through the shell's own delete and clears the inherited flag, then runs the
 * membrane's Dispose.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's flat triangular shell.
public class TriShell3D : TriMembrane3D {
  private HandleRef swigCPtr;

  internal TriShell3D(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.TriShell3D_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(TriShell3D obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_TriShell3D(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// This overload selects the section by index in a model.
  /// </summary>
  public TriShell3D(Model femodel, Vertex v0, Vertex v1, Vertex v2, int crosec_ind, Vec3d x_dir, Vec3d z_dir) : this(quadariaPINVOKE.new_TriShell3D__SWIG_0(Model.getCPtr(femodel), Vertex.getCPtr(v0), Vertex.getCPtr(v1), Vertex.getCPtr(v2), crosec_ind, Vec3d.getCPtr(x_dir), Vec3d.getCPtr(z_dir)), true) {
  }

  /// <summary>
  /// This overload takes a section object and no model.
  /// </summary>
  public TriShell3D(Vertex v0, Vertex v1, Vertex v2, ElementCroSec crosec, Vec3d x_dir, Vec3d z_dir) : this(quadariaPINVOKE.new_TriShell3D__SWIG_1(Vertex.getCPtr(v0), Vertex.getCPtr(v1), Vertex.getCPtr(v2), ElementCroSec.getCPtr(crosec), Vec3d.getCPtr(x_dir), Vec3d.getCPtr(z_dir)), true) {
  }

}

}
