/*
 * Grasshopper component that traces iso-lines over the shells of a model from one value per node,
 * starting at sources given by the user. Each source may be a line crossing the shell or a point
 * near it, and points are turned into lines through a VicinityMesh of the model. The segment
 * length, the smoothing flag and a cap read from the INI setting maximum_mesh_lines_per_element go
 * to UserIsoLines.solve together with the values. Its nested result is laid out as a data tree of
 * curves with a matching tree of values, and the input model is passed on to the first output.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq.Expressions;
using System.Security.Policy;
using System.Drawing.Imaging;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Quadaria.Algorithms;
using Quadaria.CrossSections;
using Quadaria.Elements;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Models;
using Quadaria.Geometry;
using Quadaria.Loads;
using Quadaria.Results;
using Quadaria.Supports;
using Quadaria.Utilities;
using Rhino.Geometry;
using Model = Quadaria.Models.Model;

namespace Quadaria.GHopper.Utilities
{
    public class Component_UserIsoLines : GH_Component
    {
        public override Guid ComponentGuid
        {
            get { return new Guid("{BE1AE5DA-73A7-4E92-AF5B-738EB541599E}"); }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.quarternary; }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.UserIsoLines; }
        }

        public Component_UserIsoLines()
            : base("User Iso-Lines (CyveBex)",
                  "UserIsoLines",
                  "Returns iso-lines at intersection point of given line with shell based on user supplied values.",
                  CategoryName.name(),
                  SubCategoryName.utilities())
        { }

        /// <summary>
        /// Default segment length; it goes through toBase just like a supplied value.
        /// </summary>
        static double default_dLtol = 0.5;
        static bool default_smooth = false;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Used here only for the unit label in the Seg-L description.
            UnitConversion units_conversion = UnitsConversionFactory.Conv().m();
            pManager.AddParameter(new Param_Model(), "Model", "Model", "Model with shells", GH_ParamAccess.item);
            pManager.AddNumberParameter("Values", "Vals", "Values used for constructing the iso-lines: one for each node of the model.", GH_ParamAccess.list);
            pManager.AddGenericParameter("List of sources of iso lines (Lines|Points)", "Sources", "List of lines that intersect the shell or points close to it that define the source of a stream line.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Segment Length", "Seg-L", "Approximate length of the segments of the iso-lines " + units_conversion.unitB + ".", GH_ParamAccess.item, default_dLtol);
            pManager.AddBooleanParameter("Smoothing", "Smooth", "If 'true' force flow lines output are splines otherwise lists of straight lines.", GH_ParamAccess.item, default_smooth);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(new Param_Model(), "Model", "Model", "Model with shells");
            pManager.Register_CurveParam("L", "Lines", "Iso-lines: There are two halves per line which meet at the intersection point.");
            pManager.Register_DoubleParam("V", "Value", "Value at the corresponding iso-line. There are two values per iso-line in order to match the structure of the iso-line output.");
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            UnitConversion units_conversion = UnitsConversionFactory.Conv().m();
            GH_Model gh_model = null;
            DA.GetData(0, ref gh_model);
            // Without a model, no output is set for this iteration.
            if (gh_model is null)
                return;

            // source input
            List<IGH_Goo> source_inputs = new List<IGH_Goo>();
            if (!DA.GetDataList(2, source_inputs))
                return;
            // points and lines are mixed together in the input
            List<Quadaria.Geometry.Line3> source_lines = new List<Line3>();
            // Built from the model once per solve so that each point source can be turned into a
            // line with IntersectionLine.
            VicinityMesh surface = new VicinityMesh(gh_model.Value);
            foreach (IGH_Goo inp in source_inputs)
            {
                Quadaria.Geometry.Point3 pt = new Point3();
                Quadaria.Geometry.Line3 ln = new Line3();
                // Line conversion is tried first, and a point is only attempted when that fails. A
                // point for which IntersectionLine returns false is skipped without any message.
                if (GHUtils.convert(inp, ref ln))
                {
                    source_lines.Add(ln);
                }
                else if (GHUtils.convert(inp, ref pt))
                {
                    if (surface.IntersectionLine(pt, out ln))
                        source_lines.Add(ln);
                }
                else
                {
                    // Any input that is neither a line nor a point ends the whole iteration with
                    // an error, even if the other sources were valid.
                    AddRuntimeMessage(
                        GH_RuntimeMessageLevel.Error,
                        "Value " + DA.Iteration.ToString() + ": " +
                        "Input plug Source: could not convert value to point or line.");
                    return;
                }
            }

            // segment length
            double default_L = default_dLtol;
            DA.GetData(3, ref default_L);
            // Applied whether or not Seg-L was supplied, so the default 0.5 is converted as well.
            default_L = units_conversion.toBase(default_L);

            GH_Boolean smooth = new GH_Boolean(default_smooth);
            DA.GetData(4, ref smooth);
            bool smooth_iso_lines = smooth.Value;

            // Cap handed to the solver, read from the INI setting named here.
            int MAX_POLY_SEG = INIReader.Instance().asInt("maximum_mesh_lines_per_element", 500);
            // values
            List<double> vals = new List<double>();
            if (!DA.GetDataList(1, vals))
                return;
            // An empty value list returns before solving, and no output is set.
            if (vals.Count == 0)
                return;
            Model model = gh_model.Value;
            List<List<List<PolyLine3>>> iso_lines;
            List<List<double>> trim_values;
            // A solver exception is reported as an error that names the iteration, and nothing is
            // output.
            try
            {
                UserIsoLines.solve(
                    model,
                    vals,
                    source_lines,
                    default_L,
                    smooth_iso_lines,
                    MAX_POLY_SEG,
                    out iso_lines,
                    out trim_values);
            }
            catch (Exception ex)
            {
                string str = "Model of iteration #" + DA.Iteration.ToString() + ": " + ex.Message;
                AddRuntimeMessage(
                    GH_RuntimeMessageLevel.Error,
                    str);
                return;
            }
            DataTree<GH_Curve> DT_lines = new DataTree<GH_Curve>();
            DataTree<double> DT_vals = new DataTree<double>();
            // Branches are {target path; iteration; i; j}. For target path {0}, iteration 2, i=1
            // and j=0, the path is {0;2;1;0}.
            GH_Path output_path = DA.ParameterTargetPath(0).AppendElement(DA.Iteration);
            for (int i = 0; i < iso_lines.Count; i++)
            {
                GH_Path i_tp = output_path.AppendElement(i);
                for (int j = 0; j < iso_lines[i].Count; j++)
                {
                    GH_Path j_tp = i_tp.AppendElement(j);
                    for (int z = 0; z < iso_lines[i][j].Count; z++)
                        DT_lines.Add(new GH_Curve(ToRhino.Convert(iso_lines[i][j][z])), j_tp);
                    // One value is added per j branch, so each value branch lines up with the
                    // curve branch at the same path.
                    DT_vals.Add(trim_values[i][j], j_tp);
                }
            }
            DA.SetData(0, new GH_Model(model));
            DA.SetDataTree(1, DT_lines);
            DA.SetDataTree(2, DT_vals);

        }

    }
}
