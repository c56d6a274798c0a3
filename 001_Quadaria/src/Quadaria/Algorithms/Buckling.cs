/*
 * Computes buckling load factors for a copy of the model. A second-order deformation analysis runs
 * first. Then, if max_iter is positive, a feb.Buckling task solves for modes from_shape_ind
 * through from_shape_ind + shapes_num - 1. The model is switched to buckling-mode results whether
 * or not the task ran.
 */
using feb;
using Quadaria.Models;
using Quadaria.Loads;
using System.Collections.Generic;
using Model = Quadaria.Models.Model;

namespace Quadaria.Algorithms {
    public static class Buckling {
        public static void solve
       (
           Model in_model, // input model
           int from_shape_ind,
           int shapes_num,
           int max_iter,
           double eps,
           int sign,
           out List<double> load_factors,
           out Model model,
           out string msg
       ) {
            msg = string.Empty;
            load_factors = new List<double>();
            model = in_model.Clone();
            model.deepCloneFEModel();
            if (from_shape_ind < 1) {
                throw new System.Exception("First index of buckling-modes has to be " +
                      "larger than 0. You chose " + from_shape_ind.ToString());
            }

            DeformThII deform = new DeformThII(model.febmodel);
            Response response = new Response(deform);
            Quadaria.Utilities.Utils.handleError(response.updateMemberForces(), deform);
            double fac = 1.0;
            feb.Buckling btask = null;
            VectReal eigenval_vec = new VectReal();
            if (max_iter > 0) {
                // Example: from_shape_ind 2 and shapes_num 3 request modes 2 to 4.
                btask = new feb.Buckling(model.febmodel,
                                     from_shape_ind, from_shape_ind + shapes_num - 1,
                                     max_iter, eps, sign, fac);
                model.febmodel.touch();
                response = new Response(btask);
                Quadaria.Utilities.Utils.handleError(response.updateMemberForces(), btask);
                eigenval_vec = btask.loadFactors();
            }
            model.syncNumberOfLoadcases(ResultType.BucklingMode.ToString());
            // At most shapes_num factors are returned; with max_iter 0 the vector stays empty, and
            // so does load_factors.
            for (int i = 0; i < System.Math.Min(eigenval_vec.Count, shapes_num); i++)
                load_factors.Add(eigenval_vec[i]);

            model.result_type = ResultType.BucklingMode.ToString();
            model.setLoadCaseFactors(0, new List<double> { 1.0 });
            // Native-backed objects stay reachable until the end, so none is finalized while still
            // in use.
            System.GC.KeepAlive(eigenval_vec);
            System.GC.KeepAlive(btask);
            System.GC.KeepAlive(deform);
            System.GC.KeepAlive(response);
        }
    }
}
