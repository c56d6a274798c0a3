/*
 * Grasshopper component that traces stream lines over the shells of a model, following tangent
 * vectors given per node and starting at sources given by the user. Lines among the sources are
 * taken as they are, and points become lines through a VicinityMesh of the model. The segment
 * length is converted with toBase and the angle limit goes through Utils.ToRad. Both are passed
 * with the vectors and a cap from the INI settings to UserStreamLines.solve. The resulting lines
 * are output as a data tree, and the input model is passed on.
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
    public class Component_UserStreamLines : GH_Component
    {
        public override Guid ComponentGuid
        {
            get { return new Guid("{4CD5ADA6-B8AE-4EE7-9909-DE0FF17FCE37}"); }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.quarternary; }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.UserStreamLines; }
        }

        public Component_UserStreamLines()
            : base("User Stream-Lines (CyveBex)",
                  "UserStreamLines",
                  "Returns stream lines at intersection point of given line with shell based on user supplied tangent vectors.",
                  CategoryName.name(),
                  SubCategoryName.utilities())
        { }

        static double default_dLtol = 0.5; // length
        static double default_dAtol = 5; // degrees

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Used here only for the unit label in the Seg-L description.
            UnitConversion units_conversion = UnitsConversionFactory.Conv().m();
            pManager.AddParameter(new Param_Model(), "Model", "Model", "Model with shells", GH_ParamAccess.item);
            pManager.AddVectorParameter("Tangent vectors", "TVecs", "Tangent vectors of stream lines at all nodes of the model.", GH_ParamAccess.list);
            pManager.AddGenericParameter("List of sources of stream lines (Lines|Points)", "Sources", "List of lines that intersect the shell or points close to it that define the source of a stream line.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Segment Length", "Seg-L", "Approximate length of the segments of the stream lines " + units_conversion.unitB + ".", GH_ParamAccess.item, default_dLtol);
            pManager.AddNumberParameter("dA", "dA", "Approximate maximum angle between the segments of the stream lines [deg].", GH_ParamAccess.item, default_dAtol);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(new Param_Model(), "Model", "Model", "Model with shells");
            pManager.Register_LineParam("Lines", "Lines", "Pairs of lines that make up a stream line.");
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

            // segment angle
            double default_A = default_dAtol;
            DA.GetData(4, ref default_A);
            // The dA input is given in degrees, and the solver receives the value after ToRad.
            default_A = Quadaria.Utilities.Utils.ToRad(default_A);

            // Cap handed to the solver, read from the INI setting named here.
            int MAX_POLY_SEG = INIReader.Instance().asInt("maximum_mesh_lines_per_element", 500);
            // values
            List<GH_Vector> gh_vectors = new List<GH_Vector>();
            if (!DA.GetDataList(1, gh_vectors))
                return;
            // The vectors are converted to the library's vector type, and an empty list ends the
            // iteration without output.
            List<Quadaria.Geometry.Vector3> vectors = FromGH.Values(gh_vectors);
            if (vectors.Count == 0)
                return;
            Model model = gh_model.Value;
            List<List<List<Line3>>> streamLines;
            try
            {
                // A solver exception is reported as an error that names the iteration, and nothing
                // is output.
                UserStreamLines.solve(model, vectors, source_lines, default_L, default_A, MAX_POLY_SEG, out streamLines);
            }
            catch (Exception ex)
            {
                string str = "Model of iteration #" + DA.Iteration.ToString() + ": " + ex.Message;
                AddRuntimeMessage(
                    GH_RuntimeMessageLevel.Error,
                    str);
                return;
            }
            DataTree<GH_Line> streamLinesDT = new DataTree<GH_Line>();
            // Each i branch goes under {target path; iteration}. For example, target path {0} at
            // iteration 1 gives {0;1;i}.
            GH_Path path = DA.ParameterTargetPath(0).AppendElement(DA.Iteration);
            for (int i = 0; i < streamLines.Count; i++)
            {
                GH_Path branch = path.AppendElement(i);
                for (int j = 0; j < streamLines[i].Count; j++)
                {
                    GH_Path subbranch = branch.AppendElement(j);
                    for (int z = 0; z < streamLines[i][j].Count; z++)
                        streamLinesDT.Add(new GH_Line(ToRhino.Convert(streamLines[i][j][z])), branch);
                }
            }
            DA.SetData(0, new GH_Model(model));
            DA.SetDataTree(1, streamLinesDT);

        }

    }
}
