/*
 * Computes the displacements along a shell section and shows them in Grasshopper. ComputeState
 * takes the model, the section polyline and a projection vector and fills a ShellSectionState
 * through a displacement retriever. It then writes three groups of outputs in turn: model,
 * polylines and crossed face indexes; then per-vertex X, Y, Z and resultant values; then rendered
 * meshes and curves. Display settings live in _displayArg. The menu controls built in
 * AdditionalSetup write into _displayArg and call setModelProps, and OnComponentLoaded rebuilds
 * _displayArg from those controls' current state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel;
using Quadaria.Geometry;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Loads;
using Quadaria.Models;
using Quadaria.Results.ShellSection;
using Quadaria.Supports;
using Quadaria.Utilities;
using Quadaria.Properties;

namespace Quadaria.GHopper.Results
{
  public class SubComponent_ShellSectionDisplacements : SubComponent_ShellSection
  {
    /// <summary>
    /// One slider sets the drawing scale of all four displacement results (X, Y, Z and DispLen)
    /// together.
    /// </summary>
    MenuSlider _displaySlider_DisplacementScale;
    /// <summary>
    /// Each check box turns the drawing of one result kind on or off through
    /// _displayArg.DisplayResults.
    /// </summary>
    MenuCheckBox _displayCheck_X;
    MenuCheckBox _displayCheck_Y;
    MenuCheckBox _displayCheck_Z;
    MenuCheckBox _displayCheck_DispLength;

    #region Constructors

    /// <summary>
    /// Sets a default displacement renderer info so _displayArg can be used before
    /// OnComponentLoaded replaces it.
    /// </summary>
    public SubComponent_ShellSectionDisplacements(Component_ShellSection component)
    {
      _baseComponent = component;
      _displayArg = new ShellSec_RendererInfo_Displacement();
    }

    #endregion

    #region Override and Helpers
    public override string name() { return "Displacements"; }
    public override string display_name() { return "Displacements"; }

    public override void OnComponentLoaded()
    {
      base.OnComponentLoaded();
      // Builds a fresh renderer info and copies every display setting from the menu controls, so
      // drawing matches the restored controls. All these controls must already exist when this
      // runs.
      _displayArg = new ShellSec_RendererInfo_Displacement();
      _displayArg.DisplayMesh = _displayCheck_FilledCSF.Active;
      _displayArg.DisplayText = _displayCheck_Number.Active;
      _displayArg.TextHeight = (int) _displaySlider_NumbersHeight.Value;
      // The single scale slider value goes into all four ScaleResults entries.
      _displayArg.ScaleResults[ShellSecResult.X] = _displaySlider_DisplacementScale.Value;
      _displayArg.ScaleResults[ShellSecResult.Y] = _displaySlider_DisplacementScale.Value;
      _displayArg.ScaleResults[ShellSecResult.Z] = _displaySlider_DisplacementScale.Value;
      _displayArg.ScaleResults[ShellSecResult.DispLen] = _displaySlider_DisplacementScale.Value;
      _displayArg.DisplayResults[ShellSecResult.X] = _displayCheck_X.Active;
      _displayArg.DisplayResults[ShellSecResult.Y] = _displayCheck_Y.Active;
      _displayArg.DisplayResults[ShellSecResult.Z] = _displayCheck_Z.Active;
      _displayArg.DisplayResults[ShellSecResult.DispLen] = _displayCheck_DispLength.Active;
      _displayArg.DisplayAxes = _displayCheck_LocalAxes.Active;
      _displayArg.ScaleAxes = _displaySlider_LocalAxesScale.Value;
    }

    protected override EvaluationUnit CreateEvaluationUnit()
    {
      var	tunit = new EvaluationUnit(name(), display_name(),
		    $"Returns displacements at the vertices of the intersection-polyline in global x-, y-, and z-direction.",
		    null) { Icon = Resources.ShellSection };
      // The unitB label of this conversion is added to each output name and description.
      UnitConversion    conv = UnitsConversionFactory.Conv().cm();
      // These four outputs follow the base component's outputs. GetSubCompOutput writes them at
      // indices 5 to 8, so their order here must stay X, Y, Z, resultant.
      tunit.RegisterOutputParam(new Param_Number(), 
                $"X-displacement{conv.unitB}", "X-disp", 
                $"Translations in global X-direction {conv.unitB} for all vertices of the intersection polylines.");
            tunit.RegisterOutputParam(new Param_Number(), 
                $"Y-displacement{conv.unitB}", "Y-disp", 
                $"Translations in global y-direction {conv.unitB} for all vertices of the intersection polylines.");
            tunit.RegisterOutputParam(new Param_Number(), 
                $"Z-displacement{conv.unitB}", "Z-disp", 
                $"Translations in global z-direction {conv.unitB} for all vertices of the intersection polylines.");
            tunit.RegisterOutputParam(new Param_Number(), 
                $"Resultant translation{conv.unitB}", "Res-disp", 
                $"Resultant translations {conv.unitB} for all vertices of the intersection polylines.");
      return tunit;
    }

    protected override void AdditionalSetup(MenuPanel displayResultsMenuPanel, ref int ind)
    {

      UnitConversion    conv = UnitsConversionFactory.Conv().cm();
            var myStaticTextDisplacementScale = new MenuStaticText() { Text = "Scale " + conv.unitB };

            // ind is passed by ref, and each ++ind gives a control the next free index after the
            // base panel's controls. The slider runs from 0 to twice DisplScale and starts at
            // DisplScale.
            _displaySlider_DisplacementScale = new MenuSlider(++ind,
                "_displaySlider_DisplacementScale",
                0,
                ShellSec_RendererInfo_Displacement.DisplScale * 2,
                ShellSec_RendererInfo_Displacement.DisplScale,
                2);
            // Each control's ValueChanged handler updates _displayArg and then calls
            // setModelProps.
            _displaySlider_DisplacementScale.ValueChanged += _displaySlider_DisplacementScale_ValueChanged;

            _displayCheck_X = new MenuCheckBox(++ind, "_displayCheck_X", "X") {
                Name="Show X-displacements",
                Header=$"Enable/disablethe display of global translation in X-direction {conv.unitB}."};
            _displayCheck_X.ValueChanged += _displayCheck_X_ValueChanged;

            _displayCheck_Y = new MenuCheckBox(++ind, "_displayCheck_Y", "Y") {
                Name="Show Y-displacements",
                Header=$"Enable/disablethe display of global translation in Y-direction {conv.unitB}."};
            _displayCheck_Y.ValueChanged += _displayCheck_Y_ValueChanged;

            _displayCheck_Z = new MenuCheckBox(++ind, "_displayCheck_Z", "Z") {
                Name="Show Z-displacements",
                Header=$"Enable/disablethe display of global translation in Z-direction {conv.unitB}."};
            _displayCheck_Z.ValueChanged += _displayCheck_Z_ValueChanged;

            _displayCheck_DispLength = new MenuCheckBox(++ind, "_displayCheck_DispLength", "DispLen") {
                Name="Show resultant displacements ",
                Header=$"Enable/disablethe display of global displacement {conv.unitB}."};
            _displayCheck_DispLength.ValueChanged += _displayCheck_DispLength_ValueChanged;

            // The static scale label is added just before the slider it describes, followed by the
            // four result check boxes.
            displayResultsMenuPanel.AddControl(myStaticTextDisplacementScale);
            displayResultsMenuPanel.AddControl(_displaySlider_DisplacementScale);
            displayResultsMenuPanel.AddControl(_displayCheck_X);
            displayResultsMenuPanel.AddControl(_displayCheck_Y);
            displayResultsMenuPanel.AddControl(_displayCheck_Z);
            displayResultsMenuPanel.AddControl(_displayCheck_DispLength);
    }

    protected override void ComputeState(IGH_DataAccess DA, ref string msg, ref GH_RuntimeMessageLevel level,
                                        Model model,
                                        List<string> surfaceIds, List<Guid> surfaceGuids, string lcName, PolyLine3 poly, Vector3 proj_vect)
    {
      try
      {
        // Tolerance and step come from the INI settings. They default to 1e-12 and 0.02 when the
        // keys are absent.
        double tol = INIReader.Instance().asDouble("shell_section_tol", 1e-12);
        double delta = INIReader.Instance().asDouble("shell_section_delta", 0.02);
        UnitConversion    conv = UnitsConversionFactory.Conv().cm();

        RetrieverInfo_Displacement info = new RetrieverInfo_Displacement(model, poly, proj_vect, tol, delta, lcName, surfaceIds, surfaceGuids);
        // The strategy gets conv.toUnit(1), the conversion factor for one unit, so the retrieved
        // values come out in the converted unit.
        Retriever retriever = new Retriever(new RetrieverStrategy_Displacement(conv.toUnit(1)), info);
        ShellSectionState state = new ShellSectionState();
        // Update fills the state's polylines, crossed face indexes and Results. The state is
        // stored in the base component before any output is written.
        state.Update(retriever);
        _baseComponent.AddShellSectionState(state);

        // LcName is set only after the numeric outputs and just before GetMesh, so the renderer
        // gets the current load case.
        GetBaseComponentOutput(DA, model, state);
        GetSubCompOutput(DA, state);
        _displayArg.LcName = lcName;
        GetMesh(DA, state, _displayArg);
      }
      catch (Exception ex)
      {
        // Any failure is reported through the ref msg and level instead of being thrown. For
        // example, a failure in iteration 3 reads "Model of iteration #3: " followed by the
        // exception text.
        msg = "Model of iteration #" + DA.Iteration +
              ": " + ex.Message;
        level = GH_RuntimeMessageLevel.Error;
      }
    }

    protected override void GetBaseComponentOutput(IGH_DataAccess DA, Model model, ShellSectionState state)
    {
      List<PolyLine3> Polylines = state.Polylines;
      List<List<int>> CrossedFacesInsexes = state.CrossedFacesIndexes;

      // Branches hang under the target path of output 1, one per polyline. A target {0} gives
      // {0;0}, {0;1} and so on.
      GH_Path pth = DA.ParameterTargetPath(1);
      DataTree<int> CrossedFacesInsexesOutput = new DataTree<int>();
      for (int i = 0; i < CrossedFacesInsexes.Count; i++)
      {
        GH_Path pth_i = pth.AppendElement(i);
        CrossedFacesInsexesOutput.AddRange(CrossedFacesInsexes[i], pth_i);
      }

      // Each polyline is converted to a Rhino curve so it can be output as a GH_Curve list.
      var PolyListOutput = new List<GH_Curve>();
      foreach (var p in Polylines)
        PolyListOutput.Add (new GH_Curve (ToRhino.Convert(p)));

      // Outputs 0 to 2 are the model, the polylines and the crossed face index tree.
      DA.SetData(0, new GH_Model(model));
      DA.SetDataList(1, PolyListOutput);
      DA.SetDataTree(2, CrossedFacesInsexesOutput);
    }

    protected override void GetSubCompOutput(IGH_DataAccess DA, ShellSectionState state)
    {
      // Each result is nested three levels deep. The loops below take all bounds from Dx, so Dy,
      // Dz and Dl must have the same shape.
      List <List<List<double>>> Dx = state.Results[ShellSecResult.X];
      List <List<List<double>>> Dy = state.Results[ShellSecResult.Y];
      List <List<List<double>>> Dz = state.Results[ShellSecResult.Z];
      List <List<List<double>>> Dl = state.Results[ShellSecResult.DispLen];

      var DxOutput = new DataTree<double>();
      var DyOutput = new DataTree<double>();
      var DzOutput = new DataTree<double>();
      var DlOutput = new DataTree<double>();

      // The tree root is the target path of output 4. With root {0}, values for i=1 and j=2 go to
      // branch {0;1;2}, in the same order for all four trees.
      GH_Path pth = DA.ParameterTargetPath(4);
      for (int i = 0; i < Dx.Count; i++)
      {
        GH_Path pth_i = pth.AppendElement(i);
        for (int j = 0; j < Dx[i].Count; j++)
        {
          GH_Path pth_j = pth_i.AppendElement(j);
          for (int k = 0; k < Dx[i][j].Count; k++)
          {
            DxOutput.Add(Dx[i][j][k], pth_j);
            DyOutput.Add(Dy[i][j][k], pth_j);
            DzOutput.Add(Dz[i][j][k], pth_j);
            DlOutput.Add(Dl[i][j][k], pth_j);
          }
        }
      }

      // index starts at 4 and is incremented before each use, so the trees go to outputs 5, 6, 7
      // and 8.
      int index = 4;
      DA.SetDataTree(++index, DxOutput);
      DA.SetDataTree(++index, DyOutput);
      DA.SetDataTree(++index, DzOutput);
      DA.SetDataTree(++index, DlOutput);
    }

    protected override void GetMesh(IGH_DataAccess DA, ShellSectionState state, ShellSec_RendererInfo arg)
    {
      // The renderer turns the state into meshes and curves using the display settings in arg.
      ShellSec_MeshRenderer renderer = new ShellSec_MeshRenderer();
      renderer.Render(state, arg);
      List<IMesh> Meshes = renderer.RenderedMeshes;

      List<List<PolyLine3>> RenderedCurves = renderer.RenderedCurves;

      // When weld_beam_meshes_for_output is true (the default) and there is at least one mesh, all
      // meshes are merged into one Mesh3. It is coloured with beam_cross_section_color, default
      // blue. An empty list is passed on unchanged.
      if (INIReader.Instance().asBool("weld_beam_meshes_for_output", true) && Meshes.Count > 0)
      {
        Color mesh_col = INIReader.Instance().asColor("beam_cross_section_color", Color.Blue);
        Meshes = new List<IMesh>() { new Mesh3(Meshes, mesh_col) };
      }
      var MeshOutput = ToGH.Values(Meshes);

      var CurvesOutput = new DataTree<GH_Curve>();
      // Curve branches combine the target path of output 1, the iteration number and the curve
      // group index i. For example, target {0} in iteration 2 puts group 1 at {0;2;1}.
      GH_Path path = DA.ParameterTargetPath(1).AppendElement(DA.Iteration);
      for (int i = 0; i < RenderedCurves.Count; i++)
      {
        GH_Path pathi = path.AppendElement(i);
        for (int j = 0; j < RenderedCurves[i].Count; j++)
          CurvesOutput.Add(ToGH.Value(RenderedCurves[i][j]), pathi);
      }

      // The meshes go to output 3 and the rendered curves to output 4 as a tree.
      DA.SetDataList(3, MeshOutput);
      DA.SetDataTree(4, CurvesOutput);
    }

    /// <summary>
    /// /////////////////////////// Set methods /////////////////////////////////////
    /// </summary>
    private void _displaySlider_DisplacementScale_ValueChanged(object sender, EventArgs e)
    {
      // The new slider value replaces all four scale factors at once, and setModelProps then
      // applies the change.
      var slider = sender as MenuSlider;
      double val = slider.Value;
      _displayArg.ScaleResults[ShellSecResult.X] = val;
      _displayArg.ScaleResults[ShellSecResult.Y] = val;
      _displayArg.ScaleResults[ShellSecResult.Z] = val;
      _displayArg.ScaleResults[ShellSecResult.DispLen] = val;
      setModelProps();
    }

    private void _displayCheck_X_ValueChanged(object sender, EventArgs e)
    {
      // Each check box handler changes only its own DisplayResults entry and then calls
      // setModelProps.
      _displayArg.DisplayResults[ShellSecResult.X] = ((MenuCheckBox) sender).Active;
      setModelProps();
    }

    private void _displayCheck_Y_ValueChanged(object sender, EventArgs e)
    {
      _displayArg.DisplayResults[ShellSecResult.Y] = ((MenuCheckBox) sender).Active;
      setModelProps();
    }

    private void _displayCheck_Z_ValueChanged(object sender, EventArgs e)
    {
      _displayArg.DisplayResults[ShellSecResult.Z] = ((MenuCheckBox) sender).Active;
      setModelProps();
    }

    private void _displayCheck_DispLength_ValueChanged(object sender, EventArgs e)
    {
      _displayArg.DisplayResults[ShellSecResult.DispLen] = ((MenuCheckBox) sender).Active;
      setModelProps();
    }

    #endregion
  }
}
