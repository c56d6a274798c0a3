/*
 * Wraps the base retriever info for force results, passing every argument on unchanged and fixing
 * the layer index to 0.
 */
using System.Collections.Generic;
using Quadaria.Geometry;
using Quadaria.Models;

namespace Quadaria.Results.ShellSection
{
  public class RetrieverInfo_Force : RetrieverInfo
  {
    public RetrieverInfo_Force(Model model, PolyLine3 inputPolyline, Vector3 inputVector, double tol, double delta, string lcName, List<string> elemIds, List<System.Guid> elemGuids) : 
      base(model, inputPolyline, inputVector, tol, delta, lcName, elemIds, elemGuids, 0)
    { }
  }
}
