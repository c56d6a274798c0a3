/*
 * Hidden Grasshopper component that computes iso-lines of one shell result on an analyzed model
 * and outputs them as curves with their values. SolveInstance reads the model and turns each
 * Sources item into a line through the shell. It picks a result tag from four flags, passes
 * everything to IsoLines.Solve, and lays the returned polylines and values into matching data
 * trees. The flags are shared state: the radio-group handler sets them and the next solve reads
 * them, with displacement as the starting choice. Every run also posts a warning that a newer
 * version exists.
 */
using System;
using System.Collections.Generic;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.GHopper.Utilities;
using Quadaria.Models;
using Quadaria.Results;
using Quadaria.Utilities;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using Quadaria.Geometry;
using Grasshopper.Kernel.Data;
using feb;
using System.Collections.Concurrent;
using System.Drawing;

namespace Quadaria.GHopper.Results.Deprecated
{
    public class Component_IsoLines_GUI_0_OBSOLETE : GH_ExtendableComponent
    {
        #region members & members' access

        /// <summary>
        /// Defaults for the optional inputs: the layer lies between -1 (lower side) and +1 (upper
        /// side), the segment length is in the metre display unit, and smoothing yields splines.
        /// </summary>
        private static readonly int default_layer_pos = 0;
        private static readonly double default_seg_len = 1.0;
        private static readonly bool default_smooth = true;
        /// <summary>
        /// Mutually exclusive result selection: SolveInstance takes the first true flag in the
        /// order sig1, sig2, util, disp, so disp, which starts true, is used while the others stay
        /// false.
        /// </summary>
        private bool _sig1;
        private bool _sig2;
        private bool _util;
        private bool _disp = true;

        #endregion


        public Component_IsoLines_GUI_0_OBSOLETE()
          : base("Iso-lines on shells (CyveBex)", "IsoLines",
              "Returns iso-lines of scalar values (e.g. principal stress, displacement, utilization) on the shells of the model.",
              CategoryName.name(),
              SubCategoryName.results())
        { }

        public override Guid ComponentGuid
        {
            get { return new Guid("{0049C62B-BD8F-492B-AECF-F601E4AF0FDD}"); }
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.ShellIsoLines;
 
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Used here only to put the current length unit label into the Seg-L name and
            // description.
            UnitConversion lc_uconv_m = UnitsConversionFactory.Conv().m();

            pManager.AddParameter(new Param_Model(), "Analyzed model", "Model", "Model with calculated displacements", GH_ParamAccess.item);
            pManager.AddNumberParameter("Layer", "Layer", "Layer for which stresses/strains shall be calculated. -1 designates the lower, +1 the upper side of the shell.",
                GH_ParamAccess.item, default_layer_pos);
            // Optional, so a missing Layer leaves the default in place when SolveInstance reads
            // it.
            Params.Input[1].Optional = true;
            pManager.AddGenericParameter("List of sources of force flow lines (Lines|Points)", "Sources", "List of lines that intersect the shell or points close to it that define the source of a force flow line.", 
                GH_ParamAccess.list);
            pManager.AddNumberParameter("Segment Length " + lc_uconv_m.unitB, "Seg-L", "Approximate length of the segments of the iso-lines "+lc_uconv_m.unitB+".",
                GH_ParamAccess.item, default_seg_len);
            pManager.AddBooleanParameter("Smoothing", "Smooth", "If 'true' force flow lines output are splines otherwise lists of straight lines.",
                GH_ParamAccess.item, default_smooth);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(new Param_Model(), "Analyzed model", "Model", "Model with calculated displacements");
            pManager.Register_CurveParam("L", "Lines", "Iso-lines: There are two halves per line which meet at the intersection point.");
            pManager.Register_DoubleParam("V", "Value", "Value of the selected property at the corresponding iso-line. There are two values per iso-line in order to match the structure of the iso-line output.");
        }

        protected override void OnComponentLoaded()
        {
            base.OnComponentLoaded();
        }

        protected override void Setup(GH_ExtendableComponentAttributes attr)
        {
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "For this component a newer version is available. Please use that. Outdated Quadaria-components may show strange behavior.");

            UnitsConversionFactory lc_UConvFactory = UnitsConversionFactory.Conv();
            UnitConversion lc_uconv_m = lc_UConvFactory.m();
            UnitConversion lc_uconv_stress = lc_UConvFactory.kN_cm2();
            UnitConversion lc_uconv_unit = lc_UConvFactory.unit();

            this.OnComponentLoaded();

            GH_Model lc_gh_model = null;
            DA.GetData<GH_Model>(0, ref lc_gh_model);
            // Without a model the run ends before any output is set.
            if (lc_gh_model == null) return;

            List<IGH_Goo> lc_sources = new List<IGH_Goo>();
            // A missing or unreadable Sources list ends the run before any geometry work.
            if (!DA.GetDataList(2, lc_sources)) return;

            List<Line3> lc_source_lines = new List<Line3>();
            // Nothing is ever added to this list here; it reaches IsoLines.Solve empty.
            List<double> lc_iso_values = new List<double>();

            // Built once from the model and used to turn source points into lines via
            // IntersectionLine.
            VicinityMesh lc_shells = new VicinityMesh(lc_gh_model.Value);
            foreach (IGH_Goo lc_source in lc_sources)
            {
                Point3 lc_source_point = new Point3();
                Line3 lc_source_line = new Line3();
                // A line is tried before a point, so an item convertible to both counts as a line.
                // A point whose IntersectionLine call fails is dropped without a message.
                if (GHUtils.convert(lc_source, ref lc_source_line)) { lc_source_lines.Add(lc_source_line); }
                else if (GHUtils.convert(lc_source, ref lc_source_point))
                {
                    if (lc_shells.IntersectionLine(lc_source_point, out lc_source_line))
                    {
                        lc_source_lines.Add(lc_source_line);
                    }
                }
                else
                {
                    // An item that is neither line nor point aborts the whole run with a warning,
                    // discarding any sources already converted.
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Value " + DA.Iteration.ToString() + ": Input plug Source: could not convert value to point or line.");
                    return;
                }

            }

            double lc_seg_length = default_seg_len;
            DA.GetData(3, ref lc_seg_length);
            // The user enters the length in the display length unit; toBase turns it into the base
            // unit before Solve sees it.
            lc_seg_length = lc_uconv_m.toBase(lc_seg_length);

            GH_Boolean lc_smooth = new GH_Boolean(default_smooth);
            // Read through a GH_Boolean preset to the default, so an absent value keeps smoothing
            // on.
            DA.GetData(4, ref lc_smooth);
            bool smooth = lc_smooth.Value;

            double lc_layer_pos = default_layer_pos;
            DA.GetData(1, ref lc_layer_pos);

            List<SurfaceResultTag> lc_srt = new List<SurfaceResultTag>();
            if (_sig1) { lc_srt.Add(SurfaceResultTag.sig1); }
            else if (_sig2) { lc_srt.Add(SurfaceResultTag.sig2); }
            else if (_util) { lc_srt.Add(SurfaceResultTag.util); }
            else if (_disp) { lc_srt.Add(SurfaceResultTag.disp); }

            List<List<List<List<PolyLine3>>>> lc_isolines2d;
            List<List<List<double>>> lc_values;
            // Any exception from Solve becomes a warning tagged with the iteration number and
            // leaves the outputs unset.
            try
            {
                    IsoLines.Solve(lc_gh_model.Value, lc_layer_pos, lc_srt, lc_source_lines,
                        lc_iso_values, lc_seg_length, smooth,
                        lc_gh_model.Value.lc_super_model_results,
                        out lc_isolines2d, out lc_values);
            }
            catch (Exception ex)
            {
                string lc_msg = "Model of iteration #" + DA.Iteration.ToString() + ": " + ex.Message;
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, lc_msg);
                return;
            }

            DataTree<GH_Curve> lc_lines = new DataTree<GH_Curve>();
            DataTree<double> lc_iso_vals = new DataTree<double>();

            GH_Path root = DA.ParameterTargetPath(0);
            {
                // Only the first result tag is processed; lc_srt receives at most one tag, so
                // index 0 covers the whole result.
                int i = 0;

                // Solve returns values in base units; the conversion chosen here turns them back
                // for display: kN_cm2 for sig1/sig2, m for disp, and the plain unit conversion
                // otherwise, as for util.
                UnitConversion lc_uconv_stress_used = lc_uconv_unit;

                SurfaceResultTag lc_resTag = lc_srt[i];

                if (lc_resTag == SurfaceResultTag.sig1 || lc_resTag == SurfaceResultTag.sig2)
                {
                    lc_uconv_stress_used = lc_uconv_stress;
                }
                else if (lc_resTag == SurfaceResultTag.disp)
                {
                    lc_uconv_stress_used = lc_uconv_m;
                }

                int n = lc_isolines2d[i].Count;

                // Output layout is root/j/k for line j and half k, each branch holding all
                // polylines of that half and one value. For example, two lines with two halves
                // each give branches {root;0;0}, {root;0;1}, {root;1;0} and {root;1;1}, each with
                // one value.
                for (int j = 0; j < n; ++j)
                {
                    GH_Path subLine = root.AppendElement(j);

                    int m = lc_isolines2d[i][j].Count;
                    for (int k = 0; k < m; ++k)
                    {
                        GH_Path subLineHalf = subLine.AppendElement(k);

                        int o = lc_isolines2d[i][j][k].Count;
                        for (int l = 0; l < o; ++l)
                        {
                            lc_lines.Add(new GH_Curve(Geometry.ToRhino.Convert(lc_isolines2d[i][j][k][l])), subLineHalf);
                        }

                        lc_iso_vals.Add(lc_uconv_stress_used.toUnit(lc_values[i][j][k]), subLineHalf);

                    }
                }
            }
            // The input model value is passed on, wrapped in a new GH_Model.
            DA.SetData(0, new GH_Model(lc_gh_model.Value));
            DA.SetDataTree(1, lc_lines);
            DA.SetDataTree(2, lc_iso_vals);

        }

        /// <summary>
        /// Copies the sender group's on/off pattern into the flags, positions 0 to 3 as sig1, sig2,
        /// util, disp. It then expires the solution so SolveInstance reruns with the new selection.
        /// </summary>
        private void _propertyPlotGrp__valueChanged(object sender, EventArgs e)
        {
            List<bool> patt = ((MenuRadioButtonGroup)sender).GetPattern();

            _sig1 = patt[0];
            _sig2 = patt[1];
            _util = patt[2];
            _disp = patt[3];

            ExpireSolution(true);
        }
    }
}
