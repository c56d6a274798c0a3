/*
 * Runs an arc-length nonlinear analysis on a copy of the model and reports its progress. The
 * solver's per-step information becomes a text table in info, and the load factors of steps that
 * reached equilibrium are collected. For each load case, the maximum displacement and elastic
 * energy are also read.
 */
using System.Collections.Generic;
using Quadaria.Models;
using feb;
using System;
using Quadaria.Supports;
using Model = Quadaria.Models.Model;

namespace Quadaria.Algorithms
{
    public static class NonlinAnalyze_ArcLength {
        public static void solve(Model in_model, int n_load_steps, double init_loadfac,
      int max_equi_iter, int target_equi_iter, double equi_tol,
      int max_load_inc, out List<double> lc_max_disp,
      out List<double> lc_elastic_energy, out List<double> lambdas,
      out string info, out Model model) {
            model = in_model.Clone();
            model.deepCloneFEModel();
            bool disp_ctrl_flag = true;
            // Zero selects an initial load factor of 0.2; any other value, negative included, is
            // passed unchanged.
            if (init_loadfac == 0.0)
                init_loadfac = 0.2;
            ArcLength deform = new ArcLength(model.febmodel, n_load_steps, equi_tol,
                            max_equi_iter, target_equi_iter,
                            max_load_inc, init_loadfac, disp_ctrl_flag);
            Response res = new Response(deform);
            Quadaria.Utilities.Utils.handleError(res.updateMemberForces(), deform);
            lambdas = new List<double>();
            // Each row has five columns, each padded to width 10 and followed by " |". For
            // example, 0.00125 prints as 1.250E-03, and under the "#" format a value of 0 prints
            // as an empty string.
            info = "    Factor |      Step |      Iter | Disp.Err. | Force Err. \n";
            info += "------------------------------------------------------------\n";
            foreach (SolutionInfo it in deform.solutionInfo()) {
                List<string> vals = new List<string>();
                vals.Add(it.load_fac.ToString("0.000E+00"));
                // The step index is shown one-based.
                vals.Add((it.load_step_ind + 1).ToString("#"));
                vals.Add(it.n_iter.ToString("#"));
                vals.Add(it.disp_err_rel.ToString("0.000E+00"));
                vals.Add(it.force_err_rel.ToString("0.000E+00"));
                foreach (string val in vals)
                    info += val.PadLeft(10) + " |";
                info += "\n";
                // Only steps whose overall error is below equi_tol add their load factor to
                // lambdas.
                if (it.overall_err < equi_tol)
                    lambdas.Add(it.load_fac);
            }
            lc_max_disp = new List<double>();
            lc_elastic_energy = new List<double>();
            // The number of load cases comes from in_model, not from the clone.
            for (int i = 0; i < in_model.numLC; ++i) {
                double max_disp = res.maxDisplacement(i);
                lc_max_disp.Add(max_disp);
                EnergyNumericIntegrationVisitor energy =
                new EnergyNumericIntegrationVisitor(model.febmodel, 2, model.febmodel.state(i), i);
                energy.visit(model.febmodel);
                double elastic_energy = energy.elasticEnergy();
                lc_elastic_energy.Add(elastic_energy);
            }
            // The nonlinear results are copied back into the Quadaria model before the result type
            // is set.
            model.fe2model_update_NII();
            model.result_type = ResultType.LoadInc.ToString();
            GC.KeepAlive(deform);
            GC.KeepAlive(res);
        }
    }
}
