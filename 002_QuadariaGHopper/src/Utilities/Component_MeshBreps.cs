/*
 * Collects Breps, inclusion points and meshing settings from Grasshopper, normalises them and
 * hands them to MeshBreps.solve. The solver returns the meshes, an info text and a message text.
 * Before the call, the mesh size is converted from the user's length unit to the base unit, the
 * snap size is derived from it, and the edge refinement factor is clamped. A non-empty solver
 * message is shown as a warning, and the outputs are still written.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Rhino.Geometry;

using Quadaria.Utilities;

namespace Quadaria.GHopper.Utilities
{
    /// <summary>
    /// Meshes Rhino Breps.
    /// </summary>
    public class Component_MeshBreps : GH_Component
    {
        public Component_MeshBreps() : base(" Mesh Breps (CyveBex)", "Mesh Breps",
              "Meshes multiple Breps. Allows to include manifold edges and points.",
              CategoryName.name(),
              SubCategoryName.utilities()) { }
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        public override Guid ComponentGuid => new Guid("{c9bf8fd5-cff5-41e8-b957-d9338b581e0f}");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.mMesh_Analyse;

        #region IO
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Only used to append the unit label to the MRes description.
            UnitConversion fuc = UnitsConversionFactory.Conv().base_length;
            pManager.AddBrepParameter("Brep", "Brep", "Breps or surfaces to mesh", GH_ParamAccess.list);
            Params.Input[0].Optional = true;
            pManager.AddPointParameter("Inclusion Points", "IPts", "Points to include into the mesh", GH_ParamAccess.list);
            Params.Input[1].Optional = true;
            pManager.AddNumberParameter("Mesh Resolution", "MRes", "Target mesh size " + fuc.unitB, GH_ParamAccess.item, 1.0);
            Params.Input[2].Optional = true;
            pManager.AddNumberParameter("Edge Refinement Factor", "ERef", "Resolution refinement at Brep edges.", GH_ParamAccess.item, 0.67);
            Params.Input[3].Optional = true;
            pManager.AddBooleanParameter("Point Reduction", "PRed", "Optional reduction of points at narrowing UV-spaces. " +
              "Disabling point reduction results in a much faster output but mesh vertices may have a greater difference of density", GH_ParamAccess.item, false);
            pManager.AddNumberParameter("Smoothing Step Size", "SStep", "Smoothing step size for each " +
              "iteration ('0' means no smoothing)\nNote that mesh smoothing can result self-overlapping meshes at inclusion points!", GH_ParamAccess.item, 0.0);
            Params.Input[5].Optional = true;
            pManager.AddIntegerParameter("Smoothing Iterations", "SIter", "Smoothing iterations ('0' means no smoothing)\n" +
              "Note that mesh smoothing can result self-overlapping meshes at inclusion points!", GH_ParamAccess.item, 5);
            Params.Input[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_MeshParam("Mesh", "Mesh", "Output Mesh", GH_ParamAccess.list);
            pManager.Register_StringParam("Info", "Info", "Output stats", GH_ParamAccess.item);
        }
        #endregion
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            UnitConversion muc = UnitsConversionFactory.Conv().base_length;
            // input
            List<Brep> breps = new List<Brep>(); DA.GetDataList("Brep", breps);
            List<Point3d> incl_pts = new List<Point3d>(); DA.GetDataList(1, incl_pts);
            double target_mesh_size = 1.0; DA.GetData(2, ref target_mesh_size);
            // The mesh size is entered in the user's unit and converted to the base length unit
            // before it reaches the solver.
            target_mesh_size = muc.toBase(target_mesh_size);
            // collect field data
            int point_reduction = 0;
            bool point_reduction_in = false; DA.GetData(4, ref point_reduction_in);
            // The solver takes point reduction as an integer flag: 1 when enabled and 0 otherwise.
            if (point_reduction_in) { point_reduction = 1; }
            // The local initial values here and below only survive if GetData yields nothing.
            // Otherwise the registered input defaults (0.0, 5, 0.67) apply.
            double step_s = 0.5; DA.GetData(5, ref step_s);
            int n_smoo = 0; DA.GetData(6, ref n_smoo);
            double edge_ref = 2.0 / 3.0;
            DA.GetData(3, ref edge_ref);
            // The factor is held in the range 0.1 to 1.0, with a warning each time it is changed:
            // 0.05 becomes 0.1 and 1.5 becomes 1.0.
            if (edge_ref < 0.1)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Invalid Input. Edge Refinement Factor must be larger than 0.1. Get best result at 0.666");
                edge_ref = 0.1;
            }
            if (edge_ref > 1.0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Invalid Input. Edge Refinement Factor must be smaller than or equal to 1.0. Get best result at 0.666");
                edge_ref = 1.0;
            }
            // The snapping distance is half the converted target size, e.g. a base-unit size of
            // 2.0 gives 1.0.
            double snap_size = target_mesh_size * 0.5;
            // The absolute tolerance of the active Rhino document is passed to the solver
            // unchanged.
            double abs_tol = DocumentTolerance();
            // execute
            MeshBreps.solve(breps, incl_pts, target_mesh_size,
              point_reduction,
              edge_ref,
              snap_size,
              abs_tol,
              step_s,
              n_smoo,
            // output
              out string runtime_message, out string Info, out List<Rhino.Geometry.Mesh> Mesh);
            // A non-empty solver message is reported as a warning but does not stop the outputs
            // from being set.
            if (runtime_message != string.Empty) { AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, runtime_message); }
            DA.SetDataList("Mesh", Mesh);
            DA.SetData("Info", Info);
        }
    }
}
