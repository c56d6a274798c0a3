/*
 * Gives .NET code static access to a native logger: messages of several types, switching logging
 * on and off, and named counters that can be incremented, listed and reset. Logger instances only
 * wrap a native pointer. Disposing one that owns its native object throws MethodAccessException
 * instead of deleting it.
 */
namespace feb {
    using global::System;
    using global::System.Runtime.InteropServices;

    public class Logger : IDisposable {
        private HandleRef swigCPtr;
        /// <summary>
        /// Public here and set by the internal constructor; Dispose reads and clears it.
        /// </summary>
        public bool swigCMemOwn;

        internal Logger(IntPtr cPtr, bool cMemoryOwn) {
            swigCMemOwn = cMemoryOwn;
            swigCPtr = new HandleRef(this, cPtr);
        }

        internal static HandleRef getCPtr(Logger obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        /// <summary>
        /// The finalizer calls Dispose(false), which follows the same ownership check.
        /// </summary>
        ~Logger() {
            Dispose(false);
        }

        public void Dispose() {
            Dispose(true);
            // SuppressFinalize keeps the finalizer from running Dispose(false) again on a released
            // wrapper. If Dispose(true) throws, this line is skipped and the finalizer still runs.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) {
            lock(this) {
                if(swigCPtr.Handle != IntPtr.Zero) {
                    if(swigCMemOwn) {
                        swigCMemOwn = false;
                        // The flag is cleared before the throw, so a later Dispose or the
                        // finalizer finds no ownership and only zeroes the handle.
                        throw new MethodAccessException("C++ destructor does not have public access");
                    }
                    swigCPtr = new HandleRef(null, IntPtr.Zero);
                }
            }
        }

        public static void log(string msg) {
            // Only the string and Vec3d overloads check for a pending native error after the call.
            quadariaPINVOKE.Logger_log__SWIG_0(msg);
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
        }

        public static void log(double num) {
            quadariaPINVOKE.Logger_log__SWIG_1(num);
        }

        public static void log(int num) {
            quadariaPINVOKE.Logger_log__SWIG_2(num);
        }

        public static void log(Vec3d vec) {
            quadariaPINVOKE.Logger_log__SWIG_4(Vec3d.getCPtr(vec));
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
        }

        public static void activate() {
            quadariaPINVOKE.Logger_activate();
        }

        public static void deactivate() {
            quadariaPINVOKE.Logger_deactivate();
        }

        public static void incCounter(string arg0) {
            // arg0 is passed to native code as is; listCounters and resetCounters then act on the
            // counters kept there.
            quadariaPINVOKE.Logger_incCounter(arg0);
            if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
        }

        public static void listCounters() {
            quadariaPINVOKE.Logger_listCounters();
        }

        public static void resetCounters() {
            quadariaPINVOKE.Logger_resetCounters();
        }
    }
}
