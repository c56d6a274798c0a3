/*
 * Wraps a native rotational point load as a subclass of the translational point wrapper. It adds a
 * constructor taking a Vec3d q, an orientation and a position, plus a copy constructor, assignment
 * and both clone forms. pos and copy are inherited from LoadTranslationalPoint, so they run the
 * translational native entries with the base wrapper's upcast address.
 */
namespace feb {
    using global::System;
    using global::System.Runtime.InteropServices;

    public class LoadRotationalPoint : LoadTranslationalPoint {
        private HandleRef swigCPtr;

        /// <summary>
        /// The base receives the upcast address while swigCPtr keeps the rotational one, so the
        /// same native object is reached by two handles.
        /// </summary>
        internal LoadRotationalPoint(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.LoadRotationalPoint_SWIGUpcast(cPtr), cMemoryOwn) {
            swigCPtr = new HandleRef(this, cPtr);
        }

        internal static HandleRef getCPtr(LoadRotationalPoint obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        protected override void Dispose(bool disposing) {
            // Clears the shared ownership flag before calling delete_LoadRotationalPoint, so the
            // base Dispose methods that follow only reset their handles.
            lock(this) {
                if(swigCPtr.Handle != IntPtr.Zero) {
                    if(swigCMemOwn) {
                        swigCMemOwn = false;
                        quadariaPINVOKE.delete_LoadRotationalPoint(swigCPtr);
                    }
                    swigCPtr = new HandleRef(null, IntPtr.Zero);
                }
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// q_orient is cast to int for native code; a pending native error is thrown after the
        /// owning wrapper has already been built.
        /// </summary>
        public LoadRotationalPoint(Vec3d q, Load.loadOrientation q_orient, double pos) : this(quadariaPINVOKE.new_LoadRotationalPoint__SWIG_1(Vec3d.getCPtr(q), (int)q_orient, pos), true) {
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
        }

        public LoadRotationalPoint(LoadRotationalPoint arg) : this(quadariaPINVOKE.new_LoadRotationalPoint__SWIG_2(LoadRotationalPoint.getCPtr(arg)), true) {
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
        }

        public LoadRotationalPoint assign(LoadRotationalPoint arg) {
            // The returned wrapper does not own the native result, so disposing it leaves the
            // object in place.
            LoadRotationalPoint ret = new LoadRotationalPoint(quadariaPINVOKE.LoadRotationalPoint_assign(swigCPtr, LoadRotationalPoint.getCPtr(arg)), false);
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        public override DeepCloneable clone(SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
            // Overrides DeepCloneable.clone, so a call through a base reference still creates a
            // LoadRotationalPoint wrapper, or returns null for a zero pointer.
            IntPtr cPtr = quadariaPINVOKE.LoadRotationalPoint_clone__SWIG_0(swigCPtr, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
            return (cPtr == IntPtr.Zero) ? null : new LoadRotationalPoint(cPtr, false);
        }

        public override DeepCloneable clone() {
            IntPtr cPtr = quadariaPINVOKE.LoadRotationalPoint_clone__SWIG_1(swigCPtr);
            return (cPtr == IntPtr.Zero) ? null : new LoadRotationalPoint(cPtr, false);
        }
    }
}
