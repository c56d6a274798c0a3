/*
 * Wraps a native load-on-line object and exposes only its position through pos. With no public
 * constructor, instances come from native pointers or from derived wrappers such as
 * LoadUniformlyDistributed.
 */
namespace feb {
    using global::System;
    using global::System.Runtime.InteropServices;

    public class LoadOnLine : Load {
        private HandleRef swigCPtr;

        internal LoadOnLine(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.LoadOnLine_SWIGUpcast(cPtr), cMemoryOwn) {
            swigCPtr = new HandleRef(this, cPtr);
        }

        internal static HandleRef getCPtr(LoadOnLine obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        protected override void Dispose(bool disposing) {
            lock(this) {
                if(swigCPtr.Handle != IntPtr.Zero) {
                    if(swigCMemOwn) {
                        swigCMemOwn = false;
                        quadariaPINVOKE.delete_LoadOnLine(swigCPtr);
                    }
                    swigCPtr = new HandleRef(null, IntPtr.Zero);
                }
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Virtual so derived wrappers can route pos to their own native entry points; this version
        /// calls LoadOnLine_pos.
        /// </summary>
        public virtual double pos() {
            return quadariaPINVOKE.LoadOnLine_pos(swigCPtr);
        }
    }
}
