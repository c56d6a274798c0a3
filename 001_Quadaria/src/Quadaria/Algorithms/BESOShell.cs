/*
 * Runs an evolutionary shell topology optimization on a copy of the input model. The selected
 * elements that are membranes are merged into one shell mesh, which a MeshFebBeso procedure, a
 * filter scheme and BESOShell_Algorithm then share. Each iteration does five things in order: it
 * recomputes internal forces, derives element sensitivities for the chosen load cases, steps the
 * algorithm, and writes element activation back to the FE model. It then stores a clone synced
 * from the mesh. The loop ends at max_iter or when the convergence measure drops below conv.
 */
using feb;
using System;
using System.Collections.Generic;
using Quadaria.Elements;
using Quadaria.Models;
using System.Linq;
using Model = Quadaria.Models.Model;

namespace Quadaria.Algorithms
{
    public static class BESOShell
    {

        public static void solve
        (
            Model in_model, // input model
            List<String> elem_ids, // This algorithm is only applicable to shells
            int max_iter,
            double targ_a,
            double er, double ar_max,
            int n_hist, double conv,
            double rmin, double rexp, double soft_kill_factor,
            List<String> load_case_ids,
            ref string info,
            out Model model, out List<Model> model_hist, out List<double> c_hist, out List<double> v_hist
        )
        {
            model_hist = new List<Model>();
            // From here on only the clone and its FE model are changed; in_model is not used
            // again.
            model = in_model.Clone();
            model.deepCloneFEModel();
            model.febmodel.softKillFactor(soft_kill_factor);

            // Get the load case indices
            IEnumerable<int> lcinds = model.lc_combinator.lc_inds(load_case_ids);
            
            Deform deform = new Deform(model.febmodel);
            Response res = new Response(deform);
            Dictionary<int, bool> map = new Dictionary<int, bool>();
            ShellMesh mesh = new ShellMesh();
            List<ModelMembrane> shells = new List<ModelMembrane>();
            List<int> mapped_inds = new List<int>();

            // Create the mesh
            foreach (string elem_id in elem_ids)
            {
                foreach (int ind in model.element_selector.Select(elem_id))
                {
                    // map removes duplicates across all selection strings; an index is marked even
                    // when it is not a membrane, and is then simply skipped.
                    if (!map.ContainsKey(ind))
                    {
                        map[ind] = true;
                        ModelMembrane ms = model.elems[ind] as ModelMembrane;
                        if (ms != null)
                        {
                            shells.Add(ms);
                            // mapped_inds stays parallel to shells and later tells
                            // syncQuadariaModel which model elements the mesh entries belong to.
                            mapped_inds.Add(ind);
                            ShellMesh shell_mesh = ms.feMesh(model);
                            // The combined mesh takes over the native piece, so this wrapper is
                            // set not to free it.
                            shell_mesh.swigCMemOwn = false;
                            mesh.add(shell_mesh);
                        }
                    }
                }
            }

            if (shells.Count == 0)
                throw new Exception("No shells are selected for the BESO procedure.");

            // Must follow the last add and come before the procedure that reads the mesh is built.
            mesh.finalizeConstruction();

            //// Construct FE-Procedures
            BESOShellProcedure.MeshFebBeso PR = new BESOShellProcedure.MeshFebBeso(model.febmodel, mesh, soft_kill_factor);
            BESOShellProcedure.FilterScheme FTR = new BESOShellProcedure.FilterScheme(rmin, rexp);
            BESOShell_Algorithm ALG = new BESOShell_Algorithm(PR, FTR, er, ar_max, targ_a, n_hist);
            
            // For a negative rmin, the value held by the filter scheme is reported in info
            // instead.
            if (rmin < 0.0)
                info += "\nRmin = " + FTR.rmin.ToString();
            //// Execute the algorithm
            for (int iter = 0; iter < max_iter; iter++)
            {
                //// Calculate displacements and internal forces of the (potentially) modified structure
                res.updateMemberForces();
                //// Get the optimization-sensitivity for each element using the data stored in the mesh
                PR.syncElementSensitivity(model.febmodel, lcinds);
                //// Step into the Algorithm
                ALG.step();
                //// Sync the mesh -> feb
                PR.syncElementActivation();
                //// Clone the model and sync with the mesh
                Model mcloned = model.Clone();
                // Example: with max_iter 50 and convergence reached at iter 12, model_hist holds
                // 13 snapshots, and touch is skipped on that last pass.
                PR.syncQuadariaModel(mcloned, mapped_inds);
                model_hist.Add(mcloned);
                if (ALG.convergence_criteria() < conv)
                    break;
                //// Mark the FE-model as modified
                model.febmodel.touch();
            }
            //// Sync with quadaria
            PR.syncQuadariaModel(model, mapped_inds);

            c_hist = ALG.CHistory;
            v_hist = ALG.VHistory;
            
            model.result_type = ResultType.LoadCase.ToString ();

            // Keeps the response and deform objects reachable until here, so their finalizers
            // cannot free native data while the FE model still uses it.
            GC.KeepAlive(res);
            GC.KeepAlive(deform);
        }
    }
}
