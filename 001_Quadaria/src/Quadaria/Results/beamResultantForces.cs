using Quadaria.CrossSections;
using Quadaria.Elements;
using Quadaria.Loads.Combinations;
using Quadaria.Models;
using System;
using System.Collections.Generic;

namespace Quadaria.Results
{
  /// <summary>
  /// Utility class for computing beam results
  /// </summary>
  public static class BeamResultantForces
  {

    /// <summary>
    /// Compute Results of every beam for every load case.
    /// </summary>
    /// <param name="model">Analysed Quadaria model.</param>
    /// <param name="ret_elem_ids">A list of element IDs for which the results are computed.</param>
    /// <param name="ret_lc_id">String identification of the load combination from which results are read
    /// (see <see cref="LCCombinator.lc_inds(string)"/>).</param>
    /// <param name="max_res_dist">The distance between section results.</param>
    /// <param name="max_res_num">The minimal number of section results.</param>
    /// <param name="N">The normal force result values.</param>
    /// <param name="V">The resultant shear force result values.</param>
    /// <param name="M">The resultant bending moment result values.</param>
    public static void solve(Model model, List<string> ret_elem_ids,
      string ret_lc_id, double max_res_dist, int max_res_num,
      out List<List<double>> N, out List<List<double>> V,
      out List<List<double>> M)
    {
      // Throws before any setting is changed when no analysis results exist.
      model.check_results_availability();

      N = new List<List<double>>(model.numLC);
      V = new List<List<double>>(model.numLC);
      M = new List<List<double>>(model.numLC);

      // The caller's model is changed in place. The settings are saved here and restored once all
      // load cases are done.
      var tempMaxSectLength = model.dp.basic.maxSectLength;
      var tempSectNum = model.dp.beam.elementSectNumber;

      model.dp.basic.maxSectLength = max_res_dist;
      model.dp.beam.elementSectNumber = max_res_num;

      // Elements are picked through element_selector. Unlike the other beam classes, there is no
      // GUID input here.
      List<int> ret_elem_inds = model.element_selector.Select(ret_elem_ids);

      // An exception inside this loop skips the restore below.
      foreach (int lci in model.lc_combinator.lc_inds(ret_lc_id))
      {
        model.check_loadcase_index(lci);

        // Capacity is set to the total element count, but only the selected straight-line elements
        // add values.
        List<double> loadcaseN = new List<double>(model.elems.Count);
        List<double> loadcaseV = new List<double>(model.elems.Count);
        List<double> loadcaseM = new List<double>(model.elems.Count);

        foreach (int ei in ret_elem_inds)
        {
          ModelElement ele = model.elems[ei];
          // Non-line elements add nothing, so N, V and M stay the same length as each other but
          // can be shorter than the selection.
          if (ele is ModelElementStraightLine sele)
          {
            // Each element gives one resultant N, V and M per load case, computed from the section
            // settings set above.
            sele.resultantCroSecForces(
              model, new LCSuperPosition(lci, model),
              out double new_N, out double new_V, out double new_M);

            loadcaseN.Add(new_N);
            loadcaseV.Add(new_V);
            loadcaseM.Add(new_M);
          }
        }

        N.Add(loadcaseN);
        V.Add(loadcaseV);
        M.Add(loadcaseM);
      }

      // Restore the caller's section settings.
      model.dp.basic.maxSectLength = tempMaxSectLength;
      model.dp.beam.elementSectNumber = tempSectNum;


    }
  }

}
