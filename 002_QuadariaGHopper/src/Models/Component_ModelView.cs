/*
 * A Grasshopper component that takes a structural model and outputs it again with display settings
 * applied, together with a deformed copy and the collected element meshes and curves. The settings
 * come from its own canvas menus and from several optional inputs. Setup builds the menus and
 * subscribes each widget to a handler. Most handlers store the new value in the shared
 * _preferences object, and every handler ends by expiring the solution. SolveInstance first calls
 * OnComponentLoaded, which copies the widget states into _preferences again. It then clones the
 * input model, pushes the preferences onto the clone's BasicDisplay and sets the four outputs. The
 * last step of a solve refills the result-case drop-down and _resultCaseOptions, which
 * BeforeSolveInstance then uses to update value lists on input 3.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Geometry;
using Quadaria.Models;
using Quadaria.Results;
using Quadaria.Utilities;
using Rhino.Geometry;
using GH_IO.Serialization;
using Grasshopper.GUI.Canvas.Interaction;
using Grasshopper.GUI.Canvas.TooltipDisplay;
using static Quadaria.GHopper.Utilities.ToGH;
using Quadaria.GHopper.Geometry;


namespace Quadaria.GHopper.Models
{
    /// <summary>
    /// This class is the interface between Grasshopper (GH) and the Model Displayer of Quadaria. 
    /// Here we manage all the properties of the visualizer.
    /// When ever a GUI property is changed by the user the model data are updated and the GH solution is recalculated.
    /// </summary>
    public class Component_ModelView : GH_ExtendableComponent
    {
        /// <summary>
        /// Colour-gradient entries shown in the context menu. Write and Read persist its
        /// gradientIndex, and SolveInstance uses its plotColors when isSet is true and nothing
        /// arrives at the Colors input.
        /// </summary>
        private readonly Utilities.UIWidgets.ColorGradientMenu _colorGradientMenu;
        /// <summary>
        /// Display settings shared by the widget handlers, OnComponentLoaded and SetPreviewOptions.
        /// Setup reads its initial values to set the starting state of the check boxes and several
        /// slider ranges.
        /// </summary>
        private readonly ComponentModelViewPreferences _preferences = new ComponentModelViewPreferences();
        /// <summary>
        /// Created in Setup; OnComponentLoaded reads the Active state of each of these back into
        /// _preferences before each solve.
        /// </summary>
        private MenuCheckBox _displayDisplacementsCheckBox;
        private MenuCheckBox _displayReactionsCheckBox;
        private MenuCheckBox _displayLoadsCheckBox;
        private MenuCheckBox _displaySupportsCheckBox;
        private MenuCheckBox _displayLocalAxesCheckBox;
        private MenuCheckBox _displayJointsCheckBox;
        private MenuCheckBox _displayNodeTagsCheckBox;
        private MenuCheckBox _displayElementsTagsCheckBox;
        private MenuCheckBox _displayElementsIdsCheckBox;
        private MenuCheckBox _displayCrossSectionNamesCheckBox;
        private MenuCheckBox _displayMaterialsNamesCheckBox;
        private MenuCheckBox _displayEccentricitiesCheckBox;
        private MenuCheckBox _displayLoadsValuesCheckBox;
        private MenuCheckBox _displayNIIValuesCheckBox;
        private MenuCheckBox _displayElementsCheckBox;

        /// <summary>
        /// Five of these sliders (reactions, loads, supports, axes, joints) run from 0 to five
        /// times their _preferences default and start at that default.
        /// </summary>
        private MenuSlider _maxEvaluationPointsDistanceSlider;
        private MenuSlider _scalingFactorDisplacementsSlider;
        private MenuSlider _scalingFactorReactionsSlider;
        private MenuSlider _scalingFactorLoadSlider;
        private MenuSlider _scalingFactorSupportsSlider;
        private MenuSlider _scalingFactorAxesSlider;
        private MenuSlider _scalingFactorJointsSlider;
        /// <summary>
        /// Both run 0..100; the upper starts at 100 and the lower at 0. Whether the numbers are
        /// percentages or absolute values depends on _resultThresholdsButtonGroup.
        /// </summary>
        private MenuSlider _resultsRangeUpperLimitSlider;
        private MenuSlider _resultsRangeLowerLimitSlider;

        /// <summary>
        /// The percent button is added to the group first, so GetPattern()[0] being true means
        /// thresholds are percentages.
        /// </summary>
        private MenuRadioButton _resThrashAbsolute;
        private MenuRadioButton _resThrashPercent;
        private MenuRadioButtonGroup _resultThresholdsButtonGroup;

        /// <summary>
        /// Buttons are added in the order elements, cross sections, materials. OnComponentLoaded
        /// maps pattern positions 0, 1 and 2 to the StructureColorType values, and an all-false
        /// pattern to ColorNone.
        /// </summary>
        private MenuRadioButtonGroup _crossSectionsColorsButtonGroup;

        /// <summary>
        /// Result-case selector. Item 0 is '--all--' and item n is the n-th load id;
        /// UpdateDropDownMenu rebuilds it after each completed solve, and its Value is passed to
        /// setVisibleLoadCase.
        /// </summary>
        private MenuDropDown _loadCasesDropDown;

        /// <summary>
        /// Union of the bounds of the outputs from the latest completed solve. It starts empty, so
        /// at first ClippingBox equals the base box.
        /// </summary>
        private BoundingBox _boundingBox = BoundingBox.Empty;

        /// <summary>
        /// Load-case ids from the latest completed solve. BeforeSolveInstance feeds them into value
        /// lists on input 3.
        /// </summary>
        private List<string> _resultCaseOptions = new List<string>();

        /// <summary>
        /// Passes name, nickname, description and the tab/panel names from CategoryName and
        /// SubCategoryName to the base; the widgets are built in Setup, not here.
        /// </summary>
        public Component_ModelView() :
            base(" Model View (CyveBex)", "ModelView",
                "Lets you inspect the current state of the model.\n" +
                "Plug it into the data pipeline in front of 'Beam View' or 'Shell View' to control the overall model display.",
                CategoryName.name(),
                SubCategoryName.results())

        {
            // Assigned in the constructor because the field is readonly.
            _colorGradientMenu = new Utilities.UIWidgets.ColorGradientMenu(this);
        }


        /// <summary>
        /// Adds _boundingBox to the base clipping box so the meshes and curves from the last solve
        /// fall inside it; a union with the initial empty box leaves the base box unchanged.
        /// </summary>
        public override BoundingBox ClippingBox
        {
            get
            {
                BoundingBox clippingBox = base.ClippingBox;
                clippingBox.Union(_boundingBox);
                return clippingBox;
            }
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Properties.Resources.ModelViewer;

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("C6C7D0EB-65BC-42E7-AAAE-E92AC37D41BA"); }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }



        /// <summary>
        /// Restores the gradient selection only when the key exists, so files written without it
        /// keep the menu's default index; base.Read then restores the remaining component state.
        /// </summary>
        public override bool Read(GH_IReader reader)
        {
            if (reader.ItemExists("GradientIndex"))
                _colorGradientMenu.gradientIndex = reader.GetInt32("GradientIndex");
            return base.Read(reader);
        }

        /// <summary>
        /// Writes the base state first, then the gradient index under the same key Read checks. The
        /// result returned is the base result only.
        /// </summary>
        public override bool Write(GH_IWriter writer)
        {
            bool b = base.Write(writer);
            writer.SetInt32("GradientIndex", _colorGradientMenu.gradientIndex);
            return b;
        }


        /// <summary>
        /// Registers six inputs that SolveInstance reads by position: 0 model, 1 direction, 2
        /// factors, 3 result case, 4 colours, 5 ids or breps. Reordering them requires changing
        /// those indices and the hard-coded 3 used for value lists.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Param_Model(), "Model", "Model", "Model to be viewed", GH_ParamAccess.item);

            // Generic so a plane or a vector can arrive. SolveInstance tries the plane conversion
            // first, then the vector, and otherwise falls back to a plain Vector3Projector.
            pManager.AddGenericParameter("Displacement Direction", "DispDir",
                "Input a vector for specifying the direction of the displacement component to be displayed. " +
                "Alternatively supply a plane to project the displacements on it. By default the resultant displacements are shown.",
                GH_ParamAccess.item);
            Params.Input[1].Optional = true;

            // Defaults to the list {1.0}. SolveInstance passes the list with the load-case count
            // to Utils.blowUp before the factors are applied.
            pManager.AddNumberParameter("Result-Factors", "R-Factors", "List of factors for scaling results of one or several result-cases.\n" +
                                                                   "In case this is a list each factor is applied to the corresponding load-case. " +
                                                                   "Select ---all--- in drop down list for load-cases to superimpose them.",
                GH_ParamAccess.list, 1.0);
            Params.Input[2].Optional = true;


            // Default -1. The value goes to setVisibleLoadCase together with the drop-down index,
            // and value lists are attached to this input by the fixed index 3.
            pManager.AddIntegerParameter("Result-Case", "ResCase", "This number is added to the visible result-case index \n" +
                                                               "selected at the result-case drop-down-list of the \n" +
                                                               "ModelView-component. Setting the drop-down-list to '--all--' and RCIndex \n" +
                                                               "to 0 results in the first result-case to be visible. Add a 'ValueList'-component for easy selection or use 'Expand ValueLists' from the component's context menu.",
                GH_ParamAccess.item, -1);
            Params.Input[3].Optional = true;

            // When nothing is connected, SolveInstance takes the gradient menu's colours if it is
            // set; otherwise plotColors stays an empty list.
            pManager.AddColourParameter("Colors", "Colors", "This list of colors is used for rendering colored meshes. \n" +
                                                            "The first color is used for values below the currently visible range. \n" +
                                                            "The last color is used for values above the currently visible range. \n" +
                                                            "All other colors are evenly distributed in the visible range. \n" +
                                                            "The minimum number of colors to be supplied is four.",
                GH_ParamAccess.list);
            Params.Input[4].Optional = true;

            // Strings and Breps may be mixed in one list. An item that converts to neither makes
            // SolveInstance warn and stop before setting outputs.
            pManager.AddGenericParameter("Element identifiers/Breps", "Ids|Breps", "List of identifiers of elements which shall be displayed and/or Breps which define visibility via the element nodes inside them. By default all elements are displayed. In case identifiers and Breps are given only those elements are visible which fulfill both criteria.", GH_ParamAccess.list);
            Params.Input[5].Optional = true;
        }

        /// <summary>
        /// Four outputs set by position at the end of SolveInstance: 0 the model with display
        /// settings, 1 meshes, 2 curves, 3 the copy passed to updateDeformation.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(new Param_Model(), "Model", "Model", "Model");

            // Meshes and curves are collected only while the 'Elements' check box is on; otherwise
            // these outputs receive empty lists.
            pManager.Register_MeshParam("Deformed mesh", "defMesh", "Mesh of deformed structure");
            pManager.Register_CurveParam("Deformed axes", "defAxes", "Axes of deformed structure (if enabled - see 'Elements' check-box)");
            pManager.RegisterParam(new Param_Model(), "Deformed model", "defModel", "deformed Model with nodal displacements as displayed");
        }

        /// <summary>
        /// Empties the result-case drop-down on reset; the next solve that reaches its end rebuilds
        /// it from the model's load ids.
        /// </summary>
        protected override void OnComponentReset(GH_ExtendableComponentAttributes attr)
        {
            _loadCasesDropDown.Clear();
        }

        /// <summary>
        /// Adds the value-list expansion entry and the colour-gradient submenu after the base menu
        /// items.
        /// </summary>
        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);
            Menu_AppendItem(menu, "Expand ValueLists", ExpandValueLists);
            _colorGradientMenu.AppendColorGradientMenu(menu);
        }

        /// <summary>
        /// Builds five collapsible menus, created with the numbers 0 to 4 (scales, render settings,
        /// tags, result case, structure colour), each holding one panel. Each interactive widget's
        /// ValueChanged is subscribed here. Widgets start from _preferences values and
        /// OnComponentLoaded reads them back, so changing a preference default changes both the
        /// initial widget state and the derived slider ranges.
        /// </summary>
        protected override void Setup(GH_ExtendableComponentAttributes attr)
        {
            // Suffix appended to the header text of each slider created below.
            string dblClickMessage = "\n" +
                                     "Double-click on the knob to set the value range.";

            // scale panel
            MenuPanel panel_display_scale = new MenuPanel(0, "panel_display_scale")
            {
                Header = "Scale here the display of structure symbols or results.",
                Name = "Scales the display of structure symbols or results."
            };
            GH_ExtendableMenu menu_display_scale = new GH_ExtendableMenu(0, "menu_display_scale")
            {
                Name = "Display Scales",
                Header = "Widgets to control the display of model properties.",
            };
            menu_display_scale.AddControl(panel_display_scale);
            attr.AddMenu(menu_display_scale);


            // panel_rendersettings
            MenuPanel panel_rendersettings = new MenuPanel(0, "panel_rendersettings")
            {
                Header = "Set here the properties for rendering results.",
                Name = "Sets properties of results renderings.",
            };

            GH_ExtendableMenu menu_rendersettings = new GH_ExtendableMenu(1, "menu_rendersettings")
            {
                Name = "Render Settings",
                Header = "Widgets to control the rendering of results.",
            };
            menu_rendersettings.AddControl(panel_rendersettings);
            attr.AddMenu(menu_rendersettings);

            // panel_structuretags
            MenuPanel panel_structuretags = new MenuPanel(0, "panel_structuretags")
            {
                Header = "Set here the display of structure tags.",
                Name = "Enables/Disables structure tags."
            };
            GH_ExtendableMenu menu_structuretags = new GH_ExtendableMenu(2, "menu_structuretags")
            {
                Name = "Tags",
                Header = "Set here the display of structure tags.",
            };
            menu_structuretags.AddControl(panel_structuretags);
            attr.AddMenu(menu_structuretags);

            // panel_structurecolor
            MenuPanel panel_structurecolor = new MenuPanel(0, "panel_structurecolor")
            {
                Header = "Set here the display of cross section colors.",
                Name = "Enables/Disables cross section colors."
            };
            GH_ExtendableMenu menu_structurecolor = new GH_ExtendableMenu(4, "menu_structurecolor")
            {
                Name = "Cross Section Color",
                Header = "Set here the display of cross section colors.",
            };
            menu_structurecolor.AddControl(panel_structurecolor);
            attr.AddMenu(menu_structurecolor);

            // panel_display_scale
            _displayDisplacementsCheckBox = new MenuCheckBox(2, "check_deform", "Deformation")
            {
                Name = "Deformation",
                Active = _preferences.DisplayDisplacements,
                Header = "Activates/deactivates the display of deformed state"
            };
            _displayDisplacementsCheckBox.ValueChanged += DispCheckBoxValueChanged;
            // Fixed range 0..100, starting at 50. SetPreviewOptions uses the value as
            // DisplacementScale only while the Deformation box is checked, and 0 otherwise.
            _scalingFactorDisplacementsSlider = new MenuSlider(3, "slider_deformscale", 0, 100, 50)
            {
                Header = "Scales the deformation. " +
                         "'1' corresponds to the real displacements." +
                         dblClickMessage
            };
            _scalingFactorDisplacementsSlider.ValueChanged += _dispSlider__valueChanged;
            // hint is reused and reassigned before each group, so each header picks up the text
            // set just before it.
            string hint = "Green arrows stand for forces in the direction of the arrow. " +
                          "Purple arrows for moments about the arrow axis.";
            _displayReactionsCheckBox = new MenuCheckBox(5, "check_react", "Reactions")
            {
                Active = _preferences.DisplayReactions,
                Header = "Activates/deactivates the display of reaction forces and moments at supports.\n" + hint
            };
            _displayReactionsCheckBox.ValueChanged += DisplayReactionsCheckBoxValueChanged;
            // Range is 0 to five times the preference default, starting at the default; for
            // example, a default of 2 gives 0..10 starting at 2. SetPreviewOptions multiplies the
            // value by the model's force scale.
            _scalingFactorReactionsSlider = new MenuSlider(6, "slider_reactscale", 0, _preferences.ScalingFactorReactions * 5,
                _preferences.ScalingFactorReactions)
            {
                Header = "Scales the symbols for reaction forces/moments at supports.\n" + hint +
                         dblClickMessage
            };
            _scalingFactorReactionsSlider.ValueChanged += ScalingFactorReactionsSliderValueChanged;
            _displayLoadsCheckBox = new MenuCheckBox(8, "check_loads", "Loads")
            {
                Active = _preferences.DisplayLoads,
                Header = "Activates/deactivates the display of loads"
            };
            _displayLoadsCheckBox.ValueChanged += DisplayLoadsCheckBoxValueChanged;
            // Same range rule as the reactions slider. This value is also multiplied by the force
            // scale to give LoadScale.
            _scalingFactorLoadSlider = new MenuSlider(9, "slider_loads", 0, _preferences.ScalingFactorLoads * 5,
                _preferences.ScalingFactorLoads)
            {
                Header = "Scales load symbols." +
                         dblClickMessage
            };
            _scalingFactorLoadSlider.ValueChanged += ScalingFactorLoadSliderValueChanged;
            hint = "Purple circles stand for fixed rotations, green arrows for fixed translations";
            _displaySupportsCheckBox = new MenuCheckBox(11, "check_supports", "Supports")
            {
                Active = _preferences.DisplaySupports,
                Header = "Activates/deactivates the display of support conditions.\n" + hint
            };
            _displaySupportsCheckBox.ValueChanged += DisplaySupportsCheckBoxValueChanged;
            // Unlike the load and reaction sliders, the supports, local-axes and joints values go
            // to BasicDisplay directly, without the force scale.
            _scalingFactorSupportsSlider = new MenuSlider(12, "slider_supports", 0, _preferences.ScalingFactorSupports * 5,
                _preferences.ScalingFactorSupports)
            {
                Header = "Scales support condition symbols." +
                         dblClickMessage
            };
            _scalingFactorSupportsSlider.ValueChanged += ScalingFactorSupportsSliderValueChanged;
            hint = "Red/Green/Blue corresponds to local X-, Y-, and Z-axis.";
            _displayLocalAxesCheckBox = new MenuCheckBox(14, "check_localaxes", "Local axes")
            {
                Active = _preferences.DisplayLocalAxes,
                Header = "Activates/deactivates the display of local element coordinate systems.\n" + hint
            };
            _displayLocalAxesCheckBox.ValueChanged += DisplayLocalAxesCheckBoxValueChanged;
            _scalingFactorAxesSlider = new MenuSlider(15, "slider_localaxes", 0,
                _preferences.ScalingFactorLocalAxes * 5, _preferences.ScalingFactorLocalAxes)
            {
                Header = "Scales the local element coordinate system symbols.\n" + hint +
                         dblClickMessage
            };
            _scalingFactorAxesSlider.ValueChanged += ScalingFactorAxesSliderValueChanged;

            hint = "Pink circles stand for released rotations, light yellow arrows for released translations";
            _displayJointsCheckBox = new MenuCheckBox(17, "check_joints", "Joints")
            {
                Active = _preferences.DisplayJoints,
                Header = "Activates/deactivates the display of joint symbols.\n" + hint
            };
            _displayJointsCheckBox.ValueChanged += DisplayJointsCheckBoxValueChanged;
            _scalingFactorJointsSlider = new MenuSlider(18, "slider_joints", 0, _preferences.ScalingFactorJoints * 5,
                _preferences.ScalingFactorJoints)
            {
                Header = "Scales the joint symbols.\n" + hint +
                         dblClickMessage
            };
            _scalingFactorJointsSlider.ValueChanged += ScalingFactorJointsSliderValueChanged;

            // Controls show in the panel in the order they are added, so each check box appears
            // directly above its slider.
            panel_display_scale.AddControl(_displayDisplacementsCheckBox);
            panel_display_scale.AddControl(_scalingFactorDisplacementsSlider);
            panel_display_scale.AddControl(_displayReactionsCheckBox);
            panel_display_scale.AddControl(_scalingFactorReactionsSlider);
            panel_display_scale.AddControl(_displayLoadsCheckBox);
            panel_display_scale.AddControl(_scalingFactorLoadSlider);
            panel_display_scale.AddControl(_displaySupportsCheckBox);
            panel_display_scale.AddControl(_scalingFactorSupportsSlider);
            panel_display_scale.AddControl(_displayLocalAxesCheckBox);
            panel_display_scale.AddControl(_scalingFactorAxesSlider);
            panel_display_scale.AddControl(_displayJointsCheckBox);
            panel_display_scale.AddControl(_scalingFactorJointsSlider);

            // panel_rendersettings
            UnitsConversionFactory convFact = UnitsConversionFactory.Conv();
            UnitConversion unit_length = convFact.m();
            UnitConversion unit_force = convFact.kN();
            UnitConversion unit_mass = convFact.kg();
            hint = "Reduce this value to make the deformed shape of beams appear smoother. " +
                   "'0' means no segmentation.";
            MenuStaticText maxEvlDistText = new MenuStaticText()
            {
                Text = "Length/Segment " + unit_length.unitB,
                Header = "Controls the length " + unit_length.unitB +
                         " of segments of deformed beams.\n" + hint,
            };
            // Range is 0.05 to 5 times the default segment length and starts at the default; for
            // example, a default of 0.5 gives 0.025..2.5.
            _maxEvaluationPointsDistanceSlider = new MenuSlider(2, "slider_segmentscale",
                _preferences.MaxEvaluationPointsDistance * 0.05,
                _preferences.MaxEvaluationPointsDistance * 5.0,
                _preferences.MaxEvaluationPointsDistance)

            {
                Header = "Scales the length " + unit_length.unitB + " of segments of deformed beams.\n" + hint +
                         dblClickMessage
            };
            _maxEvaluationPointsDistanceSlider.ValueChanged += MaxEvaluationPointsDistanceSliderValueChanged;

            MenuStaticText upperthresholdText = new MenuStaticText()
            {
                Text = "Upper Result Threshold",
                Header = "Controls the upper numerical range of displayed results.\n"
            };
            // The percentage or absolute reading of this number is set by the radio group below;
            // the slider range itself stays 0..100.
            _resultsRangeUpperLimitSlider = new MenuSlider(4, "slider_resupper", 0, 100, 100)
            {
                Header = "Scales the numerical range of displayed results.\n" + dblClickMessage
            };
            _resultsRangeUpperLimitSlider.ValueChanged += ResultsRangeUpperLimitSliderValueChanged;
            MenuStaticText lowerthresholdText = new MenuStaticText()
            {
                Text = "Lower Result Threshold",
                Header = "Controls the lower numerical range of displayed results.\n"
            };
            _resultsRangeLowerLimitSlider = new MenuSlider(6, "slider_reslower", 0, 100, 0)
            {
                Header = "Scales the numerical range of displayed results.\n" + dblClickMessage
            };
            _resultsRangeLowerLimitSlider.ValueChanged += ResultsRangeLowerLimitSliderValueChanged;
            MenuStaticText resultThresholdAsText = new MenuStaticText()
            {
                Text = "Result Thresholds as",
                Header = "Controls whether result thresholds shall be absolute values or percentages of value range.\n" + hint
            };
            // MinActive and MaxActive both 1 keep exactly one button on. SetActive(0) below makes
            // percentages the starting mode.
            _resultThresholdsButtonGroup = new MenuRadioButtonGroup(10, "radiogrp_thrash")
            {
                Direction = MenuRadioButtonGroup.LayoutDirection.Vertical,
                MaxActive = 1, MinActive = 1
            };
            _resultThresholdsButtonGroup.ValueChanged += ResultThresholdsButtonGroupValueChanged;
            _resThrashPercent = new MenuRadioButton(0, "radio_thrashperc", "% of range",
                MenuRadioButton.Alignment.Horizontal)
                {
                    Header = "Sets interpretation of results thresholds"
                };
            _resThrashAbsolute = new MenuRadioButton(1, "radio_thrashabs", "absolute value",
                MenuRadioButton.Alignment.Horizontal)
                {
                    Header = "Sets interpretation of results thresholds"

                };
            // Add order fixes the pattern positions: 0 percent, 1 absolute. OnComponentLoaded and
            // ResultThresholdsButtonGroupValueChanged both read position 0.
            _resultThresholdsButtonGroup.AddButton(_resThrashPercent);
            _resultThresholdsButtonGroup.AddButton(_resThrashAbsolute);
            _resultThresholdsButtonGroup.SetActive(0);

            panel_rendersettings.AddControl(maxEvlDistText);
            panel_rendersettings.AddControl(_maxEvaluationPointsDistanceSlider);
            panel_rendersettings.AddControl(upperthresholdText);
            panel_rendersettings.AddControl(_resultsRangeUpperLimitSlider);
            panel_rendersettings.AddControl(lowerthresholdText);
            panel_rendersettings.AddControl(_resultsRangeLowerLimitSlider);
            panel_rendersettings.AddControl(resultThresholdAsText);
            panel_rendersettings.AddControl(_resultThresholdsButtonGroup);
            // panel_structuretags
            hint = "Nodes are numbered consecutively starting from '0'.";
            // Tag check boxes only toggle flags that SetPreviewOptions copies onto BasicDisplay;
            // none of them change the geometry outputs.
            _displayNodeTagsCheckBox = new MenuCheckBox(2, "check_nodetag", "Node tags")
            {
                Active = _preferences.DisplayNodeTags,
                Header = "Enables/disables the display of node numbers.\n" + hint
            };
            _displayNodeTagsCheckBox.ValueChanged += DisplayNodeTagsCheckBoxValueChanged;
            hint = "Elements are numbered consecutively starting from '0'. " +
                   "Meshes count as one element.";
            _displayElementsTagsCheckBox = new MenuCheckBox(4, "check_elemtag", "Element tags")
            {
                Active = _preferences.DisplayElementsTags,
                Header = "Enables/disables the display of element numbers.\n" + hint
            };
            _displayElementsTagsCheckBox.ValueChanged += DisplayElementsTagsCheckBoxValueChanged;
            hint = "Elements can be given non-unique names on creation. " +
                   "These can be used for reference single elements and element sets.\n" +
                   "Regular expressions as references (they start with '&' and correspond to Perl syntax) can be used to construct sets.";
            _displayElementsIdsCheckBox = new MenuCheckBox(6, "check_elemid", "Element Ids")
            {
                Active = _preferences.DisplayElementsIDs,
                Header = "Enables/disables the display of element numbers.\n" + hint
            };
            _displayElementsIdsCheckBox.ValueChanged += DisplayElementsIdsCheckBoxValueChanged;
            _displayCrossSectionNamesCheckBox = new MenuCheckBox(8, "check_cs_type", "CroSec names")
            {
                Active = _preferences.DisplayCrossSectionsNames,
                Header = "Enables/disables the display of cross section names."
            };
            _displayCrossSectionNamesCheckBox.ValueChanged += DisplayCrossSectionNamesCheckBoxValueChanged;
            _displayMaterialsNamesCheckBox = new MenuCheckBox(10, "check_mat_type", "Material names")
            {
                Active = _preferences.DisplayMaterialsNames,
                Header = "Enables/disables the display of material names."
            };
            _displayMaterialsNamesCheckBox.ValueChanged += DisplayMaterialsNamesCheckBoxValueChanged;
            _displayEccentricitiesCheckBox = new MenuCheckBox(12, "check_eccent", "Eccentricities")
            {
                Active = _preferences.DisplayEccentricities,
                Header = "Enables/disables the display of eccentricity symbols."
            };
            _displayEccentricitiesCheckBox.ValueChanged += DisplayEccentricitiesCheckBoxValueChanged;
            _displayLoadsValuesCheckBox = new MenuCheckBox(14, "check_load", "Load values")
            {
                Active = _preferences.DisplayLoadsValues,
                Header = "Enables/disables the numerical display of load magnitudes " + unit_force.unitB +
                         " and point masses " + unit_mass.unitB + "."
            };
            _displayLoadsValuesCheckBox.ValueChanged += DisplayLoadsValuesCheckBoxValueChanged;
            // Created here but added to the panel after the Elements check box, so it appears last
            // in the tags panel.
            _displayNIIValuesCheckBox = new MenuCheckBox(18, "check_nii", "NII")
            {
                Active = _preferences.DisplayNIIValues,
                Header = "Enables/disables the numerical display of NII " + unit_force.unitB +
                         " which is the normal force used to calculate ThII effects."
            };
            _displayNIIValuesCheckBox.ValueChanged += DisplayNIIValuesCheckBoxValueChanged;

            panel_structuretags.AddControl(_displayNodeTagsCheckBox);
            panel_structuretags.AddControl(_displayElementsTagsCheckBox);
            panel_structuretags.AddControl(_displayElementsIdsCheckBox);
            panel_structuretags.AddControl(_displayCrossSectionNamesCheckBox);
            panel_structuretags.AddControl(_displayMaterialsNamesCheckBox);
            panel_structuretags.AddControl(_displayEccentricitiesCheckBox);
            panel_structuretags.AddControl(_displayLoadsValuesCheckBox);
            // Decides whether ModelResult.CollectGeometry runs in SolveInstance, and therefore
            // whether outputs 1 and 2 carry any geometry.
            _displayElementsCheckBox = new MenuCheckBox(16, "check_elems", "Elements")
            {
                Active = _preferences.DisplayElements,
                Header = "Enables/disables the output/display of deformed element axes " +
                         "at the 'def.Curves' output-plug."
            };
            _displayElementsCheckBox.ValueChanged += DisplayElementsCheckBoxValueChanged;
            panel_structuretags.AddControl(_displayElementsCheckBox);
            panel_structuretags.AddControl(_displayNIIValuesCheckBox);

            // panel_structurecolor
            _crossSectionsColorsButtonGroup = new MenuRadioButtonGroup(2, "radiogrp_color")
            {
                Direction = MenuRadioButtonGroup.LayoutDirection.Vertical,
                MaxActive = 1,
                MinActive = 0,
            };
            _crossSectionsColorsButtonGroup.ValueChanged += CrossSectionsColorsButtonGroupValueChanged;
            MenuRadioButton radioButton_element_colors = new MenuRadioButton(0, "radio_elem_color", "Elements", MenuRadioButton.Alignment.Horizontal)
            {
                Name = "Elements",
            };
            MenuRadioButton radioButton_cross_section_colors = new MenuRadioButton(1, "radio_croseccolor", "Cross sections", MenuRadioButton.Alignment.Horizontal)
            {
                Name = "Cross sections",
            };

            MenuRadioButton radioButton_material_colors = new MenuRadioButton(2, "radio_materialcolor", "Materials", MenuRadioButton.Alignment.Horizontal)
            {
                Name = "Materials",
            };
            _crossSectionsColorsButtonGroup.AddButton(radioButton_element_colors);
            _crossSectionsColorsButtonGroup.AddButton(radioButton_cross_section_colors);
            _crossSectionsColorsButtonGroup.AddButton(radioButton_material_colors);
            panel_structurecolor.AddControl(_crossSectionsColorsButtonGroup);

            // panel_load
            hint = "'All' means that all present result-cases are superimposed.\n" +
                   "'empty' means there are no model-cases defined.\n" +
                   "Result-factors for SuperPosition can be set via the 'ResFactor'-input-plug.";
            MenuPanel panel_loads = new MenuPanel(0, "panel_load")
            {
                Header = "Set here the load case for display.\n" + hint,
            };
            GH_ExtendableMenu menu_result = new GH_ExtendableMenu(3, "menu_load")
            {
                Name = "Result-Case",
                Header = "Set here the result-case for display.\n" + hint
            };
            menu_result.AddControl(panel_loads);
            attr.AddMenu(menu_result);
            // Starts with no items; UpdateDropDownMenu fills it at the end of the first solve that
            // gets that far.
            _loadCasesDropDown = new MenuDropDown(1, "dropdown_loads", "loads")
            {
                VisibleItemCount = 10,
                Header = "Set here the result-case for display.\n" + hint
            };
            _loadCasesDropDown.ValueChanged += LoadCasesDropDownValueChanged;
            panel_loads.AddControl(_loadCasesDropDown);
        }

        /// <summary>
        /// Copies the current state of the check boxes, sliders and radio groups into _preferences.
        /// SolveInstance calls it first, so values restored from a file or changed through a
        /// handler are the ones the solve uses.
        /// </summary>
        protected override void OnComponentLoaded()
        {
            UnitConversion unit_length = UnitsConversionFactory.Conv().m();
            // Runs base loading before reading the widgets, so states restored by the base are the
            // ones copied.
            base.OnComponentLoaded();

            _preferences.DisplayNodeTags = _displayNodeTagsCheckBox.Active;
            _preferences.DisplayElementsTags = _displayElementsTagsCheckBox.Active;
            _preferences.DisplayElementsIDs = _displayElementsIdsCheckBox.Active;
            _preferences.DisplayCrossSectionsNames = _displayCrossSectionNamesCheckBox.Active;
            _preferences.DisplayMaterialsNames = _displayMaterialsNamesCheckBox.Active;
            _preferences.DisplayEccentricities = _displayEccentricitiesCheckBox.Active;
            _preferences.DisplayLoadsValues = _displayLoadsValuesCheckBox.Active;
            _preferences.DisplayNIIValues = _displayNIIValuesCheckBox.Active;
            _preferences.DisplayElements = _displayElementsCheckBox.Active;

            _preferences.ScalingFactorDisplacements = _scalingFactorDisplacementsSlider.Value;
            _preferences.DisplayDisplacements = _displayDisplacementsCheckBox.Active;
            _preferences.DisplayReactions = _displayReactionsCheckBox.Active;

            _preferences.DisplayLocalAxes = _displayLocalAxesCheckBox.Active;
            _preferences.DisplayJoints = _displayJointsCheckBox.Active;

           // The slider shows length in the unit from convFact.m(), and toBase converts it before
           // storing. The slider's own handler stores the raw value, but this line replaces it
           // when the next solve runs.
           _preferences.MaxEvaluationPointsDistance = unit_length.toBase( 
                _maxEvaluationPointsDistanceSlider.Value);

            _preferences.ScalingFactorLoads = _scalingFactorLoadSlider.Value;
            _preferences.ScalingFactorReactions = _scalingFactorReactionsSlider.Value;
            _preferences.DisplayLoads = _displayLoadsCheckBox.Active;

            _preferences.ScalingFactorSupports = _scalingFactorSupportsSlider.Value;
            _preferences.DisplaySupports = _displaySupportsCheckBox.Active;

            // The limits are stored as given; the percent or absolute choice on the next line
            // decides how ResultsRange interprets them.
            _preferences.ResultsRange.UpperLimit = _resultsRangeUpperLimitSlider.Value;
            _preferences.ResultsRange.LowerLimit = _resultsRangeLowerLimitSlider.Value;
            // True when the percent button, added first to the group, is the active one.
            _preferences.ResultsRange.AsPercentage = _resultThresholdsButtonGroup.GetPattern()[0];

            _preferences.ScalingFactorLocalAxes = _scalingFactorAxesSlider.Value;

            _preferences.ScalingFactorJoints = _scalingFactorJointsSlider.Value;


            // Positions are checked in button order; with MaxActive 1 at most one is true, and
            // none true falls through to ColorNone.
            if (_crossSectionsColorsButtonGroup.GetPattern()[0])
            {
                _preferences.StructureColorType = StructureColorType.ColorElements;
            }
            else if (_crossSectionsColorsButtonGroup.GetPattern()[1])
            {
                _preferences.StructureColorType = StructureColorType.ColorCrossSection;
            }
            else if (_crossSectionsColorsButtonGroup.GetPattern()[2])
            {
                _preferences.StructureColorType = StructureColorType.ColorMaterials;
            }
            else
                _preferences.StructureColorType = StructureColorType.ColorNone;
        }

        /// <summary>
        /// Runs before each solve and updates value lists connected to input 3 with the load ids
        /// stored by the previous solve; before any solve the list is empty.
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            ValueListUtils.updateValueLists(this, 3, _resultCaseOptions, null, GH_ValueListMode.DropDown);
        }

        /// <summary>
        /// Shared tail of the widget handlers. Expiring the component makes the next solution use
        /// the preferences just changed.
        /// </summary>
        protected void SetModelProps()
        {
            ExpireSolution(true); //solve instance is called inside
        }

        /// <summary>
        /// Per-iteration pipeline: refresh the preferences, clone the input model, build its FE
        /// model if needed, apply display options, then projection, visible case, factors, colours
        /// and visibility filters. It then derives the deformed copy and the geometry and sets the
        /// four outputs. Early returns happen on a missing model, an unconvertible Ids|Breps item,
        /// or a ModelException from setVisibility. These returns leave the outputs unset and skip
        /// the drop-down refresh.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess da)
        {
            // Makes _preferences mirror the widgets before SetPreviewOptions reads it below.
            OnComponentLoaded();

            GH_Model ghm = null;
            // Without a model, nothing is output and the drop-down keeps its previous items.
            if (!da.GetData(0, ref ghm) || ghm == null)
                return;

            IGH_Goo ghgoo_dispVec = null;
            List<double> load_factors = new List<double>();
            int rcindex = 0;
            var plugin_colors = new List<System.Drawing.Color>();
            var plugin_other = new List<IGH_Goo>();

            // The boolean results of the list reads steer the fallbacks below. rcindex starts at
            // 0, but the input's persistent default of -1 replaces it when nothing is connected.
            da.GetData(1, ref ghgoo_dispVec);
            var resFactorsFromPlugin = da.GetDataList(2, load_factors);
            da.GetData(3, ref rcindex);
            var resColorsFromPlugin = da.GetDataList(4, plugin_colors);
            var resIdsOrBrepsFromPlugin = da.GetDataList(5, plugin_other);
            // All display settings below are applied to the object returned by Clone, not to
            // ghm.Value.
            Model model = ghm.Value.Clone();

            // fe2model runs on the clone. A new FE model is built only if febmodel is still null
            // afterwards.
            model.dp.DisablePreview();
            model.fe2model();
            if (model.febmodel == null) model.buildFEModel(true);
            
            // Done before the projector and visibility steps, which then modify the same
            // BasicDisplay further.
            SetPreviewOptions(model, _preferences);

            BasicDisplay bdp = model.dp.basic;

            Plane3 disp_plane = new Plane3();
            Vector3 disp_vector = default;
            // Plane is tried before vector, so an input that converts to a plane projects
            // displacements onto that plane. Anything else, including no input, uses the plain
            // projector.
            if (GHUtils.convert(ghgoo_dispVec, ref disp_plane))
                bdp.dispProjector = new Vector3ProjectorOnPlane3(disp_plane);
            else if (GHUtils.convert(ghgoo_dispVec, ref disp_vector))
                bdp.dispProjector = new Vector3ProjectorOnVector3(disp_vector);
            else
                bdp.dispProjector = new Vector3Projector();

            // Drop-down value 0 selects '--all--' and n selects the n-th load id; rcindex from
            // input 3 is passed along with it.
            int load_index = _loadCasesDropDown.Value;
            model.dp.setVisibleLoadCase(load_index, rcindex, model);

            // If the factor input yields no list, a single factor 1.0 is used. The list and the
            // load-case count then go to Utils.blowUp, and the factors are applied for the visible
            // case chosen above.
            if (!resFactorsFromPlugin)
                load_factors.Add(1.0);
            Utils.blowUp(load_factors, model.lc_combinator.numberOfLoadCases);
            model.setLoadCaseFactors(model.dp.basic.visibleLoadCase, load_factors);

            // A fresh list each run. Connected colours are copied in order; otherwise the gradient
            // menu's colours are used when it is set; with neither, the list stays empty.
            bdp.plotColors = new List<System.Drawing.Color>();
            if (resColorsFromPlugin)
            {
                foreach (var color in plugin_colors)
                    bdp.plotColors.Add(color);
            }
            else if (_colorGradientMenu.isSet)
            {
                bdp.plotColors = _colorGradientMenu.plotColors();
            }

            // Both visibility filters are reset before the Ids|Breps input is read, so only this
            // run's items define visibility.
            bdp.visible_elem_ids.Clear();

            bdp.inside_brep = null;

            if (resIdsOrBrepsFromPlugin)
            {
                var breps = new List<Brep>();
                var elemId = string.Empty;
                Brep brep = null;
                foreach (var goo in plugin_other)
                {
                    if (goo == null) continue;
                    // Text is tried first. removeNonVisibleCharacters strips the id, and an id
                    // that ends up empty is skipped rather than added.
                    if (GHUtils.convert(goo, ref elemId))
                    {
                        elemId = Utils.removeNonVisibleCharacters(elemId);
                        if (elemId != string.Empty)
                            bdp.visible_elem_ids.Add(elemId);
                    }
                    else if (goo.CastTo(out brep))
                        breps.Add(brep);
                    else
                    {
                        // A single unconvertible item stops the whole run with a warning naming
                        // the iteration; ids and breps gathered so far are not applied.
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,
                            $"ModelView {da.Iteration}: Input plug 'Ids|Breps': " +
                            "could not convert values to " +
                            "strings or breps.");
                        return;
                    }
                }
                
                // InsideBrep is created only when at least one Brep arrived, so inside_brep stays
                // null for id-only or empty input.
                if (breps.Count != 0)
                    bdp.inside_brep = new InsideBrep(breps, model);
            }

            try
            {
                // Applies the visibility settings gathered above; a ModelException becomes a
                // warning and ends the run without outputs.
                model.dp.setVisibility(model);
            }
            catch (ModelException e)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, e.Message);
                return;
            }

            // Copy that becomes output 3; model itself stays output 0.
            Model defModel = model.Clone();

            // Only when displacements are available: the copy gets its own deepclone of the FE
            // model, and swigCMemOwn = true marks that SWIG wrapper as owner of the native object.
            // model.updateDeformation is then called with the copy.
            if (defModel.displacementsReady())
            { 
                defModel.febmodel = (feb.Model)model.febmodel.deepclone();
                defModel.febmodel.swigCMemOwn = true;

                model.updateDeformation(defModel);
            }

            // Both lists stay empty unless 'Elements' is checked, which gives empty mesh and curve
            // outputs.
            var polyLines3 = new List<PolyLine3>();
            var meshes = new List<IMesh>();
            if (_preferences.DisplayElements)
            {
                ModelResult.CollectGeometry(model, model.lc_super_model_results, polyLines3, meshes);

                // With at least one mesh and the INI flag weld_shell_meshes_for_output on (default
                // true), all meshes are replaced by one Mesh3 coloured with
                // shell_cross_section_color (default light blue); for example, three shell meshes
                // become one output mesh.
                if (meshes.Any() && 
                    INIReader.Instance().asBool("weld_shell_meshes_for_output", true))
                {
                    var color_shell = INIReader.Instance().asColor(
                        "shell_cross_section_color",
                        System.Drawing.Color.LightBlue);
                    var welded_mesh = new Mesh3(meshes, color_shell);
                    meshes = new List<IMesh> { welded_mesh };
                }
            }

            // Output 0 wraps model, which carries the display settings; its preview is switched on
            // just before it is output.
            var ghDeformedModel = new GH_Model(model);

            List<GH_Mesh> ghMeshes = ToGH.Values(meshes);
            List<GH_Curve> ghPolyCurves = ToGH.Values(polyLines3);

            // Stored for ClippingBox so the viewport bounds cover this run's model, meshes and
            // curves.
            _boundingBox = GHUtils.GetGoundingBox(ghDeformedModel, ghMeshes, ghPolyCurves);

            ghDeformedModel.previewEnabled = true;

            da.SetData(0, ghDeformedModel);
            da.SetDataList(1, ghMeshes);
            da.SetDataList(2, ghPolyCurves);
            da.SetData(3, new GH_Model(defModel));

            // Done after the outputs are set, so the drop-down lists the load ids of the model
            // just solved; the next BeforeSolveInstance sees the same ids through
            // _resultCaseOptions.
            UpdateDropDownMenu(model.lc_combinator.load_ids);
        }

        /// <summary>
        /// Copies preferences onto the model's BasicDisplay. Loads and reactions are scaled by a
        /// force scale derived from the model, while supports, local axes and joints use the slider
        /// values directly.
        /// </summary>
        private static void SetPreviewOptions(Model model, ComponentModelViewPreferences preferences)
        {
            BasicDisplay bdp = model.dp.basic;

            // Force scale = characteristic length / largest absolute load. For example, length 12
            // and max load 60 give 0.2, and a load slider of 1.5 then gives a LoadScale of 0.3.
            double forceScale = model.characteristicLength() / model.maxAbsLoad();
            bdp.ForceScale = forceScale;

            bdp.LoadScale = preferences.ScalingFactorLoads * forceScale;
            bdp.ReactionScale =  preferences.ScalingFactorReactions * forceScale;
            bdp.SupportsScale =  preferences.ScalingFactorSupports;
            bdp.LocalAxesScale = preferences.ScalingFactorLocalAxes;
            bdp.JointScale = preferences.ScalingFactorJoints;

            bdp.DisplayLoadsValues = preferences.DisplayLoadsValues;

            // Set only when reactions are enabled and forces are available; this method never sets
            // the flag to false.
            if (preferences.DisplayReactions && model.forcesReady()) 
                bdp.DrawReactionForcesTag = true;

            bdp.DisplayEccentricities = preferences.DisplayEccentricities;
            bdp.DisplayLocalAxes = preferences.DisplayLocalAxes;
            bdp.DisplayElementsID = preferences.DisplayElementsIDs;
            bdp.DisplayElementsTags = preferences.DisplayElementsTags;
            bdp.DisplayCrossSectionsNames = preferences.DisplayCrossSectionsNames;
            bdp.DisplayMaterialsNames = preferences.DisplayMaterialsNames;
            bdp.DisplayNIIValues = preferences.DisplayNIIValues;
            bdp.DisplayNodeTags = preferences.DisplayNodeTags;
            bdp.DisplayLoads = preferences.DisplayLoads;
            bdp.DisplayJoints = preferences.DisplayJoints;
            bdp.DisplaySupports = preferences.DisplaySupports;

            bdp.maxSectLength = preferences.MaxEvaluationPointsDistance;

            // A new ResultsRenderLimits is built from the preferences' range on each call.
            bdp.resRenderRange = new ResultsRenderLimits(preferences.ResultsRange);

            bdp.structureColor = preferences.StructureColorType;

            // Zero when the Deformation box is unchecked, regardless of the displacement slider
            // value.
            bdp.DisplacementScale = preferences.DisplayDisplacements
                ? preferences.ScalingFactorDisplacements
                : 0;
        }

        /// <summary>
        /// OnComponentLoaded reads the group's pattern again at the start of the solve, so
        /// re-solving is all that is needed here.
        /// </summary>
        private void CrossSectionsColorsButtonGroupValueChanged(object sender, EventArgs e)
        {
            List<bool> pattern = ((MenuRadioButtonGroup)sender).GetPattern();

            ExpireSolution(true);
        }

        /// <summary>
        /// Stores the raw slider value; OnComponentLoaded replaces it with the unit-converted value
        /// when the solve starts.
        /// </summary>
        private void MaxEvaluationPointsDistanceSliderValueChanged(object sender, EventArgs e)
        {
            _preferences.MaxEvaluationPointsDistance = ((MenuSlider)sender).Value;
            SetModelProps();
        }

        /// <summary>
        /// SolveInstance reads the drop-down value directly, so this handler only triggers a
        /// re-solve.
        /// </summary>
        private void LoadCasesDropDownValueChanged(object sender, EventArgs e)
        {
            SetModelProps();
        }

        /// <summary>
        /// The check-box and slider handlers from here on share one pattern: copy the widget's new
        /// state into the matching _preferences field, then re-solve through SetModelProps.
        /// </summary>
        private void DisplayNodeTagsCheckBoxValueChanged(object sender, EventArgs e)
        {
            _preferences.DisplayNodeTags = ((MenuCheckBox)sender).Active;
            SetModelProps();
        }

        private void DisplayElementsTagsCheckBoxValueChanged(object sender, EventArgs e)
        {
            _preferences.DisplayElementsTags = ((MenuCheckBox)sender).Active;
            SetModelProps();
        }

        private void DisplayElementsIdsCheckBoxValueChanged(object sender, EventArgs e)
        {
            _preferences.DisplayElementsIDs = ((MenuCheckBox)sender).Active;
            SetModelProps();
        }

        private void DisplayCrossSectionNamesCheckBoxValueChanged(object sender, EventArgs e)
        {
            _preferences.DisplayCrossSectionsNames = ((MenuCheckBox)sender).Active;
            SetModelProps();
        }

        private void DisplayMaterialsNamesCheckBoxValueChanged(object sender, EventArgs e)
        {
            _preferences.DisplayMaterialsNames = ((MenuCheckBox)sender).Active;
            SetModelProps();
        }

        private void DisplayEccentricitiesCheckBoxValueChanged(object sender, EventArgs e)
        {
            _preferences.DisplayEccentricities = ((MenuCheckBox)sender).Active;
            SetModelProps();
        }

        private void DisplayLoadsValuesCheckBoxValueChanged(object sender, EventArgs e)
        {
            _preferences.DisplayLoadsValues = ((MenuCheckBox)sender).Active;
            SetModelProps();
        }

        private void DisplayNIIValuesCheckBoxValueChanged(object sender, EventArgs e)
        {
            _preferences.DisplayNIIValues = ((MenuCheckBox)sender).Active;
            SetModelProps();
        }

        /// <summary>
        /// Toggles whether the next solve collects meshes and curves for outputs 1 and 2.
        /// </summary>
        private void DisplayElementsCheckBoxValueChanged(object sender, EventArgs e)
        {
            _preferences.DisplayElements = ((MenuCheckBox)sender).Active;
            SetModelProps();
        }

        /// <summary>
        /// The stored value is used as DisplacementScale only while the Deformation box is checked.
        /// </summary>
        private void _dispSlider__valueChanged(object sender, EventArgs e)
        {        
            _preferences.ScalingFactorDisplacements = ((MenuSlider)sender).Value;
            SetModelProps();
        }

        /// <summary>
        /// Unchecking makes SetPreviewOptions use a DisplacementScale of 0; the slider keeps its
        /// value for when the box is checked again.
        /// </summary>
        private void DispCheckBoxValueChanged(object sender, EventArgs e)
        {
            _preferences.DisplayDisplacements = ((MenuCheckBox)sender).Active;
            SetModelProps();
        }


        private void ScalingFactorLoadSliderValueChanged(object sender, EventArgs e)
        {
            _preferences.ScalingFactorLoads = ((MenuSlider)sender).Value;
            SetModelProps();
        }

        private void DisplayLoadsCheckBoxValueChanged(object sender, EventArgs e)
        {
            _preferences.DisplayLoads = ((MenuCheckBox)sender).Active;
            SetModelProps();
        }

        /// <summary>
        /// SetPreviewOptions multiplies this value by the model's force scale to get ReactionScale.
        /// </summary>
        private void ScalingFactorReactionsSliderValueChanged(object sender, EventArgs e)
        {
            _preferences.ScalingFactorReactions = ((MenuSlider)sender).Value;
            SetModelProps();
        }

        /// <summary>
        /// Reaction tags also require the model's forces to be ready; enabling the box alone is not
        /// enough.
        /// </summary>
        private void DisplayReactionsCheckBoxValueChanged(object sender, EventArgs e)
        {
            _preferences.DisplayReactions = ((MenuCheckBox)sender).Active;
            SetModelProps();
        }

        /// <summary>
        /// Passed to SupportsScale without the force-scale multiplication used for loads and
        /// reactions.
        /// </summary>
        private void ScalingFactorSupportsSliderValueChanged(object sender, EventArgs e)
        {
            _preferences.ScalingFactorSupports = ((MenuSlider)sender).Value;
            SetModelProps();
        }

        private void DisplaySupportsCheckBoxValueChanged(object sender, EventArgs e)
        {
            _preferences.DisplaySupports = ((MenuCheckBox)sender).Active;
            SetModelProps();
        }

        private void ScalingFactorAxesSliderValueChanged(object sender, EventArgs e)
        {
            _preferences.ScalingFactorLocalAxes = ((MenuSlider)sender).Value;
            SetModelProps();
        }

        private void DisplayLocalAxesCheckBoxValueChanged(object sender, EventArgs e)
        {
            _preferences.DisplayLocalAxes = ((MenuCheckBox)sender).Active;
            SetModelProps();
        }

        private void ScalingFactorJointsSliderValueChanged(object sender, EventArgs e)
        {
            _preferences.ScalingFactorJoints = ((MenuSlider)sender).Value;
            SetModelProps();
        }

        private void DisplayJointsCheckBoxValueChanged(object sender, EventArgs e)
        {
            _preferences.DisplayJoints = ((MenuCheckBox)sender).Active;
            SetModelProps();
        }

        /// <summary>
        /// Whether this is a percentage or an absolute value depends on ResultsRange.AsPercentage,
        /// set by the radio group.
        /// </summary>
        private void ResultsRangeUpperLimitSliderValueChanged(object sender, EventArgs e)
        {
            _preferences.ResultsRange.UpperLimit = ((MenuSlider)sender).Value;
            SetModelProps();
        }

        private void ResultsRangeLowerLimitSliderValueChanged(object sender, EventArgs e)
        {
            _preferences.ResultsRange.LowerLimit = ((MenuSlider)sender).Value;
            SetModelProps();
        }

        /// <summary>
        /// After switching between percent and absolute, the handler reads the limits back from
        /// ResultsRange and writes them into both sliders, so the knobs show what ResultsRange now
        /// reports.
        /// </summary>
        private void ResultThresholdsButtonGroupValueChanged(object sender, EventArgs e)
        {
            List<bool> pattern = ((MenuRadioButtonGroup)sender).GetPattern();
            _preferences.ResultsRange.AsPercentage = pattern[0];
            _resultsRangeUpperLimitSlider.Value = _preferences.ResultsRange.UpperLimit;
            _resultsRangeLowerLimitSlider.Value = _preferences.ResultsRange.LowerLimit;
            SetModelProps();
        }

        /// <summary>
        /// Rebuilds the drop-down from the given load ids and keeps the selected position if it
        /// still exists. For example, with ids A and B the items are 0 '--all--', 1 A, 2 B.
        /// </summary>
        private void UpdateDropDownMenu(IReadOnlyList<string> lcs)
        {
            // Saved before Clear, which empties the items the selection refers to.
            var idx = _loadCasesDropDown.Value;
            _loadCasesDropDown.Clear();

            _loadCasesDropDown.AddItem("0", "--all--");
            int num = 1;
            foreach (string t in lcs)
            {
                _loadCasesDropDown.AddItem(num.ToString(), t);
                num++;
            }

            // Items.Count > idx means position idx still exists. With ids A and B there are 3
            // items, so an earlier selection 2 is kept and 3 is not.
            if (_loadCasesDropDown.Items.Count > idx)
                _loadCasesDropDown.Value = idx;

            // A separate list holding the same ids, read by BeforeSolveInstance before the next
            // solve.
            _resultCaseOptions = new List<string>(lcs);
        }

        /// <summary>
        /// Expands value lists for input 3 in drop-down mode, then re-solves so the component
        /// reacts to the new list.
        /// </summary>
        private void ExpandValueLists(object sender, EventArgs e)
        {
            ValueListUtils.expandValueList(this, 3, GH_ValueListMode.DropDown, null);
            ExpireSolution(true);
        }
    }
}
