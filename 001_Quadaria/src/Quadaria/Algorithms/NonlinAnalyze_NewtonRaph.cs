/*
 * Runs an incremental Newton-Raphson nonlinear analysis on a copy of the model. Afterwards it
 * builds a text table of the solver's step information and keeps the load factors of steps below
 * the equilibrium tolerance. It also records the maximum displacement and elastic energy for each
 * load case.
 */
using System.Collections.Generic;
using Quadaria.Models;
using feb;
using System;
using Quadaria.Supports;
using Model = Quadaria.Models.Model;

namespace Quadaria.Algorithms
{
    public static class NonlinAnalyze_NewtonRaph {
        public static void solve(Model in_model, int n_load_steps, int n_load_inc,
      int max_equi_iter, double equi_tol,
      int max_limit_iter, double limit_tol,
      out List<double> lc_max_disp, out List<double> lc_elastic_energy,
      out List<double> lambdas, out string info, out Model model) {
            model = in_model.Clone();
            model.deepCloneFEModel();
            // The constructor takes equi_tol before max_equi_iter and limit_tol before
            // max_limit_iter, unlike the order of solve's parameters, with n_load_inc between the
            // two pairs.
            DeformBisec deform = new DeformBisec(model.febmodel,
                n_load_steps, equi_tol, max_equi_iter,
                n_load_inc, limit_tol, max_limit_iter);
            Response res = new Response(deform);
            Quadaria.Utilities.Utils.handleError(res.updateMemberForces(), deform);
            lambdas = new List<double>();
            info = "    Factor |      Step |      Iter | Disp.Err. | Force Err. \n";
            info += "------------------------------------------------------------\n";
            foreach (SolutionInfo it in deform.solutionInfo()) {
                List<string> vals = new List<string>();
                // Numbers use the 0.000E+00 format, e.g. 12.5 prints as 1.250E+01, and each is
                // padded to 10 characters.
                vals.Add(it.load_fac.ToString("0.000E+00"));
                vals.Add((it.load_step_ind + 1).ToString("#"));
                vals.Add(it.n_iter.ToString("#"));
                vals.Add(it.disp_err_rel.ToString("0.000E+00"));
                vals.Add(it.force_err_rel.ToString("0.000E+00"));
                foreach (string val in vals)
                    info += val.PadLeft(10) + " |";
                info += "\n";
                // Steps that fail equi_tol still appear in info but add no load factor to lambdas.
                if (it.overall_err < equi_tol)
                    lambdas.Add(it.load_fac);
            }
            lc_max_disp = new List<double>();
            lc_elastic_energy = new List<double>();
            // Loops over in_model.numLC; state(i) selects the FE state of load case i for the
            // energy integration.
            for (int i = 0; i < in_model.numLC; ++i) {
                double elastic_energy;
                double max_disp = res.maxDisplacement(i);
                lc_max_disp.Add(max_disp);
                EnergyNumericIntegrationVisitor energy =
                    new EnergyNumericIntegrationVisitor(model.febmodel,
                  2, model.febmodel.state(i), i);
                energy.visit(model.febmodel);
                elastic_energy = energy.elasticEnergy();
                lc_elastic_energy.Add(elastic_energy);
            }
            // The nonlinear results are copied back into the Quadaria model before it is returned.
            model.fe2model_update_NII();
            model.result_type = ResultType.LoadInc.ToString();
            GC.KeepAlive(deform);
            GC.KeepAlive(res);
        }
    }
}
