/*
 * Adds a principal-moment-line mode to a switcher-based Grasshopper component. It declares the
 * inputs and outputs, and on each solve turns mixed line and point sources into source lines.
 * These are passed, with the load case, segment length, angle tolerance and a segment cap, to
 * PrincipalMomentLines.solve. The nested result is split into two data trees, one for each
 * principal direction, and written out next to the model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quadaria.Geometry;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.Loads.Combinations;
using Quadaria.Results;
using Quadaria.Utilities;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Quadaria.GHopper.Utilities.UIWidgets;

namespace Quadaria.GHopper.Results
{
    public class SubComponent_PrincipalMomentLines : SubComponent
    {
        public override string name() { return "PrincMoment"; }
        public override string display_name() { return "PrincMoment"; }
        /// <summary>
        /// Declares the source list and two optional tolerances. SolveInstance reads them at
        /// indices 2 to 4, after the model at 0 and the load case at 1.
        /// </summary>
        public override void registerEvaluationUnits(EvaluationUnitManager mngr)
        {
            var unit = new EvaluationUnit(name(), display_name(), 
                "Returns principal moment lines at intersection point of given line with shell. The considered loadcase is that set at the nearest upstream ModelView-component.",
                null);
            unit.Icon = Quadaria.Properties.Resources.PrincipleMomentLines; 
            mngr.RegisterUnit(unit);

            UnitConversion mconv = UnitsConversionFactory.Conv().m();

            unit.RegisterInputParam(
                new Grasshopper.Kernel.Parameters.Param_GenericObject(),
                "List of sources of force flow lines (Lines|Points)", "Sources",
                "List of lines that intersect the shell or points close to it that " +
                "define the source of a principal moment line.",
                GH_ParamAccess.list);
            unit.RegisterInputParam(
                new Grasshopper.Kernel.Parameters.Param_Number(),
                "Segment Length "+mconv.unitB, "Seg-L",
                "Approximate length of the segments of the principal moment lines "+ mconv.unitB + ". "+
                "A negative value means that only INT(-'Seg-L') segments are drawn.",
                GH_ParamAccess.item, new GH_Number(default_dLtol));
            unit.Inputs[1].Parameter.Optional = true;
            unit.RegisterInputParam(
                new Grasshopper.Kernel.Parameters.Param_Number(),
                "dA [deg]", "dA",
                "Approximate maximum angle between the segments of the principal moment lines [deg].",
                GH_ParamAccess.item, new GH_Number(default_dAtol));
            unit.Inputs[2].Parameter.Optional = true;
            unit.RegisterOutputParam(new Grasshopper.Kernel.Parameters.Param_Line(),
                "Lines1", "Lines1",
                "Pairs of lines tangent to the first principal direction. " +
                "They meet pairwise at the intersection point.");
            unit.RegisterOutputParam(new Grasshopper.Kernel.Parameters.Param_Line(),
                "Lines2", "Lines2",
                "Pairs of lines tangent to the second principal direction. " +
                "They meet pairwise at the intersection point.");
        }

        /// <summary>
        /// Fills the value lists on input 1 with the ids stored by the previous solve; the list is
        /// empty before the first one.
        /// </summary>
        public override void BeforeSolveInstance(GH_Component component)
        {
            ValueListUtils.updateValueLists(
                component,
                1,
                load_case_options);
        }

        public override void SolveInstance(IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level)
        {
            msg = string.Empty;
            level = GH_RuntimeMessageLevel.Blank;
            UnitsConversionFactory conv = UnitsConversionFactory.Conv();
            UnitConversion mconv = conv.m();

            GH_Model gh_mod = null;
            DA.GetData(0, ref gh_mod);
            if (null == gh_mod) return;

            load_case_options = gh_mod.Value.lc_combinator.load_ids.ToList();
            string lc = GHUtils.ReadLCInput(
                1,
                DA,
                gh_mod.Value.lc_combinator,
                0);

            var args = new List<IGH_Goo>();
            if (!DA.GetDataList(2, args))
                return;

            var srcs = new List<Line3>();
            var vicinity_mesh = new VicinityMesh(gh_mod.Value);

            bool ret;
            // Lines are used as they are. Points are turned into lines through the vicinity mesh
            // and dropped without a message if no line is found. Any other item stops the solve
            // with an error.
            foreach (var ghobj in args)
            {
                var pt = new Point3();
                var line = new Line3();
                if (GHUtils.convert(ghobj, ref line))
                    srcs.Add(line);
                else if (GHUtils.convert(ghobj, ref pt))
                {
                    ret = vicinity_mesh.IntersectionLine(pt, out line);
                    if (ret)
                        srcs.Add(line);
                }
                else
                {
                    msg = "Value " + DA.Iteration + ": "+
                        "Input plug Source: could not convert value to point or line.";
                    level = GH_RuntimeMessageLevel.Error;
                    return;
                }
            }

            // arg 3: length of line segments:
            double seg_len = default_dLtol;
            DA.GetData(3, ref seg_len);
            // The raw input is kept because its sign chooses between a length and a segment count,
            // while seg_len is converted to base units whatever its sign.
            double seg_len_input = seg_len;
            seg_len = mconv.toBase(seg_len);

            // arg 4: optional max angle between the segments of the lines
            double max_angle = default_dAtol;
            DA.GetData(4, ref max_angle);
            // The angle input is in degrees; the default of 5 becomes about 0.087 radians.
            max_angle = max_angle.ToRad();

            // maximum number of segments per line
            int max_n_segs = INIReader.Instance().asInt(
                "maximum_mesh_lines_per_element",
                500);
            // The cap comes from the settings file, defaulting to 500, and is replaced by the
            // count given by a negative Seg-L. For Seg-L -12.7 the cast truncates to 12 segments.
            if (seg_len_input < 0)
                max_n_segs = (int)(-seg_len_input);

            var mdl = gh_mod.Value;

            // Indexed as direction, source, line, segment. Any exception from the solver becomes
            // an error naming the iteration and leaves the outputs unset.
            List<List<List<List<Line3>>>> lines;
            try
            { 
                PrincipalMomentLines.solve(
                    mdl,
                    new LCSuperPosition(lc, 1.0),
                    srcs,
                    seg_len,
                    max_angle,
                    max_n_segs,
                    out lines);
            }
            catch(Exception ex)
            {
                msg = "Model of iteration #" + DA.Iteration + ": " + ex.Message;
                level = GH_RuntimeMessageLevel.Error;
                return;
            }

            var gh_lines = new List<DataTree<GH_Line>>();
            GH_Path gh_path0 = DA.ParameterTargetPath(1);
            for (int lci = 0; lci < 2; ++lci)
            {
                gh_lines.Add(new DataTree<GH_Line>());
                for (int source = 0; source < lines[lci].Count; ++source)
                {
                    GH_Path gh_path1 = gh_path0.AppendElement(source);
                    for (int n = 0; n < lines[lci][source].Count; ++n)
                    {
                        GH_Path gh_path2 = gh_path1.AppendElement(n);
                        for (int m = 0; m < lines[lci][source][n].Count; ++m)
                            gh_lines[lci].Add(
                                new GH_Line(
                                    Geometry.ToRhino.Convert(lines[lci][source][n][m])), 
                                gh_path2);
                    }
                }
            }

            // Output 0 passes the same model on, while outputs 1 and 2 carry the first and second
            // direction.
            DA.SetData(0, new GH_Model(mdl));
            DA.SetDataTree(1, gh_lines[0]);
            DA.SetDataTree(2, gh_lines[1]);
            return;
        }

        /// <summary>
        /// Load-case ids of the last solved model, pushed into the value lists by
        /// BeforeSolveInstance.
        /// </summary>
        List<string> load_case_options = new List<string>();
        /// <summary>
        /// Default segment length in metres and maximum segment angle in degrees, used both as
        /// registered defaults and as fallbacks when the inputs are empty.
        /// </summary>
        static double default_dLtol = 0.5;
        static double default_dAtol = 5;


    }
}
