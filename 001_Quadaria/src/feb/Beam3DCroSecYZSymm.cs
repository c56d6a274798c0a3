/*
 * Wraps a native beam cross-section object whose C# base is Truss3DCroSec. Named section values
 * are exposed as read/write properties, and queries such as sig_min, tau_y_max, croSecClass and
 * strongerThan are forwarded, along with cloning, copying and visitor acceptance. Every member
 * passes this wrapper's handle to quadariaPINVOKE and returns what the native side gives back, so
 * all state lives in the native object. The wrapper holds two views of that object: its own
 * pointer for the calls declared here, and an upcast pointer handed to the base class. Public
 * constructors own and delete the native object, while wrappers returned by assign and clone do
 * not.
 */
namespace feb {
    using System;
    using System.Runtime.InteropServices;

    public class Beam3DCroSecYZSymm : Truss3DCroSec {
        /// <summary>
        /// Pointer to the native object typed as this class. The base class keeps its own upcast
        /// pointer, so disposal has to clear both levels.
        /// </summary>
        private HandleRef swigCPtr;

        /// <summary>
        /// Calls declared here use cPtr as given, while inherited calls go through the upcast
        /// pointer handed to the base constructor. Each level therefore passes the pointer form
        /// that its own native functions take, and both levels share the same ownership flag.
        /// </summary>
        internal Beam3DCroSecYZSymm(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.Beam3DCroSecYZSymm_SWIGUpcast(cPtr), cMemoryOwn) {
            swigCPtr = new HandleRef(this, cPtr);
        }

        internal static new HandleRef getCPtr(Beam3DCroSecYZSymm obj) {
            // Hides the base getCPtr, so callers holding a Beam3DCroSecYZSymm get the derived
            // pointer. A null wrapper becomes a zero handle.
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        /// <summary>
        /// Runs this level's cleanup first and then the base cleanup, all under a single lock on
        /// this wrapper, so a finalizer and an explicit Dispose cannot interleave.
        /// </summary>
        protected override void Dispose(bool disposing) {
          lock(this) {
            if(swigCPtr.Handle != IntPtr.Zero) {
              // swigCMemOwn is inherited, so clearing it here before the native delete leaves the
              // shared flag false by the time base.Dispose is called.
              if(swigCMemOwn) {
                swigCMemOwn = false;
                quadariaPINVOKE.delete_Beam3DCroSecYZSymm(swigCPtr);
              }
              // Zeroing the handle makes a second Dispose, or the finalizer running after Dispose,
              // skip the native delete at this level.
              swigCPtr = new HandleRef(null, IntPtr.Zero);
            }
            // Called whether or not this level still had a live handle, so the base level always
            // gets its turn.
            base.Dispose(disposing);
          }
        }

        /// <summary>
        /// Creates and owns a native object with no section values supplied from C#.
        /// </summary>
        public Beam3DCroSecYZSymm() : this(quadariaPINVOKE.new_Beam3DCroSecYZSymm__SWIG_0(), true) {
        }

        /// <summary>
        /// The longest overload. Every value is passed unchanged to the native constructor, and the
        /// new wrapper owns the result. For example, passing a=0.01 and Iyy=2e-4 sends exactly
        /// those two doubles; no conversion or range checking happens here.
        /// </summary>
        public Beam3DCroSecYZSymm(Material material, double a, double Iyy, double Izz, double Ipp, double ky, double kz, int _group, double Wely, double iy, double Welz, double iz, double alpha_y, double alpha_z, double Wply, double Wplz, double Wt, double Ay_, double Az_, double Cw, double alpha_LT, double zg) : this(quadariaPINVOKE.new_Beam3DCroSecYZSymm__SWIG_1(Material.getCPtr(material), a, Iyy, Izz, Ipp, ky, kz, _group, Wely, iy, Welz, iz, alpha_y, alpha_z, Wply, Wplz, Wt, Ay_, Az_, Cw, alpha_LT, zg), true) {
        }

        /// <summary>
        /// Each shorter overload below drops one more trailing parameter and calls its own numbered
        /// native constructor. The C# side sends nothing for the dropped values, and whatever they
        /// become is settled by that native entry point.
        /// </summary>
        public Beam3DCroSecYZSymm(Material material, double a, double Iyy, double Izz, double Ipp, double ky, double kz, int _group, double Wely, double iy, double Welz, double iz, double alpha_y, double alpha_z, double Wply, double Wplz, double Wt, double Ay_, double Az_, double Cw, double alpha_LT) : this(quadariaPINVOKE.new_Beam3DCroSecYZSymm__SWIG_2(Material.getCPtr(material), a, Iyy, Izz, Ipp, ky, kz, _group, Wely, iy, Welz, iz, alpha_y, alpha_z, Wply, Wplz, Wt, Ay_, Az_, Cw, alpha_LT), true) {
        }

        public Beam3DCroSecYZSymm(Material material, double a, double Iyy, double Izz, double Ipp, double ky, double kz, int _group, double Wely, double iy, double Welz, double iz, double alpha_y, double alpha_z, double Wply, double Wplz, double Wt, double Ay_, double Az_, double Cw) : this(quadariaPINVOKE.new_Beam3DCroSecYZSymm__SWIG_3(Material.getCPtr(material), a, Iyy, Izz, Ipp, ky, kz, _group, Wely, iy, Welz, iz, alpha_y, alpha_z, Wply, Wplz, Wt, Ay_, Az_, Cw), true) {
        }

        public Beam3DCroSecYZSymm(Material material, double a, double Iyy, double Izz, double Ipp, double ky, double kz, int _group, double Wely, double iy, double Welz, double iz, double alpha_y, double alpha_z, double Wply, double Wplz, double Wt, double Ay_, double Az_) : this(quadariaPINVOKE.new_Beam3DCroSecYZSymm__SWIG_4(Material.getCPtr(material), a, Iyy, Izz, Ipp, ky, kz, _group, Wely, iy, Welz, iz, alpha_y, alpha_z, Wply, Wplz, Wt, Ay_, Az_), true) {
        }

        public Beam3DCroSecYZSymm(Material material, double a, double Iyy, double Izz, double Ipp, double ky, double kz, int _group, double Wely, double iy, double Welz, double iz, double alpha_y, double alpha_z, double Wply, double Wplz, double Wt, double Ay_) : this(quadariaPINVOKE.new_Beam3DCroSecYZSymm__SWIG_5(Material.getCPtr(material), a, Iyy, Izz, Ipp, ky, kz, _group, Wely, iy, Welz, iz, alpha_y, alpha_z, Wply, Wplz, Wt, Ay_), true) {
        }

        public Beam3DCroSecYZSymm(Material material, double a, double Iyy, double Izz, double Ipp, double ky, double kz, int _group, double Wely, double iy, double Welz, double iz, double alpha_y, double alpha_z, double Wply, double Wplz, double Wt) : this(quadariaPINVOKE.new_Beam3DCroSecYZSymm__SWIG_6(Material.getCPtr(material), a, Iyy, Izz, Ipp, ky, kz, _group, Wely, iy, Welz, iz, alpha_y, alpha_z, Wply, Wplz, Wt), true) {
        }

        public Beam3DCroSecYZSymm(Material material, double a, double Iyy, double Izz, double Ipp, double ky, double kz, int _group, double Wely, double iy, double Welz, double iz, double alpha_y, double alpha_z, double Wply, double Wplz) : this(quadariaPINVOKE.new_Beam3DCroSecYZSymm__SWIG_7(Material.getCPtr(material), a, Iyy, Izz, Ipp, ky, kz, _group, Wely, iy, Welz, iz, alpha_y, alpha_z, Wply, Wplz), true) {
        }

        public Beam3DCroSecYZSymm(Material material, double a, double Iyy, double Izz, double Ipp, double ky, double kz, int _group, double Wely, double iy, double Welz, double iz, double alpha_y, double alpha_z, double Wply) : this(quadariaPINVOKE.new_Beam3DCroSecYZSymm__SWIG_8(Material.getCPtr(material), a, Iyy, Izz, Ipp, ky, kz, _group, Wely, iy, Welz, iz, alpha_y, alpha_z, Wply), true) {
        }

        public Beam3DCroSecYZSymm(Material material, double a, double Iyy, double Izz, double Ipp, double ky, double kz, int _group, double Wely, double iy, double Welz, double iz, double alpha_y, double alpha_z) : this(quadariaPINVOKE.new_Beam3DCroSecYZSymm__SWIG_9(Material.getCPtr(material), a, Iyy, Izz, Ipp, ky, kz, _group, Wely, iy, Welz, iz, alpha_y, alpha_z), true) {
        }

        public Beam3DCroSecYZSymm(Material material, double a, double Iyy, double Izz, double Ipp, double ky, double kz, int _group, double Wely, double iy, double Welz, double iz, double alpha_y) : this(quadariaPINVOKE.new_Beam3DCroSecYZSymm__SWIG_10(Material.getCPtr(material), a, Iyy, Izz, Ipp, ky, kz, _group, Wely, iy, Welz, iz, alpha_y), true) {
        }

        public Beam3DCroSecYZSymm(Material material, double a, double Iyy, double Izz, double Ipp, double ky, double kz, int _group, double Wely, double iy, double Welz, double iz) : this(quadariaPINVOKE.new_Beam3DCroSecYZSymm__SWIG_11(Material.getCPtr(material), a, Iyy, Izz, Ipp, ky, kz, _group, Wely, iy, Welz, iz), true) {
        }

        public Beam3DCroSecYZSymm(Material material, double a, double Iyy, double Izz, double Ipp, double ky, double kz, int _group, double Wely, double iy, double Welz) : this(quadariaPINVOKE.new_Beam3DCroSecYZSymm__SWIG_12(Material.getCPtr(material), a, Iyy, Izz, Ipp, ky, kz, _group, Wely, iy, Welz), true) {
        }

        public Beam3DCroSecYZSymm(Material material, double a, double Iyy, double Izz, double Ipp, double ky, double kz, int _group, double Wely, double iy) : this(quadariaPINVOKE.new_Beam3DCroSecYZSymm__SWIG_13(Material.getCPtr(material), a, Iyy, Izz, Ipp, ky, kz, _group, Wely, iy), true) {
        }

        public Beam3DCroSecYZSymm(Material material, double a, double Iyy, double Izz, double Ipp, double ky, double kz, int _group, double Wely) : this(quadariaPINVOKE.new_Beam3DCroSecYZSymm__SWIG_14(Material.getCPtr(material), a, Iyy, Izz, Ipp, ky, kz, _group, Wely), true) {
        }

        public Beam3DCroSecYZSymm(Material material, double a, double Iyy, double Izz, double Ipp, double ky, double kz, int _group) : this(quadariaPINVOKE.new_Beam3DCroSecYZSymm__SWIG_15(Material.getCPtr(material), a, Iyy, Izz, Ipp, ky, kz, _group), true) {
        }

        public Beam3DCroSecYZSymm(Material material, double a, double Iyy, double Izz, double Ipp, double ky, double kz) : this(quadariaPINVOKE.new_Beam3DCroSecYZSymm__SWIG_16(Material.getCPtr(material), a, Iyy, Izz, Ipp, ky, kz), true) {
        }

        public Beam3DCroSecYZSymm(Material material, double a, double Iyy, double Izz, double Ipp, double ky) : this(quadariaPINVOKE.new_Beam3DCroSecYZSymm__SWIG_17(Material.getCPtr(material), a, Iyy, Izz, Ipp, ky), true) {
        }

        public Beam3DCroSecYZSymm(Material material, double a, double Iyy, double Izz, double Ipp) : this(quadariaPINVOKE.new_Beam3DCroSecYZSymm__SWIG_18(Material.getCPtr(material), a, Iyy, Izz, Ipp), true) {
        }

        /// <summary>
        /// The shortest value overload: only the material handle, a, Iyy and Izz are sent.
        /// </summary>
        public Beam3DCroSecYZSymm(Material material, double a, double Iyy, double Izz) : this(quadariaPINVOKE.new_Beam3DCroSecYZSymm__SWIG_19(Material.getCPtr(material), a, Iyy, Izz), true) {
        }

        /// <summary>
        /// Builds an owned native copy of arg and passes mapDict to the native copy constructor. If
        /// the native side reports an error, the wrapper already exists and owns the pointer, and
        /// the exception is thrown from the constructor body.
        /// </summary>
        public Beam3DCroSecYZSymm(Beam3DCroSecYZSymm arg, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) : this(quadariaPINVOKE.new_Beam3DCroSecYZSymm__SWIG_20(Beam3DCroSecYZSymm.getCPtr(arg), SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict)), true) {
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// The same copy without a map. A null arg reaches the native side as a zero pointer, and
        /// any error it reports is rethrown here.
        /// </summary>
        public Beam3DCroSecYZSymm(Beam3DCroSecYZSymm arg) : this(quadariaPINVOKE.new_Beam3DCroSecYZSymm__SWIG_21(Beam3DCroSecYZSymm.getCPtr(arg)), true) {
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
        }

        public Beam3DCroSecYZSymm assign(Beam3DCroSecYZSymm arg) {
            // The returned wrapper is built with ownership false, so disposing it never deletes
            // the native object that assign hands back.
            Beam3DCroSecYZSymm ret = new Beam3DCroSecYZSymm(quadariaPINVOKE.Beam3DCroSecYZSymm_assign(swigCPtr, Beam3DCroSecYZSymm.getCPtr(arg)), false);
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// Passes mapDict through to the native clone. The result is typed as DeepCloneable but is
        /// wrapped as a Beam3DCroSecYZSymm.
        /// </summary>
        public override DeepCloneable clone(SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
            IntPtr cPtr = quadariaPINVOKE.Beam3DCroSecYZSymm_clone__SWIG_0(swigCPtr, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
            // A zero pointer yields null. Otherwise the wrapper does not own the clone, so calling
            // Dispose on it never frees the native copy.
            DeepCloneable ret = (cPtr == IntPtr.Zero) ? null : new Beam3DCroSecYZSymm(cPtr, false);
            return ret;
        }

        /// <summary>
        /// Clone without a map, with the same null and ownership handling as the overload above.
        /// </summary>
        public override DeepCloneable clone() {
            IntPtr cPtr = quadariaPINVOKE.Beam3DCroSecYZSymm_clone__SWIG_1(swigCPtr);
            DeepCloneable ret = (cPtr == IntPtr.Zero) ? null : new Beam3DCroSecYZSymm(cPtr, false);
            return ret;
        }

        public override void copy(ElementCroSec orig, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
            // orig is typed as ElementCroSec, so its base-level handle is what gets passed. Any
            // native error is rethrown on the next line, after the copy call has returned.
            quadariaPINVOKE.Beam3DCroSecYZSymm_copy__SWIG_0(swigCPtr, ElementCroSec.getCPtr(orig), SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
        }

        public override void copy(ElementCroSec orig) {
            // The map-less copy, with the same error handling.
            quadariaPINVOKE.Beam3DCroSecYZSymm_copy__SWIG_1(swigCPtr, ElementCroSec.getCPtr(orig));
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
        }

        public override bool strongerThan(ElementCroSec other) {
            // The native error check comes before the return, so when an exception is thrown no
            // comparison result reaches the caller.
            bool ret = quadariaPINVOKE.Beam3DCroSecYZSymm_strongerThan(swigCPtr, ElementCroSec.getCPtr(other));
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// Virtual on the C# side, yet the body only returns the native answer for this handle;
        /// isIProfile and isCircular work the same way.
        /// </summary>
        public virtual bool isHollow() {
            bool ret = quadariaPINVOKE.Beam3DCroSecYZSymm_isHollow(swigCPtr);
            return ret;
        }

        public virtual bool isIProfile() {
            bool ret = quadariaPINVOKE.Beam3DCroSecYZSymm_isIProfile(swigCPtr);
            return ret;
        }

        /// <summary>
        /// Each property below forwards every get and set straight to the native object. No copy is
        /// kept in C#, so reading a property twice makes two native calls, and a set takes effect
        /// with no C# validation.
        /// </summary>
        public double Iyy {
            set {
                quadariaPINVOKE.Beam3DCroSecYZSymm_Iyy_set(swigCPtr, value);
            } 
            get {
                double ret = quadariaPINVOKE.Beam3DCroSecYZSymm_Iyy_get(swigCPtr);
                return ret;
            } 
        }

        public double Izz {
            set {
                quadariaPINVOKE.Beam3DCroSecYZSymm_Izz_set(swigCPtr, value);
            } 
            get {
                double ret = quadariaPINVOKE.Beam3DCroSecYZSymm_Izz_get(swigCPtr);
                return ret;
            } 
        }

        public double Ipp {
            set {
                quadariaPINVOKE.Beam3DCroSecYZSymm_Ipp_set(swigCPtr, value);
            } 
            get {
                double ret = quadariaPINVOKE.Beam3DCroSecYZSymm_Ipp_get(swigCPtr);
                return ret;
            } 
        }

        /// <summary>
        /// Cw has no relation to the Wt or W methods further down beyond sharing this wrapper's
        /// handle.
        /// </summary>
        public double Cw {
            set {
                quadariaPINVOKE.Beam3DCroSecYZSymm_Cw_set(swigCPtr, value);
            } 
            get {
                double ret = quadariaPINVOKE.Beam3DCroSecYZSymm_Cw_get(swigCPtr);
                return ret;
            } 
        }

        public double ky {
            set {
                quadariaPINVOKE.Beam3DCroSecYZSymm_ky_set(swigCPtr, value);
            } 
            get {
                double ret = quadariaPINVOKE.Beam3DCroSecYZSymm_ky_get(swigCPtr);
                return ret;
            } 
        }

        public double kz {
            set {
                quadariaPINVOKE.Beam3DCroSecYZSymm_kz_set(swigCPtr, value);
            } 
            get {
                double ret = quadariaPINVOKE.Beam3DCroSecYZSymm_kz_get(swigCPtr);
                return ret;
            } 
        }

        public double iy {
            set {
                quadariaPINVOKE.Beam3DCroSecYZSymm_iy_set(swigCPtr, value);
            } 
            get {
                double ret = quadariaPINVOKE.Beam3DCroSecYZSymm_iy_get(swigCPtr);
                return ret;
            } 
        }

        public double iz {
            set {
                quadariaPINVOKE.Beam3DCroSecYZSymm_iz_set(swigCPtr, value);
            } 
            get {
                double ret = quadariaPINVOKE.Beam3DCroSecYZSymm_iz_get(swigCPtr);
                return ret;
            } 
        }

        public double alpha_y {
            set {
                quadariaPINVOKE.Beam3DCroSecYZSymm_alpha_y_set(swigCPtr, value);
            } 
            get {
                double ret = quadariaPINVOKE.Beam3DCroSecYZSymm_alpha_y_get(swigCPtr);
                return ret;
            } 
        }

        public double alpha_z {
            set {
                quadariaPINVOKE.Beam3DCroSecYZSymm_alpha_z_set(swigCPtr, value);
            } 
            get {
                double ret = quadariaPINVOKE.Beam3DCroSecYZSymm_alpha_z_get(swigCPtr);
                return ret;
            } 
        }

        public double alpha_LT {
            set {
                quadariaPINVOKE.Beam3DCroSecYZSymm_alpha_LT_set(swigCPtr, value);
            } 
            get {
                double ret = quadariaPINVOKE.Beam3DCroSecYZSymm_alpha_LT_get(swigCPtr);
                return ret;
            } 
        }

        public double Ay {
            set {
                quadariaPINVOKE.Beam3DCroSecYZSymm_Ay_set(swigCPtr, value);
            } 
            get {
                double ret = quadariaPINVOKE.Beam3DCroSecYZSymm_Ay_get(swigCPtr);
                return ret;
            } 
        }

        public double Az {
            set {
                quadariaPINVOKE.Beam3DCroSecYZSymm_Az_set(swigCPtr, value);
            } 
            get {
                double ret = quadariaPINVOKE.Beam3DCroSecYZSymm_Az_get(swigCPtr);
                return ret;
            } 
        }

        /// <summary>
        /// The last of the plain field accessors. As with the rest, the value reaches native code
        /// unchecked.
        /// </summary>
        public double zg {
            set {
                quadariaPINVOKE.Beam3DCroSecYZSymm_zg_set(swigCPtr, value);
            } 
            get {
                double ret = quadariaPINVOKE.Beam3DCroSecYZSymm_zg_get(swigCPtr);
                return ret;
            } 
        }

        /// <summary>
        /// Virtual, unlike the four W methods that follow. Each of them returns the value the
        /// native side computes for this handle.
        /// </summary>
        public virtual double Wely_min_abs() {
            double ret = quadariaPINVOKE.Beam3DCroSecYZSymm_Wely_min_abs(swigCPtr);
            return ret;
        }

        /// <summary>
        /// A native method call, separate from the Wply_ field accessor below. The two are reached
        /// through different native entry points.
        /// </summary>
        public double Wply() {
            double ret = quadariaPINVOKE.Beam3DCroSecYZSymm_Wply(swigCPtr);
            return ret;
        }

        public double Welz_min_abs() {
            double ret = quadariaPINVOKE.Beam3DCroSecYZSymm_Welz_min_abs(swigCPtr);
            return ret;
        }

        public double Wplz() {
            double ret = quadariaPINVOKE.Beam3DCroSecYZSymm_Wplz(swigCPtr);
            return ret;
        }

        public double Wt() {
            double ret = quadariaPINVOKE.Beam3DCroSecYZSymm_Wt(swigCPtr);
            return ret;
        }

        /// <summary>
        /// Field accessors for Wply_, Wplz_ and Wt_. They sit alongside the Wply(), Wplz() and Wt()
        /// methods above, which are called through other native entry points.
        /// </summary>
        public double Wply_ {
            set {
                quadariaPINVOKE.Beam3DCroSecYZSymm_Wply__set(swigCPtr, value);
            } 
            get {
                double ret = quadariaPINVOKE.Beam3DCroSecYZSymm_Wply__get(swigCPtr);
                return ret;
            } 
        }

        public double Wplz_ {
            set {
                quadariaPINVOKE.Beam3DCroSecYZSymm_Wplz__set(swigCPtr, value);
            } 
            get {
                double ret = quadariaPINVOKE.Beam3DCroSecYZSymm_Wplz__get(swigCPtr);
                return ret;
            } 
        }

        public double Wt_ {
            set {
                quadariaPINVOKE.Beam3DCroSecYZSymm_Wt__set(swigCPtr, value);
            } 
            get {
                double ret = quadariaPINVOKE.Beam3DCroSecYZSymm_Wt__get(swigCPtr);
                return ret;
            } 
        }

        /// <summary>
        /// Like isHollow, this reads a native boolean for this handle.
        /// </summary>
        public virtual bool isCircular() {
            bool ret = quadariaPINVOKE.Beam3DCroSecYZSymm_isCircular(swigCPtr);
            return ret;
        }

        /// <summary>
        /// Forwards the three force values and eps unchanged and returns the integer the native
        /// side computes.
        /// </summary>
        public virtual int croSecClass(double Ncompr, double My, double Mz, double eps) {
            int ret = quadariaPINVOKE.Beam3DCroSecYZSymm_croSecClass(swigCPtr, Ncompr, My, Mz, eps);
            return ret;
        }

        /// <summary>
        /// Hands the visitor's handle to the native accept, and a native error is rethrown
        /// afterward.
        /// </summary>
        public override void accept(CroSecVisitor v) {
            quadariaPINVOKE.Beam3DCroSecYZSymm_accept__SWIG_0(swigCPtr, CroSecVisitor.getCPtr(v));
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// A variant that also passes an Element handle together with the visitor. Null arguments
        /// arrive natively as zero pointers only if their own getCPtr maps null that way.
        /// </summary>
        public override void accept(CroSecVisitor_Element v, Element e) {
            quadariaPINVOKE.Beam3DCroSecYZSymm_accept__SWIG_1(swigCPtr, CroSecVisitor_Element.getCPtr(v), Element.getCPtr(e));
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Overloads with fewer forces call separate native entry points rather than filling in
        /// zeros on the C# side. For example, sig_min(N) sends only N.
        /// </summary>
        public override double sig_min(double N, double My, double Mz) {
            double ret = quadariaPINVOKE.Beam3DCroSecYZSymm_sig_min__SWIG_0(swigCPtr, N, My, Mz);
            return ret;
        }

        /// <summary>
        /// The two-argument form sends N and My only.
        /// </summary>
        public override double sig_min(double N, double My) {
            double ret = quadariaPINVOKE.Beam3DCroSecYZSymm_sig_min__SWIG_1(swigCPtr, N, My);
            return ret;
        }

        public override double sig_min(double N) {
            double ret = quadariaPINVOKE.Beam3DCroSecYZSymm_sig_min__SWIG_2(swigCPtr, N);
            return ret;
        }

        /// <summary>
        /// sig_max follows the same pattern as sig_min: three, two or one argument, each on its own
        /// native function.
        /// </summary>
        public override double sig_max(double N, double My, double Mz) {
            double ret = quadariaPINVOKE.Beam3DCroSecYZSymm_sig_max__SWIG_0(swigCPtr, N, My, Mz);
            return ret;
        }

        public override double sig_max(double N, double My) {
            double ret = quadariaPINVOKE.Beam3DCroSecYZSymm_sig_max__SWIG_1(swigCPtr, N, My);
            return ret;
        }

        public override double sig_max(double N) {
            double ret = quadariaPINVOKE.Beam3DCroSecYZSymm_sig_max__SWIG_2(swigCPtr, N);
            return ret;
        }

        /// <summary>
        /// tau_y_max and tau_z_max follow the same pattern, with Mt first and then the optional Vy
        /// and Vz.
        /// </summary>
        public override double tau_y_max(double Mt, double Vy, double Vz) {
            double ret = quadariaPINVOKE.Beam3DCroSecYZSymm_tau_y_max__SWIG_0(swigCPtr, Mt, Vy, Vz);
            return ret;
        }

        public override double tau_y_max(double Mt, double Vy) {
            double ret = quadariaPINVOKE.Beam3DCroSecYZSymm_tau_y_max__SWIG_1(swigCPtr, Mt, Vy);
            return ret;
        }

        /// <summary>
        /// The one-argument form sends only Mt.
        /// </summary>
        public override double tau_y_max(double Mt) {
            double ret = quadariaPINVOKE.Beam3DCroSecYZSymm_tau_y_max__SWIG_2(swigCPtr, Mt);
            return ret;
        }

        /// <summary>
        /// Mirrors tau_y_max, but calls the tau_z native functions.
        /// </summary>
        public override double tau_z_max(double Mt, double Vy, double Vz) {
            double ret = quadariaPINVOKE.Beam3DCroSecYZSymm_tau_z_max__SWIG_0(swigCPtr, Mt, Vy, Vz);
            return ret;
        }

        public override double tau_z_max(double Mt, double Vy) {
            double ret = quadariaPINVOKE.Beam3DCroSecYZSymm_tau_z_max__SWIG_1(swigCPtr, Mt, Vy);
            return ret;
        }

        /// <summary>
        /// The one-argument form sends only Mt, as in tau_y_max(Mt).
        /// </summary>
        public override double tau_z_max(double Mt) {
            double ret = quadariaPINVOKE.Beam3DCroSecYZSymm_tau_z_max__SWIG_2(swigCPtr, Mt);
            return ret;
        }
    }
}
