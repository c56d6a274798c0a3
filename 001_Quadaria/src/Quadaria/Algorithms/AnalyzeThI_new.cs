using System;
using System.Collections.Generic;
using Quadaria.Utilities;
using Quadaria.Geometry;
using Quadaria.Models;
using Quadaria.Loads;
using Quadaria.Supports;

namespace Quadaria.Algorithms
{
  // ----------------------------------------------------------------------------

  public static class AnalyzeThI_new
  {
    /// <param name="lc_max_disp">Max displacement for each load case</param>
    /// <param name="lc_gravity_force">Total deadweight for each load case</param>
    /// <param name="lc_elastic_energy">Strain energy for each load case</param>
    /// <param name="model">The model state at the end of the algorithm</param>

    // we don't calculate the energy density because it demands to calculate the
    // stress of the cross sections
    // The elastic energy is computed for each load cases
    public static void solve(
      Model in_model,
      bool direct_solver,
      out List<double> lc_max_disp,
      out List<double> lc_gravity_force,
      out List<double> lc_elastic_energy,
      out Model model)
    {
      lc_max_disp = new List<double>();
      lc_gravity_force = new List<double>();
      lc_elastic_energy = new List<double>();

      model = in_model.Clone();
      model.deepCloneFEModel();

      // Linear analysis that takes its strain energy from a visitor instead of from compliance.
      feb.Deform deform = new feb.Deform(model.febmodel);
      feb.Response response = new feb.Response(deform);
      // saves the states: records the nodal displacements for each load case

      // update the results of the deformation state using linear analysis
      Utils.handleError(response.updateMemberForces(), deform);

      // Unlike AnalyzeThI, there is no explicit nodal displacement update and no rigid body mode
      // check before member forces.
      model.maxDisp = 0.0;

      // walk on load cases and visit each element
      // the energy visitor is load case dependent
      foreach (String lc_id in model.lc_combinator.load_case_ids)
      {
        var lc_ind = model.lc_combinator.lc_ind(lc_id);

        double disp = response.maxDisplacement(lc_ind);
        model.maxDisp = Math.Max(model.maxDisp, disp);
        lc_max_disp.Add(disp);

        double gravity = deform.deadWeight(lc_ind);
        lc_gravity_force.Add(gravity);

        // A separate visitor is made for each load case because it reads that case's state.
        var energy_visitor = new feb.EnergyVisitor(model.febmodel, model.febmodel.state(lc_ind), lc_ind);
        energy_visitor.visit(model.febmodel);
        double compliance = energy_visitor.elasticEnergy();
        lc_elastic_energy.Add(compliance);
      }

      // the model was indeed analyzed
      model.result_type = "LoadCase";
      // Native objects refer to these wrappers; this keeps them alive until the end.
      GC.KeepAlive(deform);
      GC.KeepAlive(response);
    }
  }
}
