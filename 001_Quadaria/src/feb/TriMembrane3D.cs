/*
 * Wraps a native flat triangular membrane element built in a model from three vertexes, a section
 * index, and x and z direction vectors. ShellMesh.add takes this type and ShellMesh.elem returns
 * it, and TriShell3D derives from it. coosysDisplaced and face return wrappers that the caller
 * owns.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's flat triangular membrane.
public class TriMembrane3D : Element {
  private HandleRef swigCPtr;

  internal TriMembrane3D(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.TriMembrane3D_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(TriMembrane3D obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    // Deletes through the membrane's own delete, then clears the inherited flag before
    // base.Dispose runs.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_TriMembrane3D(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public TriMembrane3D(Model femodel, Vertex v0, Vertex v1, Vertex v2, int crosec_ind, Vec3d x_dir, Vec3d z_dir) : this(quadariaPINVOKE.new_TriMembrane3D(Model.getCPtr(femodel), Vertex.getCPtr(v0), Vertex.getCPtr(v1), Vertex.getCPtr(v2), crosec_ind, Vec3d.getCPtr(x_dir), Vec3d.getCPtr(z_dir)), true) {
  }

  /// <summary>
  /// The three points go in as handles, and the returned coordinate system is owned by the caller.
  /// </summary>
  public CooSys coosysDisplaced(Vec3d p0, Vec3d p1, Vec3d p2) {
    return new CooSys(quadariaPINVOKE.TriMembrane3D_coosysDisplaced(swigCPtr, Vec3d.getCPtr(p0), Vec3d.getCPtr(p1), Vec3d.getCPtr(p2)), true);
  }

  public TriFace face() {
    // The returned face wrapper owns its native object.
    return new TriFace(quadariaPINVOKE.TriMembrane3D_face(swigCPtr), true);
  }

}

}
