/*
 * Reads fields of a native licence record through quadariaPINVOKE, one native call per getter,
 * with nothing cached on the managed side. Disposal deletes the native record only when this proxy
 * owns it, then clears the handle.
 */
namespace feb {
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Proxy of the kernel's record of the licence in force, as LicenseValidation.license_info returns it.
/// </summary>
public class LicenseInfo : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  /// <summary>
  /// cMemoryOwn decides whether disposal deletes the native record or only drops the handle.
  /// </summary>
  internal LicenseInfo(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LicenseInfo obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~LicenseInfo() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The lock and the zeroed handle make repeated or concurrent disposal delete at most once.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_LicenseInfo(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// The List constructor copies what the native call returns, so each call gives a fresh,
  /// independent list.
  /// </summary>
  public List<byte> bluser_name() {
    return new List<byte>(quadariaPINVOKE.LicenseInfo_bluser_name(swigCPtr));
  }

  public string user_email() {
    return quadariaPINVOKE.LicenseInfo_user_email(swigCPtr);
  }

  /// <summary>
  /// The native int is cast straight to LicenseType without a range check.
  /// </summary>
  public LicenseType license_type() {
    return (LicenseType)quadariaPINVOKE.LicenseInfo_license_type(swigCPtr);
  }

  /// <summary>
  /// Static, so it converts a type value to text without needing a record; the enum goes over as
  /// its int value.
  /// </summary>
  public static string license_type_as_string(LicenseType type) {
    return quadariaPINVOKE.LicenseInfo_license_type_as_string((int)type);
  }

  public bool for_commercial_use() {
    return quadariaPINVOKE.LicenseInfo_for_commercial_use(swigCPtr);
  }

  public bool has_expired() {
    return quadariaPINVOKE.LicenseInfo_has_expired(swigCPtr);
  }

  public bool has_issue_date() {
    return quadariaPINVOKE.LicenseInfo_has_issue_date(swigCPtr);
  }

  public string issue_date_as_string() {
    return quadariaPINVOKE.LicenseInfo_issue_date_as_string(swigCPtr);
  }

  public string expir_date_as_string() {
    return quadariaPINVOKE.LicenseInfo_expir_date_as_string(swigCPtr);
  }

}

}
