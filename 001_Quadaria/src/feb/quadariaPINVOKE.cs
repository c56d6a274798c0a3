using System;
using System.Runtime.InteropServices;
using feb.kernel;

namespace feb {

/// <summary>
/// The kernel's entry points as the proxies call them. Each one forwards to the managed kernel in
/// feb.kernel; an IntPtr is the GCHandle of a kernel object (kernel/Handles.cs). An error that the
/// kernel raises becomes the pending exception, which the proxy rethrows.
/// </summary>
partial class quadariaPINVOKE {

  public class SWIGPendingException {
    [ThreadStatic]
    private static Exception pendingException;

    public static bool Pending {
      get { return pendingException != null; }
    }

    public static void Set(Exception e) {
      pendingException = e;
    }

    public static Exception Retrieve() {
      Exception e = pendingException;
      pendingException = null;
      return e;
    }
  }

  static T O<T>(HandleRef h) where T : class { return Handles.Get<T>(h.Handle); }

  static T O<T>(IntPtr p) where T : class { return Handles.Get<T>(p); }

  static IntPtr P(object o) { return Handles.Ptr(o); }

  static void Free(HandleRef h) { Handles.Free(h.Handle); }

  static T Call<T>(Func<T> f) {
    try { return f(); }
    catch (Exception e) { SWIGPendingException.Set(e); return default(T); }
  }

  static void Call(Action f) {
    try { f(); }
    catch (Exception e) { SWIGPendingException.Set(e); }
  }
}
}
