/*
 * Wraps a native uniformly distributed load defined by a Vec3d q and an orientation, and is the
 * shared base of the translational line and point wrappers. It overrides update(CooSys) and adds
 * q_local, which returns q for a given CooSys as an owning Vec3d. It inherits pos from LoadOnLine.
 * Assignment and cloning wrap native results without ownership. copy takes any Load and is not
 * virtual. Every call goes through swigCPtr, while the LoadOnLine base holds the upcast address.
 */
namespace feb {
    using global::System;
    using global::System.Runtime.InteropServices;

    public class LoadUniformlyDistributed : LoadOnLine {
        /// <summary>
        /// Address for LoadUniformlyDistributed calls; derived wrappers pass their own upcast
        /// addresses into this field through the internal constructor.
        /// </summary>
        private HandleRef swigCPtr;

        internal LoadUniformlyDistributed(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.LoadUniformlyDistributed_SWIGUpcast(cPtr), cMemoryOwn) {
            swigCPtr = new HandleRef(this, cPtr);
        }

        internal static HandleRef getCPtr(LoadUniformlyDistributed obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        protected override void Dispose(bool disposing) {
            // Clears ownership before deleting, so the LoadOnLine Dispose that follows finds
            // swigCMemOwn false and does not call its own delete.
            lock(this) {
                if(swigCPtr.Handle != IntPtr.Zero) {
                    if(swigCMemOwn) {
                        swigCMemOwn = false;
                        quadariaPINVOKE.delete_LoadUniformlyDistributed(swigCPtr);
                    }
                    swigCPtr = new HandleRef(null, IntPtr.Zero);
                }
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// q_orient is passed as an int; a null q reaches native code as a zero pointer.
        /// </summary>
        public LoadUniformlyDistributed(Vec3d q, Load.loadOrientation q_orient) : this(quadariaPINVOKE.new_LoadUniformlyDistributed__SWIG_1(Vec3d.getCPtr(q), (int)q_orient), true) {
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
        }

        public LoadUniformlyDistributed(LoadUniformlyDistributed arg) : this(quadariaPINVOKE.new_LoadUniformlyDistributed__SWIG_2(LoadUniformlyDistributed.getCPtr(arg)), true) {
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
        }

        public LoadUniformlyDistributed assign(LoadUniformlyDistributed arg) {
            // Ownership false: this class's Dispose leaves the native result alone.
            LoadUniformlyDistributed ret = new LoadUniformlyDistributed(quadariaPINVOKE.LoadUniformlyDistributed_assign(swigCPtr, LoadUniformlyDistributed.getCPtr(arg)), false);
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        public override DeepCloneable clone(SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
            IntPtr cPtr = quadariaPINVOKE.LoadUniformlyDistributed_clone__SWIG_0(swigCPtr, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
            return (cPtr == IntPtr.Zero) ? null : new LoadUniformlyDistributed(cPtr, false);
        }

        public override DeepCloneable clone() {
            IntPtr cPtr = quadariaPINVOKE.LoadUniformlyDistributed_clone__SWIG_1(swigCPtr);
            return (cPtr == IntPtr.Zero) ? null : new LoadUniformlyDistributed(cPtr, false);
        }

        /// <summary>
        /// Not virtual, and derived wrappers declare their own copy, so a call through a
        /// LoadUniformlyDistributed reference always runs LoadUniformlyDistributed_copy.
        /// </summary>
        public void copy(Load orig) {
            quadariaPINVOKE.LoadUniformlyDistributed_copy(swigCPtr, Load.getCPtr(orig));
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Overrides the Load method, so a call through a Load or LoadOnLine reference reaches
        /// LoadUniformlyDistributed_update.
        /// </summary>
        public override void update(CooSys coosys) {
            quadariaPINVOKE.LoadUniformlyDistributed_update(swigCPtr, CooSys.getCPtr(coosys));
        }

        public Vec3d q_local(CooSys coosys) {
            // The returned Vec3d is owned by its new wrapper; a native error is rethrown before it
            // is returned.
            Vec3d ret = new Vec3d(quadariaPINVOKE.LoadUniformlyDistributed_q_local(swigCPtr, CooSys.getCPtr(coosys)), true);
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }
    }
}
