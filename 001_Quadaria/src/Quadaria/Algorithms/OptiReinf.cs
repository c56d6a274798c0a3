/*
 * Designs reinforcement for shell elements on a copy of the model and reports the reinforcement
 * mass, per-load-case displacements and compliances, and a message. A DeformThII/Response pair and
 * a CSForceCollection over all combinator load cases are set up first. RCOptiElements then builds
 * the design elements from the grouped selection, and these are added to a CSOptiModel with one
 * ULS and zero SLS iterations. After optimize, the elements are written back to the model, which
 * must happen before the mass and crushed-concrete queries. Finally the global state is refreshed
 * through OptiCroSecEC3.updateFEModelState.
 */
using System;
using System.Collections.Generic;
using Quadaria.Utilities;
using Quadaria.Geometry;
using Quadaria.Models;
using Quadaria.Elements;
using Quadaria.CrossSections;
using feb;
using Model = Quadaria.Models.Model;

namespace Quadaria.Algorithms
{
  public static class OptiReinf
  {
    /// <param name="gamma_mc">material parameter?</param>
    /// <param name="gamma_ms">material parameter?</param>
    public static void solve
    (
      Model in_model,
      double target_util,
      List<string> elem_ids,
      List<string> elem_grp_ids,
      double gamma_mc,
      double gamma_ms,
      out List<double> max_displacements,
      out List<double> compliances,
      out String message,
      out double reinf_mass,
      out Model model
    )
    {
      // Outputs get defaults before any step that can throw.
      message = string.Empty;
      reinf_mass = 0.0;

      model = in_model.Clone();
      model.deepCloneFEModel();

      // create deform and response
      feb.DeformThII deform = new feb.DeformThII(model.febmodel);
      feb.Response response = new feb.Response(deform);

      // create parameter for response at load case groups control
      feb.VectIndexes load_case_ids = new feb.VectIndexes();

      // The load case indexes follow combinator order, and each one is checked before it is added.
      foreach (var lc_id in model.lc_combinator.load_case_ids)
      {
        int lc_ind = model.lc_combinator.lc_ind(lc_id);
        model.check_loadcase_index(lc_ind);
        load_case_ids.Add(lc_ind);
      }

      // Two samples per element are used for the force collection, which is filled before the
      // design elements are built.
      int n_samples = 2;
      feb.CSForceCollection respForceManager = new feb.CSForceCollection(model.febmodel, load_case_ids, n_samples);
      respForceManager.update();

      // group elements by class
      ElementsGroupedByClass elem_grps = new ElementsGroupedByClass(model);

      elem_grps.build(elem_grp_ids, elem_ids);

      // setup the optimization model
      RCOptiElements reinfElements = new RCOptiElements();
      // The returned count is the number of cross sections that failed the layer check in build.
      int err_cnt = reinfElements.build(model.febmodel, elem_grps, target_util, gamma_mc, gamma_ms);

      if (reinfElements.elems.Count == 0)

        throw new Exception("No suitable elements have been selected for reinforcement design.");

      // Plural wording is used for counts above 1, e.g. 2 gives "Detected 2 invalid cross
      // sections".
      if (err_cnt > 0)
      {
        message = "Detected " + err_cnt.ToString() + " invalid cross section";

        if (err_cnt > 1)
          message += "s";

        message += " . There need to be 4 layers of reinforcement with orientation 0[deg], 90[deg], 90[deg] and 0[deg].\n";
      }

      // One ULS iteration and no SLS iterations are run.
      int uls_iter = 1;
      int sls_iter = 0;
      feb.CSOptiModel csoptModel = new feb.CSOptiModel(response, respForceManager, uls_iter, sls_iter);

      foreach (RCOptiElement e in reinfElements.elems)
        foreach (feb.CSOptiElement ce in e.feb_rc_opti_elems)
          csoptModel.add(ce);

      // A positive code adds a non-fatal note, while a negative code is negated and passed to
      // handleError. Any exception inside this block, including one thrown by handleError, becomes
      // one general message.
      try
      {
        // solve and update model if number of variables is nonzero
        int err_code = csoptModel.optimize();

        // non-lethal error
        if (err_code > 0)
          message = message + string.Empty + err_code + " reinforced concrete cross sections could not be optimized.\n";

        // lethal error
        if (err_code < 0)
          Utils.handleError(-err_code, deform);
      }
      catch
      {
        throw new Exception("Could not optimize cross sections.");
      }

      // update FE and quadaria models
      reinfElements.update(model);

      // Mass and the crushed-face count are read only after update, because RCOptiElements throws
      // otherwise.
      reinf_mass = reinfElements.reinfMass();

      int ncr = reinfElements.nCrushedConcrete();

      if (ncr != 0)
        message = message + "number of shell faces with crushed concrete: " + ncr.ToString() + "\n";

      // use CSOpts result state to update global model state
      OptiCroSecEC3.updateFEModelState(model, response, out max_displacements, out compliances);
      // the model was indeed analyzed

      model.result_type = "LoadCase";

      // all done
      GC.KeepAlive(load_case_ids);
      // Keeps the native-backed objects alive until the final state update is done.
      GC.KeepAlive(respForceManager);
      GC.KeepAlive(csoptModel);
      GC.KeepAlive(deform);
      GC.KeepAlive(response);
    }
  } // class
} //namespace
