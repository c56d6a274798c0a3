/*
 * Runs a dynamic-relaxation nonlinear analysis on a copy of the model. It then formats the
 * solver's per-step information into info and collects the load factors of steps within tolerance.
 * It also reads the maximum displacement and elastic energy per load case and copies the nonlinear
 * results back into the model.
 */
using feb;
using Quadaria.Models;
using System;
using System.Collections.Generic;
using Quadaria.Supports;
using Model = Quadaria.Models.Model;

namespace Quadaria.Algorithms
{
    public static class NonlinAnalyze_DynamicRelax {
        public static void solve(
            Model in_model,
            int n_load_steps,
            int n_load_inc,
            int max_equi_iter, double equi_tol,
            int max_limit_iter, double limit_tol,
            double step_size_fac,
            out List<double> lc_max_disp,
            out List<double> lc_elastic_energy,
            out List<double> lambdas,
            out string info, out Model model) {
            model = in_model.Clone();
            model.deepCloneFEModel();
            // Consistent tangent, alpha_l 0.5 and adaptive steps are fixed; only c_rel comes from
            // the caller, as step_size_fac.
            bool use_cons_tang = true;
            double alpha_l = 0.5;
            double c_rel = step_size_fac;
            bool adapt_step = true;
            DynamicRelax deform = new DynamicRelax(model.febmodel, n_load_steps,
            n_load_inc, max_equi_iter, equi_tol, max_limit_iter, limit_tol,
            use_cons_tang, alpha_l, c_rel, adapt_step);
            Response res = new Response(deform);
            Quadaria.Utilities.Utils.handleError(res.updateMemberForces(), deform);
            lambdas = new List<double>();
            info = "    Factor |      Step |      Iter | Disp.Err. | Force Err. \n";
            info += "------------------------------------------------------------\n";
            foreach (SolutionInfo it in deform.solutionInfo()) {
                List<string> vals = new List<string>();
                vals.Add(it.load_fac.ToString("0.000E+00"));
                // Step indices are shown one-based; an iteration count of 0 renders as an empty
                // cell under the "#" format.
                vals.Add((it.load_step_ind + 1).ToString("#"));
                vals.Add(it.n_iter.ToString("#"));
                vals.Add(it.disp_err_rel.ToString("0.000E+00"));
                vals.Add(it.force_err_rel.ToString("0.000E+00"));
                foreach (string val in vals)
                    info += val.PadLeft(10) + " |";
                info += "\n";
                // Example: with equi_tol 1e-6, a step with overall error 4e-7 adds its load factor
                // and one with 2e-6 does not.
                if (it.overall_err < equi_tol)
                    lambdas.Add(it.load_fac);
            }
            lc_max_disp = new List<double>();
            lc_elastic_energy = new List<double>();
            // Gives one entry per load case of in_model, in load-case order, in both the
            // displacement and energy lists.
            for (int i = 0; i < in_model.numLC; ++i) {
                double max_disp = res.maxDisplacement(i);
                lc_max_disp.Add(max_disp);
                EnergyNumericIntegrationVisitor energy =
                    new EnergyNumericIntegrationVisitor(model.febmodel,
                    2, model.febmodel.state(i), i);
                energy.visit(model.febmodel);
                double elastic_energy = energy.elasticEnergy();
                lc_elastic_energy.Add(elastic_energy);
            }
            // Results are copied back before the result type is set to load increments.
            model.fe2model_update_NII();
            model.result_type = ResultType.LoadInc.ToString();
            GC.KeepAlive(deform);
            GC.KeepAlive(res);
        }
    }

}
