/*
 * Computes force flow lines on the shells of an analysed model and outputs them as a Grasshopper
 * line tree. RegisterInputParams fixes eight input slots, and SolveInstance reads them back by
 * index, so the two must stay in step. SolveInstance turns each source into a line crossing the
 * shell and gathers the force directions, their positions and the tolerances. It converts the
 * length to base units and the angles to radians, then hands everything to ForceFlowLines.Solve
 * together with the model's superposed load-case results. The three-level result is written to a
 * tree under the model's target path, and the model is passed on unchanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper;
using Grasshopper.Kernel;
using Quadaria.Geometry;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Models;
using Quadaria.Properties;
using Quadaria.Results;
using Quadaria.Utilities;

using Rhino.Geometry;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace Quadaria.GHopper.Results.Deprecated
{
    /// <summary>
    /// Grasshopper component whose static defaults below seed the optional inputs and also serve as
    /// fallbacks when an input stays empty.
    /// </summary>
    public class Component_ForceFlowLines_GUI_0_OBSOLETE : GH_Component
    {
        /// <summary>
        /// Layer position 0 is the mid-plane between -1 (lower side) and +1 (upper side).
        /// </summary>
        private static readonly int default_layer_pos = 0;

        /// <summary>
        /// Segment length in metres; SolveInstance converts it to base units.
        /// </summary>
        private static readonly double default_max_sec_len = 0.5;
        /// <summary>
        /// Angle tolerance in degrees; the default 5 becomes about 0.0873 rad after Utils.ToRad.
        /// </summary>
        private static readonly double default_dAtol = 5;
        /// <summary>
        /// Deviation in degrees; 0 leaves the displayed lines on the flow lines themselves.
        /// </summary>
        private static readonly double default_theta = 0;

        public Component_ForceFlowLines_GUI_0_OBSOLETE()
            : base(
                "Force Flow Lines on Shells (CyveBex)",
                "ShellForceFlow",
                "Returns force flow line in shell in the global direction provided at intersection point of given line with shell. "
                + "The considered loadcase is that set at the nearest upstream ModelView-component.",
                CategoryName.name(),
                SubCategoryName.results())
        { }

        /// <summary>
        /// Grasshopper matches saved definitions to this component by this GUID, so changing it
        /// stops existing files from finding the component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{44395D06-6604-4BEB-8AC6-7CDB95CEA4A6}");


        /// <summary>
        /// A hidden component stays out of the toolbar but still loads where a definition already
        /// uses it.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override Bitmap Icon
        {
            get
            {
                return Resources.ShellForceFlowLines;
            }
        }

        protected override void
        RegisterInputParams(GH_InputParamManager pManager)
        {
            // Used here only to put the metre unit label into the segment-length name and
            // description.
            UnitConversion unit = Quadaria.Utilities.UnitsConversionFactory.Conv().m();

            pManager.AddParameter(
                new Param_Model(),
                "Analyzed model",
                "Model",
                "Model with calculated displacements",
                GH_ParamAccess.item);

            pManager.AddNumberParameter(
                "Layer", "Layer",
                "Layer for which stresses/strains shall be calculated. "
                + "-1 designates the lower, +1 the upper side of the shell.",
                GH_ParamAccess.item, default_layer_pos);

            // Slots are numbered in registration order: 0 model, 1 layer, 2 directions, 3
            // positions, 4 sources, 5 segment length, 6 angle, 7 theta. Each
            // Params.Input[i].Optional must follow the AddParameter call for that same slot.
            Params.Input[1].Optional = true;

            pManager.AddVectorParameter("Global Force Directions", "ForceDirs",
                "List of global directions of force for which flow lines"
                + " shall be generated. Get projected to elements in case of curved shell geometry and then renders approximate results.",
                GH_ParamAccess.list);

            pManager.AddVectorParameter("Global Force Direction Position", "ForceDirPos",
                "List of points where force directions are given." +
                "The force direction selected for an element is equal to the direction closest to the element center.",
                GH_ParamAccess.list);

            // Positions may be left empty; SolveInstance then supplies a single origin point.
            Params.Input[3].Optional = true;

            pManager.AddGenericParameter("List of sources of force flow lines (Lines|Points)",
                "Sources", "List of lines that intersect the shell or points close to it that define the source of a force flow line.",
                GH_ParamAccess.list);

            pManager.AddNumberParameter(
                string.Format("Segment Length {0}", unit.unitB), "Seg-L",
                string.Format("Approximate length of the segments of the stream lines {0}.", unit.unitB),
                GH_ParamAccess.item, default_max_sec_len);

            Params.Input[5].Optional = true;

            pManager.AddNumberParameter(
                "dA", "dA",
                "Approximate maximum angle between the segments of the stream lines [deg].",
                GH_ParamAccess.item, default_dAtol);

            Params.Input[6].Optional = true;

            pManager.AddNumberParameter(
                "Theta", "Theta",
                "Angular deviation of displayed lines from flow lines [deg].",
                GH_ParamAccess.item, default_theta);

            Params.Input[7].Optional = true;
        }

        protected override void
        RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(
                new Param_Model(),
                "Analyzed model",
                "Model",
                "Model with calculated displacements");

            // register additional result ports
            pManager.Register_LineParam(
                "Line",
                "Line",
                "flow lines resulting from the superposition of load-cases as prescribed in the ModelView-component.");
        }

        protected override void
        SolveInstance(IGH_DataAccess DA)
        {
            UnitConversion UC_disp = Quadaria.Utilities.UnitsConversionFactory.Conv().m();

            // collect data
            GH_Model gh_mdl = null;
            DA.GetData(0, ref gh_mdl);
            if (gh_mdl == null) return;

            // collect data
            List<IGH_Goo> src_list = new List<IGH_Goo>();
            // Sources are required; without them the solve returns before any output is set.
            if (!DA.GetDataList(4, src_list)) return;

            // construct crp_data
            List<Line3> crv_src_list = new List<Line3>();
            // Built once per solve and used to turn point sources into lines that cross the shell.
            VicinityMesh vicinity = new VicinityMesh(gh_mdl.Value);

            foreach (IGH_Goo src in src_list)
            {
                Point3 pt = default(Point3);
                Line3 ln = default(Line3);

                // A value that converts to a line is used as is; only when that fails is it tried
                // as a point.
                if (GHUtils.convert(src, ref ln))
                    crv_src_list.Add(ln);
                else if (GHUtils.convert(src, ref pt))
                {
                    // A point for which no intersection line is found is dropped without a
                    // message.
                    if (vicinity.IntersectionLine(pt, out ln))
                        crv_src_list.Add(ln);
                }
                else
                {
                    // One source that is neither a line nor a point aborts the whole solve, so
                    // both outputs stay empty.
                    AddRuntimeMessage(
                        GH_RuntimeMessageLevel.Error,
                        string.Format("Value {0}: Input plug Source: could not convert value to point or line.",
                                      DA.Iteration));
                    return;
                }
            }

            // force directions - global coordinates
            List<GH_Vector> nfTup_list = new List<GH_Vector>();

            // Force directions are required; an empty list ends the solve with no output.
            if (!DA.GetDataList(2, nfTup_list))
                return;

            List<Vector3> nfTup = FromGH.Values(nfTup_list);

            // force directions positions - global coordinates
            List<GH_Point> nfPts_list = new List<GH_Point>();
            // With no positions, one origin point is used, so the positions list handed to the
            // solver is never empty.
            if (!DA.GetDataList(3, nfPts_list))
                nfPts_list.Add(new GH_Point(new Point3d(0.0, 0.0, 0.0)));

            List<Point3> nfPts = FromGH.Values(nfPts_list);

            double ln_seg_len = default_max_sec_len;
            DA.GetData(5, ref ln_seg_len);

            // Converts the metre value to base units, for example the default 0.5.
            ln_seg_len = UC_disp.toBase(ln_seg_len);

            double dAtol = default_dAtol;
            DA.GetData(6, ref dAtol);
            // Degrees to radians, e.g. 5° → 0.0873 rad; theta below is converted the same way.
            dAtol = Utils.ToRad(dAtol);

            double theta = default_theta;
            DA.GetData(7, ref theta);
            theta = Utils.ToRad(theta);

            double layer_position = default_layer_pos;
            DA.GetData(1, ref layer_position);

            // Caps the number of lines generated per element; the value comes from the INI key,
            // with 500 passed as the default argument.
            int maxLinesPerElem = INIReader.Instance().asInt("maximum_mesh_lines_per_element", 500);

            // pass data to post processor

            List<List<List<Line3>>> res;

            try
            {
                // Works on the model's lc_super_model_results, the load-case superposition chosen
                // upstream, and fills res as a three-level list.
                ForceFlowLines.Solve(gh_mdl.Value, layer_position, nfTup, nfPts, crv_src_list,
                                     ln_seg_len, dAtol, theta, maxLinesPerElem,
                                     gh_mdl.Value.lc_super_model_results,
                                     out res);
            }
            catch (Exception ex)
            {

                // Any solver exception becomes an error tagged with the iteration number, and no
                // output is set for that iteration.
                string msg = "Model of iteration #" + DA.Iteration + ": " + ex.Message;
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, msg);
                return;
            }

            // convert the output to Grasshopper types
            DataTree<GH_Line> outLines = new DataTree<GH_Line>();

            // Each innermost list gets its own branch: target path {0} with li = 2 and gi = 1
            // gives {0;2;1}.
            GH_Path grpath = DA.ParameterTargetPath(0);
            for (int li = 0; li < res.Count; li++)
            {
                GH_Path lpath = grpath.AppendElement(li);

                for (int gi = 0; gi < res[li].Count; gi++)
                {
                    GH_Path gpath = lpath.AppendElement(gi);
                    for (int ln = 0; ln < res[li][gi].Count; ln++)
                    {
                        outLines.Add(new GH_Line(ToRhino.Convert(res[li][gi][ln])), gpath);
                    }
                }
            }

            // The same input model object is passed on as output 0.
            DA.SetData(0, gh_mdl);
            DA.SetDataTree(1, outLines);
        }
    }
}
