/*
 * Computes a large-deformation shape for a copy of the model and makes it the model's new
 * geometry. A FormFinder replaces the FE model with its deformed result. Node positions and
 * membrane mesh vertices are then copied from that result, and local point loads are rotated into
 * the global frame of the deformed nodes.
 */
using feb;
using Quadaria.Algorithms;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Loads;
using Quadaria.Models;
using Model = Quadaria.Models.Model;

namespace Quadaria.Algorithms
{
    public static class LargeDeform
    {
        public static void solve(
            Model in_model,
            double target_disp,
            int number_of_increments,
            out double max_disp,
            out Model model)
        {
            model = in_model.Clone();
            model.deepCloneFEModel();
            // setup the solver
            FormFinder fe_formfinder = new FormFinder(model.febmodel, number_of_increments);
            // A negative target_disp leaves the form finder without a target deflection.
            if (target_disp >= 0.0)
                fe_formfinder.targetDeflection(target_disp);
            // An exception and a null result are both reported with the same message.
            try { model.febmodel = fe_formfinder.findForm(); } catch
            { throw new System.Exception("Could not calculate deformed model. Use the component 'Analyze' to get details."); }
            if (model.febmodel == null)
                throw new System.Exception("Could not calculate deformed model. Use the component 'Analyze' to get details.");
            max_disp = fe_formfinder.maxTotDeflection();
            model.cloneVertexPosition();
            int n = 0;
            // Quadaria nodes and FE nodes are assumed to share the same order.
            for (int i = 0; i < model.nodes.Count; ++i)
            {
                Node node = model.febmodel.node(i);
                model.nodes[n].pos.X = node.x();
                model.nodes[n].pos.Y = node.y();
                model.nodes[n].pos.Z = node.z();
                model.nodes[n].pos_disp = model.nodes[n].pos;
                ++n;
            }
            model.cloneElements();
            foreach (ModelElement me in model.elems)
            {
                ModelMembrane mm = me as ModelMembrane;
                if (mm != null)
                {
                    int index_node = 0;
                    // Vertices are written in node_inds order, so vertex k takes the new position
                    // of the k-th node index.
                    foreach (int ni in mm.node_inds)
                        mm.mesh.SetVertex(index_node++, model.nodes[ni].pos);
                }

            }

            model.clonePointLoads();
            foreach (PointLoad p in model.ploads)
            {
                if (p.local)
                {
                    // Force and moment are transformed separately, each passed as three components
                    // at the load's node and read back into the same fields.
                    Vec3d trans_force = fe_formfinder.transformToGlobal(model.febmodel,
                                                                        p.node_ind, p.force.X,
                                                                        p.force.Y, p.force.Z);
                    p.force.X = trans_force.x();
                    p.force.Y = trans_force.y();
                    p.force.Z = trans_force.z();

                    Vec3d trans_moment =
                        fe_formfinder.transformToGlobal(model.febmodel, p.node_ind, p.moment.X,
                                                        p.moment.Y, p.moment.Z);
                    p.moment.X = trans_moment.x();
                    p.moment.Y = trans_moment.y();
                    p.moment.Z = trans_moment.z();
                }
                // Applied to every load, including the ones that were already global.
                p.makeGlobal();
            }
            model.result_type = ResultType.LoadCase.ToString();
            // The form finder stays reachable until here, so it is not finalized while its results
            // are in use.
            System.GC.KeepAlive(fe_formfinder);
        }
    }
}
