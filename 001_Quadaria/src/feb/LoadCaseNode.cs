/*
 * Wraps a native node load case so .NET code can create it, copy or clone it, fill it with
 * LoadPoint objects and read them back singly, as a vector or as a global load vector. Each method
 * passes swigCPtr, the native address this wrapper holds, to the matching quadariaPINVOKE entry,
 * and calls that can fail natively are followed by a check that rethrows the pending native error
 * as a .NET exception. Whether Dispose deletes the native object depends on the ownership flag
 * given at construction: the public constructors own it, while results of assign, clone and load
 * are wrapped without ownership.
 */
namespace feb {
    using global::System;
    using global::System.Runtime.InteropServices;

    public class LoadCaseNode : DeepCloneable {
        /// <summary>
        /// Address used for LoadCaseNode calls; the DeepCloneable base keeps its own upcast copy of
        /// the same object's address.
        /// </summary>
        private HandleRef swigCPtr;

        /// <summary>
        /// The base receives the pointer converted by the native upcast function, so base-class
        /// calls get the address the native base type expects; cMemoryOwn decides whether Dispose
        /// deletes the native object.
        /// </summary>
        internal LoadCaseNode(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.LoadCaseNode_SWIGUpcast(cPtr), cMemoryOwn) {
            swigCPtr = new HandleRef(this, cPtr);
        }

        internal static HandleRef getCPtr(LoadCaseNode obj) {
            // A null wrapper becomes a zero handle, so native code receives a null pointer rather
            // than a .NET exception being raised here.
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        protected override void Dispose(bool disposing) {
            // swigCMemOwn is inherited and is cleared before the delete, so base.Dispose and any
            // later Dispose see no ownership; zeroing the handle makes repeat calls skip this
            // block.
            lock(this) {
                if(swigCPtr.Handle != IntPtr.Zero) {
                    if (swigCMemOwn) {
                        swigCMemOwn = false;
                        quadariaPINVOKE.delete_LoadCaseNode(swigCPtr);
                    }
                    swigCPtr = new HandleRef(null, IntPtr.Zero);
                }
                base.Dispose(disposing);
            }
        }

        public LoadCaseNode() : this(quadariaPINVOKE.new_LoadCaseNode__SWIG_0(), true) {
        }

        public LoadCaseNode(LoadCaseNode arg) : this(quadariaPINVOKE.new_LoadCaseNode__SWIG_1(LoadCaseNode.getCPtr(arg)), true) {
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
        }

        public LoadCaseNode assign(LoadCaseNode arg) {
            // Wraps the address the native assignment returns with ownership false, so this
            // class's Dispose never deletes it through the returned object.
            LoadCaseNode ret = new LoadCaseNode(quadariaPINVOKE.LoadCaseNode_assign(swigCPtr, LoadCaseNode.getCPtr(arg)), false);
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        public override DeepCloneable clone(SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
            IntPtr cPtr = quadariaPINVOKE.LoadCaseNode_clone__SWIG_0(swigCPtr, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
            // A zero native result becomes null; any other result gets a non-owning LoadCaseNode
            // wrapper.
            return (cPtr == IntPtr.Zero) ? null : new LoadCaseNode(cPtr, false);
        }

        public override DeepCloneable clone() {
            IntPtr cPtr = quadariaPINVOKE.LoadCaseNode_clone__SWIG_1(swigCPtr);
            return (cPtr == IntPtr.Zero) ? null : new LoadCaseNode(cPtr, false);
        }

        /// <summary>
        /// Virtual, unlike the copy methods of the load wrappers; orig is passed as a zero handle
        /// when null, and a native failure is rethrown after the call.
        /// </summary>
        public virtual void copy(LoadCaseNode orig) {
            quadariaPINVOKE.LoadCaseNode_copy(swigCPtr, LoadCaseNode.getCPtr(orig));
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
        }

        public void update(SWIGTYPE_p_Mat33 tmat_l2g) {
            quadariaPINVOKE.LoadCaseNode_update(swigCPtr, SWIGTYPE_p_Mat33.getCPtr(tmat_l2g));
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
        }

        public void add(LoadPoint load) {
            quadariaPINVOKE.LoadCaseNode_add(swigCPtr, LoadPoint.getCPtr(load));
        }

        public SWIGTYPE_p_std__vectorT_LoadPoint_p_t loads() {
            // Wrapped with ownership false, whereas both load_global overloads hand the caller an
            // owning VecReal wrapper.
            return new SWIGTYPE_p_std__vectorT_LoadPoint_p_t(quadariaPINVOKE.LoadCaseNode_loads(swigCPtr), false);
        }

        public LoadPoint load(int ind) {
            IntPtr cPtr = quadariaPINVOKE.LoadCaseNode_load(swigCPtr, ind);
            // ind goes to native code unchanged; a zero pointer coming back becomes null instead
            // of an empty wrapper.
            return (cPtr == IntPtr.Zero) ? null : new LoadPoint(cPtr, false);
        }

        public SWIGTYPE_p_VecReal load_global() {
            return new SWIGTYPE_p_VecReal(quadariaPINVOKE.LoadCaseNode_load_global__SWIG_0(swigCPtr), true);
        }

        public SWIGTYPE_p_VecReal load_global(CooSys nodal_coosys) {
            SWIGTYPE_p_VecReal ret = new SWIGTYPE_p_VecReal(quadariaPINVOKE.LoadCaseNode_load_global__SWIG_1(swigCPtr, CooSys.getCPtr(nodal_coosys)), true);
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        public int size() {
            return quadariaPINVOKE.LoadCaseNode_size(swigCPtr);
        }

        public virtual void init() {
            quadariaPINVOKE.LoadCaseNode_init(swigCPtr);
        }
    }
}
