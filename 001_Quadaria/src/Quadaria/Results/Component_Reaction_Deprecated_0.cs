/*
 * Gathers support reactions for every load case of a computed model: for each support, the
 * translational and rotational reaction in the support's local frame; for each load case, their
 * sums in global coordinates; and each support's node position. forces[lc][k], moments[lc][k] and
 * pos[k] all refer to the k-th entry of model.supports.
 */
using System.Collections.Generic;
using Quadaria.Geometry;
using Quadaria.Loads.Combinations;
using Quadaria.Models;

namespace Quadaria.Results
{
  public class Component_Reaction_Deprecated_0
  {
    public static void solve(
      Model model,
      out List<Point3> pos,
      out List<List<Vector3>> forces,
      out List<List<Vector3>> moments,
      out List<Vector3> sum_forces,
      out List<Vector3> sum_moments)
    {
      model.check_results_availability();
      sum_forces = new List<Vector3>(model.numLC);
      sum_moments = new List<Vector3>(model.numLC);
      forces = new List<List<Vector3>>(model.numLC);
      moments = new List<List<Vector3>>(model.numLC);
      for (int index1 = 0; index1 < model.numLC; ++index1)
      {
        List<Vector3> vector3List1 = new List<Vector3>(model.supports.Count);
        List<Vector3> vector3List2 = new List<Vector3>(model.supports.Count);
        sum_forces.Add(new Vector3());
        sum_moments.Add(new Vector3());
        foreach (Supports.Support support in model.supports)
        {
          Vector3 v1 = support.transReactForceLocal(model, new LCSuperPosition(index1, model));
          Vector3 v2 = support.rotReactForceLocal(model, new LCSuperPosition(index1, model));
          vector3List1.Add(v1);
          vector3List2.Add(v2);
          // Reactions of supports with their own frame are turned into global axes before they are
          // summed, so that all terms share the same directions. Supports without a frame are
          // added as given.
          if (support.hasLocalCoosys)
          {
            sum_forces[index1] += support.local_coosys.transformToGlobal(v1);
            sum_moments[index1] += support.local_coosys.transformToGlobal(v2);
          }
          else
          {
            sum_forces[index1] += v1;
            sum_moments[index1] += v2;
          }
        }
        forces.Add(vector3List1);
        moments.Add(vector3List2);
      }
      pos = new List<Point3>(model.supports.Count);
      foreach (Supports.Support support in model.supports)
        pos.Add(model.nodes[support.node_ind].pos);
    }
  }
}
