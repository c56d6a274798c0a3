/*
 * Grasshopper component that renders a model's shells as coloured meshes and outputs legend
 * colours and tags. Each input whose GetData succeeds is written into _preferences, which persists
 * between solutions. SolveInstance clones the model, builds its FE model if missing, and copies
 * the preferences into the model's display settings. It then picks one ModelResult drawing routine
 * from ShellEntityToDraw; the result-based colourings run only once displacements are ready. The
 * meshes can be welded into one Mesh3 before conversion, and their bounding box widens ClippingBox
 * so the viewport does not clip them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Rhino.Geometry;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Special;

using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Utilities;
using Quadaria.Models;
using Quadaria.Results;

namespace Quadaria.UIParametric
{
  public class ShellView_pUI : GH_Component
  {
    /// <summary>
    /// Once the user has set a gradient through this menu (isSet), its plotColors replace the
    /// model's plot colours on each solve.
    /// </summary>
    private readonly ColorGradientMenu _colorGradientMenu;

    /// <summary>
    /// Lives as long as the component. SolveInstance overwrites only the fields whose input was
    /// read, so other stored values carry over to later solutions.
    /// </summary>
    private readonly ComponentShellViewPreferences _preferences = new ComponentShellViewPreferences();
    private static readonly ShellDisplay DefaultShellDisplay = new ShellDisplay();

    /// <summary>
    /// Starts empty and is replaced at the end of every successful solve; ClippingBox reads it.
    /// </summary>
    private BoundingBox _boundingBox = BoundingBox.Empty;

    public ShellView_pUI()
      : base("Shell View (CyveBex_PUI)", "ShellView_pUI",
             @"Lets you inspect the current state of the shells in a model. Plug it into the definition after a ModelView-component so that you can fine-tune the model display with it.",
             CategoryName.name(), SubCategoryName.uiparametric())
    {
      _colorGradientMenu = new ColorGradientMenu(this);
    }

    /// <summary>
    /// Same INI rule as the other parametric UI components: secondary group when
    /// "with_parametric_user_interface" is true, hidden otherwise.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get
      {
        if (INIReader.Instance().asBool("with_parametric_user_interface", false))
          return GH_Exposure.secondary;
        else
          return GH_Exposure.hidden;
      }
    }

    public override Guid ComponentGuid => new Guid("32557c8c-2dbe-438b-a790-e7f819c8d486");

    /// <summary>
    /// Joining the stored box to the base box keeps the drawn shell meshes inside the viewport
    /// clipping region.
    /// </summary>
    public override BoundingBox ClippingBox
    {
      get
      {
        BoundingBox bbox = base.ClippingBox;
        bbox.Union(_boundingBox);
        return bbox;
      }
    }

    protected override Bitmap Icon => Quadaria.Properties.Resources.ShellViewer_pUI;

    /// <summary>
    /// Both the principal-stress and the local-axes options write basicDisplay.LocalAxesScale, and
    /// local axes are applied second. Example: principal stresses on with factor 2 and local axes
    /// on with factor 0.5 leaves the scale at 0.5.
    /// </summary>
    public void SetPreviewOptions(Model model, ComponentShellViewPreferences preferences)
    {
      BasicDisplay basicDisplay = model.dp.basic;
      ShellDisplay shellDisplay = model.dp.shell;

      shellDisplay.DisplayPrincipalStresses = preferences.DisplayPrincipalStresses;
      if (shellDisplay.DisplayPrincipalStresses)
        basicDisplay.LocalAxesScale = preferences.ScalingFactorPrincipalDirections;

      shellDisplay.DisplayLocalAxes = preferences.DisplayLocalAxes;
      if (shellDisplay.DisplayLocalAxes)
        basicDisplay.LocalAxesScale = preferences.ScalingFactorLocalAxes;

      shellDisplay.fiberPosition = preferences.FiberPosition;
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddParameter(
        new Param_Model(),
        "Model", "Model", "Model to be displayed", GH_ParamAccess.item);

      pManager.AddIntegerParameter("Index of Layer", "LayerInd",
        "Index of the layer to be displayed. '0' is the default.",
        GH_ParamAccess.item, 0);

      pManager.AddBooleanParameter("Local Axes", "LocAxes",
        @"Scales the local layer's element coordinate system symbols.
 Red/Green/Blue corresponds to local X-, Y-, and Z-axis.",
        GH_ParamAccess.item, false);

      pManager.AddNumberParameter("Local Axes Scale", "LocAxes Scale",
        "Value range 0-5 is a good start. Default = 1", GH_ParamAccess.item, 1);

      // SolveInstance casts this integer to DrawableShellEntity. A value the enum does not define
      // produces a warning and ends the solve. A dropdown value list can be attached to this
      // input, index 4.
      pManager.AddIntegerParameter("Response Properties", "ResProps",
        "Select the response properties to be displayed: -1 - None; 0 - Cross Section; 1 - Thickness; 2 - Utilization; 3 - Displacement; 4 - Princ. Stress 1; 5 - Princ. Stress 2; 6 - Equivalent Stress",
        GH_ParamAccess.item, 0);


      pManager.AddNumberParameter("Layer Position of Results", "LayerPosRes",
        @"Set the position within the current layer on which results are calculated. A value of + 1 corresponds to the upper, -1 to the lower surface of the current layer.",
        GH_ParamAccess.item, 0D);

      pManager.AddBooleanParameter("Princ. Stress 1-2", "Princ. Stress 1-2",
        "Scales the vector display of principal stresses in the element centers. Use the 'Result Threshold' slider in the 'Display Scales'-menu of the ModelView to thin them out if necessary.",
        GH_ParamAccess.item, false);

      pManager.AddNumberParameter("Princ. Stress 1-2 scale", "Princ. Stress 1-2 scale",
        "Value range 0-5 is a good start. Default = 1", GH_ParamAccess.item, 1);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.RegisterParam(
        new Param_Model(),
        "Model", "Model", "Structural model");

      // These outputs are filled by index in SolveInstance: 0 model, 1 meshes, 2 legend colours, 3
      // legend tags.
      pManager.Register_MeshParam("Meshes of rendered shells", "Mesh",
        @"Mesh of rendered structure: one mesh per shell or beam to keep the list order. The placeholder meshes for beams are 'Null Meshes'. The exception is the display of shell cross sections: here beams are not included and there are two meshes per shell (top- and bottom-fiber).");

      pManager.Register_ColourParam("Legend colors", "Legend C", "Colors of legend");
      pManager.Register_StringParam("Legend tags", "Legend T", "Tags of legend");
    }

    /// <summary>
    /// Before every solve, updates the dropdown value list on input 4 with seven labels, listed in
    /// the same order as the indices given in the input's description.
    /// </summary>
    protected override void BeforeSolveInstance()
    {
      ValueListUtils.updateValueLists(this, 4,
        new List<string>
        {
          "Cross Section", "Thickness", "Utilization", "Displacement",
          "Princ. Stress 1", "Princ. Stress 2", "Equivalent Stress"
        },
        null, GH_ValueListMode.DropDown);
    }

    /// <summary>
    /// Adds a context-menu entry that calls ExpandValueLists.
    /// </summary>
    protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
    {
      base.AppendAdditionalComponentMenuItems(menu);
      GH_DocumentObject.Menu_AppendItem(menu, "Expand ValueLists", ExpandValueLists);
    }

    protected override void SolveInstance(IGH_DataAccess da)
    {
      GH_Model ghmodel = null;
      if (!(da.GetData(0, ref ghmodel) && ghmodel != null)) return;

      int layerInd = 0;
      bool locAxVis = false;
      double locAxScale = 0;
      int drawableEntityId = 0;
      double fiberPos = 0.0;
      bool princStressVis = false;
      double princStressScale = 0;
      // The success flags decide below which preferences get overwritten.
      bool layerIndSet = da.GetData(1, ref layerInd);
      bool locAxVisSet = da.GetData(2, ref locAxVis);
      bool locAxScaleSet = da.GetData(3, ref locAxScale);
      bool drawableEntityIdSet = da.GetData(4, ref drawableEntityId);
      bool fiberPosSet = da.GetData(5, ref fiberPos);
      bool princStressVisSet = da.GetData(6, ref princStressVis);
      bool princStressScaleSet = da.GetData(7, ref princStressScale);

      if (layerIndSet) _preferences.ShellLayerIndex = layerInd;
      if (locAxVisSet) _preferences.DisplayLocalAxes = locAxVis;
      if (locAxScaleSet) _preferences.ScalingFactorLocalAxes = locAxScale;
      if (drawableEntityIdSet)
      {
        // Validation runs after the first three preferences have been stored, so a rejected index
        // still leaves those earlier updates in _preferences.
        if (!Enum.IsDefined(typeof(DrawableShellEntity), drawableEntityId))
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"{drawableEntityId} is not a valid index");
          return;
        }

        _preferences.ShellEntityToDraw = (DrawableShellEntity) drawableEntityId;
      }

      if (fiberPosSet) _preferences.FiberPosition = fiberPos;
      if (princStressVisSet) _preferences.DisplayPrincipalStresses = princStressVis;
      if (princStressScaleSet) _preferences.ScalingFactorPrincipalDirections = princStressScale;

      // The FE build and display changes below act on the clone, not on the input's model object.
      Model model = ghmodel.Value.Clone();
      model.dp.DisablePreview();
      model.fe2model();

      // Builds the FE model only when fe2model has left febmodel null.
      if (model.febmodel == null) model.buildFEModel(true);
      SetPreviewOptions(model, _preferences);
      model.dp.shell.layerInd = layerInd;

      if (_colorGradientMenu.isSet)
        model.dp.basic.plotColors = _colorGradientMenu.plotColors();

      List<IMesh> lmesh = new List<IMesh>();
      List<string> legendTags = new List<string>();
      List<Color> lLegendColors = new List<Color>();
      // Cross-section drawings need no analysis results, so they run without the displacement
      // check. Result-based entities fall through here.
      switch (_preferences.ShellEntityToDraw)
      {
        case DrawableShellEntity.CrossSection:
          ModelResult.DrawCrossSectionForElements2D(model, layerInd, lmesh);
          break;
        case DrawableShellEntity.CrossSectionThicknessColored:
          ModelResult.DrawColoredCrossSectionThicknessBasedForElements2D(model, layerInd, lmesh,
            ref lLegendColors, ref legendTags);
          break;
      }

      // When displacements are not ready, a result-based selection draws nothing, and the mesh and
      // legend outputs stay empty lists.
      if (model.displacementsReady())
        switch (_preferences.ShellEntityToDraw)
        {
          case DrawableShellEntity.ElementsDisplacementColored:
            ModelResult.DrawDisplacementBasedColoredElements2D(
              model, model.lc_super_model_results,
              layerInd, lmesh, ref lLegendColors, ref legendTags);
            break;

          case DrawableShellEntity.ElementsUtilizationColored:
            ModelResult.DrawUtilizationBasedColoredElements2D(
              model, model.lc_super_model_results,
              layerInd, lmesh, ref lLegendColors, ref legendTags);
            break;

          case DrawableShellEntity.ElementsVonMisesStressColored:
            ModelResult.DrawVonMisesBasedColoredElements2D(
              model, model.lc_super_model_results,
              layerInd, lmesh, ref lLegendColors, ref legendTags);
            break;

          case DrawableShellEntity.ElementsMinPrincipalStressColored:
            ModelResult.DrawMinPrincipalStressBasedColoredElements2D(
              model, model.lc_super_model_results,
              layerInd, lmesh, ref lLegendColors, ref legendTags);
            break;

          case DrawableShellEntity.ElementsMaxPrincipalStressColored:
            ModelResult.DrawMaxPrincipalStressBasedColoredElements2D(
              model, model.lc_super_model_results,
              layerInd, lmesh, ref lLegendColors, ref legendTags);
            break;
        }

      // weld shell meshes before output
      if (INIReader.Instance().asBool("weld_shell_meshes_for_output", true) && lmesh.Count > 0)
      {
        // Light blue is the default. Only the plain cross-section view takes an INI override from
        // "shell_cross_section_color".
        Color meshColor = Color.LightBlue;
        // show cross_section results is not supported currently, so there is no need to check which results
        // kind of the shell will be displayed.
        if (_preferences.ShellEntityToDraw == DrawableShellEntity.CrossSection)
          meshColor = INIReader.Instance().asColor("shell_cross_section_color", meshColor);

        // After this step the Mesh output holds a single combined mesh instead of one entry per
        // shell.
        lmesh = new List<IMesh>
        {
          new Quadaria.Geometry.Mesh3(lmesh, meshColor)
        };
      }

      // The loop runs to legendTags.Count and indexes lLegendColors with the same i, so the draw
      // routines must fill both lists to the same length or indexing fails.
      List<GH_Colour> gh_lLegendColors = new List<GH_Colour>(lLegendColors.Count);
      List<GH_String> gh_lLegendTags = new List<GH_String>(legendTags.Count);
      for (int i = 0; i < legendTags.Count; i++)
      {
        gh_lLegendColors.Add(new GH_Colour(lLegendColors[i]));
        gh_lLegendTags.Add(new GH_String(legendTags[i]));
      }

      List<GH_Mesh> gh_lmesh = new List<GH_Mesh>(lmesh.Count);
      foreach (IMesh wm in lmesh)
      {
        var mesh = new GH_Mesh(wm.Convert());
        gh_lmesh.Add(mesh);
      }

      GH_Model outModel = new GH_Model(model);

      // Stored for ClippingBox. The box comes from the output model and the converted meshes.
      _boundingBox = GHUtils.GetGoundingBox(outModel, gh_lmesh);
      outModel.previewEnabled = true;

      da.SetData(0, outModel);
      da.SetDataList(1, gh_lmesh);
      da.SetDataList(2, gh_lLegendColors);
      da.SetDataList(3, gh_lLegendTags);
    }

    /// <summary>
    /// Expands the value list on input 4, then expires the solution with recompute set to true so
    /// the component solves again with the new list.
    /// </summary>
    private void ExpandValueLists(object sender, EventArgs e)
    {
      ValueListUtils.expandValueList(this, 4, GH_ValueListMode.DropDown, null);
      ExpireSolution(true);
    }
  }
}
