/*
 * Binds the shared vector wrapper to FlowPathPos: items cross as raw pointers and come back as
 * wrappers that never free them.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's std::vector<FlowPathPos>.
public class VectFlowPathPos : VectPtr<FlowPathPos> {
  internal VectFlowPathPos(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  internal override HandleRef ptr(FlowPathPos item) { return FlowPathPos.getCPtr(item); }

  internal override FlowPathPos wrap(IntPtr p) { return new FlowPathPos(p, false); }
}

}
