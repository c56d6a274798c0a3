/*
 * Wraps native license, geometry, solver and load-case objects behind managed classes that forward
 * every call to quadariaPINVOKE. Each wrapper stores the native pointer in a HandleRef together
 * with an ownership flag, and only wrappers created with that flag set call the matching native
 * delete when disposed. Calls whose native side can raise an error check SWIGPendingException
 * afterwards and rethrow it as a managed exception. Line3d, Load, LoadCaseElement and
 * LoadCaseModel pass an upcast pointer to their base class, keep their own pointer, and release
 * their own part before calling base.Dispose.
 */
namespace feb {
using System;
using System.Runtime.InteropServices;

public class LicenseInfoFloating : IDisposable {
  /// <summary>
  /// Wrapping the pointer in a HandleRef tied to this object keeps the wrapper reachable while a
  /// native call is using the pointer, so the finalizer cannot run partway through that call.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// When true, Dispose deletes the native object. When false, the native side keeps ownership and
  /// Dispose only forgets the pointer. The field is public, so callers can take ownership or hand
  /// it away.
  /// </summary>
  public bool swigCMemOwn;

  internal LicenseInfoFloating(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LicenseInfoFloating obj) {
    // A null wrapper becomes a zero handle, so native functions receive a null pointer rather than
    // the managed code throwing.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer takes the same release path as Dispose. Dispose(bool) ignores its argument, so
  /// an owned native object is freed whether or not Dispose was called.
  /// </summary>
  ~LicenseInfoFloating() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // After an explicit release the finalizer has nothing left to do, so it is skipped.
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The lock keeps a finalizer and an explicit Dispose from both reaching the delete. The flag
    // is cleared before the delete and the handle is zeroed afterwards, so a second call finds a
    // zero handle and does nothing.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_LicenseInfoFloating(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Builds a fresh native record and owns it, so disposing this wrapper deletes it.
  /// </summary>
  public LicenseInfoFloating() : this(quadariaPINVOKE.new_LicenseInfoFloating(), true) {
  }

  public LicenseType type {
    set {
      // The enum crosses the boundary as its int value, and the getter casts back with no range
      // check, so an unknown native value still comes back as a LicenseType.
      quadariaPINVOKE.LicenseInfoFloating_type_set(swigCPtr, (int)value);
    } 
    get {
      LicenseType ret = (LicenseType)quadariaPINVOKE.LicenseInfoFloating_type_get(swigCPtr);
      return ret;
    } 
  }

  public string user_name {
    set {
      quadariaPINVOKE.LicenseInfoFloating_user_name_set(swigCPtr, value);
      // String marshalling or the native setter can leave a pending error, which is raised here
      // after the call returns.
      if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = quadariaPINVOKE.LicenseInfoFloating_user_name_get(swigCPtr);
      if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool is_cloud_license {
    set {
      quadariaPINVOKE.LicenseInfoFloating_is_cloud_license_set(swigCPtr, value);
    } 
    get {
      bool ret = quadariaPINVOKE.LicenseInfoFloating_is_cloud_license_get(swigCPtr);
      return ret;
    } 
  }

  public int product_version {
    set {
      quadariaPINVOKE.LicenseInfoFloating_product_version_set(swigCPtr, value);
    } 
    get {
      int ret = quadariaPINVOKE.LicenseInfoFloating_product_version_get(swigCPtr);
      return ret;
    } 
  }

  public int license_version {
    set {
      quadariaPINVOKE.LicenseInfoFloating_license_version_set(swigCPtr, value);
    } 
    get {
      int ret = quadariaPINVOKE.LicenseInfoFloating_license_version_get(swigCPtr);
      return ret;
    } 
  }

  public SWIGTYPE_p_time_t issue_date {
    set {
      // A null value is passed as a zero pointer.
      quadariaPINVOKE.LicenseInfoFloating_issue_date_set(swigCPtr, SWIGTYPE_p_time_t.getCPtr(value));
      if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      // The wrapper is created as an owner (true), so each read gives the caller a separate object
      // that is deleted when that wrapper is disposed or finalized.
      SWIGTYPE_p_time_t ret = new SWIGTYPE_p_time_t(quadariaPINVOKE.LicenseInfoFloating_issue_date_get(swigCPtr), true);
      if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public SWIGTYPE_p_time_t expiration_date {
    set {
      quadariaPINVOKE.LicenseInfoFloating_expiration_date_set(swigCPtr, SWIGTYPE_p_time_t.getCPtr(value));
      if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      SWIGTYPE_p_time_t ret = new SWIGTYPE_p_time_t(quadariaPINVOKE.LicenseInfoFloating_expiration_date_get(swigCPtr), true);
      if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// This overload takes an explicit path and checks for a pending error. The parameterless
  /// overload below does neither and lets the native side pick its path.
  /// </summary>
  public bool load_from_file(string lic_path) {
    bool ret = quadariaPINVOKE.LicenseInfoFloating_load_from_file__SWIG_0(swigCPtr, lic_path);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool load_from_file() {
    bool ret = quadariaPINVOKE.LicenseInfoFloating_load_from_file__SWIG_1(swigCPtr);
    return ret;
  }

  public bool load_from_license_info(LicenseInfo license_info) {
    bool ret = quadariaPINVOKE.LicenseInfoFloating_load_from_license_info(swigCPtr, LicenseInfo.getCPtr(license_info));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns whatever string the native save produces.
  /// </summary>
  public string save_to_file(string lic_path) {
    string ret = quadariaPINVOKE.LicenseInfoFloating_save_to_file__SWIG_0(swigCPtr, lic_path);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string save_to_file() {
    string ret = quadariaPINVOKE.LicenseInfoFloating_save_to_file__SWIG_1(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Static, so it needs no loaded record and works on native state alone.
  /// </summary>
  public static bool remove_file() {
    bool ret = quadariaPINVOKE.LicenseInfoFloating_remove_file();
    return ret;
  }

  public string wsummary() {
    string ret = quadariaPINVOKE.LicenseInfoFloating_wsummary(swigCPtr);
    return ret;
  }

  /// <summary>
  /// The date is sent to the native side as three separate ints.
  /// </summary>
  public void setIssueDate(int year, int month, int day) {
    quadariaPINVOKE.LicenseInfoFloating_setIssueDate(swigCPtr, year, month, day);
  }

}

}

namespace feb {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Gives access to a native validator obtained through instance(). The validator loads a license,
/// tests models against a license type and exposes error state.
/// </summary>
public class LicenseValidation : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal LicenseValidation(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LicenseValidation obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~LicenseValidation() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_LicenseValidation(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// A zero pointer maps to null. Any other pointer gets a non-owning wrapper, so disposing it
  /// never deletes the native instance; only instance_delete releases it.
  /// </summary>
  public static LicenseValidation instance() {
    IntPtr cPtr = quadariaPINVOKE.LicenseValidation_instance();
    LicenseValidation ret = (cPtr == IntPtr.Zero) ? null : new LicenseValidation(cPtr, false);
    return ret;
  }

  /// <summary>
  /// After this call, wrappers returned earlier by instance() still hold the old pointer, so call
  /// instance() again before using the validator.
  /// </summary>
  public static void instance_delete() {
    quadariaPINVOKE.LicenseValidation_instance_delete();
  }

  public void validate_license(string lic_path, string key_path) {
    quadariaPINVOKE.LicenseValidation_validate_license(swigCPtr, lic_path, key_path);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public LicenseInfo license_info() {
    // The native pointer is wrapped without a zero check and without ownership, so the result
    // always exists and depends on this validator's native data.
    LicenseInfo ret = new LicenseInfo(quadariaPINVOKE.LicenseValidation_license_info(swigCPtr), false);
    return ret;
  }

  public bool save_machine_id(string machineIDPath) {
    bool ret = quadariaPINVOKE.LicenseValidation_save_machine_id(swigCPtr, machineIDPath);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string test_withErrorMsg(Model model) {
    string ret = quadariaPINVOKE.LicenseValidation_test_withErrorMsg(swigCPtr, Model.getCPtr(model));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The minimum requirement is passed as its int value. The single-argument overload below lets
  /// the native side apply its own requirement.
  /// </summary>
  public void test(Model model, LicenseType min_reqirement) {
    quadariaPINVOKE.LicenseValidation_test__SWIG_0(swigCPtr, Model.getCPtr(model), (int)min_reqirement);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public void test(Model model) {
    quadariaPINVOKE.LicenseValidation_test__SWIG_1(swigCPtr, Model.getCPtr(model));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Only reads the native flag. The exception checks in the other methods are a separate path.
  /// </summary>
  public bool error_flg() {
    bool ret = quadariaPINVOKE.LicenseValidation_error_flg(swigCPtr);
    return ret;
  }

  public string error_msg() {
    string ret = quadariaPINVOKE.LicenseValidation_error_msg(swigCPtr);
    return ret;
  }

  public void unload() {
    quadariaPINVOKE.LicenseValidation_unload(swigCPtr);
  }

  /// <summary>
  /// Sends the caller's version number as is and returns the native verdict.
  /// </summary>
  public bool supportHasExpired(int mainVersionNumber) {
    bool ret = quadariaPINVOKE.LicenseValidation_supportHasExpired(swigCPtr, mainVersionNumber);
    return ret;
  }

}

}

namespace feb {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// The base class receives the upcast pointer and this class keeps the original one. Each native
/// call below uses the pointer that matches the function's parameter type.
/// </summary>
public class Line3d : aabbItem {
  private HandleRef swigCPtr;

  internal Line3d(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.Line3d_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Line3d obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The derived delete runs first and clears the shared ownership flag, so base.Dispose sees it as
  /// false when it runs.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Line3d(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// The native object is built inside this(...) before the pending-error check, so an owning
  /// wrapper already exists when the exception is thrown.
  /// </summary>
  public Line3d(Vec3d orig, Vec3d dir) : this(quadariaPINVOKE.new_Line3d(Vec3d.getCPtr(orig), Vec3d.getCPtr(dir)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public Vec3d orig() {
    // The wrapper does not own the vector, so its lifetime depends on this line's native object.
    Vec3d ret = new Vec3d(quadariaPINVOKE.Line3d_orig(swigCPtr), false);
    return ret;
  }

  public Vec3d dir() {
    Vec3d ret = new Vec3d(quadariaPINVOKE.Line3d_dir(swigCPtr), false);
    return ret;
  }

  public override bool intersects(AABox box) {
    bool ret = quadariaPINVOKE.Line3d_intersects(swigCPtr, AABox.getCPtr(box));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// A zero native result becomes null, and any other result becomes a non-owning Vec3d. Each
  /// intersect overload follows this pattern with a different native function.
  /// </summary>
  public override Vec3d intersect(Seg3d seg) {
    IntPtr cPtr = quadariaPINVOKE.Line3d_intersect__SWIG_0(swigCPtr, Seg3d.getCPtr(seg));
    Vec3d ret = (cPtr == IntPtr.Zero) ? null : new Vec3d(cPtr, false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Vec3d intersect(Line3d line) {
    IntPtr cPtr = quadariaPINVOKE.Line3d_intersect__SWIG_1(swigCPtr, Line3d.getCPtr(line));
    Vec3d ret = (cPtr == IntPtr.Zero) ? null : new Vec3d(cPtr, false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Vec3d intersect(Triangle3d tri) {
    IntPtr cPtr = quadariaPINVOKE.Line3d_intersect__SWIG_2(swigCPtr, Triangle3d.getCPtr(tri));
    Vec3d ret = (cPtr == IntPtr.Zero) ? null : new Vec3d(cPtr, false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Vec3d intersect(Plane3d tri) {
    IntPtr cPtr = quadariaPINVOKE.Line3d_intersect__SWIG_3(swigCPtr, Plane3d.getCPtr(tri));
    Vec3d ret = (cPtr == IntPtr.Zero) ? null : new Vec3d(cPtr, false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}

namespace feb {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Wraps a native solver that is set up with a symmetric sparse matrix through init and then solves
/// in one of several shapes.
/// </summary>
public class LinearSystemSolver : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal LinearSystemSolver(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LinearSystemSolver obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~LinearSystemSolver() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_LinearSystemSolver(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Unlike the Load and LoadCase clones, this one wraps the copy as an owner (true), so disposing
  /// the result deletes the cloned solver.
  /// </summary>
  public virtual LinearSystemSolver clone() {
    IntPtr cPtr = quadariaPINVOKE.LinearSystemSolver_clone(swigCPtr);
    LinearSystemSolver ret = (cPtr == IntPtr.Zero) ? null : new LinearSystemSolver(cPtr, true);
    return ret;
  }

  public virtual void init(SWIGTYPE_p_MatSparse__MatSymCSR a) {
    quadariaPINVOKE.LinearSystemSolver_init(swigCPtr, SWIGTYPE_p_MatSparse__MatSymCSR.getCPtr(a));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual bool initialized() {
    bool ret = quadariaPINVOKE.LinearSystemSolver_initialized(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Passes the matrix together with the right-hand side b and the output x in one call, for
  /// callers that have not set the solver up with init first.
  /// </summary>
  public virtual void solve(SWIGTYPE_p_MatSparse__MatSymCSR a, SWIGTYPE_p_MatReal b, SWIGTYPE_p_MatReal x) {
    quadariaPINVOKE.LinearSystemSolver_solve__SWIG_0(swigCPtr, SWIGTYPE_p_MatSparse__MatSymCSR.getCPtr(a), SWIGTYPE_p_MatReal.getCPtr(b), SWIGTYPE_p_MatReal.getCPtr(x));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// These single-argument overloads give the native side only b, so they rely on an earlier init.
  /// </summary>
  public virtual void solve(SWIGTYPE_p_MatReal b) {
    quadariaPINVOKE.LinearSystemSolver_solve__SWIG_1(swigCPtr, SWIGTYPE_p_MatReal.getCPtr(b));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void solve(SWIGTYPE_p_VecReal b) {
    quadariaPINVOKE.LinearSystemSolver_solve__SWIG_2(swigCPtr, SWIGTYPE_p_VecReal.getCPtr(b));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void solve(SWIGTYPE_p_MatReal b, SWIGTYPE_p_MatReal x) {
    quadariaPINVOKE.LinearSystemSolver_solve__SWIG_3(swigCPtr, SWIGTYPE_p_MatReal.getCPtr(b), SWIGTYPE_p_MatReal.getCPtr(x));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Raw double buffers with an explicit right-hand-side count. No pending-error check follows this
  /// call.
  /// </summary>
  public virtual void solve(int nrhs, SWIGTYPE_p_double b, SWIGTYPE_p_double x) {
    quadariaPINVOKE.LinearSystemSolver_solve__SWIG_4(swigCPtr, nrhs, SWIGTYPE_p_double.getCPtr(b), SWIGTYPE_p_double.getCPtr(x));
  }

  public virtual int nNegEigenvalues() {
    int ret = quadariaPINVOKE.LinearSystemSolver_nNegEigenvalues(swigCPtr);
    return ret;
  }

  public virtual int nKinematicModes() {
    int ret = quadariaPINVOKE.LinearSystemSolver_nKinematicModes(swigCPtr);
    return ret;
  }

  public virtual double logDeterminantNumber() {
    double ret = quadariaPINVOKE.LinearSystemSolver_logDeterminantNumber(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Sent as the enum's int value, e.g. RealSymmetricIndefinite as -2.
  /// </summary>
  public virtual void setMatrixType(LinearSystemSolver.MatrixType mat_type) {
    quadariaPINVOKE.LinearSystemSolver_setMatrixType(swigCPtr, (int)mat_type);
  }

  /// <summary>
  /// The explicit values -2 and 2 are what the native side receives through setMatrixType.
  /// </summary>
  public enum MatrixType {
    RealSymmetricIndefinite = -2,
    RealSymmetricPosDefinite = 2
  }
}

}

namespace feb {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// A load that updates itself against a coordinate system and can be deep-cloned through its base
/// class.
/// </summary>
public class Load : DeepCloneable {
  private HandleRef swigCPtr;

  internal Load(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.Load_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Load obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Load(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// The map is handed to the native clone together with this load. The result is returned as a
  /// non-owning Load, and a zero pointer becomes null.
  /// </summary>
  public override DeepCloneable clone(SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    IntPtr cPtr = quadariaPINVOKE.Load_clone__SWIG_0(swigCPtr, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    Load ret = (cPtr == IntPtr.Zero) ? null : new Load(cPtr, false);
    return ret;
  } 

  /// <summary>
  /// The clone is wrapped without ownership (false), so disposing the returned object leaves the
  /// native copy in place.
  /// </summary>
  public override DeepCloneable clone() {
    IntPtr cPtr = quadariaPINVOKE.Load_clone__SWIG_1(swigCPtr);
    Load ret = (cPtr == IntPtr.Zero) ? null : new Load(cPtr, false);
    return ret;
  } 

  public virtual void update(CooSys coosys) {
    quadariaPINVOKE.Load_update(swigCPtr, CooSys.getCPtr(coosys));
  }

  /// <summary>
  /// No values are given, so local is 0, global is 1 and proj is 2.
  /// </summary>
  public enum loadOrientation {
    local,
    global,
    proj
  }

}

}

namespace feb {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Groups Load pointers, updated as a group against a coordinate system and optionally a load-case
/// model and weight.
/// </summary>
public class LoadCaseElement : DeepCloneable {
  private HandleRef swigCPtr;

  internal LoadCaseElement(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.LoadCaseElement_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LoadCaseElement obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_LoadCaseElement(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public LoadCaseElement() : this(quadariaPINVOKE.new_LoadCaseElement__SWIG_0(), true) {
  }

  /// <summary>
  /// Copy-constructs a new native element from arg and owns the result. A null arg reaches the
  /// native side as a zero pointer.
  /// </summary>
  public LoadCaseElement(LoadCaseElement arg) : this(quadariaPINVOKE.new_LoadCaseElement__SWIG_1(LoadCaseElement.getCPtr(arg)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Wraps the pointer returned by the native assignment without ownership or a zero check. This
  /// object's own handle is left as it was.
  /// </summary>
  public LoadCaseElement assign(LoadCaseElement arg) {
    LoadCaseElement ret = new LoadCaseElement(quadariaPINVOKE.LoadCaseElement_assign(swigCPtr, LoadCaseElement.getCPtr(arg)), false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override DeepCloneable clone(SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    IntPtr cPtr = quadariaPINVOKE.LoadCaseElement_clone__SWIG_0(swigCPtr, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    LoadCaseElement ret = (cPtr == IntPtr.Zero) ? null : new LoadCaseElement(cPtr, false);
    return ret;
  } 

  public override DeepCloneable clone() {
    IntPtr cPtr = quadariaPINVOKE.LoadCaseElement_clone__SWIG_1(swigCPtr);
    LoadCaseElement ret = (cPtr == IntPtr.Zero) ? null : new LoadCaseElement(cPtr, false);
    return ret;
  } 

  public virtual void copy(LoadCaseElement orig) {
    quadariaPINVOKE.LoadCaseElement_copy(swigCPtr, LoadCaseElement.getCPtr(orig));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The weight goes to the native update unchanged. The shorter overload below passes only the
  /// coordinate system.
  /// </summary>
  public void update(LoadCaseModel lc_model, double weight, CooSys coosys) {
    quadariaPINVOKE.LoadCaseElement_update__SWIG_0(swigCPtr, LoadCaseModel.getCPtr(lc_model), weight, CooSys.getCPtr(coosys));
  }

  public void update(CooSys coosys) {
    quadariaPINVOKE.LoadCaseElement_update__SWIG_1(swigCPtr, CooSys.getCPtr(coosys));
  }

  /// <summary>
  /// Only the pointer is passed; nothing on the managed side records the added load.
  /// </summary>
  public void add(Load load) {
    quadariaPINVOKE.LoadCaseElement_add(swigCPtr, Load.getCPtr(load));
  }

  public SWIGTYPE_p_std__vectorT_Load_p_t loads() {
    // A non-owning view of the native vector of load pointers, which stays valid only as long as
    // this element's native object.
    SWIGTYPE_p_std__vectorT_Load_p_t ret = new SWIGTYPE_p_std__vectorT_Load_p_t(quadariaPINVOKE.LoadCaseElement_loads__SWIG_0(swigCPtr), false);
    return ret;
  }

  /// <summary>
  /// The index is not bounds-checked here. A zero native result becomes null, and other results
  /// become non-owning wrappers.
  /// </summary>
  public Load load(int ind) {
    IntPtr cPtr = quadariaPINVOKE.LoadCaseElement_load(swigCPtr, ind);
    Load ret = (cPtr == IntPtr.Zero) ? null : new Load(cPtr, false);
    return ret;
  }

  public int size() {
    int ret = quadariaPINVOKE.LoadCaseElement_size(swigCPtr);
    return ret;
  }

  public virtual void init() {
    quadariaPINVOKE.LoadCaseElement_init(swigCPtr);
  }

}

}

namespace feb {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Holds a load-case index and factor. For example, new LoadCaseHistoryEntry(2, 1.5) creates and
/// owns a native entry whose lc_ind reads 2 and lc_fac reads 1.5.
/// </summary>
public class LoadCaseHistoryEntry : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal LoadCaseHistoryEntry(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LoadCaseHistoryEntry obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~LoadCaseHistoryEntry() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_LoadCaseHistoryEntry(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public LoadCaseHistoryEntry(int _lc_ind, double _lc_fac) : this(quadariaPINVOKE.new_LoadCaseHistoryEntry(_lc_ind, _lc_fac), true) {
  }

  /// <summary>
  /// Neither property checks for pending errors, and the setter stores the given value with no
  /// range check.
  /// </summary>
  public int lc_ind {
    set {
      quadariaPINVOKE.LoadCaseHistoryEntry_lc_ind_set(swigCPtr, value);
    } 
    get {
      int ret = quadariaPINVOKE.LoadCaseHistoryEntry_lc_ind_get(swigCPtr);
      return ret;
    } 
  }

  public double lc_fac {
    set {
      quadariaPINVOKE.LoadCaseHistoryEntry_lc_fac_set(swigCPtr, value);
    } 
    get {
      double ret = quadariaPINVOKE.LoadCaseHistoryEntry_lc_fac_get(swigCPtr);
      return ret;
    } 
  }

}

}

namespace feb {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Holds gravity settings and offers the same copy, assign and clone operations as LoadCaseElement.
/// </summary>
public class LoadCaseModel : DeepCloneable {
  private HandleRef swigCPtr;

  internal LoadCaseModel(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.LoadCaseModel_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LoadCaseModel obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_LoadCaseModel(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public LoadCaseModel() : this(quadariaPINVOKE.new_LoadCaseModel__SWIG_0(), true) {
  }

  public LoadCaseModel(LoadCaseModel arg) : this(quadariaPINVOKE.new_LoadCaseModel__SWIG_1(LoadCaseModel.getCPtr(arg)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public LoadCaseModel assign(LoadCaseModel arg) {
    LoadCaseModel ret = new LoadCaseModel(quadariaPINVOKE.LoadCaseModel_assign(swigCPtr, LoadCaseModel.getCPtr(arg)), false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override DeepCloneable clone(SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    IntPtr cPtr = quadariaPINVOKE.LoadCaseModel_clone__SWIG_0(swigCPtr, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    LoadCaseModel ret = (cPtr == IntPtr.Zero) ? null : new LoadCaseModel(cPtr, false);
    return ret;
  } 

  public override DeepCloneable clone() {
    IntPtr cPtr = quadariaPINVOKE.LoadCaseModel_clone__SWIG_1(swigCPtr);
    LoadCaseModel ret = (cPtr == IntPtr.Zero) ? null : new LoadCaseModel(cPtr, false);
    return ret;
  } 

  public virtual void copy(LoadCaseModel orig) {
    quadariaPINVOKE.LoadCaseModel_copy(swigCPtr, LoadCaseModel.getCPtr(orig));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public Vec3d gravity_global() {
    // A non-owning view of the native vector.
    Vec3d ret = new Vec3d(quadariaPINVOKE.LoadCaseModel_gravity_global(swigCPtr), false);
    return ret;
  }

  public Vec3d gravity_local(CooSys coosys) {
    // Created as an owner (true), unlike gravity_global, so each call gives the caller a separate
    // vector that is deleted on dispose or finalization.
    Vec3d ret = new Vec3d(quadariaPINVOKE.LoadCaseModel_gravity_local(swigCPtr, CooSys.getCPtr(coosys)), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vec3d setGravity(Vec3d g) {
    // The returned vector is wrapped without ownership.
    Vec3d ret = new Vec3d(quadariaPINVOKE.LoadCaseModel_setGravity(swigCPtr, Vec3d.getCPtr(g)), false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The parameterless overload only reads the flag. The bool overload passes v and returns the
  /// native result.
  /// </summary>
  public bool g_isActive() {
    bool ret = quadariaPINVOKE.LoadCaseModel_g_isActive__SWIG_0(swigCPtr);
    return ret;
  }

  public bool g_isActive(bool v) {
    bool ret = quadariaPINVOKE.LoadCaseModel_g_isActive__SWIG_1(swigCPtr, v);
    return ret;
  }

}

}
