/*
 * Grasshopper component that takes a model and returns a copy set up for beam display. It outputs
 * rendered beam meshes, curves for cross-section force distributions, and legend colours and tags.
 * Setup builds two expandable menus of widgets. Their change handlers write into one shared
 * preferences object and then expire the solution. SolveInstance first copies every widget state
 * into those preferences again, clones the input, and applies the preferences to the clone's beam
 * display through SetPreviewOptions. It then draws the geometry for the chosen render mode. The
 * bounding box of the outputs is kept for ClippingBox, and the colour gradient choice is saved and
 * loaded through Write and Read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Geometry;
using Quadaria.Models;
using Quadaria.Properties;
using Quadaria.Utilities;
using Rhino.Geometry;
using Mesh3 = Quadaria.Geometry.Mesh3;

namespace Quadaria.GHopper.Models
{
    /// <summary>
    /// Built on the extendable component base, so the widget menus from Setup appear on the
    /// component itself. The right-click menu adds a colour gradient picker.
    /// </summary>
    public class Component_BeamView : GH_ExtendableComponent
    {
        /// <summary>
        /// Owns the colour gradient selection. Its index is stored with the document, and once set,
        /// its colours replace the model's plot colours in SolveInstance.
        /// </summary>
        private readonly Utilities.UIWidgets.ColorGradientMenu _colorGradientMenu;
        /// <summary>
        /// Single source of display settings, shared by the widget handlers, OnComponentLoaded,
        /// SetPreviewOptions and the draw-mode switch in SolveInstance. Its initial values also
        /// seed the widgets built in Setup.
        /// </summary>
        private readonly ComponentBeamViewPreferences _preferences = new ComponentBeamViewPreferences();
        /// <summary>
        /// Starts empty and is replaced at the end of each solve with the box around the output
        /// model, meshes and curves.
        /// </summary>
        private BoundingBox _boundingBox = BoundingBox.Empty;
        /// <summary>
        /// The widget fields are assigned in Setup and read back in OnComponentLoaded, so Setup
        /// must run before any solve that calls OnComponentLoaded.
        /// </summary>
        private MenuCheckBox _displayNumbersCheckBox;
        private MenuCheckBox _displayCrossSectionForcesAsMeshCheckBox;
        private MenuCheckBox _displayMxCheckBox;
        private MenuCheckBox _displayMyCheckBox;
        private MenuCheckBox _displayMzCheckBox;
        private MenuCheckBox _displayNxCheckBox;
        private MenuCheckBox _displayVyCheckBox;
        private MenuCheckBox _displayVzCheckBox;
        /// <summary>
        /// Four mutually exclusive render-mode buttons; which one is active decides the drawing
        /// branch in SolveInstance.
        /// </summary>
        private MenuRadioButton _drawCrossSectionButton;
        private MenuRadioButton _drawColouredCrossSectionStressBasedButton;
        private MenuRadioButton _drawColouredCrossSectionUtilBasedButton;
        private MenuRadioButton _drawColouredCrossSectionDisplacementBasedButton;
        /// <summary>
        /// Sliders for the force scale, the moment scale and the faces per cross section; their
        /// values are copied into the preferences.
        /// </summary>
        private MenuSlider _scalingFactorForceSlider;
        private MenuSlider _scalingFactorMomentSlider;
        private MenuSlider _crossSectionMeshFaceCountSlider;


        /// <summary>
        /// Passes display name, nickname, description, category and subcategory to the base
        /// component.
        /// </summary>
        public Component_BeamView()
          : base(" Beam View (CyveBex)", "BeamView",
                "Lets you set the display properties of beams and trusses. " +
                "Plug it into the definition after a ModelView-component so " +
                "that you can fine-tune the model display with it.",
            CategoryName.name(),
            SubCategoryName.results())
        {
            // The gradient menu gets a reference to this component.
            _colorGradientMenu = new ColorGradientMenu(this);
        }

        /// <summary>
        /// Widens the base preview box with the box of the last solve's output, so the drawn beam
        /// meshes and force curves are not clipped in the viewport.
        /// </summary>
        public override BoundingBox ClippingBox
        {
            get
            {
                var box = base.ClippingBox;
                box.Union(_boundingBox);
                return box;
            }
        }

        /// <summary>
        /// Fixed identifier Grasshopper uses to match saved instances to this component type;
        /// changing it would stop saved definitions from finding this component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{023EA400-E561-4408-A4F1-0255F3E31DF2}");

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override Bitmap Icon => Resources.BeamView;

        /// <summary>
        /// Restores the gradient index before the base class reads the rest of the component state.
        /// </summary>
        public override bool Read(GH_IReader reader)
        {
            // Documents written without this item keep the current gradient index instead of
            // failing the read.
            if (reader.ItemExists("GradientIndex"))
                _colorGradientMenu.gradientIndex = reader.GetInt32("GradientIndex");
            return base.Read(reader);
        }

        /// <summary>
        /// Writes the base state first, then the gradient index, and returns the base result
        /// unchanged.
        /// </summary>
        public override bool Write(GH_IWriter writer)
        {
            var res = base.Write(writer);
            writer.SetInt32("GradientIndex", _colorGradientMenu.gradientIndex);
            return res;
        }

        /// <summary>
        /// Copies the preferences into the model's beam display settings. It is called on the
        /// cloned model in SolveInstance, so the input model's display stays untouched.
        /// </summary>
        public void SetPreviewOptions(Model model)
        {
            // Holds a reference to the model's beam display, so the assignments below change that
            // model directly.
            BeamDisplay beamDisplay = model.dp.beam;
            beamDisplay.fillCSF = _preferences.DisplayCrossSectionForcesAsMeshes;
            beamDisplay.croSecForcesScalekN = _preferences.ScalingFactorForce;
            beamDisplay.croSecForcesScalekNm = _preferences.ScalingFactorMoment;
            beamDisplay.nCroSecFaces = _preferences.CrossSectionMeshFaceCount;
            beamDisplay.DisplayCrossSectionForceNumbers =
                _preferences.DisplayCrossSectionForceNumbers;
            // The six force flags are copied in index order from position 0: Nx, Vy, Vz, Mx, My,
            // Mz. This matches the indices the checkbox handlers write.
            _preferences.DisplayCrossSectionForces.CopyTo(beamDisplay.displayCroSecForces,0);
        }

        /// <summary>
        /// One item input, read as index 0 in SolveInstance.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Param_Model(), "Model", "Model", "Model to be viewed",
                GH_ParamAccess.item);
        }

        /// <summary>
        /// Outputs are registered in this order, and SolveInstance sets them by index 0 to 4, so
        /// the two lists must stay aligned.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(new Param_Model(), "Model", "Model", "Model");
            // When welding is enabled in SolveInstance, this output holds one merged mesh instead
            // of one mesh per element.
            pManager.Register_MeshParam("Meshes of rendered beams", "Mesh",
                "Mesh of rendered structure: one mesh per shell or beam to keep the list order. The placeholder meshes for shells are 'Null Meshes'.");
            pManager.Register_CurveParam("Deformed beam axes", "Curves",
                "Lines of sectional forces distribution (if enabled)");
            pManager.Register_ColourParam("Legend colors", "Legend C", "Colors of legend");
            pManager.Register_StringParam("Legend tags", "Legend T", "Tags of legend");
        }

        /// <summary>
        /// Builds the widget menus. Each widget's initial state comes from the preferences, and
        /// each change handler updates the preferences and triggers a recompute.
        /// </summary>
        protected override void Setup(GH_ExtendableComponentAttributes attr)
        {
            // Appended to every slider tooltip.
            string extraInfoDoubleClick = "\nDouble-click on the knob to set the value range.";

            // The unit conversions only supply unit labels (unitB) for the static texts and
            // tooltips below.
            UnitsConversionFactory ConF = UnitsConversionFactory.Conv();
            UnitConversion kn = ConF.kN();
            UnitConversion knm = ConF.kNm();
            UnitConversion m = ConF.m();

            var forcePanel = new MenuPanel(0, "force_panel");
            var forceMenu = new GH_ExtendableMenu(0, "force_menu")
            {
                Name = "Section Forces",
                Header =
                    "Widgets to control the display of cross section forces distributions along beams."
            };

            var renderPanel = new MenuPanel(0, "render_panel") { ShowToolTip = false };
            var renderMenu = new GH_ExtendableMenu(1, "render_menu")
            {
                Name = "Render Settings",
                Header = "Set properties to be rendered on the beams."
            };

            // Reused tooltip text, reassigned before each widget, so each header is built from the
            // text set just above it.
            string infoSectionForces =
                " the output of cross section forces distributions as meshes. " +
                "Use the 'Length/Segment'-slider of the " +
                "'Display Scales'-section of the ModelView-component to refine the display.";
            // Controls whether force distributions are drawn as filled meshes; bound to
            // DisplayCrossSectionForcesAsMeshes.
            _displayCrossSectionForcesAsMeshCheckBox = new MenuCheckBox(2, "checkbox_fill", "Filled");
            _displayCrossSectionForcesAsMeshCheckBox.ValueChanged +=
                DisplayCrossSectionForcesAsMeshCheckBoxValueChanged;
            _displayCrossSectionForcesAsMeshCheckBox.Name = "fill cross section forces";
            _displayCrossSectionForcesAsMeshCheckBox.Active =
                _preferences.DisplayCrossSectionForcesAsMeshes;
            _displayCrossSectionForcesAsMeshCheckBox.Header =
                "Enables/disables" + infoSectionForces;

            infoSectionForces =
                " the numeric display of cross section forces along beams. " +
                "Use the 'Length/Segment'-slider of the " +
                "'Display Scales'-section of the ModelView-component to refine the display.";
            // Toggles the numeric force labels along beams; bound to
            // DisplayCrossSectionForceNumbers.
            _displayNumbersCheckBox =
                new MenuCheckBox(4, "checkbox_display_numbers", "Numbers");
            _displayNumbersCheckBox.ValueChanged += DisplayNumbersCheckBoxValueChanged;
            _displayNumbersCheckBox.Name = "fill cross section forces";
            _displayNumbersCheckBox.Active = _preferences.DisplayCrossSectionForceNumbers;
            _displayNumbersCheckBox.Header = "Enables/disables" + infoSectionForces;

            infoSectionForces =
                " the distance between beam axis and the line describing " +
                "the cross section forces distribution.";
            // Static label above the force scale slider, showing the force unit mapped to the
            // length unit.
            var text =
                new MenuStaticText { Text = "Scale " + kn.unitB + " to " + m.unitB, Header = "Controls" + infoSectionForces };
            // Slider arguments are derived from the preference default, with a start value of half
            // that default shown to one decimal.
            _scalingFactorForceSlider =
                new MenuSlider(6, "slider_kn_scale", 0, _preferences.ScalingFactorForce,
                    _preferences.ScalingFactorForce * 0.5, 2) { NumberFormat = "{0:0.0}" };
            _scalingFactorForceSlider.ValueChanged += ScalingFactorForceValueChanged;
            _scalingFactorForceSlider.Header = "Sets" + infoSectionForces + extraInfoDoubleClick;

            var text1 = new MenuStaticText { Text = "Scale " + knm.unitB + " to " + m.unitB, Header = "Controls" + infoSectionForces };
            // Built the same way as the force slider but from the moment default, and written to
            // ScalingFactorMoment.
            _scalingFactorMomentSlider =
                new MenuSlider(7, "slider_knm_scale", 0, _preferences.ScalingFactorMoment,
                    _preferences.ScalingFactorMoment * 0.5, 2) { NumberFormat = "{0:0.0}" };
            _scalingFactorMomentSlider.ValueChanged += ScalingFactorMomentKNmValueChanged;
            _scalingFactorMomentSlider.Header = "Sets" + infoSectionForces + extraInfoDoubleClick;

            infoSectionForces =
                " the display of torsional moments " + knm.unitB + ".";
            // Each force checkbox is tied to one fixed index in DisplayCrossSectionForces: Mx is
            // 3, My 4, Mz 5, Nx 0, Vy 1, Vz 2. Its handler and OnComponentLoaded must use the same
            // index.
            _displayMxCheckBox = new MenuCheckBox(8, "checkbox_mx", "Mx");
            _displayMxCheckBox.ValueChanged += DisplayMxCheckBoxValueChanged;
            _displayMxCheckBox.Name = "Show bending moment about local X-axis (= torsional moment)";
            _displayMxCheckBox.Active = _preferences.DisplayCrossSectionForces[3];
            _displayMxCheckBox.Header = "Enables/disables" + infoSectionForces;

            infoSectionForces =
                " the display of moments about the " +
                "local Y-axis " + knm.unitB + ". Turn on the 'Local axes' in the " +
                "'Display Scales'-section of the ModelView-component to check its " +
                "direction. The Y-axis is symbolized by the green arrow.";
            _displayMyCheckBox = new MenuCheckBox(10, "checkbox_my", "My");
            _displayMyCheckBox.ValueChanged += DisplayMyCheckBoxValueChanged;
            _displayMyCheckBox.Name = "Show bending moment about local Y-axis";
            _displayMyCheckBox.Active = _preferences.DisplayCrossSectionForces[4];
            _displayMyCheckBox.Header = "Enables/disables" + infoSectionForces;

            infoSectionForces =
                " the display of moments about the " +
                "local Z-axis " + knm.unitB + ". Turn on the 'Local axes' in the " +
                "'Display Scales'-section of the ModelView-component to check its " +
                "direction. The Z-axis is symbolized by the blue arrow.";
            _displayMzCheckBox = new MenuCheckBox(12, "checkbox_mz", "Mz");
            _displayMzCheckBox.ValueChanged += DisplayMzCheckBoxValueChanged;
            _displayMzCheckBox.Name = "Show bending moment about local Z-axis";
            _displayMzCheckBox.Active = _preferences.DisplayCrossSectionForces[5];
            _displayMzCheckBox.Header = "Enables/disables" + infoSectionForces;

            infoSectionForces = " the display of the normal fore " + kn.unitB + ".";
            _displayNxCheckBox = new MenuCheckBox(14, "checkbox_nx", "Nx");
            _displayNxCheckBox.ValueChanged += DisplayNxCheckBoxValueChanged;
            _displayNxCheckBox.Name = "Normal force";
            _displayNxCheckBox.Active = _preferences.DisplayCrossSectionForces[0];
            _displayNxCheckBox.Header = "Enables/disables" + infoSectionForces;

            infoSectionForces =
                " the display of shear forces in local Y-direction " + kn.unitB + ". " +
                "Turn on the 'Local axes' in the " +
                "'Display Scales'-section of the ModelView-component to check its " +
                "direction. The Y-axis is symbolized by the green arrow.";
            _displayVyCheckBox = new MenuCheckBox(16, "checkbox_vy", "Vy");
            _displayVyCheckBox.ValueChanged += DisplayVyCheckBoxValueChanged;
            _displayVyCheckBox.Name = "Shear force in local y-direction";
            _displayVyCheckBox.Active = _preferences.DisplayCrossSectionForces[1];
            _displayVyCheckBox.Header = "Enables/disables" + infoSectionForces;

            infoSectionForces =
                " the display of shear forces in local Z-direction " + kn.unitB + ". " +
                "Turn on the 'Local axes' in the " +
                "'Display Scales'-section of the ModelView-component to check its " +
                "direction. The Z-axis is symbolized by the blue arrow.";
            _displayVzCheckBox = new MenuCheckBox(18, "checkbox_vz", "Vz");
            _displayVzCheckBox.ValueChanged += DisplayVzCheckBoxValueChanged;
            _displayVzCheckBox.Name = "Shear force in local z-direction";
            _displayVzCheckBox.Active = _preferences.DisplayCrossSectionForces[2];
            _displayVzCheckBox.Header = "Enables/disables" + infoSectionForces;

            // Sets the visible order of the force widgets in the panel.
            forcePanel.AddControl(_displayCrossSectionForcesAsMeshCheckBox);
            forcePanel.AddControl(_displayNumbersCheckBox);
            forcePanel.AddControl(text);
            forcePanel.AddControl(_scalingFactorForceSlider);
            forcePanel.AddControl(text1);
            forcePanel.AddControl(_scalingFactorMomentSlider);
            forcePanel.AddControl(_displayMxCheckBox);
            forcePanel.AddControl(_displayMyCheckBox);
            forcePanel.AddControl(_displayMzCheckBox);
            forcePanel.AddControl(_displayNxCheckBox);
            forcePanel.AddControl(_displayVyCheckBox);
            forcePanel.AddControl(_displayVzCheckBox);

            forceMenu.AddControl(forcePanel);

            // Vertical group of render-mode buttons.
            var renderOptionGroup = new MenuRadioButtonGroup(5, "radiogrp_render");
            renderOptionGroup.ValueChanged += RenderGroupValueChanged;
            renderOptionGroup.Direction = MenuRadioButtonGroup.LayoutDirection.Vertical;
            // At most one mode can be active, and zero is allowed. With no button active, the mode
            // becomes DrawableBeamEntity.None and no beam meshes are drawn.
            renderOptionGroup.MaxActive = 1;
            renderOptionGroup.MinActive = 0;

            infoSectionForces =
                " the display of rendered beam cross sections. Use " +
                "the 'Faces/Cross section'-slider below and the 'Length/Segment' slider of the " +
                "'Display Scales'-section of the ModelView-component to refine the display.";
            // Plain cross-section rendering is the mode selected by default.
            _drawCrossSectionButton =
                new MenuRadioButton(0, "radio_crosssection", "Cross section",
                    MenuRadioButton.Alignment.Horizontal)
                {
                    Active = true,
                    Header = "Enables/disables" + infoSectionForces
                };

            infoSectionForces =
                " the rendering of resultant displacements on beam cross sections.";
            _drawColouredCrossSectionDisplacementBasedButton =
                new MenuRadioButton(1, "radio_display", "Displacement",
                    MenuRadioButton.Alignment.Horizontal)
                {
                    Header = "Enables/disables" + infoSectionForces
                };

            infoSectionForces =
                " the rendering of the approximate utilization of the " +
                "beam material. It is calculated as the ratio between " +
                "axial stress in the beam and yield stress of the material. Shear " +
                "stresses and buckling are not taken into account. " +
                "Use the 'Utilization of Elements'-component to get values " +
                "based on Eurocode 3 for steel structures.";
            _drawColouredCrossSectionUtilBasedButton =
                new MenuRadioButton(2, "radio_util", "Utilization",
                    MenuRadioButton.Alignment.Horizontal)
                {
                    Header = "Enables/disables" + infoSectionForces
                };

            infoSectionForces = " the rendering of axial stress [kN/cm2] in the beam material.";
            _drawColouredCrossSectionStressBasedButton =
                new MenuRadioButton(3, "checkbox_stress", "Axial Stress",
                    MenuRadioButton.Alignment.Horizontal)
                {
                    Header = "Enables/disables" + infoSectionForces
                };


            infoSectionForces =
                " the number of mesh faces over a beams cross " +
                "section that are used for rendering.";
            var text2 = new MenuStaticText
            {
                Text = "Faces/Cross section",
                Header = "Controls" + infoSectionForces,
            };
            // Whole-number face count slider. Its range argument is fifteen times the default face
            // count, so a default of 4 gives 60.
            _crossSectionMeshFaceCountSlider =
                new MenuSlider(7, "slider_nfac", 1, _preferences.CrossSectionMeshFaceCount * 15,
                    _preferences.CrossSectionMeshFaceCount, 0);
            _crossSectionMeshFaceCountSlider.ValueChanged +=
                CrossSectionMeshFaceCountSliderValueChanged;
            _crossSectionMeshFaceCountSlider.Header =
                "Sets" + infoSectionForces + extraInfoDoubleClick;

            // Buttons are added as cross section, stress, utilization, displacement.
            // RenderGroupValueChanged reads pattern positions 0 to 3 in the same order.
            renderOptionGroup.AddButton(_drawCrossSectionButton);
            renderOptionGroup.AddButton(_drawColouredCrossSectionStressBasedButton);
            renderOptionGroup.AddButton(_drawColouredCrossSectionUtilBasedButton);
            renderOptionGroup.AddButton(_drawColouredCrossSectionDisplacementBasedButton);

            renderPanel.AddControl(renderOptionGroup);
            renderPanel.AddControl(text2);
            renderPanel.AddControl(_crossSectionMeshFaceCountSlider);

            renderMenu.AddControl(renderPanel);

            // Force menu first, render menu second.
            attr.AddMenu(forceMenu);
            attr.AddMenu(renderMenu);
        }


        /// <summary>
        /// Adds the colour gradient entries after the standard component menu items.
        /// </summary>
        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);
            _colorGradientMenu.AppendColorGradientMenu(menu);
        }

        /// <summary>
        /// Reads every widget back into the preferences. Radio buttons are checked in a fixed
        /// order, the first active one wins, and None is the fallback. Because SolveInstance calls
        /// this first, the preferences always match the widgets when drawing starts.
        /// </summary>
        protected override void OnComponentLoaded()
        {
            base.OnComponentLoaded();
            _preferences.DisplayCrossSectionForces[3] =
                _displayMxCheckBox.Active;
            _preferences.DisplayCrossSectionForces[4] =
                _displayMyCheckBox.Active;
            _preferences.DisplayCrossSectionForces[5] =
                _displayMzCheckBox.Active;
            _preferences.DisplayCrossSectionForces[0] =
                _displayNxCheckBox.Active;
            _preferences.DisplayCrossSectionForces[1] =
                _displayVyCheckBox.Active;
            _preferences.DisplayCrossSectionForces[2] =
                _displayVzCheckBox.Active;

            _preferences.DisplayCrossSectionForceNumbers = _displayNumbersCheckBox.Active;
            _preferences.DisplayCrossSectionForcesAsMeshes =
                _displayCrossSectionForcesAsMeshCheckBox.Active;
            _preferences.ScalingFactorForce = _scalingFactorForceSlider.Value;
            _preferences.ScalingFactorMoment = _scalingFactorMomentSlider.Value;
            _preferences.CrossSectionMeshFaceCount = (int)_crossSectionMeshFaceCountSlider.Value;
            if (_drawCrossSectionButton.Active)
                _preferences.BeamEntityToDraw = DrawableBeamEntity.CrossSection;
            else if (_drawColouredCrossSectionStressBasedButton.Active)
                _preferences.BeamEntityToDraw = DrawableBeamEntity.ColoredCrossSectionStressBased;
            else if (_drawColouredCrossSectionUtilBasedButton.Active)
                _preferences.BeamEntityToDraw = DrawableBeamEntity.ColoredCrossSectionUtilizationBased;
            else if (_drawColouredCrossSectionDisplacementBasedButton.Active)
                _preferences.BeamEntityToDraw = DrawableBeamEntity.ColoredCrossSectionDisplacementBased;
            else
                _preferences.BeamEntityToDraw = DrawableBeamEntity.None;
        }

        /// <summary>
        /// Expires this component's solution and asks for a new one, so SolveInstance runs again
        /// with the updated preferences. Every widget handler ends here.
        /// </summary>
        protected void SetModelProperties()
        {
            ExpireSolution(true);
        }

        /// <summary>
        /// Stops without setting outputs when the input is missing or null. Otherwise it builds a
        /// display-ready copy of the model and fills all five outputs.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess da)
        {
            // Resyncs the preferences from the widgets before anything reads them.
            OnComponentLoaded();

            GH_Model inputGhModel = null;
            bool valid = da.GetData(0, ref inputGhModel);
            // A failed read or a null model leaves every output empty.
            if (!valid || inputGhModel == null)
                return;

            Model model = inputGhModel.Value;
            // Later steps change display settings and may build an FE model, so they work on a
            // clone and the upstream model is not altered.
            model = model.Clone();
            // Preview of the working copy is turned off here. The GH_Model wrapper is set to
            // preview again just before output.
            model.dp.DisablePreview();
            model.fe2model();

            // because contents of multiple lcs may be displayed,
            // we need to build a FEModel
            if (model.febmodel == null)
                model.buildFEModel(true);

            // Must run after the FE model exists and before drawing, because the draw calls below
            // read the beam display settings.
            SetPreviewOptions(model);

            // Without an explicit gradient choice, the model keeps its own plot colours.
            if (_colorGradientMenu.isSet)
                model.dp.basic.plotColors = _colorGradientMenu.plotColors();

            List<PolyLine3> osecF = new List<PolyLine3>();
            List<IMesh> meshes = new List<IMesh>();
            List<string> labels = new List<string>();
            List<Color> colors = new List<Color>();
            // Only the coloured modes fill the colours and labels, and they read the superposed
            // load-case results. Plain cross section and None leave both lists empty, so the
            // legend outputs stay empty.
            switch (_preferences.BeamEntityToDraw)
            {
                case DrawableBeamEntity.CrossSection:
                    ModelResult.DrawCrossSectionForElements1D(model, meshes);
                    break;
                case DrawableBeamEntity.ColoredCrossSectionStressBased:
                    ModelResult.DrawColoredCrossSectionStressesBasedForElements1D(model,
                        model.lc_super_model_results,
                        meshes, ref colors, ref labels);
                    break;
                case DrawableBeamEntity.ColoredCrossSectionUtilizationBased:
                    ModelResult.DrawColoredCrossSectionUtilizationBasedForElements1D(model,
                        model.lc_super_model_results,
                        meshes, ref colors, ref labels);
                    break;
                case DrawableBeamEntity.ColoredCrossSectionDisplacementBased:
                    ModelResult.DrawColoredCrossSectionDisplacementBasedForElements1D(model,
                        model.lc_super_model_results,
                        meshes, ref colors, ref labels);
                    break;
                // No beam meshes; cross-section force output is still collected below.
                case DrawableBeamEntity.None:
                    break;
            }

            // Runs for every mode. It appends force distribution meshes to the same mesh list and
            // fills the polylines for the curve output.
            ModelResult.CollectCroSecForceOutput_OLD(model, meshes, osecF);

            // combine beam meshes into one for performace 
            if (INIReader.Instance().asBool("weld_beam_meshes_for_output", true) && meshes.Count != 0)
            {
                // The merged mesh gets one colour from the INI settings, blue by default. The list
                // is then replaced by a single entry, so output 1 no longer has one mesh per
                // element.
                Color beamColor = INIReader.Instance().asColor("beam_cross_section_color", Color.Blue);
                var merged = new Mesh3(meshes, beamColor);
                meshes = new List<IMesh> { merged };
            }

            var legendSC = new List<GH_Colour>(labels.Count);
            var legendST = new List<GH_String>(labels.Count);
            // Colours are read by the label's index, so the draw routines must add at least as
            // many colours as labels.
            for (int i = 0; i < labels.Count; i++)
            {
                legendSC.Add(new GH_Colour(colors[i]));
                legendST.Add(new GH_String(labels[i]));
            }

            GH_Model ghModel = new GH_Model(model);
            List<GH_Mesh> ghMeshes = ToGH.Values(meshes);
            List<GH_Curve> ghCurves = ToGH.Values(osecF);
            // Stored for ClippingBox, so the preview box follows the geometry of the latest solve.
            _boundingBox = GHUtils.GetGoundingBox(ghModel, ghMeshes, ghCurves);

            // Turns preview back on for the output model after it was disabled on the working
            // copy.
            ghModel.previewEnabled = true;
            // Output indices follow the registration order in RegisterOutputParams.
            da.SetData(0, ghModel);
            da.SetDataList(1, ghMeshes);
            da.SetDataList(2, ghCurves);
            da.SetDataList(3, legendSC);
            da.SetDataList(4, legendST);
        }

        /// <summary>
        /// The slider value is truncated to an integer face count, so 5.9 becomes 5.
        /// </summary>
        private void CrossSectionMeshFaceCountSliderValueChanged(object sender, EventArgs e)
        {
            _preferences.CrossSectionMeshFaceCount =
                (int)((MenuSlider)sender).Value;
            SetModelProperties();
        }

        /// <summary>
        /// Turns the group's active pattern into a draw mode. The first true position wins, and an
        /// all-false pattern gives None.
        /// </summary>
        private void RenderGroupValueChanged(object sender, EventArgs e)
        {
            var buttonPattern = ((MenuRadioButtonGroup)sender).GetPattern();
            if (buttonPattern[0])
                _preferences.BeamEntityToDraw = DrawableBeamEntity.CrossSection;
            else if (buttonPattern[1])
                _preferences.BeamEntityToDraw = DrawableBeamEntity.ColoredCrossSectionStressBased;
            else if (buttonPattern[2])
                _preferences.BeamEntityToDraw = DrawableBeamEntity.ColoredCrossSectionUtilizationBased;
            else if (buttonPattern[3])
                _preferences.BeamEntityToDraw = DrawableBeamEntity.ColoredCrossSectionDisplacementBased;
            else
                _preferences.BeamEntityToDraw = DrawableBeamEntity.None;

            SetModelProperties();
        }

        /// <summary>
        /// Stores the new force scale; SetPreviewOptions passes it on to the model on the next
        /// solve.
        /// </summary>
        private void ScalingFactorForceValueChanged(Object sender, EventArgs e)
        {
            _preferences.ScalingFactorForce = ((MenuSlider)sender).Value;
            SetModelProperties();
        }

        /// <summary>
        /// Stores the new moment scale for the next solve.
        /// </summary>
        private void ScalingFactorMomentKNmValueChanged(Object sender, EventArgs e)
        {
            _preferences.ScalingFactorMoment = ((MenuSlider)sender).Value;
            SetModelProperties();
        }

        /// <summary>
        /// Stores the number display flag and recomputes.
        /// </summary>
        private void DisplayNumbersCheckBoxValueChanged(Object sender, EventArgs e)
        {
            _preferences.DisplayCrossSectionForceNumbers = ((MenuCheckBox)sender).Active;
            SetModelProperties();
        }

        /// <summary>
        /// The force flag handlers write the same indices their checkboxes were initialised from in
        /// Setup.
        /// </summary>
        private void DisplayMxCheckBoxValueChanged(Object sender, EventArgs e)
        {
            _preferences.DisplayCrossSectionForces[3] = ((MenuCheckBox)sender).Active;
            SetModelProperties();
        }
        private void DisplayMyCheckBoxValueChanged(Object sender, EventArgs e)
        {
            _preferences.DisplayCrossSectionForces[4] = ((MenuCheckBox)sender).Active;
            SetModelProperties();
        }

        private void DisplayMzCheckBoxValueChanged(Object sender, EventArgs e)
        {
            _preferences.DisplayCrossSectionForces[5] = ((MenuCheckBox)sender).Active;
            SetModelProperties();
        }

        private void DisplayNxCheckBoxValueChanged(Object sender, EventArgs e)
        {
            _preferences.DisplayCrossSectionForces[0] = ((MenuCheckBox)sender).Active;
            SetModelProperties();
        }
        private void DisplayVyCheckBoxValueChanged(Object sender, EventArgs e)
        {
            _preferences.DisplayCrossSectionForces[1] = ((MenuCheckBox)sender).Active;
            SetModelProperties();
        }

        private void DisplayVzCheckBoxValueChanged(Object sender, EventArgs e)
        {
            _preferences.DisplayCrossSectionForces[2] = ((MenuCheckBox)sender).Active;
            SetModelProperties();
        }

        /// <summary>
        /// Toggles filled force distribution meshes and recomputes.
        /// </summary>
        private void DisplayCrossSectionForcesAsMeshCheckBoxValueChanged(Object sender, EventArgs e)
        {
            _preferences.DisplayCrossSectionForcesAsMeshes = ((MenuCheckBox)sender).Active;
            SetModelProperties();
        }
    }
}
