/*
 * Binds the shared vector wrapper to Surface3DSigEps. Each item read is a new non-owning wrapper,
 * and a zero address reads as null.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's std::vector<Surface3DSigEps>.
public class VectSurface3DSigEps : VectPtr<Surface3DSigEps> {
  internal VectSurface3DSigEps(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  internal override HandleRef ptr(Surface3DSigEps item) { return Surface3DSigEps.getCPtr(item); }

  internal override Surface3DSigEps wrap(IntPtr p) { return new Surface3DSigEps(p, false); }
}

}
