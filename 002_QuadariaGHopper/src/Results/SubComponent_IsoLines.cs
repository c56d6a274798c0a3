/*
 * Adds an iso-line mode to a switcher-based Grasshopper component. It declares the mode's inputs,
 * outputs and a radio-button menu, and on each solve reads a model, a load case and a mixed list
 * of sources and iso-values, then passes them to IsoLines.Solve. The radio buttons and the seven
 * boolean flags mirror each other: Setup builds the buttons from the flags, OnComponentLoaded and
 * the group's change handler copy button state back into the flags, and SolveInstance reads the
 * flags to pick the plotted property and its unit conversion. Iso-values are scaled to base units
 * before solving and back to display units for the value output.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Collections.Generic;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.GHopper.Geometry;
using Quadaria.Models;
using Quadaria.Loads.Combinations;
using Quadaria.Geometry;
using Quadaria.Results;
using Quadaria.Utilities;
using tag=feb.SurfaceResultTag;
using Grasshopper.Kernel.Parameters;

namespace Quadaria.GHopper.Results
{
    public class SubComponent_IsoLines : SubComponent
    {
        /// <summary>
        /// Owning component, expired by the radio-group handler so that a new property choice is
        /// solved at once.
        /// </summary>
        protected GH_SwitcherComponent component_;

        /// <summary>
        /// Defaults serve both as the registered default values and as fallbacks when SolveInstance
        /// reads the matching inputs; the segment length is in metres and the layer position lies
        /// in -1..1.
        /// </summary>
        private static readonly int default_layer_pos = 0;
        private static readonly double default_seg_len = 0.5;
        private static readonly bool default_smooth = false;
        /// <summary>
        /// Radio buttons created in Setup; they stay null until then, so OnComponentLoaded must not
        /// run before Setup has built them.
        /// </summary>
        private MenuRadioButton _sig1Check = null;
        private MenuRadioButton _sig2Check = null;
        private MenuRadioButton _utilCheck = null;
        private MenuRadioButton _dispCheck = null;
        private MenuRadioButton _thickCheck = null;
        private MenuRadioButton _m1Check = null;
        private MenuRadioButton _m2Check = null;
        /// <summary>
        /// Flags mirroring the buttons' Active states. Displacement starts as the selected
        /// property. SolveInstance uses only the first true flag in the order Sig1, Sig2, Util,
        /// Disp, Thick, m1, m2.
        /// </summary>
        private bool _sig1 = false;
        private bool _sig2 = false;
        private bool _disp = true;
        private bool _util = false;
        private bool _thick = false;
        private bool _m1 = false;
        private bool _m2 = false;

        /// <summary>
        /// Load-case ids of the last solved model, pushed into value lists by BeforeSolveInstance;
        /// empty until a solve has seen a model.
        /// </summary>
        List<string> load_case_options = new List<string> { };

        public SubComponent_IsoLines(GH_SwitcherComponent component)
        {
            component_ = component;
        }

        public override string name() { return "IsoLines"; }
        public override string display_name() { return "IsoLines"; }
        /// <summary>
        /// Registers the unit with the manager, then declares four inputs and two outputs.
        /// SolveInstance reads these inputs at indices 2 to 5, after the model at 0 and the load
        /// case at 1. It also writes the model back at output 0, ahead of the lines and values.
        /// </summary>
        public override void registerEvaluationUnits(EvaluationUnitManager mngr)
        {
            var unit = new EvaluationUnit(name(), display_name(), 
                "Returns iso-lines of scalar values (e.g. principal stress, displacement, utilization) on the shells of the model. The considered loadcase is that set at the nearest upstream ModelView-component.",
                null);
            unit.Icon = Quadaria.Properties.Resources.ShellIsoLines; 
            mngr.RegisterUnit(unit);

            // These conversions are used only for their unit labels, which are spliced into the
            // parameter names and help texts.
            UnitsConversionFactory conv = UnitsConversionFactory.Conv();
            UnitConversion mconv = conv.m();
            UnitConversion cmconv = conv.cm();
            UnitConversion kNcm2conv = conv.kN_cm2();
            UnitConversion kNmconv = conv.kNm_m();
            UnitConversion percontv = conv.percent();

            unit.RegisterInputParam(
                new Param_Number(),
                "Layer Position", "LayerPos",
                "Position on layer '0' for which stresses/strains shall be calculated. -1 designates the lower, +1 the upper side of the shell.",
                GH_ParamAccess.item, new GH_Number(default_layer_pos));
            unit.Inputs[0].Parameter.Optional = true;
            unit.RegisterInputParam(
                new Param_GenericObject(),
                "List of iso-values (Values) or sources of force flow lines (Lines|Points)", "Values|Pts|Lines",
                "List of iso-values, lines that intersect the shell or points close to it. that define the source of a force flow line. " +
                "For the iso-values use the following physical units:\n - Sig1, Sig2: " 
                + kNcm2conv.unitB + "\n - m1, m2: " 
                + kNmconv.unitB + "\n - Util: " 
                + percontv.unitB + "\n - Disp: " 
                + cmconv.unitB + "\n - Thick: " + cmconv.unitB,
                GH_ParamAccess.list);
            unit.RegisterInputParam(
                new Param_Number(),
                "Segment Length " + mconv.unitB,
                "Seg-L",
                "Approximate length of the segments of the iso-lines " + mconv.unitB + ". "+
                "A negative value means that only INT(-'Seg-L') segments are drawn.",
                GH_ParamAccess.item,
                new GH_Number(default_seg_len));
            unit.RegisterInputParam(
                new Param_Boolean(),
                "Smoothing",
                "Smooth",
                "If 'true' force flow lines output are splines otherwise lists of straight lines.",
                GH_ParamAccess.item,
                new GH_Boolean(default_smooth));
            unit.RegisterOutputParam(new Param_Curve(),
                "L", "Lines",
                "Iso-lines: There are two halves per line which meet at the intersection point.");
            unit.RegisterOutputParam(
                new Param_Number(),
                "V", "Value",
                "Value of the selected property at the corresponding iso-line. There are two values per iso-line in order to match the structure of the iso-line output.");
            
            // Builds the property menu and its radio buttons; this has to happen before
            // OnComponentLoaded reads the buttons.
            Setup(unit);
        }

        /// <summary>
        /// Copies each button's Active state into its flag, so the flags follow whatever state the
        /// buttons hold, for example after the component is loaded.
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

        /// <summary>
        /// Refreshes the value lists on input 1 from load_case_options. Because that list is filled
        /// inside SolveInstance, the ids shown come from the previous solve.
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
            var mconv = conv.m();
            var cmconv = conv.cm();
            var kNcm2conv = conv.kN_cm2();
            var kNconv = conv.kN();
            var kNmconv = conv.kNm_m();
            var percontv = conv.percent();
            var unitconv = conv.unit();

            // Refreshes the flags from the buttons before every solve, so the property used always
            // matches the menu.
            OnComponentLoaded();

            GH_Model gh_mod = null;
            DA.GetData(0, ref gh_mod);
            if (null == gh_mod) return;
            // Kept for the next BeforeSolveInstance call.
            load_case_options = gh_mod.Value.lc_combinator.load_ids.ToList();
            string lc = GHUtils.ReadLCInput(
                1,
                DA,
                gh_mod.Value.lc_combinator,
                0);

            var args = new List<IGH_Goo>();
            if (!DA.GetDataList(3, args))
                return;

            var srcs = new List<Line3>();
            var props = new List<double>();
            var vicinity_mesh = new VicinityMesh(gh_mod.Value);

            bool ret;
            // Each item is tried as a line, then as a point, then as a number. A point becomes a
            // source line through the vicinity mesh and is skipped without any message if no line
            // is found. An item that matches none of the three aborts the solve with an error.
            // Lines and points go to srcs and numbers go to props, so a single input list can mix
            // sources and iso-values.
            foreach (var ghobj in args)
            {
                var pt = new Point3();
                var line = new Line3();
                double val = 0;
                if (GHUtils.convert(ghobj, ref line))
                    srcs.Add(line);
                else if (GHUtils.convert(ghobj, ref pt))
                {
                    ret = vicinity_mesh.IntersectionLine(pt, out line);
                    if (ret)
                        srcs.Add(line);
                }
                else if (GHUtils.convert(ghobj, ref val))
                    props.Add(val);
                else
                {
                    msg = "Value " + DA.Iteration + ": Input plug Source: could not convert value to iso-value, point or line.";
                    level = GH_RuntimeMessageLevel.Error;
                    return;
                }
            }

            // arg 4: length of line segments:
            double seg_len = default_seg_len;
            DA.GetData(4, ref seg_len);
            // The segment length is converted from metres to base units. A negative value is the
            // count described in the input help and stays unscaled.
            if (seg_len >= 0)
                seg_len = mconv.toBase(seg_len);

            // arg 5: input for smoothing
            GH_Boolean smooth_input = new GH_Boolean(default_smooth);
            // The wrapper is seeded with the default, so an empty input leaves smoothing off.
            DA.GetData(5, ref smooth_input);
            bool smooth = smooth_input.Value;

            // read the required layer position
            double lpos = default_layer_pos; // -1..0..1
            // The layer position is passed to the solver as given, without unit conversion.
            DA.GetData(2, ref lpos);

            // read input for scalars
            var cs = unitconv;
            // The first true flag picks the single result tag and the conversion for the
            // iso-values. If no flag is set, types stays empty and the plain unit conversion
            // applies.
            var types = new List<tag>();
            if (_sig1)
            {
                types.Add(tag.SIG1);
                cs = kNcm2conv;
            }
            else if (_sig2)
            {
                types.Add(tag.SIG2);
                cs = kNcm2conv;                
            }
            else if (_util)
            {
                types.Add(tag.UTIL);
                cs = percontv;
            }
            else if (_disp)
            {
                types.Add(tag.DISP); 
                cs = cmconv;
            }
            else if (_thick)
            {
                types.Add(tag.THICK); 
                cs = cmconv;
            }
            else if (_m1)
            {
                types.Add(tag.M1); 
                cs = kNconv;
            }
            else if (_m2)
            {
                types.Add(tag.M2); 
                cs = kNconv;
            }
            // Iso-values arrive in the selected property's display unit and can only be converted
            // once the conversion above is known.
            props = cs.toBase(props);

            List<List<List<List<PolyLine3>>>> lines;
            List<List<List<double>>> values;
            // Any exception from the solver becomes an error message naming the iteration, and no
            // outputs are set.
            try
            {
                IsoLines.Solve(gh_mod.Value,
                    lpos,
                    types, 
                    srcs,
                    props,
                    seg_len,
                    smooth,
                    new LCSuperPosition(lc, 1.0),
                    out lines,
                    out values);
            }
            catch (Exception ex)
            {
                msg = "Model of iteration #" + DA.Iteration + ": " + ex.Message;
                level = GH_RuntimeMessageLevel.Error;
                return;
            }

            // output pointers
            var gh_lines = new DataTree<GH_Curve>();
            var gh_values = new DataTree<double>();

            // output lines tree
            int lci = 0;
            // Only the first entry of the outermost result level is written. Branches are built
            // from the target path, the source index and the value index. For target path {0},
            // source 1 and value 2 the branch is {0;1;2}, holding every polyline of that pair
            // followed by its one value converted back to display units.
            GH_Path gh_path0 = DA.ParameterTargetPath(1);
            for (int source = 0; source < lines[lci].Count; ++source)
            {
                GH_Path gh_path1 = gh_path0.AppendElement(source);
                for (int val = 0; val < lines[lci][source].Count; ++val)
                {
                    GH_Path gh_path2 = gh_path1.AppendElement(val);
                    for (int n = 0; n < lines[lci][source][val].Count; ++n)
                        gh_lines.Add(
                            new GH_Curve(
                                Geometry.ToRhino.Convert(
                                    lines[lci][source][val][n])), 
                            gh_path2);
                    gh_values.Add(cs.toUnit(values[lci][source][val]), gh_path2);
                }
            }

            // Output 0 hands a new wrapper of the same model downstream.
            DA.SetData(0, new GH_Model(gh_mod.Value));
            DA.SetDataTree(1, gh_lines);
            DA.SetDataTree(2, gh_values);
            return;
        }

        /// <summary>
        /// Builds an extendable menu holding one panel with a vertical group of seven radio
        /// buttons, each starting from its flag's current value.
        /// </summary>
        protected override void Setup(EvaluationUnit unit)
        {
            UnitsConversionFactory conv = UnitsConversionFactory.Conv();
            UnitConversion kNcm2conv = conv.kN_cm2();
            UnitConversion kNmconv = conv.kNm_m();
            UnitConversion cmconv = conv.cm();

            var propertyPlotPanel = new MenuPanel(0, 
                "panel_propselection")
            {
                Name = "property selection",
                Header = "Widgets to select property for iso-plots"
            };

            var propMenu = new GH_ExtendableMenu(0, 
                "menu_propselection")
            {
                Name = "Properties",
                Header = "Widgets to select property for iso-plots"
            };

            _sig1Check = new MenuRadioButton(0, "radio_sig1", "Sig1", MenuRadioButton.Alignment.Horizontal)
            {
                Name = "first principal stress",
                Header = "display first principal stress as iso-line " + kNcm2conv.unitB+".",
                Active = _sig1
            };

            _sig2Check = new MenuRadioButton(1, "radio_sig2", "Sig2", MenuRadioButton.Alignment.Horizontal)
            {
                Name = "second principal stress",
                Header = "display second principal stress as iso-line " + kNcm2conv.unitB + ".",
                Active = _sig2
            };

            _m1Check = new MenuRadioButton(5, "radio_m1", "m1", MenuRadioButton.Alignment.Horizontal)
            {
                Name = "first principal stress",
                Header = "display first principal moment as iso-line " + kNmconv.unitB + ".",
                Active = _m1
            };

            _m2Check = new MenuRadioButton(6, "radio_m2", "m2", MenuRadioButton.Alignment.Horizontal)
            {
                Name = "second principal stress",
                Header = "display second principal moment as iso-line " + kNmconv.unitB + ".",
                Active = _m2
            };

            _utilCheck = new MenuRadioButton(2, "radio_util", "Util", MenuRadioButton.Alignment.Horizontal)
            {
                Name = "utilization",
                Header = "display of utilization as iso-line.",
                Active = _util
            };

            _dispCheck = new MenuRadioButton(3, "radio_disp", "Disp", MenuRadioButton.Alignment.Horizontal)
            {
                Name = "resultant displacements",
                Header = "display first resultant displacements as iso-line " + cmconv.unitB + ".",
                Active = _disp
            };

            _thickCheck = new MenuRadioButton(4, "radio_thick", "Thick", MenuRadioButton.Alignment.Horizontal)
            {
                Name = "thickness",
                Header = "display of shell thicknesses as iso-line " + cmconv.unitB + ".",
                Active = _thick
            };

            // With MinActive and MaxActive both set to 1, the group is configured for a single
            // selection. The change handler is attached before the buttons are added.
            var _propertyPlotGrp = new MenuRadioButtonGroup(1, "radiogrp_plot")
            {
                Direction = MenuRadioButtonGroup.LayoutDirection.Vertical
            };
            _propertyPlotGrp.ValueChanged += _propertyPlotGrp__valueChanged;
            _propertyPlotGrp.MaxActive = 1;
            _propertyPlotGrp.MinActive = 1;
            // The pattern positions read in _propertyPlotGrp__valueChanged match this add order
            // and each button's first constructor argument; keep all three in step when adding or
            // reordering properties.
            _propertyPlotGrp.AddButton(_sig1Check);
            _propertyPlotGrp.AddButton(_sig2Check);
            _propertyPlotGrp.AddButton(_utilCheck);
            _propertyPlotGrp.AddButton(_dispCheck);
            _propertyPlotGrp.AddButton(_thickCheck);
            _propertyPlotGrp.AddButton(_m1Check);
            _propertyPlotGrp.AddButton(_m2Check);

            propertyPlotPanel.AddControl(_propertyPlotGrp);
            propMenu.AddControl(propertyPlotPanel);

            unit.AddMenu(propMenu);
        }

        /// <summary>
        /// Copies the group's pattern into the flags by position, then expires the owner so that
        /// the new property is solved immediately.
        /// </summary>
        private void _propertyPlotGrp__valueChanged(object sender, System.EventArgs e)
        {
            var pattern = ((MenuRadioButtonGroup)sender).GetPattern();

            _sig1 = pattern[0];
            _sig2 = pattern[1];
            _util = pattern[2];
            _disp = pattern[3];
            _thick = pattern[4];
            _m1 = pattern[5];
            _m2 = pattern[6];
            component_.ExpireSolution(true);
        }
    }
}
