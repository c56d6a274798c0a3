/*
 * Exposes native free functions and constants as static C# members: geometric intersections,
 * base64 and licence-string conversions, date and string-encoding helpers, vector and matrix
 * products, and numeric limits. Each function converts its proxy arguments to handles, calls
 * quadariaPINVOKE, wraps any returned pointer with owned or borrowed status, and then rethrows a
 * pending native exception if one was recorded. Constants come in two forms: properties that call
 * a native getter on every read, and static readonly fields set once when the class initialises.
 */
using System;

namespace feb {

/// <summary>
/// Has only static members, so nothing here depends on an instance.
/// </summary>
public class quadaria {
  /// <summary>
  /// Every intersect overload returns null when the native result pointer is zero and otherwise a
  /// borrowed Vec3d; each argument order has its own native entry point, so both orders work for
  /// line, segment, triangle and plane pairs.
  /// </summary>
  public static Vec3d intersect(Line3d line, Triangle3d tri) {
    // The result is wrapped before the pending check; if that check throws, the borrowed wrapper
    // is dropped and nothing native is deleted.
    IntPtr cPtr = quadariaPINVOKE.intersect__SWIG_0(Line3d.getCPtr(line), Triangle3d.getCPtr(tri));Vec3d ret = (cPtr == IntPtr.Zero) ? null : new Vec3d(cPtr, false);if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();return ret;
  }

  public static Vec3d intersect(Triangle3d tri, Line3d line) {
    IntPtr cPtr = quadariaPINVOKE.intersect__SWIG_1(Triangle3d.getCPtr(tri), Line3d.getCPtr(line));Vec3d ret = (cPtr == IntPtr.Zero) ? null : new Vec3d(cPtr, false);if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();return ret;
  }

  public static Vec3d intersect(Seg3d seg, Triangle3d tri) {
    IntPtr cPtr = quadariaPINVOKE.intersect__SWIG_2(Seg3d.getCPtr(seg), Triangle3d.getCPtr(tri));Vec3d ret = (cPtr == IntPtr.Zero) ? null : new Vec3d(cPtr, false);if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();return ret;
  }

  public static Vec3d intersect(Triangle3d tri, Seg3d seg) {
    IntPtr cPtr = quadariaPINVOKE.intersect__SWIG_3(Triangle3d.getCPtr(tri), Seg3d.getCPtr(seg));Vec3d ret = (cPtr == IntPtr.Zero) ? null : new Vec3d(cPtr, false);if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();return ret;
  }

  public static Vec3d intersect(Line3d line, Plane3d plane) {
    IntPtr cPtr = quadariaPINVOKE.intersect__SWIG_4(Line3d.getCPtr(line), Plane3d.getCPtr(plane));Vec3d ret = (cPtr == IntPtr.Zero) ? null : new Vec3d(cPtr, false);if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();return ret;
  }

  public static Vec3d intersect(Plane3d plane, Line3d line) {
    IntPtr cPtr = quadariaPINVOKE.intersect__SWIG_5(Plane3d.getCPtr(plane), Line3d.getCPtr(line));Vec3d ret = (cPtr == IntPtr.Zero) ? null : new Vec3d(cPtr, false);if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();return ret;
  }

  public static Vec3d intersect(Seg3d seg, Plane3d plane) {
    IntPtr cPtr = quadariaPINVOKE.intersect__SWIG_6(Seg3d.getCPtr(seg), Plane3d.getCPtr(plane));Vec3d ret = (cPtr == IntPtr.Zero) ? null : new Vec3d(cPtr, false);if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();return ret;
  }

  public static Vec3d intersect(Plane3d plane, Seg3d seg) {
    IntPtr cPtr = quadariaPINVOKE.intersect__SWIG_7(Plane3d.getCPtr(plane), Seg3d.getCPtr(seg));Vec3d ret = (cPtr == IntPtr.Zero) ? null : new Vec3d(cPtr, false);if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();return ret;
  }

  /// <summary>
  /// lim_dist_2 and split_tol_2 are forwarded unchanged; the returned vector of points is owned, so
  /// disposing it frees the native vector.
  /// </summary>
  public static VectVec3dpoi intersectSegments(Seg3d seg1, Seg3d seg2, double lim_dist_2, double split_tol_2) {
    VectVec3dpoi ret = new VectVec3dpoi(quadariaPINVOKE.intersectSegments(Seg3d.getCPtr(seg1), Seg3d.getCPtr(seg2), lim_dist_2, split_tol_2), true);if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();return ret;
  }

  /// <summary>
  /// Both base64 helpers exchange C# strings with native code and rethrow recorded native errors.
  /// </summary>
  public static string encode_base64(string source) {
    string ret = quadariaPINVOKE.encode_base64(source);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string decode_base64(string source) {
    string ret = quadariaPINVOKE.decode_base64(source);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The native int is cast to LicenseType with no range check, so a value outside the enum's
  /// members passes through as a bare number.
  /// </summary>
  public static LicenseType license_type_from_string(string lic_type) {
    int ret = quadariaPINVOKE.license_type_from_string(lic_type);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return (LicenseType)ret;
  }

  /// <summary>
  /// Read from native code on every access rather than cached.
  /// </summary>
  public static double minimum_lic_version { get {
    return quadariaPINVOKE.minimum_lic_version_get();
  } }

  public static string license_mechanism_to_string(LicenseMechanism mechanism) {
    string ret = quadariaPINVOKE.license_mechanism_to_string((int)mechanism);
    return ret;
  }

  /// <summary>
  /// Same cast rule as license_type_from_string: unmatched ints are kept as they are.
  /// </summary>
  public static LicenseMechanism license_mechanism_from_string(string mechanism) {
    int ret = quadariaPINVOKE.license_mechanism_from_string(mechanism);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return (LicenseMechanism)ret;
  }

  /// <summary>
  /// to_time_t and from_time_t pass their argument by handle, and each result is an owned proxy.
  /// </summary>
  public static SWIGTYPE_p_time_t to_time_t(SWIGTYPE_p_boost__gregorian__date date) {
    SWIGTYPE_p_time_t ret = new SWIGTYPE_p_time_t(quadariaPINVOKE.to_time_t(SWIGTYPE_p_boost__gregorian__date.getCPtr(date)), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static SWIGTYPE_p_boost__gregorian__date from_time_t(SWIGTYPE_p_time_t s) {
    SWIGTYPE_p_boost__gregorian__date ret = new SWIGTYPE_p_boost__gregorian__date(quadariaPINVOKE.from_time_t(SWIGTYPE_p_time_t.getCPtr(s)), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns a new owned date proxy on each call.
  /// </summary>
  public static SWIGTYPE_p_boost__gregorian__date compiled_at() {
    return new SWIGTYPE_p_boost__gregorian__date(quadariaPINVOKE.compiled_at(), true);
  }

  /// <summary>
  /// as_utf8, widen_ascii, wide_from_utf8, wstring_info and without_nul take and return C# strings
  /// converted by the interop layer.
  /// </summary>
  public static string as_utf8(string ws) {
    string ret = quadariaPINVOKE.as_utf8(ws);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Unlike the string helpers around it, this returns an owned native u16string handle instead of
  /// a C# string.
  /// </summary>
  public static SWIGTYPE_p_std__u16string as_utf16(string ws) {
    SWIGTYPE_p_std__u16string ret = new SWIGTYPE_p_std__u16string(quadariaPINVOKE.as_utf16(ws), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string widen_ascii(string ns) {
    string ret = quadariaPINVOKE.widen_ascii(ns);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string wide_from_utf8(string ns) {
    string ret = quadariaPINVOKE.wide_from_utf8(ns);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string wstring_info(string ws) {
    string ret = quadariaPINVOKE.wstring_info(ws);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string without_nul(string ws) {
    string ret = quadariaPINVOKE.without_nul(ws);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Computed natively; null vectors reach native code as null pointers.
  /// </summary>
  public static double squared_distance(Vec3d vec1, Vec3d vec2) {
    double ret = quadariaPINVOKE.squared_distance(Vec3d.getCPtr(vec1), Vec3d.getCPtr(vec2));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns a new owned Vec3d; recorded native errors are rethrown.
  /// </summary>
  public static Vec3d normalize(Vec3d a) {
    Vec3d ret = new Vec3d(quadariaPINVOKE.normalize(Vec3d.getCPtr(a)), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The three angles are forwarded unchanged and the matrix is returned as an owned proxy.
  /// </summary>
  public static SWIGTYPE_p_Mat33 rotationMatrix(double phix, double phiy, double phiz) {
    return new SWIGTYPE_p_Mat33(quadariaPINVOKE.rotationMatrix(phix, phiy, phiz), true);
  }

  /// <summary>
  /// The two prod overloads differ only by v_size, which is forwarded as is; every product result
  /// is owned.
  /// </summary>
  public static SWIGTYPE_p_VecReal prod(SWIGTYPE_p_Mat33 Ti, SWIGTYPE_p_VecReal v) {
    SWIGTYPE_p_VecReal ret = new SWIGTYPE_p_VecReal(quadariaPINVOKE.prod__SWIG_0(SWIGTYPE_p_Mat33.getCPtr(Ti), SWIGTYPE_p_VecReal.getCPtr(v)), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static SWIGTYPE_p_VecReal prod(SWIGTYPE_p_Mat33 Ti, SWIGTYPE_p_VecReal v, int v_size) {
    SWIGTYPE_p_VecReal ret = new SWIGTYPE_p_VecReal(quadariaPINVOKE.prod__SWIG_1(SWIGTYPE_p_Mat33.getCPtr(Ti), SWIGTYPE_p_VecReal.getCPtr(v), v_size), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// prod6 and prod8 use fixed-size vector types and their own native entry points.
  /// </summary>
  public static SWIGTYPE_p_VecReal6 prod6(SWIGTYPE_p_Mat33 Ti, SWIGTYPE_p_VecReal6 v) {
    SWIGTYPE_p_VecReal6 ret = new SWIGTYPE_p_VecReal6(quadariaPINVOKE.prod6(SWIGTYPE_p_Mat33.getCPtr(Ti), SWIGTYPE_p_VecReal6.getCPtr(v)), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static SWIGTYPE_p_VecReal8 prod8(SWIGTYPE_p_Mat33 Ti, SWIGTYPE_p_VecReal8 v) {
    SWIGTYPE_p_VecReal8 ret = new SWIGTYPE_p_VecReal8(quadariaPINVOKE.prod8(SWIGTYPE_p_Mat33.getCPtr(Ti), SWIGTYPE_p_VecReal8.getCPtr(v)), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// These three constants are properties, so each read calls into native code.
  /// </summary>
  public static int all_loadcases { get {
    return quadariaPINVOKE.all_loadcases_get();
  } }

  public static int MAX_NUM_INTERSECTIONS { get {
    return quadariaPINVOKE.MAX_NUM_INTERSECTIONS_get();
  } }

  public static int NO_EXCENTRICITY { get {
    return quadariaPINVOKE.NO_EXCENTRICITY_get();
  } }

  /// <summary>
  /// Static readonly fields are read once, when the class initialises. A failure in any native
  /// getter therefore fails the type initialiser, and the error appears on first use of any member
  /// of quadaria.
  /// </summary>
  public static readonly double M_PI = quadariaPINVOKE.M_PI_get();
  public static readonly int N_DIMS = quadariaPINVOKE.N_DIMS_get();
  public static readonly double K_LIMIT_BJ_REAL = quadariaPINVOKE.K_LIMIT_BJ_REAL_get();
  public static readonly double VERY_SMALL_NUM = quadariaPINVOKE.VERY_SMALL_NUM_get();
  public static readonly double SMALL_NUM = quadariaPINVOKE.SMALL_NUM_get();
  public static readonly double SMALL_NUM3 = quadariaPINVOKE.SMALL_NUM3_get();
  public static readonly double DEFAULT_SPLIT_TOLERANCE = quadariaPINVOKE.DEFAULT_SPLIT_TOLERANCE_get();
  public static readonly double ABS_BEAM_LENGTH_LIMIT = quadariaPINVOKE.ABS_BEAM_LENGTH_LIMIT_get();
  public static readonly double REL_BEAM_LENGTH_LIMIT = quadariaPINVOKE.REL_BEAM_LENGTH_LIMIT_get();
  /// <summary>
  /// The trial limits are ints read from native code like the other fields; nothing in this class
  /// applies them.
  /// </summary>
  public static readonly int TRIALVERSION_MAX_BEAMS = quadariaPINVOKE.TRIALVERSION_MAX_BEAMS_get();
  public static readonly int TRIALVERSION_MAX_SHELLS = quadariaPINVOKE.TRIALVERSION_MAX_SHELLS_get();
}

}
