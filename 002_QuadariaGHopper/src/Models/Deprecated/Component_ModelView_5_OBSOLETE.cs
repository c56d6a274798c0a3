/*
 * Implements a hidden Grasshopper component that applies display and result-case settings to a
 * structural model. The settings come from the component's side menus and input plugs. It outputs
 * the model for preview, plus deformed meshes, deformed axes and a deformed model. Setup builds
 * the menus and hooks each widget's ValueChanged handler, which writes that widget's state into
 * _preferences and expires the solution. Every SolveInstance first copies all widget states into
 * _preferences again through OnComponentLoaded, then works on a clone of the input model and
 * refills the result-case drop-down from the model's load ids.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Quadaria.Geometry;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Properties;
using Quadaria.Utilities;
using Rhino.Geometry;
using Brep = Rhino.Geometry.Brep;
using Quadaria.Results;
using Quadaria.Models;
using Plane = Quadaria.Geometry.Plane3;

namespace Quadaria.GHopper.Models.Deprecated
{
  public class Component_ModelView_5_OBSOLETE : GH_ExtendableComponent
  {
    /// <summary>
    /// Static, so one box is shared by every instance of this component. SolveInstance overwrites
    /// it with the model's bounding box and ClippingBox reads it, so the box from the most recent
    /// solve of any instance is the one used.
    /// </summary>
    private static Quadaria.Geometry.BoundingBox3 bounding_box_;
    // DISPLAY SCALES
    // structure features
    private MenuCheckBox _dispCheck;
    private MenuSlider _dispSlider;
    private MenuCheckBox _reactCheck;
    private MenuSlider _reactSlider;
    private MenuCheckBox _loadCheck;
    private MenuSlider _loadSlider;
    private MenuCheckBox _suppCheck;
    private MenuSlider _suppSlider;
    private MenuCheckBox _displayLocalAxesCheck;
    private MenuSlider _axesSlider;
    private MenuCheckBox _displayJointsCheck;
    private MenuSlider _jointsSlider;
    //RESULT RENDER SETTINGS
    private MenuSlider _secLSlider;
    private MenuSlider _resUpperThrashSlider;
    private MenuSlider _resLowerThrashSlider;
    /// <summary>
    /// Holds the '% of range' and 'absolute value' buttons. Setup sets MinActive and MaxActive to
    /// 1, so exactly one is on, and pattern[0] true means the thresholds are percentages.
    /// </summary>
    private MenuRadioButtonGroup _thrashGrp;
    // STRUCTURE TAGS
    private MenuRadioButtonGroup _colorGrp;
    /// <summary>
    /// Button index 1 in _thrashGrp; when it is the active one, GetPattern()[0] is false and
    /// ResultsRange.AsPercentage becomes false.
    /// </summary>
    private MenuRadioButton _resThrashAbsolut;
    /// <summary>
    /// Button index 0 in _thrashGrp and the one activated in Setup, so thresholds start out as
    /// percentages.
    /// </summary>
    private MenuRadioButton _resThrashPercent;

    // STRUCTURE COLOR
    private MenuCheckBox _nodeTagCheck;
    private MenuCheckBox _elemTagCheck;
    private MenuCheckBox _elemIDCheck;
    private MenuCheckBox _CSTypeCheck;
    private MenuCheckBox _MatTypeCheck;
    private MenuCheckBox _EccentCheck;
    private MenuCheckBox _LoadNumsCheck;
    private MenuCheckBox _NIINumsCheck;
    private MenuCheckBox _ElementAxesCheck;

    // LOAD DROPDOWN
    private MenuDropDown _loadDrop;



    // initial display settings

    static double default_res_factor_plug = 1.0;
    /// <summary>
    /// Start value of the deformation slider; Setup uses twice this value as the slider maximum,
    /// giving a range of 0 to 100 with the knob at 50.
    /// </summary>
    static double default_res_factor_slider = 50.0;
    /// <summary>
    /// Default for the 'Result-Case' plug when nothing is connected; SolveInstance passes it to
    /// setVisibleLoadCase as the index shift, together with the drop-down index.
    /// </summary>
    static int default_visibleRC_inputPlug = -1;

    /// <summary>
    /// Mirror of the widget states that SetPreviewOptions reads. The handlers update it when a
    /// widget changes, and OnComponentLoaded rewrites all of it from the widgets at the start of
    /// every solve.
    /// </summary>
    public ComponentModelViewPreferences _preferences =
      new ComponentModelViewPreferences();
    /// <summary>
    /// Registers the display name, nickname, description and the category and subcategory under
    /// which Grasshopper lists the component.
    /// </summary>
    public Component_ModelView_5_OBSOLETE()
      : base(" Model View (CyveBex)", "ModelView",
             "Lets you inspect the current state of the model.\n" +
             "Plug it into the data pipeline in front of 'Beam View' or 'Shell View' " +
             "to control the overall model display.",
             CategoryName.name(),
             SubCategoryName.results())
    { }
    /// <summary>
    /// Widens the preview clipping box so that displaced or scaled symbols drawn around the model
    /// are not clipped away.
    /// </summary>
    public override BoundingBox ClippingBox
    {
      get
      {
        var bb = base.ClippingBox;
        // Adds the static model box from the last solve to the base box of the component's own
        // preview geometry.
        bb.Union(ToRhino.Convert(bounding_box_));
        // Scales the combined box by 100 about its centre; a box with a 2 unit diagonal becomes
        // one with a 200 unit diagonal.
        bb.Transform(
          Rhino.Geometry.Transform.Scale(bb.Center, 100.0));
        // A nearly zero-sized box, for example when nothing has been solved yet, still scales to
        // nearly zero, so it is inflated by 100 in each direction instead.
        if (bb.Diagonal.Length < 1.0E-5)
          bb.Inflate(100.0);
        return bb;
      }
    }
    /// <summary>
    /// Fixed identifier under which Grasshopper stores and recognises this component in saved
    /// definitions; changing it would break loading of existing files.
    /// </summary>
    public override Guid ComponentGuid { get { return new Guid("{F000CD1B-F011-4FFA-889A-FBC08FFB2D54}"); } }
    /// <summary>
    /// Hidden exposure keeps the component off the toolbar while still letting saved definitions
    /// that contain it load.
    /// </summary>
    public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
    protected override System.Drawing.Bitmap Icon { get { return Resources.ModelViewer; } }
    /// <summary>
    /// Turns _preferences into scale and visibility settings on the model's BasicDisplay. It first
    /// replaces model.dp and its basic part with clones, so the BasicDisplay object the caller held
    /// before the call is not modified by the assignments below.
    /// </summary>
    public void SetPreviewOptions(Model model)
    {
      model.dp = (ModelDisplay)model.dp.Clone();
      var dp = (BasicDisplay)model.dp.basic.Clone();
      model.dp.basic = dp;

      var charLength = model.characteristicLength();
      var maxLoad = model.maxAbsLoad();

      // Load-dependent scales are based on characteristic length divided by the largest absolute
      // load. For example, a length of 10 and a max load of 5 give 2, and a load slider value of
      // 1.5 then gives LoadScale 3.
      var scaleFactor = charLength / maxLoad;
      dp.ForceScale = scaleFactor;
      dp.LoadScale = _preferences.ScalingFactorLoads * scaleFactor;
      dp.ReactionScale = _preferences.ScalingFactorReactions * scaleFactor;
      // Support, local-axes and joint symbols use the raw slider factors and are not multiplied by
      // the load-derived scaleFactor.
      dp.SupportsScale = _preferences.ScalingFactorSupports;
      dp.LocalAxesScale = _preferences.ScalingFactorLocalAxes;
      dp.JointScale = _preferences.ScalingFactorJoints;
      dp.DisplayLoadsValues = _preferences.DisplayLoadsValues;
      // The reaction tag is switched on only when reactions are enabled and the model reports
      // forces as ready; otherwise the flag keeps whatever value the cloned display already had.
      if (_preferences.DisplayReactions &&
        model.forcesReady())
        dp.DrawReactionForcesTag = true;
      dp.DisplayEccentricities =
        _preferences.DisplayEccentricities;
      dp.DisplayLocalAxes = _preferences.DisplayLocalAxes;
      dp.DisplayElementsID =
        _preferences.DisplayElementsIDs;
      dp.DisplayElementsTags =
        _preferences.DisplayElementsTags;
      dp.DisplayCrossSectionsNames =
        _preferences.DisplayCrossSectionsNames;
      dp.DisplayMaterialsNames =
        _preferences.DisplayMaterialsNames;
      dp.DisplayNIIValues =
        _preferences.DisplayNIIValues;
      dp.DisplayNodeTags =
        _preferences.DisplayNodeTags;
      dp.DisplayLoads =
        _preferences.DisplayLoads;
      dp.DisplayJoints =
        _preferences.DisplayJoints;
      dp.DisplaySupports =
        _preferences.DisplaySupports;
      // Segment length used for evaluating deformed beams; OnComponentLoaded converts the slider
      // value with ucm.toBase before it lands in this preference.
      dp.maxSectLength =
        _preferences.MaxEvaluationPointsDistance;
      dp.resRenderRange =
        new ResultsRenderLimits(_preferences.ResultsRange);
      dp.structureColor =
        _preferences.StructureColorType;
      // With the Deformation check box off the displacement scale is 0, so the deformed shape
      // coincides with the undeformed one whatever the slider says.
      dp.DisplacementScale =
        (_preferences.DisplayDisplacements) ?
          _preferences.ScalingFactorDisplacements : 0.0;
      dp.DisplayEccentricities = _preferences.DisplayEccentricities;
    }
    /// <summary>
    /// Input order fixes the indices SolveInstance reads: 0 model, 1 result factors, 2 result-case
    /// shift, 3 colours, 4 ids or Breps. Each Params.Input[n].Optional call relies on the parameter
    /// just added having index n.
    /// </summary>
    protected override void RegisterInputParams
      (GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddParameter(
        new Param_Model(), "Model", "Model",
        "Model to be viewed",
        GH_ParamAccess.item);
      // Given a default of 1.0, so an unconnected plug still supplies one factor.
      pManager.AddNumberParameter("Result-Factors", "R-Factors",
                                  "List of factors for scaling results of one or several result-cases." +
                                  "\nIn case this is a list each factor is applied to the corresponding load-case." +
                                  " Select ---all--- in drop down list for load-cases to superimpose them.",
                                  GH_ParamAccess.list, default_res_factor_plug);
      Params.Input[1].Optional = true;

      pManager.AddIntegerParameter("Result-Case", "ResCase",
                                   "This number is added to the visible result-case index " +
                                   "\n" +
                                   "selected at the result-case drop-down-list of the " +
                                   "\n" +
                                   "ModelView-component. Setting the drop-down-list to '--all--' " +
                                   "and RCIndex " +
                                   "\n" +
                                   "to 0 results in the first result-case to be visible.",
                                   GH_ParamAccess.item,
                                   default_visibleRC_inputPlug);
      Params.Input[2].Optional = true;
      // Has no default; when nothing is connected SolveInstance leaves dp.plotColors as an empty
      // list.
      pManager.AddColourParameter("Colors", "Colors",
                                  "This list of colors is used for rendering colored meshes. \n" +
                                  "The first color is used for values below the currently visible range. \n" +
                                  "The last color is used for values above the currently visible range. \n" +
                                  "All other colors are evenly distributed in the visible range. \n" +
                                  "The minimum number of colors to be supplied is four.",
                                  GH_ParamAccess.list);
      Params.Input[3].Optional = true;

      // Generic list so strings and Breps can be mixed in one plug; SolveInstance sorts each item
      // into ids or Breps.
      pManager.AddGenericParameter("Element identifiers/Breps", "Ids|Breps",
        "List of identifiers of elements which shall be displayed and/or Breps which define " +
        "visibility via the element nodes inside them. By default all elements are displayed. In case " +
        "identifiers and Breps are given only those elements are visible which fulfill both criteria.",
        GH_ParamAccess.list);
      Params.Input[4].Optional = true;
    }
    /// <summary>
    /// Output indices used by SolveInstance: 0 model with preview, 1 deformed meshes, 2 deformed
    /// axes, 3 deformed model.
    /// </summary>
    protected override void RegisterOutputParams
      (GH_Component.GH_OutputParamManager pManager)
    {
      pManager.RegisterParam(new Param_Model(), "Model", "Model",
                             "Model");
      pManager.Register_MeshParam("Deformed mesh", "defMesh",
                                  "Mesh of deformed structure");
      pManager.Register_CurveParam("Deformed axes", "defAxes",
                                   "Axes of deformed structure (if enabled - see 'Elements' check-box)");
      pManager.RegisterParam(new Param_Model(), 
        "Deformed model", "defModel",
        "deformed Model with nodal displacements as displayed");
    }
    /// <summary>
    /// Empties the result-case drop-down on reset; SolveInstance fills it again from the model's
    /// load ids through updateDropDownMenu.
    /// </summary>
    protected override void OnComponentReset
      (GH_ExtendableComponentAttributes attr)
    {
      _loadDrop.Clear();
    }
    /// <summary>
    /// Builds four side menus (display scales, render settings, tags, cross-section colour) and a
    /// result-case menu. It creates the widgets inside them with starting values taken from
    /// _preferences and subscribes every widget to its ValueChanged handler. The integers passed to
    /// the menu and control constructors are indices that GH_ExtendableMenu and MenuPanel use;
    /// menus are created with 0, 1, 2, 4 and 3 in that order.
    /// </summary>
    protected override void Setup(GH_ExtendableComponentAttributes attr)
    {
      var Warning_ResolutionOnSlider =
        "\nDouble-click on the knob to set the value range.";

      // display scale menu...
      // first panel control
      var _scalePanel = new MenuPanel(0, "panel_displayscale")
      {
        Name = "Scales the display of structure symbols or results.",
        Header =
          "Scale here the display of " +
          "structure symbols or results."
      };
      var _scalesMenu =
        new GH_ExtendableMenu(0, "menu_displayscale")
        {
          Name = "Display Scales",
          Header =
            "Widgets to control the display of " +
            "model properties."
        };
      _scalesMenu.AddControl(_scalePanel);
      attr.AddMenu(_scalesMenu);

      // results menu...
      // first panel of this side menu
      var _renderPanel = new MenuPanel(0, "panel_rendersettings")
      {
        Name = "Sets properties of results renderings.",
        Header = "Set here the properties for rendering results."
      };
      var _renderMenu =
        new GH_ExtendableMenu(1, "menu_rendersettings")
        {
          Name = "Render Settings",
          Header = "Widgets to control the rendering of results."
        };
      _renderMenu.AddControl(_renderPanel);
      attr.AddMenu(_renderMenu);

      // structure tags
      var tagsPanel = new MenuPanel(0, "panel_structuretags")
      {
        Name = "Enables/Disables structure tags.",
        Header = "Set here the display of structure tags."
      };
      var tagsMenu =
        new GH_ExtendableMenu(2, "menu_structuretags")
        {
          Name = "Tags",
          Header = "Set here the display of structure tags."
        };
      tagsMenu.AddControl(tagsPanel);
      attr.AddMenu(tagsMenu);

      // structure color
      var colorPanel = new MenuPanel(0, "panel_structurecolor")
      {
        Name = "Enables/Disables cross section colors.",
        Header =
          "Set here the display of cross section colors."
      };
      var colorMenu =
        new GH_ExtendableMenu(4, "menu_structurecolor")
        {
          Name = "Cross Section Color",
          Header = "Set here the display of cross section colors."
        };
      colorMenu.AddControl(colorPanel);
      attr.AddMenu(colorMenu);

      // all the rest on-off switches and one-value-sliders...
      _dispCheck = new MenuCheckBox(2, "check_deform", "Deformation");
      _dispCheck.ValueChanged += _dispCheck__valueChanged;
      _dispCheck.Name = "Deformation";
      _dispCheck.Active = _preferences.DisplayDisplacements;
      _dispCheck.Header =
        "Activates/deactivates the display of deformed state";
      _dispSlider = new MenuSlider
        (3, "slider_deformscale", 0,
         default_res_factor_slider * 2, default_res_factor_slider, 2);
      _dispSlider.ValueChanged += _dispSlider__valueChanged;
      _dispSlider.Header =
        "Scales the deformation. '1' corresponds " +
        "to the real displacements." + Warning_ResolutionOnSlider;

      // Shared explanatory text reused in the check box and slider headers below; it is reassigned
      // before each new pair.
      string tmpHeader =
        "Green arrows stand for forces in the direction of the arrow. " +
        "Purple arrows for moments about the arrow axis.";
      _reactCheck = new MenuCheckBox(5, "check_react", "Reactions");
      _reactCheck.ValueChanged += _reactCheck__valueChanged;
      _reactCheck.Active = _preferences.DisplayReactions;
      _reactCheck.Header =
        "Activates/deactivates the display of " +
        "reaction forces and moments at supports." +
        "\n" + tmpHeader;
      // With a reaction factor of 1 the slider runs from 0 to 5 and starts at 1; a preference
      // default of 0 would give a slider range of 0 to 0.
      _reactSlider = new
        MenuSlider(6, "slider_reactscale", 0,
                   _preferences.ScalingFactorReactions * 5,
                   _preferences.ScalingFactorReactions, 2);
      _reactSlider.ValueChanged += _reactSlider__valueChanged;
      _reactSlider.Header =
        "Scales the symbols for reaction forces/moments at supports.\n" +
        tmpHeader + Warning_ResolutionOnSlider;

      _loadCheck = new MenuCheckBox(8, "check_loads", "Loads");
      _loadCheck.ValueChanged += _loadCheck__valueChanged;
      _loadCheck.Active = _preferences.DisplayLoads;
      _loadCheck.Header =
        "Activates/deactivates the display of loads";
      _loadSlider = new
        MenuSlider(9, "slider_loads", 0,
                   _preferences.ScalingFactorLoads * 5,
                   _preferences.ScalingFactorLoads, 2);
      _loadSlider.ValueChanged += _loadSlider__valueChanged;
      _loadSlider.Header = "Scales load symbols." +
        Warning_ResolutionOnSlider;

      tmpHeader = "Purple circles stand for fixed rotations, " +
        "green arrows for fixed translations";
      _suppCheck = new MenuCheckBox(11, "check_supports", "Supports");
      _suppCheck.ValueChanged += _suppCheck__valueChanged;
      _suppCheck.Active = _preferences.DisplaySupports;
      _suppCheck.Header =
        "Activates/deactivates the display of " +
        "support conditions.\n" + tmpHeader;
      _suppSlider = new
        MenuSlider(12, "slider_supports", 0,
                   _preferences.ScalingFactorSupports * 5,
                   _preferences.ScalingFactorSupports, 2);
      _suppSlider.ValueChanged += _suppSlider__valueChanged;
      _suppSlider.Header = "Scales support condition symbols." +
        Warning_ResolutionOnSlider;

      tmpHeader = "Red/Green/Blue corresponds to local X-, Y-, and Z-axis.";
      _displayLocalAxesCheck =
        new MenuCheckBox(14, "check_localaxes", "Local axes");
      _displayLocalAxesCheck.ValueChanged += _displayLocalAxesCheck__valueChanged;
      _displayLocalAxesCheck.Active = _preferences.DisplayLocalAxes;
      _displayLocalAxesCheck.Header =
        "Activates/deactivates the display of " +
        "local element coordinate systems.\n" + tmpHeader;
      _axesSlider = new
        MenuSlider(15, "slider_localaxes", 0,
                   _preferences.ScalingFactorLocalAxes * 5,
                   _preferences.ScalingFactorLocalAxes, 2);
      _axesSlider.ValueChanged += _axesSlider__valueChanged;
      _axesSlider.Header =
        "Scales the local element coordinate system symbols.\n" + tmpHeader +
          Warning_ResolutionOnSlider;

      tmpHeader = "Pink circles stand for released rotations, " +
        "light yellow arrows for released translations";
      _displayJointsCheck = new MenuCheckBox(17, "check_joints", "Joints");
      _displayJointsCheck.ValueChanged += _displayJointsCheck__valueChanged;
      _displayJointsCheck.Active = _preferences.DisplayJoints;
      _displayJointsCheck.Header =
        "Activates/deactivates the display of joint symbols.\n" + tmpHeader;
      _jointsSlider = new MenuSlider(18, "slider_joints", 0,
                                     _preferences.ScalingFactorJoints * 5,
                                     _preferences.ScalingFactorJoints, 2);
      _jointsSlider.ValueChanged += _jointsSlider__valueChanged;
      _jointsSlider.Header = "Scales the joint symbols.\n" + tmpHeader +
        Warning_ResolutionOnSlider;


      // arrange DisplayScale-Controls ...
      _scalePanel.AddControl(_dispCheck);
      _scalePanel.AddControl(_dispSlider);
      _scalePanel.AddControl(_reactCheck);
      _scalePanel.AddControl(_reactSlider);
      _scalePanel.AddControl(_loadCheck);
      _scalePanel.AddControl(_loadSlider);
      _scalePanel.AddControl(_suppCheck);
      _scalePanel.AddControl(_suppSlider);
      _scalePanel.AddControl(_displayLocalAxesCheck);
      _scalePanel.AddControl(_axesSlider);
      _scalePanel.AddControl(_displayJointsCheck);
      _scalePanel.AddControl(_jointsSlider);


      // results menu
      // all the rest on-off switches and one-value-sliders

      var ucf = UnitsConversionFactory.Conv();
      UnitConversion ucm = ucf.m();
      UnitConversion ucf_from_kN = ucf.kN();
      UnitConversion ucm_from_kg = ucf.kg();

      tmpHeader =
        "Reduce this value to make " +
        "the deformed shape of beams appear smoother. " +
        "'0' means no segmentation.";
      var secLText =
        new MenuStaticText
        {
          Text = "Length/Segment " + ucm.unitB,
          Header =
            "Controls the length " + ucm.unitB + " " +
            "of segments of deformed beams.\n" + tmpHeader
        };

      // Segment-length slider spans 0.05 to 5 times the preference default, so with a default of 1
      // it runs from 0.05 to 5 and cannot reach 0.
      _secLSlider = new
        MenuSlider
        (2, "slider_segmentscale",
         _preferences.MaxEvaluationPointsDistance * 0.05,
         _preferences.MaxEvaluationPointsDistance * 5,
         _preferences.MaxEvaluationPointsDistance, 2);
      _secLSlider.ValueChanged += _secLSlider__valueChanged;
      _secLSlider.Header =
        "Scales the length " + ucm.unitB + " " +
        "of segments of deformed beams." +
        "\n" + tmpHeader +
        Warning_ResolutionOnSlider;

      var upperThrashText = new MenuStaticText
      {
        Text = "Upper Result Threshold",
        Header =
          "Controls the upper numerical range " +
          "of displayed results.\n"
      };

      // Upper threshold runs from 0 to 100 and starts at 100, matching the '% of range' mode that
      // is active at start.
      _resUpperThrashSlider = new
        MenuSlider
        (4, "slider_resupper", 0,
         100.0, 100.0, 2);
      _resUpperThrashSlider.ValueChanged += _resUpperThrashSlider__valueChanged;
      _resUpperThrashSlider.Header =
        "Scales the numerical range of displayed results.\n" +
        Warning_ResolutionOnSlider;

      var lowerThrashText = new MenuStaticText
      {
        Text = "Lower Result Threshold",
        Header =
          "Controls the lower numerical range " +
          "of displayed results.\n"
      };

      // Lower threshold runs from 0 to 100 and starts at 0, so by default the full result range is
      // shown.
      _resLowerThrashSlider = new
        MenuSlider
        (6, "slider_reslower", 0, 100.0,
         0.0, 2);
      _resLowerThrashSlider.ValueChanged += _resLowerThrashSlider__valueChanged;
      _resLowerThrashSlider.Header =
        "Scales the numerical range of displayed results.\n" +
        Warning_ResolutionOnSlider;

      var resThrashAsText = new MenuStaticText
      {
        Text = "Result Thresholds as",
        Header =
          "Controls whether result thresholds shall be " +
          "absolute values or percentages of value range." +
          "\n" + tmpHeader
      };

      _thrashGrp = new MenuRadioButtonGroup(10, "radiogrp_thrash")
      {
        Direction =
          MenuRadioButtonGroup.LayoutDirection.Vertical
      };
      _thrashGrp.ValueChanged += _thrashGrp__valueChanged;
      // MinActive and MaxActive of 1 make the two buttons mutually exclusive with one always
      // selected.
      _thrashGrp.MaxActive = 1;
      _thrashGrp.MinActive = 1;
      _resThrashPercent = new MenuRadioButton(0, "radio_thrashperc",
                                              "% of range", MenuRadioButton.Alignment.Horizontal)
      {
        Header = "Sets interpretation of results thresholds"
      };
      _resThrashAbsolut = new MenuRadioButton(1, "radio_thrashabs",
                                              "absolute value", MenuRadioButton.Alignment.Horizontal)
      {
        Header = "Sets interpretation of results thresholds"
      };
      _thrashGrp.AddButton(_resThrashPercent);
      _thrashGrp.AddButton(_resThrashAbsolut);
      // Selects '% of range' as the initial interpretation; OnComponentLoaded reads it back
      // through GetPattern()[0].
      _thrashGrp.SetActive(0);

      _renderPanel.AddControl(secLText);
      _renderPanel.AddControl(_secLSlider);
      _renderPanel.AddControl(upperThrashText);
      _renderPanel.AddControl(_resUpperThrashSlider);
      _renderPanel.AddControl(lowerThrashText);
      _renderPanel.AddControl(_resLowerThrashSlider);
      _renderPanel.AddControl(resThrashAsText);
      _renderPanel.AddControl(_thrashGrp);


      //tags
      tmpHeader = "Nodes are numbered consecutively starting from '0'.";
      _nodeTagCheck = new MenuCheckBox(2, "check_nodetag", "Node tags");
      _nodeTagCheck.ValueChanged += _nodeTagCheck__valueChanged;
      _nodeTagCheck.Active = _preferences.DisplayNodeTags;
      _nodeTagCheck.Header =
        "Enables/disables the display of node numbers.\n" + tmpHeader;

      tmpHeader =
        "Elements are numbered consecutively starting from '0'. Meshes count as one element.";
      _elemTagCheck = new MenuCheckBox(4, "check_elemtag", "Element tags");
      _elemTagCheck.ValueChanged += _elemTagCheck__valueChanged;
      _elemTagCheck.Active = _preferences.DisplayElementsTags;
      _elemTagCheck.Header =
        "Enables/disables the display of element numbers.\n" + tmpHeader;

      tmpHeader =
        "Elements can be given non-unique names on creation. " +
        "These can be used for reference single elements and element sets.\n" +
        "Regular expressions as references " +
        "(they start with '&' and correspond to Perl syntax) can be used to construct sets.";
      _elemIDCheck = new MenuCheckBox(6, "check_elemid", "Element Ids");
      _elemIDCheck.ValueChanged += _elemIDCheck__valueChanged;
      _elemIDCheck.Active = _preferences.DisplayElementsIDs;
      _elemIDCheck.Header =
        "Enables/disables the display of element numbers.\n" + tmpHeader;

      // Controls the deformed element axes sent to the 'Deformed axes' output, not a tag, though
      // it sits in the tags panel.
      _ElementAxesCheck = new MenuCheckBox(
        16, "check_elems", "Elements");
      _ElementAxesCheck.ValueChanged += _ElementAxesCheck__valueChanged;
      _ElementAxesCheck.Active = _preferences.DisplayElements;
      _ElementAxesCheck.Header =
        "Enables/disables the output/display of deformed element axes at " +
        "the 'def.Curves' output-plug.";

      _CSTypeCheck = new MenuCheckBox(8, "check_cstype", "CroSec names");
      _CSTypeCheck.ValueChanged += _CSTypeCheck__valueChanged;
      _CSTypeCheck.Active = _preferences.DisplayCrossSectionsNames;
      _CSTypeCheck.Header =
        "Enables/disables the display of cross section names.";
      _MatTypeCheck = new MenuCheckBox(10, "check_mattype", "Material names");
      _MatTypeCheck.ValueChanged += _MatTypeCheck__valueChanged;
      _MatTypeCheck.Active = _preferences.DisplayMaterialsNames;
      _MatTypeCheck.Header =
        "Enables/disables the display of material names.";

      tmpHeader =
        "Beams and trusses can be offset with respect to the line " +
        "between start- and end-node.\n" +
        "For trusses this is purely visual. For beams this means additional " +
        "bending in case of normal forces.";
      _EccentCheck = new MenuCheckBox(12, "check_eccent", "Eccentricities");
      _EccentCheck.ValueChanged += _EccentCheck__valueChanged;
      _EccentCheck.Active = _preferences.DisplayEccentricities;
      _EccentCheck.Header =
        "Enables/disables the display of eccentricity symbols.";


      _LoadNumsCheck = new MenuCheckBox(14, "check_load", "Load values");
      _LoadNumsCheck.ValueChanged += _LoadNumsCheck__valueChanged;
      _LoadNumsCheck.Active = _preferences.DisplayLoadsValues;
      _LoadNumsCheck.Header =
        "Enables/disables the numerical display of load magnitudes " +
        ucf_from_kN.unitB +
        " and point masses " + ucm_from_kg.unitB + ".";
      _NIINumsCheck = new MenuCheckBox(18, "check_nii", "NII");
      _NIINumsCheck.ValueChanged += _NIINumsCheck__valueChanged;
      _NIINumsCheck.Active = _preferences.DisplayNIIValues;
      _NIINumsCheck.Header =
        "Enables/disables the numerical display of NII " +
        ucf_from_kN.unitB + " which is the normal force used to calculate ThII effects.";

      tagsPanel.AddControl(_nodeTagCheck);
      tagsPanel.AddControl(_elemTagCheck);
      tagsPanel.AddControl(_elemIDCheck);
      tagsPanel.AddControl(_CSTypeCheck);
      tagsPanel.AddControl(_MatTypeCheck);
      tagsPanel.AddControl(_EccentCheck);
      tagsPanel.AddControl(_LoadNumsCheck);
      tagsPanel.AddControl(_ElementAxesCheck);
      tagsPanel.AddControl(_NIINumsCheck);


      // structure color setting
      _colorGrp = new MenuRadioButtonGroup(2, "radiogrp_color")
      {
        Direction = MenuRadioButtonGroup.LayoutDirection.Vertical
      };
      _colorGrp.ValueChanged += _colorGrp__valueChanged;
      _colorGrp.MaxActive = 1;
      _colorGrp.MinActive = 0;
      // Button indices 0, 1 and 2 line up with the GetPattern() positions checked in
      // OnComponentLoaded: elements, cross sections, materials.
      var elementRB = new MenuRadioButton
        (0, "radio_elemcolor", "Elements",
         MenuRadioButton.Alignment.Horizontal)
      {
        Name = "Elements"
      };
      var crosssecRB = new MenuRadioButton
        (1, "radio_croseccolor", "Cross sections",
         MenuRadioButton.Alignment.Horizontal)
      {
        Name = "Cross sections"
      };
      var materialRB = new MenuRadioButton
        (2, "radio_materialcolor", "Materials",
         MenuRadioButton.Alignment.Horizontal)
      {
        Name = "Materials"
      };
      _colorGrp.AddButton(elementRB);
      _colorGrp.AddButton(crosssecRB);
      _colorGrp.AddButton(materialRB);
      colorPanel.AddControl(_colorGrp);

      // loadcase drop down list
      tmpHeader =
        "'All' means that all present result-cases are superimposed.\n" +
        "'empty' means there are no model-cases defined." +
        "\nResult-factors for SuperPosition can be set via the " +
        "'ResFactor'-input-plug.";
      var loadPanel =
        new MenuPanel(0, "panel_load")
        {
          Header =
            "Set here the load case for display.\n" + tmpHeader
        };
      var loadMenu =
        new GH_ExtendableMenu(3, "menu_load")
        {
          Name = "Result-Case",
          Header =
            "Set here the result-case for display." + 
            "\n" + tmpHeader
        };

      loadMenu.AddControl(loadPanel);
      attr.AddMenu(loadMenu);

      // Result-case selector; its Value is the item index, where 0 is '--all--' and 1 onward are
      // the load ids added by updateDropDownMenu.
      _loadDrop = new MenuDropDown(1, "dropdown_loads", "loads")
      {
        VisibleItemCount = 10
      };
      _loadDrop.ValueChanged += _loadDrop__valueChanged;
      _loadDrop.Header =
        "Set here the result-case for display.\n" + tmpHeader;

      loadPanel.AddControl(_loadDrop);
    }
    /// <summary>
    /// Copies every widget state into _preferences so later steps see what the menus currently
    /// show. SolveInstance calls it first on every run, so these values override whatever the
    /// handlers wrote before. The widgets must already exist, so Setup has to have run before this
    /// method.
    /// </summary>
    protected override void OnComponentLoaded()
    {
      var ucf = UnitsConversionFactory.Conv();
      UnitConversion ucm = ucf.m();
      base.OnComponentLoaded();
      _preferences.DisplayNodeTags =
        _nodeTagCheck.Active;
      _preferences.DisplayElementsTags =
        _elemTagCheck.Active;
      _preferences.DisplayElementsIDs =
        _elemIDCheck.Active;
      _preferences.DisplayCrossSectionsNames =
        _CSTypeCheck.Active;
      _preferences.DisplayMaterialsNames =
        _MatTypeCheck.Active;
      _preferences.DisplayEccentricities =
        _EccentCheck.Active;
      _preferences.DisplayLoadsValues =
        _LoadNumsCheck.Active;
      _preferences.DisplayNIIValues =
        _NIINumsCheck.Active;
      _preferences.DisplayElements =
        _ElementAxesCheck.Active;
      _preferences.ScalingFactorDisplacements =
        _dispSlider.Value;
      _preferences.DisplayDisplacements =
        _dispCheck.Active;
      _preferences.DisplayReactions =
        _reactCheck.Active;
      _preferences.DisplayLocalAxes =
        _displayLocalAxesCheck.Active;
      _preferences.DisplayJoints = _displayJointsCheck.Active;
      // The slider shows length in the user's unit; toBase converts it to the model's base unit
      // before it is stored.
      _preferences.MaxEvaluationPointsDistance =
        ucm.toBase(_secLSlider.Value);
      _preferences.ScalingFactorLoads =
        _loadSlider.Value;
      _preferences.ScalingFactorReactions =
        _reactSlider.Value;
      _preferences.DisplayLoads =
        _loadCheck.Active;
      _preferences.ScalingFactorSupports =
        _suppSlider.Value;
      _preferences.DisplaySupports =
        _suppCheck.Active;
      _preferences.ResultsRange.UpperLimit =
        _resUpperThrashSlider.Value;
      _preferences.ResultsRange.LowerLimit =
        _resLowerThrashSlider.Value;
      _preferences.ResultsRange.LowerLimit =
        _resLowerThrashSlider.Value;
      // Position 0 of the pattern is the '% of range' button, so true means percentage thresholds.
      _preferences.ResultsRange.AsPercentage =
        _thrashGrp.GetPattern()[0];
      _preferences.ScalingFactorLocalAxes =
        _axesSlider.Value;
      _preferences.ScalingFactorJoints =
        _jointsSlider.Value;
      // Checks the colour buttons in index order; the first active one decides, and with none
      // active colouring is switched off.
      if (_colorGrp.GetPattern()[0])
        _preferences.StructureColorType =
          StructureColorType.ColorElements;
      else if (_colorGrp.GetPattern()[1])
        _preferences.StructureColorType =
          StructureColorType.ColorCrossSection;
      else if (_colorGrp.GetPattern()[2])
        _preferences.StructureColorType =
          StructureColorType.ColorMaterials;
      else
        _preferences.StructureColorType =
          StructureColorType.ColorNone;
    }

    /// <summary>
    /// Every widget handler ends here; ExpireSolution(true) marks the component as changed and asks
    /// Grasshopper to run SolveInstance again.
    /// </summary>
    protected void setModelProps()
    {
      this.ExpireSolution(true);
    }
    /// <summary>
    /// Runs on every recompute. It works on a clone of the input model, applies visibility filters,
    /// the selected result case and factors, builds the FE model if needed, and then derives the
    /// deformed model and geometry. An invalid Ids|Breps item or a ModelException from
    /// setVisibility stops the run before any output is set.
    /// </summary>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Brings _preferences up to date from the widgets before anything reads them.
      OnComponentLoaded();

      // res case ID
      int rcIndexShift = 0;
      // When the plug is unconnected its default of -1 is read, so the shift is -1 unless the user
      // supplies a number.
      DA.GetData(2, ref rcIndexShift);
      int visibleRC = _loadDrop.Value;

      // model
      GH_Model gh_mdl = null;
      DA.GetData(0, ref gh_mdl);
      // With no model connected the component returns before setting any output.
      if (gh_mdl == null)
        return;
      Model mdl = gh_mdl.Value;
      // Display changes below are made on the clone so the model object that arrives from upstream
      // keeps its own settings.
      mdl = mdl.Clone();
      mdl.dp.DisablePreview();
      mdl.fe2model();

      // visibility settings
      BasicDisplay dp = mdl.dp.basic;
      // The colour list is replaced on each run, so colours from an earlier run never carry over;
      // an unconnected Colors plug leaves it empty.
      dp.plotColors = new List<Color>();

      List<Color> plotColors = new List<Color>();
      if (DA.GetDataList(3, plotColors))
      {
        for (int iii = 0; iii < plotColors.Count; iii++)
          dp.plotColors.Add(plotColors[iii]);
      }

      // The visibility filter is reset before the Ids|Breps input is read, so an empty plug means
      // no id or Brep restriction.
      dp.visible_elem_ids.Clear();
      dp.inside_brep = null;
      {
        var ls_labels = new List<IGH_Goo>();
        if (DA.GetDataList(4, ls_labels))
        {
          var ls_breps = new List<Brep>();
          {
            // sort labels and breps
            var label = String.Empty;
            Brep brep = null;
            // Each item is tried as a string first and as a Brep second. Strings are stripped of
            // non-visible characters and dropped if nothing remains, so a whitespace-only item
            // adds no id. Null items are skipped.
            foreach (var label_val in ls_labels)
            {
              if (label_val == null)
                continue;
              if (GHUtils.convert(label_val, ref label))
              {
                label =
                  Utils.removeNonVisibleCharacters(label);
                if (label == String.Empty)
                  continue;
                dp.visible_elem_ids.Add(label);
                continue;
              }
              if (label_val.CastTo(out brep))
              {
                ls_breps.Add(brep);
                continue;
              }
              // An item that is neither string nor Brep aborts the whole solve, leaving all
              // outputs unset.
              AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                                $"ModelView {DA.Iteration}: Input plug 'Ids|Breps':" +
                                $" could not convert values to strings or breps.");
              return;
            }
            // The Brep filter is built only when at least one Brep was given, keeping inside_brep
            // null otherwise.
            if (ls_breps.Count > 0)
              dp.inside_brep =
                new Quadaria.GHopper.Geometry.InsideBrep(ls_breps, mdl);
          }
        }
      }
      // Stored for ClippingBox; taken before the display is cloned and the load case is selected.
      bounding_box_ = mdl.BoundingBox;
      mdl.dp = (ModelDisplay)mdl.dp.Clone();
      mdl.dp.basic = (BasicDisplay)dp.Clone();
      mdl.dp.shell = (ShellDisplay)mdl.dp.shell.Clone();
      // Combines the drop-down index with the plug shift to choose the visible result case on the
      // model's cloned display.
      mdl.dp.setVisibleLoadCase(visibleRC, rcIndexShift, mdl);

      var factors = new List<double>();

      // An unconnected or empty plug falls back to a single factor of 1.0.
      if (!DA.GetDataList(1, factors))
      {
        factors.Add(default_res_factor_plug);
      }

      // The factor list is passed to blowUp together with the model's number of load cases before
      // it is attached to the visible case.
      Utils.blowUp(factors, mdl.lc_combinator.numberOfLoadCases);

      mdl.setLoadCaseFactors
        (mdl.dp.basic.visibleLoadCase, factors);

      // Refills the drop-down from the model's current load ids on every run, so added or removed
      // load cases show up immediately.
      updateDropDownMenu(mdl.lc_combinator.load_ids);

      // Important: this needs to be called after the settings apply.
      try
      {
        mdl.dp.setVisibility(mdl);
      }
      catch (ModelException ex)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
        return;
      }

      // The FE model is built only if the clone does not already carry one.
      if (mdl.febmodel == null)
      {
        mdl.buildFEModel(true);
      }

      // The deformed model is cloned before SetPreviewOptions runs.
      Model def_mdl = mdl.Clone();
      mdl.dp.basic = dp; // put back previous setting
      // The deformation scale and the other preview options apply before the deformed geometry
      // is collected.
      SetPreviewOptions(mdl);
      if (def_mdl.displacementsReady())
      {
        // The deformed model gets a deep clone of the FE model; setting swigCMemOwn to true makes
        // the managed wrapper own that native object, as in the usual SWIG convention.
        def_mdl.febmodel = (feb.Model)((feb.DeepCloneable)mdl.febmodel).deepclone();
        ((feb.DeepCloneable)def_mdl.febmodel).swigCMemOwn = true;
        // Uses the deformed model only when the clone reports displacements as ready; otherwise
        // def_mdl is output as cloned.
        mdl.updateDeformation(def_mdl);
      }

      DA.SetData(3, new GH_Model(def_mdl));

      var deformed_axes = new List<PolyLine3>();
      var deformed_meshes = new List<IMesh>();

      // Collects deformed beam axes as polylines and shell geometry as meshes from the
      // superimposed load-case results into the two lists.
      ModelResult.CollectGeometry(mdl, mdl.lc_super_model_results, deformed_axes, deformed_meshes);

      // join the shell meshes for outputs
      if (INIReader.Instance().asBool("weld_shell_meshes_for_output", true) && deformed_meshes.Count > 0)
      {
        var col = INIReader.Instance().asColor("shell_cross_section_color", Color.LightBlue);
        deformed_meshes = new List<IMesh>() { new Mesh3(deformed_meshes, col) };
      }

      // preview

      DA.SetData(0, new GH_Model(mdl) { previewEnabled = true });

      // Mesh and axis outputs are set after the model output; with no shells and no deformed axes
      // both lists are empty.
      DA.SetDataList(1, ToGH.Values(deformed_meshes));
      DA.SetDataList(2, ToGH.Values(deformed_axes));
    }

    /// <summary>
    /// Only expires the solution; the active colour button is read from the group later by
    /// OnComponentLoaded.
    /// </summary>
    private void _colorGrp__valueChanged(object sender, EventArgs e)
    {
      ((MenuRadioButtonGroup)sender).GetPattern();
      ExpireSolution(true);
    }
    /// <summary>
    /// Stores the raw slider value; OnComponentLoaded overwrites it with the unit-converted value
    /// on the next solve.
    /// </summary>
    private void _secLSlider__valueChanged(object sender, EventArgs e)
    {
      _preferences.MaxEvaluationPointsDistance =
        ((MenuSlider)sender).Value;
      setModelProps();
    }
    /// <summary>
    /// The selection itself is read from _loadDrop.Value in SolveInstance, so this handler only
    /// triggers a recompute.
    /// </summary>
    private void _loadDrop__valueChanged(object sender, EventArgs e)
    {
      var menu = ((MenuDropDown)sender);
      setModelProps();
    }
    private void _nodeTagCheck__valueChanged(object sender, EventArgs e)
    {
      _preferences.DisplayNodeTags =
        ((MenuCheckBox)sender).Active;

      setModelProps();
    }
    private void _elemTagCheck__valueChanged(object sender, EventArgs e)
    {
      _preferences.DisplayElementsTags =
        ((MenuCheckBox)sender).Active;

      setModelProps();
    }
    private void _elemIDCheck__valueChanged(object sender, EventArgs e)
    {
      _preferences.DisplayElementsIDs =
        ((MenuCheckBox)sender).Active;

      setModelProps();
    }
    private void _CSTypeCheck__valueChanged(object sender, EventArgs e)
    {
      _preferences.DisplayCrossSectionsNames =
        ((MenuCheckBox)sender).Active;

      setModelProps();
    }
    private void _MatTypeCheck__valueChanged(object sender, EventArgs e)
    {
      _preferences.DisplayMaterialsNames =
        ((MenuCheckBox)sender).Active;

      setModelProps();
    }
    private void _EccentCheck__valueChanged(object sender, EventArgs e)
    {
      _preferences.DisplayEccentricities =
        ((MenuCheckBox)sender).Active;

      setModelProps();
    }
    private void _LoadNumsCheck__valueChanged(object sender, EventArgs e)
    {
      _preferences.DisplayLoadsValues =
        ((MenuCheckBox)sender).Active;

      setModelProps();
    }
    private void
      _NIINumsCheck__valueChanged(object sender, EventArgs e)
    {
      _preferences.DisplayNIIValues =
        ((MenuCheckBox)sender).Active;

      setModelProps();
    }
    private void
      _ElementAxesCheck__valueChanged(object sender, EventArgs e)
    {

      _preferences.DisplayElements =
        ((MenuCheckBox)sender).Active;

      setModelProps();
    }
    private void _dispSlider__valueChanged(object sender, EventArgs e)
    {
      _preferences.ScalingFactorDisplacements =
        ((MenuSlider)sender).Value;
      setModelProps();
    }
    private void _dispCheck__valueChanged(object sender, EventArgs e)
    {
      _preferences.DisplayDisplacements =
        ((MenuCheckBox)sender).Active;

      setModelProps();
    }
    private void _loadSlider__valueChanged(object sender, EventArgs e)
    {
      _preferences.ScalingFactorLoads =
        ((MenuSlider)sender).Value;

      setModelProps();
    }
    private void _loadCheck__valueChanged(object sender, EventArgs e)
    {
      _preferences.DisplayLoads =
        ((MenuCheckBox)sender).Active;

      setModelProps();
    }
    private void _reactSlider__valueChanged(object sender, EventArgs e)
    {
      _preferences.ScalingFactorReactions =
        ((MenuSlider)sender).Value;

      setModelProps();
    }
    private void _reactCheck__valueChanged(object sender, EventArgs e)
    {
      _preferences.DisplayReactions =
        ((MenuCheckBox)sender).Active;

      setModelProps();
    }
    private void _suppSlider__valueChanged(object sender, EventArgs e)
    {
      _preferences.ScalingFactorSupports =
        ((MenuSlider)sender).Value;

      setModelProps();
    }
    private void _suppCheck__valueChanged(object sender, EventArgs e)
    {
      _preferences.DisplaySupports =
        ((MenuCheckBox)sender).Active;

      setModelProps();
    }
    private void _axesSlider__valueChanged(object sender, EventArgs e)
    {
      _preferences.ScalingFactorLocalAxes =
        ((MenuSlider)sender).Value;

      setModelProps();
    }
    private void _displayLocalAxesCheck__valueChanged(object sender, EventArgs e)
    {
      _preferences.DisplayLocalAxes =
        ((MenuCheckBox)sender).Active;

      setModelProps();
    }
    private void _jointsSlider__valueChanged(object sender, EventArgs e)
    {
      _preferences.ScalingFactorJoints =
        ((MenuSlider)sender).Value;
      setModelProps();
    }
    private void _displayJointsCheck__valueChanged(object sender, EventArgs e)
    {
      _preferences.DisplayJoints =
        ((MenuCheckBox)sender).Active;
      setModelProps();
    }
    private void _resUpperThrashSlider__valueChanged(object sender, EventArgs e)
    {
      _preferences.ResultsRange.UpperLimit =
        ((MenuSlider)sender).Value;
      setModelProps();
    }
    private void _resLowerThrashSlider__valueChanged(object sender, EventArgs e)
    {
      _preferences.ResultsRange.LowerLimit =
        ((MenuSlider)sender).Value;
      setModelProps();
    }
    /// <summary>
    /// Switches between percentage and absolute thresholds. It then writes the stored limits back
    /// into the two sliders so the knobs show the values the range holds, and recomputes.
    /// </summary>
    private void _thrashGrp__valueChanged(object sender, EventArgs e)
    {
      MenuRadioButtonGroup menugrp =
        ((MenuRadioButtonGroup)sender);
      List<bool> pattern = menugrp.GetPattern();
      _preferences.ResultsRange.AsPercentage = pattern[0];
      _resUpperThrashSlider.Value =
        _preferences.ResultsRange.UpperLimit;
      _resLowerThrashSlider.Value =
        _preferences.ResultsRange.LowerLimit;

      setModelProps();
    }
    /// <summary>
    /// Rebuilds the drop-down as '--all--' at index 0 followed by each load id at indices 1, 2, and
    /// so on. It restores the earlier selection only if that index still exists. For example, with
    /// index 3 selected and two load ids, the list has 3 items and 3 is not less than 3, so index 3
    /// is not set again.
    /// </summary>
    private void updateDropDownMenu(IReadOnlyList<string> _lcs)
    {
      // Read before Clear so the user's choice can survive the rebuild.
      int vIdx = _loadDrop.Value;
      _loadDrop.Clear();
      _loadDrop.AddItem("0", "--all--");
      int ii = 1;
      foreach (var _lc_name in _lcs)
      {
        _loadDrop.AddItem(ii.ToString(), _lc_name);
        ii++;
      }
      // Restores the earlier selection only when that index still falls inside the rebuilt list.
      if (_loadDrop.Items.Count > vIdx)
        _loadDrop.Value = vIdx;
    }
  }
}
