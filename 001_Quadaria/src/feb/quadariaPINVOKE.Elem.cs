/*
 * Exposes the element side of the kernel (materials, cross sections and section spaces, section
 * strains, visitors, elements, element and point states, buckling lengths and the element
 * designer) as flat static entry points that take HandleRef arguments and return IntPtr handles or
 * plain values. Each entry point turns its handles into kernel objects through O<T> or one of the
 * short typed helpers declared beside it (CE, CB, CES, CPSt and others), calls one kernel member,
 * and hands object results to P. Many entry points run their work inside Call, while most plain
 * getters and setters call the kernel directly. Overloads with fewer parameters mostly fill in
 * fixed defaults: load case 0, direction 0, eccentric position true, or zero moments and forces.
 * Point states for an element, a load case and an axial position are all built through the single
 * helper CPS, so every path that samples an element's interior shares one construction rule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using feb.kernel;

namespace feb {

// Entry points of the element area: materials, cross sections, elements, element and point states.
partial class quadariaPINVOKE {
  /// <summary>
  /// Reads the handle as the object map handed to every clone and copy overload that takes one. The
  /// overloads without a map pass null in its place instead of calling this helper, so the kernel's
  /// clone and copy methods see both cases.
  /// </summary>
  static Dictionary<object, object> CMap(HandleRef h) { return O<Dictionary<object, object>>(h); }
  /// <summary>
  /// Hands P a newly constructed Vec3d built from v, not v itself. The returned handle therefore
  /// never refers to the instance passed in, such as a section's ecc field or an element's boundary
  /// position, and code working through that handle cannot reach the kernel object's own field.
  /// </summary>
  static IntPtr CV(kernel.Vec3d v) { return P(new kernel.Vec3d(v)); }
  /// <summary>
  /// Array.Clone gives a new array with the same doubles, so writes through the returned handle do
  /// not reach the element's or state's own array (nII, dispNat, fintNat, disp, f). Entry points
  /// that pass an array field straight to P do not go through this clone.
  /// </summary>
  static IntPtr CArr(double[] a) { return P((double[])a.Clone()); }
  static kernel.ElementStraightLine CSL(HandleRef h) { return O<kernel.ElementStraightLine>(h); }
  /// <summary>
  /// Picks the model state of load case lc from the model's states collection. Every entry point
  /// that takes a model handle and a load case index resolves the pair here, so all of them read
  /// the same state for the same index.
  /// </summary>
  static kernel.ModelState CMS(HandleRef m, int lc) { return O<kernel.Model>(m).states[lc]; }
  /// <summary>
  /// The explicit cast to ElementStraightLine throws InvalidCastException for any element that is
  /// not one. Point states can therefore be taken only on straight-line elements, even when the
  /// entry point accepted a general Element handle. The element state of the model state comes from
  /// stateOf, and pos and ecc are passed through unchanged.
  /// </summary>
  static kernel.PointState CPS(kernel.Element e, kernel.ModelState ms, double pos, bool ecc) { return new kernel.PointState(pos, e, ((kernel.ElementStraightLine)e).stateOf(ms), ecc); }

  // Material
  public static IntPtr Material_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_Material(HandleRef h) { Free(h); }
  /// <summary>
  /// Copies o into h and returns a handle to whatever copy returns. ElementCroSec_assign and
  /// Element_assign instead return a handle to the target itself.
  /// </summary>
  public static IntPtr Material_assign(HandleRef h, HandleRef o) { return Call(() => P(O<kernel.Material>(h).copy(O<kernel.Material>(o)))); }
  /// <summary>
  /// The map handle m is accepted but never read, so both copy overloads behave the same.
  /// </summary>
  public static void Material_copy__SWIG_0(HandleRef h, HandleRef o, HandleRef m) { Call(() => O<kernel.Material>(h).copy(O<kernel.Material>(o))); }
  public static void Material_copy__SWIG_1(HandleRef h, HandleRef o) { Call(() => O<kernel.Material>(h).copy(O<kernel.Material>(o))); }
  /// <summary>
  /// The overload with an argument calls ind(i); the one without reads the ind_ field directly.
  /// </summary>
  public static int Material_ind__SWIG_0(HandleRef h, int i) { return O<kernel.Material>(h).ind(i); }
  public static int Material_ind__SWIG_1(HandleRef h) { return O<kernel.Material>(h).ind_; }
  /// <summary>
  /// The stress input arrives as a Vec3d handle, and the result of stress is passed to P as
  /// returned.
  /// </summary>
  public static IntPtr Material_stress(HandleRef h, HandleRef s) { return Call(() => P(O<kernel.Material>(h).stress(O<kernel.Vec3d>(s)))); }
  public static IntPtr Material_stiff(HandleRef h) { return P(O<kernel.Material>(h).stiff()); }
  public static IntPtr Material_kapaCT__SWIG_0(HandleRef h, HandleRef e, double theta) { return Call<IntPtr>(() => throw new NotSupportedException("Material.kapaCT waits for the reinforced concrete kernel.")); }
  public static IntPtr Material_kapaCT__SWIG_1(HandleRef h, HandleRef e) { return Material_kapaCT__SWIG_0(h, e, 0); }
  /// <summary>
  /// The comparative stress, utilization and their signed variants all take the same Vec3d stress
  /// handle and differ only in the kernel method they call.
  /// </summary>
  public static double Material_comparative_stress(HandleRef h, HandleRef s) { return Call(() => O<kernel.Material>(h).comparative_stress(O<kernel.Vec3d>(s))); }
  public static double Material_comparative_stress_signed(HandleRef h, HandleRef s) { return Call(() => O<kernel.Material>(h).comparative_stress_signed(O<kernel.Vec3d>(s))); }
  public static double Material_utilization(HandleRef h, HandleRef s) { return Call(() => O<kernel.Material>(h).utilization(O<kernel.Vec3d>(s))); }
  public static double Material_utilization_signed(HandleRef h, HandleRef s) { return Call(() => O<kernel.Material>(h).utilization_signed(O<kernel.Vec3d>(s))); }
  public static double Material_E__SWIG_0(HandleRef h, int d) { return O<kernel.Material>(h).E(d); }
  /// <summary>
  /// The parameterless overloads of E, Gip, Gtr, ft, fc, eps and alphaT all pass direction index 0
  /// to the kernel method.
  /// </summary>
  public static double Material_E__SWIG_1(HandleRef h) { return O<kernel.Material>(h).E(0); }
  public static double Material_Gip__SWIG_0(HandleRef h, int d) { return O<kernel.Material>(h).Gip(d); }
  public static double Material_Gip__SWIG_1(HandleRef h) { return O<kernel.Material>(h).Gip(0); }
  public static double Material_Gtr__SWIG_0(HandleRef h, int d) { return O<kernel.Material>(h).Gtr(d); }
  public static double Material_Gtr__SWIG_1(HandleRef h) { return O<kernel.Material>(h).Gtr(0); }
  public static double Material_ft__SWIG_0(HandleRef h, int d) { return O<kernel.Material>(h).ft(d); }
  public static double Material_ft__SWIG_1(HandleRef h) { return O<kernel.Material>(h).ft(0); }
  public static double Material_fc__SWIG_0(HandleRef h, int d) { return O<kernel.Material>(h).fc(d); }
  public static double Material_fc__SWIG_1(HandleRef h) { return O<kernel.Material>(h).fc(0); }
  public static double Material_eps__SWIG_0(HandleRef h, int d) { return O<kernel.Material>(h).eps(d); }
  public static double Material_eps__SWIG_1(HandleRef h) { return O<kernel.Material>(h).eps(0); }
  public static double Material_c(HandleRef h) { return O<kernel.Material>(h).c(); }
  public static double Material_phi(HandleRef h) { return O<kernel.Material>(h).phi(); }
  public static double Material_t12(HandleRef h) { return O<kernel.Material>(h).t12(); }
  public static double Material_f12(HandleRef h) { return O<kernel.Material>(h).f12(); }
  public static double Material_alphaT__SWIG_0(HandleRef h, int d) { return O<kernel.Material>(h).alphaT(d); }
  public static double Material_alphaT__SWIG_1(HandleRef h) { return O<kernel.Material>(h).alphaT(0); }
  public static double Material_gamma(HandleRef h) { return O<kernel.Material>(h).gamma(); }
  public static IntPtr IsoMaterial_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_IsoMaterial(HandleRef h) { Free(h); }
  /// <summary>
  /// Arguments go to the kernel constructor positionally in this exact order. Reordering parameters
  /// here without changing the callers would silently swap material values, because all of them
  /// except crit are doubles.
  /// </summary>
  public static IntPtr new_IsoMaterial(double E, double Gip, double Gtr, double gamma, double ft, double fc, int crit, double eps, double alphaT) { return P(new kernel.IsoMaterial(E, Gip, Gtr, gamma, ft, fc, crit, eps, alphaT)); }
  public static IntPtr OrthoMaterial_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_OrthoMaterial(HandleRef h) { Free(h); }
  /// <summary>
  /// The eighteen arguments are forwarded positionally. Most are doubles, so a reordering would not
  /// be caught by the compiler; crit is the only int.
  /// </summary>
  public static IntPtr new_OrthoMaterial(double E1, double E2, double G12, double nue12, double G31, double G32, double gamma, double ft1, double ft2, double fc1, double fc2, double t12, double f12, int crit, double eps1, double eps2, double aT1, double aT2) { return P(new kernel.OrthoMaterial(E1, E2, G12, nue12, G31, G32, gamma, ft1, ft2, fc1, fc2, t12, f12, crit, eps1, eps2, aT1, aT2)); }

  // kernel.ElementCroSec
  public static IntPtr ElementCroSec_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_ElementCroSec(HandleRef h) { Free(h); }
  /// <summary>
  /// Copies o into h with a null map, then returns a handle to h itself, so the result of an
  /// assignment refers to the target section.
  /// </summary>
  public static IntPtr ElementCroSec_assign(HandleRef h, HandleRef o) { return Call(() => { O<kernel.ElementCroSec>(h).copy(O<kernel.ElementCroSec>(o), null); return P(O<kernel.ElementCroSec>(h)); }); }
  /// <summary>
  /// Clone with an explicit object map taken from m; the overload below passes null for the map.
  /// </summary>
  public static IntPtr ElementCroSec_clone__SWIG_0(HandleRef h, HandleRef m) { return P(O<kernel.ElementCroSec>(h).clone(CMap(m))); }
  public static IntPtr ElementCroSec_clone__SWIG_1(HandleRef h) { return P(O<kernel.ElementCroSec>(h).clone(null)); }
  public static void ElementCroSec_copy__SWIG_0(HandleRef h, HandleRef o, HandleRef m) { Call(() => O<kernel.ElementCroSec>(h).copy(O<kernel.ElementCroSec>(o), CMap(m))); }
  public static void ElementCroSec_copy__SWIG_1(HandleRef h, HandleRef o) { Call(() => O<kernel.ElementCroSec>(h).copy(O<kernel.ElementCroSec>(o), null)); }
  public static bool ElementCroSec_strongerThan(HandleRef h, HandleRef o) { return Call(() => O<kernel.ElementCroSec>(h).strongerThan(O<kernel.ElementCroSec>(o))); }
  public static int ElementCroSec_family_get(HandleRef h) { return O<kernel.ElementCroSec>(h).family; }
  public static void ElementCroSec_family_set(HandleRef h, int v) { O<kernel.ElementCroSec>(h).family = v; }
  public static int ElementCroSec_id_get(HandleRef h) { return O<kernel.ElementCroSec>(h).id; }
  public static void ElementCroSec_id_set(HandleRef h, int v) { O<kernel.ElementCroSec>(h).id = v; }
  public static int ElementCroSec_ind__SWIG_0(HandleRef h, int i) { return O<kernel.ElementCroSec>(h).ind(i); }
  public static int ElementCroSec_ind__SWIG_1(HandleRef h) { return O<kernel.ElementCroSec>(h).ind_; }
  /// <summary>
  /// Without an argument the section's stored ecc field is returned; with a Vec3d argument the
  /// result comes from the eccentricity method instead. Both results pass through CV, so the caller
  /// receives a new vector.
  /// </summary>
  public static IntPtr ElementCroSec_eccentricity__SWIG_0(HandleRef h) { return CV(O<kernel.ElementCroSec>(h).ecc); }
  public static IntPtr ElementCroSec_eccentricity__SWIG_1(HandleRef h, HandleRef e) { return Call(() => CV(O<kernel.ElementCroSec>(h).eccentricity(O<kernel.Vec3d>(e)))); }
  /// <summary>
  /// Two accept overloads select the kernel overload by visitor type: a plain CroSecVisitor, or a
  /// CroSecVisitor_Element that also receives the element.
  /// </summary>
  public static void ElementCroSec_accept__SWIG_0(HandleRef h, HandleRef v) { Call(() => O<kernel.ElementCroSec>(h).accept(O<kernel.CroSecVisitor>(v))); }
  public static void ElementCroSec_accept__SWIG_1(HandleRef h, HandleRef v, HandleRef e) { Call(() => O<kernel.ElementCroSec>(h).accept(O<kernel.CroSecVisitor_Element>(v), O<kernel.Element>(e))); }
  public static IntPtr ElementCroSec_material(HandleRef h) { return P(O<kernel.ElementCroSec>(h).material); }
  /// <summary>
  /// The as cast yields null for any section that is not a Surface3DCroSec, and that null is what
  /// goes to P.
  /// </summary>
  public static IntPtr ElementCroSec_asSurface3DCroSec(HandleRef h) { return P(O<kernel.ElementCroSec>(h) as kernel.Surface3DCroSec); }

  // Truss and beam sections
  public static IntPtr Truss3DCroSec_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_Truss3DCroSec(HandleRef h) { Free(h); }
  /// <summary>
  /// sig_min, sig_max, tau_y_max and tau_z_max each come in three overloads; the shorter ones pass
  /// 0 for the omitted trailing arguments. For example sig_max__SWIG_2 with N = 100 calls
  /// sig_max(100, 0, 0).
  /// </summary>
  public static double Truss3DCroSec_sig_min__SWIG_0(HandleRef h, double N, double My, double Mz) { return O<kernel.Truss3DCroSec>(h).sig_min(N, My, Mz); }
  public static double Truss3DCroSec_sig_min__SWIG_1(HandleRef h, double N, double My) { return O<kernel.Truss3DCroSec>(h).sig_min(N, My, 0); }
  public static double Truss3DCroSec_sig_min__SWIG_2(HandleRef h, double N) { return O<kernel.Truss3DCroSec>(h).sig_min(N, 0, 0); }
  public static double Truss3DCroSec_sig_max__SWIG_0(HandleRef h, double N, double My, double Mz) { return O<kernel.Truss3DCroSec>(h).sig_max(N, My, Mz); }
  public static double Truss3DCroSec_sig_max__SWIG_1(HandleRef h, double N, double My) { return O<kernel.Truss3DCroSec>(h).sig_max(N, My, 0); }
  public static double Truss3DCroSec_sig_max__SWIG_2(HandleRef h, double N) { return O<kernel.Truss3DCroSec>(h).sig_max(N, 0, 0); }
  public static double Truss3DCroSec_tau_y_max__SWIG_0(HandleRef h, double Mt, double Vy, double Vz) { return O<kernel.Truss3DCroSec>(h).tau_y_max(Mt, Vy, Vz); }
  public static double Truss3DCroSec_tau_y_max__SWIG_1(HandleRef h, double Mt, double Vy) { return O<kernel.Truss3DCroSec>(h).tau_y_max(Mt, Vy, 0); }
  public static double Truss3DCroSec_tau_y_max__SWIG_2(HandleRef h, double Mt) { return O<kernel.Truss3DCroSec>(h).tau_y_max(Mt, 0, 0); }
  public static double Truss3DCroSec_tau_z_max__SWIG_0(HandleRef h, double Mt, double Vy, double Vz) { return O<kernel.Truss3DCroSec>(h).tau_z_max(Mt, Vy, Vz); }
  public static double Truss3DCroSec_tau_z_max__SWIG_1(HandleRef h, double Mt, double Vy) { return O<kernel.Truss3DCroSec>(h).tau_z_max(Mt, Vy, 0); }
  public static double Truss3DCroSec_tau_z_max__SWIG_2(HandleRef h, double Mt) { return O<kernel.Truss3DCroSec>(h).tau_z_max(Mt, 0, 0); }
  /// <summary>
  /// Reads a handle as Beam3DCroSecYZSymm. Every YZ-symmetric beam entry point and the beam section
  /// space use it, so a handle to another section kind fails in the same place for all of them.
  /// </summary>
  static kernel.Beam3DCroSecYZSymm CB(HandleRef h) { return O<kernel.Beam3DCroSecYZSymm>(h); }
  /// <summary>
  /// Reads a handle as a Material. Section, layer and strain entry points use it wherever a
  /// material argument is needed.
  /// </summary>
  static kernel.Material CM(HandleRef h) { return O<kernel.Material>(h); }
  public static IntPtr Beam3DCroSecYZSymm_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_Beam3DCroSecYZSymm(HandleRef h) { Free(h); }
  /// <summary>
  /// The parameterless overload uses the plain constructor; all the others go through the static
  /// make method.
  /// </summary>
  public static IntPtr new_Beam3DCroSecYZSymm__SWIG_0() { return P(new kernel.Beam3DCroSecYZSymm()); }
  /// <summary>
  /// The overloads SWIG_1 to SWIG_19 each drop one more trailing parameter and call make with fewer
  /// arguments. The values of the dropped parameters are whatever make assumes for them: SWIG_1
  /// passes zg, SWIG_2 stops at aLT, and SWIG_19 passes only the material, area and the two bending
  /// inertias.
  /// </summary>
  public static IntPtr new_Beam3DCroSecYZSymm__SWIG_1(HandleRef m, double a, double Iyy, double Izz, double Ipp, double ky, double kz, int g, double Wely, double iy, double Welz, double iz, double ay, double az, double Wply, double Wplz, double Wt, double Ay, double Az, double Cw, double aLT, double zg) { return P(kernel.Beam3DCroSecYZSymm.make(CM(m), a, Iyy, Izz, Ipp, ky, kz, g, Wely, iy, Welz, iz, ay, az, Wply, Wplz, Wt, Ay, Az, Cw, aLT, zg)); }
  public static IntPtr new_Beam3DCroSecYZSymm__SWIG_2(HandleRef m, double a, double Iyy, double Izz, double Ipp, double ky, double kz, int g, double Wely, double iy, double Welz, double iz, double ay, double az, double Wply, double Wplz, double Wt, double Ay, double Az, double Cw, double aLT) { return P(kernel.Beam3DCroSecYZSymm.make(CM(m), a, Iyy, Izz, Ipp, ky, kz, g, Wely, iy, Welz, iz, ay, az, Wply, Wplz, Wt, Ay, Az, Cw, aLT)); }
  public static IntPtr new_Beam3DCroSecYZSymm__SWIG_3(HandleRef m, double a, double Iyy, double Izz, double Ipp, double ky, double kz, int g, double Wely, double iy, double Welz, double iz, double ay, double az, double Wply, double Wplz, double Wt, double Ay, double Az, double Cw) { return P(kernel.Beam3DCroSecYZSymm.make(CM(m), a, Iyy, Izz, Ipp, ky, kz, g, Wely, iy, Welz, iz, ay, az, Wply, Wplz, Wt, Ay, Az, Cw)); }
  public static IntPtr new_Beam3DCroSecYZSymm__SWIG_4(HandleRef m, double a, double Iyy, double Izz, double Ipp, double ky, double kz, int g, double Wely, double iy, double Welz, double iz, double ay, double az, double Wply, double Wplz, double Wt, double Ay, double Az) { return P(kernel.Beam3DCroSecYZSymm.make(CM(m), a, Iyy, Izz, Ipp, ky, kz, g, Wely, iy, Welz, iz, ay, az, Wply, Wplz, Wt, Ay, Az)); }
  public static IntPtr new_Beam3DCroSecYZSymm__SWIG_5(HandleRef m, double a, double Iyy, double Izz, double Ipp, double ky, double kz, int g, double Wely, double iy, double Welz, double iz, double ay, double az, double Wply, double Wplz, double Wt, double Ay) { return P(kernel.Beam3DCroSecYZSymm.make(CM(m), a, Iyy, Izz, Ipp, ky, kz, g, Wely, iy, Welz, iz, ay, az, Wply, Wplz, Wt, Ay)); }
  public static IntPtr new_Beam3DCroSecYZSymm__SWIG_6(HandleRef m, double a, double Iyy, double Izz, double Ipp, double ky, double kz, int g, double Wely, double iy, double Welz, double iz, double ay, double az, double Wply, double Wplz, double Wt) { return P(kernel.Beam3DCroSecYZSymm.make(CM(m), a, Iyy, Izz, Ipp, ky, kz, g, Wely, iy, Welz, iz, ay, az, Wply, Wplz, Wt)); }
  public static IntPtr new_Beam3DCroSecYZSymm__SWIG_7(HandleRef m, double a, double Iyy, double Izz, double Ipp, double ky, double kz, int g, double Wely, double iy, double Welz, double iz, double ay, double az, double Wply, double Wplz) { return P(kernel.Beam3DCroSecYZSymm.make(CM(m), a, Iyy, Izz, Ipp, ky, kz, g, Wely, iy, Welz, iz, ay, az, Wply, Wplz)); }
  public static IntPtr new_Beam3DCroSecYZSymm__SWIG_8(HandleRef m, double a, double Iyy, double Izz, double Ipp, double ky, double kz, int g, double Wely, double iy, double Welz, double iz, double ay, double az, double Wply) { return P(kernel.Beam3DCroSecYZSymm.make(CM(m), a, Iyy, Izz, Ipp, ky, kz, g, Wely, iy, Welz, iz, ay, az, Wply)); }
  public static IntPtr new_Beam3DCroSecYZSymm__SWIG_9(HandleRef m, double a, double Iyy, double Izz, double Ipp, double ky, double kz, int g, double Wely, double iy, double Welz, double iz, double ay, double az) { return P(kernel.Beam3DCroSecYZSymm.make(CM(m), a, Iyy, Izz, Ipp, ky, kz, g, Wely, iy, Welz, iz, ay, az)); }
  public static IntPtr new_Beam3DCroSecYZSymm__SWIG_10(HandleRef m, double a, double Iyy, double Izz, double Ipp, double ky, double kz, int g, double Wely, double iy, double Welz, double iz, double ay) { return P(kernel.Beam3DCroSecYZSymm.make(CM(m), a, Iyy, Izz, Ipp, ky, kz, g, Wely, iy, Welz, iz, ay)); }
  public static IntPtr new_Beam3DCroSecYZSymm__SWIG_11(HandleRef m, double a, double Iyy, double Izz, double Ipp, double ky, double kz, int g, double Wely, double iy, double Welz, double iz) { return P(kernel.Beam3DCroSecYZSymm.make(CM(m), a, Iyy, Izz, Ipp, ky, kz, g, Wely, iy, Welz, iz)); }
  public static IntPtr new_Beam3DCroSecYZSymm__SWIG_12(HandleRef m, double a, double Iyy, double Izz, double Ipp, double ky, double kz, int g, double Wely, double iy, double Welz) { return P(kernel.Beam3DCroSecYZSymm.make(CM(m), a, Iyy, Izz, Ipp, ky, kz, g, Wely, iy, Welz)); }
  public static IntPtr new_Beam3DCroSecYZSymm__SWIG_13(HandleRef m, double a, double Iyy, double Izz, double Ipp, double ky, double kz, int g, double Wely, double iy) { return P(kernel.Beam3DCroSecYZSymm.make(CM(m), a, Iyy, Izz, Ipp, ky, kz, g, Wely, iy)); }
  public static IntPtr new_Beam3DCroSecYZSymm__SWIG_14(HandleRef m, double a, double Iyy, double Izz, double Ipp, double ky, double kz, int g, double Wely) { return P(kernel.Beam3DCroSecYZSymm.make(CM(m), a, Iyy, Izz, Ipp, ky, kz, g, Wely)); }
  public static IntPtr new_Beam3DCroSecYZSymm__SWIG_15(HandleRef m, double a, double Iyy, double Izz, double Ipp, double ky, double kz, int g) { return P(kernel.Beam3DCroSecYZSymm.make(CM(m), a, Iyy, Izz, Ipp, ky, kz, g)); }
  public static IntPtr new_Beam3DCroSecYZSymm__SWIG_16(HandleRef m, double a, double Iyy, double Izz, double Ipp, double ky, double kz) { return P(kernel.Beam3DCroSecYZSymm.make(CM(m), a, Iyy, Izz, Ipp, ky, kz)); }
  public static IntPtr new_Beam3DCroSecYZSymm__SWIG_17(HandleRef m, double a, double Iyy, double Izz, double Ipp, double ky) { return P(kernel.Beam3DCroSecYZSymm.make(CM(m), a, Iyy, Izz, Ipp, ky)); }
  public static IntPtr new_Beam3DCroSecYZSymm__SWIG_18(HandleRef m, double a, double Iyy, double Izz, double Ipp) { return P(kernel.Beam3DCroSecYZSymm.make(CM(m), a, Iyy, Izz, Ipp)); }
  public static IntPtr new_Beam3DCroSecYZSymm__SWIG_19(HandleRef m, double a, double Iyy, double Izz) { return P(kernel.Beam3DCroSecYZSymm.make(CM(m), a, Iyy, Izz)); }
  /// <summary>
  /// Builds a new section by cloning o with the map from m. SWIG_21 clones with a null map.
  /// </summary>
  public static IntPtr new_Beam3DCroSecYZSymm__SWIG_20(HandleRef o, HandleRef m) { return Call(() => P(CB(o).clone(CMap(m)))); }
  public static IntPtr new_Beam3DCroSecYZSymm__SWIG_21(HandleRef o) { return Call(() => P(CB(o).clone(null))); }
  /// <summary>
  /// The assign, clone, copy, strongerThan and accept entry points of the beam section forward to
  /// the ElementCroSec versions. Those read the same handle as an ElementCroSec, so there is one
  /// code path for all section kinds.
  /// </summary>
  public static IntPtr Beam3DCroSecYZSymm_assign(HandleRef h, HandleRef o) { return ElementCroSec_assign(h, o); }
  public static IntPtr Beam3DCroSecYZSymm_clone__SWIG_0(HandleRef h, HandleRef m) { return ElementCroSec_clone__SWIG_0(h, m); }
  public static IntPtr Beam3DCroSecYZSymm_clone__SWIG_1(HandleRef h) { return ElementCroSec_clone__SWIG_1(h); }
  public static void Beam3DCroSecYZSymm_copy__SWIG_0(HandleRef h, HandleRef o, HandleRef m) { ElementCroSec_copy__SWIG_0(h, o, m); }
  public static void Beam3DCroSecYZSymm_copy__SWIG_1(HandleRef h, HandleRef o) { ElementCroSec_copy__SWIG_1(h, o); }
  public static bool Beam3DCroSecYZSymm_strongerThan(HandleRef h, HandleRef o) { return ElementCroSec_strongerThan(h, o); }
  public static void Beam3DCroSecYZSymm_accept__SWIG_0(HandleRef h, HandleRef v) { ElementCroSec_accept__SWIG_0(h, v); }
  public static void Beam3DCroSecYZSymm_accept__SWIG_1(HandleRef h, HandleRef v, HandleRef e) { ElementCroSec_accept__SWIG_1(h, v, e); }
  public static bool Beam3DCroSecYZSymm_isHollow(HandleRef h) { return CB(h).isHollow(); }
  public static bool Beam3DCroSecYZSymm_isIProfile(HandleRef h) { return CB(h).isIProfile(); }
  public static bool Beam3DCroSecYZSymm_isCircular(HandleRef h) { return CB(h).isCircular(); }
  /// <summary>
  /// The section class is computed from the three internal forces N, My, Mz together with eps, all
  /// passed through unchanged.
  /// </summary>
  public static int Beam3DCroSecYZSymm_croSecClass(HandleRef h, double N, double My, double Mz, double eps) { return CB(h).croSecClass(N, My, Mz, eps); }
  public static double Beam3DCroSecYZSymm_Wely_min_abs(HandleRef h) { return CB(h).Wely_min_abs(); }
  public static double Beam3DCroSecYZSymm_Welz_min_abs(HandleRef h) { return CB(h).Welz_min_abs(); }
  /// <summary>
  /// Wply(), Wplz() and Wt() call methods, while the Wply_, Wplz_ and Wt_ getters and setters
  /// further down read and write fields directly. The two pairs can therefore return different
  /// values if the methods compute their result instead of returning the field.
  /// </summary>
  public static double Beam3DCroSecYZSymm_Wply(HandleRef h) { return CB(h).Wply(); }
  public static double Beam3DCroSecYZSymm_Wplz(HandleRef h) { return CB(h).Wplz(); }
  public static double Beam3DCroSecYZSymm_Wt(HandleRef h) { return CB(h).Wt(); }
  public static double Beam3DCroSecYZSymm_sig_min__SWIG_0(HandleRef h, double N, double My, double Mz) { return CB(h).sig_min(N, My, Mz); }
  public static double Beam3DCroSecYZSymm_sig_min__SWIG_1(HandleRef h, double N, double My) { return CB(h).sig_min(N, My, 0); }
  public static double Beam3DCroSecYZSymm_sig_min__SWIG_2(HandleRef h, double N) { return CB(h).sig_min(N, 0, 0); }
  public static double Beam3DCroSecYZSymm_sig_max__SWIG_0(HandleRef h, double N, double My, double Mz) { return CB(h).sig_max(N, My, Mz); }
  public static double Beam3DCroSecYZSymm_sig_max__SWIG_1(HandleRef h, double N, double My) { return CB(h).sig_max(N, My, 0); }
  public static double Beam3DCroSecYZSymm_sig_max__SWIG_2(HandleRef h, double N) { return CB(h).sig_max(N, 0, 0); }
  public static double Beam3DCroSecYZSymm_tau_y_max__SWIG_0(HandleRef h, double Mt, double Vy, double Vz) { return CB(h).tau_y_max(Mt, Vy, Vz); }
  public static double Beam3DCroSecYZSymm_tau_y_max__SWIG_1(HandleRef h, double Mt, double Vy) { return CB(h).tau_y_max(Mt, Vy, 0); }
  public static double Beam3DCroSecYZSymm_tau_y_max__SWIG_2(HandleRef h, double Mt) { return CB(h).tau_y_max(Mt, 0, 0); }
  public static double Beam3DCroSecYZSymm_tau_z_max__SWIG_0(HandleRef h, double Mt, double Vy, double Vz) { return CB(h).tau_z_max(Mt, Vy, Vz); }
  public static double Beam3DCroSecYZSymm_tau_z_max__SWIG_1(HandleRef h, double Mt, double Vy) { return CB(h).tau_z_max(Mt, Vy, 0); }
  public static double Beam3DCroSecYZSymm_tau_z_max__SWIG_2(HandleRef h, double Mt) { return CB(h).tau_z_max(Mt, 0, 0); }
  /// <summary>
  /// The getter and setter pairs read and write the section's fields directly. Nothing here
  /// recomputes dependent values after a set, such as the radii iy and iz after Iyy or Izz changes.
  /// </summary>
  public static double Beam3DCroSecYZSymm_Iyy_get(HandleRef h) { return CB(h).Iyy; }
  public static void Beam3DCroSecYZSymm_Iyy_set(HandleRef h, double v) { CB(h).Iyy = v; }
  public static double Beam3DCroSecYZSymm_Izz_get(HandleRef h) { return CB(h).Izz; }
  public static void Beam3DCroSecYZSymm_Izz_set(HandleRef h, double v) { CB(h).Izz = v; }
  public static double Beam3DCroSecYZSymm_Ipp_get(HandleRef h) { return CB(h).Ipp; }
  public static void Beam3DCroSecYZSymm_Ipp_set(HandleRef h, double v) { CB(h).Ipp = v; }
  public static double Beam3DCroSecYZSymm_Cw_get(HandleRef h) { return CB(h).Cw; }
  public static void Beam3DCroSecYZSymm_Cw_set(HandleRef h, double v) { CB(h).Cw = v; }
  public static double Beam3DCroSecYZSymm_ky_get(HandleRef h) { return CB(h).ky; }
  public static void Beam3DCroSecYZSymm_ky_set(HandleRef h, double v) { CB(h).ky = v; }
  public static double Beam3DCroSecYZSymm_kz_get(HandleRef h) { return CB(h).kz; }
  public static void Beam3DCroSecYZSymm_kz_set(HandleRef h, double v) { CB(h).kz = v; }
  public static double Beam3DCroSecYZSymm_iy_get(HandleRef h) { return CB(h).iy; }
  public static void Beam3DCroSecYZSymm_iy_set(HandleRef h, double v) { CB(h).iy = v; }
  public static double Beam3DCroSecYZSymm_iz_get(HandleRef h) { return CB(h).iz; }
  public static void Beam3DCroSecYZSymm_iz_set(HandleRef h, double v) { CB(h).iz = v; }
  public static double Beam3DCroSecYZSymm_alpha_y_get(HandleRef h) { return CB(h).alpha_y; }
  public static void Beam3DCroSecYZSymm_alpha_y_set(HandleRef h, double v) { CB(h).alpha_y = v; }
  public static double Beam3DCroSecYZSymm_alpha_z_get(HandleRef h) { return CB(h).alpha_z; }
  public static void Beam3DCroSecYZSymm_alpha_z_set(HandleRef h, double v) { CB(h).alpha_z = v; }
  public static double Beam3DCroSecYZSymm_alpha_LT_get(HandleRef h) { return CB(h).alpha_LT; }
  public static void Beam3DCroSecYZSymm_alpha_LT_set(HandleRef h, double v) { CB(h).alpha_LT = v; }
  public static double Beam3DCroSecYZSymm_Ay_get(HandleRef h) { return CB(h).Ay; }
  public static void Beam3DCroSecYZSymm_Ay_set(HandleRef h, double v) { CB(h).Ay = v; }
  public static double Beam3DCroSecYZSymm_Az_get(HandleRef h) { return CB(h).Az; }
  public static void Beam3DCroSecYZSymm_Az_set(HandleRef h, double v) { CB(h).Az = v; }
  public static double Beam3DCroSecYZSymm_zg_get(HandleRef h) { return CB(h).zg; }
  public static void Beam3DCroSecYZSymm_zg_set(HandleRef h, double v) { CB(h).zg = v; }
  public static double Beam3DCroSecYZSymm_Wply__get(HandleRef h) { return CB(h).Wply_; }
  public static void Beam3DCroSecYZSymm_Wply__set(HandleRef h, double v) { CB(h).Wply_ = v; }
  public static double Beam3DCroSecYZSymm_Wplz__get(HandleRef h) { return CB(h).Wplz_; }
  public static void Beam3DCroSecYZSymm_Wplz__set(HandleRef h, double v) { CB(h).Wplz_ = v; }
  public static double Beam3DCroSecYZSymm_Wt__get(HandleRef h) { return CB(h).Wt_; }
  public static void Beam3DCroSecYZSymm_Wt__set(HandleRef h, double v) { CB(h).Wt_ = v; }
  public static IntPtr Beam3DCroSecZSymm_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_Beam3DCroSecZSymm(HandleRef h) { Free(h); }
  /// <summary>
  /// This constructor takes Wn and Wp where the YZ-symmetric make takes Wely; it has no shortened
  /// overloads, so all 23 arguments are required.
  /// </summary>
  public static IntPtr new_Beam3DCroSecZSymm(HandleRef m, double a, double Iyy, double Izz, double Ipp, double ky, double kz, int g, double Wn, double Wp, double iy, double Welz, double iz, double ay, double az, double Wply, double Wplz, double Wt, double Ay, double Az, double Cw, double aLT, double zg) { return P(new kernel.Beam3DCroSecZSymm(CM(m), a, Iyy, Izz, Ipp, ky, kz, g, Wn, Wp, iy, Welz, iz, ay, az, Wply, Wplz, Wt, Ay, Az, Cw, aLT, zg)); }
  public static IntPtr Beam3DCroSec_I_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_Beam3DCroSec_I(HandleRef h) { Free(h); }
  public static IntPtr new_Beam3DCroSec_I(HandleRef m, double hh, double tw, double bu, double tu, double bl, double tl, double zs, double r, double a, double Iyy, double Izz, double Ipp, double ky, double kz, int g, double Wn, double Wp, double iy, double Welz, double iz, double ay, double az, double Wply, double Wplz, double Wt, double Ay, double Az, double Cw, double aLT) { return P(new kernel.Beam3DCroSec_I(CM(m), hh, tw, bu, tu, bl, tl, zs, r, a, Iyy, Izz, Ipp, ky, kz, g, Wn, Wp, iy, Welz, iz, ay, az, Wply, Wplz, Wt, Ay, Az, Cw, aLT)); }
  public static IntPtr Beam3DCroSec_RHS_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_Beam3DCroSec_RHS(HandleRef h) { Free(h); }
  public static IntPtr new_Beam3DCroSec_RHS(HandleRef m, double hh, double tw, double bu, double tu, double bl, double tl, double zs, double r, double a, double Iyy, double Izz, double Ipp, double ky, double kz, int g, double Wn, double Wp, double iy, double Welz, double iz, double ay, double az, double Wply, double Wplz, double Wt, double Ay, double Az, double Cw, double aLT) { return P(new kernel.Beam3DCroSec_RHS(CM(m), hh, tw, bu, tu, bl, tl, zs, r, a, Iyy, Izz, Ipp, ky, kz, g, Wn, Wp, iy, Welz, iz, ay, az, Wply, Wplz, Wt, Ay, Az, Cw, aLT)); }
  public static IntPtr Beam3DCroSec_CHS_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_Beam3DCroSec_CHS(HandleRef h) { Free(h); }
  /// <summary>
  /// The CHS section starts with D and t and then takes the YZ-symmetric parameter list through
  /// aLT, with Wely rather than Wn and Wp.
  /// </summary>
  public static IntPtr new_Beam3DCroSec_CHS(HandleRef m, double D, double t, double a, double Iyy, double Izz, double Ipp, double ky, double kz, int g, double Wely, double iy, double Welz, double iz, double ay, double az, double Wply, double Wplz, double Wt, double Ay, double Az, double Cw, double aLT) { return P(new kernel.Beam3DCroSec_CHS(CM(m), D, t, a, Iyy, Izz, Ipp, ky, kz, g, Wely, iy, Welz, iz, ay, az, Wply, Wplz, Wt, Ay, Az, Cw, aLT)); }

  // Spring and shell sections
  public static IntPtr Spring3DCroSec_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_Spring3DCroSec(HandleRef h) { Free(h); }
  /// <summary>
  /// Takes three translational stiffnesses and three rotational ones as plain doubles; no material
  /// handle is involved.
  /// </summary>
  public static IntPtr new_Spring3DCroSec(double cx, double cy, double cz, double rx, double ry, double rz) { return P(new kernel.Spring3DCroSec(cx, cy, cz, rx, ry, rz)); }
  public static IntPtr Surface3DCroSec_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_Surface3DCroSec(HandleRef h) { Free(h); }
  public static IntPtr new_Surface3DCroSec() { return P(new kernel.Surface3DCroSec()); }
  /// <summary>
  /// Layers are added one at a time to a section built with the parameterless constructor, in the
  /// order of the calls.
  /// </summary>
  public static void Surface3DCroSec_addLayer(HandleRef h, HandleRef l) { O<kernel.Surface3DCroSec>(h).addLayer(O<kernel.Surface3DCroSecLayer>(l)); }
  public static void delete_Surface3DCroSecLayer(HandleRef h) { Free(h); }
  /// <summary>
  /// Each layer has its own material, thickness h, a bending flag, an eccentricity and a direction,
  /// all forwarded as given.
  /// </summary>
  public static IntPtr new_Surface3DCroSecLayer(HandleRef m, double h, bool bending, double ecc, double dir) { return P(new kernel.Surface3DCroSecLayer(CM(m), h, bending, ecc, dir)); }

  // Section spaces, strains, visitors
  public static IntPtr new_ElementCroSecSpace() { return P(new kernel.ElementCroSecSpace()); }
  public static void delete_ElementCroSecSpace(HandleRef h) { Free(h); }
  /// <summary>
  /// Each section is registered together with the caller-supplied uid; uniqueness of uid is not
  /// checked here.
  /// </summary>
  public static void ElementCroSecSpace_add(HandleRef h, HandleRef c, int uid) { O<kernel.ElementCroSecSpace>(h).add(O<kernel.ElementCroSec>(c), uid); }
  public static IntPtr ElementCroSecSpace_croSecs(HandleRef h) { return P(O<kernel.ElementCroSecSpace>(h).croSecs); }
  /// <summary>
  /// The iterator overloads read and write the space's iter field directly. setLinearSearchIterator
  /// and setBisectionSearchIterator replace it through the kernel instead.
  /// </summary>
  public static IntPtr ElementCroSecSpace_croSecIter__SWIG_0(HandleRef h) { return P(O<kernel.ElementCroSecSpace>(h).iter); }
  public static void ElementCroSecSpace_croSecIter__SWIG_1(HandleRef h, HandleRef i) { O<kernel.ElementCroSecSpace>(h).iter = O<kernel.CroSecSpaceIterator>(i); }
  public static void ElementCroSecSpace_setLinearSearchIterator(HandleRef h) { O<kernel.ElementCroSecSpace>(h).setLinearSearchIterator(); }
  public static void ElementCroSecSpace_setBisectionSearchIterator(HandleRef h) { O<kernel.ElementCroSecSpace>(h).setBisectionSearchIterator(); }
  /// <summary>
  /// Fills the caller's dictionary from section to uid; the handle must refer to an
  /// IDictionary&lt;ElementCroSec, int&gt;.
  /// </summary>
  public static void ElementCroSecSpace_mapCroSecToUID(HandleRef h, HandleRef m) { Call(() => O<kernel.ElementCroSecSpace>(h).mapCroSecToUID(O<IDictionary<kernel.ElementCroSec, int>>(m))); }
  public static IntPtr new_Beam3DCroSecSpace() { return P(new kernel.Beam3DCroSecSpace()); }
  public static void delete_Beam3DCroSecSpace(HandleRef h) { Free(h); }
  /// <summary>
  /// Only YZ-symmetric beam sections can be added, because the handle goes through CB.
  /// </summary>
  public static void Beam3DCroSecSpace_add(HandleRef h, HandleRef c, int uid) { O<kernel.Beam3DCroSecSpace>(h).add(CB(c), uid); }
  public static IntPtr Beam3DCroSecSpace_croSecs(HandleRef h) { return P(O<kernel.Beam3DCroSecSpace>(h).croSecs); }
  public static IntPtr Beam3DCroSecSpace_croSecIter__SWIG_0(HandleRef h) { return P(O<kernel.Beam3DCroSecSpace>(h).iter); }
  public static void Beam3DCroSecSpace_croSecIter__SWIG_1(HandleRef h, HandleRef i) { O<kernel.Beam3DCroSecSpace>(h).iter = O<kernel.CroSecSpaceIterator>(i); }
  public static void Beam3DCroSecSpace_setLinearSearchIterator(HandleRef h) { O<kernel.Beam3DCroSecSpace>(h).setLinearSearchIterator(); }
  public static void Beam3DCroSecSpace_setBisectionSearchIterator(HandleRef h) { O<kernel.Beam3DCroSecSpace>(h).setBisectionSearchIterator(); }
  /// <summary>
  /// Same as the general space, but the dictionary must be keyed by Beam3DCroSecYZSymm.
  /// </summary>
  public static void Beam3DCroSecSpace_mapCroSecToUID(HandleRef h, HandleRef m) { Call(() => O<kernel.Beam3DCroSecSpace>(h).mapCroSecToUID(O<IDictionary<kernel.Beam3DCroSecYZSymm, int>>(m))); }
  public static void delete_CroSecStrain(HandleRef h) { Free(h); }
  /// <summary>
  /// Four ways to build a section strain: empty, from two Vec3d (strain and curvature), from three
  /// scalars ky, kz, ex, or from a point state's forces.
  /// </summary>
  public static IntPtr new_CroSecStrain__SWIG_0() { return P(new kernel.CroSecStrain()); }
  public static IntPtr new_CroSecStrain__SWIG_1(HandleRef eps, HandleRef kapa) { return Call(() => P(new kernel.CroSecStrain(O<kernel.Vec3d>(eps), O<kernel.Vec3d>(kapa)))); }
  public static IntPtr new_CroSecStrain__SWIG_2(double ky, double kz, double ex) { return P(new kernel.CroSecStrain(ky, kz, ex)); }
  /// <summary>
  /// Takes force components 0, 4 and 5 of the point state, multiplies each by its factor and passes
  /// them in the ky, kz, ex order of the scalar constructor. For f[0] = 100, f[4] = 20, f[5] = 5
  /// with iEA = 0.001, iEIy = 0.01 and iEIz = 0.02 this gives ky = 0.2, kz = 0.1 and ex = 0.1. The
  /// force array needs at least six entries, or the index throws.
  /// </summary>
  public static IntPtr new_CroSecStrain__SWIG_3(HandleRef s, double iEA, double iEIy, double iEIz) { return Call(() => { double[] f = O<kernel.PointState>(s).f; return P(new kernel.CroSecStrain(f[4] * iEIy, f[5] * iEIz, f[0] * iEA)); }); }
  /// <summary>
  /// With both coordinates the strain comes back as a double; the overload with only z returns an
  /// object handle.
  /// </summary>
  public static double CroSecStrain_strainAt__SWIG_0(HandleRef h, double y, double z) { return O<kernel.CroSecStrain>(h).strainAt(y, z); }
  public static IntPtr CroSecStrain_strainAt__SWIG_1(HandleRef h, double z) { return P(O<kernel.CroSecStrain>(h).strainAt(z)); }
  /// <summary>
  /// Stress at height z is computed with the given material, which comes from the material handle
  /// m, not from any section.
  /// </summary>
  public static IntPtr CroSecStrain_stressAt(HandleRef h, double z, HandleRef m) { return P(O<kernel.CroSecStrain>(h).stressAt(z, CM(m))); }
  public static double CroSecStrain_kapa_y(HandleRef h) { return O<kernel.CroSecStrain>(h).kapa_y(); }
  public static double CroSecStrain_kapa_z(HandleRef h) { return O<kernel.CroSecStrain>(h).kapa_z(); }
  public static double CroSecStrain_eps_x(HandleRef h) { return O<kernel.CroSecStrain>(h).eps_x(); }
  public static IntPtr CroSecStrain_kapa(HandleRef h) { return P(O<kernel.CroSecStrain>(h).kapa); }
  public static void delete_CroSecVisitor(HandleRef h) { Free(h); }
  /// <summary>
  /// The four visit overloads pick the kernel overload by reading the section handle as a truss,
  /// YZ-symmetric beam, spring or surface section. The caller must choose the overload that matches
  /// the real section type.
  /// </summary>
  public static void CroSecVisitor_visit__SWIG_0(HandleRef h, HandleRef c) { Call(() => O<kernel.CroSecVisitor>(h).visit(O<kernel.Truss3DCroSec>(c))); }
  public static void CroSecVisitor_visit__SWIG_1(HandleRef h, HandleRef c) { Call(() => O<kernel.CroSecVisitor>(h).visit(CB(c))); }
  public static void CroSecVisitor_visit__SWIG_2(HandleRef h, HandleRef c) { Call(() => O<kernel.CroSecVisitor>(h).visit(O<kernel.Spring3DCroSec>(c))); }
  public static void CroSecVisitor_visit__SWIG_3(HandleRef h, HandleRef c) { Call(() => O<kernel.CroSecVisitor>(h).visit(O<kernel.Surface3DCroSec>(c))); }
  public static void delete_CroSecVisitor_Element(HandleRef h) { Free(h); }
  /// <summary>
  /// Same dispatch as the plain visitor, with the element handle passed alongside the section.
  /// </summary>
  public static void CroSecVisitor_Element_visit__SWIG_0(HandleRef h, HandleRef c, HandleRef e) { Call(() => O<kernel.CroSecVisitor_Element>(h).visit(O<kernel.Truss3DCroSec>(c), O<kernel.Element>(e))); }
  public static void CroSecVisitor_Element_visit__SWIG_1(HandleRef h, HandleRef c, HandleRef e) { Call(() => O<kernel.CroSecVisitor_Element>(h).visit(CB(c), O<kernel.Element>(e))); }
  public static void CroSecVisitor_Element_visit__SWIG_2(HandleRef h, HandleRef c, HandleRef e) { Call(() => O<kernel.CroSecVisitor_Element>(h).visit(O<kernel.Spring3DCroSec>(c), O<kernel.Element>(e))); }
  public static void CroSecVisitor_Element_visit__SWIG_3(HandleRef h, HandleRef c, HandleRef e) { Call(() => O<kernel.CroSecVisitor_Element>(h).visit(O<kernel.Surface3DCroSec>(c), O<kernel.Element>(e))); }

  // Element
  static kernel.Element CE(HandleRef h) { return O<kernel.Element>(h); }
  public static IntPtr Element_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_Element(HandleRef h) { Free(h); }
  /// <summary>
  /// Copies o into h with a null map and returns a handle to h itself.
  /// </summary>
  public static IntPtr Element_assign(HandleRef h, HandleRef o) { return Call(() => { CE(h).copy(CE(o), null); return P(CE(h)); }); }
  public static IntPtr Element_clone__SWIG_0(HandleRef h, HandleRef m) { return P(CE(h).clone(CMap(m))); }
  public static IntPtr Element_clone__SWIG_1(HandleRef h) { return P(CE(h).clone(null)); }
  public static void Element_copy__SWIG_0(HandleRef h, HandleRef o, HandleRef m) { Call(() => CE(h).copy(CE(o), CMap(m))); }
  public static void Element_copy__SWIG_1(HandleRef h, HandleRef o) { Call(() => CE(h).copy(CE(o), null)); }
  /// <summary>
  /// The three as entry points yield null through the as operator when the element has another
  /// type.
  /// </summary>
  public static IntPtr Element_asElementStraightLine(HandleRef h) { return P(CE(h) as kernel.ElementStraightLine); }
  public static IntPtr Element_asTriShell3D(HandleRef h) { return P(CE(h) as kernel.TriShell3D); }
  public static IntPtr Element_asTriMembrane3D(HandleRef h) { return P(CE(h) as kernel.TriMembrane3D); }
  public static IntPtr Element_node(HandleRef h, int i) { return P(CE(h).node(i)); }
  public static void Element_setNode(HandleRef h, int i, HandleRef n) { CE(h).setNode(i, O<kernel.Node>(n)); }
  /// <summary>
  /// Cast&lt;Vertex&gt; runs when ToList enumerates, so a node that is not a Vertex throws
  /// InvalidCastException at that point. The list keeps node order.
  /// </summary>
  public static IntPtr Element_vertexes(HandleRef h) { return P(CE(h).nodes.Cast<kernel.Vertex>().ToList()); }
  /// <summary>
  /// Builds a fresh vertex set and adds the element's nodes in order; repeated nodes are passed to
  /// addVertex as they come.
  /// </summary>
  public static IntPtr Element_vertexSet(HandleRef h) { kernel.VertexSet s = new kernel.VertexSet(); foreach (kernel.Node n in CE(h).nodes) s.addVertex(n); return P(s); }
  public static int Element_nNodes(HandleRef h) { return CE(h).nNodes(); }
  /// <summary>
  /// Reports 6 degrees of freedom for every node, whatever the element type: a two-node beam gives
  /// [6, 6] and a triangle gives [6, 6, 6].
  /// </summary>
  public static IntPtr Element_dofInfo(HandleRef h) { return P(Enumerable.Repeat(6, CE(h).nNodes()).ToArray()); }
  public static double Element_characteristicLength(HandleRef h) { return CE(h).characteristicLength(); }
  public static double Element_volume(HandleRef h) { return CE(h).volume(); }
  public static double Element_weight(HandleRef h) { return CE(h).weight(); }
  public static double Element_weight_per_unit(HandleRef h) { return CE(h).weight_per_unit(); }
  public static IntPtr Element_direction__SWIG_0(HandleRef h, int i) { return P(CE(h).direction(i)); }
  /// <summary>
  /// Without an index the direction of index 0 is returned.
  /// </summary>
  public static IntPtr Element_direction__SWIG_1(HandleRef h) { return P(CE(h).direction(0)); }
  public static bool Element_openTopology(HandleRef h) { return CE(h).openTopology(); }
  /// <summary>
  /// Measures the straight distance from the node to the element's start position. Within tol of
  /// the start the existing start node is returned; within tol of length minus tol the end node is
  /// returned; otherwise the element is split at the node. For length 10 and tol 0.01, distances
  /// 0.005, 9.995 and 4 give the start node, the end node and a split. If the element is shorter
  /// than 2·tol, the start test wins. Only straight-line elements are accepted, because the handle
  /// goes through CSL.
  /// </summary>
  public static IntPtr Element_splitAtNode__SWIG_0(HandleRef h, HandleRef m, HandleRef n, double tol) { kernel.ElementStraightLine e = CSL(h); kernel.Node k = O<kernel.Node>(n); double p = kernel.Vec3d.dist(k.pos, e.pos(0)); return P(p <= tol ? e.nodes[0] : p >= e.length() - tol ? e.nodes[1] : e.splitAtNode(O<kernel.Model>(m), k)); }
  /// <summary>
  /// Splits at the node without the tolerance check, so a node at or near an end is passed to
  /// splitAtNode as it is.
  /// </summary>
  public static IntPtr Element_splitAtNode__SWIG_1(HandleRef h, HandleRef m, HandleRef n) { return P(CSL(h).splitAtNode(O<kernel.Model>(m), O<kernel.Node>(n))); }
  public static IntPtr Element_split__SWIG_0(HandleRef h, HandleRef m, double pos, double tol) { return P(CE(h).split(O<kernel.Model>(m), pos, tol)); }
  /// <summary>
  /// Uses Geom.DEFAULT_SPLIT_TOLERANCE as the tolerance.
  /// </summary>
  public static IntPtr Element_split__SWIG_1(HandleRef h, HandleRef m, double pos) { return P(CE(h).split(O<kernel.Model>(m), pos, kernel.Geom.DEFAULT_SPLIT_TOLERANCE)); }
  /// <summary>
  /// Appends the element and its split_ind to two lists in the same call. The lists stay
  /// index-aligned only while they grow through this entry point.
  /// </summary>
  public static void Element_add_split_ind(HandleRef h, HandleRef es, HandleRef inds) { Call(() => { O<List<kernel.Element>>(es).Add(CE(h)); O<List<int>>(inds).Add(CE(h).split_ind); }); }
  public static int Element_splitElemInd__SWIG_0(HandleRef h) { return CE(h).split_ind; }
  /// <summary>
  /// The setter returns the value just assigned, because an assignment expression yields its value.
  /// </summary>
  public static int Element_splitElemInd__SWIG_1(HandleRef h, int i) { return CE(h).split_ind = i; }
  /// <summary>
  /// The model handle m is not read; the boundary point is the element's pos(i), returned as a new
  /// vector through CV.
  /// </summary>
  public static IntPtr Element_boundaryPoint(HandleRef h, HandleRef m, int i) { return CV(CE(h).pos(i)); }
  public static void Element_setActive(HandleRef h) { CE(h).active = true; }
  public static void Element_setInactive(HandleRef h) { CE(h).active = false; }
  public static bool Element_isActive(HandleRef h) { return CE(h).active; }
  /// <summary>
  /// soft_killed is a separate flag from active; setting one does not change the other here.
  /// </summary>
  public static void Element_softKilled__SWIG_0(HandleRef h, bool f) { CE(h).soft_killed = f; }
  public static bool Element_softKilled__SWIG_1(HandleRef h) { return CE(h).soft_killed; }
  /// <summary>
  /// Mean displacement is taken from the model state of load case lc; the shorter overload uses
  /// load case 0.
  /// </summary>
  public static IntPtr Element_meanDisp__SWIG_0(HandleRef h, HandleRef m, int lc) { return Call(() => P(CE(h).meanDisp(CMS(m, lc)))); }
  public static IntPtr Element_meanDisp__SWIG_1(HandleRef h, HandleRef m) { return Element_meanDisp__SWIG_0(h, m, 0); }
  public static IntPtr Element_centerPoint(HandleRef h) { return P(CE(h).centerPoint()); }
  public static IntPtr Element_coosys(HandleRef h) { return P(CE(h).cs); }
  public static IntPtr Element_pointOnAxis__SWIG_0(HandleRef h, double pos, bool ecc) { return P(CE(h).pointOnAxis(pos, ecc)); }
  /// <summary>
  /// Axis points default to eccentric positions (ecc = true); pointsOnAxis without a count uses 2
  /// points.
  /// </summary>
  public static IntPtr Element_pointOnAxis__SWIG_1(HandleRef h, double pos) { return P(CE(h).pointOnAxis(pos, true)); }
  public static IntPtr Element_pointsOnAxis__SWIG_0(HandleRef h, int n, bool ecc) { return P(CE(h).pointsOnAxis(n, ecc)); }
  public static IntPtr Element_pointsOnAxis__SWIG_1(HandleRef h, int n) { return P(CE(h).pointsOnAxis(n, true)); }
  public static IntPtr Element_pointsOnAxis__SWIG_2(HandleRef h) { return P(CE(h).pointsOnAxis(2, true)); }
  /// <summary>
  /// Loads are stored per load case index on the element; loadCases returns the lcs field and
  /// loadCase looks up one case.
  /// </summary>
  public static void Element_add(HandleRef h, int lc, HandleRef l) { CE(h).add(lc, O<kernel.Load>(l)); }
  public static IntPtr Element_loadCases(HandleRef h) { return P(CE(h).lcs); }
  public static IntPtr Element_loadCase(HandleRef h, int lc) { return P(CE(h).loadCase(lc)); }
  /// <summary>
  /// Builds a point state at axial position pos through CPS; the shorter overload sets ecc to true.
  /// </summary>
  public static IntPtr Element_interiorState__SWIG_0(HandleRef h, HandleRef m, int lc, double pos, bool ecc) { return Call(() => P(CPS(CE(h), CMS(m, lc), pos, ecc))); }
  public static IntPtr Element_interiorState__SWIG_1(HandleRef h, HandleRef m, int lc, double pos) { return Element_interiorState__SWIG_0(h, m, lc, pos, true); }
  /// <summary>
  /// Takes t as a fraction of the element size: t = 0.25 on an element of size 8 gives position 2.
  /// Values of t outside 0 to 1 are scaled the same way and not clamped.
  /// </summary>
  public static IntPtr Element_interiorStateAtT__SWIG_0(HandleRef h, HandleRef m, int lc, double t, bool ecc) { return Call(() => P(CPS(CE(h), CMS(m, lc), t * CE(h).size(), ecc))); }
  public static IntPtr Element_interiorStateAtT__SWIG_1(HandleRef h, HandleRef m, int lc, double t) { return Element_interiorStateAtT__SWIG_0(h, m, lc, t, true); }
  /// <summary>
  /// Load cases form the outer loop and positions the inner one, so lcs [0, 1] with pos [0, 5]
  /// yields states in the order (0, 0), (0, 5), (1, 0), (1, 5).
  /// </summary>
  public static IntPtr Element_interiorStates__SWIG_0(HandleRef h, HandleRef m, HandleRef lcs, HandleRef pos, bool ecc) { return Call(() => P(O<List<int>>(lcs).SelectMany(lc => O<List<double>>(pos).Select(p => CPS(CE(h), CMS(m, lc), p, ecc))).ToList())); }
  public static IntPtr Element_interiorStates__SWIG_1(HandleRef h, HandleRef m, HandleRef lcs, HandleRef pos) { return Element_interiorStates__SWIG_0(h, m, lcs, pos, true); }
  /// <summary>
  /// Reuses the point states already in the list: slot i gets the new values by copy, and a new
  /// state is appended only once the list runs out. The return value is the number of slots
  /// written, load cases times positions. With 5 existing states, 2 load cases and 2 positions,
  /// slots 0 to 3 are overwritten and 4 is returned, while slot 4 keeps its old values. ecc is
  /// always true here.
  /// </summary>
  public static int Element_updateInteriorStates(HandleRef h, HandleRef st, HandleRef m, HandleRef lcs, HandleRef pos) { return Call(() => { List<kernel.PointState> s = O<List<kernel.PointState>>(st); int i = 0; foreach (int lc in O<List<int>>(lcs)) foreach (double p in O<List<double>>(pos)) { kernel.PointState n = CPS(CE(h), CMS(m, lc), p, true); if (i < s.Count) s[i].copy(n); else s.Add(n); i++; } return i; }); }
  public static IntPtr Element_interiorSamplingPoints(HandleRef h, int n) { return P(CE(h).interiorSamplingPoints(n)); }
  /// <summary>
  /// Works on a model state handle directly rather than a model and load case, and needs a
  /// straight-line element.
  /// </summary>
  public static double Element_axialStrain(HandleRef h, HandleRef ms) { return Call(() => CSL(h).axialStrain(O<kernel.ModelState>(ms))); }
  /// <summary>
  /// Returns one strain per position, in the order of the positions; the overload without lc uses
  /// load case 0.
  /// </summary>
  public static IntPtr Element_strain__SWIG_0(HandleRef h, HandleRef m, HandleRef pos, int lc) { return Call(() => P(O<IEnumerable<double>>(pos).Select(p => CE(h).strain(CMS(m, lc), p)).ToList())); }
  public static IntPtr Element_strain__SWIG_1(HandleRef h, HandleRef m, HandleRef pos) { return Element_strain__SWIG_0(h, m, pos, 0); }
  /// <summary>
  /// Without positions the strain is taken at mid-length, 0.5 · size: 3 for an element of size 6.
  /// </summary>
  public static IntPtr Element_strain__SWIG_2(HandleRef h, HandleRef m, int lc) { return Call(() => P(CE(h).strain(CMS(m, lc), 0.5 * CE(h).size()))); }
  public static IntPtr Element_strain__SWIG_3(HandleRef h, HandleRef m) { return Element_strain__SWIG_2(h, m, 0); }
  /// <summary>
  /// Samples the strain at the element's n interior sampling points for load case lc.
  /// </summary>
  public static IntPtr Element_strainsOnAxis(HandleRef h, HandleRef m, int n, int lc) { return Call(() => P(CE(h).interiorSamplingPoints(n).Select(p => CE(h).strain(CMS(m, lc), p)).ToList())); }
  // Deflection: displacement at a point of the axis relative to the straight line through the displaced ends.
  static kernel.Vec3d CDefl(kernel.Element e, kernel.ModelState ms, double p) { double t = e.size() > 0 ? p / e.size() : 0; return e.dispAt(ms, p) - e.dispAt(ms, 0) * (1 - t) - e.dispAt(ms, e.size()) * t; }
  /// <summary>
  /// Takes 11 interior sampling points, projects each deflection vector with the projector and
  /// returns the largest projected length.
  /// </summary>
  public static double Element_maxInteriorDeflection__SWIG_0(HandleRef h, HandleRef m, HandleRef proj, int lc) { return Call(() => CE(h).interiorSamplingPoints(11).Max(p => O<kernel.Vec3dProjector>(proj).project(CDefl(CE(h), CMS(m, lc), p)).length())); }
  public static double Element_maxInteriorDeflection__SWIG_1(HandleRef h, HandleRef m, HandleRef proj) { return Element_maxInteriorDeflection__SWIG_0(h, m, proj, 0); }
  /// <summary>
  /// Deflections at the given positions, in order, as vectors; the shorter overload uses load case
  /// 0.
  /// </summary>
  public static IntPtr Element_deflection__SWIG_0(HandleRef h, HandleRef m, HandleRef pos, int lc) { return Call(() => P(O<IEnumerable<double>>(pos).Select(p => CDefl(CE(h), CMS(m, lc), p)).ToList())); }
  public static IntPtr Element_deflection__SWIG_1(HandleRef h, HandleRef m, HandleRef pos) { return Element_deflection__SWIG_0(h, m, pos, 0); }
  /// <summary>
  /// The number of sampling points equals the number of points in the list, and point i moves by
  /// the full displacement at sampling point i times f. This is the total displacement, not the
  /// chord-relative CDefl. For p[i] = (1, 0, 0), displacement (0, 0, 0.02) and f = 50 the point
  /// becomes (1, 0, 1). The list is changed in place.
  /// </summary>
  public static void Element_addDeflection__SWIG_0(HandleRef h, HandleRef m, HandleRef pts, int lc, double f) { Call(() => { List<kernel.Vec3d> p = O<List<kernel.Vec3d>>(pts); List<double> s = CE(h).interiorSamplingPoints(p.Count); for (int i = 0; i < p.Count; i++) p[i] = p[i] + CE(h).dispAt(CMS(m, lc), s[i]) * f; }); }
  /// <summary>
  /// Scales the displacement by 1.
  /// </summary>
  public static void Element_addDeflection__SWIG_1(HandleRef h, HandleRef m, HandleRef pts, int lc) { Element_addDeflection__SWIG_0(h, m, pts, lc, 1); }
  public static void Element_addJoint(HandleRef h, HandleRef j) { CE(h).addJoint(O<kernel.Joint>(j)); }
  /// <summary>
  /// hasJoint and numberOfJoints both read the joints list; joint(i) indexes it directly.
  /// </summary>
  public static bool Element_hasJoint(HandleRef h) { return CE(h).joints.Count > 0; }
  public static int Element_numberOfJoints(HandleRef h) { return CE(h).joints.Count; }
  public static int Element_numberOfJointDofs(HandleRef h) { return CE(h).numberOfJointDofs(); }
  public static int Element_jointInd(HandleRef h, int i) { return CE(h).jointInd(i); }
  public static IntPtr Element_joint(HandleRef h, int i) { return P(CE(h).joints[i]); }
  public static void Element_updatePosition(HandleRef h) { CE(h).updatePosition(); }
  public static void Element_updateCooSys(HandleRef h) { CE(h).updateCooSys(); }
  /// <summary>
  /// Work is evaluated between the model states of two load cases. The one-case overload passes lc1
  /// twice, and the parameterless one uses load case 0 for both.
  /// </summary>
  public static double Element_work__SWIG_0(HandleRef h, HandleRef m, int lc1, int lc2) { return Call(() => CE(h).work(CMS(m, lc1), CMS(m, lc2))); }
  public static double Element_work__SWIG_1(HandleRef h, HandleRef m, int lc1) { return Element_work__SWIG_0(h, m, lc1, lc1); }
  public static double Element_work__SWIG_2(HandleRef h, HandleRef m) { return Element_work__SWIG_0(h, m, 0, 0); }
  /// <summary>
  /// Each call creates a new ElementState for the element; nothing is stored on the element here.
  /// </summary>
  public static IntPtr Element_newState(HandleRef h) { return P(new kernel.ElementState(CE(h))); }
  public static IntPtr Element_crosec__SWIG_0(HandleRef h) { return P(CE(h).crosec); }
  /// <summary>
  /// The setter assigns the section and returns a handle to the value just assigned.
  /// </summary>
  public static IntPtr Element_crosec__SWIG_1(HandleRef h, HandleRef c) { return Call(() => P(CE(h).crosec = O<kernel.ElementCroSec>(c))); }
  public static bool Element_allowIntersection__SWIG_0(HandleRef h) { return CE(h).allow_intersection; }
  /// <summary>
  /// Returns the new flag value, through the assignment expression.
  /// </summary>
  public static bool Element_allowIntersection__SWIG_1(HandleRef h, bool f) { return CE(h).allow_intersection = f; }
  public static bool Element_is_eccentric(HandleRef h) { return CE(h).is_eccentric(); }
  public static IntPtr Element_eccNum__SWIG_0(HandleRef h, int i) { return P(CE(h).ecce[i]); }
  /// <summary>
  /// Replaces the eccentricity at index i and returns a handle to the one just stored.
  /// </summary>
  public static IntPtr Element_eccNum__SWIG_1(HandleRef h, int i, HandleRef e) { return Call(() => P(CE(h).ecce[i] = O<kernel.Eccentricity>(e))); }
  public static int Element_ind__SWIG_0(HandleRef h, int i) { return CE(h).ind(i); }
  public static int Element_ind__SWIG_1(HandleRef h) { return CE(h).ind_; }
  /// <summary>
  /// This overload assigns id_num and returns the new value.
  /// </summary>
  public static int Element_id_num__SWIG_0(HandleRef h, int i) { return CE(h).id_num = i; }
  public static int Element_id_num__SWIG_1(HandleRef h) { return CE(h).id_num; }
  /// <summary>
  /// Calls the visitor's visit with the element directly, without going through a method on the
  /// element.
  /// </summary>
  public static void Element_accept(HandleRef h, HandleRef v) { Call(() => O<kernel.ElementVisitor>(v).visit(CE(h))); }
  /// <summary>
  /// A single value sets all three entries of the nII array; n = 2.5 gives {2.5, 2.5, 2.5}.
  /// </summary>
  public static void Element_nII_initial__SWIG_0(HandleRef h, double n) { CE(h).nII = new[] { n, n, n }; }
  /// <summary>
  /// The two collection overloads do the same thing: the array takes the length of the given
  /// sequence, which is not checked against three.
  /// </summary>
  public static void Element_nII_initial__SWIG_1(HandleRef h, HandleRef n) { Call(() => CE(h).nII = O<IEnumerable<double>>(n).ToArray()); }
  public static void Element_nII_initial__SWIG_2(HandleRef h, HandleRef n) { Call(() => CE(h).nII = O<IEnumerable<double>>(n).ToArray()); }
  /// <summary>
  /// Reading returns a cloned array, so changes through the handle do not alter the element's nII.
  /// </summary>
  public static IntPtr Element_nII_initial__SWIG_3(HandleRef h) { return CArr(CE(h).nII); }
  /// <summary>
  /// Collects the internal local forces of node i of the element state for load case lc into a
  /// list; needs a straight-line element.
  /// </summary>
  public static IntPtr Element_SWIG_localForceState(HandleRef h, HandleRef m, int lc, int i) { return Call(() => P(CSL(h).stateOf(CMS(m, lc)).internalLocalForce(i).ToList())); }
  /// <summary>
  /// Type codes: Truss3D 1, Beam3D 2, Spring3D 3, TriShell3D 4, TriMembrane3D 5, anything else 0.
  /// The tests run in that order, so a type that matches more than one test gets the first code.
  /// </summary>
  public static int Element_SWIG_typeid(HandleRef h) { kernel.Element e = CE(h); return e is kernel.Truss3D ? 1 : e is kernel.Beam3D ? 2 : e is kernel.Spring3D ? 3 : e is kernel.TriShell3D ? 4 : e is kernel.TriMembrane3D ? 5 : 0; }
  /// <summary>
  /// Returns the first entry of nII; an empty array throws.
  /// </summary>
  public static double Element_SWIG_NII_value(HandleRef h) { return CE(h).nII[0]; }

  // Element types
  static kernel.Vec3d CVP(HandleRef h) { return O<kernel.Vertex>(h).Pos; }
  public static IntPtr ElementStraightLine_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_ElementStraightLine(HandleRef h) { Free(h); }
  public static IntPtr Beam3D_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_Beam3D(HandleRef h) { Free(h); }
  /// <summary>
  /// Beam elements take two end eccentricities; the truss constructor below has none.
  /// </summary>
  public static IntPtr new_Beam3D(HandleRef m, HandleRef n0, HandleRef n1, int c, double alpha, int lcs, HandleRef e0, HandleRef e1, double by, double bz, double blt) { return P(new kernel.Beam3D(O<kernel.Model>(m), O<kernel.Node>(n0), O<kernel.Node>(n1), c, alpha, lcs, O<kernel.Eccentricity>(e0), O<kernel.Eccentricity>(e1), by, bz, blt)); }
  public static IntPtr Truss3D_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_Truss3D(HandleRef h) { Free(h); }
  public static IntPtr new_Truss3D(HandleRef m, HandleRef n0, HandleRef n1, int c, double alpha, int lcs, double by, double bz, double blt) { return P(new kernel.Truss3D(O<kernel.Model>(m), O<kernel.Node>(n0), O<kernel.Node>(n1), c, alpha, lcs, by, bz, blt)); }
  public static IntPtr Spring3D_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_Spring3D(HandleRef h) { Free(h); }
  /// <summary>
  /// One spring constructor takes a model and a section index c; the other takes the section object
  /// directly and no model.
  /// </summary>
  public static IntPtr new_Spring3D__SWIG_0(HandleRef m, HandleRef n0, HandleRef n1, int c, double x, double y, double z, double alpha) { return P(new kernel.Spring3D(O<kernel.Model>(m), O<kernel.Node>(n0), O<kernel.Node>(n1), c, x, y, z, alpha)); }
  public static IntPtr new_Spring3D__SWIG_1(HandleRef n0, HandleRef n1, HandleRef c, double x, double y, double z, double alpha) { return P(new kernel.Spring3D(O<kernel.Node>(n0), O<kernel.Node>(n1), O<kernel.ElementCroSec>(c), x, y, z, alpha)); }
  public static IntPtr TriShell3D_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_TriShell3D(HandleRef h) { Free(h); }
  /// <summary>
  /// The model overload passes node objects; the other passes vertex positions through CVP together
  /// with a section object.
  /// </summary>
  public static IntPtr new_TriShell3D__SWIG_0(HandleRef m, HandleRef v0, HandleRef v1, HandleRef v2, int c, HandleRef x, HandleRef z) { return P(new kernel.TriShell3D(O<kernel.Model>(m), O<kernel.Node>(v0), O<kernel.Node>(v1), O<kernel.Node>(v2), c, O<kernel.Vec3d>(x), O<kernel.Vec3d>(z))); }
  public static IntPtr new_TriShell3D__SWIG_1(HandleRef v0, HandleRef v1, HandleRef v2, HandleRef c, HandleRef x, HandleRef z) { return P(new kernel.TriShell3D(CVP(v0), CVP(v1), CVP(v2), O<kernel.ElementCroSec>(c), O<kernel.Vec3d>(x), O<kernel.Vec3d>(z))); }
  public static IntPtr TriMembrane3D_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_TriMembrane3D(HandleRef h) { Free(h); }
  public static IntPtr new_TriMembrane3D(HandleRef m, HandleRef v0, HandleRef v1, HandleRef v2, int c, HandleRef x, HandleRef z) { return P(new kernel.TriMembrane3D(O<kernel.Model>(m), O<kernel.Node>(v0), O<kernel.Node>(v1), O<kernel.Node>(v2), c, O<kernel.Vec3d>(x), O<kernel.Vec3d>(z))); }
  /// <summary>
  /// The handle is read as TriElement rather than TriMembrane3D; the three displaced corner
  /// positions are passed as vectors.
  /// </summary>
  public static IntPtr TriMembrane3D_coosysDisplaced(HandleRef h, HandleRef p0, HandleRef p1, HandleRef p2) { return P(O<kernel.TriElement>(h).coosysDisplaced(O<kernel.Vec3d>(p0), O<kernel.Vec3d>(p1), O<kernel.Vec3d>(p2))); }
  public static void delete_ElementVisitor(HandleRef h) { Free(h); }

  // ElementState
  static kernel.ElementState CES(HandleRef h) { return O<kernel.ElementState>(h); }
  public static IntPtr ElementState_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_ElementState(HandleRef h) { Free(h); }
  public static void ElementState_copy__SWIG_0(HandleRef h, HandleRef o, HandleRef m) { Call(() => CES(h).copy(CES(o), CMap(m))); }
  public static void ElementState_copy__SWIG_1(HandleRef h, HandleRef o) { Call(() => CES(h).copy(CES(o), null)); }
  public static IntPtr ElementState_clone__SWIG_0(HandleRef h, HandleRef m) { return P(CES(h).clone(CMap(m))); }
  public static IntPtr ElementState_clone__SWIG_1(HandleRef h) { return P(CES(h).clone(null)); }
  public static int ElementState_nNodes(HandleRef h) { return CES(h).nNodes(); }
  public static int ElementState_nNodalDofs(HandleRef h) { return CES(h).nNodalDofs(); }
  /// <summary>
  /// With an index one entry of dispLocIte is returned; without an index the result of
  /// dispLocIteSum.
  /// </summary>
  public static IntPtr ElementState_dispLocIte__SWIG_0(HandleRef h, int i) { return P(CES(h).dispLocIte[i]); }
  public static IntPtr ElementState_dispLocIte__SWIG_1(HandleRef h) { return P(CES(h).dispLocIteSum()); }
  public static IntPtr ElementState_residualLocalForce(HandleRef h, int i) { return P(CES(h).residualLocalForce(i)); }
  public static IntPtr ElementState_internalLocalForce(HandleRef h, int i) { return P(CES(h).internalLocalForce(i)); }
  public static IntPtr ElementState_globalForce(HandleRef h, int i) { return P(CES(h).globalForce(i)); }
  /// <summary>
  /// The sequence becomes a new array before it is passed to setDispLocIte.
  /// </summary>
  public static void ElementState_setDispLocIte(HandleRef h, int i, HandleRef d) { Call(() => CES(h).setDispLocIte(i, O<IEnumerable<double>>(d).ToArray())); }
  public static void ElementState_clearDispLocIte(HandleRef h) { CES(h).clearDispLocIte(); }
  public static IntPtr ElementState_ecc_local(HandleRef h) { return P(CES(h).ecc_local()); }
  public static IntPtr ElementState_ecc_global(HandleRef h) { return P(CES(h).ecc_global()); }
  public static bool ElementState_is_eccentric(HandleRef h) { return CES(h).is_eccentric(); }
  /// <summary>
  /// init, scale and add act on the state object in place; add takes a second state handle.
  /// </summary>
  public static void ElementState_init(HandleRef h) { CES(h).init(); }
  public static void ElementState_scale(HandleRef h, double f) { CES(h).scale(f); }
  public static void ElementState_add(HandleRef h, HandleRef o) { Call(() => CES(h).add(CES(o))); }
  public static double ElementState_axialNormalForce(HandleRef h) { return CES(h).axialNormalForce(); }
  /// <summary>
  /// Returns a new CooSys built from the state's cs.
  /// </summary>
  public static IntPtr ElementState_coosys(HandleRef h) { return P(new kernel.CooSys(CES(h).cs)); }
  public static IntPtr ElementState_rotation(HandleRef h) { return P(CES(h).rot); }
  /// <summary>
  /// The constant and non-constant variants return the same object, so both handles can change the
  /// boundary states.
  /// </summary>
  public static IntPtr ElementState_boundaryStates(HandleRef h) { return P(CES(h).boundaryStates); }
  public static IntPtr ElementState_constBoundaryStates(HandleRef h) { return P(CES(h).boundaryStates); }
  public static IntPtr ElementState_boundaryState(HandleRef h, int i) { return P(CES(h).boundaryStates[i]); }
  public static IntPtr ElementState_constBoundaryState(HandleRef h, int i) { return P(CES(h).boundaryStates[i]); }
  /// <summary>
  /// dispNat, fintNat and nII are returned through CArr as cloned arrays. dispNatIte, dispRigIte,
  /// fintNatIte and fintNatInc go straight to P without that clone.
  /// </summary>
  public static IntPtr ElementState_dispNat(HandleRef h) { return CArr(CES(h).dispNat); }
  public static IntPtr ElementState_dispNatIte(HandleRef h) { return P(CES(h).dispNatIte); }
  public static IntPtr ElementState_dispRigIte(HandleRef h) { return P(CES(h).dispRigIte); }
  public static IntPtr ElementState_fintNat(HandleRef h) { return CArr(CES(h).fintNat); }
  public static IntPtr ElementState_fintNatIte(HandleRef h) { return P(CES(h).fintNatIte); }
  public static IntPtr ElementState_fintNatInc(HandleRef h) { return P(CES(h).fintNatInc); }
  public static IntPtr ElementState_nII(HandleRef h) { return CArr(CES(h).nII); }
  public static double ElementState_nII_abs(HandleRef h) { return CES(h).nII_abs(); }
  /// <summary>
  /// Copies nII from another state; zeroNII clears this one.
  /// </summary>
  public static void ElementState_copyNII(HandleRef h, HandleRef o) { Call(() => CES(h).copyNII(CES(o))); }
  public static void ElementState_zeroNII(HandleRef h) { CES(h).zeroNII(); }
  public static bool ElementState_hasIncrement(HandleRef h) { return CES(h).hasIncrement(); }
  /// <summary>
  /// The joint state is stored as a plain object and returned as stored.
  /// </summary>
  public static void ElementState_setJointState(HandleRef h, HandleRef j) { CES(h).jointState = O<object>(j); }
  public static IntPtr ElementState_jointState(HandleRef h) { return P(CES(h).jointState); }
  /// <summary>
  /// Reads a handle as ElementStateAdapter; the adapter entry points read the wrapped state through
  /// its s field.
  /// </summary>
  static kernel.ElementStateAdapter CESA(HandleRef h) { return O<kernel.ElementStateAdapter>(h); }
  public static void delete_ElementStateAdapter(HandleRef h) { Free(h); }
  public static IntPtr ElementStateAdapter_forceLoc(HandleRef h, int i) { return P(CESA(h).forceLoc(i)); }
  public static IntPtr ElementStateAdapter_dispLoc(HandleRef h, int i) { return P(CESA(h).dispLoc(i)); }
  /// <summary>
  /// Unlike ElementState_dispNat, these two adapter entry points pass the array field to P without
  /// cloning.
  /// </summary>
  public static IntPtr ElementStateAdapter_dispNat(HandleRef h) { return P(CESA(h).s.dispNat); }
  public static IntPtr ElementStateAdapter_fintNat(HandleRef h) { return P(CESA(h).s.fintNat); }
  public static double ElementStateAdapter_shallowArchStrain(HandleRef h) { return CESA(h).shallowArchStrain(); }
  public static IntPtr ElementStateAdapter_coosys(HandleRef h) { return P(new kernel.CooSys(CESA(h).s.cs)); }
  /// <summary>
  /// Reports the wrapped state's hasIncrement.
  /// </summary>
  public static bool ElementStateAdapter_isIncremental(HandleRef h) { return CESA(h).s.hasIncrement(); }
  public static void delete_ElementDirectionStrategy(HandleRef h) { Free(h); }
  /// <summary>
  /// Returns the element direction for index i from the strategy.
  /// </summary>
  public static IntPtr ElementDirectionStrategy_elementDir(HandleRef h, int i) { return P(O<kernel.ElementDirectionStrategy>(h).elementDir(i)); }

  // PointState
  static kernel.PointState CPSt(HandleRef h) { return O<kernel.PointState>(h); }
  public static IntPtr PointState_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_PointState(HandleRef h) { Free(h); }
  /// <summary>
  /// The constructor with position, element and model state goes through CPS, so the element must
  /// be a straight-line element; SWIG_2 sets ecc to true.
  /// </summary>
  public static IntPtr new_PointState__SWIG_1(double pos, HandleRef e, HandleRef ms, bool ecc) { return Call(() => P(CPS(CE(e), O<kernel.ModelState>(ms), pos, ecc))); }
  public static IntPtr new_PointState__SWIG_2(double pos, HandleRef e, HandleRef ms) { return new_PointState__SWIG_1(pos, e, ms, true); }
  /// <summary>
  /// Creates a point state for the element alone, without a model state or position.
  /// </summary>
  public static IntPtr new_PointState__SWIG_3(HandleRef e) { return Call(() => P(new kernel.PointState(CE(e)))); }
  /// <summary>
  /// A new point state is a clone of o, with or without a map.
  /// </summary>
  public static IntPtr new_PointState__SWIG_4(HandleRef o, HandleRef m) { return Call(() => P(CPSt(o).clone(CMap(m)))); }
  public static IntPtr new_PointState__SWIG_5(HandleRef o) { return Call(() => P(CPSt(o).clone())); }
  /// <summary>
  /// Copies o into h and returns a handle to what copy returns.
  /// </summary>
  public static IntPtr PointState_assign(HandleRef h, HandleRef o) { return Call(() => P(CPSt(h).copy(CPSt(o)))); }
  public static IntPtr PointState_clone__SWIG_0(HandleRef h, HandleRef m) { return P(CPSt(h).clone(CMap(m))); }
  public static IntPtr PointState_clone__SWIG_1(HandleRef h) { return P(CPSt(h).clone()); }
  /// <summary>
  /// The map handle m is not read, so both copy overloads are the same.
  /// </summary>
  public static void PointState_copy__SWIG_0(HandleRef h, HandleRef o, HandleRef m) { Call(() => CPSt(h).copy(CPSt(o))); }
  public static void PointState_copy__SWIG_1(HandleRef h, HandleRef o) { Call(() => CPSt(h).copy(CPSt(o))); }
  /// <summary>
  /// Builds a fresh point state through CPS and copies it into the existing one, so the handle h
  /// keeps referring to the same object.
  /// </summary>
  public static void PointState_update__SWIG_0(HandleRef h, double pos, HandleRef e, HandleRef ms, bool ecc) { Call(() => CPSt(h).copy(CPS(CE(e), O<kernel.ModelState>(ms), pos, ecc))); }
  public static void PointState_update__SWIG_1(HandleRef h, double pos, HandleRef e, HandleRef ms) { PointState_update__SWIG_0(h, pos, e, ms, true); }
  public static void PointState_scale(HandleRef h, double f) { CPSt(h).scale(f); }
  public static void PointState_scaleDisp(HandleRef h, double f) { CPSt(h).scaleDisp(f); }
  public static void PointState_add(HandleRef h, HandleRef o) { Call(() => CPSt(h).add(CPSt(o))); }
  public static IntPtr PointState_pos__SWIG_0(HandleRef h) { return P(CPSt(h).pos()); }
  /// <summary>
  /// The position is the point p plus the projected global translation: p = (1, 2, 0) with
  /// projected displacement (0, 0, 0.5) gives (1, 2, 0.5).
  /// </summary>
  public static IntPtr PointState_pos__SWIG_1(HandleRef h, HandleRef pr) { return Call(() => P(CPSt(h).p + O<kernel.Vec3dProjector>(pr).project(CPSt(h).dispTransGlobal()))); }
  public static IntPtr PointState_dispGlobal(HandleRef h) { return CArr(CPSt(h).disp); }
  public static IntPtr PointState_dispTransGlobal__SWIG_0(HandleRef h) { return P(CPSt(h).dispTransGlobal()); }
  public static IntPtr PointState_dispTransGlobal__SWIG_1(HandleRef h, HandleRef pr) { return Call(() => P(O<kernel.Vec3dProjector>(pr).project(CPSt(h).dispTransGlobal()))); }
  public static IntPtr PointState_dispRotGlobal(HandleRef h) { return P(CPSt(h).dispRotGlobal()); }
  /// <summary>
  /// Returns the same value as dispRotGlobal.
  /// </summary>
  public static IntPtr PointState_dispRotGlobalIte(HandleRef h) { return P(CPSt(h).dispRotGlobal()); }
  public static double PointState_resDispTrans__SWIG_0(HandleRef h) { return CPSt(h).resDispTrans(); }
  /// <summary>
  /// The length of the projected translation; the overload without a projector calls resDispTrans.
  /// </summary>
  public static double PointState_resDispTrans__SWIG_1(HandleRef h, HandleRef pr) { return Call(() => O<kernel.Vec3dProjector>(pr).project(CPSt(h).dispTransGlobal()).length()); }
  /// <summary>
  /// Returns a new CooSys built from the point's cs.
  /// </summary>
  public static IntPtr PointState_coosys(HandleRef h) { return P(new kernel.CooSys(CPSt(h).cs)); }
  public static IntPtr PointState_coosys_rotated(HandleRef h, HandleRef c) { return Call(() => P(CPSt(h).coosys_rotated(O<kernel.CooSys>(c)))); }
  /// <summary>
  /// The point state handle h is not read; the matrix comes from the static l2g for the given
  /// coordinate system.
  /// </summary>
  public static IntPtr PointState_transform_matrix_l2g(HandleRef h, HandleRef c) { return Call(() => P(kernel.PointState.l2g(O<kernel.CooSys>(c)))); }
  /// <summary>
  /// disp_local and the indexed force read one entry; the unindexed force returns a cloned array
  /// through CArr.
  /// </summary>
  public static double PointState_disp_local(HandleRef h, int i) { return CPSt(h).dispLoc[i]; }
  public static double PointState_force__SWIG_0(HandleRef h, int i) { return CPSt(h).f[i]; }
  public static IntPtr PointState_force__SWIG_1(HandleRef h) { return CArr(CPSt(h).f); }
  public static void delete_PointStateAdapter(HandleRef h) { Free(h); }
  /// <summary>
  /// The adapter returns the wrapped state's dispLoc and f without cloning.
  /// </summary>
  public static IntPtr PointStateAdapter_disp_loc(HandleRef h) { return P(O<kernel.PointStateAdapter>(h).s.dispLoc); }
  public static IntPtr PointStateAdapter_force_loc(HandleRef h) { return P(O<kernel.PointStateAdapter>(h).s.f); }

  // BucklingLength
  public static IntPtr new_BucklingLength(HandleRef m) { return P(new kernel.BucklingLength(O<kernel.Model>(m))); }
  public static void delete_BucklingLength(HandleRef h) { Free(h); }
  /// <summary>
  /// len[i] holds three values per element i: index 0 for Y, 1 for Z and 2 for LT.
  /// </summary>
  public static double BucklingLength_bklLengthY(HandleRef h, int i) { return O<kernel.BucklingLength>(h).len[i][0]; }
  public static double BucklingLength_bklLengthZ(HandleRef h, int i) { return O<kernel.BucklingLength>(h).len[i][1]; }
  public static double BucklingLength_bklLengthLT(HandleRef h, int i) { return O<kernel.BucklingLength>(h).len[i][2]; }
  /// <summary>
  /// Resets the buckling lengths of element i.
  /// </summary>
  public static void BucklingLength_zeroElementBucklingLength(HandleRef h, int i) { O<kernel.BucklingLength>(h).zeroElementBucklingLength(i); }

  // ElementDesigner: the section choice needs the checks of the design kernel (CroSecState, ActionVisitor).
  static kernel.ElementDesigner CED(HandleRef h) { return O<kernel.ElementDesigner>(h); }
  /// <summary>
  /// The first argument is taken as a plain object; the section space handle must refer to an
  /// ElementCroSecSpace.
  /// </summary>
  public static IntPtr new_ElementDesigner(HandleRef s, HandleRef sp) { return Call(() => P(new kernel.ElementDesigner(O<object>(s), O<kernel.ElementCroSecSpace>(sp)))); }
  public static void delete_ElementDesigner(HandleRef h) { Free(h); }
  /// <summary>
  /// optimize takes a force source, buckling lengths and two int arrays, all forwarded as given;
  /// hasChanged afterwards reports the changed flag.
  /// </summary>
  public static void ElementDesigner_optimize(HandleRef h, HandleRef a, HandleRef b, HandleRef n1, HandleRef n2) { Call(() => CED(h).optimize(O<kernel.CSForceSource>(a), O<kernel.BucklingLength>(b), O<int[]>(n1), O<int[]>(n2))); }
  public static bool ElementDesigner_hasChanged(HandleRef h) { return CED(h).changed; }
  public static IntPtr ElementDesigner_crosecState(HandleRef h) { return P(CED(h).crosecState); }
  public static IntPtr ElementDesigner_crosecSpace(HandleRef h) { return P(CED(h).crosecSpace); }
  public static IntPtr ElementDesigner_elems(HandleRef h) { return P(CED(h).elems); }
  public static IntPtr ElementDesigner_crosec__SWIG_0(HandleRef h) { return P(CED(h).crosec); }
  /// <summary>
  /// The section goes through setCroSec rather than a direct field write.
  /// </summary>
  public static void ElementDesigner_crosec__SWIG_1(HandleRef h, HandleRef c) { Call(() => CED(h).setCroSec(O<kernel.ElementCroSec>(c))); }
  /// <summary>
  /// The Imp constructor builds ElementDesignerImp, but its other entry points read the handle as
  /// ElementDesigner through CED and share the same calls.
  /// </summary>
  public static IntPtr new_ElementDesignerImp(HandleRef s, HandleRef sp) { return Call(() => P(new kernel.ElementDesignerImp(O<object>(s), O<kernel.ElementCroSecSpace>(sp)))); }
  public static void delete_ElementDesignerImp(HandleRef h) { Free(h); }
  public static void ElementDesignerImp_optimize(HandleRef h, HandleRef a, HandleRef b, HandleRef n1, HandleRef n2) { ElementDesigner_optimize(h, a, b, n1, n2); }
  public static bool ElementDesignerImp_hasChanged(HandleRef h) { return CED(h).changed; }
  public static IntPtr ElementDesignerImp_crosecState(HandleRef h) { return P(CED(h).crosecState); }
  public static IntPtr ElementDesignerImp_crosecSpace(HandleRef h) { return P(CED(h).crosecSpace); }
  public static IntPtr ElementDesignerImp_elems(HandleRef h) { return P(CED(h).elems); }
  /// <summary>
  /// getElementCroSec and setElementCroSec match crosec__SWIG_0 and crosec__SWIG_1 of
  /// ElementDesigner.
  /// </summary>
  public static IntPtr ElementDesignerImp_getElementCroSec(HandleRef h) { return P(CED(h).crosec); }
  public static void ElementDesignerImp_setElementCroSec(HandleRef h, HandleRef c) { Call(() => CED(h).setCroSec(O<kernel.ElementCroSec>(c))); }
}
}
