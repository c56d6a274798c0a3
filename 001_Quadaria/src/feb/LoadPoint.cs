/*
 * Wraps a native point load built from a Vec3d f, an optional Vec3d m and an optional
 * Load.loadOrientation. It forwards cloning, copying, coordinate updates and global load queries
 * to native code. Each of the four value constructors picks a native overload by which arguments
 * are given, wraps the result with ownership and then rethrows any pending native error. update
 * accepts either a Mat33 matrix or a CooSys. L_global and globalLoad both return a VecReal: the
 * first is wrapped without ownership, the second with it.
 */
namespace feb {
    using global::System;
    using global::System.Runtime.InteropServices;

    public class LoadPoint : Load {
        private HandleRef swigCPtr;

        /// <summary>
        /// The Load base gets the upcast address and shares the ownership flag, while swigCPtr
        /// keeps the LoadPoint address for the calls below.
        /// </summary>
        internal LoadPoint(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.LoadPoint_SWIGUpcast(cPtr), cMemoryOwn) {
            swigCPtr = new HandleRef(this, cPtr);
        }

        internal static HandleRef getCPtr(LoadPoint obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        protected override void Dispose(bool disposing) {
            // The lock on the wrapper keeps two threads from both seeing ownership and deleting
            // the native point load twice.
            lock(this) {
                if(swigCPtr.Handle != IntPtr.Zero) {
                    if(swigCMemOwn) {
                        swigCMemOwn = false;
                        quadariaPINVOKE.delete_LoadPoint(swigCPtr);
                    }
                    swigCPtr = new HandleRef(null, IntPtr.Zero);
                }
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// The orientation reaches native code as its int value, so the native numbering must match
        /// Load.loadOrientation member for member.
        /// </summary>
        public LoadPoint(Vec3d f, Vec3d m, Load.loadOrientation orient) : this(quadariaPINVOKE.new_LoadPoint__SWIG_1(Vec3d.getCPtr(f), Vec3d.getCPtr(m), (int)orient), true) {
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
        }

        public LoadPoint(Vec3d f, Vec3d m) : this(quadariaPINVOKE.new_LoadPoint__SWIG_2(Vec3d.getCPtr(f), Vec3d.getCPtr(m)), true) {
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Same as the three-argument form without m; the native overload chosen is
        /// new_LoadPoint__SWIG_3.
        /// </summary>
        public LoadPoint(Vec3d f, Load.loadOrientation orient) : this(quadariaPINVOKE.new_LoadPoint__SWIG_3(Vec3d.getCPtr(f), (int)orient), true) {
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
        }

        public LoadPoint(Vec3d f) : this(quadariaPINVOKE.new_LoadPoint__SWIG_4(Vec3d.getCPtr(f)), true) {
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// A null arg reaches native code as a zero pointer through getCPtr, and any native error
        /// is rethrown once the wrapper exists.
        /// </summary>
        public LoadPoint(LoadPoint arg) : this(quadariaPINVOKE.new_LoadPoint__SWIG_5(LoadPoint.getCPtr(arg)), true) {
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
        }

        public LoadPoint assign(LoadPoint arg) {
            LoadPoint ret = new LoadPoint(quadariaPINVOKE.LoadPoint_assign(swigCPtr, LoadPoint.getCPtr(arg)), false);
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        public override DeepCloneable clone(SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
            IntPtr cPtr = quadariaPINVOKE.LoadPoint_clone__SWIG_0(swigCPtr, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
            // Overrides DeepCloneable.clone, so a call through a base reference still yields a
            // LoadPoint wrapper, or null when native returns a zero pointer.
            return (cPtr == IntPtr.Zero) ? null : new LoadPoint(cPtr, false);
        }

        public override DeepCloneable clone() {
            IntPtr cPtr = quadariaPINVOKE.LoadPoint_clone__SWIG_1(swigCPtr);
            return (cPtr == IntPtr.Zero) ? null : new LoadPoint(cPtr, false);
        }

        /// <summary>
        /// Not virtual, so which copy runs depends on the compile-time type of the reference; orig
        /// may be any Load wrapper.
        /// </summary>
        public void copy(Load orig) {
            quadariaPINVOKE.LoadPoint_copy(swigCPtr, Load.getCPtr(orig));
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
        }

        public virtual void update(SWIGTYPE_p_Mat33 tmat_l2g) {
            quadariaPINVOKE.LoadPoint_update__SWIG_0(swigCPtr, SWIGTYPE_p_Mat33.getCPtr(tmat_l2g));
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Overrides the Load method, so a call made through a Load reference reaches
        /// LoadPoint_update__SWIG_1 for point loads.
        /// </summary>
        public override void update(CooSys coosys) {
            quadariaPINVOKE.LoadPoint_update__SWIG_1(swigCPtr, CooSys.getCPtr(coosys));
        }

        public SWIGTYPE_p_VecReal L_global() {
            return new SWIGTYPE_p_VecReal(quadariaPINVOKE.LoadPoint_L_global(swigCPtr), false);
        }

        public SWIGTYPE_p_VecReal globalLoad(CooSys nodal_coosys) {
            // nodal_coosys is passed as its native address, and the resulting vector belongs to
            // the new wrapper because ownership is true.
            SWIGTYPE_p_VecReal ret = new SWIGTYPE_p_VecReal(quadariaPINVOKE.LoadPoint_globalLoad(swigCPtr, CooSys.getCPtr(nodal_coosys)), true);
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }
    }
}
