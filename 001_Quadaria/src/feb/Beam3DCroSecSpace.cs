/*
 * Wraps a native cross-section space, a managed handle to a native object into which
 * Beam3DCroSecYZSymm cross-sections are added under integer UIDs. The list and iterator can be
 * read back, and the search iterator can be switched between linear and bisection variants. Every
 * call forwards this object's handle, plus the handles of its arguments, to quadariaPINVOKE, so no
 * data is kept on the C# side. Objects built with the public constructor own their native
 * counterpart and free it on Dispose or finalization. Wrappers returned by croSecs and croSecIter
 * do not own what they point to.
 */
namespace feb {
    using System;
    using System.Runtime.InteropServices;

    public class Beam3DCroSecSpace : IDisposable {
        /// <summary>
        /// Pairs the native pointer with this wrapper, so the wrapper stays reachable for the whole
        /// of each native call that receives it.
        /// </summary>
        private HandleRef swigCPtr;
        /// <summary>
        /// True when this wrapper must delete the native object. It is public, so a caller can
        /// clear it to stop Dispose from deleting the native object.
        /// </summary>
        public bool swigCMemOwn;

        internal Beam3DCroSecSpace(IntPtr cPtr, bool cMemoryOwn) {
            swigCMemOwn = cMemoryOwn;
            swigCPtr = new HandleRef(this, cPtr);
        }

        internal static HandleRef getCPtr(Beam3DCroSecSpace obj) {
            // A null wrapper becomes a zero handle, so native functions receive a null pointer
            // instead of this call failing in C#.
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        ~Beam3DCroSecSpace() {
            Dispose(false);
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) {
          lock(this) {
            // The handle is zeroed after the first pass, so later Dispose calls and the finalizer
            // do nothing. The lock keeps two concurrent disposals from deleting the same native
            // object twice.
            if(swigCPtr.Handle != IntPtr.Zero) {
              if(swigCMemOwn) {
                swigCMemOwn = false;
                quadariaPINVOKE.delete_Beam3DCroSecSpace(swigCPtr);
              }
              swigCPtr = new HandleRef(null, IntPtr.Zero);
            }
          }
        }

        public Beam3DCroSecSpace() : this(quadariaPINVOKE.new_Beam3DCroSecSpace(), true) {
        }

        public void add(Beam3DCroSecYZSymm crosec, int crosec_uid) {
            // Only crosec's handle is passed, and a null crosec arrives natively as a zero
            // pointer.
            quadariaPINVOKE.Beam3DCroSecSpace_add(swigCPtr, Beam3DCroSecYZSymm.getCPtr(crosec), crosec_uid);
        }

        public SWIGTYPE_p_std__vectorT_Beam3DCroSecYZSymm_p_t croSecs() {
            // The false flag means that disposing the returned vector wrapper never deletes the
            // native vector.
            SWIGTYPE_p_std__vectorT_Beam3DCroSecYZSymm_p_t ret = new SWIGTYPE_p_std__vectorT_Beam3DCroSecYZSymm_p_t(quadariaPINVOKE.Beam3DCroSecSpace_croSecs(swigCPtr), false);
            return ret;
        }

        public SWIGTYPE_p_CroSecDesign__CroSecSpaceIteratorT_Beam3DCroSecYZSymm_p_t croSecIter() {
            IntPtr cPtr = quadariaPINVOKE.Beam3DCroSecSpace_croSecIter__SWIG_0(swigCPtr);
            // A zero native pointer yields null rather than a wrapper around nothing.
            SWIGTYPE_p_CroSecDesign__CroSecSpaceIteratorT_Beam3DCroSecYZSymm_p_t ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_CroSecDesign__CroSecSpaceIteratorT_Beam3DCroSecYZSymm_p_t(cPtr, false);
            return ret;
        }

        public void croSecIter(SWIGTYPE_p_CroSecDesign__CroSecSpaceIteratorT_Beam3DCroSecYZSymm_p_t crosec_iter) {
            quadariaPINVOKE.Beam3DCroSecSpace_croSecIter__SWIG_1(swigCPtr, SWIGTYPE_p_CroSecDesign__CroSecSpaceIteratorT_Beam3DCroSecYZSymm_p_t.getCPtr(crosec_iter));
        }

        public void setLinearSearchIterator() {
            quadariaPINVOKE.Beam3DCroSecSpace_setLinearSearchIterator(swigCPtr);
        }

        public void setBisectionSearchIterator() {
            quadariaPINVOKE.Beam3DCroSecSpace_setBisectionSearchIterator(swigCPtr);
        }

        public void mapCroSecToUID(SWIGTYPE_p_std__mapT_Beam3DCroSecYZSymm_const_p_long_std__lessT_Beam3DCroSecYZSymm_const_p_t_t crosec_to_uid) {
            quadariaPINVOKE.Beam3DCroSecSpace_mapCroSecToUID(swigCPtr, SWIGTYPE_p_std__mapT_Beam3DCroSecYZSymm_const_p_long_std__lessT_Beam3DCroSecYZSymm_const_p_t_t.getCPtr(crosec_to_uid));
            // An error recorded on the native side during the call is rethrown here as a C#
            // exception.
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
        }

    }

}
