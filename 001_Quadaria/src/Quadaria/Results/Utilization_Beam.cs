using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Quadaria.Elements;
using Quadaria.Models;
using Quadaria.Utilities;
using feb;
using Model = Quadaria.Models.Model;

namespace Quadaria.Results
{
  /// <summary>
  /// Computes EN 1993-1-1 utilization for beam elements, running the per-element checks in parallel
  /// and collecting the results in request order.
  /// </summary>
  public static class Utilization_Beam
  {
    /// <summary>
    /// Member utilization of beam elements according to EN 1993-1-1.
    /// </summary>
    /// <param name="model">The Quadaria model.</param>
    /// <param name="retElemIds">List of 1D element identifiers.</param>
    /// <param name="retLcId">load case identifies</param>
    /// <param name="resNum">The number of cross section evaluation points along an element.</param>
    /// <param name="elastDesign">true: elastic evaluation, false: plastic evaluation of cross sections</param>
    /// <param name="gammaM0">partial factor converting a cross sectional yield parameter into a material yield parameter. Used for cross section checks in Ultimate Limit State.</param>
    /// <param name="gammaM1">partial factor converting a critical load into a characteristic buckling resistance. Used for stability checks in Ultimate Limit State.</param>
    public static void solve(
      Model model,
      List<string> retElemIds,
      string retLcId,
      int resNum,
      bool elastDesign,
      double gammaM0,
      double gammaM1,
      bool withDetails,
      out UtilizationResults_Beam modelUtil,
      out string msg)
    {
      // This overload passes no guids and always treats the frame as sway (swayFrame is true).
      Utilization_Beam.solve(model, retElemIds, new List<Guid>(), retLcId, resNum, elastDesign, gammaM0, gammaM1, true, withDetails, out modelUtil, out msg);
    }

    /// <summary>
    /// Member utilization of beam elements according to EN 1993-1-1.
    /// </summary>
    /// <param name="model">The Quadaria model.</param>
    /// <param name="retElemIds">List of 1D element identifiers.</param>
    /// <param name="retElemGuids">List of 1D element guids.</param>
    /// <param name="retLcId">load case identifies</param>
    /// <param name="resNum">The number of cross section evaluation points along an element.</param>
    /// <param name="elastDesign">true: elastic evaluation, false: plastic evaluation of cross sections</param>
    /// <param name="gamma_m0">partial factor converting a cross sectional yield parameter into a material yield parameter. Used for cross section checks in Ultimate Limit State.</param>
    /// <param name="gamma_m1">partial factor converting a critical load into a characteristic buckling resistance. Used for stability checks in Ultimate Limit State.</param>
    public static void solve(
      Model model,
      List<string> retElemIds,
      List<Guid> retElemGuids,
      string retLcId,
      int resNum,
      bool elastDesign,
      double gamma_m0,
      double gamma_m1,
      bool swayFrame,
      bool with_details,
      out UtilizationResults_Beam model_util,
      out string msg)
    {
      // Stops early with an empty result when member forces have not been computed; msg stays
      // empty in that case.
      model.check_results_availability();
      msg = string.Empty;
      int count = 0;
      int limit = 20;
      model_util = new UtilizationResults_Beam();
      if (!model.febmodel.memberForcesReady())
        return;
      VectIndexes lcInds = new VectIndexes();
      // Each load case index is validated before any force collection is built, so an invalid
      // combination fails before the parallel work starts.
      foreach (int lcInd in model.lc_combinator.lc_inds(retLcId))
      {
        model.check_loadcase_index(lcInd);
        lcInds.Add(lcInd);
      }
      // At least two sample points are used, and the sign of resNum is ignored, so 0 or -1 both
      // give 2 and -7 gives 7.
      int numSamplePoints = Math.Max(2, Math.Abs(resNum));
      CSForceCollection cs_force_collection = new CSForceCollection(model.febmodel, lcInds, numSamplePoints);
      cs_force_collection.update();
      BucklingLength bkl_len = new BucklingLength(model.febmodel);
      // Ids and guids are concatenated without removing duplicates; an element named by both is
      // checked twice, and the dictionary keeps one entry for it.
      IEnumerable<int> elemInds = Enumerable.Concat<int>(model.ElementInds(retElemIds), model.ElementInds(retElemGuids));
      UnitsConversionFactory ucf = UnitsConversionFactory.Conv();
      ConcurrentDictionary<ModelElement, UtilizationResults_Item> res_items_parallel = new ConcurrentDictionary<ModelElement, UtilizationResults_Item>();
      // Each element writes only its own key in the concurrent dictionary, so the order of
      // completion does not matter.
      Parallel.ForEach<int>(elemInds, ret_elem_ind =>
        check_element(model, ret_elem_ind, with_details, elastDesign, cs_force_collection, bkl_len, gamma_m0, gamma_m1, swayFrame, ucf, res_items_parallel));
      List<UtilizationResults_Item> items = new List<UtilizationResults_Item>(res_items_parallel.Count);
      // The result list follows the order of elemInds, not the order in which the parallel checks
      // finished.
      foreach (int elemInd in elemInds)
      {
        UtilizationResults_Item item;
        // Inactive elements never get an entry, so a placeholder item stands in for them here.
        if (!res_items_parallel.TryGetValue(model.elems[elemInd], out item))
        {
          item = new UtilizationResults_Item(elemInd, with_details);
          if (with_details)
            item.details += "is inactive";
        }
        items.Add(item);
      }
      model_util = new UtilizationResults_Beam();
      model_util.addItems(items, with_details, limit, out count, out msg);
      // These keep the native-backed collections alive until every check has used them.
      GC.KeepAlive(bkl_len);
      GC.KeepAlive(cs_force_collection);
    }

    /// <summary>
    /// Checks a single element according to EN 1993-1-1 and stores its utilization.
    /// </summary>
    private static void check_element(
      Model model,
      int elem_ind,
      bool with_details,
      bool elast_design,
      CSForceCollection cs_force_collection,
      BucklingLength bkl_len,
      double gamma_m0,
      double gamma_m1,
      bool swayFrame,
      UnitsConversionFactory ucf,
      ConcurrentDictionary<ModelElement, UtilizationResults_Item> res_)
    {
      // Inactive elements are skipped, and the caller turns the missing entry into an "is
      // inactive" item.
      if (!model.elems[elem_ind].IsActive)
        return;
      UtilizationResults_Item util = new UtilizationResults_Item(elem_ind, with_details);
      // The item is stored before the type test, so a non-truss element still reports a default
      // item.
      res_[model.elems[elem_ind]] = util;
      if(!(model.elems[elem_ind] is ModelTruss mTruss))
        return;
      double a = Math.Sqrt(235000.0 / mTruss.crosec.material.ft(0));
      double length = mTruss.lg;
      UtilChecker typeSpecificChecker;
      if (elast_design)
      {
        // A null buckling-length object tells the checker to leave stability checks out for
        // members that cannot buckle.
        if(mTruss.canBuckle)
          typeSpecificChecker = new UtilChecker_EC3_Elastic(cs_force_collection, bkl_len, gamma_m0, gamma_m1, swayFrame);
        else
          typeSpecificChecker = new UtilChecker_EC3_Elastic(cs_force_collection, null, gamma_m0, gamma_m1, swayFrame);
      }
      else
      {
        if (mTruss.canBuckle)
          typeSpecificChecker = new UtilChecker_EC3_Plastic(cs_force_collection, bkl_len, gamma_m0, gamma_m1, swayFrame);
        else
          typeSpecificChecker = new UtilChecker_EC3_Plastic(cs_force_collection, null, gamma_m0, gamma_m1, swayFrame);
      }
      feb.Element beam = model.febmodel.element(mTruss.fe_id);
      ElementCroSec elCrosec = beam.crosec();
      typeSpecificChecker.visitForUtilization(beam, elCrosec);
      // evaluator
      UtilCheckerVisitor_EC3 utilChecker = new UtilCheckerVisitor_EC3();
      typeSpecificChecker.accept(utilChecker);
      util.util = utilChecker.util.util();
      // The N, My and Mz factors are taken from whichever bending interaction governs; on a tie
      // the Z set is used.
      if (utilChecker.util.bending_Y.util() > utilChecker.util.bending_Z.util())
      {
        util.util_N = utilChecker.util.bending_Y.fac_N;
        util.util_My = utilChecker.util.bending_Y.fac_My;
        util.util_Mz = utilChecker.util.bending_Y.fac_Mz;
      }
      else
      {
        util.util_N = utilChecker.util.bending_Z.fac_N;
        util.util_My = utilChecker.util.bending_Z.fac_My;
        util.util_Mz = utilChecker.util.bending_Z.fac_Mz;
      }
      util.util_Vz = utilChecker.util.shear.fac_Vz;
      util.util_Vy = utilChecker.util.shear.fac_Vy;
      util.util_Mt = utilChecker.util.shear.fac_Mt;
      util.crosec_class = utilChecker.calc.crosec_class;
      // Internal results are converted to kN, kNm and kN/cm2 only for output.
      UnitConversion nmFactor = ucf.kNm();
      UnitConversion nFactor = ucf.kN();
      UnitConversion nPerAreaFactor = ucf.kN_cm2();
      util.sig_max = nPerAreaFactor.toUnit(utilChecker.util.stresses.sig_xx_max);
      util.sig_min = nPerAreaFactor.toUnit(utilChecker.util.stresses.sig_xx_min);
      util.tau_max = nPerAreaFactor.toUnit(utilChecker.util.stresses.tau_max);
      if (with_details)
      {
        // The list is sized for the 24 detail fields added below, which are joined with ';'.
        List<string> items = new List<string>(23);
        items.Add("EN 1993-1-1");
        items.Add("elem:" + elem_ind.ToString());
        items.Add("sample point:" + utilChecker.calc.sample_point_ind.ToString());
        items.Add("crosec-class:" + utilChecker.calc.crosec_class.ToString());
        items.Add("N_Rd:" + $"{nFactor.toUnit(utilChecker.calc.N_Rd):0.##}" + nFactor.unitB);
        items.Add("Vy_Rd:" + $"{nFactor.toUnit(utilChecker.calc.Vy_Rd):0.##}" + nFactor.unitB);
        items.Add("Vz_Rd:" + $"{nFactor.toUnit(utilChecker.calc.Vz_Rd):0.##}" + nFactor.unitB);
        items.Add("Mt_Rd:" + $"{nmFactor.toUnit(utilChecker.calc.Mt_Rd):0.##}" + nmFactor.unitB);
        items.Add("My_Rd:" + $"{nmFactor.toUnit(utilChecker.calc.My_Rd):0.##}" + nmFactor.unitB);
        items.Add("Mz_Rd:" + $"{nmFactor.toUnit(utilChecker.calc.Mz_Rd):0.##}" + nmFactor.unitB);
        items.Add("Mcr:" + $"{nmFactor.toUnit(utilChecker.calc.Mcr):0.##}" + nmFactor.unitB);
        items.Add("Ncr_y:" + $"{nFactor.toUnit(utilChecker.calc.Ncr_y):0.##}" + nFactor.unitB);
        items.Add("Ncr_z:" + $"{nFactor.toUnit(utilChecker.calc.Ncr_z):0.##}" + nFactor.unitB);
        items.Add("psi_y:" + $"{utilChecker.calc.psi_y:0.####}");
        items.Add("Cmy:" + $"{utilChecker.calc.Cmy:0.####}");
        items.Add("Cmz:" + $"{utilChecker.calc.Cmz:0.####}");
        items.Add("CmLT:" + $"{utilChecker.calc.CmLT:0.####}");
        items.Add("chi_y:" + $"{utilChecker.calc.chi_y:0.####}");
        items.Add("chi_z:" + $"{utilChecker.calc.chi_z:0.####}");
        items.Add("chi_LT_mod:" + $"{utilChecker.calc.chi_LT_mod:0.####}");
        items.Add("kyy:" + $"{utilChecker.calc.kyy:0.####}");
        items.Add("kzz:" + $"{utilChecker.calc.kzz:0.####}");
        items.Add("kyz:" + $"{utilChecker.calc.kyz:0.####}");
        items.Add("kzy:" + $"{utilChecker.calc.kzy:0.####}");
        string str = string.Join(";", items);
        util.details = str;
      }
      // These keep the native objects alive until all their values have been read.
      GC.KeepAlive(beam);
      GC.KeepAlive(utilChecker);
      GC.KeepAlive(typeSpecificChecker);
    }
  }
}
