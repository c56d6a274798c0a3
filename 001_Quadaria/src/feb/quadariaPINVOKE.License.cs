/*
 * Exposes the kernel's licence validation, licence info, floating licence and date helpers through
 * static entry points. Each one resolves handles with O<T>, calls one kernel member, and returns
 * object results through P. Enums cross as int casts, and dates cross as boxed values: TimeOf
 * unboxes a long, to_time_t turns a DateTime into a time value through LicenseInfo.TimeT, and
 * from_time_t adds seconds to LicenseInfo.Epoch. LicenseValidation is reached through instance(),
 * and instance_delete is a separate call.
 */
using System;
using System.Runtime.InteropServices;

namespace feb {

/// <summary>
/// Entry points of the licence (LicenseValidation, LicenseInfo, LicenseInfoFloating) and the licence and date functions and constants of the quadaria module.
/// </summary>
partial class quadariaPINVOKE {
  /// <summary>
  /// The unboxing cast needs a boxed long exactly; a boxed int throws InvalidCastException.
  /// </summary>
  static long TimeOf(HandleRef h) { return (long)O<object>(h); }

  public static IntPtr LicenseValidation_instance() { return P(kernel.LicenseValidation.instance()); }
  /// <summary>
  /// Takes no handle; it works on the kernel's static instance.
  /// </summary>
  public static void LicenseValidation_instance_delete() { kernel.LicenseValidation.instance_delete(); }
  public static void delete_LicenseValidation(HandleRef h) { Free(h); }
  /// <summary>
  /// Both paths go to the kernel as given.
  /// </summary>
  public static void LicenseValidation_validate_license(HandleRef h, string lic_path, string key_path) { Call(() => O<kernel.LicenseValidation>(h).validate_license(lic_path, key_path)); }
  public static IntPtr LicenseValidation_license_info(HandleRef h) { return P(O<kernel.LicenseValidation>(h).license_info()); }
  public static bool LicenseValidation_save_machine_id(HandleRef h, string path) { return Call(() => O<kernel.LicenseValidation>(h).save_machine_id(path)); }
  public static string LicenseValidation_test_withErrorMsg(HandleRef h, HandleRef model) { return Call(() => O<kernel.LicenseValidation>(h).test_withErrorMsg(O<kernel.Model>(model))); }
  /// <summary>
  /// min is cast to LicenseType; C# accepts any int in this cast, even one with no named member.
  /// </summary>
  public static void LicenseValidation_test__SWIG_0(HandleRef h, HandleRef model, int min) { Call(() => O<kernel.LicenseValidation>(h).test(O<kernel.Model>(model), (LicenseType)min)); }
  public static void LicenseValidation_test__SWIG_1(HandleRef h, HandleRef model) { Call(() => O<kernel.LicenseValidation>(h).test(O<kernel.Model>(model))); }
  public static bool LicenseValidation_error_flg(HandleRef h) { return O<kernel.LicenseValidation>(h).error_flg(); }
  public static string LicenseValidation_error_msg(HandleRef h) { return O<kernel.LicenseValidation>(h).error_msg(); }
  public static void LicenseValidation_unload(HandleRef h) { O<kernel.LicenseValidation>(h).unload(); }
  public static bool LicenseValidation_supportHasExpired(HandleRef h, int mainVersionNumber) { return O<kernel.LicenseValidation>(h).supportHasExpired(mainVersionNumber); }

  public static void delete_LicenseInfo(HandleRef h) { Free(h); }
  /// <summary>
  /// Returns the name as a byte array, not as a string.
  /// </summary>
  public static byte[] LicenseInfo_bluser_name(HandleRef h) { return O<kernel.LicenseInfo>(h).bluser_name(); }
  public static string LicenseInfo_user_email(HandleRef h) { return O<kernel.LicenseInfo>(h).user_email; }
  public static int LicenseInfo_license_type(HandleRef h) { return (int)O<kernel.LicenseInfo>(h).type; }
  /// <summary>
  /// Takes an int type, not a handle, and maps it to text through the kernel.
  /// </summary>
  public static string LicenseInfo_license_type_as_string(int type) { return kernel.LicenseInfo.license_type_as_string((LicenseType)type); }
  public static bool LicenseInfo_for_commercial_use(HandleRef h) { return O<kernel.LicenseInfo>(h).commercial; }
  public static bool LicenseInfo_has_expired(HandleRef h) { return O<kernel.LicenseInfo>(h).has_expired(); }
  public static bool LicenseInfo_has_issue_date(HandleRef h) { return O<kernel.LicenseInfo>(h).has_issue_date(); }
  public static string LicenseInfo_issue_date_as_string(HandleRef h) { return O<kernel.LicenseInfo>(h).issue_date_as_string(); }
  public static string LicenseInfo_expir_date_as_string(HandleRef h) { return O<kernel.LicenseInfo>(h).expir_date_as_string(); }

  public static IntPtr new_LicenseInfoFloating() { return P(new kernel.LicenseInfoFloating()); }
  public static void delete_LicenseInfoFloating(HandleRef h) { Free(h); }
  public static int LicenseInfoFloating_type_get(HandleRef h) { return (int)O<kernel.LicenseInfoFloating>(h).type; }
  /// <summary>
  /// Stores the int as a LicenseType without checking its range.
  /// </summary>
  public static void LicenseInfoFloating_type_set(HandleRef h, int v) { O<kernel.LicenseInfoFloating>(h).type = (LicenseType)v; }
  public static string LicenseInfoFloating_user_name_get(HandleRef h) { return Call(() => O<kernel.LicenseInfoFloating>(h).user_name); }
  public static void LicenseInfoFloating_user_name_set(HandleRef h, string v) { Call(() => O<kernel.LicenseInfoFloating>(h).user_name = v); }
  public static bool LicenseInfoFloating_is_cloud_license_get(HandleRef h) { return O<kernel.LicenseInfoFloating>(h).is_cloud_license; }
  public static void LicenseInfoFloating_is_cloud_license_set(HandleRef h, bool v) { O<kernel.LicenseInfoFloating>(h).is_cloud_license = v; }
  public static int LicenseInfoFloating_product_version_get(HandleRef h) { return O<kernel.LicenseInfoFloating>(h).product_version; }
  public static void LicenseInfoFloating_product_version_set(HandleRef h, int v) { O<kernel.LicenseInfoFloating>(h).product_version = v; }
  public static int LicenseInfoFloating_license_version_get(HandleRef h) { return O<kernel.LicenseInfoFloating>(h).license_version; }
  public static void LicenseInfoFloating_license_version_set(HandleRef h, int v) { O<kernel.LicenseInfoFloating>(h).license_version = v; }
  /// <summary>
  /// Returns the issue_date value as a pointer through P; the setter reads a boxed long through
  /// TimeOf.
  /// </summary>
  public static IntPtr LicenseInfoFloating_issue_date_get(HandleRef h) { return Call(() => P(O<kernel.LicenseInfoFloating>(h).issue_date)); }
  public static void LicenseInfoFloating_issue_date_set(HandleRef h, HandleRef v) { Call(() => O<kernel.LicenseInfoFloating>(h).issue_date = TimeOf(v)); }
  public static IntPtr LicenseInfoFloating_expiration_date_get(HandleRef h) { return Call(() => P(O<kernel.LicenseInfoFloating>(h).expiration_date)); }
  public static void LicenseInfoFloating_expiration_date_set(HandleRef h, HandleRef v) { Call(() => O<kernel.LicenseInfoFloating>(h).expiration_date = TimeOf(v)); }
  public static bool LicenseInfoFloating_load_from_file__SWIG_0(HandleRef h, string lic_path) { return Call(() => O<kernel.LicenseInfoFloating>(h).load_from_file(lic_path)); }
  /// <summary>
  /// Uses the kernel's default_path() in place of a caller path.
  /// </summary>
  public static bool LicenseInfoFloating_load_from_file__SWIG_1(HandleRef h) { return O<kernel.LicenseInfoFloating>(h).load_from_file(kernel.LicenseInfoFloating.default_path()); }
  public static bool LicenseInfoFloating_load_from_license_info(HandleRef h, HandleRef info) { return Call(() => O<kernel.LicenseInfoFloating>(h).load_from_license_info(O<kernel.LicenseInfo>(info))); }
  public static string LicenseInfoFloating_save_to_file__SWIG_0(HandleRef h, string lic_path) { return Call(() => O<kernel.LicenseInfoFloating>(h).save_to_file(lic_path)); }
  /// <summary>
  /// Saves to default_path() and returns the kernel's string result.
  /// </summary>
  public static string LicenseInfoFloating_save_to_file__SWIG_1(HandleRef h) { return O<kernel.LicenseInfoFloating>(h).save_to_file(kernel.LicenseInfoFloating.default_path()); }
  public static bool LicenseInfoFloating_remove_file() { return kernel.LicenseInfoFloating.remove_file(); }
  public static string LicenseInfoFloating_wsummary(HandleRef h) { return O<kernel.LicenseInfoFloating>(h).wsummary(); }
  /// <summary>
  /// year, month and day are passed to the kernel in that order.
  /// </summary>
  public static void LicenseInfoFloating_setIssueDate(HandleRef h, int year, int month, int day) { O<kernel.LicenseInfoFloating>(h).setIssueDate(year, month, day); }

  /// <summary>
  /// The kernel enum result is returned as an int.
  /// </summary>
  public static int license_type_from_string(string s) { return Call(() => (int)kernel.LicenseInfo.license_type_from_string(s)); }
  public static string license_mechanism_to_string(int m) { return kernel.LicenseInfo.license_mechanism_to_string((LicenseMechanism)m); }
  public static int license_mechanism_from_string(string s) { return Call(() => (int)kernel.LicenseInfo.license_mechanism_from_string(s)); }
  public static double minimum_lic_version_get() { return kernel.LicenseValidation.minimum_lic_version; }
  public static int TRIALVERSION_MAX_BEAMS_get() { return kernel.LicenseValidation.TRIALVERSION_MAX_BEAMS; }
  public static int TRIALVERSION_MAX_SHELLS_get() { return kernel.LicenseValidation.TRIALVERSION_MAX_SHELLS; }
  /// <summary>
  /// The object behind date must be a boxed DateTime, or the cast throws InvalidCastException.
  /// </summary>
  public static IntPtr to_time_t(HandleRef date) { return Call(() => P(kernel.LicenseInfo.TimeT((DateTime)O<object>(date)))); }
  /// <summary>
  /// Adds t seconds to Epoch; for example, t = 86400 gives Epoch plus one day. AddSeconds throws
  /// ArgumentOutOfRangeException if the result falls outside DateTime's range.
  /// </summary>
  public static IntPtr from_time_t(HandleRef t) { return Call(() => P(kernel.LicenseInfo.Epoch.AddSeconds(TimeOf(t)))); }
  /// <summary>
  /// Reads the last write time of the assembly file holding LicenseInfo, in local time, and keeps
  /// only the day: a 14:30 time becomes midnight of the same date.
  /// </summary>
  public static IntPtr compiled_at() { return P(System.IO.File.GetLastWriteTime(typeof(kernel.LicenseInfo).Assembly.Location).Date); }
}
}
