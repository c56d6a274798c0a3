/*
 * Wraps a native translational point load built from a Vec3d q, an orientation and a position. It
 * sits between LoadUniformlyDistributed and LoadRotationalPoint. pos is overridden to read
 * LoadTranslationalPoint_pos, and that override also serves rotational point loads. copy takes any
 * Load and hides the base copy. Assigned and cloned results are wrapped without ownership, and
 * clone yields null when native returns a zero pointer.
 */
namespace feb {
    using global::System;
    using global::System.Runtime.InteropServices;

    public class LoadTranslationalPoint : LoadUniformlyDistributed {
        private HandleRef swigCPtr;

        /// <summary>
        /// Passes the upcast address to LoadUniformlyDistributed and keeps the translational-point
        /// address in swigCPtr.
        /// </summary>
        internal LoadTranslationalPoint(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.LoadTranslationalPoint_SWIGUpcast(cPtr), cMemoryOwn) {
            swigCPtr = new HandleRef(this, cPtr);
        }

        internal static HandleRef getCPtr(LoadTranslationalPoint obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        protected override void Dispose(bool disposing) {
            // Deletes through delete_LoadTranslationalPoint only if ownership is still set; the
            // flag is cleared first, so the chain below does not delete again.
            lock(this) {
                if(swigCPtr.Handle != IntPtr.Zero) {
                    if(swigCMemOwn) {
                        swigCMemOwn = false;
                        quadariaPINVOKE.delete_LoadTranslationalPoint(swigCPtr);
                    }
                    swigCPtr = new HandleRef(null, IntPtr.Zero);
                }
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// The public constructor always owns the new native object; the int cast of q_orient must
        /// match the native enum.
        /// </summary>
        public LoadTranslationalPoint(Vec3d q, Load.loadOrientation q_orient, double pos) : this(quadariaPINVOKE.new_LoadTranslationalPoint__SWIG_1(Vec3d.getCPtr(q), (int)q_orient, pos), true) {
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
        }

        public LoadTranslationalPoint(LoadTranslationalPoint arg) : this(quadariaPINVOKE.new_LoadTranslationalPoint__SWIG_2(LoadTranslationalPoint.getCPtr(arg)), true) {
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
        }

        public LoadTranslationalPoint assign(LoadTranslationalPoint arg) {
            // The native assignment result gets a non-owning wrapper; a pending native error is
            // thrown before it is returned.
            LoadTranslationalPoint ret = new LoadTranslationalPoint(quadariaPINVOKE.LoadTranslationalPoint_assign(swigCPtr, LoadTranslationalPoint.getCPtr(arg)), false);
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        public override DeepCloneable clone(SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
            IntPtr cPtr = quadariaPINVOKE.LoadTranslationalPoint_clone__SWIG_0(swigCPtr, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
            return (cPtr == IntPtr.Zero) ? null : new LoadTranslationalPoint(cPtr, false);
        }

        public override DeepCloneable clone() {
            IntPtr cPtr = quadariaPINVOKE.LoadTranslationalPoint_clone__SWIG_1(swigCPtr);
            return (cPtr == IntPtr.Zero) ? null : new LoadTranslationalPoint(cPtr, false);
        }

        /// <summary>
        /// Hides LoadUniformlyDistributed.copy because neither is virtual; the native copy depends
        /// on the reference's static type.
        /// </summary>
        public void copy(Load orig) {
            quadariaPINVOKE.LoadTranslationalPoint_copy(swigCPtr, Load.getCPtr(orig));
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Overrides LoadOnLine.pos, so a call through a LoadOnLine reference reaches
        /// LoadTranslationalPoint_pos.
        /// </summary>
        public override double pos() {
            return quadariaPINVOKE.LoadTranslationalPoint_pos(swigCPtr);
        }
    }
}
