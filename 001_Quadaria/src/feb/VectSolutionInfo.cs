namespace feb {

using System;
using System.Runtime.InteropServices;

// Proxy of the kernel's vector of load increment records.
public class VectSolutionInfo : VectPtr<SolutionInfo> {
  internal VectSolutionInfo(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  internal override HandleRef ptr(SolutionInfo item) { return SolutionInfo.getCPtr(item); }

  internal override SolutionInfo wrap(IntPtr p) { return new SolutionInfo(p, false); }
}

}
