/*
 * Computes eigenvalues and eigenmodes of a copy of the model with all loads cleared. If max_iter
 * is positive, the load-case count is set to shapes_num, and an Eigenform task runs for modes
 * from_shape_ind through from_shape_ind + shapes_num - 1. The model is switched to eigenmode
 * results in either case.
 */
using System.Collections.Generic;
using feb;
using Quadaria.Models;
using Quadaria.Utilities;
using Model = Quadaria.Models.Model;

namespace Quadaria.Algorithms
{
    public static class EigenModes
    {
        public static void solve
       (
           Model in_model, // input model
           int from_shape_ind,
           int shapes_num,
           int max_iter,
           double eps,
           int sign,
           out List<double> eigen_vals,
           out Model model,
           out string msg
       )
        {
            msg = string.Empty;
            eigen_vals = new List<double>();
            model = in_model.Clone();
            model.deepCloneFEModel();
            model.clearLoads();
            if (from_shape_ind < 1)
            {
                throw new System.Exception("First index of eigen-modes has to be " +
                      "larger than 0. You chose " + from_shape_ind.ToString());
            }
            Response response = null;
            Eigenform eigtask = null;
            VectReal eigenval_vec = new VectReal();
            if (max_iter > 0)
            {
                double fac = 1.0;
                // Example: shapes_num 4 gives four eigenmode load cases, matching the four modes
                // requested below.
                model.setNumberOfLoadcases(ResultType.EigenMode.ToString(), shapes_num);
                eigtask = new Eigenform(model.febmodel,
                                        from_shape_ind,
                                        from_shape_ind + shapes_num - 1,
                                        max_iter, eps, sign, fac);
                model.febmodel.touch();
                response = new Response(eigtask);
                Quadaria.Utilities.Utils.handleError(response.updateMemberForces(), eigtask);
                eigenval_vec = eigtask.eigenvalues();
            }
            model.syncNumberOfLoadcases(ResultType.EigenMode.ToString());
            // At most shapes_num eigenvalues are copied; with max_iter 0 the list stays empty.
            for (int i = 0; i < System.Math.Min(eigenval_vec.Count, shapes_num); i++)
                eigen_vals.Add(eigenval_vec[i]);
            model.result_type = ResultType.EigenMode.ToString();
            model.setLoadCaseFactors(0, new List<double> { 1.0 });
            // Native-backed objects stay reachable until the end of the method, so their
            // finalizers cannot run early.
            System.GC.KeepAlive(eigenval_vec);
            System.GC.KeepAlive(eigtask);
            System.GC.KeepAlive(response);
        }
    }
}
