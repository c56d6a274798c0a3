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

  /// <summary>
  /// Wrapper for performing a linear analysis. All results are calculated
  /// separately for each load case
  /// </summary>
  public static class AnalyzeThI
  {
    /// <param name="lc_max_disp">Max displacement for each load case</param>
    /// <param name="lc_gravity_force">Total deadweight for each load case</param>
    /// <param name="lc_elastic_energy">Strain energy for each load case</param>
    /// <param name="warning">Any algorithmic warnings generated</param>
    /// <param name="model">The model state at the end of the algorithm</param>

    // we don't calculate the energy density because it demands to calculate the
    // stress of the cross sections
    // The elastic energy is computed for each load cases
    public static void solve(
      Model in_model,
      out List<double> lc_max_disp,
      out List<double> lc_gravity_force,
      out List<double> lc_elastic_energy,
      out string warning,
      out Model model)
    {
      // Linear analysis of a clone; results are returned for each combinator load case.
      warning = string.Empty;

      lc_max_disp = new List<double>();
      lc_gravity_force = new List<double>();
      lc_elastic_energy = new List<double>();

      model = in_model.Clone();
      model.deepCloneFEModel();

      feb.Deform def = new feb.Deform(model.febmodel);
      feb.Response response = new feb.Response(def);
      // saves the states: records the nodal displacements for each load case

      // update the results of the deformation state using linear analysis
      Utils.handleError(response.updateNodalDisplacements(), def);

      // Rigid body modes only produce a warning here, and member forces are still computed
      // afterwards.
      if (def.nKinematicModes() > 0)
      {
        if (def.nKinematicModes() == 1)
          warning += "There is 1 rigid body mode in the system.";
        else
          warning = warning + "There are " + def.nKinematicModes().ToString() + " rigid body modes in the system.";

        // This text adds modelling hints after the mode count.
        string c_expanded = " This means some parts can move freely without causing deformation.\n"
        + " Try to use the 'Eigen Modes'-component and activate the display of local coordinate axes: The first eigen-mode will be the rigid body motion.\n"
        + " If this does not help, check whether you have a pinned support directly attached to a hinge. A hinge introduces an extra node which may cause the problem.\n"
        + " When analyzing a flat shell structure one has to lock the rotation perpendicular to the plate in at least one node.\n\n";

        warning = warning + c_expanded;
      }

      // Member forces are updated after the displacements, which is the order this response is
      // used in.
      Utils.handleError(response.updateMemberForces(), def);

      model.maxDisp = 0.0;

      // walk on load cases
      foreach (string lc_id in model.lc_combinator.load_case_ids)
      {
        int lc_ind = model.lc_combinator.lc_ind(lc_id);

        double disp = response.maxDisplacement(lc_ind);
        model.maxDisp = Math.Max(model.maxDisp, disp);
        lc_max_disp.Add(disp);

        double gravity = def.deadWeight(lc_ind);
        lc_gravity_force.Add(gravity);

        // Half of the compliance is reported as elastic energy, for example 8 gives 4.
        double compliance = def.compliance(lc_ind) * 0.5;
        lc_elastic_energy.Add(compliance);
      }

      // the model was indeed analyzed
      model.result_type = "LoadCase";

      // Native objects refer to these wrappers; this keeps them alive until the results are read.
      GC.KeepAlive(def);
      GC.KeepAlive(response);
    }
  }
}
