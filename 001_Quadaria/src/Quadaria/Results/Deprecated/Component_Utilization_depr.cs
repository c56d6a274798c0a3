using Quadaria.Elements;
using Quadaria.Models;
using Quadaria.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quadaria.Results.Deprecated
{
  // This component performs a code check on a given model and outputs the utlization grade that 
  // gives an indication of how high the loadbearing stress in an element is relative to the
  // material strength.
  // A utlization grade of ~1 indicates that the loadbearing stress is exactly as high as the
  // specified material strength.
  // A grade <1 means that the material strength exeeds the actual stress in an element.
  // Utliziation grades >1 indicate a structural failure, as the stress exceeds the limits
  // of a given material.
  public class Component_Utilization_depr
  {
    /// <summary>
    /// Output is indexed [load case][element][values]: beams give one value, membranes a list,
    /// other element types an empty list.
    /// </summary>
    public static void solve(
      // the model to be utilization-checked
      Model model, 
      // defines whether material strength is resolved using yield stress (0), the
      // ultimate tensile stress (1) or ultimate compressive stress
      int res_num,
      // flag, whether elastic or plastic design shall be used
      bool elast_design,
      // return optput
      out List<List<List<double>>> model_util
    )
    {
      model.check_results_availability();

      feb.Deform deform = new feb.Deform(model.febmodel);
      feb.Response response = new feb.Response(deform);
      response.updateMemberForces();
      model_util = new List<List<List<double>>>(model.numLC);

      if (!model.febmodel.memberForcesReady()) { return; }

      // The plastic variant is assigned through the elastic type, so both are used through the
      // same utilization call.
      feb.ElemSLDimElastic elemDimElastic
          = elast_design
          ? new feb.ElemSLDimElastic(response, 0, 0, (double)res_num)
          : new feb.ElemSLDimPlastic(response, 0, 0, (double)res_num);
      for (int loadCaseIndex = 0; loadCaseIndex < model.numLC; ++loadCaseIndex)
      {
        List<List<double>> list_intermediate = new List<List<double>>(model.elems.Count);
        for (int elementIndex = 0; elementIndex < model.elems.Count; ++elementIndex)
        {
          List<double> list_out = new List<double>();
          if (model.elems[elementIndex] is ModelBeam)
          {
            list_out.Add(elemDimElastic.utilization(model.elems[elementIndex].fe_id, model.elems[elementIndex].canBuckle, loadCaseIndex));
          }
          else if (model.elems[elementIndex] is ModelMembrane)
          {
            list_out = (model.elems[elementIndex] as ModelMembrane).utilization(model, loadCaseIndex);
          }
          list_intermediate.Add(list_out);
        }
        model_util.Add(list_intermediate);
      }
      // Keeps the fe objects alive until every utilization has been computed.
      GC.KeepAlive(elemDimElastic);
      GC.KeepAlive(response);
      GC.KeepAlive(deform);
    }
  }

  class NamespaceDoc
  { }
}
