/*
 * Draws iso-lines of one chosen shell result as one evaluation unit of a switcher component; the
 * choice is between principal stresses, principal moments, utilization, displacement and
 * thickness. registerEvaluationUnits declares the unit's inputs and outputs and then calls Setup,
 * which builds a radio group. The handler mirrors the group's selection into boolean flags and
 * expires the parent component so it solves again. SolveInstance re-reads the flags from the
 * buttons and sorts the mixed source list into iso-values, lines and points. It then picks the
 * result tag and unit conversion for the chosen property and calls IsoLines.Solve. The returned
 * polylines and their values go out as data trees, with the values converted back through that
 * same conversion.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Quadaria.Geometry;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Models;
using Quadaria.Properties;
using Quadaria.Results;
using Quadaria.Utilities;
using System;
using System.Collections.Generic;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Geometry;
using Grasshopper.Kernel.Data;
using Quadaria.Elements;


namespace Quadaria.GHopper.Results.Deprecated
{
    /// <summary>
    /// Switcher sub-component; problems are reported through SolveInstance's msg and level out
    /// parameters instead of directly on a component.
    /// </summary>
    public class SubComponent_IsoLines_GUI_3_OBSOLETE : SubComponent
    {
        /// <summary>
        /// Parent component, expired whenever the property selection changes so that it solves
        /// again.
        /// </summary>
        protected GH_SwitcherComponent component_;
        /// <summary>
        /// These three have no initializer, so they hold 0, 0.0 and false: layer at the mid-plane,
        /// segment length 0 and smoothing off.
        /// </summary>
        private static readonly int default_layer_pos;
        private static readonly double default_seg_len;
        private static readonly bool default_smooth;

        /// <summary>
        /// Buttons are created in Setup, so they exist only after registerEvaluationUnits has run.
        /// </summary>
        MenuRadioButton _sig1Check;
        MenuRadioButton _sig2Check;
        MenuRadioButton _utilCheck;
        MenuRadioButton _dispCheck;
        MenuRadioButton _thickCheck;

        MenuRadioButton _m1Check;
        MenuRadioButton _m2Check;

        /// <summary>
        /// These flags mirror the button states, and the radio group allows just one active button
        /// at a time.
        /// </summary>
        bool _sig1;
        bool _sig2;
        bool _util;
        bool _thick;

        bool _m1;
        bool _m2;

        /// <summary>
        /// Displacement is the selection in effect before any button state has been read.
        /// </summary>
        bool _disp = true;

        public SubComponent_IsoLines_GUI_3_OBSOLETE(GH_SwitcherComponent component)
        {
            this.component_ = component;
        }

        public override string name() { return "IsoLines"; }

        public override string display_name() { return "IsoLines"; }

        /// <summary>
        /// The unit is registered first and Setup is called last, so the property menu attaches to
        /// a unit whose parameters are already in place.
        /// </summary>
        public override void registerEvaluationUnits(EvaluationUnitManager mngr)
        {
            EvaluationUnit unit = new EvaluationUnit(
                  this.name(), this.display_name(),
                  "Returns iso-lines of scalar values (e.g. principal stress, displacement, utilization) on the shells of the model. "
                  + "The considered loadcase is that set at the nearest upstream ModelView-component.",
                  null)
            { Icon = Resources.ShellIsoLines };

            mngr.RegisterUnit(unit);

            // In this method the conversions only supply unit labels for parameter names and
            // descriptions.
            UnitsConversionFactory ucf = UnitsConversionFactory.Conv();
            UnitConversion m_UC = ucf.m();
            UnitConversion cm_UC = ucf.cm();
            UnitConversion kNcm2_UC = ucf.kN_cm2();
            UnitConversion kNm_m_UC = ucf.kNm_m();
            UnitConversion percentUC = ucf.percent();

            // inputs
            unit.RegisterInputParam(
                new Param_Number(),
                "Layer Position",
                "LayerPos",
                "Position on layer '0' for which stresses/strains shall be calculated. -1 designates the lower, +1 the upper side of the shell.",
                GH_ParamAccess.item,
                new GH_Number(default_layer_pos));

            // Unit input 0 is read as DA index 1 in SolveInstance, because DA index 0 carries the
            // model; later inputs shift by one in the same way.
            unit.Inputs[0].Parameter.Optional = true;

            // One list carries three kinds of values, and SolveInstance sorts each item by the
            // first conversion that succeeds.
            unit.RegisterInputParam(
                 new Param_GenericObject(), "List of iso-values (Values) or sources of force flow lines (Lines|Points)",
                "Values|Pts|Lines",
                "List of iso-values, lines that intersect the shell or points close to it. that define the source of a force flow line. " +
                "For the iso-values use the following physical units:\n" +
                $" - Sig1, Sig2: {kNcm2_UC.unitB}\n" +
                $" - m1, m2: {kNm_m_UC.unitB}\n" +
                $" - Util: {percentUC.unitB}\n" +
                $" - Disp: {cm_UC.unitB}\n" +
                $" - Thick: {cm_UC.unitB}",
                GH_ParamAccess.list);

            unit.RegisterInputParam(
                new Param_Number(),
                $"Segment Length {m_UC.unitB}",
                "Seg-L",
                $"Approximate length of the segments of the iso-lines {m_UC.unitB}. A negative value means that only INT(-'Seg-L') segments are drawn.",
                GH_ParamAccess.item, new GH_Number(default_seg_len));

            // Read as DA index 4 and passed to IsoLines.Solve as the smooth flag.
            unit.RegisterInputParam(
                new Param_Boolean(),
                "Smoothing",
                "Smooth",
                "If 'true' force flow lines output are splines otherwise lists of straight lines.",
                GH_ParamAccess.item,
                new GH_Boolean(default_smooth));

            // outputs
            unit.RegisterOutputParam(
                new Param_Curve(),
                "L",
                "Lines",
                "Iso-lines: There are two halves per line which meet at the intersection point.");

            // Output 2 on DA; output 0 is the model and output 1 the curves.
            unit.RegisterOutputParam(
                new Param_Number(),
                "V",
                "Value",
                "Value of the selected property at the corresponding iso-line. There are two values per iso-line in order to match the structure of the iso-line output.");

            this.Setup(unit);
        }

        /// <summary>
        /// Copies the current button states into the flags, so Setup must already have created the
        /// buttons.
        /// </summary>
        public override void OnComponentLoaded()
        {
            base.OnComponentLoaded();
            _sig1 = _sig1Check.Active;
            _sig2 = _sig2Check.Active;
            _util = _utilCheck.Active;
            _disp = _dispCheck.Active;
            _thick = _thickCheck.Active;
            _m1 = _m1Check.Active;
            _m2 = _m2Check.Active;
        }

        public override void SolveInstance(IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level)
        {
            msg = String.Empty;
            level = GH_RuntimeMessageLevel.Warning;

            // fetch unit conversion factors
            UnitsConversionFactory ucf = UnitsConversionFactory.Conv();
            UnitConversion m_UC = ucf.m();
            UnitConversion cm_UC = ucf.cm();
            UnitConversion kNcm2_UC = ucf.kN_cm2();
            UnitConversion kN_UC = ucf.kN();
            UnitConversion kNm_m_UC = ucf.kNm_m();
            UnitConversion percentUC = ucf.percent();
            UnitConversion unitUC = ucf.unit();

            // Re-syncs the flags from the buttons on every solve, so the menu state decides the
            // property rather than old field values.
            this.OnComponentLoaded();

            // collect data
            GH_Model gh_mdl = null;
            DA.GetData(0, ref gh_mdl);
            // Without a model the method returns with msg still empty.
            if (gh_mdl == null) return;

            // collect data
            List<IGH_Goo> src_list = new List<IGH_Goo>();
            // Sources are required; an empty list ends the solve without output.
            if (!DA.GetDataList(2, src_list)) return;

            // construct crp_data
            List<Line3> crv_src_list = new List<Line3>();
            List<double> iso_val_list = new List<double>();
            VicinityMesh vicinity = new VicinityMesh(gh_mdl.Value);

            foreach (IGH_Goo src in src_list)
            {
                Point3 pt = default(Point3);
                Line3 ln = default(Line3);
                double val = 0;

                // The order of tests matters: the first successful conversion (line, then point,
                // then number) decides how the item is used.
                if (GHUtils.convert(src, ref ln))
                    crv_src_list.Add(ln);
                else if (GHUtils.convert(src, ref pt))
                {
                    // A point with no intersection line found is skipped silently.
                    if (vicinity.IntersectionLine(pt, out ln))
                        crv_src_list.Add(ln);
                }
                else if (GHUtils.convert(src, ref val))
                    iso_val_list.Add(val);
                else
                {
                    // One unconvertible item stops the solve with an error and sets no output.
                    msg = String.Format(
                         "Value {0}: Input plug Source:" +
                         " could not convert value to iso-value, point or line.",
                         DA.Iteration);
                    level = GH_RuntimeMessageLevel.Error;
                    return;
                }
            }

            // The segment length is converted from metres to base units; a negative entry stays
            // unscaled and sets the segment count instead of a length.
            double ln_seg_len = default_seg_len;
            DA.GetData(3, ref ln_seg_len);

            // Example: 0.5 is scaled through m_UC, while -3 is passed on unchanged.
            if (ln_seg_len >= 0)
                ln_seg_len = m_UC.toBase(ln_seg_len);

            GH_Boolean _smooth = new GH_Boolean(default_smooth);
            DA.GetData(4, ref _smooth);
            bool smooth = _smooth.Value;

            double layer_position = default_layer_pos;
            DA.GetData(1, ref layer_position);

            // If no flag is set, this conversion stays in use and isoOpts_list remains empty.
            UnitConversion CON = unitUC;

            List<feb.SurfaceResultTag> isoOpts_list = new List<feb.SurfaceResultTag>();

            // The first true flag wins, in the order sig1, sig2, util, disp, thick, m1, m2. Each
            // branch fixes both the result tag and the conversion used for the input iso-values
            // and the output values.
            if (_sig1)
            {
                isoOpts_list.Add(feb.SurfaceResultTag.sig1);
                CON = kNcm2_UC;
            }

            else if (_sig2)
            {
                isoOpts_list.Add(feb.SurfaceResultTag.sig2);
                CON = kNcm2_UC;
            }

            else if (_util)
            {
                isoOpts_list.Add(feb.SurfaceResultTag.util);
                CON = percentUC;
            }

            else if (_disp)
            {
                isoOpts_list.Add(feb.SurfaceResultTag.disp);
                CON = cm_UC;
            }
            else if (_thick)
            {
                isoOpts_list.Add(feb.SurfaceResultTag.thickness);
                CON = cm_UC;
            }
            else if (_m1)
            {
                isoOpts_list.Add(feb.SurfaceResultTag.m1);
                CON = kN_UC;
            }
            else if (_m2)
            {
                isoOpts_list.Add(feb.SurfaceResultTag.m2);
                CON = kN_UC;
            }

            // Iso-values are entered in the chosen property's display unit and converted to base
            // units; with Sig1 selected, a 2 is read through kNcm2_UC.
            iso_val_list = CON.toBase(iso_val_list);

            List<List<List<List<PolyLine3>>>> res;

            // Parallel to res: dLst[li][gi][ln] holds the values for the polylines in
            // res[li][gi][ln].
            List<List<List<double>>> dLst;

            try
            {
                IsoLines.Solve(gh_mdl.Value, layer_position, isoOpts_list,
                               crv_src_list, iso_val_list,
                               ln_seg_len, smooth,
                               gh_mdl.Value.lc_super_model_results,
                               out res, out dLst);
            }
            catch (Exception ex)
            {

                msg = "Model of iteration #" + DA.Iteration + ": " + ex.Message;
                level = GH_RuntimeMessageLevel.Error;
                return;
            }


            // convert the output to Grasshopper types
            DataTree<GH_Curve> outLines = new DataTree<GH_Curve>();
            DataTree<double> outValues = new DataTree<double>();

            GH_Path grpath = DA.ParameterTargetPath(0);

            // Only the first outer entry of res is written out. Paths are {target; gi; ln}, so
            // target {0} with gi = 1 and ln = 2 gives {0;1;2}.
            int li = 0;
            for (int gi = 0; gi < res[li].Count; gi++)
            {
                GH_Path gpath = grpath.AppendElement(gi);

                
                    for (int ln = 0; ln < res[li][gi].Count; ln++)
                    {
                        GH_Path lpath = gpath.AppendElement(ln);
                        // All polyline pieces of one iso-line share one branch, and that line's
                        // values go to the same path on the value tree.
                        for (int id = 0; id < res[li][gi][ln].Count; id++)
                        {
                            outLines.Add(new GH_Curve(ToRhino.Convert(res[li][gi][ln][id])), lpath);
                        }
                        // Values return to display units through the same conversion that was
                        // applied to the inputs.
                        outValues.Add(CON.toUnit(dLst[li][gi][ln]), lpath);

                    }

            }

            // Outputs a new GH_Model wrapper around the same model value.
            DA.SetData(0, new GH_Model(gh_mdl.Value));
            DA.SetDataTree(1, outLines);
            DA.SetDataTree(2, outValues);

        }


        /// <summary>
        /// Builds the property menu: one extendable menu holding one panel, which holds a single
        /// radio group. Each button's starting Active state comes from its flag, so Disp starts
        /// active on a fresh instance.
        /// </summary>
        protected override void Setup(EvaluationUnit unit)
        {
            UnitsConversionFactory ucf = UnitsConversionFactory.Conv();
            UnitConversion kN_cm2_UC = ucf.kN_cm2();
            UnitConversion kNm_m_UC = ucf.kNm_m();
            UnitConversion cm_UC = ucf.cm();

            MenuPanel panel_propselection = new MenuPanel(0,"panel_propselection")
            { Name = "property selection", Header = "Widgets to select property for iso-plots" };

            GH_ExtendableMenu menu_propselection
                = new GH_ExtendableMenu(0,"menu_propselection")
                { Name = "Properties", Header = "Widgets to select property for iso-plots" };

            // The index arguments 0 to 6 and the AddButton order below both follow sig1, sig2,
            // util, disp, thick, m1, m2, and the handler reads the pattern in that order.
            _sig1Check = new MenuRadioButton(0,
                "radio_sig1", "Sig1", MenuRadioButton.Alignment.Horizontal)
            {
                Name = "first principal stress",
                Header = $"display first principal stress as iso-line {kN_cm2_UC.unitB}.",
                Active = _sig1
            };

            _sig2Check = new MenuRadioButton(1,
                "radio_sig2", "Sig2", MenuRadioButton.Alignment.Horizontal)
            {
                Name = "second principal stress",
                Header = $"display second principal stress as iso-line {kN_cm2_UC.unitB}.",
                Active = _sig2
            };

            _m1Check = new MenuRadioButton(5,
                "radio_m1", "m1", MenuRadioButton.Alignment.Horizontal)
            {
                Name = "first principal stress",
                Header = $"display first principal moment as iso-line {kNm_m_UC.unitB}.",
                Active = _m1
            };

            _m2Check = new MenuRadioButton(6,
                "radio_m2", "m2", MenuRadioButton.Alignment.Horizontal)
            {
                Name = "second principal stress",
                Header = $"display second principal moment as iso-line {kNm_m_UC.unitB}.",
                Active = _m2
            };

            _utilCheck = new MenuRadioButton(2,
                "radio_util", "Util", MenuRadioButton.Alignment.Horizontal)
            {
                Name = "utilization",
                Header = "display of utilization as iso-line.",
                Active = _util
            };

            _dispCheck = new MenuRadioButton(3,
                "radio_disp", "Disp", MenuRadioButton.Alignment.Horizontal)
            {
                Name = "resultant displacements",
                Header = $"display first resultant displacements as iso-line {cm_UC.unitB}.",
                Active = _disp
            };

            _thickCheck = new MenuRadioButton(4,
               "radio_thick", "Thick", MenuRadioButton.Alignment.Horizontal)
            {
                Name = "thickness",
                Header = $"display of shell thicknesses as iso-line {cm_UC.unitB}.",
                Active = _thick
            };

            MenuRadioButtonGroup propertyPlotGrp = new MenuRadioButtonGroup(1,"radiogrp_plot")
            {
                Direction = MenuRadioButtonGroup.LayoutDirection.Vertical
            };

            // The handler is attached before any button is added to the group.
            propertyPlotGrp.ValueChanged += new ValueChangeEventHandler(this._propertyPlotGrp__valueChanged);
            // Setting both limits to one keeps a single property selected, so exactly one flag is
            // set after the handler runs.
            propertyPlotGrp.MaxActive = 1;
            propertyPlotGrp.MinActive = 1;
            propertyPlotGrp.AddButton(_sig1Check);
            propertyPlotGrp.AddButton(_sig2Check);
            propertyPlotGrp.AddButton(_utilCheck);
            propertyPlotGrp.AddButton(_dispCheck);
            propertyPlotGrp.AddButton(_thickCheck);
            propertyPlotGrp.AddButton(_m1Check);
            propertyPlotGrp.AddButton(_m2Check);

            panel_propselection.AddControl(propertyPlotGrp);
            menu_propselection.AddControl(panel_propselection);
            unit.AddMenu(menu_propselection);
        }

        /// <summary>
        /// Reads the group's pattern by position, so a new button must take the matching place both
        /// here and in the AddButton sequence.
        /// </summary>
        private void _propertyPlotGrp__valueChanged(object sender, EventArgs e)
        {
            List<Boolean> pattern = (sender as MenuRadioButtonGroup).GetPattern();
            _sig1 = pattern[0];
            _sig2 = pattern[1];
            _util = pattern[2];
            _disp = pattern[3];
            _thick = pattern[4];
            _m1 = pattern[5];
            _m2 = pattern[6];

            // Passing true re-solves the parent straight away, so the new property is drawn
            // without further input.
            component_.ExpireSolution(true);
        }
    }
}
