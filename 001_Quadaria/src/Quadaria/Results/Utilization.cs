/*
 * Computes steel design utilization, labelled EN 1993-1-1 in the details, for the selected active
 * elements over one or all load cases. A Deform and Response pair updates member forces; if these
 * are still not ready the method returns with empty results. An ActionVisitor collects forces for
 * the chosen load cases at num_pts points on all elements, and each selected element then gets an
 * elastic or plastic check. Beams get a breakdown by force component from a state visitor, other
 * elements only the overall value. Class 4 warnings are capped at 20 lines plus a total.
 */
namespace Quadaria.Results
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Newtonsoft.Json;
  using Newtonsoft.Json.Linq;
  using Quadaria.Utilities;
  using Quadaria.Geometry;
  using Quadaria.Elements;
  using Quadaria.CrossSections;
  using Quadaria.Materials;
  using Quadaria.Models;
  using Quadaria.Supports;
  using Quadaria.Loads;
  using Quadaria.Loads.Combinations;

  using feb;
  using Model = Quadaria.Models.Model;


  public static class Utilization
  {
    /// <summary>
    /// Checks the utilization of selected model elements.
    /// </summary>
    public static void solve(
        Model model,
        List<string> ret_elem_ids,
        int ret_lc_ind,
        int res_num,
        bool elast_design,
        double gamma_m0,
        double gamma_m1,
        bool with_details,
        out UtilizationResults model_util,
        out string msg)
    {

      // Checked before any solver object is built.
      model.check_results_availability();

      msg = string.Empty;

      int class4_cnt = 0;
      int class4_max_display = 20; // maximum number of regular messages

      Deform dsp_res = new Deform(model.febmodel);

      Response resp_res = new Response(dsp_res);
      // Member forces are updated before memberForcesReady is tested below.
      resp_res.updateMemberForces();

      model_util = new UtilizationResults();

      // Returns with an empty UtilizationResults and an empty msg.
      if (!model.febmodel.memberForcesReady())
        return;

      // A negative ret_lc_ind covers all load cases 0..numLC-1; ret_lc_ind 2 gives the half-open
      // range [2, 3), a single case.
      int lc_start_ind = 0;
      int lc_end_ind = model.numLC;
      if (ret_lc_ind >= 0)
      {
        lc_start_ind = ret_lc_ind;
        lc_end_ind = ret_lc_ind + 1;
      }

      VectIndexes elem_ind = new VectIndexes();
      for (int lc_ind = lc_start_ind; lc_ind < lc_end_ind; ++lc_ind)
      {
        model.check_loadcase_index(lc_ind);

        // Despite its name, elem_ind holds load-case indices, each checked before it is added.
        elem_ind.Add(lc_ind);
      }

      // Uses the magnitude of res_num with a floor of 2: -5 gives 5, while 0 or 1 give 2.
      int num_pts = Math.Max(2, System.Math.Abs(res_num));

      // create action visitor to compute and retrieve LC specific forces on elements
      ActionVisitor av = new ActionVisitor(model.febmodel, elem_ind, num_pts);
      // All solver elements are visited, not only the selection, so the visitor has forces for any
      // element checked below.
      av.visit(model.febmodel.elements()); // visit all elements

      // create buckling length calculator
      BucklingLength bckl = new BucklingLength(model.febmodel);

      IEnumerable<int> elem_inds = model.element_selector.Select(ret_elem_ids);
      foreach (var ii in elem_inds) {
        // Inactive elements add no entry, so result positions do not line up with positions in the
        // selection.
        if (!model.elems[ii].IsActive) continue;

        Element fe_elem = model.febmodel.element(model.elems[ii].fe_id);
        // The checks take a vector of elements; here it holds just this one.
        VectElem vElem = new VectElem(); { vElem.Add(fe_elem); }
        ElementCroSec cross_sec = fe_elem.crosec();

        // With ft(0) = 235000 this is 1.0; with 355000 it is sqrt(0.662), about 0.814.
        double lamdaS = Math.Sqrt(235000/model.elems[ii].crosec.material.ft(0));

        // Only ModelBeam elements supply lg; all others pass 0.0.
        double lg = 0.0;
        ModelBeam b = model.elems[ii] as Quadaria.Elements.ModelBeam;
        if (b != null) {
            lg = b.lg;
        }
        bool canBuckle = model.elems[ii].canBuckle;

        /*
         * Call the utilization algorithm
         */

        CroSecStateVisitor_EC3 stateVisitor = new CroSecStateVisitor_EC3();

        CroSecState checkAlgo = null;

        // Both check variants get the same inputs, with the factor labelled nationalFactor_beta
        // fixed at 1.0.
        if (elast_design) {
            checkAlgo = new ElasticCroSecState_EC3(
                vElem,
                canBuckle,
                1.0 /*nationalFactor_beta*/,
                gamma_m0, gamma_m1,
                lg, lamdaS);
        }
        else {
            checkAlgo = new PlasticCroSecState_EC3(
                vElem,
                canBuckle,
                1.0/*nationalFactor_beta*/,
                gamma_m0, gamma_m1,
                lg, lamdaS);
        }

        // Computed for every element, but stored only for non-beams; beams take their overall
        // value from the state visitor.
        double util = checkAlgo.utilization(av, bckl, cross_sec);

        // Non-beams get zero partial factors and an empty detail string, keeping their entries
        // aligned with util.
        if (b == null) {
          model_util.util.Add(util);

          model_util.util_N.Add(0.0);
          model_util.util_My.Add(0.0);
          model_util.util_Mz.Add(0.0);
          model_util.util_Vz.Add(0.0);
          model_util.util_Vy.Add(0.0);
          model_util.util_Mt.Add(0.0);
          model_util.details.Add(String.Empty);
        }
        else {
          // Fills stateVisitor with the check's utilization parts and calculated values.
          checkAlgo.accept(stateVisitor);
          
          model_util.util.Add(stateVisitor.util.util());

          // N, My and Mz factors come from whichever bending check is higher; on a tie the Z check
          // is used.
          if (stateVisitor.util.bending_Y.util() > stateVisitor.util.bending_Z.util()) {
            model_util.util_N.Add(stateVisitor.util.bending_Y.fac_N);
            model_util.util_My.Add(stateVisitor.util.bending_Y.fac_My);
            model_util.util_Mz.Add(stateVisitor.util.bending_Y.fac_Mz);
          }
          else {
              model_util.util_N.Add(stateVisitor.util.bending_Z.fac_N);
              model_util.util_My.Add(stateVisitor.util.bending_Z.fac_My);
              model_util.util_Mz.Add(stateVisitor.util.bending_Z.fac_Mz);
          }

          model_util.util_Vz.Add(stateVisitor.util.shear.fac_Vz);
          model_util.util_Vy.Add(stateVisitor.util.shear.fac_Vy);
          model_util.util_Mt.Add(stateVisitor.util.shear.fac_Mt);

          // Every class 4 section is counted, but only the first 20 get their own message line.
          if (stateVisitor.calc.crosec_class == 4) {
              ++class4_cnt;
              if (class4_cnt <= class4_max_display) {
                  msg += "Cross section class 4 detected at element #" + ii + ". May lead to local buckling.\n";
              }
          }

          Quadaria.Utilities.UnitsConversionFactory uconf = Quadaria.Utilities.UnitsConversionFactory.Conv();
          Quadaria.Utilities.UnitConversion mom_ac = uconf.kNm();
          Quadaria.Utilities.UnitConversion force_ac = uconf.kN();

          // When with_details is false a beam adds nothing to details, while non-beams still add
          // an empty string.
          if (with_details)
          {
            // 23 entries: header, element index, class, resistances converted with toUnit and
            // given 2 decimals plus unit suffix, and coefficients with 4 decimals.
            List<string> details = new List<string>(23) { "EN 1993-1-1"
                , "elem:"       + ii      .ToString()
                , "crosec-class:"+stateVisitor.calc.crosec_class.ToString()
                , "N_Rd:"       + String.Format("{0:0.##}", force_ac.toUnit(stateVisitor.calc.N_Rd))       + force_ac.unitB
                , "Vy_Rd:"      + String.Format("{0:0.##}", force_ac.toUnit(stateVisitor.calc.Vy_Rd))      + force_ac.unitB
                , "Vz_Rd:"      + String.Format("{0:0.##}", force_ac.toUnit(stateVisitor.calc.Vz_Rd))      + force_ac.unitB
                , "Mt_Rd:"      + String.Format("{0:0.##}", mom_ac  .toUnit(stateVisitor.calc.Mt_Rd))      + mom_ac  .unitB
                , "My_Rd:"      + String.Format("{0:0.##}", mom_ac  .toUnit(stateVisitor.calc.My_Rd))      + mom_ac  .unitB
                , "Mz_Rd:"      + String.Format("{0:0.##}", mom_ac  .toUnit(stateVisitor.calc.Mz_Rd))      + mom_ac  .unitB
                , "Mcr:"        + String.Format("{0:0.##}", mom_ac  .toUnit(stateVisitor.calc.Mcr))        + mom_ac  .unitB
                , "Ncr_y:"      + String.Format("{0:0.##}", force_ac.toUnit(stateVisitor.calc.Ncr_y))      + force_ac.unitB
                , "Ncr_z:"      + String.Format("{0:0.##}", force_ac.toUnit(stateVisitor.calc.Ncr_z))      + force_ac.unitB
                , "psi_y:"      + String.Format("{0:0.####}", stateVisitor.calc.psi_y)
                , "Cmy:"        + String.Format("{0:0.####}", stateVisitor.calc.Cmy)
                , "Cmz:"        + String.Format("{0:0.####}", stateVisitor.calc.Cmz)
                , "CmLT:"       + String.Format("{0:0.####}", stateVisitor.calc.CmLT)
                , "chi_y:"      + String.Format("{0:0.####}", stateVisitor.calc.chi_y)
                , "chi_z:"      + String.Format("{0:0.####}", stateVisitor.calc.chi_z)
                , "chi_LT_mod:" + String.Format("{0:0.####}", stateVisitor.calc.chi_LT_mod)
                , "kyy:"        + String.Format("{0:0.####}", stateVisitor.calc.kyy)
                , "kzz:"        + String.Format("{0:0.####}", stateVisitor.calc.kzz)
                , "kyz:"        + String.Format("{0:0.####}", stateVisitor.calc.kyz)
                , "kzy:"        + String.Format("{0:0.####}", stateVisitor.calc.kzy)};

            // One ';'-joined string per beam.
            string strdet = String.Join(";",details);
            model_util.details.Add(strdet);
          }

        }

        // keep-alives for all generated febio objects
        GC.KeepAlive(fe_elem);
        // Keeps the element objects reachable until this element's work is done.
        GC.KeepAlive(vElem);
        GC.KeepAlive(stateVisitor);
        GC.KeepAlive(checkAlgo);
      }

      // With 25 class 4 sections, msg holds 20 element lines and then this total.
      if (class4_cnt > class4_max_display)
      {
          msg += "In total there were " + class4_cnt.ToString() + " cross sections of class 4.\n";
      }

      // keep-alives for febio objects that would otherwise be invalidated by the GC
      GC.KeepAlive(bckl);
      // Keeps the shared visitor, buckling calculator and response objects reachable until every
      // element is checked.
      GC.KeepAlive(av);
      GC.KeepAlive(resp_res);
      GC.KeepAlive(dsp_res);
    }
  }
}
