/*
 * Turns a structural model from the input into beam display output in Grasshopper: display
 * toggles, scales and a response-property choice are read into a preferences object that lives as
 * long as the component, copied onto a cloned model's beam display settings, and used to draw beam
 * meshes, force curves and legend data. SolveInstance drives the whole path: read inputs, clone
 * and rebuild the model, copy preferences in, draw the chosen entity, collect cross-section force
 * output, optionally weld meshes, then set the outputs. The bounding box found at the end of each
 * solve feeds ClippingBox. BeforeSolveInstance and the menu item turn input 11 into a dropdown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Quadaria.Geometry;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Properties;
using Quadaria.Utilities;

namespace Quadaria.UIParametric
{
  /// <summary>
  /// Grasshopper component that sets beam and truss display options on a model passed through it
  /// and outputs the resulting geometry.
  /// </summary>
  public class BeamView_pUI : GH_Component
  {
    /// <summary>
    /// Kept for the component's lifetime, so an input that yields no data leaves the value from the
    /// previous solve in place.
    /// </summary>
    private readonly ComponentBeamViewPreferences _preferences = new ComponentBeamViewPreferences();
      /// <summary>
      /// Name, nickname, description and tab placement come from the base constructor arguments;
      /// category and subcategory names are looked up through the helper classes.
      /// </summary>
      public BeamView_pUI() : base(
      "Beam View (CyveBex_PUI)",
      "BeamView_pUI",
      "Lets you set the display properties of beams and trusses. Plug it into the definition after a" +
      " ModelView-component so that you can fine-tune the model display with it.",
      CategoryName.name(),
      SubCategoryName.uiparametric())
    {
      // Created after the base constructor has run so the menu can be given this component;
      // SolveInstance reads its isSet flag and plot colors.
      _colorGradientMenu = new ColorGradientMenu(this);
    }

      private readonly ColorGradientMenu _colorGradientMenu;

    /// <summary>
    /// Shown in the secondary section only when the INI flag is true; with the flag missing the
    /// default false keeps the component hidden.
    /// </summary>
    public override GH_Exposure Exposure
      => INIReader.Instance().asBool("with_parametric_user_interface", false) ? 
        GH_Exposure.secondary : GH_Exposure.hidden;

   /// <summary>
   /// Fixed identity that Grasshopper uses to match saved definitions to this component, so
   /// changing it would orphan existing instances.
   /// </summary>
   public override Guid ComponentGuid => new Guid("4df8887f-4087-4503-aecd-690d2316059c");

    /// <summary>
    /// Starts empty and is replaced at the end of every successful solve with the box around the
    /// output model, meshes and curves.
    /// </summary>
    private Rhino.Geometry.BoundingBox _boundingBox = Rhino.Geometry.BoundingBox.Empty;

    public override Rhino.Geometry.BoundingBox ClippingBox
    {
      get
      {
        // Starts from the base box of the preview geometry and widens it by the stored output box,
        // so drawn beam meshes and curves are not clipped in the viewport.
        Rhino.Geometry.BoundingBox b = base.ClippingBox;
        b.Union(_boundingBox);
        return b;
      }
    }

    /// <summary>
    /// Copies the component's preference values onto the model's beam display settings; must run on
    /// a model whose display preferences are already separate from the input's.
    /// </summary>
    public void SetPreviewOptions(Quadaria.Models.Model model, ComponentBeamViewPreferences preferences)
    {
      var disp = model.dp.beam;
      disp.fillCSF = _preferences.DisplayCrossSectionForcesAsMeshes;
      disp.croSecForcesScalekN = _preferences.ScalingFactorForce;
      disp.croSecForcesScalekNm = _preferences.ScalingFactorMoment;
      disp.nCroSecFaces = _preferences.CrossSectionMeshFaceCount;
      disp.DisplayCrossSectionForceNumbers = _preferences.DisplayCrossSectionForceNumbers;
      // CopyTo from index 0 copies the whole toggle array, so the target array must be at least as
      // long as the preference array.
      _preferences.DisplayCrossSectionForces.CopyTo(disp.displayCroSecForces, 0);
    }

    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        // Bitmap from the embedded project resources.
        return Resources.BeamView_pUI;
      }
    }

    /// <summary>
    ///   Registers all the input parameters for this component.
    /// </summary>
    /// <param name="pManager" />
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      // model to be viewed

      pManager.AddParameter(new Param_Model(), "Model", "Model", "Model to be viewed",
        GH_ParamAccess.item);

      // Each Add call is followed by marking that input optional through its index, which equals
      // its registration position; inserting an input shifts every index used here and in
      // SolveInstance, BeforeSolveInstance and ExpandValueLists.
      pManager.AddBooleanParameter(
        "Filled", "Filled",
        "Enables/disables the output of cross section forces distribution as meshes.\n" +
        "Use the 'Length/Segment'-slider of the 'Display Scales'-section of the ModelView-component to refine the display.",
        GH_ParamAccess.item, false);
      Params.Input[1].Optional = true;
      pManager.AddBooleanParameter(
        "Numbers", "Numbers",
        "Enables/disables the numeric display of cross section forces along beams.\n" +
        "Use the 'Length/Segment'-slider of the 'Display Scales'-section of the ModelView-component to refine the display.",
        GH_ParamAccess.item, false);
      Params.Input[2].Optional = true;
      pManager.AddNumberParameter("Scale [kN] to [m]", "Scale kN",
        "Sets the distance between beam axis and the line describing the cross section forces distribution.",
        GH_ParamAccess.item, 0.5);
      Params.Input[3].Optional = true;
      pManager.AddNumberParameter("Scale [kNm] to [m]", "Scale kNm",
        "Sets the distance between beam axis and the line describing the cross section forces distribution.",
        GH_ParamAccess.item, 0.5);
      Params.Input[4].Optional = true;
      pManager.AddBooleanParameter("Mx", "Mx",
        "Enables/disables the display of torsional moments [kNm].\n" +
        "Show bending moment about local X-axis (= torsional moment).",
        GH_ParamAccess.item,
        ComponentBeamViewPreferences.DefaultDisplayCrossSectionForces[0]);
      Params.Input[5].Optional = true;
      pManager.AddBooleanParameter("My", "My",
        "Enables/disables the display of moments about the local Y-axis [kNm].\n" +
        "Turn on the 'Local axes' in the 'Display Scales'-section of the ModelView-component" +
        " to check its direction.\n" +
        "The Y-axis is symbolized by the green arrow.",
        GH_ParamAccess.item,
        ComponentBeamViewPreferences.DefaultDisplayCrossSectionForces[1]);
      Params.Input[6].Optional = true;
      pManager.AddBooleanParameter("Mz", "Mz",
        "Enables/disables the display of moments about the local Z-axis [kNm].\n" +
        "Turn on the 'Local axes' in the 'Display Scales'-section of the ModelView-component" +
        " to check its direction.\n" +
        "The Z-axis is symbolized by the blue arrow.",
        GH_ParamAccess.item,
        ComponentBeamViewPreferences.DefaultDisplayCrossSectionForces[2]);
      Params.Input[7].Optional = true;
      pManager.AddBooleanParameter("Nx", "Nx",
        "Enables/disables the display of the normal force [kN].",
        GH_ParamAccess.item,
        ComponentBeamViewPreferences.DefaultDisplayCrossSectionForces[3]);
      Params.Input[8].Optional = true;
      pManager.AddBooleanParameter("Vy", "Vy",
        "Enables/disables the display of shear forces in local Y-direction [kN].\n" +
        "Turn on the 'Local axes' in the 'Display Scales'-section of the ModelView-component" +
        " to check its direction.\n" +
        "The Y-axis is symbolized by the green arrow.",
        GH_ParamAccess.item,
        ComponentBeamViewPreferences.DefaultDisplayCrossSectionForces[4]);
      Params.Input[9].Optional = true;
      pManager.AddBooleanParameter("Vz", "Vz",
        "Enables/disables the display of shear forces in local Z-direction [kN].\n" +
        "Turn on the 'Local axes' in the 'Display Scales'-section of the ModelView-component" +
        " to check its direction.\n" +
        "The Z-axis is symbolized by the bluw arrow.",
        GH_ParamAccess.item,
        ComponentBeamViewPreferences.DefaultDisplayCrossSectionForces[5]);
      Params.Input[10].Optional = true;
      // The integer from this input is cast directly to DrawableBeamEntity in SolveInstance;
      // BeforeSolveInstance attaches a dropdown supplying the values -1 to 3.
      pManager.AddIntegerParameter("Response Properties", "ResProps",
        "Select the response properties to be displayed: -1: None. 0 - Cross Section: Display of rendered beam" +
        " cross sections.\n" +
        "Use the 'Faces/Cross section'-slider below and the 'Length/Segment'-slider of the 'Display Scales'-section" +
        " of the ModelView-component to refine the display.\n" + 
        "1 - Axial Stress: Rendering of axial stress [kN/cm2] in the beam material.\n" + 
        "2 - Utilization: Rendering of the approximate utilization of the beam material.\nIt is calculated as the" +
        " ratio between axial stress in the beam and yield stress of the material. Shear stresses and" +
        " buckling are not taken into account.\n" +
        "Use the 'Utilization of Elements'-component to get values based on the Eurocode 3 for steel structures.\n" +
        "3 - Displacement: Rendering of resultant displacements on beam cross sections.",
        GH_ParamAccess.item, -1);
      Params.Input[11].Optional = true;
      // Copied into the preferences and from there into the display setting that sets how many
      // faces span a cross section.
      pManager.AddIntegerParameter("Faces/Cross Section", "Faces/Cross Section",
        "Sets the number of mesh faces over a beams cross section that are used for rendering.",
        GH_ParamAccess.item, 2);
      Params.Input[12].Optional = true;
    }

    /// <summary>
    ///   Registers all the output parameters for this component.
    /// </summary>
    /// <param name="pManager" />
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      // model

      pManager.RegisterParam(new Param_Model(), "Model", "Model", "Model");

      // meshes

      pManager.Register_MeshParam("Meshes of rendered beams", "Mesh",
        "Mesh of rendered structure: one mesh per shell or beam to keep the list order." +
        " The placeholder meshes for shells are 'Null Meshes'.");

      // output in the form of lines

      pManager.Register_CurveParam("Deformed beam axes", "Curves",
        "Lines of sectional forces distribution (if enabled)");

      // Legend colors and tags are parallel lists: entry i of one belongs to entry i of the other.
      pManager.Register_ColourParam("Legend colors", "Legend C", "Colors of legend");
      pManager.Register_StringParam("Legend tags", "Legend T", "Tags of legend");
    }

    /// <summary>
    /// Runs before every solve, so the value list attached to input 11 is refreshed each time.
    /// </summary>
    protected override void BeforeSolveInstance()
    {
      // Input 11 is the "Response Properties" integer. The five labels follow the dropdown order,
      // so "None" carries -1 and "Displacement" 3.
      ValueListUtils.updateValueLists(this, 11, 
        new List<string>() { "None", "Cross Section", "Axial Stress", "Utilization", "Displacement" },
        new List<string>() { "-1", "0", "1", "2", "3" }, Grasshopper.Kernel.Special.GH_ValueListMode.DropDown);
    }

    protected override void AppendAdditionalComponentMenuItems(System.Windows.Forms.ToolStripDropDown menu)
    {
      base.AppendAdditionalComponentMenuItems(menu);
      // Adds a context menu entry whose handler expands the value list on input 11 and recomputes.
      Menu_AppendItem(menu, "Expand ValueLists", ExpandValueLists);
    }

    // Fill Input Data
    protected override void SolveInstance(IGH_DataAccess da)
    {
      //
      // Input parameters:
      //

      // The model to be previewed in the Rhino viewport
      GH_Model previewedModel = null;
      // Without a model nothing is set, so all outputs stay empty for this solve.
      if (!da.GetData(0, ref previewedModel)
          || null == previewedModel)
      {
        return;
      }

      // Locals only serve as ref targets for GetData; their initial values never reach the
      // preferences, because each is copied only when GetData succeeds.
      bool filled = false;
      bool numbers = false;
      double scaleForce = 0.0;
      double scaleMoment = 0.0;
      bool displayMx = false;
      bool displayMy = false;
      bool displayMz = false;
      bool displayNx = false;
      bool displayVy = false;
      bool displayVz = false;
      int beamViewChoice = 0;
      int faceCount = 0;

      // Filled
      if (da.GetData(1, ref filled))
      {
        _preferences.DisplayCrossSectionForcesAsMeshes = filled;
      }

      // Numbers
      if (da.GetData(2, ref numbers))
      {
        _preferences.DisplayCrossSectionForceNumbers = numbers;
      }

      // Scale N, V
      if (da.GetData(3, ref scaleForce))
      {
        _preferences.ScalingFactorForce = scaleForce;
      }

      // Scale M
      if (da.GetData(4, ref scaleMoment))
      {
        _preferences.ScalingFactorMoment = scaleMoment;
      }

      // Display Mx
      if (da.GetData(5, ref displayMx))
      {
        // Moment toggles from inputs 5 to 7 are written to slots 3 to 5 of the toggle array and
        // force toggles from inputs 8 to 10 to slots 0 to 2.
        _preferences.DisplayCrossSectionForces[3] = displayMx;
      }

      // Display My
      if (da.GetData(6, ref displayMy))
      {
        _preferences.DisplayCrossSectionForces[4] = displayMy;
      }

      // Display Mz
      if (da.GetData(7, ref displayMz))
      {
        _preferences.DisplayCrossSectionForces[5] = displayMz;
      }

      // Display Nx
      if (da.GetData(8, ref displayNx))
      {
        _preferences.DisplayCrossSectionForces[0] = displayNx;
      }

      // Display Vy
      if (da.GetData(9, ref displayVy))
      {
        _preferences.DisplayCrossSectionForces[1] = displayVy;
      }

      // Display Vz
      if (da.GetData(10, ref displayVz))
      {
        _preferences.DisplayCrossSectionForces[2] = displayVz;
      }

        // Beam View
      if (da.GetData(11, ref beamViewChoice))
      {
        // Any integer is accepted by the cast; a value that matches none of the four switch cases
        // below draws no beam meshes, only the force output collected afterwards.
        _preferences.BeamEntityToDraw = (DrawableBeamEntity)beamViewChoice;
      }

      // Cross Section Mesh Face Count
      if (da.GetData(12, ref faceCount))
      {
        _preferences.CrossSectionMeshFaceCount = faceCount;
      }


      //
      // Process results
      //

      Quadaria.Models.Model model = previewedModel.Value;
      // The changes below are made on the clone rather than on the object held by the input, so
      // upstream data is not altered by this component's settings.
      model = model.Clone();

      model.dp.DisablePreview();
      // disable preview of base solver,to be called again below
      model.fe2model();
      // update the base solver with potential changes
        if (model.dp != null) model.dp = (Quadaria.Models.ModelDisplay)(model.dp).Clone();
        // disconnect the display preferences
        // from both the input model and base solver

      if (model.febmodel == null) model.buildFEModel(true);

      // Has to follow the cloning of the display preferences above, otherwise the new beam
      // settings would be written into preferences shared with the input model.
      SetPreviewOptions(model, _preferences);

      // update plot colors, if they have been set by the user

      if (_colorGradientMenu.isSet)
      {
        // Only a gradient the user picked through the menu replaces the model's plot colors;
        // otherwise the colors from the model are kept.
        model.dp.basic.plotColors = _colorGradientMenu.plotColors();
      }

        // Filled below: meshes by the drawing call and the force collection, legends by the
        // colored drawing calls through ref, axes by the force collection.
        List<PolyLine3> plottedAxes = new List<PolyLine3>();
      var meshes =  new List <IMesh>();
      var legendTags = new List<string>();
      var legendColors = new List<System.Drawing.Color>();

      switch (_preferences.BeamEntityToDraw)
      {
        case DrawableBeamEntity.CrossSection:

          Quadaria.Models.ModelResult.DrawCrossSectionForElements1D(model, meshes);

          break;

        case DrawableBeamEntity.ColoredCrossSectionStressBased:

          // The colored variants draw from the superposed load case results held on the model and
          // also fill the legend lists.
          Quadaria.Models.ModelResult.DrawColoredCrossSectionStressesBasedForElements1D(model, model.lc_super_model_results, meshes, ref legendColors, ref legendTags);

          break;

        case DrawableBeamEntity.ColoredCrossSectionUtilizationBased:

          Quadaria.Models.ModelResult.DrawColoredCrossSectionUtilizationBasedForElements1D(model, model.lc_super_model_results, meshes, ref legendColors, ref legendTags);

          break;

        case DrawableBeamEntity.ColoredCrossSectionDisplacementBased:

          Quadaria.Models.ModelResult.DrawColoredCrossSectionDisplacementBasedForElements1D(model, model.lc_super_model_results, meshes, ref legendColors, ref legendTags);

          break;
      }
      
      // Runs for every view choice and receives the same mesh list, so anything it adds ends up
      // with the beam meshes before welding.
      Quadaria.Models.ModelResult.CollectCroSecForceOutput_OLD(model, meshes, plottedAxes);

      // weld beam meshes?

      if (INIReader.Instance().asBool("weld_beam_meshes_for_output", true) && (meshes.Count != 0))
      {

        // Welding is on unless the INI turns it off and is skipped for an empty list; the mesh
        // color falls back to blue when the INI has no entry.
        var col = INIReader.Instance().asColor("beam_cross_section_color", Color.Blue);

            // All collected meshes are merged into one Mesh3 and the list is replaced by it, so
            // the mesh output then holds a single mesh.
            var mesh = new Quadaria.Geometry.Mesh3(meshes, col);
            meshes = new List<IMesh>() {mesh};

      }

      //
      // Process output
      //

      List<GH_Colour> gHColours = new List<GH_Colour>(legendTags.Count);
      // Sized by the tag count; the loop below also indexes colors by that count, so the color
      // list must be at least as long as the tag list.
      List<GH_String> gHString = new List<GH_String>(legendTags.Count);

      for (int i = 0; i < legendTags.Count; i++)
      {
          gHColours.Add(new GH_Colour(legendColors[i]));
          gHString.Add(new GH_String(legendTags[i]));

  }

      // wrap the model

    var outModel = new GH_Model(model);

      // extract Thing from model

    List<GH_Mesh> outMeshes = ToGH.Values(meshes);

      // Polylines from the force collection become the curve output.
      List<GH_Curve> outCurves = ToGH.Values(plottedAxes);

      // update bounding box

      _boundingBox = GHUtils.GetGoundingBox(outModel, outMeshes, outCurves);

      // Preview is switched on for the wrapped output model.
      outModel.previewEnabled = true;

      // Output indices follow the order used in RegisterOutputParams.
      da.SetData(0, outModel);
      da.SetDataList(1, outMeshes);
      da.SetDataList(2, outCurves);
      da.SetDataList(3, gHColours);
      da.SetDataList(4, gHString);
    }

    /// <summary>
    /// Menu handler for "Expand ValueLists".
    /// </summary>
    private void ExpandValueLists(object sender, EventArgs e)
    {

      ValueListUtils.expandValueList(this, 11, Grasshopper.Kernel.Special.GH_ValueListMode.DropDown, null);
      // Expires the solution and requests a recompute so the expanded list's value takes effect at
      // once.
      ExpireSolution(true);
    }

  }
}
