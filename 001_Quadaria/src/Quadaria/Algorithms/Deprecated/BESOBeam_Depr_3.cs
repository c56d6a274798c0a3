/*
 * Runs a BESO optimization that switches beam elements on or off and writes the final activation
 * back into a cloned model. The clone gets copied elements and FE model, and elements already
 * inactive (except membranes) are deactivated in the FE model first. The load case indexes, force
 * factors, mass targets and step, distance and weight limits are handed to feb.BESODesigner.
 * Element groups are registered through addBESOElements, and then optimize runs. After that, the
 * FE activation flags, the per-iteration histories and the weight distribution are copied into
 * managed lists.
 */
using System;
using System.Collections.Generic;

using Quadaria.Utilities;
using Quadaria.CrossSections;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Loads;
using Quadaria.Models;
using Quadaria.Materials;


namespace Quadaria.Algorithms.Deprecated {


  // ---------------------------------------------------------------------------
  public class BESOBeam_Depr_3 {


    /** Evolutionary structural optimization
      * Adds/removes beam elements according to BESO rules in order to yield a given
      * mass ratio distribution of the structure.
      * @param in_model: the model to be optimized
      * @param max_disp: contains the maximum of the nodal displacements
      */
    public static void solve(
      Model  in_model,
      List<String> elem_ids,
      List<Int32>  load_case_inds,
      double mass_ratio,
      Int32 n_mass_iter,
      Int32 n_max_iter,
      double tenfac,
      double comfac,
      double shefac,
      double momfac,
      double stepfac,
      double mindist,
      double cutrate,

      out List<List<Boolean>> history,
      out List<Boolean>  model_activation_state,
      out List<double> weights,
      out double max_disp,
      out Model  model) {

      // Elements and FE model are both cloned, because activation flags are changed later on the
      // copy only.
      model = in_model.Clone();
      model.cloneElements();
      model.deepCloneFEModel();

      var eff_elems = TenComEliminator.elementsToBeProcessed(model, elem_ids);

      feb.VectIndexes lc_inds = new feb.VectIndexes();
      foreach (int lc_ind in load_case_inds)
      {
        // Each index is validated before it is passed to the designer, and the input order is
        // kept.
        model.check_loadcase_index(lc_ind);
        lc_inds.Add(lc_ind);
      }

      // A limit of 1 or more is rejected up front; e.g. 0.3 is accepted.
      if (cutrate >= 1.0)
        throw new Exception("WLimit >= 1 means that all elements will be set inactive after last iteration.");

      // This makes the FE model start from the same activation as the model elements; membranes
      // are left untouched.
      foreach (var el in model.elems)
        if (!el.IsActive && !(el is ModelMembrane))
          model.febmodel.element(el.fe_id).setInactive();

      feb.Deform deform = new feb.Deform(model.febmodel);
      feb.Response response = new feb.Response(deform);

      feb.BESODesigner BESO = new feb.BESODesigner(
                                response, lc_inds,
                                tenfac, comfac, shefac, momfac,
                                mass_ratio, n_mass_iter, n_max_iter);

      // These limits are set after construction and before optimize runs.
      BESO.pilgrimStepFactor(stepfac);
      BESO.minElemDistance(mindist);
      BESO.minElemWeightRatio(cutrate);

      // Groups must be registered before optimize, because the designer only works on what was
      // added to it.
      addBESOElements(elem_ids, model, BESO);

      // Any exception from optimize or maxDisplacement is replaced by one general
      // singular-stiffness message.
      try
      {
        BESO.optimize();
        max_disp = BESO.maxDisplacement();
      }
      catch
      {
        throw new Exception
        (@"Singular stiffness matrix: Can not solve static system. Make sure that boundary conditions are set so that the structure can not move in rigid body modes. It could also be a result of the ESO/BESO procedure.");
      }

      // update model elements
      List<ModelElement> elements = new List<ModelElement>(model.elems.Count);

      // Each element is cloned, given the activation of the FE element with the same fe_id, and
      // then replaces the old list as a whole.
      for (int i = 0; i < model.elems.Count; i++)
      {
        ModelElement elem = model.elems[i].Clone();
        elem.IsActive = model.febmodel.element(elem.fe_id).isActive();
        elements.Add(elem);
      }

      model.elems = elements;

      // get history data
      history = new List<List<Boolean>>(BESO.numberOfHistories());

      // Each designer history is a VectBool, converted into its own List of bool.
      for (int i = 0; i < BESO.numberOfHistories(); i++)
      {
        feb.VectBool vh = BESO.history(i);
        List<Boolean> h = new List<Boolean>(vh.Count);
        foreach (Boolean x in vh)
          h.Add(x);
        history.Add(h);
      }

      // collect element activation state
      model_activation_state = new List<Boolean>(model.elems.Count);
      // Flags follow the order of model.elems, so index i matches element i.
      foreach (ModelElement e in model.elems)
        model_activation_state.Add(e.IsActive);

      // get element weight distribution
      feb.VectReal vwd = BESO.weightsDitribution();

      // Weights are copied in the order the designer returns them.
      weights = new List<double>(vwd.Count);

      foreach (double w in vwd)
        weights.Add(w);

      // Keeps the native-backed objects alive until all results have been read from them.
      GC.KeepAlive(lc_inds);
      GC.KeepAlive(BESO);
      GC.KeepAlive(deform);
      GC.KeepAlive(response);
    }


    /// <summary>
    /// Builds the BESO groups from the id list in one of three ways. An empty list puts each
    /// non-membrane element in its own group. A single id puts each selected non-membrane element
    /// in its own group. Several ids give one group per id, holding all its selected non-membrane
    /// elements, and that group is added even if it ends up empty; e.g. ids ["A","B"] give two
    /// groups.
    /// </summary>
    protected static void addBESOElements(
      List<String> elem_ids,
      Model model,
      feb.BESODesigner BESO)
    {
      // if no element_id is specified, then we iterate over all model elements
      if (elem_ids.Count == 0)
      {
        for (int i = 0; i < model.elems.Count; i++)
          if (!(model.elems[i] is ModelMembrane))
          {
            // With swigCMemOwn false, the managed wrapper does not own the native object, so
            // finalizing the wrapper leaves it in place for BESO to use.
            feb.BESOGroup eg = new feb.BESOGroup() { swigCMemOwn = false };
            feb.BESOElem e = new feb.BESOElem(model.febmodel.element(model.elems[i].fe_id)) { swigCMemOwn = false };
            eg.add(e);
            BESO.add(eg);
          }
      }
      else
        // if only one element_id is given
        if (elem_ids.Count == 1)
      {
        foreach (int i in model.element_selector.Select(elem_ids[0]))
          if (!(model.elems[i] is ModelMembrane))
          {
            feb.BESOGroup eg = new feb.BESOGroup() { swigCMemOwn = false };
            feb.BESOElem e = new feb.BESOElem(model.febmodel.element(model.elems[i].fe_id)) { swigCMemOwn = false };
            eg.add(e);
            BESO.add(eg);
          }
      }
      else
      {
        // if more than 1 element_id is specified
        foreach (String ids in elem_ids)
        {
          feb.BESOGroup eg = new feb.BESOGroup() { swigCMemOwn = false };
          foreach (int i in model.element_selector.Select(ids))
            if (!(model.elems[i] is ModelMembrane))
            {
              feb.BESOElem e = new feb.BESOElem(model.febmodel.element(model.elems[i].fe_id)) { swigCMemOwn = false };
              eg.add(e);
            }
          BESO.add(eg);
        }
      }
    }
  }
}
