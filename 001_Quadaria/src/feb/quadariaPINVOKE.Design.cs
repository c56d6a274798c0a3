/*
 * Entry points for the design side of the kernel: force collections and their sample iterators,
 * cross-section states and their visitors, EC3 detail records, utilization checkers, section
 * families with their iterators, and the optimisers and model designers. Each entry point fetches
 * its objects from HandleRef arguments through small typed accessors (DFC, DCS, DUC and the like,
 * each a call to O with a kernel type), then forwards to one method or field of a feb.kernel
 * object. Overloads with a __SWIG_n suffix fill in default arguments and delegate to the fullest
 * variant. Setters for nested record fields copy into the existing object rather than replacing
 * the reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using K = feb.kernel;

namespace feb {

/// <summary>
/// Entry points of the design area: force collections, cross-section states, EC3 checkers and their details, section families, design loops.
/// </summary>
partial class quadariaPINVOKE {
  /// <summary>
  /// Map passed to clone and copy so they share one mapping across a deep copy; nothing in this
  /// file adds to it or reads from it.
  /// </summary>
  static Dictionary<object, object> DMap(HandleRef h) { return O<Dictionary<object, object>>(h); }
  /// <summary>
  /// Gives a fresh empty list when O yields null. Every constructor and init call that takes its
  /// elements through DEl therefore receives an empty list instead of null.
  /// </summary>
  static List<K.Element> DEl(HandleRef h) { return O<List<K.Element>>(h) ?? new List<K.Element>(); }
  /// <summary>
  /// Reads the integer arrays that CSOptiElement_optimize passes on as its two index lists.
  /// </summary>
  static int[] DInt(HandleRef h) { return O<int[]>(h); }
  /// <summary>
  /// Clones the object behind h with the map behind m and casts the result back to T. The
  /// one-argument clone overloads pass a default HandleRef as m, so what DMap returns for it
  /// decides the map the clone sees.
  /// </summary>
  static T DClone<T>(HandleRef h, HandleRef m) where T : K.DeepCloneable { return (T)O<T>(h).clone(DMap(m)); }

  // ActionVisitor, CSForceCollection, iterators over its samples
  public static IntPtr new_ActionVisitor(HandleRef m, HandleRef lcs, int n) { return Call(() => P(new K.ActionVisitor(O<K.Model>(m), O<List<int>>(lcs), n))); }
  /// <summary>
  /// Releases the handle from new_ActionVisitor.
  /// </summary>
  public static void delete_ActionVisitor(HandleRef h) { Free(h); }
  /// <summary>
  /// The element list goes through DEl, so a handle that resolves to null makes the visitor visit
  /// an empty list.
  /// </summary>
  public static void ActionVisitor_visit(HandleRef h, HandleRef es) { Call(() => O<K.ActionVisitor>(h).visit(DEl(es))); }
  /// <summary>
  /// Typed accessor for the CSForceCollection entry points. Each call resolves the handle again, so
  /// one entry point may resolve it more than once.
  /// </summary>
  static K.CSForceCollection DFC(HandleRef h) { return O<K.CSForceCollection>(h); }
  /// <summary>
  /// Fullest constructor; the other five variants forward here. The element list is read with O
  /// directly rather than DEl, so it gets no empty-list fallback.
  /// </summary>
  public static IntPtr new_CSForceCollection__SWIG_0(HandleRef m, HandleRef es, HandleRef lcs, int n, double f) { return Call(() => P(new K.CSForceCollection(O<K.Model>(m), O<List<K.Element>>(es), O<List<int>>(lcs), n, f))); }
  /// <summary>
  /// Same as the fullest constructor with factor f = 1.
  /// </summary>
  public static IntPtr new_CSForceCollection__SWIG_1(HandleRef m, HandleRef es, HandleRef lcs, int n) { return new_CSForceCollection__SWIG_0(m, es, lcs, n, 1); }
  /// <summary>
  /// Defaults n = 2 and f = 1.
  /// </summary>
  public static IntPtr new_CSForceCollection__SWIG_2(HandleRef m, HandleRef es, HandleRef lcs) { return new_CSForceCollection__SWIG_0(m, es, lcs, 2, 1); }
  /// <summary>
  /// Variant without elements: passes a handle whose pointer is IntPtr.Zero in their place, so the
  /// element list the constructor receives is whatever O yields for a zero pointer.
  /// </summary>
  public static IntPtr new_CSForceCollection__SWIG_3(HandleRef m, HandleRef lcs, int n, double f) { return new_CSForceCollection__SWIG_0(m, new HandleRef(null, IntPtr.Zero), lcs, n, f); }
  /// <summary>
  /// Elementless variant with f = 1.
  /// </summary>
  public static IntPtr new_CSForceCollection__SWIG_4(HandleRef m, HandleRef lcs, int n) { return new_CSForceCollection__SWIG_3(m, lcs, n, 1); }
  /// <summary>
  /// Elementless variant with n = 2 and f = 1.
  /// </summary>
  public static IntPtr new_CSForceCollection__SWIG_5(HandleRef m, HandleRef lcs) { return new_CSForceCollection__SWIG_3(m, lcs, 2, 1); }
  /// <summary>
  /// Builds a new collection from an existing one through the kernel's copying constructor.
  /// </summary>
  public static IntPtr new_CSForceCollection__SWIG_6(HandleRef o) { return Call(() => P(new K.CSForceCollection(DFC(o)))); }
  public static void delete_CSForceCollection(HandleRef h) { Free(h); }
  /// <summary>
  /// Recomputes the collection's contents in the kernel; the iterators below read what update left.
  /// </summary>
  public static void CSForceCollection_update(HandleRef h) { Call(() => DFC(h).update()); }
  /// <summary>
  /// Begin iterator over all load cases: load case position 0, sample 0.
  /// </summary>
  public static IntPtr CSForceCollection_const_csForceIteratorBegin__SWIG_0(HandleRef h, HandleRef e) { return Call(() => P(DFC(h).iter(O<K.Element>(e), 0, 0))); }
  /// <summary>
  /// End position is load case index lcs.Count, one past the last entry, at sample 0. With three
  /// load cases the end iterator sits at (3, 0) and begin at (0, 0).
  /// </summary>
  public static IntPtr CSForceCollection_const_csForceIteratorEnd(HandleRef h, HandleRef e) { return Call(() => P(DFC(h).iter(O<K.Element>(e), DFC(h).lcs.Count, 0))); }
  /// <summary>
  /// Begin of a single load case: position lc in the collection's list, not the model's load case
  /// number, at sample 0.
  /// </summary>
  public static IntPtr CSForceCollection_const_csForceIteratorBegin__SWIG_1(HandleRef h, HandleRef e, int lc) { return Call(() => P(DFC(h).iter(O<K.Element>(e), lc, 0))); }
  /// <summary>
  /// Last sample is nSamplesOf(e) - 1. With 5 samples that is index 4; with 0 samples the index
  /// passed on is -1.
  /// </summary>
  public static IntPtr CSForceCollection_const_csForceIteratorLast(HandleRef h, HandleRef e, int lc) { return Call(() => P(DFC(h).iter(O<K.Element>(e), lc, DFC(h).nSamplesOf(O<K.Element>(e)) - 1))); }
  /// <summary>
  /// Integer division picks the middle. 5 samples give index 2, the centre; 4 samples also give 2,
  /// the upper of the two central samples.
  /// </summary>
  public static IntPtr CSForceCollection_const_csForceIteratorMiddle(HandleRef h, HandleRef e, int lc) { return Call(() => P(DFC(h).iter(O<K.Element>(e), lc, DFC(h).nSamplesOf(O<K.Element>(e)) / 2))); }
  /// <summary>
  /// Counts the entries of lcs, the load cases this collection holds.
  /// </summary>
  public static int CSForceCollection_numberOfLoadCases(HandleRef h) { return DFC(h).lcs.Count; }
  /// <summary>
  /// Maps position i in the collection to the model's load case index stored in lcs.
  /// </summary>
  public static int CSForceCollection_modelLoadCaseInd(HandleRef h, int i) { return DFC(h).lcs[i]; }
  /// <summary>
  /// Hands out the whole facs entry of position i, not a single number.
  /// </summary>
  public static IntPtr CSForceCollection_modelLoadCaseFac(HandleRef h, int i) { return P(DFC(h).facs[i]); }
  /// <summary>
  /// Builds a new list on each call from the first element of every facs entry. Adding to or
  /// removing from that list leaves facs unchanged.
  /// </summary>
  public static IntPtr CSForceCollection_modelLoadCaseFacs(HandleRef h) { return P(DFC(h).facs.Select(f => f[0]).ToList()); }
  /// <summary>
  /// Sample count for the element, as used by the last and middle iterators above.
  /// </summary>
  public static int CSForceCollection_nSamples(HandleRef h, HandleRef e) { return Call(() => DFC(h).nSamplesOf(O<K.Element>(e))); }
  /// <summary>
  /// Copy-constructs an iterator from the one behind o.
  /// </summary>
  public static IntPtr new_CSForceIterator(HandleRef o) { return P(new K.CSForceIterator(O<K.CSForceIterator>(o))); }
  public static void delete_CSForceIterator(HandleRef h) { Free(h); }
  /// <summary>
  /// Copies o's position into h and returns h's own pointer, so the caller gets back the object it
  /// assigned to.
  /// </summary>
  public static IntPtr CSForceIterator_assign(HandleRef h, HandleRef o) { O<K.CSForceIterator>(h).copy(O<K.CSForceIterator>(o)); return h.Handle; }
  /// <summary>
  /// Same copy as assign, without the returned pointer.
  /// </summary>
  public static void CSForceIterator_copy(HandleRef h, HandleRef o) { O<K.CSForceIterator>(h).copy(O<K.CSForceIterator>(o)); }
  /// <summary>
  /// The const iterator is released with the same Free as the mutable one.
  /// </summary>
  public static void delete_const_CSForceIterator(HandleRef h) { Free(h); }

  // Cross-section states and their visitors
  static K.CroSecState DCS(HandleRef h) { return O<K.CroSecState>(h); }
  /// <summary>
  /// Release for any cross-section state handle.
  /// </summary>
  public static void delete_CroSecState(HandleRef h) { Free(h); }
  /// <summary>
  /// Initializes the state for the elements from DEl with the flag b; a null list arrives as an
  /// empty one.
  /// </summary>
  public static void CroSecState_init(HandleRef h, HandleRef es, bool b) { Call(() => DCS(h).init(DEl(es), b)); }
  /// <summary>
  /// Utilization of the state for the given force source, buckling length and element
  /// cross-section, returned as the kernel computes it.
  /// </summary>
  public static double CroSecState_utilization(HandleRef h, HandleRef a, HandleRef b, HandleRef c) { return Call(() => DCS(h).utilization(O<K.CSForceSource>(a), O<K.BucklingLength>(b), O<K.ElementCroSec>(c))); }
  /// <summary>
  /// Double dispatch: the state calls back the visitor overload that matches its implementation
  /// type.
  /// </summary>
  public static void CroSecState_accept(HandleRef h, HandleRef v) { Call(() => DCS(h).accept(O<K.CroSecStateVisitor>(v))); }
  /// <summary>
  /// Elastic EC3 state with every parameter given explicitly.
  /// </summary>
  public static IntPtr new_ElasticCroSecState_EC3__SWIG_0(HandleRef es, bool b, double t, double g0, double g1, double zg, double eps) { return Call(() => P(new K.ElasticCroSecState_EC3(DEl(es), b, t, g0, g1, zg, eps))); }
  /// <summary>
  /// Defaults t = 1, g0 = 1, g1 = 1, zg = 0, eps = 0, the same values DPl uses as defaults for the
  /// plastic state.
  /// </summary>
  public static IntPtr new_ElasticCroSecState_EC3__SWIG_1(HandleRef es, bool b) { return Call(() => P(new K.ElasticCroSecState_EC3(DEl(es), b, 1, 1, 1, 0, 0))); }
  public static void delete_ElasticCroSecState_EC3(HandleRef h) { Free(h); }
  /// <summary>
  /// Returns the pointer unchanged, so a derived object and its base share one handle value.
  /// </summary>
  public static IntPtr ElasticCroSecState_EC3_SWIGUpcast(IntPtr p) { return p; }
  /// <summary>
  /// Both clone variants build on DClone with CroSecState as the type, so they serve every state
  /// type in this group.
  /// </summary>
  public static IntPtr ElasticCroSecState_EC3_clone__SWIG_0(HandleRef h, HandleRef m) { return P(DClone<K.CroSecState>(h, m)); }
  public static IntPtr ElasticCroSecState_EC3_clone__SWIG_1(HandleRef h) { return P(DClone<K.CroSecState>(h, new HandleRef())); }
  /// <summary>
  /// Forwards to the shared init; the elastic state needs no separate path.
  /// </summary>
  public static void ElasticCroSecState_EC3_init(HandleRef h, HandleRef es, bool b) { CroSecState_init(h, es, b); }
  /// <summary>
  /// Single builder for the plastic EC3 state. Its optional parameters carry the defaults b = true,
  /// t = 1, g0 = 1, g1 = 1, zg = 0, eps = 0, and each overload below drops trailing arguments so
  /// these defaults apply.
  /// </summary>
  static IntPtr DPl(List<K.Element> es, bool b = true, double t = 1, double g0 = 1, double g1 = 1, double zg = 0, double eps = 0) { return Call(() => P(new K.PlasticCroSecState_EC3(es, b, t, g0, g1, zg, eps))); }
  /// <summary>
  /// Variants 0 to 6 start with a new empty element list; variants 7 to 13 take the list from a
  /// handle through DEl.
  /// </summary>
  public static IntPtr new_PlasticCroSecState_EC3__SWIG_0(bool b, double t, double g0, double g1, double zg, double eps) { return DPl(new List<K.Element>(), b, t, g0, g1, zg, eps); }
  public static IntPtr new_PlasticCroSecState_EC3__SWIG_1(bool b, double t, double g0, double g1, double zg) { return DPl(new List<K.Element>(), b, t, g0, g1, zg); }
  public static IntPtr new_PlasticCroSecState_EC3__SWIG_2(bool b, double t, double g0, double g1) { return DPl(new List<K.Element>(), b, t, g0, g1); }
  public static IntPtr new_PlasticCroSecState_EC3__SWIG_3(bool b, double t, double g0) { return DPl(new List<K.Element>(), b, t, g0); }
  public static IntPtr new_PlasticCroSecState_EC3__SWIG_4(bool b, double t) { return DPl(new List<K.Element>(), b, t); }
  public static IntPtr new_PlasticCroSecState_EC3__SWIG_5(bool b) { return DPl(new List<K.Element>(), b); }
  public static IntPtr new_PlasticCroSecState_EC3__SWIG_6() { return DPl(new List<K.Element>()); }
  /// <summary>
  /// Element list read through DEl, so a null list becomes empty.
  /// </summary>
  public static IntPtr new_PlasticCroSecState_EC3__SWIG_7(HandleRef es, bool b, double t, double g0, double g1, double zg, double eps) { return DPl(DEl(es), b, t, g0, g1, zg, eps); }
  public static IntPtr new_PlasticCroSecState_EC3__SWIG_8(HandleRef es, bool b, double t, double g0, double g1, double zg) { return DPl(DEl(es), b, t, g0, g1, zg); }
  public static IntPtr new_PlasticCroSecState_EC3__SWIG_9(HandleRef es, bool b, double t, double g0, double g1) { return DPl(DEl(es), b, t, g0, g1); }
  public static IntPtr new_PlasticCroSecState_EC3__SWIG_10(HandleRef es, bool b, double t, double g0) { return DPl(DEl(es), b, t, g0); }
  public static IntPtr new_PlasticCroSecState_EC3__SWIG_11(HandleRef es, bool b, double t) { return DPl(DEl(es), b, t); }
  public static IntPtr new_PlasticCroSecState_EC3__SWIG_12(HandleRef es, bool b) { return DPl(DEl(es), b); }
  /// <summary>
  /// Only the elements given; every other parameter takes DPl's default.
  /// </summary>
  public static IntPtr new_PlasticCroSecState_EC3__SWIG_13(HandleRef es) { return DPl(DEl(es)); }
  /// <summary>
  /// Copy constructor: clones with a null map, unlike the clone entry points, which pass DMap.
  /// </summary>
  public static IntPtr new_PlasticCroSecState_EC3__SWIG_14(HandleRef o) { return Call(() => P(DCS(o).clone(null))); }
  public static void delete_PlasticCroSecState_EC3(HandleRef h) { Free(h); }
  public static IntPtr PlasticCroSecState_EC3_SWIGUpcast(IntPtr p) { return p; }
  /// <summary>
  /// Copies o into h in place and returns h's pointer.
  /// </summary>
  public static IntPtr PlasticCroSecState_EC3_assign(HandleRef h, HandleRef o) { return Call(() => { DCS(h).copy(DCS(o)); return h.Handle; }); }
  /// <summary>
  /// Reuses the elastic clone; both resolve through DClone&lt;CroSecState&gt;, so the concrete type
  /// does not matter here.
  /// </summary>
  public static IntPtr PlasticCroSecState_EC3_clone__SWIG_0(HandleRef h, HandleRef m) { return ElasticCroSecState_EC3_clone__SWIG_0(h, m); }
  public static IntPtr PlasticCroSecState_EC3_clone__SWIG_1(HandleRef h) { return ElasticCroSecState_EC3_clone__SWIG_1(h); }
  /// <summary>
  /// In-place copy with no return value.
  /// </summary>
  public static void PlasticCroSecState_EC3_copy(HandleRef h, HandleRef o) { Call(() => DCS(h).copy(DCS(o))); }
  public static void PlasticCroSecState_EC3_init(HandleRef h, HandleRef es, bool b) { CroSecState_init(h, es, b); }
  /// <summary>
  /// Builder for the simplified plastic state with defaults b = true and t = 1; the overloads below
  /// drop trailing arguments in the same way as DPl.
  /// </summary>
  static IntPtr DPs(List<K.Element> es, bool b = true, double t = 1) { return Call(() => P(new K.PlasticCroSecState_EC3_Simplified(es, b, t))); }
  public static IntPtr new_PlasticCroSecState_EC3_Simplified__SWIG_0(bool b, double t) { return DPs(new List<K.Element>(), b, t); }
  public static IntPtr new_PlasticCroSecState_EC3_Simplified__SWIG_1(bool b) { return DPs(new List<K.Element>(), b); }
  public static IntPtr new_PlasticCroSecState_EC3_Simplified__SWIG_2() { return DPs(new List<K.Element>()); }
  public static IntPtr new_PlasticCroSecState_EC3_Simplified__SWIG_3(HandleRef es, bool b, double t) { return DPs(DEl(es), b, t); }
  public static IntPtr new_PlasticCroSecState_EC3_Simplified__SWIG_4(HandleRef es, bool b) { return DPs(DEl(es), b); }
  public static IntPtr new_PlasticCroSecState_EC3_Simplified__SWIG_5(HandleRef es) { return DPs(DEl(es)); }
  /// <summary>
  /// Copy constructor, again cloning with a null map.
  /// </summary>
  public static IntPtr new_PlasticCroSecState_EC3_Simplified__SWIG_6(HandleRef o) { return Call(() => P(DCS(o).clone(null))); }
  public static void delete_PlasticCroSecState_EC3_Simplified(HandleRef h) { Free(h); }
  public static IntPtr PlasticCroSecState_EC3_Simplified_SWIGUpcast(IntPtr p) { return p; }
  /// <summary>
  /// Assign, clone, copy and init all forward to the shared CroSecState paths above.
  /// </summary>
  public static IntPtr PlasticCroSecState_EC3_Simplified_assign(HandleRef h, HandleRef o) { return PlasticCroSecState_EC3_assign(h, o); }
  public static IntPtr PlasticCroSecState_EC3_Simplified_clone__SWIG_0(HandleRef h, HandleRef m) { return ElasticCroSecState_EC3_clone__SWIG_0(h, m); }
  public static IntPtr PlasticCroSecState_EC3_Simplified_clone__SWIG_1(HandleRef h) { return ElasticCroSecState_EC3_clone__SWIG_1(h); }
  public static void PlasticCroSecState_EC3_Simplified_copy(HandleRef h, HandleRef o) { PlasticCroSecState_EC3_copy(h, o); }
  public static void PlasticCroSecState_EC3_Simplified_init(HandleRef h, HandleRef es, bool b) { CroSecState_init(h, es, b); }
  /// <summary>
  /// Only releases exist for these implementation types; this file offers no constructor for them.
  /// </summary>
  public static void delete_CroSecStateImp_LinearElastic_Beam_EC3(HandleRef h) { Free(h); }
  public static void delete_CroSecStateImp_Plastic_Beam_EC3(HandleRef h) { Free(h); }
  public static void delete_CroSecStateImp_LinearElastic_Shell(HandleRef h) { Free(h); }
  public static void delete_CroSecStateImp_Plastic_Shell(HandleRef h) { Free(h); }
  public static void delete_CroSecStateVisitor(HandleRef h) { Free(h); }
  /// <summary>
  /// Typed accessor for the EC3 state visitor.
  /// </summary>
  static K.CroSecStateVisitor_EC3 DSV(HandleRef h) { return O<K.CroSecStateVisitor_EC3>(h); }
  public static IntPtr new_CroSecStateVisitor_EC3() { return P(new K.CroSecStateVisitor_EC3()); }
  public static void delete_CroSecStateVisitor_EC3(HandleRef h) { Free(h); }
  public static IntPtr CroSecStateVisitor_EC3_SWIGUpcast(IntPtr p) { return p; }
  /// <summary>
  /// Passes the visitor's util record itself to P.
  /// </summary>
  public static IntPtr CroSecStateVisitor_EC3_util_get(HandleRef h) { return P(DSV(h).util); }
  /// <summary>
  /// Copies the given record into the visitor's existing util object instead of replacing the
  /// field, so the reference from util_get stays the same object.
  /// </summary>
  public static void CroSecStateVisitor_EC3_util_set(HandleRef h, HandleRef v) { DSV(h).util.copy(O<K.UtilDetailsEC3>(v)); }
  public static IntPtr CroSecStateVisitor_EC3_calc_get(HandleRef h) { return P(DSV(h).calc); }
  /// <summary>
  /// Copies into the existing calc record, in the same way as util_set.
  /// </summary>
  public static void CroSecStateVisitor_EC3_calc_set(HandleRef h, HandleRef v) { DSV(h).calc.copy(O<K.CalcDetailsEC3>(v)); }
  /// <summary>
  /// The __SWIG_n suffix fixes the implementation type the state handle is resolved as, so the
  /// caller must pick the overload that matches the object.
  /// </summary>
  public static void CroSecStateVisitor_EC3_visit__SWIG_0(HandleRef h, HandleRef s) { Call(() => DSV(h).visit(O<K.CroSecStateImp_LinearElastic_Beam_EC3_Simplified>(s))); }
  public static void CroSecStateVisitor_EC3_visit__SWIG_1(HandleRef h, HandleRef s) { Call(() => DSV(h).visit(O<K.CroSecStateImp_Plastic_Beam_EC3_Simplified>(s))); }
  /// <summary>
  /// Visit overloads 2 to 5 take the non-simplified beam and shell types.
  /// </summary>
  public static void CroSecStateVisitor_EC3_visit__SWIG_2(HandleRef h, HandleRef s) { Call(() => DSV(h).visit(O<K.CroSecStateImp_LinearElastic_Beam_EC3>(s))); }
  public static void CroSecStateVisitor_EC3_visit__SWIG_3(HandleRef h, HandleRef s) { Call(() => DSV(h).visit(O<K.CroSecStateImp_Plastic_Beam_EC3>(s))); }
  public static void CroSecStateVisitor_EC3_visit__SWIG_4(HandleRef h, HandleRef s) { Call(() => DSV(h).visit(O<K.CroSecStateImp_LinearElastic_Shell>(s))); }
  public static void CroSecStateVisitor_EC3_visit__SWIG_5(HandleRef h, HandleRef s) { Call(() => DSV(h).visit(O<K.CroSecStateImp_Plastic_Shell>(s))); }

  // Detail records
  static K.UtilDetailsEC3 DUD(HandleRef h) { return O<K.UtilDetailsEC3>(h); }
  /// <summary>
  /// New utilization detail record.
  /// </summary>
  public static IntPtr new_UtilDetailsEC3() { return P(new K.UtilDetailsEC3()); }
  public static void delete_UtilDetailsEC3(HandleRef h) { Free(h); }
  /// <summary>
  /// Copies o into h and returns h's pointer.
  /// </summary>
  public static IntPtr UtilDetailsEC3_assign(HandleRef h, HandleRef o) { DUD(h).copy(DUD(o)); return h.Handle; }
  public static void UtilDetailsEC3_copy(HandleRef h, HandleRef o) { DUD(h).copy(DUD(o)); }
  /// <summary>
  /// Field getters pass the nested record itself; the matching setters copy into it.
  /// </summary>
  public static IntPtr UtilDetailsEC3_bending_Y_get(HandleRef h) { return P(DUD(h).bending_Y); }
  /// <summary>
  /// Copies into the existing bending_Y object, leaving the field reference unchanged.
  /// </summary>
  public static void UtilDetailsEC3_bending_Y_set(HandleRef h, HandleRef v) { DUD(h).bending_Y.copy(O<K.UtilBendingBeam>(v)); }
  public static IntPtr UtilDetailsEC3_bending_Z_get(HandleRef h) { return P(DUD(h).bending_Z); }
  public static void UtilDetailsEC3_bending_Z_set(HandleRef h, HandleRef v) { DUD(h).bending_Z.copy(O<K.UtilBendingBeam>(v)); }
  public static IntPtr UtilDetailsEC3_shear_get(HandleRef h) { return P(DUD(h).shear); }
  /// <summary>
  /// Copies into the existing shear record rather than replacing it.
  /// </summary>
  public static void UtilDetailsEC3_shear_set(HandleRef h, HandleRef v) { DUD(h).shear.copy(O<K.UtilShearBeam>(v)); }
  public static IntPtr UtilDetailsEC3_stresses_get(HandleRef h) { return P(DUD(h).stresses); }
  /// <summary>
  /// Copies into the existing stresses record.
  /// </summary>
  public static void UtilDetailsEC3_stresses_set(HandleRef h, HandleRef v) { DUD(h).stresses.copy(O<K.StressesBeam>(v)); }
  /// <summary>
  /// Combined utilization as the record's util computes it.
  /// </summary>
  public static double UtilDetailsEC3_util(HandleRef h) { return DUD(h).util(); }
  /// <summary>
  /// Typed accessor for the beam shear record.
  /// </summary>
  static K.UtilShearBeam DUS(HandleRef h) { return O<K.UtilShearBeam>(h); }
  public static IntPtr new_UtilShearBeam() { return P(new K.UtilShearBeam()); }
  public static void delete_UtilShearBeam(HandleRef h) { Free(h); }
  public static IntPtr UtilShearBeam_assign(HandleRef h, HandleRef o) { DUS(h).copy(DUS(o)); return h.Handle; }
  public static void UtilShearBeam_copy(HandleRef h, HandleRef o) { DUS(h).copy(DUS(o)); }
  /// <summary>
  /// Plain get and set of the Vy, Vz and Mt factors, with no check on the values.
  /// </summary>
  public static double UtilShearBeam_fac_Vy_get(HandleRef h) { return DUS(h).fac_Vy; }
  public static void UtilShearBeam_fac_Vy_set(HandleRef h, double v) { DUS(h).fac_Vy = v; }
  public static double UtilShearBeam_fac_Vz_get(HandleRef h) { return DUS(h).fac_Vz; }
  public static void UtilShearBeam_fac_Vz_set(HandleRef h, double v) { DUS(h).fac_Vz = v; }
  public static double UtilShearBeam_fac_Mt_get(HandleRef h) { return DUS(h).fac_Mt; }
  public static void UtilShearBeam_fac_Mt_set(HandleRef h, double v) { DUS(h).fac_Mt = v; }
  /// <summary>
  /// Shear utilization from the three factors, as util computes it.
  /// </summary>
  public static double UtilShearBeam_util(HandleRef h) { return DUS(h).util(); }
  /// <summary>
  /// This record is read-only here: a release and getters, with no constructor or setters.
  /// </summary>
  public static void delete_UtilBendingBeam(HandleRef h) { Free(h); }
  public static double UtilBendingBeam_fac_N_get(HandleRef h) { return O<K.UtilBendingBeam>(h).fac_N; }
  public static double UtilBendingBeam_fac_My_get(HandleRef h) { return O<K.UtilBendingBeam>(h).fac_My; }
  public static double UtilBendingBeam_fac_Mz_get(HandleRef h) { return O<K.UtilBendingBeam>(h).fac_Mz; }
  /// <summary>
  /// Bending utilization as the record's util computes it.
  /// </summary>
  public static double UtilBendingBeam_util(HandleRef h) { return O<K.UtilBendingBeam>(h).util(); }
  /// <summary>
  /// Read-only stress extremes.
  /// </summary>
  public static void delete_StressesBeam(HandleRef h) { Free(h); }
  public static double StressesBeam_sig_xx_max_get(HandleRef h) { return O<K.StressesBeam>(h).sig_xx_max; }
  public static double StressesBeam_sig_xx_min_get(HandleRef h) { return O<K.StressesBeam>(h).sig_xx_min; }
  public static double StressesBeam_tau_max_get(HandleRef h) { return O<K.StressesBeam>(h).tau_max; }
  /// <summary>
  /// Typed accessor for the EC3 calculation details, which this file only reads.
  /// </summary>
  static K.CalcDetailsEC3 DCD(HandleRef h) { return O<K.CalcDetailsEC3>(h); }
  public static void delete_CalcDetailsEC3(HandleRef h) { Free(h); }
  /// <summary>
  /// Cross-section class as an integer.
  /// </summary>
  public static int CalcDetailsEC3_crosec_class_get(HandleRef h) { return DCD(h).crosec_class; }
  /// <summary>
  /// Index of the sample point the details belong to.
  /// </summary>
  public static int CalcDetailsEC3_sample_point_ind_get(HandleRef h) { return DCD(h).sample_point_ind; }
  /// <summary>
  /// The resistances and buckling values below are plain field reads; nothing is recomputed.
  /// </summary>
  public static double CalcDetailsEC3_N_Rd_get(HandleRef h) { return DCD(h).N_Rd; }
  public static double CalcDetailsEC3_Vy_Rd_get(HandleRef h) { return DCD(h).Vy_Rd; }
  public static double CalcDetailsEC3_Vz_Rd_get(HandleRef h) { return DCD(h).Vz_Rd; }
  public static double CalcDetailsEC3_Mt_Rd_get(HandleRef h) { return DCD(h).Mt_Rd; }
  public static double CalcDetailsEC3_My_Rd_get(HandleRef h) { return DCD(h).My_Rd; }
  public static double CalcDetailsEC3_Mz_Rd_get(HandleRef h) { return DCD(h).Mz_Rd; }
  public static double CalcDetailsEC3_Mcr_get(HandleRef h) { return DCD(h).Mcr; }
  public static double CalcDetailsEC3_Ncr_y_get(HandleRef h) { return DCD(h).Ncr_y; }
  public static double CalcDetailsEC3_Ncr_z_get(HandleRef h) { return DCD(h).Ncr_z; }
  /// <summary>
  /// Further factors read directly from the record.
  /// </summary>
  public static double CalcDetailsEC3_psi_y_get(HandleRef h) { return DCD(h).psi_y; }
  public static double CalcDetailsEC3_Cmy_get(HandleRef h) { return DCD(h).Cmy; }
  public static double CalcDetailsEC3_Cmz_get(HandleRef h) { return DCD(h).Cmz; }
  public static double CalcDetailsEC3_CmLT_get(HandleRef h) { return DCD(h).CmLT; }
  public static double CalcDetailsEC3_chi_y_get(HandleRef h) { return DCD(h).chi_y; }
  public static double CalcDetailsEC3_chi_z_get(HandleRef h) { return DCD(h).chi_z; }
  /// <summary>
  /// Reading chi_LT_mod returns the stored value as it is.
  /// </summary>
  public static double CalcDetailsEC3_chi_LT_mod_get(HandleRef h) { return DCD(h).chi_LT_mod; }
  public static double CalcDetailsEC3_kyy_get(HandleRef h) { return DCD(h).kyy; }
  public static double CalcDetailsEC3_kzz_get(HandleRef h) { return DCD(h).kzz; }
  public static double CalcDetailsEC3_kyz_get(HandleRef h) { return DCD(h).kyz; }
  /// <summary>
  /// Last of the interaction factors, kyy, kzz, kyz and kzy.
  /// </summary>
  public static double CalcDetailsEC3_kzy_get(HandleRef h) { return DCD(h).kzy; }

  // Utilization checkers
  static K.UtilChecker_EC3_Simple_Elastic DUC(HandleRef h) { return O<K.UtilChecker_EC3_Simple_Elastic>(h); }
  /// <summary>
  /// Same body as DFC; the checker and optimiser entry points read the force collection through
  /// this one.
  /// </summary>
  static K.CSForceCollection DFCn(HandleRef h) { return O<K.CSForceCollection>(h); }
  /// <summary>
  /// Release for any utilization checker handle.
  /// </summary>
  public static void delete_UtilChecker(HandleRef h) { Free(h); }
  /// <summary>
  /// Clone with the map behind m.
  /// </summary>
  public static IntPtr UtilChecker_clone__SWIG_0(HandleRef h, HandleRef m) { return P(DClone<K.UtilChecker>(h, m)); }
  /// <summary>
  /// Clone with a default HandleRef as the map handle.
  /// </summary>
  public static IntPtr UtilChecker_clone__SWIG_1(HandleRef h) { return P(DClone<K.UtilChecker>(h, new HandleRef())); }
  /// <summary>
  /// Utilization of element e with cross-section c, as the checker computes it.
  /// </summary>
  public static double UtilChecker_visitForUtilization(HandleRef h, HandleRef e, HandleRef c) { return Call(() => O<K.UtilChecker>(h).visitForUtilization(O<K.Element>(e), O<K.ElementCroSec>(c))); }
  /// <summary>
  /// Double dispatch to a checker visitor.
  /// </summary>
  public static void UtilChecker_accept(HandleRef h, HandleRef v) { Call(() => O<K.UtilChecker>(h).accept(O<K.UtilCheckerVisitor>(v))); }
  /// <summary>
  /// Checker with neither force collection nor buckling length; both arguments are null.
  /// </summary>
  public static IntPtr new_UtilChecker_EC3_Simple_Elastic__SWIG_0() { return P(new K.UtilChecker_EC3_Simple_Elastic(null, null)); }
  /// <summary>
  /// Checker with force collection and buckling length.
  /// </summary>
  public static IntPtr new_UtilChecker_EC3_Simple_Elastic__SWIG_1(HandleRef a, HandleRef b) { return P(new K.UtilChecker_EC3_Simple_Elastic(DFCn(a), O<K.BucklingLength>(b))); }
  /// <summary>
  /// No buckling length is passed, which can_buckle below reports through bkl.
  /// </summary>
  public static IntPtr new_UtilChecker_EC3_Simple_Elastic__SWIG_2(HandleRef a) { return P(new K.UtilChecker_EC3_Simple_Elastic(DFCn(a), null)); }
  /// <summary>
  /// Copy constructor through DClone with an explicit map.
  /// </summary>
  public static IntPtr new_UtilChecker_EC3_Simple_Elastic__SWIG_3(HandleRef o, HandleRef m) { return Call(() => P(DClone<K.UtilChecker>(o, m))); }
  /// <summary>
  /// Copy constructor with a default HandleRef as the map.
  /// </summary>
  public static IntPtr new_UtilChecker_EC3_Simple_Elastic__SWIG_4(HandleRef o) { return Call(() => P(DClone<K.UtilChecker>(o, new HandleRef()))); }
  public static void delete_UtilChecker_EC3_Simple_Elastic(HandleRef h) { Free(h); }
  public static IntPtr UtilChecker_EC3_Simple_Elastic_SWIGUpcast(IntPtr p) { return p; }
  /// <summary>
  /// In-place copy with a null map; returns h's pointer.
  /// </summary>
  public static IntPtr UtilChecker_EC3_Simple_Elastic_assign(HandleRef h, HandleRef o) { return Call(() => { DUC(h).copy(DUC(o), null); return h.Handle; }); }
  public static IntPtr UtilChecker_EC3_Simple_Elastic_clone__SWIG_0(HandleRef h, HandleRef m) { return UtilChecker_clone__SWIG_0(h, m); }
  public static IntPtr UtilChecker_EC3_Simple_Elastic_clone__SWIG_1(HandleRef h) { return UtilChecker_clone__SWIG_1(h); }
  /// <summary>
  /// In-place copy that shares the map behind m.
  /// </summary>
  public static void UtilChecker_EC3_Simple_Elastic_copy__SWIG_0(HandleRef h, HandleRef o, HandleRef m) { Call(() => DUC(h).copy(O<K.UtilChecker>(o), DMap(m))); }
  public static void UtilChecker_EC3_Simple_Elastic_copy__SWIG_1(HandleRef h, HandleRef o) { Call(() => DUC(h).copy(O<K.UtilChecker>(o), null)); }
  /// <summary>
  /// Returns the stored field u; nothing is recomputed here.
  /// </summary>
  public static double UtilChecker_EC3_Simple_Elastic_utilization(HandleRef h) { return DUC(h).u; }
  public static void UtilChecker_EC3_Simple_Elastic_accept(HandleRef h, HandleRef v) { UtilChecker_accept(h, v); }
  /// <summary>
  /// Reads the stored compr flag.
  /// </summary>
  public static bool UtilChecker_EC3_Simple_Elastic_compressive(HandleRef h) { return DUC(h).compr; }
  /// <summary>
  /// True exactly when the checker's bkl field is non-null.
  /// </summary>
  public static bool UtilChecker_EC3_Simple_Elastic_can_buckle(HandleRef h) { return DUC(h).bkl != null; }
  /// <summary>
  /// Defaults: no force collection, no buckling length, g0 = 1, g1 = 1, sway = true.
  /// </summary>
  public static IntPtr new_UtilChecker_EC3_Elastic__SWIG_0() { return P(new K.UtilChecker_EC3_Elastic(null, null, 1, 1, true)); }
  /// <summary>
  /// Fullest elastic checker constructor; the overloads below forward here.
  /// </summary>
  public static IntPtr new_UtilChecker_EC3_Elastic__SWIG_1(HandleRef a, HandleRef b, double g0, double g1, bool sway) { return P(new K.UtilChecker_EC3_Elastic(DFCn(a), O<K.BucklingLength>(b), g0, g1, sway)); }
  /// <summary>
  /// sway = true by default.
  /// </summary>
  public static IntPtr new_UtilChecker_EC3_Elastic__SWIG_2(HandleRef a, HandleRef b, double g0, double g1) { return new_UtilChecker_EC3_Elastic__SWIG_1(a, b, g0, g1, true); }
  /// <summary>
  /// g1 = 1 and sway = true by default.
  /// </summary>
  public static IntPtr new_UtilChecker_EC3_Elastic__SWIG_3(HandleRef a, HandleRef b, double g0) { return new_UtilChecker_EC3_Elastic__SWIG_1(a, b, g0, 1, true); }
  /// <summary>
  /// g0 = 1, g1 = 1 and sway = true by default.
  /// </summary>
  public static IntPtr new_UtilChecker_EC3_Elastic__SWIG_4(HandleRef a, HandleRef b) { return new_UtilChecker_EC3_Elastic__SWIG_1(a, b, 1, 1, true); }
  /// <summary>
  /// Copy constructors reuse the simple checker's DClone path, which clones whatever checker type
  /// is behind o.
  /// </summary>
  public static IntPtr new_UtilChecker_EC3_Elastic__SWIG_5(HandleRef o, HandleRef m) { return new_UtilChecker_EC3_Simple_Elastic__SWIG_3(o, m); }
  public static IntPtr new_UtilChecker_EC3_Elastic__SWIG_6(HandleRef o) { return new_UtilChecker_EC3_Simple_Elastic__SWIG_4(o); }
  public static void delete_UtilChecker_EC3_Elastic(HandleRef h) { Free(h); }
  public static IntPtr UtilChecker_EC3_Elastic_SWIGUpcast(IntPtr p) { return p; }
  /// <summary>
  /// Goes through DUC, so the handles resolve as UtilChecker_EC3_Simple_Elastic.
  /// </summary>
  public static IntPtr UtilChecker_EC3_Elastic_assign(HandleRef h, HandleRef o) { return UtilChecker_EC3_Simple_Elastic_assign(h, o); }
  public static IntPtr UtilChecker_EC3_Elastic_clone__SWIG_0(HandleRef h, HandleRef m) { return UtilChecker_clone__SWIG_0(h, m); }
  public static IntPtr UtilChecker_EC3_Elastic_clone__SWIG_1(HandleRef h) { return UtilChecker_clone__SWIG_1(h); }
  public static void UtilChecker_EC3_Elastic_copy__SWIG_0(HandleRef h, HandleRef o, HandleRef m) { UtilChecker_EC3_Simple_Elastic_copy__SWIG_0(h, o, m); }
  public static void UtilChecker_EC3_Elastic_copy__SWIG_1(HandleRef h, HandleRef o) { UtilChecker_EC3_Simple_Elastic_copy__SWIG_1(h, o); }
  public static void UtilChecker_EC3_Elastic_accept(HandleRef h, HandleRef v) { UtilChecker_accept(h, v); }
  /// <summary>
  /// Detail records come through DUC as well, so the handle has to resolve as
  /// UtilChecker_EC3_Simple_Elastic.
  /// </summary>
  public static IntPtr UtilChecker_EC3_Elastic_utilization_details(HandleRef h) { return P(DUC(h).util); }
  public static IntPtr UtilChecker_EC3_Elastic_calculation_details(HandleRef h) { return P(DUC(h).calc); }
  /// <summary>
  /// Fullest plastic checker constructor; its overloads use g0 = 1, g1 = 1 and sway = true as
  /// defaults.
  /// </summary>
  public static IntPtr new_UtilChecker_EC3_Plastic__SWIG_0(HandleRef a, HandleRef b, double g0, double g1, bool sway) { return P(new K.UtilChecker_EC3_Plastic(DFCn(a), O<K.BucklingLength>(b), g0, g1, sway)); }
  public static IntPtr new_UtilChecker_EC3_Plastic__SWIG_1(HandleRef a, HandleRef b, double g0, double g1) { return new_UtilChecker_EC3_Plastic__SWIG_0(a, b, g0, g1, true); }
  public static IntPtr new_UtilChecker_EC3_Plastic__SWIG_2(HandleRef a, HandleRef b, double g0) { return new_UtilChecker_EC3_Plastic__SWIG_0(a, b, g0, 1, true); }
  public static IntPtr new_UtilChecker_EC3_Plastic__SWIG_3(HandleRef a, HandleRef b) { return new_UtilChecker_EC3_Plastic__SWIG_0(a, b, 1, 1, true); }
  /// <summary>
  /// Copy constructors reuse the simple checker's cloning.
  /// </summary>
  public static IntPtr new_UtilChecker_EC3_Plastic__SWIG_4(HandleRef o, HandleRef m) { return new_UtilChecker_EC3_Simple_Elastic__SWIG_3(o, m); }
  public static IntPtr new_UtilChecker_EC3_Plastic__SWIG_5(HandleRef o) { return new_UtilChecker_EC3_Simple_Elastic__SWIG_4(o); }
  public static void delete_UtilChecker_EC3_Plastic(HandleRef h) { Free(h); }
  public static IntPtr UtilChecker_EC3_Plastic_SWIGUpcast(IntPtr p) { return p; }
  /// <summary>
  /// Assign, clone and copy forward to the shared checker paths.
  /// </summary>
  public static IntPtr UtilChecker_EC3_Plastic_assign(HandleRef h, HandleRef o) { return UtilChecker_EC3_Simple_Elastic_assign(h, o); }
  public static IntPtr UtilChecker_EC3_Plastic_clone__SWIG_0(HandleRef h, HandleRef m) { return UtilChecker_clone__SWIG_0(h, m); }
  public static IntPtr UtilChecker_EC3_Plastic_clone__SWIG_1(HandleRef h) { return UtilChecker_clone__SWIG_1(h); }
  public static void UtilChecker_EC3_Plastic_copy__SWIG_0(HandleRef h, HandleRef o, HandleRef m) { UtilChecker_EC3_Simple_Elastic_copy__SWIG_0(h, o, m); }
  public static void UtilChecker_EC3_Plastic_copy__SWIG_1(HandleRef h, HandleRef o) { UtilChecker_EC3_Simple_Elastic_copy__SWIG_1(h, o); }
  public static void delete_UtilCheckerVisitor(HandleRef h) { Free(h); }
  /// <summary>
  /// Visitor that gathers the EC3 util and calc records of a checker.
  /// </summary>
  public static IntPtr new_UtilCheckerVisitor_EC3() { return P(new K.UtilCheckerVisitor_EC3()); }
  public static void delete_UtilCheckerVisitor_EC3(HandleRef h) { Free(h); }
  public static IntPtr UtilCheckerVisitor_EC3_SWIGUpcast(IntPtr p) { return p; }
  /// <summary>
  /// Hands out the visitor's util record.
  /// </summary>
  public static IntPtr UtilCheckerVisitor_EC3_util_get(HandleRef h) { return P(O<K.UtilCheckerVisitor_EC3>(h).util); }
  public static IntPtr UtilCheckerVisitor_EC3_calc_get(HandleRef h) { return P(O<K.UtilCheckerVisitor_EC3>(h).calc); }

  // Section families and their iterators
  static K.CSFamily DF(HandleRef h) { return O<K.CSFamily>(h); }
  /// <summary>
  /// Typed accessor for the section family iterators.
  /// </summary>
  static K.CSFamilyIterator DIt(HandleRef h) { return O<K.CSFamilyIterator>(h); }
  public static IntPtr new_CSFamily() { return P(new K.CSFamily()); }
  public static void delete_CSFamily(HandleRef h) { Free(h); }
  /// <summary>
  /// Iterator over the family's sections, created by the family itself.
  /// </summary>
  public static IntPtr CSFamily_croSecIter(HandleRef h) { return P(DF(h).croSecIter()); }
  /// <summary>
  /// Hands out the family's items list itself.
  /// </summary>
  public static IntPtr CSFamily_croSecItems(HandleRef h) { return P(DF(h).items); }
  /// <summary>
  /// Clears the family's bisection flag to select linear search.
  /// </summary>
  public static void CSFamily_setLinearSearchIterator(HandleRef h) { DF(h).bisection = false; }
  /// <summary>
  /// Sets the family's bisection flag to select bisection search.
  /// </summary>
  public static void CSFamily_setBisectionSearchIterator(HandleRef h) { DF(h).bisection = true; }
  /// <summary>
  /// Adds one cross-section under the given uid.
  /// </summary>
  public static void CSFamily_add__SWIG_0(HandleRef h, HandleRef c, int uid) { Call(() => DF(h).add(O<K.ElementCroSec>(c), uid)); }
  /// <summary>
  /// Walks the sections by index and takes uid u[i] for section c[i]. Three sections need uids at
  /// positions 0 to 2; a shorter uid list makes the indexing throw inside the Call.
  /// </summary>
  public static void CSFamily_add__SWIG_1(HandleRef h, HandleRef cs, HandleRef uids) { Call(() => { List<int> u = O<List<int>>(uids); List<K.ElementCroSec> c = O<List<K.ElementCroSec>>(cs); for (int i = 0; i < c.Count; i++) DF(h).add(c[i], u[i]); }); }
  /// <summary>
  /// Number of items in the family.
  /// </summary>
  public static int CSFamily_size(HandleRef h) { return DF(h).items.Count; }
  public static IntPtr new_Beam3D_CSFamily() { return P(new K.Beam3D_CSFamily()); }
  public static void delete_Beam3D_CSFamily(HandleRef h) { Free(h); }
  public static IntPtr Beam3D_CSFamily_SWIGUpcast(IntPtr p) { return p; }
  public static IntPtr new_TriShell3D_CSFamily() { return P(new K.TriShell3D_CSFamily()); }
  public static void delete_TriShell3D_CSFamily(HandleRef h) { Free(h); }
  public static IntPtr TriShell3D_CSFamily_SWIGUpcast(IntPtr p) { return p; }
  /// <summary>
  /// Item that pairs a cross-section with a uid.
  /// </summary>
  public static IntPtr new_CSFamilyItem(HandleRef c, int uid) { return P(new K.CSFamilyItem(O<K.ElementCroSec>(c), uid)); }
  public static void delete_CSFamilyItem(HandleRef h) { Free(h); }
  public static IntPtr CSFamilyItem_crosec_get(HandleRef h) { return P(O<K.CSFamilyItem>(h).crosec); }
  /// <summary>
  /// Replaces the crosec reference itself, unlike the copy-into setters of the records.
  /// </summary>
  public static void CSFamilyItem_crosec_set(HandleRef h, HandleRef c) { O<K.CSFamilyItem>(h).crosec = O<K.ElementCroSec>(c); }
  public static int CSFamilyItem_uid_get(HandleRef h) { return O<K.CSFamilyItem>(h).uid; }
  public static void CSFamilyItem_uid_set(HandleRef h, int v) { O<K.CSFamilyItem>(h).uid = v; }
  /// <summary>
  /// Iterator over the items list behind v.
  /// </summary>
  public static IntPtr new_CSFamilyIterator(HandleRef v) { return P(new K.CSFamilyIterator(O<List<K.CSFamilyItem>>(v))); }
  public static void delete_CSFamilyIterator(HandleRef h) { Free(h); }
  /// <summary>
  /// Clone of the iterator, made by the iterator itself.
  /// </summary>
  public static IntPtr CSFamilyIterator_clone(HandleRef h) { return P(DIt(h).clone()); }
  /// <summary>
  /// Marks the current item as sufficient.
  /// </summary>
  public static void CSFamilyIterator_currentItemSuffices(HandleRef h) { DIt(h).currentItemSuffices(); }
  /// <summary>
  /// Hands out the last item marked sufficient, read from the field last.
  /// </summary>
  public static IntPtr CSFamilyIterator_lastSufficientCroSecItem(HandleRef h) { return P(DIt(h).last); }
  /// <summary>
  /// Reports whether any item has been marked sufficient so far.
  /// </summary>
  public static bool CSFamilyIterator_sufficientItemEncountered(HandleRef h) { return DIt(h).sufficientItemEncountered(); }
  public static IntPtr new_CSFamilyLinearIterator(HandleRef v) { return P(new K.CSFamilyLinearIterator(O<List<K.CSFamilyItem>>(v))); }
  public static void delete_CSFamilyLinearIterator(HandleRef h) { Free(h); }
  public static IntPtr CSFamilyLinearIterator_SWIGUpcast(IntPtr p) { return p; }
  /// <summary>
  /// Both iterator kinds clone through the base CSFamilyIterator path.
  /// </summary>
  public static IntPtr CSFamilyLinearIterator_clone(HandleRef h) { return CSFamilyIterator_clone(h); }
  /// <summary>
  /// Reports whether the linear search has finished.
  /// </summary>
  public static bool CSFamilyLinearIterator_isDone(HandleRef h) { return DIt(h).isDone(); }
  public static IntPtr new_CSFamilyBisectionIterator(HandleRef v) { return P(new K.CSFamilyBisectionIterator(O<List<K.CSFamilyItem>>(v))); }
  public static void delete_CSFamilyBisectionIterator(HandleRef h) { Free(h); }
  public static IntPtr CSFamilyBisectionIterator_SWIGUpcast(IntPtr p) { return p; }
  public static IntPtr CSFamilyBisectionIterator_clone(HandleRef h) { return CSFamilyIterator_clone(h); }
  /// <summary>
  /// The bisection steps first, next, currentItem and isDone go straight to the resolved iterator.
  /// </summary>
  public static void CSFamilyBisectionIterator_first(HandleRef h) { DIt(h).first(); }
  public static void CSFamilyBisectionIterator_next(HandleRef h) { DIt(h).next(); }
  public static IntPtr CSFamilyBisectionIterator_currentItem(HandleRef h) { return P(DIt(h).currentItem()); }
  public static bool CSFamilyBisectionIterator_isDone(HandleRef h) { return DIt(h).isDone(); }

  // Elements to optimise and the design loops
  static K.CSOptiElement DOE(HandleRef h) { return O<K.CSOptiElement>(h); }
  /// <summary>
  /// Release for any optimised element handle.
  /// </summary>
  public static void delete_CSOptiElement(HandleRef h) { Free(h); }
  /// <summary>
  /// Runs the optimisation with the force collection and the two integer arrays from DInt.
  /// </summary>
  public static void CSOptiElement_optimize(HandleRef h, HandleRef a, HandleRef n1, HandleRef n2) { Call(() => DOE(h).optimize(DFCn(a), DInt(n1), DInt(n2))); }
  /// <summary>
  /// Null when no optimal item has been set.
  /// </summary>
  public static IntPtr CSOptiElement_optiCrosec(HandleRef h) { return P(DOE(h).opti?.crosec); }
  /// <summary>
  /// Returns -1 when there is no optimal item, otherwise its uid.
  /// </summary>
  public static int CSOptiElement_optiUid(HandleRef h) { return DOE(h).opti == null ? -1 : DOE(h).opti.uid; }
  /// <summary>
  /// Hands out the element's elems list itself.
  /// </summary>
  public static IntPtr CSOptiElement_elems(HandleRef h) { return P(DOE(h).elems); }
  /// <summary>
  /// Sets the element's cross-section to the one behind c.
  /// </summary>
  public static void CSOptiElement_setElementCroSec(HandleRef h, HandleRef c) { Call(() => DOE(h).setElementCroSec(O<K.ElementCroSec>(c))); }
  /// <summary>
  /// Reads the changed flag.
  /// </summary>
  public static bool CSOptiElement_crosecHasChanged(HandleRef h) { return DOE(h).changed; }
  /// <summary>
  /// Constant result: h is not resolved and false is returned for any handle.
  /// </summary>
  public static bool CSOptiElement_concreteCrushed(HandleRef h) { return false; }
  /// <summary>
  /// Constant 0 for any handle.
  /// </summary>
  public static int CSOptiElement_nConcreteCrushed(HandleRef h) { return 0; }
  public static void delete_CSOptiElement_FamilyBased(HandleRef h) { Free(h); }
  public static IntPtr CSOptiElement_FamilyBased_SWIGUpcast(IntPtr p) { return p; }
  /// <summary>
  /// Forwards to CSOptiElement_optimize.
  /// </summary>
  public static void CSOptiElement_FamilyBased_optimize(HandleRef h, HandleRef a, HandleRef n1, HandleRef n2) { CSOptiElement_optimize(h, a, n1, n2); }
  /// <summary>
  /// Beam optimiser over straight-line elements with a Beam3D family and a checker; t is the last
  /// argument.
  /// </summary>
  public static IntPtr new_CSOptiElementBeam__SWIG_0(HandleRef es, HandleRef f, HandleRef c, double t) { return Call(() => P(new K.CSOptiElementBeam(O<List<K.ElementStraightLine>>(es), O<K.Beam3D_CSFamily>(f), O<K.UtilChecker>(c), t))); }
  /// <summary>
  /// t = 1 by default.
  /// </summary>
  public static IntPtr new_CSOptiElementBeam__SWIG_1(HandleRef es, HandleRef f, HandleRef c) { return new_CSOptiElementBeam__SWIG_0(es, f, c, 1); }
  public static void delete_CSOptiElementBeam(HandleRef h) { Free(h); }
  public static IntPtr CSOptiElementBeam_SWIGUpcast(IntPtr p) { return p; }
  /// <summary>
  /// Shell variant: triangle elements with a TriShell3D family.
  /// </summary>
  public static IntPtr new_CSOptiElementShell__SWIG_0(HandleRef es, HandleRef f, HandleRef c, double t) { return Call(() => P(new K.CSOptiElementShell(O<List<K.TriElement>>(es), O<K.TriShell3D_CSFamily>(f), O<K.UtilChecker>(c), t))); }
  public static IntPtr new_CSOptiElementShell__SWIG_1(HandleRef es, HandleRef f, HandleRef c) { return new_CSOptiElementShell__SWIG_0(es, f, c, 1); }
  public static void delete_CSOptiElementShell(HandleRef h) { Free(h); }
  public static IntPtr CSOptiElementShell_SWIGUpcast(IntPtr p) { return p; }
  static K.CSOptiModel DOM(HandleRef h) { return O<K.CSOptiModel>(h); }
  /// <summary>
  /// Fullest model optimiser constructor: response, force collection, ULS and SLS iteration counts,
  /// and d.
  /// </summary>
  public static IntPtr new_CSOptiModel__SWIG_0(HandleRef r, HandleRef a, int uls, int sls, double d) { return Call(() => P(new K.CSOptiModel(O<K.Response>(r), DFCn(a), uls, sls, d))); }
  /// <summary>
  /// Defaults d = 0.
  /// </summary>
  public static IntPtr new_CSOptiModel__SWIG_1(HandleRef r, HandleRef a, int uls, int sls) { return new_CSOptiModel__SWIG_0(r, a, uls, sls, 0); }
  /// <summary>
  /// Defaults sls = 0 and d = 0.
  /// </summary>
  public static IntPtr new_CSOptiModel__SWIG_2(HandleRef r, HandleRef a, int uls) { return new_CSOptiModel__SWIG_0(r, a, uls, 0, 0); }
  /// <summary>
  /// Defaults uls = 10, sls = 0 and d = 0.
  /// </summary>
  public static IntPtr new_CSOptiModel__SWIG_3(HandleRef r, HandleRef a) { return new_CSOptiModel__SWIG_0(r, a, 10, 0, 0); }
  public static void delete_CSOptiModel(HandleRef h) { Free(h); }
  /// <summary>
  /// Appends to elems with no duplicate check, so adding one handle twice adds it twice.
  /// </summary>
  public static void CSOptiModel_add(HandleRef h, HandleRef e) { DOM(h).elems.Add(DOE(e)); }
  public static IntPtr CSOptiModel_csOptiElements(HandleRef h) { return P(DOM(h).elems); }
  /// <summary>
  /// Runs the optimisation and returns its integer result.
  /// </summary>
  public static int CSOptiModel_optimize(HandleRef h) { return Call(() => DOM(h).optimize()); }
  /// <summary>
  /// Reads maxULS.
  /// </summary>
  public static int CSOptiModel_maxULSDesignIterations__SWIG_0(HandleRef h) { return DOM(h).maxULS; }
  /// <summary>
  /// The setter returns the value of the assignment, which is the new n.
  /// </summary>
  public static int CSOptiModel_maxULSDesignIterations__SWIG_1(HandleRef h, int n) { return DOM(h).maxULS = n; }
  public static int CSOptiModel_maxSLSDesignIterations__SWIG_0(HandleRef h) { return DOM(h).maxSLS; }
  /// <summary>
  /// Sets maxSLS and returns the new value.
  /// </summary>
  public static int CSOptiModel_maxSLSDesignIterations__SWIG_1(HandleRef h, int n) { return DOM(h).maxSLS = n; }
  public static double CSOptiModel_maxDeformationTarget__SWIG_0(HandleRef h) { return DOM(h).maxDeform; }
  /// <summary>
  /// Sets maxDeform and returns the new value.
  /// </summary>
  public static double CSOptiModel_maxDeformationTarget__SWIG_1(HandleRef h, double v) { return DOM(h).maxDeform = v; }
  /// <summary>
  /// Typed accessor for the model designer.
  /// </summary>
  static K.ModelDesigner DMD(HandleRef h) { return O<K.ModelDesigner>(h); }
  /// <summary>
  /// Fullest designer constructor with a response, an action visitor and the ULS and SLS iteration
  /// counts.
  /// </summary>
  public static IntPtr new_ModelDesigner__SWIG_0(HandleRef r, HandleRef a, int uls, int sls) { return Call(() => P(new K.ModelDesigner(O<K.Response>(r), O<K.ActionVisitor>(a), uls, sls))); }
  /// <summary>
  /// Defaults sls = 0.
  /// </summary>
  public static IntPtr new_ModelDesigner__SWIG_1(HandleRef r, HandleRef a, int uls) { return new_ModelDesigner__SWIG_0(r, a, uls, 0); }
  /// <summary>
  /// Defaults uls = 10 and sls = 0.
  /// </summary>
  public static IntPtr new_ModelDesigner__SWIG_2(HandleRef r, HandleRef a) { return new_ModelDesigner__SWIG_0(r, a, 10, 0); }
  public static void delete_ModelDesigner(HandleRef h) { Free(h); }
  /// <summary>
  /// Registers a cross-section state together with its design space.
  /// </summary>
  public static void ModelDesigner_add(HandleRef h, HandleRef s, HandleRef sp) { DMD(h).add(DCS(s), O<K.ElementCroSecSpace>(sp)); }
  public static int ModelDesigner_optimize(HandleRef h) { return Call(() => DMD(h).optimize()); }
  /// <summary>
  /// Maps a cross-section index to its design space index.
  /// </summary>
  public static int ModelDesigner_crosecInd2DesignSpaceInd(HandleRef h, int i) { return DMD(h).crosecInd2DesignSpaceInd(i); }
  /// <summary>
  /// Maps an element index to its design space index.
  /// </summary>
  public static int ModelDesigner_elemInd2DesignSpaceInd(HandleRef h, int i) { return DMD(h).elemInd2DesignSpaceInd(i); }
  public static int ModelDesigner_maxULSDesignIterations__SWIG_0(HandleRef h) { return DMD(h).maxULS; }
  /// <summary>
  /// Sets maxULS and returns the value assigned.
  /// </summary>
  public static int ModelDesigner_maxULSDesignIterations__SWIG_1(HandleRef h, int n) { return DMD(h).maxULS = n; }
  public static int ModelDesigner_maxSLSDesignIterations__SWIG_0(HandleRef h) { return DMD(h).maxSLS; }
  public static int ModelDesigner_maxSLSDesignIterations__SWIG_1(HandleRef h, int n) { return DMD(h).maxSLS = n; }
  public static double ModelDesigner_maxDeformationTarget__SWIG_0(HandleRef h) { return DMD(h).maxDeform; }
  /// <summary>
  /// Sets maxDeform and returns the value assigned.
  /// </summary>
  public static double ModelDesigner_maxDeformationTarget__SWIG_1(HandleRef h, double v) { return DMD(h).maxDeform = v; }
}
}

namespace feb {

partial class quadariaPINVOKE {
  // Straight-line element dimensioning (elastic / plastic EC3)
  public static IntPtr new_ElemSLDimElastic(HandleRef r, double zg, double eps, double n) { return Call(() => P(new K.ElemSLDimElastic(O<K.Response>(r), zg, eps, n))); }
  /// <summary>
  /// Releases the elastic dimensioning object.
  /// </summary>
  public static void delete_ElemSLDimElastic(HandleRef h) { Free(h); }
  /// <summary>
  /// Utilization of the element with id fe_id in load case lc; canBuckle is passed through to the
  /// kernel.
  /// </summary>
  public static double ElemSLDimElastic_utilization(HandleRef h, int fe_id, bool canBuckle, int lc) { return Call(() => O<K.ElemSLDimElastic>(h).utilization(fe_id, canBuckle, lc)); }
  /// <summary>
  /// Plastic counterpart with the same arguments as the elastic one.
  /// </summary>
  public static IntPtr new_ElemSLDimPlastic(HandleRef r, double zg, double eps, double n) { return Call(() => P(new K.ElemSLDimPlastic(O<K.Response>(r), zg, eps, n))); }
  public static void delete_ElemSLDimPlastic(HandleRef h) { Free(h); }
  /// <summary>
  /// Returns the pointer unchanged, as the other upcasts do.
  /// </summary>
  public static IntPtr ElemSLDimPlastic_SWIGUpcast(IntPtr p) { return p; }
}
}
