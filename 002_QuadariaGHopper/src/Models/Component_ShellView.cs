/*
 * Grasshopper component that displays the shells of a model. Menu widgets and the context-menu
 * colour gradient set display preferences, and SolveInstance turns those preferences into meshes,
 * legend colours and legend tags. Each widget handler writes one value into the shared
 * _preferences object and calls ExpireSolution, so every change triggers a new solve. A solve
 * first copies the widget state back into _preferences and works on a clone of the input model. It
 * builds the clone's finite element model if there is none, applies the preview options, and draws
 * either geometry-based meshes or, once displacements are ready, result-coloured meshes. The
 * bounding box of those meshes is kept so the clipping box includes them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Quadaria.CrossSections;
using Quadaria.Geometry;
using Quadaria.GHopper.Geometry;
using Quadaria.Loads;
using Quadaria.Materials;
using Quadaria.Models;
using Quadaria.Supports;
using Quadaria.Algorithms;
using GH_IO.Serialization;
using Rhino.Geometry;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;



namespace Quadaria.GHopper.Models
{
  public class Component_ShellView : GH_ExtendableComponent
  {
    /// <summary>
    /// Supplies the colour gradient entries of the context menu. Its gradientIndex is saved with
    /// the document, and its colours replace the model's plot colours once isSet is true.
    /// </summary>
    private readonly ColorGradientMenu _colorGradientMenu;
    private MenuCheckBox _displayLocalAxesCheck;
    private MenuCheckBox _displayPrincipalStressesCheckBox;
    private MenuRadioButton _displaySigma1Button;
    private MenuRadioButton _displaySigma2Button;
    private MenuRadioButton _displaySigmaVButton;
    private MenuRadioButton _displayCrossSectionButton;
    private MenuRadioButton _displayThicknessButton;
    private MenuRadioButton _displayUtilizationButton;
    private MenuRadioButton _displayDisplacementButton;
    private MenuSlider _scalingFactorLocalAxesSlider;
    private MenuSlider _fiberPositionSlider;
    private MenuSlider _scalingFactorPrincipalDirectionsSlider;
    /// <summary>
    /// State shared by the widget handlers and SolveInstance. Handlers update it on each change,
    /// and SolveInstance re-reads it from the widgets at the start of every solve.
    /// </summary>
    private readonly ComponentShellViewPreferences _preferences = new ComponentShellViewPreferences();
    /// <summary>
    /// Bounds from the latest solve, unioned into ClippingBox; it stays BoundingBox.Empty until a
    /// solve with a model has run.
    /// </summary>
    private BoundingBox _boundingBox = BoundingBox.Empty;

    public Component_ShellView() : base(" Shell View (CyveBex)", "ShellView",
        "Lets you inspect the current state of the shells in a model. Plug it into the " +
        "definition after a ModelView-component so that you can fine-tune the model display with it.",
        CategoryName.name(), SubCategoryName.results())
    {
      _colorGradientMenu = new ColorGradientMenu(this);
    }

    public override BoundingBox ClippingBox
    {
      get
      {
        // Extends the base clipping box by the meshes of the last solve, so the viewport does not
        // clip the rendered shells.
        BoundingBox bb = base.ClippingBox;
        bb.Union(_boundingBox);
        return bb;
      }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("C69EB812-871D-4131-BF6C-02986E9823F4"); }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.tertiary; }
    }

    protected override Bitmap Icon
    {
      get { return Properties.Resources.ShellViewer; }
    }

    public override bool Read(GH_IReader reader)
    {
      // The key is read only when present, so definitions saved without it keep the menu's default
      // gradient.
      if (reader.ItemExists("GradientIndex"))
      {
        _colorGradientMenu.gradientIndex = reader.GetInt32("GradientIndex");
      }

      return base.Read(reader);
    }

    public override bool Write(GH_IWriter writer)
    {
      // Base data is written first and its success flag is returned; the gradient index is written
      // whatever that flag is.
      bool result = base.Write(writer);

      writer.SetInt32("GradientIndex", _colorGradientMenu.gradientIndex);

      return result;
    }

    /// <summary>
    /// Copies display preferences into the model's shell and basic display settings. Both the
    /// principal-stress branch and the local-axes branch write the same display.LocalAxesScale, and
    /// the local-axes branch runs second. With principal stresses on at scale 2 and local axes on
    /// at 0.5, the scale ends as 0.5. With both off, the scale keeps whatever value the model
    /// already had.
    /// </summary>
    public void SetPreviewOptions(Model model, ComponentShellViewPreferences preferences)
    {
      BasicDisplay display = model.dp.basic;

      var shellDisplay = model.dp.shell;

      shellDisplay.DisplayPrincipalStresses = preferences.DisplayPrincipalStresses;
      if(shellDisplay.DisplayPrincipalStresses)
        display.LocalAxesScale = preferences.ScalingFactorPrincipalDirections;

      shellDisplay.DisplayLocalAxes = preferences.DisplayLocalAxes;
      if (shellDisplay.DisplayLocalAxes)
        display.LocalAxesScale = preferences.ScalingFactorLocalAxes;

      // Fiber position is copied unconditionally, within the -1 to 1 range of its slider.
      shellDisplay.fiberPosition = preferences.FiberPosition;
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddParameter(new Param_Model(), "Model", "Model", "Model to be displayed", GH_ParamAccess.item);
      // The default of 0 means the first layer is shown when nothing is connected.
      pManager.AddIntegerParameter("Index of Layer", "LayerInd", "Index of the layer to be displayed. '0' is the default.", GH_ParamAccess.item, 0);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.RegisterParam(new Param_Model(), "Model", "Model", "Structural model");
      pManager.Register_MeshParam("Meshes of rendered shells", "Mesh", "Mesh of rendered structure: one mesh per shell or beam to keep the list order. The "+
        "placeholder meshes for beams are 'Null Meshes'. The exception is the display of shell cross "+
        "sections: here beams are not included and there are two meshes per shell (top- and bottom-fiber).");
      pManager.Register_ColourParam("Legend colors", "Legend C", "Colors of legend");
      pManager.Register_StringParam("Legend tags", "Legend T", "Tags of legend");
    }

    protected override void Setup(GH_ExtendableComponentAttributes attr)
    {
      attr.MinWidth = 130;
      string onDoubleClickHint = "\nDouble-click on the knob to set the value range.";

      MenuPanel panel_display, panel_render;
      {
        // The display panel goes into menu index 1 and holds the local-axes checkbox and its scale
        // slider. The render panel built below goes into menu index 0.
        panel_display = new MenuPanel(0, "panel_display")
        {
            Name = "Scales the display of structure symbols or results.",
          Header = "Scale here the display of structure symbols or results.",
        };
        GH_ExtendableMenu menu_display = new GH_ExtendableMenu(1, "menu_display")
        {
          Name = "Display Scales",
          Header = "Widgets to control the display of model properties.",
        };
        menu_display.AddControl(panel_display);

        attr.AddMenu(menu_display);
      }

      string hint_coloredAxes = "Red/Green/Blue corresponds to local X-, Y-, and Z-axis.";
      _displayLocalAxesCheck = new MenuCheckBox(2, "check_local_layer", "Local layer axes");
      _displayLocalAxesCheck.ValueChanged += DisplayLocalAxesCheckValueChanged;
      _displayLocalAxesCheck.Active = _preferences.DisplayLocalAxes;
      _displayLocalAxesCheck.Header =
        "Activates/deactivates the display of local element coordinate systems.\n" + hint_coloredAxes;

      // The slider runs from 0 to five times the preference's default scale and starts at that
      // default; for example, a default of 0.4 gives a range of 0 to 2.
      _scalingFactorLocalAxesSlider = new MenuSlider(4, "slider_axes",
          0, _preferences.ScalingFactorLocalAxes * 5, _preferences.ScalingFactorLocalAxes, 2);
      _scalingFactorLocalAxesSlider.ValueChanged += ScalingFactorLocalAxesSliderValueChanged;
      _scalingFactorLocalAxesSlider.Header =
    @"Scales the local layer element coordinate system symbols." + "\n" + hint_coloredAxes + onDoubleClickHint;



      panel_display.AddControl(_displayLocalAxesCheck);
      panel_display.AddControl(_scalingFactorLocalAxesSlider);


      {
        panel_render = new MenuPanel(0, "panel_render")
        {
          ShowToolTip = true,
          Header = "Select result properties for display",
        };
        GH_ExtendableMenu menu_render = new GH_ExtendableMenu(0, "menu_render")
        {
          Name ="Render Settings",
          Header = "Set properties to be rendered on the shells.",
        };

        // Radio buttons for the rendered quantity. With MaxActive 1 and MinActive 0, at most one
        // button is on and all off is allowed, which RenderGroupValueChanged maps to
        // DrawableShellEntity.None.
        MenuRadioButtonGroup radiogrp_render_display = new MenuRadioButtonGroup(8, "radio_grp_render")
        {
          Direction = MenuRadioButtonGroup.LayoutDirection.Vertical
        };
        radiogrp_render_display.ValueChanged += RenderGroupValueChanged;
        radiogrp_render_display.MaxActive = 1;
        radiogrp_render_display.MinActive = 0;

        string hint_computeResult = @" the position within the current layer on which results are calculated. A value of +1 corresponds to the upper, -1 to the lower surface of the current layer.";
        MenuStaticText text_Positions = new MenuStaticText()
        {
          Text = "Position of results",
          Header = $"Controls{hint_computeResult}",
        };
        // Fiber position runs from -1 to 1 and starts at 0. Going by the hint text, +1 is the
        // upper and -1 the lower surface of the current layer, so 0 is its middle.
        _fiberPositionSlider = new MenuSlider(9, "slider_position", -1, 1, 0, 2);
        _fiberPositionSlider.ValueChanged += FiberPositionSliderValueChanged;
        _fiberPositionSlider.Header = $"Sets{hint_computeResult}" + " Double-click on the knob to set the value range.";



        string hint_xsection = @" the display of upper and lower shell surface.";
        // Active by default; OnComponentLoaded turns this into DrawableShellEntity.CrossSection
        // when no later button is active.
        _displayCrossSectionButton = new MenuRadioButton(0, "radio_cross_section", "Cross section",
          MenuRadioButton.Alignment.Horizontal)
        {
          Active = true,
          Header = $"Enables/disables{hint_xsection}",
        };
        string hint_showxsectiondisplay = @" the display of the shell thickness.";
        _displayThicknessButton = new MenuRadioButton(1, "radio_thick", "Thickness",
          MenuRadioButton.Alignment.Horizontal)
        {
          Header = $"Enables/disables{hint_showxsectiondisplay}",
        };
        string hint_result_displacement = @" the rendering of resultant displacements on shells.";
        _displayDisplacementButton = new MenuRadioButton(2, "radio_res_displacement", "Displacement",
          MenuRadioButton.Alignment.Horizontal)
        {
          Header = $"Enables/disables{hint_result_displacement}",
        };
        string hint_stress_bending = " the rendering of the material utilization on shells. The utilization is calculated "+
          "as the ratio between the strength of the material and the maximum equivalent stress along the shells cross "+
          "section high.";
        _displayUtilizationButton = new MenuRadioButton(3, "radio_util", "Utilization",
          MenuRadioButton.Alignment.Horizontal)
        {
          Header = $"Enables/disables{hint_stress_bending}",
        };
        string hint_result_sigma1 = " the rendering of the first principal stress on shells. Set the fiber of interest with the 'Fiber of results'-slider.";
        _displaySigma1Button = new MenuRadioButton(4, "radio_stress1", "Princ. Stress 1",
          MenuRadioButton.Alignment.Horizontal)
        {
          Header = $"Enables/disables{hint_result_sigma1}",
        };
        string hint_result_sigma2 = " the rendering of the second principal stress on shells. Set the fiber of interest with the 'Fiber of results'-slider.";
        _displaySigma2Button = new MenuRadioButton(5, "radio_stress2", "Princ. Stress 2",
          MenuRadioButton.Alignment.Horizontal)
        {
          Header = $"Enables/disables{hint_result_sigma2}",
        };
        string hint_result_sigmav = " the rendering of the material's equivalent stress.";
        _displaySigmaVButton = new MenuRadioButton(6, "radio_equivalentStress", "Equivalent Stress",
          MenuRadioButton.Alignment.Horizontal)
        {
          Header = $"Enables/disables{hint_result_sigmav}",
        };

        string hint_prinStresses = @" the vector display of principal stresses in the element centers. Use the 'Result Threshold' slider in the 'Display Scales'-menu of the ModelView to thin them out if necessary.";
        _displayPrincipalStressesCheckBox = new MenuCheckBox(10, "check_stress12", "Princ. Stress 1-2")
        {
          Name = "Stress 1/2",
        };
        _displayPrincipalStressesCheckBox.ValueChanged += DisplayPrincipalStressesCheckBoxValueChanged;
        _displayPrincipalStressesCheckBox.Active = _preferences.DisplayPrincipalStresses;
        _displayPrincipalStressesCheckBox.Header = $"Enables/disables{hint_prinStresses}";

        // Same range rule as the local-axes slider: 0 to five times the default
        // principal-direction scale, starting at the default.
        _scalingFactorPrincipalDirectionsSlider = new MenuSlider(12, "slider_stress", 0, _preferences.ScalingFactorPrincipalDirections * 5, _preferences.ScalingFactorPrincipalDirections, 2);
        _scalingFactorPrincipalDirectionsSlider.ValueChanged += ScalingFactorPrincipalDirectionsSliderValueChanged;
        _scalingFactorPrincipalDirectionsSlider.Header = $"Scales{hint_prinStresses}";



        // The order of these AddButton calls fixes each button's index in GetPattern: 0 cross
        // section, 1 thickness, 2 utilization, 3 displacement, 4 principal stress 1, 5 principal
        // stress 2, 6 equivalent stress. RenderGroupValueChanged decodes by this order, not by the
        // ids given to the buttons (displacement was created with 2, utilization with 3). Any
        // reordering here must be mirrored there.
        radiogrp_render_display.AddButton(_displayCrossSectionButton);
        radiogrp_render_display.AddButton(_displayThicknessButton);
        radiogrp_render_display.AddButton(_displayUtilizationButton);
        radiogrp_render_display.AddButton(_displayDisplacementButton);
        radiogrp_render_display.AddButton(_displaySigma1Button);
        radiogrp_render_display.AddButton(_displaySigma2Button);
        radiogrp_render_display.AddButton(_displaySigmaVButton);

        panel_render.AddControl(radiogrp_render_display);
        panel_render.AddControl(text_Positions);
        panel_render.AddControl(_fiberPositionSlider);
        panel_render.AddControl(_displayPrincipalStressesCheckBox);
        panel_render.AddControl(_scalingFactorPrincipalDirectionsSlider);

        menu_render.AddControl(panel_render);


        attr.AddMenu(menu_render);
      }
    }

    protected override void AppendAdditionalComponentMenuItems(System.Windows.Forms.ToolStripDropDown menu)
    {
      base.AppendAdditionalComponentMenuItems(menu);
      // Adds the gradient choices to the right-click menu after the base menu items.
      _colorGradientMenu.AppendColorGradientMenu(menu);
    }

    /// <summary>
    /// Copies the current widget state into _preferences. The render-mode checks run one after
    /// another, so if several buttons were active the later one would win, with equivalent stress
    /// last. If no button is active, ShellEntityToDraw keeps its previous value instead of becoming
    /// None.
    /// </summary>
    protected override void OnComponentLoaded()
    {
      base.OnComponentLoaded();

      _preferences.DisplayLocalAxes = _displayLocalAxesCheck.Active;
      _preferences.ScalingFactorLocalAxes = _scalingFactorLocalAxesSlider.Value;
      _preferences.FiberPosition = _fiberPositionSlider.Value;
      _preferences.DisplayPrincipalStresses = _displayPrincipalStressesCheckBox.Active;
      _preferences.ScalingFactorPrincipalDirections = _scalingFactorPrincipalDirectionsSlider.Value;




      if (_displayCrossSectionButton.Active)
      {
        _preferences.ShellEntityToDraw = DrawableShellEntity.CrossSection;
      }

      if (_displayThicknessButton.Active)
      {
        _preferences.ShellEntityToDraw = DrawableShellEntity.CrossSectionThicknessColored;
      }
      if (_displayDisplacementButton.Active)
      {
        _preferences.ShellEntityToDraw = DrawableShellEntity.ElementsDisplacementColored;
      }

      if (_displayUtilizationButton.Active)
      {
        _preferences.ShellEntityToDraw = DrawableShellEntity.ElementsUtilizationColored;
      }
      if (_displaySigma1Button.Active)
      {
        _preferences.ShellEntityToDraw = DrawableShellEntity.ElementsMaxPrincipalStressColored;
      }
      if (_displaySigma2Button.Active)
      {
        _preferences.ShellEntityToDraw = DrawableShellEntity.ElementsMinPrincipalStressColored;
      }
      if (_displaySigmaVButton.Active)
      {
        _preferences.ShellEntityToDraw = DrawableShellEntity.ElementsVonMisesStressColored;
      }
    }

    protected void SetModelProps()
    {
      // Passing true recomputes the solution right away; every widget handler calls this after
      // updating _preferences.
      ExpireSolution(true);
    }

    protected override void SolveInstance(IGH_DataAccess da)
    {
      // Resyncs _preferences from the widgets before drawing, so the widget state is in effect
      // even when no handler has fired.
      OnComponentLoaded();

      GH_Model gh_mod = null;
      // A missing or null model ends the solve without setting any output.
      if (!da.GetData(0, ref gh_mod) || gh_mod == null)
        return;

      int layerInd = 0;
      // The layer index is replaced only when the input yields a value; otherwise the index from
      // the previous solve is kept.
      if (da.GetData(1,ref layerInd))
        _preferences.ShellLayerIndex = layerInd;


      Model model = gh_mod.Value;
      // All display settings below are applied to the object returned by Clone, and that object is
      // what is output.
      model = model.Clone();

      model.dp.DisablePreview();

      model.fe2model();
      // The finite element model is built only when fe2model leaves febmodel null.
      if (model.febmodel == null)
        model.buildFEModel(true);

      SetPreviewOptions(model, _preferences);
      model.dp.shell.layerInd = _preferences.ShellLayerIndex;

      // Plot colours are replaced only after a gradient has been chosen in the context menu;
      // otherwise they stay as the model had them.
      if (_colorGradientMenu.isSet)
        model.dp.basic.plotColors = _colorGradientMenu.plotColors();

      // to be displayed on the canvas later
      List<IMesh> displayMeshes = new List<IMesh>();

      var plotColors = new List<Color>();
      var plotTags = new List<string>();






      // Geometry-only modes are drawn in this first switch because they need no results. Result
      // modes are handled in the second switch, and None adds no meshes at all.
      var SMB = _preferences.ShellEntityToDraw;
      switch (SMB)
      {
        case DrawableShellEntity.CrossSection:
          // Draws the cross sections of the selected layer into displayMeshes. Going by the mesh
          // output's description, beams are left out and each shell gives a top and a bottom mesh.
          ModelResult.DrawCrossSectionForElements2D(model, _preferences.ShellLayerIndex, displayMeshes);
          break;

        case DrawableShellEntity.CrossSectionThicknessColored:
          // Thickness mode also fills plotColors and plotTags, so it produces a legend even when
          // no results exist.
          ModelResult.DrawColoredCrossSectionThicknessBasedForElements2D(model, _preferences.ShellLayerIndex, displayMeshes, ref plotColors, ref plotTags);
          break;

        default:
          break;
      }

      // Result-coloured modes draw only when displacements are ready. Otherwise those modes yield
      // no meshes and an empty legend.
      if (model.displacementsReady())
      {
        switch (SMB)
        {
          case DrawableShellEntity.ElementsDisplacementColored:
            ModelResult.DrawDisplacementBasedColoredElements2D(
              model, model.lc_super_model_results, _preferences.ShellLayerIndex, displayMeshes, ref plotColors, ref plotTags);
            break;

          case DrawableShellEntity.ElementsUtilizationColored:
            ModelResult.DrawUtilizationBasedColoredElements2D(
              model, model.lc_super_model_results, _preferences.ShellLayerIndex, displayMeshes, ref plotColors, ref plotTags);
            break;

          case DrawableShellEntity.ElementsVonMisesStressColored:
            ModelResult.DrawVonMisesBasedColoredElements2D(
              model, model.lc_super_model_results, _preferences.ShellLayerIndex, displayMeshes, ref plotColors, ref plotTags);
            break;

          case DrawableShellEntity.ElementsMinPrincipalStressColored:
            ModelResult.DrawMinPrincipalStressBasedColoredElements2D(
              model, model.lc_super_model_results, _preferences.ShellLayerIndex, displayMeshes, ref plotColors, ref plotTags);
            break;

          case DrawableShellEntity.ElementsMaxPrincipalStressColored:
            ModelResult.DrawMaxPrincipalStressBasedColoredElements2D(
              model, model.lc_super_model_results, _preferences.ShellLayerIndex, displayMeshes, ref plotColors, ref plotTags);
            break;

        }
      }


      // Unless the INI key weld_shell_meshes_for_output is false, a non-empty mesh list is merged
      // into one Mesh3 in the configured cross-section colour, light blue by default. The mesh
      // output then holds a single item instead of one per shell or beam.
      if ((Quadaria.Utilities.INIReader.Instance().asBool("weld_shell_meshes_for_output",true))
        && (displayMeshes.Count != 0))
      {
        Color cssColor = Quadaria.Utilities.INIReader.Instance().asColor("shell_cross_section_color", Color.LightBlue);

        // Combine all meshes into one mesh, in order to fix the transparency problem,
        //  but lose the element id inside the mesh object
        displayMeshes = new List<IMesh>() { new Mesh3(displayMeshes, cssColor) };
      }


      // Builds one legend entry per tag. plotColors must hold at least as many entries as
      // plotTags, because both are indexed by the same counter.
      List<GH_Colour> legendColors = new List<GH_Colour>(plotTags.Count);
      List<GH_String> legendStrings = new List<GH_String>(plotTags.Count);
      for (int iTag = 0; iTag < plotTags.Count; iTag++)
      {
        legendColors.Add(new GH_Colour(plotColors[iTag]));
        legendStrings.Add(new GH_String(plotTags[iTag]));
      }

      List<GH_Mesh> meshes = new List<GH_Mesh>(displayMeshes.Count);
      foreach (IMesh displayMesh in displayMeshes)
      {
        GH_Mesh gh_mesh = new GH_Mesh(ToRhino.Convert(displayMesh));
        meshes.Add(gh_mesh);
      }

      GH_Model model_res = new GH_Model(model);
      // Stored for ClippingBox, so the next viewport redraw covers the new meshes.
      _boundingBox = GHUtils.GetGoundingBox(model_res, meshes);

      // Preview is switched on for the wrapper passed downstream, separately from the
      // DisablePreview call made on the clone's display settings.
      model_res.previewEnabled = true;
      da.SetData(0, model_res);
      da.SetDataList(1, meshes);

      da.SetDataList(2, legendColors);
      da.SetDataList(3, legendStrings);
    }

    /// <summary>
    /// Maps the group's active pattern to a render mode by position, following the AddButton order.
    /// It falls back to None when no button is active, then recomputes.
    /// </summary>
    private void RenderGroupValueChanged(object sender, EventArgs e)
    {
      List<bool> flags = ((MenuRadioButtonGroup)sender).GetPattern();
      if (flags[0]) _preferences.ShellEntityToDraw = DrawableShellEntity.CrossSection;
      else if (flags[1]) _preferences.ShellEntityToDraw = DrawableShellEntity.CrossSectionThicknessColored;
      else if (flags[2]) _preferences.ShellEntityToDraw = DrawableShellEntity.ElementsUtilizationColored;
      else if (flags[3]) _preferences.ShellEntityToDraw = DrawableShellEntity.ElementsDisplacementColored;
      else if (flags[4]) _preferences.ShellEntityToDraw = DrawableShellEntity.ElementsMaxPrincipalStressColored;
      else if (flags[5]) _preferences.ShellEntityToDraw = DrawableShellEntity.ElementsMinPrincipalStressColored;
      else if (flags[6]) _preferences.ShellEntityToDraw = DrawableShellEntity.ElementsVonMisesStressColored;
      else _preferences.ShellEntityToDraw = DrawableShellEntity.None;
      SetModelProps();
    }

    /// <summary>
    /// Each handler from here on stores one widget value in _preferences and recomputes. The next
    /// SolveInstance reads that same value from the widget again through OnComponentLoaded.
    /// </summary>
    private void FiberPositionSliderValueChanged(object sender, EventArgs e)
    {
      _preferences.FiberPosition = ((MenuSlider)sender).Value;
      SetModelProps();
    }
    private void ScalingFactorPrincipalDirectionsSliderValueChanged(object sender, EventArgs e)
    {
      _preferences.ScalingFactorPrincipalDirections = ((MenuSlider)sender).Value;
      SetModelProps();
    }
    private void DisplayPrincipalStressesCheckBoxValueChanged(object sender, EventArgs e)
    {
      _preferences.DisplayPrincipalStresses = ((MenuCheckBox)sender).Active;
      SetModelProps();
    }

    private void DisplayLocalAxesCheckValueChanged(object sender, EventArgs e)
    {
      _preferences.DisplayLocalAxes = ((MenuCheckBox)sender).Active;
      SetModelProps();
    }
    private void ScalingFactorLocalAxesSliderValueChanged(object sender, EventArgs e)
    {
      _preferences.ScalingFactorLocalAxes = ((MenuSlider)sender).Value;
      SetModelProps();
    }
  }
}
