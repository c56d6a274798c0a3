/*
 * Binds the shared vector wrapper to Surface3DResultants. Addresses go in through getCPtr, and
 * addresses coming out are wrapped without ownership, or read as null when zero.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's std::vector<Surface3DResultants>.
public class VectSurface3DResultants : VectPtr<Surface3DResultants> {
  internal VectSurface3DResultants(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  internal override HandleRef ptr(Surface3DResultants item) { return Surface3DResultants.getCPtr(item); }

  internal override Surface3DResultants wrap(IntPtr p) { return new Surface3DResultants(p, false); }
}

}
