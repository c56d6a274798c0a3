/*
 * Cuts the shell surfaces of a model along a polyline and turns the resulting section into stress
 * and strain outputs and display geometry. ComputeState reads the layer inputs, builds a retriever
 * from INI tolerances and unit factors, fills a ShellSectionState, hands it to the owning
 * component, and then writes base outputs, result trees and rendered meshes in that order. All
 * display settings live in the shared _displayArg, which OnComponentLoaded rebuilds from the menu
 * controls and each control handler patches before calling setModelProps. OnComponentLoaded reads
 * the controls that AdditionalSetup creates, so those controls must exist first.
 */
namespace Quadaria.GHopper.Results
{
	public class SubComponent_ShellSectionStresses : SubComponent_ShellSection
	{
		/// <summary>
		/// Static, so every instance shares it. As a field without an initializer it starts at 0.0.
		/// It is the fallback for input 5 in ComputeState and the registered default of the
		/// optional "LayerPos" input.
		/// </summary>
		private static double _defaultLayerPos;
		/// <summary>
		/// Kept as a double because it comes from a Number parameter. ComputeState casts it to int,
		/// so any fraction is dropped.
		/// </summary>
		private static double _defaultLayerIndex;
		/// <summary>
		/// Controls the display scale of the three stress results together; the strain slider below
		/// does the same for the three strain results.
		/// </summary>
		private Quadaria.GHopper.Utilities.UIWidgets.MenuSlider _displaySlider_StressScale;
		private Quadaria.GHopper.Utilities.UIWidgets.MenuSlider _displaySlider_StrainScale;
		/// <summary>
		/// Each checkbox toggles one result type in _displayArg.DisplayResults; the Epstn box is
		/// labelled Gamma_tn for the Eps_tn result.
		/// </summary>
		private Quadaria.GHopper.Utilities.UIWidgets.MenuCheckBox _displayCheck_Sigtt;
		private Quadaria.GHopper.Utilities.UIWidgets.MenuCheckBox _displayCheck_Signn;
		private Quadaria.GHopper.Utilities.UIWidgets.MenuCheckBox _displayCheck_Sigtn;
		private Quadaria.GHopper.Utilities.UIWidgets.MenuCheckBox _displayCheck_Epstt;
		private Quadaria.GHopper.Utilities.UIWidgets.MenuCheckBox _displayCheck_Epsnn;
		private Quadaria.GHopper.Utilities.UIWidgets.MenuCheckBox _displayCheck_Epstn;
		/// <summary>
		/// Keeps the owning component so ComputeState can register states with it. It also gives
		/// _displayArg a stress/strain renderer info before any menu exists, because the controls
		/// are only created in AdditionalSetup.
		/// </summary>
		public SubComponent_ShellSectionStresses(Component_ShellSection component)
		{
			_baseComponent = component;
			_displayArg = new Quadaria.Results.ShellSection.ShellSec_RendererInfo_StressStrain();
		}

		/// <summary>
		/// Also used as the evaluation unit name in CreateEvaluationUnit, together with
		/// display_name.
		/// </summary>
		public override string name()
		{
			return "Stresses";
		}

		public override string display_name()
		{
			return "Stresses";
		}

		/// <summary>
		/// Resynchronises the renderer settings with the current state of every menu control,
		/// inherited and local, so later renders match what the menu shows.
		/// </summary>
		public override void OnComponentLoaded()
		{
			base.OnComponentLoaded();
			// The fresh instance drops any scales or flags the handlers set earlier; every field
			// is then read back from the controls. The three stress entries share one slider value
			// and the three strain entries share the other.
			_displayArg = new Quadaria.Results.ShellSection.ShellSec_RendererInfo_StressStrain();
			_displayArg.DisplayMesh = _displayCheck_FilledCSF.Active;
			_displayArg.DisplayText = _displayCheck_Number.Active;
			_displayArg.DisplaySmooth = _displayCheck_Smoothed.Active;
			// The slider value is truncated to an int, so for example 7.8 gives a text height of
			// 7.
			_displayArg.TextHeight = (int)_displaySlider_NumbersHeight.Value;
			_displayArg.ScaleResults[Quadaria.Results.ShellSection.ShellSecResult.Sig_tt] = _displaySlider_StressScale.Value;
			_displayArg.ScaleResults[Quadaria.Results.ShellSection.ShellSecResult.Sig_nn] = _displaySlider_StressScale.Value;
			_displayArg.ScaleResults[Quadaria.Results.ShellSection.ShellSecResult.Sig_tn] = _displaySlider_StressScale.Value;
			_displayArg.ScaleResults[Quadaria.Results.ShellSection.ShellSecResult.Eps_tt] = _displaySlider_StrainScale.Value;
			_displayArg.ScaleResults[Quadaria.Results.ShellSection.ShellSecResult.Eps_nn] = _displaySlider_StrainScale.Value;
			_displayArg.ScaleResults[Quadaria.Results.ShellSection.ShellSecResult.Eps_tn] = _displaySlider_StrainScale.Value;
			_displayArg.DisplayResults[Quadaria.Results.ShellSection.ShellSecResult.Sig_tt] = _displayCheck_Sigtt.Active;
			_displayArg.DisplayResults[Quadaria.Results.ShellSection.ShellSecResult.Sig_nn] = _displayCheck_Signn.Active;
			_displayArg.DisplayResults[Quadaria.Results.ShellSection.ShellSecResult.Sig_tn] = _displayCheck_Sigtn.Active;
			_displayArg.DisplayResults[Quadaria.Results.ShellSection.ShellSecResult.Eps_tt] = _displayCheck_Epstt.Active;
			_displayArg.DisplayResults[Quadaria.Results.ShellSection.ShellSecResult.Eps_nn] = _displayCheck_Epsnn.Active;
			_displayArg.DisplayResults[Quadaria.Results.ShellSection.ShellSecResult.Eps_tn] = _displayCheck_Epstn.Active;
			_displayArg.DisplayAxes = _displayCheck_LocalAxes.Active;
			_displayArg.ScaleAxes = _displaySlider_LocalAxesScale.Value;
		}

		/// <summary>
		/// ind is a running control index shared with the caller. Each ++ind pre-increments, so
		/// with ind = 10 on entry the sliders get 11 and 12, the checkboxes get 13 to 18, and ind
		/// is 18 on return. The caller can keep numbering from there. The static text labels take
		/// no index.
		/// </summary>
		protected override void AdditionalSetup(Quadaria.GHopper.Utilities.UIWidgets.MenuPanel displayResultsMenuPanel, ref int ind)
		{
			Quadaria.Utilities.UnitsConversionFactory unitsConversionFactory = Quadaria.Utilities.UnitsConversionFactory.Conv();
			Quadaria.Utilities.UnitConversion stressUnitConv = unitsConversionFactory.kN_cm2();
			Quadaria.Utilities.UnitConversion strainUnitConv = unitsConversionFactory.mystrain();
			Quadaria.Utilities.UnitConversion lengthUnitConv = unitsConversionFactory.m();
			// The label names the scale's units, taken from the unitB of the stress and length
			// conversions.
			Quadaria.GHopper.Utilities.UIWidgets.MenuStaticText text1 = new Quadaria.GHopper.Utilities.UIWidgets.MenuStaticText{Text = "Scale " + stressUnitConv.unitB + " to " + lengthUnitConv.unitB};
			// The range runs from 0 to twice the class default StressScale and starts at that
			// default. For example, a default of 5 would give a range of 0 to 10 starting at 5.
			_displaySlider_StressScale = new Quadaria.GHopper.Utilities.UIWidgets.MenuSlider(++ind, "_displaySlider_StressScale", 0.0, Quadaria.Results.ShellSection.ShellSec_RendererInfo_StressStrain.StressScale * 2.0, Quadaria.Results.ShellSection.ShellSec_RendererInfo_StressStrain.StressScale, 2);
			// Moving the slider rescales all three stress results at once; see the handler below.
			_displaySlider_StressScale.ValueChanged += _displaySlider_StressScale_ValueChanged;
			Quadaria.GHopper.Utilities.UIWidgets.MenuStaticText text2 = new Quadaria.GHopper.Utilities.UIWidgets.MenuStaticText{Text = "Scale " + strainUnitConv.unitB + " to " + lengthUnitConv.unitB};
			// Same layout as the stress slider, but based on the default StrainScale.
			_displaySlider_StrainScale = new Quadaria.GHopper.Utilities.UIWidgets.MenuSlider(++ind, "_displaySlider_StrainScale", 0.0, Quadaria.Results.ShellSection.ShellSec_RendererInfo_StressStrain.StrainScale * 2.0, Quadaria.Results.ShellSection.ShellSec_RendererInfo_StressStrain.StrainScale, 2);
			_displaySlider_StrainScale.ValueChanged += _displaySlider_StrainScale_ValueChanged;
			// The header text puts the stress unit into the tooltip so the menu matches the output
			// units.
			_displayCheck_Sigtt = new Quadaria.GHopper.Utilities.UIWidgets.MenuCheckBox(++ind, "_displayCheck_Sigtt", "Sig_tt")
			{
				Name = "Show Sig_tt",
				Header = "Enable/disablethe display of normal stress in tangential direction " + stressUnitConv.unitB + "."
			};
			_displayCheck_Sigtt.ValueChanged += _displayCheck_Sigtt_ValueChanged;
			_displayCheck_Signn = new Quadaria.GHopper.Utilities.UIWidgets.MenuCheckBox(++ind, "_displayCheck_Signn", "Sig_nn")
			{
				Name = "Show Sig_nn",
				Header = "Enable/disablethe display of normal stress in the direction normal to the section" + stressUnitConv.unitB + "."
			};
			_displayCheck_Signn.ValueChanged += _displayCheck_Signn_ValueChanged;
			_displayCheck_Sigtn = new Quadaria.GHopper.Utilities.UIWidgets.MenuCheckBox(++ind, "_displayCheck_Sigtn", "Sig_tn")
			{
				Name = "Show Sig_tn",
				Header = "Enable/disablethe display of in-plane shear stress value " + stressUnitConv.unitB + "."
			};
			_displayCheck_Sigtn.ValueChanged += _displayCheck_Sigtn_ValueChanged;
			_displayCheck_Epstt = new Quadaria.GHopper.Utilities.UIWidgets.MenuCheckBox(++ind, "_displayCheck_Epstt", "Eps_tt")
			{
				Name = "Show Eps_tt",
				Header = "Enable/disablethe display of strain value in tangential direction " + strainUnitConv.unitB + "."
			};
			_displayCheck_Epstt.ValueChanged += _displayCheck_Epstt_ValueChanged;
			_displayCheck_Epsnn = new Quadaria.GHopper.Utilities.UIWidgets.MenuCheckBox(++ind, "_displayCheck_Epsnn", "Eps_nn")
			{
				Name = "Show Eps_nn",
				Header = "Enable/disablethe display of strain value in direction normal to the section " + strainUnitConv.unitB + "."
			};
			_displayCheck_Epsnn.ValueChanged += _displayCheck_Epsnn_ValueChanged;
			_displayCheck_Epstn = new Quadaria.GHopper.Utilities.UIWidgets.MenuCheckBox(++ind, "_displayCheck_Epstn", "Gamma_tn")
			{
				Name = "Show Gamma_tn",
				Header = "Enable/disablethe display of in-plane shear strain " + strainUnitConv.unitB + "."
			};
			_displayCheck_Epstn.ValueChanged += _displayCheck_Epstn_ValueChanged;
			// The order of AddControl sets the panel layout: each label sits directly above its
			// slider, followed by the six checkboxes.
			displayResultsMenuPanel.AddControl(text1);
			displayResultsMenuPanel.AddControl(_displaySlider_StressScale);
			displayResultsMenuPanel.AddControl(text2);
			displayResultsMenuPanel.AddControl(_displaySlider_StrainScale);
			displayResultsMenuPanel.AddControl(_displayCheck_Sigtt);
			displayResultsMenuPanel.AddControl(_displayCheck_Signn);
			displayResultsMenuPanel.AddControl(_displayCheck_Sigtn);
			displayResultsMenuPanel.AddControl(_displayCheck_Epstt);
			displayResultsMenuPanel.AddControl(_displayCheck_Epsnn);
			displayResultsMenuPanel.AddControl(_displayCheck_Epstn);
		}

		/// <summary>
		/// Declares this sub-component's own inputs and outputs. ComputeState reads the two inputs
		/// at data-access indices 5 and 6. GetSubCompOutput writes the six outputs at indices 5 to
		/// 10 in the order registered here, so reordering them here would mismatch the data.
		/// </summary>
		protected override Quadaria.GHopper.Utilities.UIWidgets.EvaluationUnit CreateEvaluationUnit()
		{
			// The description string is only shown to users. name() and display_name() supply the
			// identifying names.
			Quadaria.GHopper.Utilities.UIWidgets.EvaluationUnit ev_unit = new Quadaria.GHopper.Utilities.UIWidgets.EvaluationUnit(name(), display_name(), "Returns the shells local stresses in the direction t and n respectively parallel and perpendicular to the section.", null)
			{
				Icon = Quadaria.Properties.Resources.ShellSection
			};
			Quadaria.Utilities.UnitsConversionFactory unitsConversionFactory = Quadaria.Utilities.UnitsConversionFactory.Conv();
			Quadaria.Utilities.UnitConversion stressUnitConv = unitsConversionFactory.kN_cm2();
			Quadaria.Utilities.UnitConversion strainUnitConv = unitsConversionFactory.mystrain();
			// Position -1 is the lower face and +1 the upper face of the chosen layer. The default
			// comes from the static _defaultLayerPos.
			ev_unit.RegisterInputParam(new Grasshopper.Kernel.Parameters.Param_Number(), "Layer Position", "LayerPos", "Position on layer 'LayerInd' for which stresses/strains shall be calculated. -1 designates the lower, +1 the upper side of the shell. Enable the display of the shell local coordinate systems to see which is which. The local z-axis points to the upper side.", Grasshopper.Kernel.GH_ParamAccess.item, new Grasshopper.Kernel.Types.GH_Number(_defaultLayerPos));
			// Marked optional so an unwired input falls back to the registered default instead of
			// blocking the solve.
			ev_unit.Inputs[0].Parameter.Optional = true;
			// Registered as a Number, not an Integer, so ComputeState truncates it with a cast.
			ev_unit.RegisterInputParam(new Grasshopper.Kernel.Parameters.Param_Number(), "Layer index", "LayerInd", "Index of layer to be displayed. Index zero corresponds to the base layer which typically defines the upper and lower boundary of the shell cross section.", Grasshopper.Kernel.GH_ParamAccess.item, new Grasshopper.Kernel.Types.GH_Number(_defaultLayerIndex));
			ev_unit.Inputs[1].Parameter.Optional = true;
			// Output names and descriptions embed the current unit strings, so the labels follow
			// the unit conversion in use.
			ev_unit.RegisterOutputParam(new Grasshopper.Kernel.Parameters.Param_Number(), "Normal stress in tangential direction " + stressUnitConv.unitB, "Sig_tt", "Normal stress value in tangential direction. " + stressUnitConv.unitB + ".");
			ev_unit.RegisterOutputParam(new Grasshopper.Kernel.Parameters.Param_Number(), "Normal stress in normal direction " + stressUnitConv.unitB, "Sig_nn", "Normal stress value in the in-plane direction perpendicular to the section " + stressUnitConv.unitB + ".");
			ev_unit.RegisterOutputParam(new Grasshopper.Kernel.Parameters.Param_Number(), "In-plane shear stress " + stressUnitConv.unitB, "Sig_tn", "In-plane shear stress " + stressUnitConv.unitB + " in local n- and t-directions.");
			ev_unit.RegisterOutputParam(new Grasshopper.Kernel.Parameters.Param_Number(), "Strain in tangential direction " + strainUnitConv.unitB, "Eps_tt", "Strain value in tangential direction. " + strainUnitConv.unitB + ".");
			ev_unit.RegisterOutputParam(new Grasshopper.Kernel.Parameters.Param_Number(), "Strain in normal direction " + strainUnitConv.unitB, "Eps_nn", "Strain value in normal direction. " + strainUnitConv.unitB + ".");
			ev_unit.RegisterOutputParam(new Grasshopper.Kernel.Parameters.Param_Number(), "In-plane engineering shear strain " + strainUnitConv.unitB, "Gamma_tn", "In-plane engineering shear strain " + strainUnitConv.unitB + " in local n- and t-directions.");
			return ev_unit;
		}

		/// <summary>
		/// Reads the layer inputs, computes one section state per solve iteration and writes every
		/// output. Any exception inside the try block becomes an error message instead of escaping,
		/// and outputs that come after the failing step stay unset.
		/// </summary>
		protected override void ComputeState(Grasshopper.Kernel.IGH_DataAccess DA, ref string msg, ref Grasshopper.Kernel.GH_RuntimeMessageLevel level, Quadaria.Models.Model model, System.Collections.Generic.List<string> surfaceIds, System.Collections.Generic.List<System.Guid> surfaceGuids, string lcName, Quadaria.Geometry.PolyLine3 poly, Quadaria.Geometry.Vector3 proj_vect)
		{
			// Preset so that the default stays in place when GetData supplies no value for this
			// optional input.
			double layerPos = _defaultLayerPos;
			DA.GetData(5, ref layerPos);
			double layerIndex = _defaultLayerIndex;
			DA.GetData(6, ref layerIndex);
			try
			{
				// Both tolerances come from the INI settings and fall back to 1e-12 and 0.02 when
				// the keys are absent.
				double tol2 = Quadaria.Utilities.INIReader.Instance().asDouble("shell_section_tol", 1e-12);
				double min_delta2 = Quadaria.Utilities.INIReader.Instance().asDouble("shell_section_delta", 0.02);
				// The cast truncates toward zero, so a layer index of 1.7 becomes 1 and -0.5
				// becomes 0.
				Quadaria.Results.ShellSection.RetrieverInfo_StressStrain info2 = new Quadaria.Results.ShellSection.RetrieverInfo_StressStrain(model, poly, proj_vect, tol2, min_delta2, lcName, layerPos, (int)layerIndex, surfaceIds, surfaceGuids);
				// toUnit(1.0) gives what one internal unit is worth in the display unit. The
				// strategy receives these values as multipliers, so the results come out in the
				// units shown in the output labels.
				double stressFactor = Quadaria.Utilities.UnitsConversionFactory.Conv().kN_cm2().toUnit(1.0);
				double strainFactor = Quadaria.Utilities.UnitsConversionFactory.Conv().mystrain().toUnit(1.0);
				Quadaria.Results.ShellSection.Retriever retriever = new Quadaria.Results.ShellSection.Retriever(new Quadaria.Results.ShellSection.RetrieverStrategy_StressStrain(stressFactor, strainFactor), info2);
				// The state is filled by the retriever and registered with the owning component
				// before any output is written from it.
				Quadaria.Results.ShellSection.ShellSectionState state = new Quadaria.Results.ShellSection.ShellSectionState();
				state.Update(retriever);
				_baseComponent.AddShellSectionState(state);
				GetBaseComponentOutput(DA, model, state);
				GetSubCompOutput(DA, state);
				// Set on the shared renderer info just before rendering so the mesh labels carry
				// this iteration's load case.
				_displayArg.LcName = lcName;
				GetMesh(DA, state, _displayArg);
			}
			catch (System.Exception ex)
			{
				// The iteration number is included so a failure can be traced to one model when
				// several are solved in a batch.
				msg = "Model of iteration #" + DA.Iteration + ": " + ex.Message;
				level = Grasshopper.Kernel.GH_RuntimeMessageLevel.Error;
			}
		}

		/// <summary>
		/// Writes outputs 0 to 2: the model wrapper, the section polylines as curves, and the
		/// crossed face indexes as a tree. In that tree, list i goes under the output's target path
		/// with i appended; for example, {0} with i = 1 gives {0;1}.
		/// </summary>
		protected override void GetBaseComponentOutput(Grasshopper.Kernel.IGH_DataAccess DA, Quadaria.Models.Model model, Quadaria.Results.ShellSection.ShellSectionState state)
		{
			System.Collections.Generic.List<Quadaria.Geometry.PolyLine3> polylines = state.Polylines;
			System.Collections.Generic.List<System.Collections.Generic.List<int>> crossedFacesIndexes = state.CrossedFacesIndexes;
			Grasshopper.Kernel.Data.GH_Path path = DA.ParameterTargetPath(1);
			Grasshopper.DataTree<int> dataTree = new Grasshopper.DataTree<int>();
			// One branch per crossed-face list, so an empty outer list gives an empty tree.
			for (int i = 0; i < crossedFacesIndexes.Count; i++)
			{
				Grasshopper.Kernel.Data.GH_Path path2 = path.AppendElement(i);
				dataTree.AddRange(crossedFacesIndexes[i], path2);
			}
			System.Collections.Generic.List<Grasshopper.Kernel.Types.GH_Curve> value = new System.Collections.Generic.List<Grasshopper.Kernel.Types.GH_Curve>();
			foreach (Quadaria.Geometry.PolyLine3 polyline in polylines)
			{
				value.Add(new Grasshopper.Kernel.Types.GH_Curve(Quadaria.GHopper.Geometry.ToRhino.Convert(polyline)));
			}
			DA.SetData(0, new Quadaria.GHopper.Models.GH_Model(model));
			DA.SetDataList(1, value);
			DA.SetDataTree(2, dataTree);
		}

		/// <summary>
		/// Flattens the three-level result lists into six trees that share the same paths. The
		/// outer index and the layer index are appended to the target path of output 4; for
		/// example, {0} with j = 1 and layer 2 gives {0;1;2}. The innermost values become that
		/// branch's items.
		/// </summary>
		protected override void GetSubCompOutput(Grasshopper.Kernel.IGH_DataAccess DA, Quadaria.Results.ShellSection.ShellSectionState state)
		{
			System.Collections.Generic.List<System.Collections.Generic.List<System.Collections.Generic.List<double>>> sigTT_MPa_list = state.Results[Quadaria.Results.ShellSection.ShellSecResult.Sig_tt];
			System.Collections.Generic.List<System.Collections.Generic.List<System.Collections.Generic.List<double>>> sigNN_MPa_list = state.Results[Quadaria.Results.ShellSection.ShellSecResult.Sig_nn];
			System.Collections.Generic.List<System.Collections.Generic.List<System.Collections.Generic.List<double>>> sigTN_MPa_list = state.Results[Quadaria.Results.ShellSection.ShellSecResult.Sig_tn];
			System.Collections.Generic.List<System.Collections.Generic.List<System.Collections.Generic.List<double>>> epsTT_list = state.Results[Quadaria.Results.ShellSection.ShellSecResult.Eps_tt];
			System.Collections.Generic.List<System.Collections.Generic.List<System.Collections.Generic.List<double>>> epsNN_list = state.Results[Quadaria.Results.ShellSection.ShellSecResult.Eps_nn];
			System.Collections.Generic.List<System.Collections.Generic.List<System.Collections.Generic.List<double>>> epsEngTN_list = state.Results[Quadaria.Results.ShellSection.ShellSecResult.Eps_tn];
			Grasshopper.DataTree<double> sigTT_tree = new Grasshopper.DataTree<double>();
			Grasshopper.DataTree<double> sigNN_tree = new Grasshopper.DataTree<double>();
			Grasshopper.DataTree<double> sigTN_tree = new Grasshopper.DataTree<double>();
			Grasshopper.DataTree<double> epsTT_tree = new Grasshopper.DataTree<double>();
			Grasshopper.DataTree<double> epsNN_tree = new Grasshopper.DataTree<double>();
			Grasshopper.DataTree<double> epsEngTN_tree = new Grasshopper.DataTree<double>();
			Grasshopper.Kernel.Data.GH_Path path = DA.ParameterTargetPath(4);
			// The loop bounds come only from the Sig_tt lists. The other five lists must have at
			// least the same shape, or indexing throws and ComputeState reports the error.
			for (int j = 0; j < sigTT_MPa_list.Count; j++)
			{
				Grasshopper.Kernel.Data.GH_Path path1 = path.AppendElement(j);
				for (int layer = 0; layer < sigTT_MPa_list[j].Count; layer++)
				{
					Grasshopper.Kernel.Data.GH_Path path2 = path1.AppendElement(layer);
					for (int f = 0; f < sigTT_MPa_list[j][layer].Count; f++)
					{
						sigTT_tree.Add(sigTT_MPa_list[j][layer][f], path2);
						sigNN_tree.Add(sigNN_MPa_list[j][layer][f], path2);
						sigTN_tree.Add(sigTN_MPa_list[j][layer][f], path2);
						epsTT_tree.Add(epsTT_list[j][layer][f], path2);
						epsNN_tree.Add(epsNN_list[j][layer][f], path2);
						epsEngTN_tree.Add(epsEngTN_list[j][layer][f], path2);
					}
				}
			}
			// oi starts at 4 and is pre-incremented, so the six trees land at outputs 5 to 10 in
			// the order registered in CreateEvaluationUnit.
			int oi = 4;
			DA.SetDataTree(++oi, sigTT_tree);
			DA.SetDataTree(++oi, sigNN_tree);
			DA.SetDataTree(++oi, sigTN_tree);
			DA.SetDataTree(++oi, epsTT_tree);
			DA.SetDataTree(++oi, epsNN_tree);
			DA.SetDataTree(++oi, epsEngTN_tree);
		}

		/// <summary>
		/// Renders the state with the given settings and writes output 3 (meshes) and output 4
		/// (curve tree). Curve branches use the target path of output 1, extended by the solve
		/// iteration and the curve group. For example, base {0}, iteration 3 and group 2 give
		/// {0;3;2}.
		/// </summary>
		protected override void GetMesh(Grasshopper.Kernel.IGH_DataAccess DA, Quadaria.Results.ShellSection.ShellSectionState state, Quadaria.Results.ShellSection.ShellSec_RendererInfo arg)
		{
			Quadaria.Results.ShellSection.ShellSec_MeshRenderer renderer = new Quadaria.Results.ShellSection.ShellSec_MeshRenderer();
			renderer.Render(state, arg);
			System.Collections.Generic.List<Quadaria.Geometry.IMesh> meshes = renderer.RenderedMeshes;
			System.Collections.Generic.List<System.Collections.Generic.List<Quadaria.Geometry.PolyLine3>> curves = renderer.RenderedCurves;
			// When the INI flag is on (it defaults to true) and there is at least one mesh, all
			// meshes are merged into one Mesh3 in the configured colour. An empty list skips the
			// merge and is output as is.
			if (Quadaria.Utilities.INIReader.Instance().asBool("weld_beam_meshes_for_output", true) && meshes.Count != 0)
			{
				System.Drawing.Color meshColor = Quadaria.Utilities.INIReader.Instance().asColor("beam_cross_section_color", System.Drawing.Color.Blue);
				meshes = new System.Collections.Generic.List<Quadaria.Geometry.IMesh>
				{
					new Quadaria.Geometry.Mesh3(meshes, meshColor)
				};
			}
			System.Collections.Generic.List<Grasshopper.Kernel.Types.GH_Mesh> gh_sectionMeshes = Quadaria.GHopper.Utilities.ToGH.Values(meshes);
			Grasshopper.DataTree<Grasshopper.Kernel.Types.GH_Curve> gh_sectionCurves = new Grasshopper.DataTree<Grasshopper.Kernel.Types.GH_Curve>();
			// Adding DA.Iteration keeps curves from different solve iterations in separate
			// branches.
			Grasshopper.Kernel.Data.GH_Path ghp_sectionCurvesPath = DA.ParameterTargetPath(1).AppendElement(DA.Iteration);
			for (int l = 0; l < curves.Count; l++)
			{
				Grasshopper.Kernel.Data.GH_Path path = ghp_sectionCurvesPath.AppendElement(l);
				for (int j = 0; j < curves[l].Count; j++)
				{
					gh_sectionCurves.Add(Quadaria.GHopper.Utilities.ToGH.Value(curves[l][j]), path);
				}
			}
			DA.SetDataList(3, gh_sectionMeshes);
			DA.SetDataTree(4, gh_sectionCurves);
		}

		/// <summary>
		/// The one stress slider drives all three stress entries together, then setModelProps is
		/// called so the change takes effect.
		/// </summary>
		private void _displaySlider_StressScale_ValueChanged(object sender, System.EventArgs e)
		{
			double stress_scale = ((Quadaria.GHopper.Utilities.UIWidgets.MenuSlider)sender).Value;
			_displayArg.ScaleResults[Quadaria.Results.ShellSection.ShellSecResult.Sig_tt] = stress_scale;
			_displayArg.ScaleResults[Quadaria.Results.ShellSection.ShellSecResult.Sig_nn] = stress_scale;
			_displayArg.ScaleResults[Quadaria.Results.ShellSection.ShellSecResult.Sig_tn] = stress_scale;
			setModelProps();
		}

		/// <summary>
		/// Mirrors the stress handler for the three strain entries.
		/// </summary>
		private void _displaySlider_StrainScale_ValueChanged(object sender, System.EventArgs e)
		{
			double strain_scale = ((Quadaria.GHopper.Utilities.UIWidgets.MenuSlider)sender).Value;
			_displayArg.ScaleResults[Quadaria.Results.ShellSection.ShellSecResult.Eps_tt] = strain_scale;
			_displayArg.ScaleResults[Quadaria.Results.ShellSection.ShellSecResult.Eps_nn] = strain_scale;
			_displayArg.ScaleResults[Quadaria.Results.ShellSection.ShellSecResult.Eps_tn] = strain_scale;
			setModelProps();
		}

		/// <summary>
		/// Each checkbox handler copies its Active state into the single matching DisplayResults
		/// entry and then calls setModelProps. The five handlers below follow the same pattern.
		/// </summary>
		private void _displayCheck_Sigtt_ValueChanged(object sender, System.EventArgs e)
		{
			bool display_stress = ((Quadaria.GHopper.Utilities.UIWidgets.MenuCheckBox)sender).Active;
			_displayArg.DisplayResults[Quadaria.Results.ShellSection.ShellSecResult.Sig_tt] = display_stress;
			setModelProps();
		}

		private void _displayCheck_Signn_ValueChanged(object sender, System.EventArgs e)
		{
			bool display_stress = ((Quadaria.GHopper.Utilities.UIWidgets.MenuCheckBox)sender).Active;
			_displayArg.DisplayResults[Quadaria.Results.ShellSection.ShellSecResult.Sig_nn] = display_stress;
			setModelProps();
		}

		private void _displayCheck_Sigtn_ValueChanged(object sender, System.EventArgs e)
		{
			bool display_stress = ((Quadaria.GHopper.Utilities.UIWidgets.MenuCheckBox)sender).Active;
			_displayArg.DisplayResults[Quadaria.Results.ShellSection.ShellSecResult.Sig_tn] = display_stress;
			setModelProps();
		}

		private void _displayCheck_Epstt_ValueChanged(object sender, System.EventArgs e)
		{
			bool display_strain = ((Quadaria.GHopper.Utilities.UIWidgets.MenuCheckBox)sender).Active;
			_displayArg.DisplayResults[Quadaria.Results.ShellSection.ShellSecResult.Eps_tt] = display_strain;
			setModelProps();
		}

		private void _displayCheck_Epsnn_ValueChanged(object sender, System.EventArgs e)
		{
			bool display_strain = ((Quadaria.GHopper.Utilities.UIWidgets.MenuCheckBox)sender).Active;
			_displayArg.DisplayResults[Quadaria.Results.ShellSection.ShellSecResult.Eps_nn] = display_strain;
			setModelProps();
		}

		/// <summary>
		/// Drives the Eps_tn entry, which the menu and the output label as Gamma_tn.
		/// </summary>
		private void _displayCheck_Epstn_ValueChanged(object sender, System.EventArgs e)
		{
			bool display_strain = ((Quadaria.GHopper.Utilities.UIWidgets.MenuCheckBox)sender).Active;
			_displayArg.DisplayResults[Quadaria.Results.ShellSection.ShellSecResult.Eps_tn] = display_strain;
			setModelProps();
		}
	}
}
