/*
 * Cuts the shell surfaces of a model along a projected polyline and returns eight section force
 * and moment results as data trees, together with rendered geometry. ComputeState reads tolerances
 * from the INI file, builds a force retriever with unit factors and fills a ShellSectionState. It
 * registers that state with the owning component, then writes the base outputs (model, polylines,
 * crossed faces), the mesh and curve outputs, and the eight result trees. Controls created in
 * AdditionalSetup feed the shared _displayArg, whose scale and visibility dictionaries
 * OnComponentLoaded rebuilds and the event handlers later update entry by entry.
 */
namespace Quadaria.GHopper.Results
{
  using System;
  using System.Collections.Generic;
  using Grasshopper;
  using Grasshopper.Kernel;
  using Grasshopper.Kernel.Data;
  using Grasshopper.Kernel.Parameters;
  using Grasshopper.Kernel.Types;
  using Quadaria.GHopper.Geometry;
  using Quadaria.GHopper.Models;
  using Quadaria.GHopper.Utilities;
  using Quadaria.GHopper.Utilities.UIWidgets;
  using Quadaria.Geometry;
  using Quadaria.Models;
  using Quadaria.Results.ShellSection;
  using Quadaria.Utilities;
  using Rhino.Geometry;

  /// <summary>
  /// A sub-component for the component which computes the  shell section forces.
  /// </summary>
  public class SubComponent_ShellSectionForces : SubComponent_ShellSection
  {
    /// <summary>
    /// The slider for scaling cross section forces.
    /// </summary>
    private MenuSlider _displaySlider_ForcesScale;

    /// <summary>
    /// Slider for scaling cross section moments.
    /// </summary>
    private MenuSlider _displaySlider_MomentScale;

    /// <summary>
    /// Check box for displaying normal forces Ntt.
    /// </summary>
    private MenuCheckBox _displayCheck_Ntt;

    /// <summary>
    /// Check box for displaying normal forces Nnn.
    /// </summary>
    private MenuCheckBox _displayCheck_Nnn;

    /// <summary>
    /// Check box for displaying shear forces Ntn.
    /// </summary>
    private MenuCheckBox _displayCheck_Ntn;

    /// <summary>
    /// Check box for displaying moments Mtt.
    /// </summary>
    private MenuCheckBox _displayCheck_Mtt;

    /// <summary>
    /// Check box for displaying moments Mnn.
    /// </summary>
    private MenuCheckBox _displayCheck_Mnn;

    /// <summary>
    /// Check box for displaying moments Mtn.
    /// </summary>
    private MenuCheckBox _displayCheck_Mtn;

    /// <summary>
    /// Check box for displaying transverse shear forces Vt.
    /// </summary>
    private MenuCheckBox _displayCheck_Vt;

    /// <summary>
    /// Check box for displaying transverse shear forces Vn.
    /// </summary>
    private MenuCheckBox _displayCheck_Vn;

    /// <summary>
    /// Initializes a new instance of the <see cref="SubComponent_ShellSectionForces"/> class.
    /// </summary>
    public SubComponent_ShellSectionForces(Component_ShellSection component)
    {
      // The owning component is kept so ComputeState can hand each computed state back to it
      // through AddShellSectionState.
      this._baseComponent = component;
      // A default renderer info is created here so _displayArg is never null before
      // OnComponentLoaded replaces it.
      this._displayArg = new ShellSec_RendererInfo_Force();
    }

    /// <summary>
    /// Gets the name of the subcomponent.
    /// </summary>
    public override string name()
    {
      return "Forces";
    }

    /// <summary>
    /// Gets the display name of the subcomponen.
    /// </summary>
    public override string display_name()
    {
      return "Forces";
    }

    /// <summary>
    /// This method is called before the FormShowDocument method is invoked. 
    /// And also during quadaria solving period.
    /// </summary>
    public override void OnComponentLoaded()
    {
      // A fresh renderer info replaces the previous one, so any earlier handler edits are dropped
      // and every setting is read again from the controls. The slider and checkbox fields must
      // already exist, so AdditionalSetup has to run before this method.
      this._displayArg = new ShellSec_RendererInfo_Force();
      this._displayArg.DisplayMesh = this._displayCheck_FilledCSF.Active;
      this._displayArg.DisplaySmooth = this._displayCheck_Smoothed.Active;
      this._displayArg.DisplayText = this._displayCheck_Number.Active;
      this._displayArg.TextHeight = (int)this._displaySlider_NumbersHeight.Value;

      // The force slider drives the five force-type entries (N and V), and the moment slider
      // drives the three M entries. For example, with the force slider at 0.5 and the moment
      // slider at 2, Ntt, Nnn, Ntn, Vt and Vn scale by 0.5, while Mtt, Mnn and Mtn scale by 2.
      this._displayArg.ScaleResults = new Dictionary<ShellSecResult, double>()
      { 
        { ShellSecResult.N_tt, this._displaySlider_ForcesScale.Value },
        { ShellSecResult.N_nn, this._displaySlider_ForcesScale.Value },
        { ShellSecResult.N_tn, this._displaySlider_ForcesScale.Value },
        { ShellSecResult.M_tt, this._displaySlider_MomentScale.Value },
        { ShellSecResult.M_nn, this._displaySlider_MomentScale.Value },
        { ShellSecResult.M_tn, this._displaySlider_MomentScale.Value },
        { ShellSecResult.V_t, this._displaySlider_ForcesScale.Value },
        { ShellSecResult.V_n, this._displaySlider_ForcesScale.Value }
      };

      // Each result's visibility copies its own checkbox. The renderer reads these two
      // dictionaries by key, so all eight results need an entry in both.
      this._displayArg.DisplayResults = new Dictionary<ShellSecResult, bool>()
      { 
        { ShellSecResult.N_tt, this._displayCheck_Ntt.Active },
        { ShellSecResult.N_nn, this._displayCheck_Nnn.Active },
        { ShellSecResult.N_tn, this._displayCheck_Ntn.Active },
        { ShellSecResult.M_tt, this._displayCheck_Mtt.Active },
        { ShellSecResult.M_nn, this._displayCheck_Mnn.Active },
        { ShellSecResult.M_tn, this._displayCheck_Mtn.Active },
        { ShellSecResult.V_t, this._displayCheck_Vt.Active },
        { ShellSecResult.V_n, this._displayCheck_Vn.Active }
      };

      // The axis settings come from controls inherited from the base class rather than the ones
      // created in this class.
      this._displayArg.DisplayAxes = this._displayCheck_LocalAxes.Active;
      this._displayArg.ScaleAxes = this._displaySlider_LocalAxesScale.Value;
    }

    /// <summary>
    /// This method is used for creating and adding additional handcrafted 
    /// GUI controlls to the display_results_menu_panel.
    /// The first atgument is the panel to which custom controls should be added.
    /// The second argument is the running number of ui controlls. When the method returns 
    /// this number should point to the last ui controlll created and added.
    /// </summary>
    protected override void AdditionalSetup(MenuPanel displayResultsMenuPanel, ref int ind)
    {
      // The unit conversions are used only for their unit strings, which go into labels and
      // tooltips; no values are converted here.
      UnitsConversionFactory unitsConversionFactory = UnitsConversionFactory.Conv();
      UnitConversion unitCF = unitsConversionFactory.kN_m();
      UnitConversion unitMF = unitsConversionFactory.kNm_m();
      UnitConversion unitLF = unitsConversionFactory.m();

      MenuStaticText label_1 = new MenuStaticText
      {
        Text = "Scale " + unitCF.unitB + " to " + unitLF.unitB
      };
      // The slider runs from 0 to twice the renderer's default ForceScale and starts at that
      // default. If ForceScale were 1, the range would be 0 to 2 with the start value 1.
      this._displaySlider_ForcesScale = new MenuSlider(++ind, "_displaySlider_ForcesScale", 0.0, ShellSec_RendererInfo_Force.ForceScale * 2, ShellSec_RendererInfo_Force.ForceScale, 2);
      // The handler applies a new value to _displayArg straight away, without waiting for
      // OnComponentLoaded.
      this._displaySlider_ForcesScale.ValueChanged += this._displaySlider_ForceScale_ValueChanged;

      MenuStaticText label_2 = new MenuStaticText
      {
        Text = "Scale " + unitMF.unitB + " to " + unitLF.unitB
      };
      // The moment slider follows the same pattern, centred on the renderer's default MomentScale.
      this._displaySlider_MomentScale = new MenuSlider(++ind, "_displaySlider_MomentScale", 0.0, ShellSec_RendererInfo_Force.MomentScale * 2, ShellSec_RendererInfo_Force.MomentScale, 2);
      this._displaySlider_MomentScale.ValueChanged += this._displaySlider_MomentScale_ValueChanged;

      // Each control pre-increments ind, while the labels take no index. If ind entered as 5, the
      // sliders would get 6 and 7 and the checkboxes 8 to 15, leaving ind at 15 for the Vn box.
      this._displayCheck_Ntt = new MenuCheckBox(++ind, "_displayCheck_Ntt", "Ntt");
      this._displayCheck_Ntt.Name = "Show Ntt";
      this._displayCheck_Ntt.Header = "Enable/disablethe display of normal force " + unitCF.unitB + " in the direction tangential to the section.";
      this._displayCheck_Ntt.ValueChanged += new ValueChangeEventHandler(this._displayCheck_Ntt_ValueChanged);

      // Same construction as Ntt: an index, an identifier, a caption, a name, a tooltip header and
      // a change handler.
      this._displayCheck_Nnn = new MenuCheckBox(++ind, "_displayCheck_Nnn", "Nnn");
      this._displayCheck_Nnn.Name = "Show Nnn";
      this._displayCheck_Nnn.Header = "Enable/disablethe display of normal force " + unitCF.unitB + " in the direction perpendicular to the section.";
      this._displayCheck_Nnn.ValueChanged += new ValueChangeEventHandler(this._displayCheck_Nnn_ValueChanged);

      this._displayCheck_Ntn = new MenuCheckBox(++ind, "_displayCheck_Ntn", "Ntn");
      this._displayCheck_Ntn.Name = "Show Ntn";
      this._displayCheck_Ntn.Header = "Enable/disablethe display of in-plane shear forces  " + unitCF.unitB + "  in local t- and n-directions.";
      this._displayCheck_Ntn.ValueChanged += new ValueChangeEventHandler(this._displayCheck_Ntn_ValueChanged);

      // Moment checkboxes use the moment-per-length unit in their tooltips, while the force
      // checkboxes use the force-per-length unit.
      this._displayCheck_Mtt = new MenuCheckBox(++ind, "_displayCheck_Mtt", "Mtt");
      this._displayCheck_Mtt.Name = "Show Mtt";
      this._displayCheck_Mtt.Header = "Enable/disablethe display of bending moment " + unitMF.unitB + " causing normal stresses in the direction tangential to the shell section.";
      this._displayCheck_Mtt.ValueChanged += new ValueChangeEventHandler(this._displayCheck_Mtt_ValueChanged);

      this._displayCheck_Mnn = new MenuCheckBox(++ind, "_displayCheck_Mnn", "Mnn");
      this._displayCheck_Mnn.Name = "Show Mnn";
      this._displayCheck_Mnn.Header = "Enable/disablethe display of bending moment " + unitMF.unitB + " causing normal stresses in the direction perpendicular to the shell section.";
      // Mnn is the only checkbox this class switches on at setup. It is set before its handler is
      // attached, so this initial state reaches _displayArg only through OnComponentLoaded.
      this._displayCheck_Mnn.Active = true;
      this._displayCheck_Mnn.ValueChanged += new ValueChangeEventHandler(this._displayCheck_Mnn_ValueChanged);

      this._displayCheck_Mtn = new MenuCheckBox(++ind, "_displayCheck_Mtn", "Mtn");
      this._displayCheck_Mtn.Name = "Show Mtn";
      this._displayCheck_Mtn.Header = "Enable/disablethe display of the twisting moment " + unitMF.unitB + " in local t- and n-directions.";
      this._displayCheck_Mtn.ValueChanged += new ValueChangeEventHandler(this._displayCheck_Mtn_ValueChanged);

      // The two transverse shear boxes follow the same pattern as the boxes above.
      this._displayCheck_Vt = new MenuCheckBox(++ind, "_displayCheck_Vt", "Vt");
      this._displayCheck_Vt.Name = "Show Vt";
      this._displayCheck_Vt.Header = "Enable/disablethe display of transverse shear force on cross section t=const " + unitCF.unitB + ".";
      this._displayCheck_Vt.ValueChanged += new ValueChangeEventHandler(this._displayCheck_Vt_ValueChanged);

      this._displayCheck_Vn = new MenuCheckBox(++ind, "_displayCheck_Vn", "Vn");
      this._displayCheck_Vn.Name = "Show Vn";
      this._displayCheck_Vn.Header = "Enable/disablethe display of transverse shear force on cross section n=const " + unitCF.unitB + ".";
      this._displayCheck_Vn.ValueChanged += new ValueChangeEventHandler(this._displayCheck_Vn_ValueChanged);

      // The order of adding sets the panel layout: each scale label sits above its slider,
      // followed by the eight checkboxes in result order.
      displayResultsMenuPanel.AddControl(label_1);
      displayResultsMenuPanel.AddControl(this._displaySlider_ForcesScale);
      displayResultsMenuPanel.AddControl(label_2);
      displayResultsMenuPanel.AddControl(this._displaySlider_MomentScale);
      displayResultsMenuPanel.AddControl(this._displayCheck_Ntt);
      displayResultsMenuPanel.AddControl(this._displayCheck_Nnn);
      displayResultsMenuPanel.AddControl(this._displayCheck_Ntn);
      displayResultsMenuPanel.AddControl(this._displayCheck_Mtt);
      displayResultsMenuPanel.AddControl(this._displayCheck_Mnn);
      displayResultsMenuPanel.AddControl(this._displayCheck_Mtn);
      displayResultsMenuPanel.AddControl(this._displayCheck_Vt);
      displayResultsMenuPanel.AddControl(this._displayCheck_Vn);
    }

    /// <summary>
    /// Creates a user interface unit that represents the component.
    /// </summary>
    protected override EvaluationUnit CreateEvaluationUnit()
    {
      // The unit carries the sub-component's name, display name, description and icon. The output
      // params registered below are added in the same Ntt to Vn order that GetSubCompOutput writes
      // them.
      EvaluationUnit unit = new EvaluationUnit(name(), 
                                               display_name(), 
                                               "Returns the shells local cross section forces in the direction t and n " +
                                               "respectively parallel and perpendicular to the section.", 
                                               null)
      {
        Icon = Properties.Resources.ShellSection
      };

      // The units here supply the suffix text for output names and descriptions, so the labels
      // match the units of the converted values.
      UnitsConversionFactory unitsConversionFactory = UnitsConversionFactory.Conv();
      UnitConversion unitF = unitsConversionFactory.kN();
      UnitConversion unitCF = unitsConversionFactory.kN_m();
      UnitConversion unitMF = unitsConversionFactory.kNm_m();

      // Each registration passes a param type, a name that includes the unit, a nickname and a
      // description.
      unit.RegisterOutputParam(new Param_Number(), "Ntt" + unitCF.unitB,
                               "Ntt",
                               "Normal force " + unitCF.unitB + " in the direction tangential to the section.");

      unit.RegisterOutputParam(new Param_Number(), 
                               "Nnn" + unitCF.unitB,
                               "Nnn",
                               "Normal force " + unitCF.unitB + " in the direction perpendicular to the section.");

      unit.RegisterOutputParam(new Param_Number(), 
                               "Ntn" + unitCF.unitB,
                               "Ntn",
                               "In-plane shear forces " + unitCF.unitB + " in local t- and n-directions.");

      unit.RegisterOutputParam(new Param_Number(), 
                               "Mtt" + unitMF.unitB,
                               "Mtt",
                               "Bending moment " + unitMF.unitB + " causing normal stresses in the direction tangential to the section.");

      // From Mnn onwards, the output names put a space between the symbol and the unit.
      unit.RegisterOutputParam(new Param_Number(), 
                               "Mnn " + unitMF.unitB,
                               "Mnn",
                               "Bending moment " + unitMF.unitB + "  causing normal stresses in the direction perpendicular to the section.");

      unit.RegisterOutputParam(new Param_Number(), 
                               "Mtn " + unitMF.unitB,
                               "Mtn",
                               "Twisting moment " + unitMF.unitB + " in local t- and n-directions.");

      unit.RegisterOutputParam(new Param_Number(), 
                               "Vt " + unitCF.unitB,
                               "Vt",
                               "Transverse shear force " + unitCF.unitB + " on cross section T=const.");

      unit.RegisterOutputParam(new Param_Number(),
                               "Vn " + unitCF.unitB,
                               "Vn",
                               "Transverse shear force " + unitCF.unitB + " on cross section N=const.");

      return unit;
    }

    /// <summary>
    /// This methiod performs the actual computing of the shell section forces.
    /// </summary>
    protected override void ComputeState(IGH_DataAccess DA,
                                         ref string msg,
                                         ref GH_RuntimeMessageLevel level,
                                         Model model,
                                         List<string> surfaceIds,
                                         List<System.Guid> surfaceGuids,
                                         string lcName,
                                         PolyLine3 poly,
                                         Vector3 proj_vect)
    {
      try
      {
        // Both values come from the INI file, with 1e-12 and 0.02 used as the defaults passed to
        // the reader.
        double tol = INIReader.Instance().asDouble("shell_section_tol", 1e-12);
        double delta = INIReader.Instance().asDouble("shell_section_delta", 0.02);

        // The retriever info bundles the whole cut definition: the model, the polyline, the
        // projection vector, both tolerances, the load case name and the selected surfaces.
        RetrieverInfo_Force retrieverInfo = new RetrieverInfo_Force(model,
                                                                    poly,
                                                                    proj_vect,
                                                                    tol,
                                                                    delta,
                                                                    lcName,
                                                                    surfaceIds,
                                                                    surfaceGuids);

        // Each factor is the value of one kN/m (or kNm/m) in the current output units. The force
        // strategy receives these factors so the results come out in the same units named on the
        // outputs.
        double fC = UnitsConversionFactory.Conv().kN_m().toUnit(1);
        double mC = UnitsConversionFactory.Conv().kNm_m().toUnit(1);

        Retriever retriever = new Retriever(new RetrieverStrategy_Force(fC, mC), retrieverInfo);
        ShellSectionState state = new ShellSectionState();
        // Update fills the state's Polylines, CrossedFacesIndexes and Results, which all of the
        // output methods below read.
        state.Update(retriever);

        // The state is handed to the owning component before any output is written, so it is
        // already recorded if a later step throws.
        this._baseComponent.AddShellSectionState(state);

        // Outputs are written in the order base, result trees, then geometry. The load case name
        // is set on _displayArg just before rendering so the renderer can use it.
        this.GetBaseComponentOutput(DA, model, state);
        this.GetSubCompOutput(DA, state);

        this._displayArg.LcName = lcName;
        this.GetMesh(DA, state, this._displayArg);
      }
      catch (Exception ex)
      {
        // Any exception is turned into an error message tagged with the iteration, such as "Model
        // of iteration #2: ...", and is not rethrown. Outputs set before the failure stay set.
        msg = "Model of iteration #" + DA.Iteration.ToString()
               + ": " + ex.Message;

        level = GH_RuntimeMessageLevel.Error;
      }
    }

    /// <summary>
    /// Gets output from the base component.
    /// </summary>
    protected override void GetBaseComponentOutput(IGH_DataAccess DA, Model model, ShellSectionState state)
    {
      List<PolyLine3> polylines = state.Polylines;
      List<List<int>> crossedFacesIndexes = state.CrossedFacesIndexes;

      // Face indexes are grouped per polyline. If output 1 targets {0}, the faces crossed by
      // polyline 2 go under {0;2}.
      GH_Path facesPath = DA.ParameterTargetPath(1);
      DataTree<int> facesIndexes = new DataTree<int>();

      for (int i = 0; i < crossedFacesIndexes.Count; i++)
      {
        var path = facesPath.AppendElement(i);
        facesIndexes.AddRange(crossedFacesIndexes[i], path);
      }

      var gh_polylines = new List<GH_Curve>();

      // Each section polyline is converted to a Rhino curve so Grasshopper can pass it on as a
      // curve.
      foreach (var polyline in polylines)
      {
        gh_polylines.Add(new GH_Curve(ToRhino.Convert(polyline)));
      }

      // The base outputs are output 0 (the model), output 1 (the section curves) and output 2 (the
      // crossed face indexes).
      DA.SetData(0, new GH_Model(model));
      DA.SetDataList(1, gh_polylines);
      DA.SetDataTree(2, facesIndexes);
    }

    /// <summary>
    /// Sets the components output.
    /// </summary>
    /// <param name="DA"></param>
    /// <param name="state"></param>
    protected override void GetSubCompOutput(IGH_DataAccess DA, ShellSectionState state)
    {
      // Each result is nested three levels deep as [i][j][k]. The loops take their bounds from Ntt
      // alone, so the other seven results must have at least the same shape.
      List<List<List<double>>> Ntt = state.Results[ShellSecResult.N_tt];
      List<List<List<double>>> Nnn = state.Results[ShellSecResult.N_nn];
      List<List<List<double>>> Ntn = state.Results[ShellSecResult.N_tn];
      List<List<List<double>>> Mtt = state.Results[ShellSecResult.M_tt];
      List<List<List<double>>> Mnn = state.Results[ShellSecResult.M_nn];
      List<List<List<double>>> Mtn = state.Results[ShellSecResult.M_tn];
      List<List<List<double>>> Vt = state.Results[ShellSecResult.V_t];
      List<List<List<double>>> Vn = state.Results[ShellSecResult.V_n];

      DataTree<double> _Ntt = new DataTree<double>();
      DataTree<double> _Nnn = new DataTree<double>();
      DataTree<double> _Ntn = new DataTree<double>();
      DataTree<double> _Mtt = new DataTree<double>();
      DataTree<double> _Mnn = new DataTree<double>();
      DataTree<double> _Mtn = new DataTree<double>();
      DataTree<double> _Vt = new DataTree<double>();
      DataTree<double> _Vn = new DataTree<double>();

      // The branches are built under output 4's target path. With base {0}, i = 1 and j = 3, the
      // values for k go into branch {0;1;3} of all eight trees.
      GH_Path basicPath = DA.ParameterTargetPath(4);

      for (int i = 0; i < Ntt.Count; i++)
      {
        var path = basicPath.AppendElement(i);

        for (int j = 0; j < Ntt[i].Count; j++)
        {
          var temp_path = path.AppendElement(j);

          for (int k = 0; k < Ntt[i][j].Count; k++)
          {
            // The eight results at the same index go to the same branch, so matching items across
            // the outputs describe the same point.
            _Ntt.Add(Ntt[i][j][k], temp_path);
            _Nnn.Add(Nnn[i][j][k], temp_path);
            _Ntn.Add(Ntn[i][j][k], temp_path);
            _Mtt.Add(Mtt[i][j][k], temp_path);
            _Mnn.Add(Mnn[i][j][k], temp_path);
            _Mtn.Add(Mtn[i][j][k], temp_path);
            _Vt.Add(Vt[i][j][k], temp_path);
            _Vn.Add(Vn[i][j][k], temp_path);
          }
        }
      }

      // Because ind starts at 4 and is pre-incremented, the trees go to outputs 5 to 12, right
      // after the base and geometry outputs.
      int ind = 4;
      DA.SetDataTree(++ind, _Ntt);
      DA.SetDataTree(++ind, _Nnn);
      DA.SetDataTree(++ind, _Ntn);
      DA.SetDataTree(++ind, _Mtt);
      DA.SetDataTree(++ind, _Mnn);
      DA.SetDataTree(++ind, _Mtn);
      DA.SetDataTree(++ind, _Vt);
      DA.SetDataTree(++ind, _Vn);
    }

    /// <summary>
    /// Gets rendered model as colorized mesh and result arrows.
    /// </summary>
    protected override void GetMesh(IGH_DataAccess DA, ShellSectionState state, ShellSec_RendererInfo arg)
    {
      ShellSec_MeshRenderer renderer = new ShellSec_MeshRenderer();
      // Render uses the scale and visibility settings in arg to build the meshes and the result
      // curve groups.
      renderer.Render(state, arg);

      List<IMesh> rendered = renderer.RenderedMeshes;
      List<List<PolyLine3>> rendered_curves = renderer.RenderedCurves;

      // When the INI flag is on (it defaults to on), the meshes are merged into one coloured
      // Mesh3. An empty list is left as it is, so no empty merged mesh is created.
      if (INIReader.Instance().asBool("weld_beam_meshes_for_output", true) && rendered.Count > 0)
      {
        System.Drawing.Color color = INIReader.Instance().asColor("beam_cross_section_color", System.Drawing.Color.Blue);
        rendered = new List<IMesh>() { new Mesh3(rendered, color) };
      }
      List<GH_Mesh> gh_rendered = ToGH.Values(rendered);
      DataTree<GH_Curve> gh_rendered_curves = new DataTree<GH_Curve>();

      // Curve groups are keyed by output 1's target path, then the iteration, then the group. With
      // target {0}, iteration 3 and group 1, the branch is {0;3;1}.
      GH_Path path = DA.ParameterTargetPath(1).AppendElement(DA.Iteration);

      for (int gr = 0; gr < rendered_curves.Count; gr++)
      {
        GH_Path temp = path.AppendElement(gr);
        
        for (int rc = 0; rc < rendered_curves[gr].Count; rc++)
        {
          gh_rendered_curves.Add(ToGH.Value(rendered_curves[gr][rc]), temp);
        }
      }

      // The rendered meshes go to output 3 as a flat list, and the curves go to output 4 as a
      // tree.
      DA.SetDataList(3, gh_rendered);
      DA.SetDataTree(4, gh_rendered_curves);
    }

    /// <summary>
    /// Event hanling method for scalling forces.
    /// </summary>
    private void _displaySlider_ForceScale_ValueChanged(object sender, EventArgs e)
    {
      // The sender is the force slider, so its value is read directly from it.
      var sl = (MenuSlider)sender;
      var scale = sl.Value;

      // Only the five force-type entries change; the moment entries keep the moment slider's
      // value.
      this._displayArg.ScaleResults[ShellSecResult.N_tt] = scale;
      this._displayArg.ScaleResults[ShellSecResult.N_nn] = scale;
      this._displayArg.ScaleResults[ShellSecResult.N_tn] = scale;
      this._displayArg.ScaleResults[ShellSecResult.V_t] = scale;
      this._displayArg.ScaleResults[ShellSecResult.V_n] = scale;

      // As in every handler here, setModelProps is called after _displayArg has been updated.
      this.setModelProps();
    }

    /// <summary>
    /// Event hanling method for scalling moments.
    /// </summary>
    private void _displaySlider_MomentScale_ValueChanged(object sender, EventArgs e)
    {
      var sl = (MenuSlider)sender;
      var scale = sl.Value;

      // Only the three moment entries change; the N and V entries keep the force slider's value.
      this._displayArg.ScaleResults[ShellSecResult.M_tt] = scale;
      this._displayArg.ScaleResults[ShellSecResult.M_nn] = scale;
      this._displayArg.ScaleResults[ShellSecResult.M_tn] = scale;

      this.setModelProps();
    }

    #region display_results_controls_event_handling

    /// <summary>
    /// Event hanling method for displaying normal forces tangenential to to the shell.
    /// </summary>
    private void _displayCheck_Ntt_ValueChanged(object sender, EventArgs e)
    {
      var sl = (MenuCheckBox)sender;

      // The box writes its state into the existing N_tt entry, leaving the other results as they
      // are.
      this._displayArg.DisplayResults[ShellSecResult.N_tt] = sl.Active;

      this.setModelProps();
    }

    /// <summary>
    /// Event hanling method for displaying normal forces to the sell surface.
    /// </summary>
    private void _displayCheck_Nnn_ValueChanged(object sender, EventArgs e)
    {
      var sl = (MenuCheckBox)sender;

      // The box toggles only N_nn, the normal force perpendicular to the section.
      this._displayArg.DisplayResults[ShellSecResult.N_nn] = sl.Active;

      this.setModelProps();
    }

    /// <summary>
    /// Event hanling method displaying shear forces Ntn.
    /// </summary>
    private void _displayCheck_Ntn_ValueChanged(object sender, EventArgs e)
    {
      var sl = (MenuCheckBox)sender;

      // The box toggles only the in-plane shear entry N_tn.
      this._displayArg.DisplayResults[ShellSecResult.N_tn] = sl.Active;

      this.setModelProps();
    }

    /// <summary>
    /// Event hanling menthod for displaying moments Mtt.
    /// </summary>
    private void _displayCheck_Mtt_ValueChanged(object sender, EventArgs e)
    {
      var sl = (MenuCheckBox)sender;

      // The box toggles only M_tt.
      this._displayArg.DisplayResults[ShellSecResult.M_tt] = sl.Active;

      this.setModelProps();
    }

    /// <summary>
    /// Event hanling menthod for displaying moments Mnn.
    /// </summary>
    private void _displayCheck_Mnn_ValueChanged(object sender, EventArgs e)
    {
      var sl = (MenuCheckBox)sender;

      // The box toggles only M_nn, which starts active because of the setup default.
      this._displayArg.DisplayResults[ShellSecResult.M_nn] = sl.Active;

      this.setModelProps();
    }

    /// <summary>
    /// Event hanling menthod for displaying moments Mtn.
    /// </summary>
    private void _displayCheck_Mtn_ValueChanged(object sender, EventArgs e)
    {
      var sl = (MenuCheckBox)sender;

      // The box toggles only the twisting moment entry M_tn.
      this._displayArg.DisplayResults[ShellSecResult.M_tn] = sl.Active;

      this.setModelProps();
    }

    /// <summary>
    /// Event hanling menthod for displaying transverse shear forces along t coordinate.
    /// </summary>
    private void _displayCheck_Vt_ValueChanged(object sender, EventArgs e)
    {
      var sl = (MenuCheckBox)sender;

      // The box toggles only the transverse shear entry V_t.
      this._displayArg.DisplayResults[ShellSecResult.V_t] = sl.Active;

      this.setModelProps();
    }

    /// <summary>
    /// Event hanling menthod for displaying transverse shear forces along n coordinate.
    /// </summary>
    private void _displayCheck_Vn_ValueChanged(object sender, EventArgs e)
    {
      var sl = (MenuCheckBox)sender;

      // The box toggles only V_n, the last of the eight keys in the display dictionaries.
      this._displayArg.DisplayResults[ShellSecResult.V_n] = sl.Active;

      this.setModelProps();
    }
    #endregion
  }
}
