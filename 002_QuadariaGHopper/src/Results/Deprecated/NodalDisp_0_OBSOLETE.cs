/*
 * Hidden Grasshopper component that lists nodal displacements for a list of analyzed models. For
 * each model it takes a clone, runs fe2model on it and checks that displacements exist. It then
 * writes six numbers per node per load case into a tree whose branches are model index, then
 * load-case index, and returns the processed models in input order. Each run posts a remark that a
 * newer version exists.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Quadaria.GHopper.Models;
using Quadaria.Models;
using System;
using System.Collections.Generic;

namespace Quadaria.GHopper.Results.Deprecated
{
    public class NodalDisp_0_OBSOLETE : GH_Component
    {
        public NodalDisp_0_OBSOLETE() : base("Nodal Displacements Deprecated!", "Disp Depr!",
            "Output nodal displacements: " +
            "translations/rotations in global x-, y-, and z-direction; " +
            "rotations about global x-, y- and z-axis.",
            GHopper.Utilities.CategoryName.name(), "ZZZ-Deprecated")
        { }

        public override Guid ComponentGuid
        {
            get { return new Guid("{2BE5D359-3295-43A6-A42C-AB998F99A673}"); }
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override System.Drawing.Bitmap Internal_Icon_24x24 => Properties.Resources.Displacement;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // List access, so every model is handled in one SolveInstance call and gets its own
            // branch index.
            pManager.AddParameter(new Param_Model(), "Model", "Model",
              "input model for which to determine section forces.",
              GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(new Param_Model(), "model with displacements", "Model",
                "Model with displacements calculated");

            pManager.Register_DoubleParam("Nodal displacements", "Disp",
                "Nodal displacements: "+
                "translations (t) and rotations (r) in global x-, y-, and z-direction. "+
                "For all load-cases and elements. Path-structure: Model/Loadcase/Node/{tx, ty, tz, rx, ry, rz}.");
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            this.AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "For this component a newer version is available. Please use that. Outdated Quadaria-components may show strange behavior.");
            List<GH_Model> _model = new List<GH_Model>();
            // If no model list can be read, neither output is set.
            if (DA.GetDataList(0, _model))
            {
                DataTree<double> disp = new DataTree<double>();
                List<Quadaria.GHopper.Models.GH_Model> l3 = new List<Quadaria.GHopper.Models.GH_Model>();
                GH_Path root = DA.ParameterTargetPath(0);    // where in the tree goes the input
                for (int i = 0; i < _model.Count; ++i)
                {
                    // fe2model runs on the object Clone returns, and that same object is what goes
                    // to the model output.
                    Model mdl = _model[i].Value.Clone();
                    mdl.fe2model();
                    // A single model without results stops the run before either output is set, so
                    // models earlier in the list are not output either.
                    if (mdl.febmodel == null || (!mdl.febmodel.displacementsReady()))
                    {
                        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,
                          "There are no calculated results available. "
                          + "Did you forget to calculate the model?");
                        return;
                    }
                    GH_Path subTree = root.AppendElement(i);
                    // Branch root/i/LC holds model i, load case LC.
                    for (int LCindex = 0; LCindex < mdl.lc_combinator.numberOfLoadCases; ++LCindex)
                    {
                        GH_Path subsubTree = subTree.AppendElement(LCindex);
                        for (int NodeIndex = 0; NodeIndex < mdl.febmodel.numberOfNodes(); ++NodeIndex)
                        {
                            feb.NodeState ns = mdl.febmodel.state(LCindex).nodeState(NodeIndex);
                            feb.Vec3d v = ns.disp_trans_global();
                            // Six values per node in the order tx, ty, tz, rx, ry, rz are appended
                            // to one flat branch. Node n occupies positions 6n to 6n+5, so three
                            // nodes give 18 numbers per load-case branch.
                            disp.Add(v.x(), subsubTree); disp.Add(v.y(), subsubTree); disp.Add(v.z(), subsubTree);
                            v = ns.disp_rotat_global();
                            disp.Add(v.x(), subsubTree); disp.Add(v.y(), subsubTree); disp.Add(v.z(), subsubTree);
                        }
                    }
                    GH_Model mlb = new GH_Model(mdl);
                    l3.Add(mlb);
                }

                DA.SetDataList(0, l3);
                DA.SetDataTree(1, disp);
                return;
            }
        }
    }
}
