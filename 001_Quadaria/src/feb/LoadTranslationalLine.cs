/*
 * Wraps a native translational line load made from a Vec3d q, a VectReal vals, an orientation and
 * a position. It overrides pos to read from its own native entry and returns vals as a new owning
 * VectReal wrapper. copy takes any Load and hides the base copy, so the native copy chosen depends
 * on the static type used at the call. Results of assign and clone are wrapped without ownership,
 * and clone returns null for a zero pointer.
 */
namespace feb {
    using global::System;
    using global::System.Runtime.InteropServices;

    public class LoadTranslationalLine : LoadUniformlyDistributed {
        /// <summary>
        /// Translational-line address; the LoadUniformlyDistributed base keeps the upcast one.
        /// </summary>
        private HandleRef swigCPtr;

        internal LoadTranslationalLine(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.LoadTranslationalLine_SWIGUpcast(cPtr), cMemoryOwn) {
            swigCPtr = new HandleRef(this, cPtr);
        }

        internal static HandleRef getCPtr(LoadTranslationalLine obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        protected override void Dispose(bool disposing) {
            // Runs under a lock. A second call finds the handle already zero and goes straight to
            // base.Dispose.
            lock(this) {
                if(swigCPtr.Handle != IntPtr.Zero) {
                    if(swigCMemOwn) {
                        swigCMemOwn = false;
                        quadariaPINVOKE.delete_LoadTranslationalLine(swigCPtr);
                    }
                    swigCPtr = new HandleRef(null, IntPtr.Zero);
                }
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// The enum becomes its int value and pos passes as a double; native errors surface as
        /// exceptions after construction.
        /// </summary>
        public LoadTranslationalLine(Vec3d q, VectReal vals, Load.loadOrientation q_orient, double pos) : this(quadariaPINVOKE.new_LoadTranslationalLine__SWIG_1(Vec3d.getCPtr(q), VectReal.getCPtr(vals), (int)q_orient, pos), true) {
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Copies through the native copy constructor; the new wrapper owns the copy.
        /// </summary>
        public LoadTranslationalLine(LoadTranslationalLine arg) : this(quadariaPINVOKE.new_LoadTranslationalLine__SWIG_2(LoadTranslationalLine.getCPtr(arg)), true) {
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
        }

        public LoadTranslationalLine assign(LoadTranslationalLine arg) {
            LoadTranslationalLine ret = new LoadTranslationalLine(quadariaPINVOKE.LoadTranslationalLine_assign(swigCPtr, LoadTranslationalLine.getCPtr(arg)), false);
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        public override DeepCloneable clone(SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
            IntPtr cPtr = quadariaPINVOKE.LoadTranslationalLine_clone__SWIG_0(swigCPtr, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
            // A zero pointer yields null; otherwise a non-owning LoadTranslationalLine wrapper is
            // built.
            return (cPtr == IntPtr.Zero) ? null : new LoadTranslationalLine(cPtr, false);
        }

        public override DeepCloneable clone() {
            IntPtr cPtr = quadariaPINVOKE.LoadTranslationalLine_clone__SWIG_1(swigCPtr);
            return (cPtr == IntPtr.Zero) ? null : new LoadTranslationalLine(cPtr, false);
        }

        /// <summary>
        /// Not virtual and not marked new, so it hides LoadUniformlyDistributed.copy; a call
        /// through that base type reaches LoadUniformlyDistributed_copy instead.
        /// </summary>
        public void copy(Load orig) {
            quadariaPINVOKE.LoadTranslationalLine_copy(swigCPtr, Load.getCPtr(orig));
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Overrides LoadOnLine.pos, so a call through a LoadOnLine reference reads
        /// LoadTranslationalLine_pos, including for LoadRotationalLine objects.
        /// </summary>
        public override double pos() {
            return quadariaPINVOKE.LoadTranslationalLine_pos(swigCPtr);
        }

        public VectReal vals() {
            // Wrapped with ownership true, so each call yields a separate VectReal wrapper that
            // deletes its native vector on Dispose.
            return new VectReal(quadariaPINVOKE.LoadTranslationalLine_vals(swigCPtr), true);
        }
    }
}
