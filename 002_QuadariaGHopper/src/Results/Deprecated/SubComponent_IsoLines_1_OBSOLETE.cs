/*
 * Sub-component of a switcher component that computes iso-lines of one selected shell quantity on
 * an analyzed model. registerEvaluationUnits declares the inputs and outputs and calls Setup,
 * which builds a seven-button radio menu and keeps references to the buttons. Before each solve,
 * OnComponentLoaded copies the buttons' Active states into boolean flags; the menu handler also
 * sets the flags and asks the owning component to recompute. SolveInstance sorts Sources items
 * into lines and iso-values, converts inputs to base units for the selected quantity, runs
 * IsoLines.Solve and builds curve and value trees, reporting problems through msg and level.
 */
using System;
using System.Collections.Generic;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities.UIWidgets;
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
using Quadaria.GHopper.Utilities;
using Eto.Forms;
using Quadaria.Properties;

namespace Quadaria.GHopper.Results.Deprecated
{
    public class SubComponent_IsoLines_1_OBSOLETE : SubComponent
    {
        /// <summary>
        /// Owning switcher component; the menu handler calls ExpireSolution on it to trigger a
        /// recompute.
        /// </summary>
        protected GH_SwitcherComponent component_;

        #region members & members' access

        private static readonly int default_layer_pos = 0;
        private static readonly double default_seg_len = 1.0;
        private static readonly bool default_smooth = true;
        /// <summary>
        /// Created in Setup and read in OnComponentLoaded, so Setup has to run before any solve.
        /// </summary>
        private MenuRadioButton _sig1Check;
        private MenuRadioButton _sig2Check;
        private MenuRadioButton _utilCheck;
        private MenuRadioButton _dispCheck;
        private MenuRadioButton _thickCheck;
        private MenuRadioButton _m1Check;
        private MenuRadioButton _m2Check;
        /// <summary>
        /// Selected quantity: SolveInstance uses the first true flag in the order sig1, sig2, util,
        /// disp, thick, m1, m2. disp starts true and seeds its button's Active state in Setup.
        /// </summary>
        private bool _sig1;
        private bool _sig2;
        private bool _util;
        private bool _thick;
        private bool _m1;
        private bool _m2;
        private bool _disp = true;

        #endregion


        public SubComponent_IsoLines_1_OBSOLETE(GH_SwitcherComponent component)
        : base()
        {
            this.component_ = component;
        }

        public override string name() => "IsoLines";

        public override string display_name() => "IsoLines";
        /// <summary>
        /// Declares the single evaluation unit with four inputs (Layer, Vals|Pts|Lines, Seg-L,
        /// Smooth) and two outputs, then builds its menu via Setup. The conversions here only
        /// supply unit labels for the help text, which tells the user the unit each iso-value must
        /// be given in.
        /// </summary>
        public override void registerEvaluationUnits(EvaluationUnitManager mngr)
        {
            EvaluationUnit lc_unit = new EvaluationUnit(name(), display_name(),
                "Returns iso-lines of scalar values (e.g. principal stress, displacement, utilization) on the shells of the model. The considered loadcase is that set at the nearest upstream ModelView-component.",
                null)
            {
                Icon = Properties.Resources.ShellIsoLines
            };

            mngr.RegisterUnit(lc_unit);


            UnitsConversionFactory lc_UConvFactory = UnitsConversionFactory.Conv();
            UnitConversion lc_uconv_m = lc_UConvFactory.m();
            UnitConversion lc_uconv_cm = lc_UConvFactory.cm();
            UnitConversion lc_uconv_stress = lc_UConvFactory.kN_cm2();
            UnitConversion lc_uconv_momentL = lc_UConvFactory.kNm_m();
            UnitConversion lc_uconv_util = lc_UConvFactory.percent();


            lc_unit.RegisterInputParam(
            new Param_Number(), "Layer", "Layer",
            "Layer for which stresses/strains shall be calculated. -1 designates the lower, +1 the upper side of the shell.",
            GH_ParamAccess.item,
            new GH_Number(default_layer_pos));
            // Optional, so a missing Layer leaves the default in place when SolveInstance reads
            // it.
            lc_unit.Inputs[0].Parameter.Optional = true;

            lc_unit.RegisterInputParam(
            new Param_GenericObject(),
            "List of iso-values (Vals) or sources of force flow lines (Lines|Points)", "Vals|Pts|Lines",
            "List of iso-values, lines that intersect the shell or points close to it. that define the source of a force flow line. "
          + "For the iso-values use the following physical units:\n"
          + " - Sig1, Sig2: " + lc_uconv_stress.unitB + "\n"
          + " - m1, m2: " + lc_uconv_momentL.unitB + "\n"
          + " - Util: " + lc_uconv_util.unitB + "\n"
          + " - Disp: " + lc_uconv_m.unitB + "\n"
          + " - Thick: " + lc_uconv_cm.unitB,
            GH_ParamAccess.list);

            lc_unit.RegisterInputParam(
            new Param_Number(), "Segment Length " + lc_uconv_m.unitB, "Seg-L",
            "Approximate length of the segments "
          + "of the iso-lines " + lc_uconv_m.unitB + ". "
          + "A negative value means that only INT(-'Seg-L') segments "
          + "are drawn.",
            GH_ParamAccess.item,
            new GH_Number(default_seg_len));

            lc_unit.RegisterInputParam(
            new Param_Boolean(), "Smoothing", "Smooth",
            "If 'true' force flow lines output are splines otherwise "
          + "lists of straight lines.",
            GH_ParamAccess.item, new GH_Boolean(default_smooth));

            lc_unit.RegisterOutputParam(new Param_Curve(), "L", "Lines",
            "Iso-lines: There are two halves per line which meet at the "
            + "intersection point.");
            lc_unit.RegisterOutputParam(new Param_Number(), "V", "Value",
            "Value of the selected property at the corresponding iso-line. "
            + "There are two values per iso-line in order to match the "
            + "structure of the iso-line output.");


            // Setup attaches the menu to this unit and creates the radio buttons that
            // OnComponentLoaded later reads.
            Setup(lc_unit);

        }

        /// <summary>
        /// Copies each button's Active state into its flag, so the flags follow the menu even when
        /// no ValueChanged event has fired.
        /// </summary>
        public override void OnComponentLoaded()
        {
            base.OnComponentLoaded();

            this._sig1 = this._sig1Check.Active;
            this._sig2 = this._sig2Check.Active;
            this._util = this._utilCheck.Active;
            this._disp = this._dispCheck.Active;
            this._thick = this._thickCheck.Active;
            this._m1 = this._m1Check.Active;
            this._m2 = this._m2Check.Active;
        }

        /// <summary>
        /// Problems are reported through msg and level. Both start as an empty Remark, and only a
        /// failure sets a Warning text.
        /// </summary>
        public override void SolveInstance(IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level)
        {
            msg = string.Empty;
            level = GH_RuntimeMessageLevel.Remark;

            UnitsConversionFactory lc_UConvFactory = UnitsConversionFactory.Conv();
            UnitConversion lc_uconv_m = lc_UConvFactory.m();
            UnitConversion lc_uconv_cm = lc_UConvFactory.cm();
            UnitConversion lc_uconv_stress = lc_UConvFactory.kN_cm2();
            UnitConversion lc_uconv_momentB = lc_UConvFactory.kN();
            UnitConversion lc_uconv_momentL = lc_UConvFactory.kNm_m();
            UnitConversion lc_uconv_util = lc_UConvFactory.percent();
            UnitConversion lc_uconv_unit = lc_UConvFactory.unit();

            // Refreshes the flags from the radio buttons before the quantity is selected below.
            this.OnComponentLoaded();

            GH_Model lc_gh_model = null;
            DA.GetData(0, ref lc_gh_model);
            // Without a model the run ends with an empty message and no outputs set.
            if (lc_gh_model == null) return;

            List<IGH_Goo> lc_sources = new List<IGH_Goo>();
            // A missing or unreadable Sources list ends the run before any geometry work.
            if (!DA.GetDataList(2, lc_sources)) return;

            List<Line3> lc_source_lines = new List<Line3>();
            // Collects the numeric Sources items, which the user enters in the display unit of the
            // selected quantity.
            List<double> lc_iso_values = new List<double>();

            VicinityMesh lc_shells = new VicinityMesh(lc_gh_model.Value);
            foreach (IGH_Goo lc_source in lc_sources)
            {
                Point3 lc_source_point = new Point3();
                Line3 lc_source_line = new Line3();
                double lc_source_iso_val = 0.0;
                // Conversion order is line, then point, then number. A point is replaced by the
                // line IntersectionLine returns, and a point for which that call fails is dropped
                // without a message.
                if (GHUtils.convert(lc_source, ref lc_source_line)) { lc_source_lines.Add(lc_source_line); }
                else if (GHUtils.convert(lc_source, ref lc_source_point))
                {
                    if (lc_shells.IntersectionLine(lc_source_point, out lc_source_line))
                    {
                        lc_source_lines.Add(lc_source_line);
                    }
                }
                else if (GHUtils.convert(lc_source, ref lc_source_iso_val))
                {
                    lc_iso_values.Add(lc_source_iso_val);
                }
                else
                {
                    // An item that converts to none of the three aborts the whole run with a
                    // warning, discarding sources already converted.
                    msg = "Value " + DA.Iteration.ToString() + ": Input plug Source: could not convert value to iso-value, point or line.";
                    level = GH_RuntimeMessageLevel.Warning;
                    return;
                }

            }

            double lc_seg_length = default_seg_len;
            DA.GetData(3, ref lc_seg_length);
            // A negative segment length means a segment count of INT(-Seg-L), for example -5 gives
            // 5 segments, so only a length is converted.
            if (lc_seg_length >= 0)
                lc_seg_length = lc_uconv_m.toBase(lc_seg_length);

            GH_Boolean lc_smooth = new GH_Boolean(default_smooth);
            DA.GetData(4, ref lc_smooth);
            bool smooth = lc_smooth.Value;

            double lc_layer_pos = default_layer_pos;
            DA.GetData(1, ref lc_layer_pos);


            // Each quantity gets its own conversion: kN_cm2 for sig1/sig2, percent for util, m for
            // disp, cm for thick, kN for m1 and m2. The plain unit conversion remains only if no
            // flag is true.
            UnitConversion lc_uconv_used = lc_uconv_unit;
            List<SurfaceResultTag> lc_srt = new List<SurfaceResultTag>();
            if (_sig1) { lc_srt.Add(SurfaceResultTag.sig1); lc_uconv_used = lc_uconv_stress; }
            else if (_sig2) { lc_srt.Add(SurfaceResultTag.sig2); lc_uconv_used = lc_uconv_stress; }
            else if (_util) { lc_srt.Add(SurfaceResultTag.util); lc_uconv_used = lc_uconv_util; }
            else if (_disp) { lc_srt.Add(SurfaceResultTag.disp); lc_uconv_used = lc_uconv_m; }
            else if (_thick) { lc_srt.Add(SurfaceResultTag.thickness); lc_uconv_used = lc_uconv_cm; }
            else if (_m1) { lc_srt.Add(SurfaceResultTag.m1); lc_uconv_used = lc_uconv_momentB; }
            else if (_m2) { lc_srt.Add(SurfaceResultTag.m2); lc_uconv_used = lc_uconv_momentB; }

            // Iso-values are converted to base units before Solve sees them; the same conversion
            // is reversed on the output values, while line sources are passed unconverted.
            lc_iso_values = lc_uconv_used.toBase(lc_iso_values);

            List<List<List<List<PolyLine3>>>> lc_isolines2d;
            List<List<List<double>>> lc_values;
            // Any exception from Solve becomes a Warning message tagged with the iteration number,
            // and the outputs stay unset.
            try
            {
                IsoLines.Solve(lc_gh_model.Value, lc_layer_pos, lc_srt, lc_source_lines,
                    lc_iso_values, lc_seg_length, smooth,
                    lc_gh_model.Value.lc_super_model_results,
                    out lc_isolines2d, out lc_values);
            }
            catch (Exception ex)
            {
                msg = "Model of iteration #" + DA.Iteration.ToString() + ": " + ex.Message;
                level = GH_RuntimeMessageLevel.Warning;
                return;
            }

            DataTree<GH_Curve> lc_lines = new DataTree<GH_Curve>();
            DataTree<double> lc_iso_vals = new DataTree<double>();

            GH_Path root = DA.ParameterTargetPath(0);
            {
                // Only the first result tag is processed; lc_srt receives at most one tag, so
                // index 0 covers the whole result.
                int i = 0;

                int n = lc_isolines2d[i].Count;

                // Output layout is root/j/k for line j and half k, each branch holding all
                // polylines of that half and one value. For example, two lines with two halves
                // each give four branches, {root;0;0} through {root;1;1}.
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

                        // One value per half, turned back into display units with the same
                        // conversion applied to the iso-values, so input and output values share a
                        // unit.
                        lc_iso_vals.Add(lc_uconv_used.toUnit(lc_values[i][j][k]), subLineHalf);

                    }
                }
            }
            // The input model value is passed on, wrapped in a new GH_Model.
            DA.SetData(0, new GH_Model(lc_gh_model.Value));
            DA.SetDataTree(1, lc_lines);
            DA.SetDataTree(2, lc_iso_vals);
        }

        /// <summary>
        /// Builds the menu: one radio-button group inside a panel inside an extendable menu, which
        /// is attached to the unit. Each button's Active state starts from its flag, which at
        /// construction is true only for disp.
        /// </summary>
        protected override void Setup(EvaluationUnit unit)
        {
            UnitsConversionFactory lc_UConvFactory = UnitsConversionFactory.Conv();

            UnitConversion lc_uconv_m = lc_UConvFactory.m();
            UnitConversion lc_uconv_stress = lc_UConvFactory.kN_cm2();
            UnitConversion lc_uconv_momentL = lc_UConvFactory.kNm_m();

            MenuPanel panel_propselect = new MenuPanel(0, "panel_propselection")
            {
                Name = "property selection",
                Header = "Widgets to select property for iso-plots",
            };

            GH_ExtendableMenu menu_propsel = new GH_ExtendableMenu(0, "menu_propselection")
            {
                Name = "Properties",
                Header = "Widgets to select property for iso-plots",
            };

            #region Sig1

            // The first constructor argument is the button's index: 0 sig1, 1 sig2, 2 util, 3
            // disp, 4 thick, 5 m1, 6 m2.
            _sig1Check = new MenuRadioButton(0, "radio_sig1", "Sig1", MenuRadioButton.Alignment.Horizontal)
            {
                Name = "first principal stress",
                Header = "display first principal stress as iso-line " + lc_uconv_stress.unitB + ".",
                Active = _sig1
            };


            #endregion

            #region Sig2

            _sig2Check = new MenuRadioButton(1, "radio_sig2", "Sig2", MenuRadioButton.Alignment.Horizontal)
            {
                Name = "second principal stress",
                Header = "display second principal stress as iso-line " + lc_uconv_stress.unitB + ".",
                Active = _sig2
            };


            #endregion

            #region m1

            _m1Check = new MenuRadioButton(5, "radio_m1", "m1", MenuRadioButton.Alignment.Horizontal)
            {
                Name = "first principal stress",
                Header = "display first principal moment as iso-line " + lc_uconv_momentL.unitB + ".",
                Active = _m1
            };


            #endregion

            #region m2

            _m2Check = new MenuRadioButton(6, "radio_m2", "m2", MenuRadioButton.Alignment.Horizontal)
            {
                Name = "second principal stress",
                Header = "display second principal moment as iso-line " + lc_uconv_momentL.unitB + ".",
                Active = _m2
            };


            #endregion

            #region Utilization

            _utilCheck = new MenuRadioButton(2, "radio_util", "Util", MenuRadioButton.Alignment.Horizontal)
            {
                Name = "utilization",
                Header = "display of utilization as iso-line.",
                Active = _util
            };


            #endregion

            #region Disp
            _dispCheck = new MenuRadioButton(3, "radio_disp", "Disp", MenuRadioButton.Alignment.Horizontal)
            {
                Name = "resultant displacements",
                Header = "display first resultant displacements as iso-line " + lc_uconv_m.unitB + ".",
                Active = _disp
            };


            #endregion

            #region Thick
            _thickCheck = new MenuRadioButton(4, "radio_thick", "Thick", MenuRadioButton.Alignment.Horizontal)
            {
                Name = "thickness",
                Header = "display of shell thicknesses as iso-line.",
                Active = _thick
            };


            #endregion

            MenuRadioButtonGroup propertyPlotGrp = new MenuRadioButtonGroup(1, "radiogrp_plot")
            {
                Direction = MenuRadioButtonGroup.LayoutDirection.Vertical
            };
            propertyPlotGrp.ValueChanged += _propertyPlotGrp__valueChanged;
            // MaxActive and MinActive of 1 ask the group to keep exactly one button on, which the
            // first-true-flag selection in SolveInstance relies on to put one tag into lc_srt.
            propertyPlotGrp.MaxActive = 1;
            propertyPlotGrp.MinActive = 1;
            // The handler maps pattern positions 0 to 6 to sig1, sig2, util, disp, thick, m1, m2,
            // the same order as these AddButton calls, so the two must stay in step.
            propertyPlotGrp.AddButton(_sig1Check);
            propertyPlotGrp.AddButton(_sig2Check);
            propertyPlotGrp.AddButton(_utilCheck);
            propertyPlotGrp.AddButton(_dispCheck);
            propertyPlotGrp.AddButton(_thickCheck);
            propertyPlotGrp.AddButton(_m1Check);
            propertyPlotGrp.AddButton(_m2Check);

            panel_propselect.AddControl(propertyPlotGrp);
            menu_propsel.AddControl(panel_propselect);
            unit.AddMenu(menu_propsel);
        }

        /// <summary>
        /// Copies the group's pattern into all seven flags and expires the owning switcher
        /// component, so SolveInstance reruns with the new quantity.
        /// </summary>
        private void _propertyPlotGrp__valueChanged(object sender, EventArgs e)
        {
            List<bool> patt = ((MenuRadioButtonGroup)sender).GetPattern();

            _sig1 = patt[0];
            _sig2 = patt[1];
            _util = patt[2];
            _disp = patt[3];
            _thick = patt[4];
            _m1 = patt[5];
            _m2 = patt[6];

            component_.ExpireSolution(true);
        }
    }

}
