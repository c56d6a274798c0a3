/*
 * Computes natural vibration modes, frequencies, modal masses and participation factors for a copy
 * of the model with its loads cleared. A NaturalVibe task runs only for a positive max_iter. Every
 * output is then read from that task or, if it did not run, left empty. Either way, the model is
 * switched to vibration-mode results with one load-case factor of 1.0.
 */
using System.Collections.Generic;
using System.Linq;
using feb;
using Quadaria.Geometry;
using Quadaria.Models;
using Quadaria.Results;
using Quadaria.Supports;
using Quadaria.Utilities;
using Model = Quadaria.Models.Model;

namespace Quadaria.Algorithms
{
    public static class NaturalVibes
    {
        public static void solve
       (
           Model in_model, // input model
           int from_shape_ind,
           int shapes_num,
           int max_iter,
           double eps,
           List<double> disp,
           EigenShapesScalingType scaling,
           out List<double> nat_frequencies,
           out List<double> modal_masses,
           bool with_lumped_masses,
           out List<Vector3> lumped_masses,
           out List<Vector3> participation_facs,
           out List<double> participation_facs_disp,
           out Model model
       )
        {
            model = in_model.Clone();
            model.deepCloneFEModel();
            model.clearLoads();

            if (from_shape_ind < 1)
            {
                throw new System.Exception("First index of vibration-modes has to be " +
                      "larger than 0. You chose " + from_shape_ind.ToString());
            }

            NaturalVibe natvibtask = null;
            Response response = null; VectReal eigenval_vec = new VectReal();
            VectReal partCoeff_R = new VectReal(); ; VectReal modalMass;
            VectVec3d partCoeff;

            if (max_iter > 0)
            {
                // Sign and factor are fixed here rather than passed in, unlike in the eigenmode
                // and buckling solvers.
                int sign = 1; double fac = 1.0;
                natvibtask = new NaturalVibe(model.febmodel,
                    from_shape_ind, from_shape_ind + shapes_num - 1,
                                             max_iter, eps, sign, fac);
                // The scaling option is passed as its integer enum value.
                natvibtask.setResultScaling((int)scaling);
                // An empty disp list leaves R unset; otherwise its values are handed to the task,
                // and partCoeff_R is read after the run.
                if (disp.Count != 0)
                    natvibtask.set_R(new VectReal(disp));
                response = new Response(natvibtask);
                Quadaria.Utilities.Utils.handleError(response.updateMemberForces(), natvibtask);
                eigenval_vec = natvibtask.naturalFrequencies();
                partCoeff_R = natvibtask.partCoeff_R();
            }

            model.syncNumberOfLoadcases(ResultType.VibeMode.ToString());
            model.setLoadCaseFactors(0, new List<double> { 1.0 });
            participation_facs_disp = new List<double>();
            foreach (double k in partCoeff_R)
                participation_facs_disp.Add(k);
            // These reads fall back to empty vectors when the task did not run.
            modalMass = natvibtask != null ? natvibtask.modalMass() : new VectReal();
            partCoeff = natvibtask != null ? natvibtask.partCoeff() : new VectVec3d();
            modal_masses = new List<double>(modalMass.Count);
            participation_facs = new List<Vector3>(partCoeff.Count);
            nat_frequencies = new List<double>();
            // The three per-mode lists get one entry per mode up to min(modalMass.Count,
            // shapes_num); e.g. 5 modal masses and shapes_num 3 give three entries each.
            for (int i = 0; i < System.Math.Min(modalMass.Count, shapes_num); i++)
            {
                nat_frequencies.Add(eigenval_vec[i]);
                modal_masses.Add(modalMass[i]);
                participation_facs.Add(new Vector3(partCoeff[i].x(), partCoeff[i].y(), partCoeff[i].z()));
            }

            lumped_masses = new List<Vector3>();
            // Lumped translational masses are gathered only when requested and when the task ran,
            // with one Vector3 for each returned entry.
            if (with_lumped_masses && natvibtask != null)
                lumped_masses.AddRange(natvibtask.nodalLumpedTranslationalMass().Select(lumped_masses_vec => ToSynoRo.Convert(lumped_masses_vec)));
            model.result_type = ResultType.VibeMode.ToString();

            // The task and its native-backed results stay reachable until the end, so they are not
            // finalized early.
            System.GC.KeepAlive(eigenval_vec);
            System.GC.KeepAlive(natvibtask);
            System.GC.KeepAlive(response);
        }
    }
}
