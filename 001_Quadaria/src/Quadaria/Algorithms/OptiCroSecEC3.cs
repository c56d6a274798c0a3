using System;
using System.Collections.Generic;
using Quadaria.Utilities;
using Quadaria.CrossSections;
using Quadaria.Geometry;
using Quadaria.Models;
using Quadaria.Elements;

namespace Quadaria.Algorithms
{
  /// <summary>
  /// Selects, per element, the cross section from its family in the supplied list that meets the
  /// EC3 checks, then reanalyses the clone; the input model itself is never modified.
  /// </summary>
  public static class OptiCroSecEC3
  {
    /// <param name="max_displacements">The maximum nodal displacements</param>
    /// <param name="uls_iter">max number of ultimate limit state iterations</param>
    /// <param name="sls_iter">max number of serviceability limit state iterations</param>
    /// <param name="bisection_search"> true if all elements should be optimized for zero utilization. false if all elements should be optimized for target utilization</param>
    /// <param name="swayFrame"> true if frame is assumed to be sway (influences buckling length) </param>
    public static void solve
    (
      Model in_model,
      int n_samples,
      Boolean elast_design,
      int uls_iter,
      int sls_iter,
      double max_deform,
      Vector3? max_deform_dir,
      double target_util,
      List<string> elem_ids,
      List<string> elem_grp_ids,
      IReadOnlyList<CroSec> in_crosec,
      Boolean bisection_search,
      double gamma_m0,
      double gamma_m1,
      Boolean swayFrame,
      out List<double> max_displacements,
      out List<double> compliances,
      out String message,
      out Model model)
    {
      // check if only 1 crosec has been given and display error if so (optimization is only possible if we have a list of cross sections to chose from)
      if (in_crosec.Count == 1) throw new Exception("There is only one cross section in input-plug 'CroSecs' to select from. Define a list of cross sections for the optimizer to select from.");

      // make entry empty list to catch all in case there are no elements under element group / element selection
      if (elem_ids.Count == 0) elem_ids.Add(string.Empty);

      // Cleared before the optimizer runs so that non-fatal notes can be appended to it later.
      message = string.Empty;
      // The clone and its cloned material list are what cross sections get re-pointed to, so the
      // caller's model and materials stay unchanged.
      model = in_model.Clone();
      model.cloneMaterialList();

      // make sure that cross sections in input-plug 'CroSecs' have same material as as the elements they will be assigned to (otherwise optimization will not work)
      foreach (var crosec in in_crosec) model.setCroSecMaterial(crosec);

      //create FE model
      model.buildFEModel(true);

      // create deform and response
      int deform_type = 0;
      // Tolerance and iteration count are fixed here: one second-order iteration with type 0 and a
      // 1 mm absolute tolerance, whatever the analysis settings of the input model.
      double deform_atol_m = 0.001;
      int deform_max_iter = 1;
      bool deform_neglect_nki = false;
      feb.DeformThII deform = new feb.DeformThII(model.febmodel, deform_type, deform_atol_m, deform_max_iter, deform_neglect_nki);
      feb.Response response = new feb.Response(deform);

      if (max_deform_dir != null)
      {
        // swigCMemOwn is false because the response takes over the projector; without this the
        // managed wrapper would also free it.
        feb.Vec3DProjectorOnVec3d projector = new feb.Vec3DProjectorOnVec3d(ToFeb.ConvertToFebVec3d(max_deform_dir.Value)) { swigCMemOwn = false };
        response.setDisplacementProjector(projector);
      }

      // identify unique cross sections by family names
      CroSecFamilies cro_sec_fams = new CroSecFamilies(model);
      // Must run before the elements are built, because the optimizer picks sizes from these
      // families; bisection_search also controls how they are ordered.
      cro_sec_fams.build(in_crosec, bisection_search);

      // create parameter for response at load case groups control
      feb.VectIndexes load_case_ids = new feb.VectIndexes();
      // Every load case of the model is checked, not only those of a combinator; an invalid index
      // throws here before any native objects depend on it.
      for (int i = 0; i < model.numLC; i++)
      {
        model.check_loadcase_index(i);
        load_case_ids.Add(i);
      }

      // At least two sample points per element are needed so both member ends are checked; a
      // negative count is taken by magnitude, so -5 gives 5 and 0 gives 2.
      int n_samples_1 = Math.Max(2, Math.Abs(n_samples));
      feb.CSForceCollection respForceManager = new feb.CSForceCollection(model.febmodel, load_case_ids, n_samples_1);
      // Forces must be up to date before the checkers read them in the first optimization pass.
      respForceManager.update();

      // group elements by class
      ElementsGroupedByClass elem_grps = new ElementsGroupedByClass(model);
      elem_grps.build(elem_grp_ids, elem_ids);

      // create bucling-length
      feb.BucklingLength bukling_ly = new feb.BucklingLength(model.febmodel);
      foreach (var opti_elem in elem_grps.all_opti_elems)
      {
        // Elements marked as unable to buckle get a zero buckling length, so the EC3 checks apply
        // no stability reduction to them.
        if (!opti_elem.canBuckle) bukling_ly.zeroElementBucklingLength(opti_elem.fe_ind_begin);
      }

      // setup the checkers
      var checkers = new Dictionary<String, feb.UtilChecker>();
      // The only difference between the two branches is the checker class; both receive the same
      // forces, buckling lengths, partial factors and sway flag.
      if (elast_design)
        checkers["EC3"] = new feb.UtilChecker_EC3_Elastic(respForceManager, bukling_ly, gamma_m0, gamma_m1, swayFrame);
      else
        checkers["EC3"] = new feb.UtilChecker_EC3_Plastic(respForceManager, bukling_ly, gamma_m0, gamma_m1, swayFrame);

      // setup the optimization model
      CSOptiElements beams = new CSOptiElements();
      beams.build(model.febmodel, elem_grps, checkers, cro_sec_fams, target_util);

      // Element group names that match no family leave this list empty, and an empty optimization
      // would otherwise pass without any notice.
      if (beams.elems.Count == 0) throw new Exception("No elements have been selected for optimization. Do the cross section family names of the elements match those given in the cross section list?");

      // Negative iteration counts are clamped to zero so the native model never gets a negative
      // loop bound.
      uls_iter = (uls_iter > 0) ? uls_iter : 0;
      sls_iter = (sls_iter > 0) ? sls_iter : 0;

      feb.CSOptiModel csoptModel = new feb.CSOptiModel(response, respForceManager, uls_iter, sls_iter, max_deform);

      foreach (CSOptiElement ce in beams.elems)
      {
        foreach (feb.CSOptiElement cse in ce.feb_cs_opti_elems)
        {
          csoptModel.add(cse);
        }
      }

      try
      {
        // solve and update model if number of variables is nonzero
        int err_code = csoptModel.optimize();

        // non-lethal error
        if (err_code > 0)
          message = message + string.Empty + err_code + " cross sections need to be bigger than their biggest family member.";

        // lethal error
        if (err_code < 0)
          Utils.handleError(-err_code, deform);
      }
      catch
      {
        throw new Exception("Could not optimize cross sections.");
      }

      // Runs before beams.update, so displacements and compliances come from the optimizer's final
      // state, not from a new analysis.
      updateFEModelState(model, response, out max_displacements, out compliances);

      // Writes the chosen sections back onto the model elements using the caller's cross section
      // list.
      beams.update(model, in_crosec);

      // update the fe model (global node displacements etc)
      feb.DeformThII deform_no_strain_error = new feb.DeformThII(model.febmodel);
      // A new default second-order deform stores nodal displacements against the updated sections
      // for the displayed results.
      feb.Response response_no_strain_error = new feb.Response(deform_no_strain_error);
      Utils.handleError(response_no_strain_error.updateNodalDisplacements(), deform_no_strain_error);
      model.result_type = "LoadCase";

      // all done
      GC.KeepAlive(load_case_ids);
      // The native optimizer holds raw references to these wrappers; keeping them alive until this
      // point stops the finalizer from freeing native memory while it is still used.
      GC.KeepAlive(respForceManager);
      GC.KeepAlive(csoptModel);
      GC.KeepAlive(bukling_ly);
      GC.KeepAlive(deform);
      GC.KeepAlive(response);
      GC.KeepAlive(deform_no_strain_error);
      GC.KeepAlive(response_no_strain_error);
      GC.KeepAlive(cro_sec_fams);
    } //end solve

    //  assumes that cross sections in model have already been updated
    public static void updateFEModelState
    (
      Model model,
      feb.Response response,
      out List<double> max_displacements,
      out List<double> compliances
    )
    {
      // Any native failure is rethrown as one message, so the original exception detail is
      // discarded.
      try
      {
        // update
        response.updateNodalDisplacements();
        response.updateMemberForces();
      }
      catch
      {
        throw new Exception("Could not calculate deformed model after optimization of cross sections.");
      }
      // Reset so the maximum covers this state only, not values from an earlier analysis of the
      // clone.
      model.maxDisp = 0.0;
      max_displacements = new List<double>();
      compliances = new List<double>();

      // walk on load cases
      for (int lc = 0; lc < model.numLC; lc++)
      {
        double disp = response.maxDisplacement(lc);
        model.maxDisp = Math.Max(model.maxDisp, disp);
        max_displacements.Add(disp);

        // Half of the native compliance value is returned; for example a compliance of 10 kNm
        // gives 5 kNm.
        double compliance = response.analysis().compliance(lc) * 0.5;
        compliances.Add(compliance);
      }
    }
  } // class
} //namespace
