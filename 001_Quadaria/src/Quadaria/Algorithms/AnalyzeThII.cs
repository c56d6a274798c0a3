/*
 * Runs an iterative analysis through feb.DeformThII on a copy of the input model and returns
 * per-load-case maximum displacement, dead weight and elastic energy, plus a text warning. The
 * load case named lc_nii is turned into an index and passed to DeformThII together with rtol,
 * max_iter (raised to at least 1) and nii_lt0. feb.Response wraps the deformation object, and
 * updateMemberForces is called before rigid-body modes, negative eigenvalues and convergence are
 * queried. Each of these conditions only adds text to the warning; none of them stops the result
 * collection. Finally fe2model_update_NII is called, and the model is marked as holding load-case
 * results.
 */
using System;
using System.Collections.Generic;
using Quadaria.Utilities;
using Quadaria.Geometry;
using Quadaria.Models;
using Quadaria.Loads;
using Quadaria.Supports;
using feb;
using Model = Quadaria.Models.Model;

namespace Quadaria.Algorithms
{
  // ---------------------------------------------------------------------------
  public static class AnalyzeThII
  {
    /// <param name="lc_max_disp">Max displacement for each load case</param>
    /// <param name="lc_gravity_force">Total deadweight for each load case</param>
    /// <param name="lc_elastic_energy">Strain energy for each load case</param>
    /// <param name="model">The model state at the end of the algorithm</param>
    /// <param name="warning">Any algorithmic warnings generated</param>

    public static void solve(
      Model in_model,
      String lc_nii,
      double rtol,
      int max_iter,
      bool nii_lt0,
      out List<double> lc_max_disp,
      out List<double> lc_gravity_force,
      out List<double> lc_elastic_energy,
      out Model model,
      out string warning)
    {
      warning = string.Empty;

      // minimal number of load iterations is 1
      max_iter = max_iter < 1 ? 1 : max_iter;

      // One entry is added to each of these lists per load case, in the order of
      // lc_combinator.load_case_ids.
      lc_max_disp = new List<double>();
      lc_gravity_force = new List<double>();
      lc_elastic_energy = new List<double>();

      // The name is resolved on in_model before cloning, and the resulting index is what
      // DeformThII receives.
      int first_nii_pindex = in_model.lc_combinator.lc_ind(lc_nii);

      // The analysis writes into the copy, and deepCloneFEModel runs before any solver object is
      // built on model.febmodel.
      model = in_model.Clone();
      model.deepCloneFEModel();

      DeformThII deformNII = new DeformThII(model.febmodel, first_nii_pindex, rtol, max_iter, nii_lt0);
      feb.Response responseNII = new feb.Response(deformNII);

      // This is the only solver call here; its error code is passed to Utils.handleError, and all
      // later queries on deformNII come after it.
      Utils.handleError(responseNII.updateMemberForces(), deformNII);

      // The wording depends on the count, e.g. 1 gives "There is 1 rigid body mode" and 3 gives
      // "There are 3 rigid body modes".
      if (deformNII.nKinematicModes() > 0)
      {
        if (deformNII.nKinematicModes() == 1)
          warning += "There is 1 rigid body mode in the system.";
        else
          warning = warning + "There are " + deformNII.nKinematicModes().ToString() + " rigid body modes in the system.";

        string c_expanded = " This means some parts can move freely without causing deformation.\n"
        + " Try to use the 'Eigen Modes'-component and activate the display of local coordinate axes: The first eigen-mode will be the rigid body motion.\n"
        + " If this does not help, check whether you have a pinned support directly attached to a hinge. A hinge introduces an extra node which may cause the problem.\n"
        + " When analyzing a flat shell structure one has to lock the rotation perpendicular to the plate in at least one node.\n";

        warning += c_expanded;
      }

      // A positive count of negative eigenvalues is reported as buckling, with singular or plural
      // wording chosen the same way as above.
      if (deformNII.nNegEigenvalues() > 0)
      {
        int t = deformNII.nNegEigenvalues();
        if (t == 1)
          warning += "The structural system buckles under the given loads in 1 mode. ";
        else
          warning += "The structural system buckles under the given loads in " + t.ToString() + " modes. ";
        warning += "Reduce the compressive normal forces.\n\n";
      }

      // Non-convergence only adds a message: equiError and rtol are both printed with the length
      // unit from UnitsConversionFactory, and the results below are still collected.
      if (!deformNII.converged())
      {
        var conv = UnitsConversionFactory.Conv();
        warning +=
          "Displacement increments did not converge: "
          + "The Euclidean norm of the difference of the nodal displacements for the last two iterations was "
          + deformNII.equiError().ToString() + conv.m().unitB + ". The target tolerance is " + rtol.ToString() + conv.m().unitB + ".\n\n";

      }

      // The model maximum is reset and then raised per load case, e.g. cases with 0.01 and 0.03
      // leave maxDisp = 0.03.
      model.maxDisp = 0.0;

      // walk on load cases
      foreach (String lc_id in model.lc_combinator.load_case_ids)
      {
        var inds = model.lc_combinator.lc_ind(lc_id);

        double disp = responseNII.maxDisplacement(inds);
        model.maxDisp = Math.Max(model.maxDisp, disp);
        lc_max_disp.Add(disp);

        double gravity = deformNII.deadWeight(inds);
        lc_gravity_force.Add(gravity);

        // Half the compliance is stored as the elastic energy, as in the linear analysis.
        double compliance = deformNII.compliance(inds) * 0.5;
        lc_elastic_energy.Add(compliance);
      }

      // necessary for the model to recalculate its internal state when
      // our solver class isn't in scope.
      model.fe2model_update_NII();

      // the model was indeed analyzed
      model.result_type = "LoadCase";

      // GC.KeepAlive keeps the solver wrappers reachable until this point, so they cannot be
      // finalized while the analysis above still uses them.
      GC.KeepAlive(deformNII);
      GC.KeepAlive(responseNII);
    }
  }
}
