/*
 * Exposes kernel geometry, mesh, solver and string helpers through static entry points. Each entry
 * point resolves its handle arguments to kernel objects with O<T>, calls one kernel constructor or
 * member, and returns any object result as a pointer through P, while the delete_ methods release
 * a handle through Free. Vect* lists pass items through GVIn and GVOut, and every clone or copy
 * that takes a map gets it from GMap. All typed intersect entry points end in GX, so a single
 * aabbItem.intersect call serves every pairing. Only the CooSysConst instance is shared between
 * calls; the solver's solve overloads other than __SWIG_0 use whatever state the last init left.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using feb.kernel;

namespace feb {

/// <summary>
/// Entry points of the geometry area: Vec3d, the Vect* containers, geometry classes, KD-trees, ReorderHandler, Mesh, LinearSystemSolver, the quadaria module.
/// </summary>
partial class quadariaPINVOKE {
  // Vec3d
  public static IntPtr new_Vec3d(double x, double y, double z) { return P(new kernel.Vec3d(x, y, z)); }
  /// <summary>
  /// Releases the handle only; nothing else here refers to the Vec3d afterwards.
  /// </summary>
  public static void delete_Vec3d(HandleRef h) { Free(h); }
  public static double Vec3d_x(HandleRef h) { return O<kernel.Vec3d>(h).x; }
  public static double Vec3d_y(HandleRef h) { return O<kernel.Vec3d>(h).y; }
  public static double Vec3d_z(HandleRef h) { return O<kernel.Vec3d>(h).z; }
  /// <summary>
  /// The index goes straight to the kernel indexer; no bounds check is made here.
  /// </summary>
  public static double Vec3d_get(HandleRef h, int i) { return O<kernel.Vec3d>(h)[i]; }
  /// <summary>
  /// Writes through the kernel indexer, so the change is seen by every holder of this same Vec3d
  /// handle.
  /// </summary>
  public static void Vec3d_set(HandleRef h, int i, double v) { O<kernel.Vec3d>(h)[i] = v; }
  /// <summary>
  /// Scales the vector in place and returns nothing.
  /// </summary>
  public static void Vec3d_scale(HandleRef h, double s) { O<kernel.Vec3d>(h).scale(s); }

  // Vect*: a kernel List<T>; items cross as numbers or as pointers (a Vec3d item is copied in).
  static object GVOut(object o) { return o == null || o.GetType().IsValueType ? o : (object)P(o); }
  /// <summary>
  /// Converts one incoming item. A value that is not an IntPtr, such as a double or an int, is
  /// stored as it stands. A pointer is resolved to its kernel object. A Vec3d is stored as the new
  /// Vec3d built from it, and any other object is stored as the same reference.
  /// </summary>
  static object GVIn(object o) { if (!(o is IntPtr)) return o; object k = O<object>((IntPtr)o); return k is kernel.Vec3d v ? new kernel.Vec3d(v) : k; }
  /// <summary>
  /// One delete serves every Vect* kind, because each of them is a kernel List&lt;T&gt; behind an
  /// IList.
  /// </summary>
  public static void delete_Vect(HandleRef h) { Free(h); }
  /// <summary>
  /// Count is the number of items held, not the capacity given at construction.
  /// </summary>
  public static int Vect_size(HandleRef h) { return O<IList>(h).Count; }
  /// <summary>
  /// GVOut returns value-type items as they are and reference items as pointers, so a VectReal
  /// yields doubles and a VectNode yields pointers; a null item stays null.
  /// </summary>
  public static object Vect_getitem(HandleRef h, int i) { return GVOut(O<IList>(h)[i]); }
  /// <summary>
  /// Replaces the slot at i. IList throws ArgumentOutOfRangeException when i is outside 0..Count-1.
  /// </summary>
  public static void Vect_setitem(HandleRef h, int i, object v) { O<IList>(h)[i] = GVIn(v); }
  /// <summary>
  /// Appends the item after GVIn has converted it, so the list's element type must accept the
  /// converted value.
  /// </summary>
  public static void Vect_add(HandleRef h, object v) { O<IList>(h).Add(GVIn(v)); }
  /// <summary>
  /// Insert accepts i equal to Count, which appends the item at the end.
  /// </summary>
  public static void Vect_insert(HandleRef h, int i, object v) { O<IList>(h).Insert(i, GVIn(v)); }
  /// <summary>
  /// c is only the initial capacity: a new list has size 0 however large c is. For example,
  /// new_VectReal(10) gives Vect_size 0 until items are added.
  /// </summary>
  public static IntPtr new_VectReal(int c) { return P(new List<double>(c)); }
  public static IntPtr new_VectIndexes(int c) { return P(new List<int>(c)); }
  /// <summary>
  /// Builds the same List&lt;int&gt; as VectIndexes, so VectLong items cross as int.
  /// </summary>
  public static IntPtr new_VectLong(int c) { return P(new List<int>(c)); }
  public static IntPtr new_VectVec3d(int c) { return P(new List<kernel.Vec3d>(c)); }
  /// <summary>
  /// Builds the same list type as new_VectVec3d.
  /// </summary>
  public static IntPtr new_VectVec3dpoi(int c) { return P(new List<kernel.Vec3d>(c)); }
  public static IntPtr new_VectNode(int c) { return P(new List<kernel.Node>(c)); }
  public static IntPtr new_VectElem(int c) { return P(new List<kernel.Element>(c)); }
  public static IntPtr new_VectMaterial(int c) { return P(new List<kernel.Material>(c)); }
  public static IntPtr new_VectCroSec(int c) { return P(new List<kernel.ElementCroSec>(c)); }
  public static IntPtr new_VectJoint(int c) { return P(new List<kernel.Joint>(c)); }
  public static IntPtr new_VectJointDof(int c) { return P(new List<kernel.JointDOF>(c)); }
  /// <summary>
  /// Builds the same List&lt;Joint&gt; as new_VectJoint.
  /// </summary>
  public static IntPtr new_VectConstJoint(int c) { return P(new List<kernel.Joint>(c)); }
  public static IntPtr new_VectConstJoint0D(int c) { return P(new List<kernel.Joint0D>(c)); }
  public static IntPtr new_VectConstJoint1D(int c) { return P(new List<kernel.Joint1D>(c)); }
  public static IntPtr new_VectElemStraightLine(int c) { return P(new List<kernel.ElementStraightLine>(c)); }
  public static IntPtr new_VectTriMembrane3D(int c) { return P(new List<kernel.TriElement>(c)); }
  public static IntPtr new_VectStrain(int c) { return P(new List<kernel.CroSecStrain>(c)); }
  public static IntPtr new_VectElemState(int c) { return P(new List<kernel.ElementState>(c)); }
  public static IntPtr new_VectNodeState(int c) { return P(new List<kernel.NodeState>(c)); }

  // DeepCloneable; the pointer map is a kernel Dictionary (a new one when null)
  static Dictionary<object, object> GMap(HandleRef h) { return O<Dictionary<object, object>>(h) ?? kernel.DeepCloneable.newMap(); }
  public static IntPtr new_DeepCloneable() { return P(new kernel.DeepCloneable()); }
  public static void delete_DeepCloneable(HandleRef h) { Free(h); }
  /// <summary>
  /// Passes the caller's map, or a fresh one, so objects already cloned under that map can be
  /// reused.
  /// </summary>
  public static IntPtr DeepCloneable_clone__SWIG_0(HandleRef h, HandleRef map) { return P(O<kernel.DeepCloneable>(h).clone(GMap(map))); }
  /// <summary>
  /// Calls the kernel overload that takes no map.
  /// </summary>
  public static IntPtr DeepCloneable_clone__SWIG_1(HandleRef h) { return P(O<kernel.DeepCloneable>(h).clone()); }
  /// <summary>
  /// The overload numbering is reversed from clone: here __SWIG_0 takes no map and __SWIG_1 takes
  /// one.
  /// </summary>
  public static IntPtr DeepCloneable_deepclone__SWIG_0(HandleRef h) { return P(O<kernel.DeepCloneable>(h).deepclone()); }
  /// <summary>
  /// Deep-clones using the map resolved or created by GMap.
  /// </summary>
  public static IntPtr DeepCloneable_deepclone__SWIG_1(HandleRef h, HandleRef map) { return P(O<kernel.DeepCloneable>(h).deepclone(GMap(map))); }

  // CooSys, Quaternion
  public static IntPtr new_CooSys(HandleRef x, HandleRef y) { return P(new kernel.CooSys(O<kernel.Vec3d>(x), O<kernel.Vec3d>(y))); }
  public static void delete_CooSys(HandleRef h) { Free(h); }
  /// <summary>
  /// Returns axis i of the system as a pointer to the kernel result.
  /// </summary>
  public static IntPtr CooSys_axis(HandleRef h, int i) { return P(O<kernel.CooSys>(h).axis(i)); }
  /// <summary>
  /// phi is passed as a Vec3d to the kernel rotated method; the system behind h is left to the
  /// kernel call.
  /// </summary>
  public static IntPtr CooSys_rotated(HandleRef h, HandleRef phi) { return P(O<kernel.CooSys>(h).rotated(O<kernel.Vec3d>(phi))); }
  public static void delete_Quaternion(HandleRef h) { Free(h); }
  /// <summary>
  /// Returns the result of rotating v by this quaternion as a pointer.
  /// </summary>
  public static IntPtr Quaternion_rotatedVector(HandleRef h, HandleRef v) { return P(O<kernel.Quaternion>(h).rotatedVector(O<kernel.Vec3d>(v))); }

  // AABox, aabbItem, Plane3d, Line3d, Seg3d, Triangle3d
  static IntPtr GX(HandleRef a, HandleRef b) { return P(O<kernel.aabbItem>(a).intersect(O<kernel.aabbItem>(b))); }
  public static void delete_AABox(HandleRef h) { Free(h); }
  public static void delete_aabbItem(HandleRef h) { Free(h); }
  /// <summary>
  /// i selects the coordinate of the centroid that is read.
  /// </summary>
  public static double aabbItem_centroid(HandleRef h, int i) { return O<kernel.aabbItem>(h).centroid(i); }
  public static IntPtr aabbItem_aaBox(HandleRef h) { return P(O<kernel.aabbItem>(h).aaBox()); }
  /// <summary>
  /// Tests against an AABox, whereas GX takes any aabbItem.
  /// </summary>
  public static bool aabbItem_intersects(HandleRef h, HandleRef box) { return O<kernel.aabbItem>(h).intersects(O<kernel.AABox>(box)); }
  public static IntPtr aabbItem_intersect(HandleRef h, HandleRef other) { return GX(h, other); }
  /// <summary>
  /// Upcasts return the pointer unchanged, since a handle refers to the same kernel object whatever
  /// wrapper type views it.
  /// </summary>
  public static IntPtr Plane3d_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_Plane3d(HandleRef h) { Free(h); }
  public static IntPtr Line3d_SWIGUpcast(IntPtr p) { return p; }
  /// <summary>
  /// The line is built from an origin point and a direction vector.
  /// </summary>
  public static IntPtr new_Line3d(HandleRef orig, HandleRef dir) { return P(new kernel.Line3d(O<kernel.Vec3d>(orig), O<kernel.Vec3d>(dir))); }
  public static void delete_Line3d(HandleRef h) { Free(h); }
  public static IntPtr Line3d_orig(HandleRef h) { return P(O<kernel.Line3d>(h).orig()); }
  public static IntPtr Line3d_dir(HandleRef h) { return P(O<kernel.Line3d>(h).dir()); }
  public static bool Line3d_intersects(HandleRef h, HandleRef box) { return O<kernel.Line3d>(h).intersects(O<kernel.AABox>(box)); }
  /// <summary>
  /// Every Line3d intersect overload goes to GX with this line first.
  /// </summary>
  public static IntPtr Line3d_intersect__SWIG_0(HandleRef h, HandleRef seg) { return GX(h, seg); }
  public static IntPtr Line3d_intersect__SWIG_1(HandleRef h, HandleRef line) { return GX(h, line); }
  public static IntPtr Line3d_intersect__SWIG_2(HandleRef h, HandleRef tri) { return GX(h, tri); }
  public static IntPtr Line3d_intersect__SWIG_3(HandleRef h, HandleRef plane) { return GX(h, plane); }
  public static IntPtr Seg3d_SWIGUpcast(IntPtr p) { return p; }
  public static IntPtr new_Seg3d(HandleRef orig, HandleRef end) { return P(new kernel.Seg3d(O<kernel.Vec3d>(orig), O<kernel.Vec3d>(end))); }
  public static void delete_Seg3d(HandleRef h) { Free(h); }
  public static double Seg3d_length(HandleRef h) { return O<kernel.Seg3d>(h).length(); }
  /// <summary>
  /// rel_pos is passed unchanged to the kernel pointAt, and the point it returns comes back as a
  /// pointer.
  /// </summary>
  public static IntPtr Seg3d_pointAt(HandleRef h, double rel_pos) { return P(O<kernel.Seg3d>(h).pointAt(rel_pos)); }
  public static IntPtr Seg3d_end(HandleRef h) { return P(O<kernel.Seg3d>(h).end()); }
  public static double Seg3d_centroid(HandleRef h, int i) { return O<kernel.Seg3d>(h).centroid(i); }
  public static IntPtr Seg3d_aaBox(HandleRef h) { return P(O<kernel.Seg3d>(h).aaBox()); }
  public static bool Seg3d_intersects(HandleRef h, HandleRef box) { return O<kernel.Seg3d>(h).intersects(O<kernel.AABox>(box)); }
  /// <summary>
  /// The four Seg3d overloads share one body through GX.
  /// </summary>
  public static IntPtr Seg3d_intersect__SWIG_0(HandleRef h, HandleRef seg) { return GX(h, seg); }
  public static IntPtr Seg3d_intersect__SWIG_1(HandleRef h, HandleRef line) { return GX(h, line); }
  public static IntPtr Seg3d_intersect__SWIG_2(HandleRef h, HandleRef tri) { return GX(h, tri); }
  public static IntPtr Seg3d_intersect__SWIG_3(HandleRef h, HandleRef plane) { return GX(h, plane); }
  public static IntPtr Triangle3d_SWIGUpcast(IntPtr p) { return p; }
  /// <summary>
  /// The triangle is built from three Vec3d corners in the order p0, p1, p2.
  /// </summary>
  public static IntPtr new_Triangle3d(HandleRef p0, HandleRef p1, HandleRef p2) { return P(new kernel.Triangle3d(O<kernel.Vec3d>(p0), O<kernel.Vec3d>(p1), O<kernel.Vec3d>(p2))); }
  public static void delete_Triangle3d(HandleRef h) { Free(h); }
  /// <summary>
  /// Returns nothing. Any result reaches the caller only through the min and max objects it passed
  /// in.
  /// </summary>
  public static void Triangle3d_minMaxVerts(HandleRef h, HandleRef min, HandleRef max) { O<kernel.Triangle3d>(h).minMaxVerts(O<kernel.Vec3d>(min), O<kernel.Vec3d>(max)); }
  public static bool Triangle3d_isInside(HandleRef h, HandleRef p) { return O<kernel.Triangle3d>(h).isInside(O<kernel.Vec3d>(p)); }
  public static IntPtr Triangle3d_max(HandleRef h) { return P(O<kernel.Triangle3d>(h).max()); }
  public static IntPtr Triangle3d_min(HandleRef h) { return P(O<kernel.Triangle3d>(h).min()); }
  public static double Triangle3d_centroid(HandleRef h, int i) { return O<kernel.Triangle3d>(h).centroid(i); }
  public static IntPtr Triangle3d_aaBox(HandleRef h) { return P(O<kernel.Triangle3d>(h).aaBox()); }
  /// <summary>
  /// Triangle3d has three intersect overloads; there is none for a plane.
  /// </summary>
  public static IntPtr Triangle3d_intersect__SWIG_0(HandleRef h, HandleRef seg) { return GX(h, seg); }
  public static IntPtr Triangle3d_intersect__SWIG_1(HandleRef h, HandleRef line) { return GX(h, line); }
  public static IntPtr Triangle3d_intersect__SWIG_2(HandleRef h, HandleRef tri) { return GX(h, tri); }

  // PointCloud3d: pts is a List<Point>, a point's v a double[3]
  public static IntPtr new_PointCloud3d() { return P(new kernel.PointCloud3d()); }
  public static void delete_PointCloud3d(HandleRef h) { Free(h); }
  /// <summary>
  /// Returns a pointer for the pts list the cloud holds.
  /// </summary>
  public static IntPtr PointCloud3d_pts_get(HandleRef h) { return P(O<kernel.PointCloud3d>(h).pts); }
  /// <summary>
  /// The cloud now holds the list object resolved from v in place of its old one.
  /// </summary>
  public static void PointCloud3d_pts_set(HandleRef h, HandleRef v) { O<kernel.PointCloud3d>(h).pts = O<List<kernel.PointCloud3d.Point>>(v); }
  /// <summary>
  /// The kdtree_ members are passed through with their kernel signatures unchanged.
  /// </summary>
  public static int PointCloud3d_kdtree_get_point_count(HandleRef h) { return O<kernel.PointCloud3d>(h).kdtree_get_point_count(); }
  /// <summary>
  /// p1 is a raw double[] point, and idx_p2 indexes a stored point; size is passed on as given.
  /// </summary>
  public static double PointCloud3d_kdtree_distance(HandleRef h, HandleRef p1, int idx_p2, int size) { return O<kernel.PointCloud3d>(h).kdtree_distance(O<double[]>(p1), idx_p2, size); }
  public static double PointCloud3d_kdtree_get_pt(HandleRef h, int idx, int dim) { return O<kernel.PointCloud3d>(h).kdtree_get_pt(idx, dim); }
  public static IntPtr new_PointCloud3d_Point(double x, double y, double z) { return P(new kernel.PointCloud3d.Point(x, y, z)); }
  public static void delete_PointCloud3d_Point(HandleRef h) { Free(h); }
  public static IntPtr PointCloud3d_Point_v_get(HandleRef h) { return P(O<kernel.PointCloud3d.Point>(h).v); }
  /// <summary>
  /// Copies exactly three doubles into the point's existing v array. Array.Copy throws
  /// ArgumentException if the source array, or v, has fewer than three elements.
  /// </summary>
  public static void PointCloud3d_Point_v_set(HandleRef h, HandleRef v) { Array.Copy(O<double[]>(v), O<kernel.PointCloud3d.Point>(h).v, 3); }

  // Vec3dProjector*
  public static IntPtr new_Vec3dProjector() { return P(new kernel.Vec3dProjector()); }
  public static void delete_Vec3dProjector(HandleRef h) { Free(h); }
  public static IntPtr Vec3DProjectorOnPlane_SWIGUpcast(IntPtr p) { return p; }
  /// <summary>
  /// The plane projector is built from the Vec3d behind n.
  /// </summary>
  public static IntPtr new_Vec3DProjectorOnPlane(HandleRef n) { return P(new kernel.Vec3DProjectorOnPlane(O<kernel.Vec3d>(n))); }
  public static void delete_Vec3DProjectorOnPlane(HandleRef h) { Free(h); }
  public static IntPtr Vec3DProjectorOnVec3d_SWIGUpcast(IntPtr p) { return p; }
  public static IntPtr new_Vec3DProjectorOnVec3d(HandleRef d) { return P(new kernel.Vec3DProjectorOnVec3d(O<kernel.Vec3d>(d))); }
  public static void delete_Vec3DProjectorOnVec3d(HandleRef h) { Free(h); }

  // NKDTree, NKDTreeDupli
  public static IntPtr new_NKDTree(int n) { return P(new kernel.NKDTree(n)); }
  public static void delete_NKDTree(HandleRef h) { Free(h); }
  /// <summary>
  /// Adds one point given by its three coordinates.
  /// </summary>
  public static void NKDTree_insert(HandleRef h, double x, double y, double z) { O<kernel.NKDTree>(h).insert(x, y, z); }
  /// <summary>
  /// limit_dist and n_fixed are passed through, and the kernel's result comes back as a pointer.
  /// </summary>
  public static IntPtr NKDTree_order(HandleRef h, double limit_dist, int n_fixed) { return P(O<kernel.NKDTree>(h).order(limit_dist, n_fixed)); }
  public static int NKDTree_numberOfPoints(HandleRef h) { return O<kernel.NKDTree>(h).numberOfPoints(); }
  public static double NKDTree_limitDist(HandleRef h) { return O<kernel.NKDTree>(h).limitDist(); }
  public static IntPtr NKDTree_point(HandleRef h, int i) { return P(O<kernel.NKDTree>(h).point(i)); }
  /// <summary>
  /// Returns the kernel int result for a point and distance d.
  /// </summary>
  public static int NKDTree_isNear(HandleRef h, double x, double y, double z, double d) { return O<kernel.NKDTree>(h).isNear(x, y, z, d); }
  public static int NKDTree_snapIndex(HandleRef h, int i) { return O<kernel.NKDTree>(h).snapIndex(i); }
  public static int NKDTree_snapIndex_isNear(HandleRef h, double x, double y, double z, double d) { return O<kernel.NKDTree>(h).snapIndex_isNear(x, y, z, d); }
  public static int NKDTree_snapIndex_nearest(HandleRef h, double x, double y, double z) { return O<kernel.NKDTree>(h).snapIndex_nearest(x, y, z); }
  /// <summary>
  /// The kernel result for a nearest query within d comes back as a pointer.
  /// </summary>
  public static IntPtr NKDTree_nearest(HandleRef h, double x, double y, double z, double d) { return P(O<kernel.NKDTree>(h).nearest(x, y, z, d)); }
  /// <summary>
  /// Asks for n points, not for a distance.
  /// </summary>
  public static IntPtr NKDTree_nNearest(HandleRef h, double x, double y, double z, int n) { return P(O<kernel.NKDTree>(h).nNearest(x, y, z, n)); }
  public static IntPtr NKDTreeDupli_SWIGUpcast(IntPtr p) { return p; }
  public static IntPtr new_NKDTreeDupli(int n) { return P(new kernel.NKDTreeDupli(n)); }
  public static void delete_NKDTreeDupli(HandleRef h) { Free(h); }
  /// <summary>
  /// Takes no arguments; it works only on the tree behind h.
  /// </summary>
  public static void NKDTreeDupli_initConnectionCount(HandleRef h) { O<kernel.NKDTreeDupli>(h).initConnectionCount(); }
  /// <summary>
  /// The query has the same shape as NKDTree_snapIndex_isNear: three coordinates and a distance d.
  /// </summary>
  public static int NKDTreeDupli_snapIndex_minConnect(HandleRef h, double x, double y, double z, double d) { return O<kernel.NKDTreeDupli>(h).snapIndex_minConnect(x, y, z, d); }

  // The quadaria module (the licence and date parts are in quadariaPINVOKE.License.cs)
  public static IntPtr intersect__SWIG_0(HandleRef a, HandleRef b) { return GX(a, b); }
  public static IntPtr intersect__SWIG_1(HandleRef a, HandleRef b) { return GX(a, b); }
  public static IntPtr intersect__SWIG_2(HandleRef a, HandleRef b) { return GX(a, b); }
  public static IntPtr intersect__SWIG_3(HandleRef a, HandleRef b) { return GX(a, b); }
  public static IntPtr intersect__SWIG_4(HandleRef a, HandleRef b) { return GX(a, b); }
  public static IntPtr intersect__SWIG_5(HandleRef a, HandleRef b) { return GX(a, b); }
  public static IntPtr intersect__SWIG_6(HandleRef a, HandleRef b) { return GX(a, b); }
  public static IntPtr intersect__SWIG_7(HandleRef a, HandleRef b) { return GX(a, b); }
  /// <summary>
  /// The two squared tolerances are passed on as given; they are not squared here.
  /// </summary>
  public static IntPtr intersectSegments(HandleRef s1, HandleRef s2, double lim_dist_2, double split_tol_2) { return P(Geom.intersectSegments(O<kernel.Seg3d>(s1), O<kernel.Seg3d>(s2), lim_dist_2, split_tol_2)); }
  /// <summary>
  /// Encodes the string's UTF-8 bytes. For example, "Hi" is bytes 48 69, which becomes "SGk=".
  /// </summary>
  public static string encode_base64(string s) { return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(s)); }
  /// <summary>
  /// Convert.FromBase64String throws FormatException on text that is not valid Base64. Bytes that
  /// are not valid UTF-8 decode to the replacement character rather than throwing.
  /// </summary>
  public static string decode_base64(string s) { return Call(() => System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(s))); }
  /// <summary>
  /// .NET strings are already UTF-16, so the string is returned unchanged.
  /// </summary>
  public static string as_utf8(string ws) { return ws; }
  /// <summary>
  /// Unlike as_utf8, this returns the string as a pointer through P.
  /// </summary>
  public static IntPtr as_utf16(string ws) { return P(ws); }
  public static string widen_ascii(string ns) { return ns; }
  public static string wide_from_utf8(string ns) { return ns; }
  /// <summary>
  /// Lists each char as four hex digits. For example, "Ab" gives "length 2, UTF-16 code units: 0041
  /// 0062"; a character outside the BMP counts as two units.
  /// </summary>
  public static string wstring_info(string ws) { return "length " + ws.Length + ", UTF-16 code units: " + string.Join(" ", Array.ConvertAll(ws.ToCharArray(), c => ((int)c).ToString("X4"))); }
  /// <summary>
  /// Removes every NUL character anywhere in the string, so "a\0b" becomes "ab".
  /// </summary>
  public static string without_nul(string ws) { return ws.Replace("\0", ""); }
  /// <summary>
  /// Returns the kernel Vec3d.dist2 value for the two vectors.
  /// </summary>
  public static double squared_distance(HandleRef a, HandleRef b) { return kernel.Vec3d.dist2(O<kernel.Vec3d>(a), O<kernel.Vec3d>(b)); }
  /// <summary>
  /// Returns the normalized() result as a new pointer.
  /// </summary>
  public static IntPtr normalize(HandleRef a) { return P(O<kernel.Vec3d>(a).normalized()); }
  public static IntPtr rotationMatrix(double phix, double phiy, double phiz) { return P(Geom.rotationMatrix(phix, phiy, phiz)); }
  /// <summary>
  /// Passes int.MaxValue, the largest int, where the other overloads pass n, 6 or 8.
  /// </summary>
  public static IntPtr prod__SWIG_0(HandleRef T, HandleRef v) { return P(Geom.prod(O<double[,]>(T), O<double[]>(v), int.MaxValue)); }
  public static IntPtr prod__SWIG_1(HandleRef T, HandleRef v, int n) { return P(Geom.prod(O<double[,]>(T), O<double[]>(v), n)); }
  public static IntPtr prod6(HandleRef T, HandleRef v) { return P(Geom.prod(O<double[,]>(T), O<double[]>(v), 6)); }
  public static IntPtr prod8(HandleRef T, HandleRef v) { return P(Geom.prod(O<double[,]>(T), O<double[]>(v), 8)); }
  public static int all_loadcases_get() { return Geom.all_loadcases; }
  public static int MAX_NUM_INTERSECTIONS_get() { return Geom.MAX_NUM_INTERSECTIONS; }
  public static int NO_EXCENTRICITY_get() { return Geom.NO_EXCENTRICITY; }
  /// <summary>
  /// Read from Math.PI, not from Geom.
  /// </summary>
  public static double M_PI_get() { return Math.PI; }
  public static int N_DIMS_get() { return Geom.N_DIMS; }
  public static double K_LIMIT_BJ_REAL_get() { return Geom.K_LIMIT_BJ_REAL; }
  public static double VERY_SMALL_NUM_get() { return Geom.VERY_SMALL_NUM; }
  public static double SMALL_NUM_get() { return Geom.SMALL_NUM; }
  public static double SMALL_NUM3_get() { return Geom.SMALL_NUM3; }
  public static double DEFAULT_SPLIT_TOLERANCE_get() { return Geom.DEFAULT_SPLIT_TOLERANCE; }
  public static double ABS_BEAM_LENGTH_LIMIT_get() { return Geom.ABS_BEAM_LENGTH_LIMIT; }
  public static double REL_BEAM_LENGTH_LIMIT_get() { return Geom.REL_BEAM_LENGTH_LIMIT; }

  // ReorderHandler; a clone with a map refers to the mapped model
  static kernel.ReorderHandler GRH(HandleRef h) { return O<kernel.ReorderHandler>(h); }
  /// <summary>
  /// Uses the map to redirect the model. If the map has r.model as a key, the new handler is built
  /// on the mapped value; otherwise it keeps r.model. For example, with map {m1 → m2} and r.model
  /// m1, the clone refers to m2. The cast throws InvalidCastException if the mapped value is not a
  /// Model.
  /// </summary>
  static kernel.ReorderHandler GRHClone(kernel.ReorderHandler r, Dictionary<object, object> map) { return new kernel.ReorderHandler(map.TryGetValue(r.model, out object m) ? (kernel.Model)m : r.model); }
  public static IntPtr new_ReorderHandler__SWIG_1(HandleRef model) { return P(new kernel.ReorderHandler(O<kernel.Model>(model))); }
  /// <summary>
  /// Builds the handler from another ReorderHandler, the same path as the clone without a map.
  /// </summary>
  public static IntPtr new_ReorderHandler__SWIG_2(HandleRef o) { return P(new kernel.ReorderHandler(GRH(o))); }
  public static void delete_ReorderHandler(HandleRef h) { Free(h); }
  /// <summary>
  /// Copies o into h and returns h's own handle pointer, so the caller gets back the object it
  /// assigned to.
  /// </summary>
  public static IntPtr ReorderHandler_assign(HandleRef h, HandleRef o) { GRH(h).copy(GRH(o)); return h.Handle; }
  /// <summary>
  /// GMap creates a new, empty map when none is given, and then the model is not redirected.
  /// </summary>
  public static IntPtr ReorderHandler_clone__SWIG_0(HandleRef h, HandleRef map) { return P(GRHClone(GRH(h), GMap(map))); }
  public static IntPtr ReorderHandler_clone__SWIG_1(HandleRef h) { return P(new kernel.ReorderHandler(GRH(h))); }
  public static void ReorderHandler_copy(HandleRef h, HandleRef o) { GRH(h).copy(GRH(o)); }
  /// <summary>
  /// The readers below take fields or results as they stand; update is the only entry point here
  /// that asks the handler to update.
  /// </summary>
  public static void ReorderHandler_update(HandleRef h) { GRH(h).update(); }
  public static IntPtr ReorderHandler_nodeInfo(HandleRef h) { return P(GRH(h).info); }
  public static int ReorderHandler_nActiveNodes(HandleRef h) { return GRH(h).nActiveNodes(); }
  public static bool ReorderHandler_nodeIsActive(HandleRef h, int i) { return GRH(h).nodeIsActive(i); }
  /// <summary>
  /// i is passed to the kernel activeNodeInd unchanged.
  /// </summary>
  public static int ReorderHandler_activeNodeInd(HandleRef h, int i) { return GRH(h).activeNodeInd(i); }
  public static int ReorderHandler_nActiveElems(HandleRef h) { return GRH(h).nActiveElems(); }
  /// <summary>
  /// Returns the activeElems field, not a method result.
  /// </summary>
  public static IntPtr ReorderHandler_activeElemInds(HandleRef h) { return P(GRH(h).activeElems); }
  public static IntPtr ReorderHandler_connectedNodes(HandleRef h) { return P(GRH(h).connectedNodes()); }
  public static IntPtr ReorderHandler_elementPartitioning(HandleRef h) { return P(GRH(h).elemParts); }
  /// <summary>
  /// xadj and adjncy are returned as separate pointers from their own fields.
  /// </summary>
  public static IntPtr ReorderHandler_xadj(HandleRef h) { return P(GRH(h).xadj); }
  public static IntPtr ReorderHandler_adjncy(HandleRef h) { return P(GRH(h).adjncy); }
  public static IntPtr new_ReorderHandler_NodeInfo() { return P(new kernel.ReorderHandler.NodeInfo()); }
  public static void delete_ReorderHandler_NodeInfo(HandleRef h) { Free(h); }
  public static IntPtr ReorderHandler_NodeInfo_bc_get(HandleRef h) { return P(O<kernel.ReorderHandler.NodeInfo>(h).bc); }
  public static void ReorderHandler_NodeInfo_bc_set(HandleRef h, HandleRef v) { O<kernel.ReorderHandler.NodeInfo>(h).bc = O<kernel.BoundaryCondition>(v); }
  public static IntPtr ReorderHandler_NodeInfo_constraint_get(HandleRef h) { return P(O<kernel.ReorderHandler.NodeInfo>(h).constraint); }
  /// <summary>
  /// Any object is accepted as a constraint; no type check is made here.
  /// </summary>
  public static void ReorderHandler_NodeInfo_constraint_set(HandleRef h, HandleRef v) { O<kernel.ReorderHandler.NodeInfo>(h).constraint = O<object>(v); }
  public static bool ReorderHandler_NodeInfo_is_active_get(HandleRef h) { return O<kernel.ReorderHandler.NodeInfo>(h).is_active; }
  public static void ReorderHandler_NodeInfo_is_active_set(HandleRef h, bool v) { O<kernel.ReorderHandler.NodeInfo>(h).is_active = v; }
  public static int ReorderHandler_NodeInfo_active_ind_get(HandleRef h) { return O<kernel.ReorderHandler.NodeInfo>(h).active_ind; }
  public static void ReorderHandler_NodeInfo_active_ind_set(HandleRef h, int v) { O<kernel.ReorderHandler.NodeInfo>(h).active_ind = v; }

  // Mesh, TriFace, TriFaceInfo; copies without a map share the vertexes
  public static IntPtr Mesh_SWIGUpcast(IntPtr p) { return p; }
  public static IntPtr new_Mesh__SWIG_0() { return P(new kernel.Mesh()); }
  /// <summary>
  /// A null map handle still reaches the kernel as a fresh map through GMap, which differs from
  /// __SWIG_2 passing null.
  /// </summary>
  public static IntPtr new_Mesh__SWIG_1(HandleRef o, HandleRef map) { return P(new kernel.Mesh(O<kernel.Mesh>(o), GMap(map))); }
  public static IntPtr new_Mesh__SWIG_2(HandleRef o) { return P(new kernel.Mesh(O<kernel.Mesh>(o), null)); }
  public static void delete_Mesh(HandleRef h) { Free(h); }
  public static void Mesh_copy__SWIG_0(HandleRef h, HandleRef o, HandleRef map) { O<kernel.Mesh>(h).copy(O<kernel.Mesh>(o), GMap(map)); }
  public static void Mesh_copy__SWIG_1(HandleRef h, HandleRef o) { O<kernel.Mesh>(h).copy(O<kernel.Mesh>(o), null); }
  public static IntPtr Mesh_clone__SWIG_0(HandleRef h, HandleRef map) { return P(O<kernel.Mesh>(h).clone(GMap(map))); }
  public static IntPtr Mesh_clone__SWIG_1(HandleRef h) { return P(O<kernel.Mesh>(h).clone()); }
  /// <summary>
  /// Copies o into h without a map and returns h's own handle.
  /// </summary>
  public static IntPtr Mesh_assign(HandleRef h, HandleRef o) { O<kernel.Mesh>(h).copy(O<kernel.Mesh>(o), null); return h.Handle; }
  /// <summary>
  /// Adds a VertexSet and returns the kernel's int result; __SWIG_1 adds a whole mesh.
  /// </summary>
  public static int Mesh_add__SWIG_0(HandleRef h, HandleRef f) { return O<kernel.Mesh>(h).add(O<kernel.VertexSet>(f)); }
  public static int Mesh_add__SWIG_1(HandleRef h, HandleRef m) { return O<kernel.Mesh>(h).add(O<kernel.Mesh>(m)); }
  public static void Mesh_finalizeConstruction(HandleRef h) { O<kernel.Mesh>(h).finalizeConstruction(); }
  public static int Mesh_numberOfFaces(HandleRef h) { return O<kernel.Mesh>(h).numberOfFaces(); }
  /// <summary>
  /// Reads one face by index, while Mesh_faces__SWIG_0 returns the faces field.
  /// </summary>
  public static IntPtr Mesh_face__SWIG_0(HandleRef h, int i) { return P(O<kernel.Mesh>(h).face(i)); }
  public static IntPtr Mesh_vertexIndexesOfFace(HandleRef h, int i) { return P(O<kernel.Mesh>(h).vertexIndexesOfFace(i)); }
  public static IntPtr Mesh_faces__SWIG_0(HandleRef h) { return P(O<kernel.Mesh>(h).faces); }
  public static int Mesh_numberOfVertexes(HandleRef h) { return O<kernel.Mesh>(h).numberOfVertexes(); }
  public static IntPtr Mesh_vertex__SWIG_0(HandleRef h, int i) { return P(O<kernel.Mesh>(h).vertex(i)); }
  /// <summary>
  /// numberOfVertexes is called first and its count dropped; only the verts field read after it is
  /// returned.
  /// </summary>
  public static IntPtr Mesh_vertexes__SWIG_0(HandleRef h) { O<kernel.Mesh>(h).numberOfVertexes(); return P(O<kernel.Mesh>(h).verts); }
  public static IntPtr Mesh_facesOfVertex(HandleRef h, int i) { return P(O<kernel.Mesh>(h).facesOfVertex(i)); }
  public static IntPtr Mesh_facesOfEdge(HandleRef h, int a, int b) { return P(O<kernel.Mesh>(h).facesOfEdge(a, b)); }
  /// <summary>
  /// Looks up the mesh index either from a Vertex object or, in __SWIG_1, from an int id.
  /// </summary>
  public static int Mesh_meshInd__SWIG_0(HandleRef h, HandleRef v) { return O<kernel.Mesh>(h).meshInd(O<kernel.Vertex>(v)); }
  public static int Mesh_meshInd__SWIG_1(HandleRef h, int id) { return O<kernel.Mesh>(h).meshInd(id); }
  public static IntPtr TriFace_SWIGUpcast(IntPtr p) { return p; }
  public static IntPtr new_TriFace__SWIG_1(HandleRef o, double alpha) { return P(new kernel.TriFace(O<kernel.TriFace>(o), alpha)); }
  /// <summary>
  /// The overload without alpha passes 0.
  /// </summary>
  public static IntPtr new_TriFace__SWIG_2(HandleRef a, HandleRef b, HandleRef c) { return P(new kernel.TriFace(O<kernel.Vertex>(a), O<kernel.Vertex>(b), O<kernel.Vertex>(c), 0)); }
  public static IntPtr new_TriFace__SWIG_3(HandleRef a, HandleRef b, HandleRef c, double alpha) { return P(new kernel.TriFace(O<kernel.Vertex>(a), O<kernel.Vertex>(b), O<kernel.Vertex>(c), alpha)); }
  /// <summary>
  /// The map comes from GMap, and __SWIG_5 passes null.
  /// </summary>
  public static IntPtr new_TriFace__SWIG_4(HandleRef o, HandleRef map) { return P(new kernel.TriFace(O<kernel.TriFace>(o), GMap(map))); }
  public static IntPtr new_TriFace__SWIG_5(HandleRef o) { return P(new kernel.TriFace(O<kernel.TriFace>(o), null)); }
  public static void delete_TriFace(HandleRef h) { Free(h); }
  public static void TriFace_copy__SWIG_0(HandleRef h, HandleRef o, HandleRef map) { O<kernel.TriFace>(h).copy(O<kernel.TriFace>(o), GMap(map)); }
  public static void TriFace_copy__SWIG_1(HandleRef h, HandleRef o) { O<kernel.TriFace>(h).copy(O<kernel.TriFace>(o), null); }
  public static IntPtr TriFace_clone__SWIG_0(HandleRef h, HandleRef map) { return P(O<kernel.TriFace>(h).clone(GMap(map))); }
  public static IntPtr TriFace_clone__SWIG_1(HandleRef h) { return P(O<kernel.TriFace>(h).clone()); }
  /// <summary>
  /// Copies o into h without a map and returns h's own handle.
  /// </summary>
  public static IntPtr TriFace_assign(HandleRef h, HandleRef o) { O<kernel.TriFace>(h).copy(O<kernel.TriFace>(o), null); return h.Handle; }
  public static double TriFace_characteristicLength(HandleRef h) { return O<kernel.TriFace>(h).characteristicLength(); }
  public static double TriFace_area(HandleRef h) { return O<kernel.TriFace>(h).area(); }
  public static double TriFace_alpha(HandleRef h) { return O<kernel.TriFace>(h).alpha(); }
  /// <summary>
  /// Takes a TriFaceInfo and returns the kernel result as a pointer.
  /// </summary>
  public static IntPtr TriFace_edgeAlphas(HandleRef h, HandleRef info) { return P(O<kernel.TriFace>(h).edgeAlphas(O<kernel.TriFaceInfo>(info))); }
  public static IntPtr TriFace_coosys(HandleRef h) { return P(O<kernel.TriFace>(h).coosys()); }
  public static IntPtr TriFace_edgeCoosys(HandleRef h, int n) { return P(O<kernel.TriFace>(h).edgeCoosys(n)); }
  /// <summary>
  /// Hands the info object to the face through the kernel's addInfo.
  /// </summary>
  public static void TriFace_addInfo(HandleRef h, HandleRef info) { O<kernel.TriFace>(h).addInfo(O<kernel.TriFaceInfo>(info)); }
  public static IntPtr TriFace_localVertexCoordinates(HandleRef h) { return P(O<kernel.TriFace>(h).localVertexCoordinates()); }
  /// <summary>
  /// Converts the global point x into the face's barycentric result.
  /// </summary>
  public static IntPtr TriFace_global2barycentric(HandleRef h, HandleRef x) { return P(O<kernel.TriFace>(h).global2barycentric(O<kernel.Vec3d>(x))); }
  public static void TriFace_flipZAxis(HandleRef h) { O<kernel.TriFace>(h).flipZAxis(); }
  public static void TriFace_updateCooSys(HandleRef h) { O<kernel.TriFace>(h).updateCooSys(); }
  public static IntPtr new_TriFaceInfo() { return P(new kernel.TriFaceInfo()); }
  public static void delete_TriFaceInfo(HandleRef h) { Free(h); }
  public static double TriFaceInfo_area_get(HandleRef h) { return O<kernel.TriFaceInfo>(h).area; }
  public static void TriFaceInfo_area_set(HandleRef h, double v) { O<kernel.TriFaceInfo>(h).area = v; }
  public static IntPtr TriFaceInfo_localPos_get(HandleRef h) { return P(O<kernel.TriFaceInfo>(h).localPos); }
  /// <summary>
  /// The setters store the list object resolved from v in place of the old field value.
  /// </summary>
  public static void TriFaceInfo_localPos_set(HandleRef h, HandleRef v) { O<kernel.TriFaceInfo>(h).localPos = O<List<kernel.Vec3d>>(v); }
  public static IntPtr TriFaceInfo_edgeVec_get(HandleRef h) { return P(O<kernel.TriFaceInfo>(h).edgeVec); }
  public static void TriFaceInfo_edgeVec_set(HandleRef h, HandleRef v) { O<kernel.TriFaceInfo>(h).edgeVec = O<List<kernel.Vec3d>>(v); }
  public static IntPtr TriFaceInfo_edgeUnitVec_get(HandleRef h) { return P(O<kernel.TriFaceInfo>(h).edgeUnitVec); }
  public static void TriFaceInfo_edgeUnitVec_set(HandleRef h, HandleRef v) { O<kernel.TriFaceInfo>(h).edgeUnitVec = O<List<kernel.Vec3d>>(v); }
  public static IntPtr TriFaceInfo_edgeLength_get(HandleRef h) { return P(O<kernel.TriFaceInfo>(h).edgeLength); }
  public static void TriFaceInfo_edgeLength_set(HandleRef h, HandleRef v) { O<kernel.TriFaceInfo>(h).edgeLength = O<List<double>>(v); }

  // LinearSystemSolver: MatSparse::MatSymCSR is a kernel MatSymCSR, MatReal a MathNet Matrix<double>, VecReal and double* a double[]
  static kernel.LinearSystemSolver GLS(HandleRef h) { return O<kernel.LinearSystemSolver>(h); }
  static MathNet.Numerics.LinearAlgebra.Matrix<double> GMR(HandleRef h) { return O<MathNet.Numerics.LinearAlgebra.Matrix<double>>(h); }
  public static void delete_LinearSystemSolver(HandleRef h) { Free(h); }
  public static IntPtr LinearSystemSolver_clone(HandleRef h) { return P(GLS(h).clone()); }
  /// <summary>
  /// The matrix behind a is resolved as a kernel MatSymCSR before init runs.
  /// </summary>
  public static void LinearSystemSolver_init(HandleRef h, HandleRef a) { Call(() => GLS(h).init(O<kernel.MatSymCSR>(a))); }
  public static bool LinearSystemSolver_initialized(HandleRef h) { return GLS(h).initialized(); }
  public static double LinearSystemSolver_logDeterminantNumber(HandleRef h) { return GLS(h).logDeterminantNumber(); }
  public static int LinearSystemSolver_nKinematicModes(HandleRef h) { return GLS(h).nKinematicModes(); }
  public static int LinearSystemSolver_nNegEigenvalues(HandleRef h) { return GLS(h).nNegEigenvalues(); }
  /// <summary>
  /// Sets the matrixType field to any int; no range is checked here.
  /// </summary>
  public static void LinearSystemSolver_setMatrixType(HandleRef h, int t) { GLS(h).matrixType = t; }
  /// <summary>
  /// Runs init on a first and then solve, so each call of this overload initializes again before
  /// solving b into x.
  /// </summary>
  public static void LinearSystemSolver_solve__SWIG_0(HandleRef h, HandleRef a, HandleRef b, HandleRef x) { Call(() => { GLS(h).init(O<kernel.MatSymCSR>(a)); GLS(h).solve(GMR(b), GMR(x)); }); }
  /// <summary>
  /// Passes the matrix b as both arguments, so whatever solve writes to its second argument lands
  /// in b.
  /// </summary>
  public static void LinearSystemSolver_solve__SWIG_1(HandleRef h, HandleRef b) { Call(() => GLS(h).solve(GMR(b), GMR(b))); }
  /// <summary>
  /// Uses a single double[] right-hand side.
  /// </summary>
  public static void LinearSystemSolver_solve__SWIG_2(HandleRef h, HandleRef b) { Call(() => GLS(h).solve(O<double[]>(b))); }
  public static void LinearSystemSolver_solve__SWIG_3(HandleRef h, HandleRef b, HandleRef x) { Call(() => GLS(h).solve(GMR(b), GMR(x))); }
  /// <summary>
  /// nrhs is passed along with the flat arrays b and x.
  /// </summary>
  public static void LinearSystemSolver_solve__SWIG_4(HandleRef h, int nrhs, HandleRef b, HandleRef x) { Call(() => GLS(h).solve(nrhs, O<double[]>(b), O<double[]>(x))); }
  // CooSysConst
  public static IntPtr CooSysConst_getInstance() { return P(kernel.CooSysConst.instance); }
  public static void CooSysConst_limit_parallel_set(HandleRef h, double v) { O<kernel.CooSysConst>(h).limit_parallel = v; }
  public static double CooSysConst_limit_parallel_get(HandleRef h) { return O<kernel.CooSysConst>(h).limit_parallel; }
  // AABBTree
  public static IntPtr new_AABBTree() { return P(new kernel.AABBTree()); }
  public static void delete_AABBTree(HandleRef h) { Free(h); }
  /// <summary>
  /// Adds a mesh to the tree.
  /// </summary>
  public static void AABBTree_add(HandleRef h, HandleRef m) { O<kernel.AABBTree>(h).add(O<kernel.Mesh>(m)); }
  public static void AABBTree_build(HandleRef h) { O<kernel.AABBTree>(h).build(); }
  /// <summary>
  /// Passes the segment together with a Vec3d list p and an int list f to the kernel intersect; it
  /// returns nothing itself.
  /// </summary>
  public static void AABBTree_intersect(HandleRef h, HandleRef s, HandleRef p, HandleRef f) { O<kernel.AABBTree>(h).intersect(O<kernel.Seg3d>(s), O<List<kernel.Vec3d>>(p), O<List<int>>(f)); }
}
}
