/*
 * Wraps a native rotational line load as a subclass of the translational line wrapper. It adds its
 * own constructors, assignment, both clone forms and copy. pos and vals are inherited, so they
 * call the LoadTranslationalLine native entries through the base wrapper's upcast address. Values
 * given at construction reach native code unchanged, except that the orientation enum becomes an
 * int.
 */
namespace feb {
    using global::System;
    using global::System.Runtime.InteropServices;

    public class LoadRotationalLine : LoadTranslationalLine {
        /// <summary>
        /// Address for LoadRotationalLine calls only; the LoadTranslationalLine base holds the
        /// upcast address used by the inherited methods.
        /// </summary>
        private HandleRef swigCPtr;

        internal LoadRotationalLine(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.LoadRotationalLine_SWIGUpcast(cPtr), cMemoryOwn) {
            swigCPtr = new HandleRef(this, cPtr);
        }

        internal static HandleRef getCPtr(LoadRotationalLine obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        /// <summary>
        /// Deletes through delete_LoadRotationalLine only when this wrapper owns the object;
        /// ownership is cleared first, so each shown base Dispose then skips its own delete.
        /// </summary>
        protected override void Dispose(bool disposing) {
            lock(this) {
                if(swigCPtr.Handle != IntPtr.Zero) {
                    if(swigCMemOwn) {
                        swigCMemOwn = false;
                        quadariaPINVOKE.delete_LoadRotationalLine(swigCPtr);
                    }
                    swigCPtr = new HandleRef(null, IntPtr.Zero);
                }
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// q and vals go to native code as raw addresses, q_orient as an int and pos as a double; a
        /// null q or vals arrives as a zero pointer.
        /// </summary>
        public LoadRotationalLine(Vec3d q, VectReal vals, Load.loadOrientation q_orient, double pos) : this(quadariaPINVOKE.new_LoadRotationalLine__SWIG_1(Vec3d.getCPtr(q), VectReal.getCPtr(vals), (int)q_orient, pos), true) {
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
        }

        public LoadRotationalLine(LoadRotationalLine arg) : this(quadariaPINVOKE.new_LoadRotationalLine__SWIG_2(LoadRotationalLine.getCPtr(arg)), true) {
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
        }

        public LoadRotationalLine assign(LoadRotationalLine arg) {
            // The assignment result is wrapped without ownership and is not necessarily the same
            // wrapper instance as this.
            LoadRotationalLine ret = new LoadRotationalLine(quadariaPINVOKE.LoadRotationalLine_assign(swigCPtr, LoadRotationalLine.getCPtr(arg)), false);
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        public override DeepCloneable clone(SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
            // mapDict goes to native code as its raw pointer; a zero result becomes null.
            IntPtr cPtr = quadariaPINVOKE.LoadRotationalLine_clone__SWIG_0(swigCPtr, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
            return (cPtr == IntPtr.Zero) ? null : new LoadRotationalLine(cPtr, false);
        }

        public override DeepCloneable clone() {
            IntPtr cPtr = quadariaPINVOKE.LoadRotationalLine_clone__SWIG_1(swigCPtr);
            return (cPtr == IntPtr.Zero) ? null : new LoadRotationalLine(cPtr, false);
        }

        /// <summary>
        /// Hides LoadTranslationalLine.copy rather than overriding it, because neither is virtual:
        /// through a LoadTranslationalLine reference, the translational native copy runs even for a
        /// rotational load.
        /// </summary>
        public void copy(Load orig) {
            quadariaPINVOKE.LoadRotationalLine_copy(swigCPtr, Load.getCPtr(orig));
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
        }
    }
}
