using Quadaria.Elements;
using Quadaria.Models;
using Quadaria.Utilities;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using static System.Math;

namespace Quadaria.Results
{
  // This component performs a code check on a given model and outputs the utlization grade that 
  // gives an indication of how high the loadbearing stress in an element is relative to the
  // material strength.
  // A utlization grade of ~1 indicates that the loadbearing stress is exactly as high as the
  // specified material strength.
  // A grade <1 means that the material strength exeeds the actual stress in an element.
  // Utliziation grades >1 indicate a structural failure, as the stress exceeds the limits
  // of a given material.
  public class Component_Utilization_Shell_0_Deprecated
  {

    /// <summary>
    /// Output has one list per selected element holding the maximum utilization of each of its
    /// finite elements; only the requested load case is considered when ret_lc_ind is at least 0.
    /// </summary>
    public static void solve(
      // the model to be utilization-checked
      Model model,
      // the list of elements_ids
      List<string> ret_elem_ids,
      // possible index of a loadcase
      int ret_lc_ind,
      // In general there is one maximum utlization per element and loadcase.
      // And if ret_lc_ind is set than all utilizations are just for there loadcase.
      out UtilizationResults_Shell model_util,
      out string msg
    )
    {
      msg = string.Empty;

      if (model.febmodel == null || !model.febmodel.displacementsReady())
        throw new Exception(
          $"There are no calculated results available for the model. Did you forget to calculate the model?");

      feb.Deform deform = new feb.Deform(model.febmodel);
      feb.Response response = new feb.Response(deform);
      response.updateMemberForces();

      model_util = new UtilizationResults_Shell();
      // Member forces may still be unavailable after the update; the result is then left empty.
      if (!model.febmodel.memberForcesReady()) { return; }

      int lc_start = 0;
      int lc_end = model.numLC;

      // A negative ret_lc_ind means all load cases.
      if (ret_lc_ind >= 0)
      {
        if (ret_lc_ind >= model.numLC)
          throw new Exception(
            $"Loadcase index {ret_lc_ind.ToString()} is out of range.");

        lc_start = ret_lc_ind;
        lc_end = ret_lc_ind + 1;
      }

      feb.VectIndexes action_lc_indexes = new feb.VectIndexes();

      for (int lc_ind = lc_start; lc_ind < lc_end; ++lc_ind)
      {
        action_lc_indexes.Add(lc_ind);
      }

      feb.ActionVisitor ap = new feb.ActionVisitor(
        model.febmodel
        , action_lc_indexes
        , 0);
      ap.visit(model.febmodel.elements());

      feb.BucklingLength bl_method = new feb.BucklingLength(model.febmodel);


      var selected_ind = model.element_selector.Select(ret_elem_ids);

      foreach (int ind in selected_ind)
      {
        // Inactive elements add no entry, so indices in model_util.util do not line up with
        // selected_ind when some are skipped.
        if (!model.elems[ind].IsActive)
          continue;

        var modelMembrane = model.elems[ind] as ModelMembrane;
        // Non-membrane elements still get an entry so the output keeps one slot per active
        // selected element.
        if (modelMembrane == null)
        {
          model_util.addDefault();
          continue;
        }

        double tmp
            = Sqrt(235000 / model.elems[ind].crosec.material.ft(0));

        bool calcBuckling = modelMembrane.canBuckle;

        List<double> el_max_utils = new List<double>();
        // Each membrane covers the fe element range [fe_ind_begin, fe_ind_end), and each fe
        // element is checked on its own.
        for (int i = modelMembrane.fe_ind_begin; i < modelMembrane.fe_ind_end; ++i)
        {
          feb.VectElem vectelem = new feb.VectElem();
          feb.Element el = model.febmodel.element(i);
          vectelem.Add(el);

          feb.ElementCroSec fe_crosec = el.crosec();
          feb.CroSecState elcrosecstate
              = new feb.ElasticCroSecState_EC3(vectelem, calcBuckling);
          var u_max = elcrosecstate.utilization(ap, bl_method, fe_crosec);

          el_max_utils.Add(u_max);

          // The fe objects are kept alive until here so they are not collected while still in use
          // by the fe model.
          GC.KeepAlive(vectelem);
          GC.KeepAlive(fe_crosec);
          GC.KeepAlive(elcrosecstate);
        }
        model_util.util.Add(el_max_utils);
      }
      // Kept alive to the end for the same reason: the fe objects built earlier depend on them.
      GC.KeepAlive(bl_method);
      GC.KeepAlive(ap);
      GC.KeepAlive(response);
      GC.KeepAlive(deform);
    }
  }
}
