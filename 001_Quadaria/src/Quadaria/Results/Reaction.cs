/*
 * Computes support reactions for every superposition behind a load-case or combination id. Each
 * support gives a force and a moment in its own frame, kept per superposition in forces_all[i][k]
 * and moments_all[i][k], while the sums add them in the global frame. orientations gives one plane
 * per support at its node, in the same support order as the inner lists.
 */
namespace Quadaria.Results{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Quadaria.Utilities;
  using Quadaria.Geometry;
  using Quadaria.Models;
  using Quadaria.Elements;
  using Quadaria.Supports;
  using Quadaria.Loads;
  using Quadaria.Loads.Combinations;
  using feb;
  using Model = Quadaria.Models.Model;


  public static class Reaction{

    public static void solve(
        Model model,
        string lc_id,
        List<int> nodeIndexes,
        out List<Plane3> orientations,
        out List<List<Vector3>> forces_all,
        out List<List<Vector3>> moments_all,
        out List<Vector3> sum_forces_all,
        out List<Vector3> sum_moments_all){
      // Checked before the id is resolved or any reaction is read.
      model.check_results_availability();

      // A combination name gives its superpositions, a load-case name its single case.
      IEnumerable<LCSuperPosition> lcSups = model.lc_combinator.load_combi_ids.Contains(lc_id)
        ? model.lc_combinator.superPositions(lc_id) : model.lc_combinator.lc_inds(lc_id).Select(i => new LCSuperPosition(i, model));
      forces_all = new List<List<Vector3>>();
      moments_all = new List<List<Vector3>>();
      // lc_num only sets capacity; the list gets one entry per superposition.
      sum_forces_all = new List<Vector3>(model.lc_combinator.lc_num);
      sum_moments_all = new List<Vector3>(model.lc_combinator.lc_num);

      // Empty selection takes all supports; otherwise nodes without a support are dropped, so
      // output positions need not match positions in nodeIndexes.
      List<Support> supports = nodeIndexes.Count == 0 ? model.supports : nodeIndexes.Select(model.Support).Where(support => support != null).ToList();
      foreach(var lcSup in lcSups)
      {
        List<Vector3> forces = new List<Vector3>(supports.Count);
        List<Vector3> moments = new List<Vector3>(supports.Count);
        // Both sums restart at zero for each superposition.
        Vector3 sumForces = new Vector3(0, 0, 0);
        Vector3 sumMoments = new Vector3(0, 0, 0);

        foreach (Support support in supports)
        {
          Vector3 force = support.transReactForceLocal(model, lcSup);
          Vector3 moment = support.rotReactForceLocal(model, lcSup);

          forces.Add(force);
          moments.Add(moment);

          // Local reactions are turned to global before summing so the sum adds vectors in one
          // frame, while the per-support lists keep local values.
          if (support.hasLocalCoosys)
          {
            sumForces.Add(support.local_coosys.transformToGlobal(force));
            sumMoments.Add(support.local_coosys.transformToGlobal(moment));
          }
          else
          {
            sumForces.Add(force);
            sumMoments.Add(moment);
          }
        }
        forces_all.Add(forces);
        moments_all.Add(moments);
        sum_forces_all.Add(sumForces);
        sum_moments_all.Add(sumMoments);

      }

      // Built once after the loop, since support planes do not depend on the load case.
      orientations = new List<Plane3>(supports.Count);
      orientations.AddRange(supports.Select(supp => new Plane3(model.nodes[supp.node_ind].pos, supp.plane().XAxis, supp.plane().YAxis)));
    }
  }
}
