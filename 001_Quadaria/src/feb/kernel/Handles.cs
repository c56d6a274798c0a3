using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace feb.kernel
{
    /// <summary>
    /// The pointers handed to the proxies: one GCHandle per kernel object, so equal objects give
    /// equal pointers. Freeing a pointer releases the handle; the object lives on while the kernel
    /// still holds it, and gets a new handle when it is handed out again.
    /// </summary>
    public static class Handles
    {
        private sealed class Identity : IEqualityComparer<object>
        {
            public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(object o) { return RuntimeHelpers.GetHashCode(o); }
        }

        private static readonly Dictionary<object, IntPtr> ptrs = new Dictionary<object, IntPtr>(new Identity());

        public static IntPtr Ptr(object o)
        {
            if (o == null) return IntPtr.Zero;
            lock (ptrs)
            {
                if (!ptrs.TryGetValue(o, out IntPtr p))
                {
                    p = GCHandle.ToIntPtr(GCHandle.Alloc(o));
                    ptrs.Add(o, p);
                }
                return p;
            }
        }

        public static T Get<T>(IntPtr p) where T : class
        {
            if (p == IntPtr.Zero) return null;
            return (T)GCHandle.FromIntPtr(p).Target;
        }

        public static void Free(IntPtr p)
        {
            if (p == IntPtr.Zero) return;
            lock (ptrs)
            {
                GCHandle h = GCHandle.FromIntPtr(p);
                ptrs.Remove(h.Target);
                h.Free();
            }
        }
    }
}
