using System;
using System.Collections.Generic;
using Quadaria.Utilities;
using Quadaria.CrossSections;
using Quadaria.Geometry;
using Quadaria.Models;
using Quadaria.Elements;
using Quadaria.Results;

namespace Quadaria.Algorithms
{
  /// <summary>
  /// Iteratively deactivates straight line elements that carry the unwanted sign of axial force.
  /// </summary>
  public static class TenComEliminator
  {

    /// <summary>
    /// Empty ids are skipped; if only empty ids are given, or the list is empty, every active
    /// straight line element is returned. Duplicate ids can add an element twice.
    /// </summary>
    public static List<ModelElementStraightLine> elementsToBeProcessed(
      Model model,
      List<string> elem_ids
      )
    {
      var res = new List<ModelElementStraightLine>();

      bool specific_ids_exist = false;

      foreach (var elem_id in elem_ids)
      {
        if (elem_id == string.Empty) continue;

        specific_ids_exist = true;

        foreach (var ind in model.element_selector.Select(elem_id))
        {
          if (!model.elems[ind].IsActive) continue;
          ModelElementStraightLine elem = model.elems[ind] as ModelElementStraightLine;
          if (elem == null) continue;
          res.Add(elem);
        }
      }

      // If any real id was given, only its selection is used, even when that selection is empty.
      if (specific_ids_exist) return res;

      foreach (ModelElement e in model.elems)
      {
        if (!e.IsActive) continue;
        ModelElementStraightLine elem = e as ModelElementStraightLine;
        if (elem == null) continue;
        res.Add(elem);
      }

      return res;
    }

    //\brief removes tension or compression elements from the 'model' and returns a new model.
    public static void solve
    (
      Model in_model,
      int max_iter,
      List<string> elem_ids,
      String lc_id,
      Boolean compr_survives,

      out double max_disp,
      out List<Boolean> is_active,
      out Model model
    )
    {
      // Elements are cloned so that deactivation does not change the elements of the input model.
      model = in_model.Clone();
      model.cloneElements();
      model.deepCloneFEModel();

      List<ModelElementStraightLine> elim_elements = elementsToBeProcessed(model, elem_ids);

      var lc_inds = model.lc_combinator.lc_inds(lc_id);

      eliminateElements(max_iter, lc_inds, model, elim_elements, compr_survives, out max_disp);

      is_active = new List<Boolean>(model.elems.Count);

      foreach (ModelElement e in model.elems)
        is_active.Add(e.IsActive);

      // result are only available through load_case_groups
      model.result_type = "LoadCase";
    }

    // eliminate tension bars or struts
    private static void eliminateElements
    (
      int max_iter,
      IEnumerable<int> lc_inds,
      Model model,
      List<ModelElementStraightLine> elim_elements,
      Boolean compr_survives,
      out double max_disp
    )
    {
      max_disp = 0.0;

      // Each iteration reanalyses linearly and then removes a share of the candidates; the loop
      // stops early when none are left.
      for (int iter = 0; iter < max_iter; iter++)
      {
        feb.Deform deform = new feb.Deform(model.febmodel);
        feb.Response response = new feb.Response(deform);

        // update the fe model (global node displacements etc)
        Utils.handleError(response.updateNodalDisplacements(), deform);
        Utils.handleError(response.updateMemberForces(), deform);

        List<Tuple<double, ModelElement>> exp_elements = new List<Tuple<double, ModelElement>>(); // contains forces and pointers to (probably split) exp_elements

        // walk on the elements of a remotion-group
        foreach (ModelElementStraightLine elem in elim_elements)
        {
          if (!elem.IsActive) continue;
          // Start values let any real force replace them on the first load case; if there are no
          // load cases, neither condition is met and nothing is added.
          double min_n = Double.MaxValue;
          double max_n = Double.MinValue;

          // walk on load cases
          foreach (int lc_ind in lc_inds)
          {
            double n, vy, vz;

            elem.resultantCroSecForces(model, new Loads.Combinations.LCSuperPosition(lc_ind, model), out n, out vy, out vz);

            min_n = min_n < n ? min_n : n;
            max_n = max_n > n ? max_n : n;
          } // load cases

          // When compression survives, an element is a candidate if any load case gives tension or
          // zero; its maximum normal force is the sort key.
          if (compr_survives)
          {
            if (max_n >= 0.0)
              exp_elements.Add(new Tuple<double, ModelElement>(max_n, elem));
          }
          else
            if (min_n <= 0.0)
            exp_elements.Add(new Tuple<double, ModelElement>(-min_n, elem));
        } // walk on the elements of a remotion-group

        if (0 == exp_elements.Count) break;

        // Spreads the removals across the iterations that remain: for 10 candidates with 4
        // iterations left, 2 are removed; at least one is always removed.
        int n_remove = exp_elements.Count / (max_iter - iter); 

        n_remove = n_remove > 0 ? n_remove : 1;

        // Sorting by descending key removes the candidates with the largest unwanted force first.
        exp_elements.Sort((p1, p2) => p2.Item1.CompareTo(p1.Item1));
        //sorts in descending order as item1 is the Forcetype that must be biggest to survive, ie either the most negative 
        //for struts or most positive for tensionbars.

        for (int i = 0; i < n_remove; i++)
        {
          exp_elements[i].Item2.set_is_active(model, false);
        }

        // Marks the FE model as changed so the next Deform recomputes the stiffness after
        // deactivation.
        model.febmodel.touch();

        GC.KeepAlive(deform);
        GC.KeepAlive(response);
      }

      // The final displacement uses a second-order analysis, whereas the elimination steps are
      // linear.
      feb.Deform deform_new = new feb.DeformThII(model.febmodel);
      feb.Response response_new = new feb.Response(deform_new);
      // update the fe model (global node displacements etc)
      Utils.handleError(response_new.updateNodalDisplacements(), deform_new);
      Utils.handleError(response_new.updateMemberForces(), deform_new);
      max_disp = response_new.maxDisplacement();

      GC.KeepAlive(deform_new);
      GC.KeepAlive(response_new);
    }
  }
}
