/*
 * Forwards the results-area entry points to the kernel: shell mesh results, resultants, stresses
 * and strains, line-field strategy objects, and streamline and iso-line tracing. Each method
 * resolves its handle arguments to kernel objects with O, LR or LV and wraps the result in a new
 * handle with P. Methods wrapped in Call turn a kernel exception into the pending exception and
 * return IntPtr.Zero; the unwrapped ones let the exception reach the caller directly. For line
 * tracing, a TriStream is built from a mesh and a point list and given nodal scalars or vectors;
 * its paths are then counted with TriStream_numberOfFlowPaths and read one at a time with
 * TriStream_flowpath.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using K = feb.kernel;

namespace feb {

/// <summary>
/// Entry points of the results area: shell mesh results, resultants, stresses and strains, line-field strategies, stream- and iso-lines.
/// </summary>
partial class quadariaPINVOKE {
  /// <summary>
  /// Resolves a handle to the List&lt;double&gt; it holds; every facs argument below goes through
  /// this, so the handle must refer to a List&lt;double&gt; and not to an array.
  /// </summary>
  static List<double> LR(HandleRef h) { return O<List<double>>(h); }
  /// <summary>
  /// Same as LR for point and direction lists; dirs, poss and the TriStream seed points must be
  /// List&lt;Vec3d&gt; handles.
  /// </summary>
  static List<K.Vec3d> LV(HandleRef h) { return O<List<K.Vec3d>>(h); }

  // ShellMesh results
  public static IntPtr ShellMesh_elementScalarResult(HandleRef h, HandleRef m, int tag, double z, int lc, double fac) { return Call(() => P(K.ShellResults.elementScalarResult(O<K.ShellMesh>(h), O<K.Model>(m), (SurfaceResultTag)tag, z, lc, fac))); }
  /// <summary>
  /// Unlike elementScalarResult, which takes one factor, this takes a list of factors, plus a
  /// layer; the two ints are cast to SurfaceResultTag and ValueDistributionType with no range
  /// check.
  /// </summary>
  public static IntPtr ShellMesh_nodalScalarResult(HandleRef h, HandleRef m, int tag, double z, HandleRef facs, int layer, int type) { return Call(() => P(K.ShellResults.nodalScalarResult(O<K.ShellMesh>(h), O<K.Model>(m), (SurfaceResultTag)tag, z, LR(facs), layer, (ValueDistributionType)type))); }
  public static IntPtr ShellMesh_nodalVectorResult(HandleRef h, HandleRef m, int tag, HandleRef facs) { return Call(() => P(K.ShellResults.nodalVectorResult(O<K.ShellMesh>(h), O<K.Model>(m), (SurfaceResultTag)tag, LR(facs)))); }
  /// <summary>
  /// Not wrapped in Call, so an exception from the kernel or from a wrong handle type propagates to
  /// the caller instead of becoming the pending exception; the same holds for the methods below
  /// down to TriMembrane3D_face.
  /// </summary>
  public static IntPtr ShellMesh_nodalPrincipalResult(HandleRef h, HandleRef m, HandleRef s, HandleRef facs) { return P(K.ShellResults.nodalPrincipalResult(O<K.ShellMesh>(h), O<K.Model>(m), O<K.Surface3DVecEvalStrategy>(s), LR(facs))); }
  public static IntPtr ShellMesh_nodalFlowDirResult(HandleRef h, HandleRef m, HandleRef dirs, HandleRef poss, double z, HandleRef facs, double theta) { return P(K.ShellResults.nodalFlowDirResult(O<K.ShellMesh>(h), O<K.Model>(m), LV(dirs), LV(poss), z, LR(facs), theta)); }
  public static IntPtr ShellMesh_elementResultants(HandleRef h, HandleRef m, HandleRef facs) { return P(K.ShellResults.elementResultants(O<K.ShellMesh>(h), O<K.Model>(m), LR(facs))); }
  public static IntPtr ShellMesh_elementSigEps(HandleRef h, HandleRef m, double z, HandleRef facs, int layer) { return P(K.ShellResults.elementSigEps(O<K.ShellMesh>(h), O<K.Model>(m), z, LR(facs), layer)); }
  /// <summary>
  /// Returns the vertex Id as a plain int, so no handle is created and nothing needs freeing.
  /// </summary>
  public static int Vertex_ind(HandleRef h) { return O<K.Vertex>(h).Id; }
  public static IntPtr Vec3d_princ(HandleRef h) { return P(O<K.Vec3d>(h).princ()); }
  public static IntPtr TriMembrane3D_face(HandleRef h) { return P(K.ShellResults.face(O<K.TriElement>(h))); }

  // Resultants, stresses and strains
  public static void delete_Surface3DResultants(HandleRef h) { Free(h); }
  public static IntPtr Surface3DResultants_N(HandleRef h) { return P(O<K.Surface3DResultants>(h).N()); }
  public static IntPtr Surface3DResultants_M(HandleRef h) { return P(O<K.Surface3DResultants>(h).M()); }
  public static IntPtr Surface3DResultants_V(HandleRef h) { return P(O<K.Surface3DResultants>(h).V()); }
  public static void delete_Surface3DSigEps(HandleRef h) { Free(h); }
  /// <summary>
  /// Builds a new Vec3d from the sig field, so the returned handle refers to that new object and
  /// not to the Surface3DSigEps itself; eps works the same way.
  /// </summary>
  public static IntPtr Surface3DSigEps_sig(HandleRef h) { return P(new K.Vec3d(O<K.Surface3DSigEps>(h).sig)); }
  public static IntPtr Surface3DSigEps_eps(HandleRef h) { return P(new K.Vec3d(O<K.Surface3DSigEps>(h).eps)); }
  public static IntPtr Surface3DSigEps_sig_princ(HandleRef h) { return P(O<K.Surface3DSigEps>(h).sig_princ()); }
  public static IntPtr Surface3DSigEps_eps_princ(HandleRef h) { return P(O<K.Surface3DSigEps>(h).eps_princ()); }

  // Line-field strategies
  public static void delete_Surface3DVecEvalStrategy(HandleRef h) { Free(h); }
  /// <summary>
  /// A handle here refers to the managed object itself, and O&lt;T&gt; resolves it as whatever type
  /// the caller asks for, so the derived-class handle already works as the base-class handle and is
  /// returned unchanged.
  /// </summary>
  public static IntPtr Surface3dFirstPrincipalKapa_SWIGUpcast(IntPtr p) { return p; }
  public static IntPtr Surface3dSecondPrincipalKapa_SWIGUpcast(IntPtr p) { return p; }
  public static IntPtr Surface3dFirstPrincipalStress_SWIGUpcast(IntPtr p) { return p; }
  public static IntPtr Surface3dSecondPrincipalStress_SWIGUpcast(IntPtr p) { return p; }
  public static IntPtr Surface3dTransverseShear_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_Surface3dFirstPrincipalKapa(HandleRef h) { Free(h); }
  public static void delete_Surface3dSecondPrincipalKapa(HandleRef h) { Free(h); }
  public static void delete_Surface3dFirstPrincipalStress(HandleRef h) { Free(h); }
  public static void delete_Surface3dSecondPrincipalStress(HandleRef h) { Free(h); }
  public static void delete_Surface3dTransverseShear(HandleRef h) { Free(h); }
  /// <summary>
  /// Each constructor takes the same int l; the stress strategies also take z, which is passed
  /// through unchanged.
  /// </summary>
  public static IntPtr new_Surface3dFirstPrincipalKapa(int l) { return P(new K.Surface3dFirstPrincipalKapa(l)); }
  public static IntPtr new_Surface3dSecondPrincipalKapa(int l) { return P(new K.Surface3dSecondPrincipalKapa(l)); }
  public static IntPtr new_Surface3dFirstPrincipalStress(int l, double z) { return P(new K.Surface3dFirstPrincipalStress(l, z)); }
  public static IntPtr new_Surface3dSecondPrincipalStress(int l, double z) { return P(new K.Surface3dSecondPrincipalStress(l, z)); }
  public static IntPtr new_Surface3dTransverseShear(int l) { return P(new K.Surface3dTransverseShear(l)); }

  // Stream- and iso-lines
  public static void delete_FlowPathPos(HandleRef h) { Free(h); }
  /// <summary>
  /// Wraps the pos_disp member in a handle of its own, which is freed separately from the
  /// FlowPathPos handle.
  /// </summary>
  public static IntPtr FlowPathPos_pos_disp_get(HandleRef h) { return P(O<K.FlowPathPos>(h).pos_disp); }
  public static void delete_TriStream(HandleRef h) { Free(h); }
  /// <summary>
  /// This overload passes 0 for the layer count; SWIG_1 passes it explicitly, and SWIG_2 calls a
  /// different constructor with iteration count, tolerance and da.
  /// </summary>
  public static IntPtr new_TriStream__SWIG_0(HandleRef m, HandleRef x) { return P(new K.TriStream(O<K.Mesh>(m), LV(x), 0)); }
  public static IntPtr new_TriStream__SWIG_1(HandleRef m, HandleRef x, int layers) { return P(new K.TriStream(O<K.Mesh>(m), LV(x), layers)); }
  public static IntPtr new_TriStream__SWIG_2(HandleRef m, HandleRef x, int it, double tol, double da) { return P(new K.TriStream(O<K.Mesh>(m), LV(x), it, tol, da)); }
  public static void TriStream_addNodalScals(HandleRef h, HandleRef s) { O<K.TriStream>(h).addNodalScals(LR(s)); }
  public static void TriStream_addNodalVecs(HandleRef h, HandleRef v) { O<K.TriStream>(h).addNodalVecs(LV(v)); }
  public static void TriStream_traceNodalDirections(HandleRef h, int i, HandleRef a, HandleRef b, double L, int n, bool bidir) { O<K.TriStream>(h).traceNodalDirections(i, O<K.Vec3d>(a), O<K.Vec3d>(b), L, n, bidir); }
  public static IntPtr TriStream_traceIsoLine__SWIG_0(HandleRef h, int i, HandleRef a, HandleRef b) { return P(O<K.TriStream>(h).traceIsoLine(i, O<K.Vec3d>(a), O<K.Vec3d>(b))); }
  public static IntPtr TriStream_traceIsoLine__SWIG_1(HandleRef h, int i, double c) { return P(O<K.TriStream>(h).traceIsoLine(i, c)); }
  public static int TriStream_numberOfFlowPaths(HandleRef h) { return O<K.TriStream>(h).numberOfFlowPaths(); }
  /// <summary>
  /// Copies the path returned by flowpath(i) into a new List, so the returned handle refers to a
  /// list that belongs to the caller.
  /// </summary>
  public static IntPtr TriStream_flowpath(HandleRef h, int i) { return P(new List<K.FlowPathPos>(O<K.TriStream>(h).flowpath(i))); }
}
}
