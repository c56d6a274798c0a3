/*
 * Computes utilization ratios of membrane and shell elements for the load cases behind one
 * identifier. When member forces are ready, it builds a cross-section force collection and
 * buckling lengths. For each requested active element it then stores one ratio per finite element
 * in the element's range, or a default entry if the element is not a membrane. Nothing is added
 * when member forces are not ready.
 */
using feb;
using Quadaria.Elements;
using Quadaria.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Model = Quadaria.Models.Model;

namespace Quadaria.Results
{
  public static class Utilization_Shell
  {
    /// <summary>
    /// Member utilization of shell elements
    /// </summary>
    /// <param name="model">The Quadaria model.</param>
    public static void solve(
      Model model,
      List<string> retElemIds,
      string retLcId,
      out UtilizationResults_Shell modelUtil,
      out string msg)
    {
      Utilization_Shell.solve(model, retElemIds, new List<Guid>(), retLcId, out modelUtil, out msg);
    }

    /// <summary>
    /// Member utilization of shell elements
    /// </summary>
    /// <param name="model">The Quadaria model.</param>
    public static void solve(
      Model model,
      List<string> retElemIds,
      List<Guid> retElemGuids,
      string retLcId,
      out UtilizationResults_Shell modelUtil,
      out string msg)
    {
      model.check_results_availability();

      msg = string.Empty;
      modelUtil = new UtilizationResults_Shell();
      if (model.febmodel.memberForcesReady())
      {
        VectIndexes _vectls = new VectIndexes();
        foreach (int lcInd in model.lc_combinator.lc_inds(retLcId))
          _vectls.Add(lcInd);
        CSForceCollection cs_force_collection = new CSForceCollection(model.febmodel, _vectls, 0);
        cs_force_collection.update();

        BucklingLength bkl_len = new BucklingLength(model.febmodel);
        // Elements named by id come first, then those named by guid; Concat keeps duplicates, so
        // an element listed both ways is checked twice.
        foreach (int elem_index in Enumerable.Concat<int>(model.ElementInds(retElemIds), model.ElementInds(retElemGuids)))
        {
          // Inactive elements add no entry, so modelUtil.util can hold fewer lists than there were
          // elements requested.
          if (model.elems[elem_index].IsActive)
          {
            // ModelShell passes this test as well, since shells are handled as ModelMembrane.
            if (!(model.elems[elem_index] is ModelMembrane modelMembrane))
              modelUtil.addDefault();
            else
            {
              UtilChecker typeSpecificChecker;
              // Buckling lengths are handed to the checker only for elements that can buckle.
              if (modelMembrane.canBuckle)
                typeSpecificChecker = new UtilChecker_EC3_Simple_Elastic(cs_force_collection, bkl_len);
              else
                typeSpecificChecker = new UtilChecker_EC3_Simple_Elastic(cs_force_collection);
              List<double> utilList = new List<double>();
              // fe_ind_end is exclusive, giving one ratio per finite element of this model
              // element.
              for (int fEind = modelMembrane.fe_ind_begin; fEind < modelMembrane.fe_ind_end; ++fEind)
              {
                feb.Element feElement = model.febmodel.element(fEind);
                ElementCroSec elCrosec = feElement.crosec();
                double num = typeSpecificChecker.visitForUtilization(feElement, elCrosec);
                utilList.Add(num);
                GC.KeepAlive(feElement);
                GC.KeepAlive(elCrosec);
              }
              modelUtil.util.Add(utilList);
              GC.KeepAlive(typeSpecificChecker);
            }
          }
        }
        // KeepAlive keeps these objects reachable up to here, so they cannot be collected while
        // the checks that use them are still running.
        GC.KeepAlive(bkl_len);
        GC.KeepAlive(cs_force_collection);
      }
    }
  }
}
