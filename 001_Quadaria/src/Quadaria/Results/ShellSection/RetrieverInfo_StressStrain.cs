/*
 * Adds a relative z value, ZRel, to the base retriever info. Unlike the displacement and force
 * infos, it passes a caller-given layer index on to the base.
 */
using System.Collections.Generic;
using Quadaria.Geometry;
using Quadaria.Models;

namespace Quadaria.Results.ShellSection
{
  public class RetrieverInfo_StressStrain : RetrieverInfo
  {
    public double ZRel { get; set; }
    public RetrieverInfo_StressStrain(Model model, PolyLine3 inputPolyline, Vector3 inputVector,double tol,double delta, string lcName, double zrel, int layerIndex, List<string> elemIds, List<System.Guid> elemGuids) : 
      base(model, inputPolyline, inputVector, tol, delta, lcName, elemIds, elemGuids, layerIndex)
    {
      ZRel = zrel;
    }
  }
}
