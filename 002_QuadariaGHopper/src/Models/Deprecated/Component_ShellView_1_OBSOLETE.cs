/*
 * Grasshopper component that displays shell results. It clones an incoming model, runs its result
 * computation and turns the shells of one chosen layer into meshes, together with legend colours
 * and tags. Setup builds two menus whose widgets write into a shared preferences object through
 * change handlers, and each handler expires the solution. SolveInstance first copies every widget
 * state back into the preferences via OnComponentLoaded, then draws the selected entity.
 * Geometry-only entities are drawn at once, while result-coloured ones are drawn only once
 * displacements exist. Optionally all meshes are welded into one, and finally SetPreviewOptions
 * applies the display flags to the output model. The model's bounding box is kept so ClippingBox
 * can enclose it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Geometry;
using Quadaria.Models;
using Quadaria.Properties;
using Rhino.Geometry;
using Quadaria.Utilities;
using System.Linq;
using System.Windows.Forms;

namespace Quadaria.GHopper.Models.Deprecated
{
  public class Component_ShellView_1_OBSOLETE : GH_ExtendableComponent
  {
    // attributes
    private MenuCheckBox _displayLocalAxesCheck;
    private MenuCheckBox _displayPrincipalStressesCheckBox;

    private MenuRadioButton _displaySigma1Button;
    private MenuRadioButton _displaySigma2Button;
    private MenuRadioButton _displaySigmaVButton;
    private MenuRadioButton _displayCrossSectionButton;
    private MenuRadioButton _displayUtilizationButton;
    private MenuRadioButton _displayDisplacementButton;

    private MenuSlider _scalingFactorLocalAxesSlider;
    private MenuSlider _fiberPositionSlider;
    private MenuSlider _scalingFactorPrincipalDirectionsSlider;

    /// <summary>
    /// Shared display state. The menu handlers and OnComponentLoaded write it; SolveInstance and
    /// SetPreviewOptions read it.
    /// </summary>
    private readonly ComponentShellViewPreferences _preferences =
      new ComponentShellViewPreferences();

    /// <summary>
    /// Set from the computed model in each solve and read by ClippingBox. It remains Empty until
    /// the first successful solve.
    /// </summary>
    private BoundingBox _boundingBox = BoundingBox.Empty;

    public Component_ShellView_1_OBSOLETE() : base(" Shell View (CyveBex)", "ShellView",
      "Lets you inspect the current state of the shells in a model. Plug it into the definition after a ModelView-component so that you can fine-tune the model display with it.",
      CategoryName.name(),
      SubCategoryName.results())
    {
    }

    /// <summary>
    ///   ClippingBox to make sure that we're not going to be 
    ///   clipping the model because it lies outside canvas.
    /// </summary>
    public override BoundingBox ClippingBox
    {
      // Grows the viewport clipping box so the drawn model is not cut off.
      get
      {
        BoundingBox clippingBox = base.ClippingBox;
        // Merges in the model box from the last solve, which may lie outside the component's own
        // preview geometry.
        clippingBox.Union(_boundingBox);
        // Scales by 100 about the centre. For example, a box with a diagonal of 2 becomes one with
        // a diagonal of 200, leaving ample margin.
        clippingBox.Transform(Transform.Scale(clippingBox.Center, 100));
        // A degenerate box, such as a single point, would still have almost no size after scaling,
        // so it is inflated by 100 in every direction instead.
        if (clippingBox.Diagonal.Length < 0.00001)
          clippingBox.Inflate(100);

        return clippingBox;
      }
    }

    public override Guid ComponentGuid => new Guid("{70770D09-69ED-4AC7-9E83-A7FD89DFFD07}");

    public override GH_Exposure Exposure => GH_Exposure.hidden;

    protected override Bitmap Icon => Resources.ShellViewer;

    /// <summary>
    /// Copies the preference flags into a cloned display of the given model, so the display
    /// settings of the upstream model stay untouched.
    /// </summary>
    public void SetPreviewOptions(Model model)
    {
      // Still need to clone so we're not changing the actual model.
      model.dp = (ModelDisplay) model.dp.Clone();
      BasicDisplay basicDisplayParams = model.dp.basic;
      model.dp.basic = basicDisplayParams;

      ShellDisplay shellDisplayParams = (ShellDisplay) model.dp.shell.Clone();
      model.dp.shell = shellDisplayParams;

      shellDisplayParams.DisplayPrincipalStresses = _preferences.DisplayPrincipalStresses;
      shellDisplayParams.DisplayLocalAxes = _preferences.DisplayLocalAxes;

      // Both branches write the same LocalAxesScale. When both flags are on, the local-axes factor
      // wins because it is assigned last; for example, principal 2 and local 0.5 give 0.5.
      if (shellDisplayParams.DisplayPrincipalStresses)
        basicDisplayParams.LocalAxesScale = _preferences.ScalingFactorPrincipalDirections;

      if (shellDisplayParams.DisplayLocalAxes)
        basicDisplayParams.LocalAxesScale = _preferences.ScalingFactorLocalAxes;

      shellDisplayParams.fiberPosition = _preferences.FiberPosition;
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddParameter(new Param_Model(),
        "Model", "Model", "Model to be displayed", GH_ParamAccess.item);

      // The layer index defaults to 0 and is passed on unchanged as the shell layer to draw.
      pManager.AddIntegerParameter(
        "Index of Layer", "LayerInd",
        "Index of the layer to be displayed. '0' is the default.",
        GH_ParamAccess.item, 0);
    }


    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.RegisterParam(new Param_Model(), "Model", "Model",
        "Structural model");
      pManager.Register_MeshParam("Meshes of rendered shells", "Mesh",
        "Mesh of rendered structure: one mesh per shell or beam to keep the list order. The placeholder meshes for beams are 'Null Meshes'. The exception is the display of shell cross sections: here beams are not included and there are two meshes per shell (top- and bottom-fiber).");
      pManager.Register_ColourParam("Legend colors", "Legend C",
        "Colors of legend");
      pManager.Register_StringParam("Legend tags", "Legend T",
        "Tags of legend");
    }

    /// <summary>
    /// Builds the two menus, "Display Scales" and "Render Settings", wires every widget to a
    /// handler that updates _preferences, and seeds the widgets from the preference defaults.
    /// </summary>
    protected override void Setup(GH_ExtendableComponentAttributes attr)
    {
      attr.MinWidth = 130f;

      string footer = "\nDouble-click on the knob to set the value range.";

      var panel_display = new MenuPanel(0, "panel_display")
      {
        Name = "Scales the display of structure symbols or results.",
        Header = "Scale here the display of structure symbols or results."
      };
      var menu_display = new GH_ExtendableMenu(1, "menu_display")
      {
        Name = "Display Scales",
        Header = "Widgets to control the display of model properties."
      };
      menu_display.AddControl(panel_display);
      attr.AddMenu(menu_display);

      string LS
        = "Red/Green/Blue corresponds to local X-, Y-, and Z-axis.";

      // Its initial state is taken from the preferences, so the checkbox and the preview flag
      // agree before any user input.
      _displayLocalAxesCheck = new MenuCheckBox(2, "check_locallayer",
        "Local layer axes")
      {
        Header =
        ("Activates/deactivates the display of local element coordinate systems.\n" + LS)
      };
      _displayLocalAxesCheck.ValueChanged += _displayLocalAxesCheck__valueChanged;
      _displayLocalAxesCheck.Active = _preferences.DisplayLocalAxes;


      // The slider runs from 0 to five times the default factor and starts at the default. For
      // example, a default of 1 gives a range of 0 to 5.
      _scalingFactorLocalAxesSlider = new MenuSlider(4, "slider_axes", 0,
        _preferences.ScalingFactorLocalAxes*5,
        _preferences.ScalingFactorLocalAxes, 2)
      {
        Header
          = ("Scales the local layer element coordinate system symbols.\n" + LS + footer)
      };
      _scalingFactorLocalAxesSlider.ValueChanged += _axesSlider__valueChanged;

      panel_display.AddControl(_displayLocalAxesCheck);
      panel_display.AddControl(_scalingFactorLocalAxesSlider);

      var panel_render = new MenuPanel(0, "panel_render")
      {
        ShowToolTip = true,
        Header = "Select result properties for display"
      };
      var menu_render = new GH_ExtendableMenu(0, "menu_render")
      {
        Name = "Render Settings",
        Header = "Set properties to be rendered on the shells."
      };
      // MaxActive 1 with MinActive 0 lets at most one render mode be selected at a time, and also
      // allows none. With no button active, OnComponentLoaded keeps the previously stored entity.
      var render_grp = new MenuRadioButtonGroup(7, "radiogrp_render")
      {
        Direction =
          MenuRadioButtonGroup.LayoutDirection.Vertical
      };

      render_grp.ValueChanged += _renderGrp__valueChanged;
      render_grp.MaxActive = 1;
      render_grp.MinActive = 0;

      LS =
        " the display of upper and lower shell surface.";

      // Cross section is the only button that starts active, so a fresh component draws cross
      // sections.
      _displayCrossSectionButton = new MenuRadioButton(0, "radio_crosssection",
        "Cross section", MenuRadioButton.Alignment.Horizontal)
      {
        Active = true,
        Header = ("Enables/disables" + LS)
      };

      LS =
        " the rendering of resultant displacements on shells.";

      _displayDisplacementButton = new MenuRadioButton(1, "radio_resdisp",
        "Displacement", MenuRadioButton.Alignment.Horizontal)
      {
        Header = "Enables/disables" + LS
      };

      LS =
        " the rendering of the material utilization on shells. " +
        "The utilization is calculated as the ratio between yield stress of the material and maximum Van Mises Stress along the shells cross section hight. " +
        "The Van Mises Yield criterion is not applicable to brittle materials like concrete.";
      _displayUtilizationButton = new MenuRadioButton(2, "radio_util",
        "Utilization", MenuRadioButton.Alignment.Horizontal)
      {
        Header = "Enables/disables" + LS
      };

      LS =
        " the rendering of the first principal stress on shells. " +
        "Set the fiber of interest with the 'Fiber of results'-slider.";
      _displaySigma1Button = new MenuRadioButton(3, "radio_stress1",
        "Princ. Stress 1", MenuRadioButton.Alignment.Horizontal)
      {
        Header = "Enables/disables" + LS
      };

      LS =
        " the rendering of the second principal stress on shells. " +
        "Set the fiber of interest with the 'Fiber of results'-slider.";
      _displaySigma2Button = new MenuRadioButton(4, "radio_stress2",
        "Princ. Stress 2", MenuRadioButton.Alignment.Horizontal)
      {
        Header = "Enables/disables" + LS
      };

      LS =
        " the rendering of the Van Mises Stress. " +
        "For materials that start to yield at a certain stress level (like steel) this is a useful criteria to judge when it will start to flow under biaxial stress. " +
        "Van Mises Stresses can be compared with the uni-axial yield stress fy. " +
        "This criteria is not applicable to brittle materials (like e.g. concrete).";
      _displaySigmaVButton = new MenuRadioButton(5, "radio_vanmises",
        "Van Mises Stress", MenuRadioButton.Alignment.Horizontal)
      {
        Header = "Enables/disables" + LS
      };
      LS =
        " the position within the current layer on which results are calculated. " +
        "A value of +1 corresponds to the upper, -1 to the lower surface of the current layer.";
      var text_position = new MenuStaticText
      { Text = "Position of results", Header = "Controls" + LS };
      // The fiber position spans -1 (lower surface of the layer) to +1 (upper surface) and starts
      // at 0.
      _fiberPositionSlider = new MenuSlider(9, "slider_position", -1.0, 1.0, 0.0, 2);
      _fiberPositionSlider.ValueChanged += _positionSlider__valueChanged;
      _fiberPositionSlider.Header = "Sets" + LS + " Double-click on the knob to set the value range.";

      LS =
        " the vector display of principal stresses in the element centers. Use the 'Result Threshold' slider in the 'Display Scales'-menu of the ModelView to thin them out if necessary.";
      _displayPrincipalStressesCheckBox = new MenuCheckBox(10, "check_stress12",
        "Princ. Stress 1-2")
      {
        Name = "Stress 1/2",
        Header = "Enables/disables" + LS
      };
      _displayPrincipalStressesCheckBox.ValueChanged += _sigPrincCheck__valueChanged;
      _displayPrincipalStressesCheckBox.Active = _preferences.DisplayPrincipalStresses;

      // Uses the same range rule as the local-axes slider, from 0 to five times the default
      // principal-direction scale.
      _scalingFactorPrincipalDirectionsSlider = new MenuSlider(12, "slider_stress",
        0, _preferences.ScalingFactorPrincipalDirections*5,
        _preferences.ScalingFactorPrincipalDirections, 2)
      {
        Header = "Scales" + LS
      };
      _scalingFactorPrincipalDirectionsSlider.ValueChanged
        += _sigPrincDirScaleSlider__valueChanged;

      // The order in which buttons are added sets their order in the group's layout.
      render_grp.AddButton(_displayCrossSectionButton);
      render_grp.AddButton(_displayUtilizationButton);
      render_grp.AddButton(_displayDisplacementButton);
      render_grp.AddButton(_displaySigma1Button);
      render_grp.AddButton(_displaySigma2Button);
      render_grp.AddButton(_displaySigmaVButton);

      panel_render.AddControl(render_grp);
      panel_render.AddControl(text_position);
      panel_render.AddControl(_fiberPositionSlider);
      panel_render.AddControl(_displayPrincipalStressesCheckBox);
      panel_render.AddControl(_scalingFactorPrincipalDirectionsSlider);


      menu_render.AddControl(panel_render);
      attr.AddMenu(menu_render);
    }

    /// <summary>
    ///   Method called after the component is properly loaded and
    ///   we're ready to access the menus.
    /// </summary>
    protected override void OnComponentLoaded()
    {
      base.OnComponentLoaded();

      _preferences.DisplayLocalAxes = _displayLocalAxesCheck.Active;
      _preferences.ScalingFactorLocalAxes = _scalingFactorLocalAxesSlider.Value;
      _preferences.FiberPosition = _fiberPositionSlider.Value;
      _preferences.DisplayPrincipalStresses = _displayPrincipalStressesCheckBox.Active;
      _preferences.ScalingFactorPrincipalDirections =
        _scalingFactorPrincipalDirectionsSlider.Value;

      // The radio checks run in sequence, so if several buttons were active the last matching
      // check (von Mises) would win. If none is active, ShellEntityToDraw keeps its previous
      // value.
      if (_displayCrossSectionButton.Active)
        _preferences.ShellEntityToDraw = DrawableShellEntity.CrossSection;

      if (_displayDisplacementButton.Active)
        _preferences.ShellEntityToDraw =
          DrawableShellEntity.ElementsDisplacementColored;

      if (_displayUtilizationButton.Active)
        _preferences.ShellEntityToDraw = DrawableShellEntity.ElementsUtilizationColored;

      if (_displaySigma1Button.Active)
        _preferences.ShellEntityToDraw =
          DrawableShellEntity.ElementsMaxPrincipalStressColored;

      if (_displaySigma2Button.Active)
        _preferences.ShellEntityToDraw =
          DrawableShellEntity.ElementsMinPrincipalStressColored;

      if (_displaySigmaVButton.Active)
        _preferences.ShellEntityToDraw =
          DrawableShellEntity.ElementsVonMisesStressColored;
    }

    /// <summary>
    /// Every widget handler ends here. Expiring the solution makes Grasshopper run SolveInstance
    /// again with the updated preferences.
    /// </summary>
    protected void setModelProps()
    {
      ExpireSolution(true);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Syncs the preferences from the widgets before anything is drawn.
      OnComponentLoaded();

      GH_Model ghmodel = null;
      if (!DA.GetData(0, ref ghmodel))
        return;

      Model model = ghmodel.Value;
      // All later changes go to this clone, so the incoming model and other branches fed by the
      // same wire keep their state.
      model = model.Clone();

      // Disabling any kind of preview by default.
      // Must be done on cloned model, or we'll also disable the preview on other model
      // branches depending on the one coming from upstream.
      model.dp.DisablePreview();

      // - Do the real result computation.
      model.fe2model();

      // Stored for ClippingBox. It is taken after the result computation, so it covers the current
      // state of the model.
      _boundingBox = model.BoundingBox.Convert();
      // The display and its shell settings are cloned once more before the layer index is written.
      // This keeps the change off any display objects the clone might share with the upstream
      // model.
      model.dp = (ModelDisplay) model.dp.Clone();

      ShellDisplay sdp = (ShellDisplay) model.dp.shell.Clone();
      model.dp.shell = sdp;

      int index = 0;
      DA.GetData(1, ref index);
      sdp.layerInd = index;
      _preferences.ShellLayerIndex = index;

      // The finite element model is built only when the result computation left none behind.
      if (model.febmodel == null)
        model.buildFEModel(true);

      List<IMesh> meshes = new List<IMesh>();
      var tags = new List<string>();
      var colors = new List<Color>();

      // These two entities depend on geometry only, so they are drawn whether or not results
      // exist.
      switch (_preferences.ShellEntityToDraw)
      {
        case DrawableShellEntity.CrossSection:
          ModelResult.DrawCrossSectionForElements2D(model, _preferences.ShellLayerIndex, meshes);
          break;

        case DrawableShellEntity.CrossSectionThicknessColored:
          ModelResult.DrawColoredCrossSectionThicknessBasedForElements2D(model,
            _preferences.ShellLayerIndex, meshes, ref colors, ref tags);
          break;
      }

      // The result-coloured entities need displacements. Without them the mesh, colour and tag
      // lists stay empty for these modes.
      if (model.displacementsReady())
      {
        switch (_preferences.ShellEntityToDraw)
        {
          case DrawableShellEntity.ElementsDisplacementColored:
            ModelResult.DrawDisplacementBasedColoredElements2D(model,
              model.lc_super_model_results,
              _preferences.ShellLayerIndex,
              meshes,
              ref colors,
              ref tags);
            break;

          case DrawableShellEntity.ElementsUtilizationColored:
            ModelResult.DrawUtilizationBasedColoredElements2D(model,
              model.lc_super_model_results,
              _preferences.ShellLayerIndex,
              meshes,
              ref colors,
              ref tags);
            break;

          case DrawableShellEntity.ElementsVonMisesStressColored:
            ModelResult.DrawVonMisesBasedColoredElements2D(model,
              model.lc_super_model_results,
              _preferences.ShellLayerIndex,
              meshes,
              ref colors,
              ref tags);
            break;

          case DrawableShellEntity.ElementsMinPrincipalStressColored:
            ModelResult.DrawMinPrincipalStressBasedColoredElements2D(model,
              model.lc_super_model_results,
              _preferences.ShellLayerIndex,
              meshes,
              ref colors,
              ref tags);
            break;

          case DrawableShellEntity.ElementsMaxPrincipalStressColored:
            ModelResult.DrawMaxPrincipalStressBasedColoredElements2D(model,
              model.lc_super_model_results,
              _preferences.ShellLayerIndex,
              meshes,
              ref colors,
              ref tags);
            break;
        }
      }

      // The setting defaults to true. With it, all meshes are merged into one mesh coloured by the
      // INI entry (light blue by default), so for example 12 shell meshes become a single output
      // item. An empty list is left as it is.
      if (INIReader.Instance().asBool("weld_shell_meshes_for_output", true) && meshes.Count > 0)
      {
        Color pColor = INIReader.Instance().asColor("shell_cross_section_color",
          Color.LightBlue);
        meshes = new List<IMesh> { new Mesh3(meshes, pColor) };
      }

      // Colours and tags are paired by index, so the drawing routines must deliver at least as
      // many colours as tags.
      List<GH_Colour> ghColors = new List<GH_Colour>(tags.Count);
      List<GH_String> ghTags = new List<GH_String>(tags.Count);
      for (int i = 0; i < tags.Count; i++)
      {
        ghColors.Add(new GH_Colour(colors[i]));
        ghTags.Add(new GH_String(tags[i]));
      }

      List<GH_Mesh> ghMeshes = new List<GH_Mesh>(meshes.Count);
      // Each mesh is converted into a Rhino mesh for the output list, keeping the order in which
      // the meshes were drawn.
      foreach (IReadonlyMesh mesh in meshes)
      {
        GH_Mesh ghMesh = new GH_Mesh(mesh.Convert());
        ghMeshes.Add(ghMesh);
      }

      // Applied after drawing, so the display flags affect only the preview of the returned model
      // and not the meshes already produced.
      SetPreviewOptions(model);

      // Preview was switched off on the clone earlier; it is re-enabled only on the wrapper that
      // goes to the output.
      DA.SetData(0, new GH_Model(model) { previewEnabled = true });
      DA.SetDataList(1, ghMeshes);
      DA.SetDataList(2, ghColors);
      DA.SetDataList(3, ghTags);
    }

    /// <summary>
    /// Builds a seven-slot pattern from the stored entity, then triggers a recompute. The newly
    /// selected button reaches _preferences through OnComponentLoaded at the start of the next
    /// solve.
    /// </summary>
    private void _renderGrp__valueChanged(object sender, EventArgs e)
    {
      var pattern = ((MenuRadioButtonGroup)sender).GetPattern();

      pattern = Enumerable.Repeat(false, 7).ToList();
      switch (_preferences.ShellEntityToDraw)
      {
        case DrawableShellEntity.CrossSection:
          pattern[0] = true;
          break;
        case DrawableShellEntity.CrossSectionThicknessColored:
          pattern[1] = true;
          break;
        case DrawableShellEntity.ElementsUtilizationColored:
          pattern[2] = true;
          break;
        case DrawableShellEntity.ElementsDisplacementColored:
          pattern[3] = true;
          break;
        case DrawableShellEntity.ElementsMaxPrincipalStressColored:
          pattern[4] = true;
          break;
        case DrawableShellEntity.ElementsMinPrincipalStressColored:
          pattern[5] = true;
          break;
        case DrawableShellEntity.ElementsVonMisesStressColored:
          pattern[6] = true;
          break;
        // ReSharper disable once RedundantEmptySwitchSection
        case DrawableShellEntity.None:
          break;
      }
      setModelProps();
    }

    /// <summary>
    /// Each handler below stores its widget's new value in _preferences and then forces a recompute
    /// through setModelProps.
    /// </summary>
    private void _positionSlider__valueChanged(object sender, EventArgs e)
    {
      _preferences.FiberPosition = ((MenuSlider)sender).Value;
      setModelProps();
    }

    private void _sigPrincDirScaleSlider__valueChanged(object sender, EventArgs e)
    {
      _preferences.ScalingFactorPrincipalDirections = ((MenuSlider)sender).Value;
      setModelProps();
    }

    private void _sigPrincCheck__valueChanged(object sender, EventArgs e)
    {
      _preferences.DisplayPrincipalStresses = ((MenuCheckBox)sender).Active;
      setModelProps();
    }

    private void _displayLocalAxesCheck__valueChanged(object sender, EventArgs e)
    {
      _preferences.DisplayLocalAxes = ((MenuCheckBox)sender).Active;
      setModelProps();
    }

    private void _axesSlider__valueChanged(object sender, EventArgs e)
    {
      _preferences.ScalingFactorLocalAxes = ((MenuSlider)sender).Value;
      setModelProps();
    }
  }
}
