/*
 * Provides the shared solve, menu and preview logic for sub-components that evaluate shell section
 * forces along a polyline cut. SolveInstance reads the model, element ids, load case, cut curve
 * and projection vector. It then either lets a subclass compute new states or, when only the mesh
 * needs refreshing, reads the stored active state and hands it to the subclass output hooks. The
 * display menu handlers write into the shared _displayArg and expire the owning component, and
 * DrawViewportWires draws local axes and numbers for every stored state. Subclasses supply the
 * evaluation unit, extra menu controls and all outputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Geometry;
using ToSynoRo = Quadaria.GHopper.Geometry.ToSynoRo;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Geometry;
using Quadaria.Models;
using Quadaria.Results.ShellSection;
using Quadaria.Utilities;
using Rhino.Geometry;

namespace Quadaria.GHopper.Results
{
    /// <summary>
    /// Subcomponent-class that calculates shell section forces
    /// </summary>
    public abstract class SubComponent_ShellSection : SubComponent
    {
        /// <summary>
        /// Filled from the model's load ids on every solve, and pushed into the
        /// drop-down at input index 2 before the next solve.
        /// </summary>
        private List<string> load_case_options = new List<string>();
        /// <summary>
        /// Owning component. It holds the computed states and the UpdateStates and UpdateMesh flags
        /// that choose the solve path, and it must be set before any solve or draw.
        /// </summary>
        protected Component_ShellSection _baseComponent;

        /// <summary>
        /// Display settings shared by the menu handlers, the renderers and GetMesh. It must be
        /// non-null before registerEvaluationUnits, because Setup reads its text height and axes
        /// scale.
        /// </summary>
        protected ShellSec_RendererInfo _displayArg;
        protected MenuCheckBox _displayCheck_FilledCSF;
        protected MenuCheckBox _displayCheck_Number;
        protected MenuCheckBox _displayCheck_Smoothed;
        protected MenuSlider _displaySlider_NumbersHeight;
        protected MenuCheckBox _displayCheck_LocalAxes;
        protected MenuSlider _displaySlider_LocalAxesScale;

        /// <summary>
        /// Called from Setup with the display panel and the running id counter. Subclass controls
        /// thus get ids after the built-in ones, and ind must be increased for each id a subclass
        /// takes.
        /// </summary>
        protected abstract void AdditionalSetup(MenuPanel menuPanel, ref int ind);
        protected abstract EvaluationUnit CreateEvaluationUnit();
        /// <summary>
        /// Subclass hook that computes section states from the cloned model after fe2model, the
        /// selected surfaces, the load case, the cut polyline and the unit projection vector.
        /// </summary>
        protected abstract void ComputeState(IGH_DataAccess DA, ref string msg, ref GH_RuntimeMessageLevel level,
            Model model, List<string> surfaceIds, List<Guid> surfaceGuids, string lcName,
            PolyLine3 poly, Vector3 proj_vect);
        protected abstract void GetBaseComponentOutput(IGH_DataAccess DA, Model model, ShellSectionState state);
        protected abstract void GetSubCompOutput(IGH_DataAccess DA, ShellSectionState state);
        protected abstract void GetMesh(IGH_DataAccess DA, ShellSectionState state, ShellSec_RendererInfo arg);

        /// <summary>
        /// Creates the subclass's unit and adds the shared menus to it before the manager receives
        /// it.
        /// </summary>
        public override void registerEvaluationUnits(EvaluationUnitManager mngr)
        {
            EvaluationUnit unit = CreateEvaluationUnit();
            Setup(unit);
            mngr.RegisterUnit(unit);
        }

        /// <summary>
        /// Fills the drop-down at input 2 with the load-case ids captured by the previous solve or
        /// ReadState.
        /// </summary>
        public override void BeforeSolveInstance(GH_Component component)
        {
            ValueListUtils.updateValueLists(
                              component,
                              2,
                              load_case_options,
                              null,
                              GH_ValueListMode.DropDown
            );
        }

        public override void SolveInstance(IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level)
        {
            msg = string.Empty;
            level = GH_RuntimeMessageLevel.Warning;

            GH_Model ghmodel = null;
            if (!DA.GetData(0, ref ghmodel)) return;
            if (null == ghmodel) return;
            // The options are taken from the uncloned model, before the clone is made and
            // converted.
            load_case_options = ghmodel.Value.lc_combinator.load_ids.ToList();
            Model model = ghmodel.Value.Clone();
            model.fe2model();

            GHUtils.ReadGenericElemIDInputList(1, DA, out List<string> surfaceIds, out List<Guid> surfaceGuids);

            string lcName = GHUtils.ReadLCInput(2, DA, model.lc_combinator);

            Polyline poly = new Polyline();
            Curve crv = null;
            // A missing curve or one that is not a polyline throws, whereas a missing projection
            // vector below returns quietly and leaves the outputs unset.
            if(!DA.GetData(3, ref crv)) throw new Exception("There is no curve specified for creating a section.");
            if (!crv.TryGetPolyline(out poly)) throw new Exception("There input curve could not be converted into a polyline.");
            var karpoly = ToSynoRo.Convert(poly);

            GH_Vector _proj_vect = new GH_Vector();
            if (!DA.GetData(4, ref _proj_vect)) return;

            // The projection vector is unitized, so only its direction is passed on; (0,0,5) and
            // (0,0,1) reach ComputeState identically.
            var proj_vect = ToSynoRo.Convert(_proj_vect.Value).Unitized;
                
            // UpdateStates takes precedence and computes new states. Otherwise UpdateMesh reuses
            // the stored active state, and with neither flag set nothing is output.
            if(_baseComponent.UpdateStates)
            {
                // The converted clone is passed here, not the uncloned ghmodel.Value.
                ComputeState(DA, ref msg, ref level, 
                    model, surfaceIds, surfaceGuids, lcName, karpoly, proj_vect);
            }
            else if (_baseComponent.UpdateMesh)
            {
                ReadState(DA, ref msg, ref level);
            }
        }

        /// <summary>
        /// Draws nothing when there are no stored states. Otherwise each enabled overlay gets a new
        /// renderer on every redraw, wrapping a draw behaviour bound to these preview args, and
        /// renders every state with the current _displayArg.
        /// </summary>
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            var states = _baseComponent.States;
            var stateCount = states?.Count;
            if (null == stateCount || stateCount == 0) return;

            if (_displayArg.DisplayAxes)
            {
                IRenderer renderer = new ShellSec_LocalAxesRenderer(new DrawAxesOnGh(args));
                foreach (var state in states) renderer.Render(state, _displayArg);
            }
            if (_displayArg.DisplayText)
            {
                IRenderer renderText = new ShellSec_NumberRenderer(new DrawNumbersOnGh(args));
                foreach (var state in states) renderText.Render(state, _displayArg);
            }
        }

        /// <summary>
        /// Builds a Results menu wired to the unit's outputs, then a Display Results panel with
        /// fill, smooth and number toggles and a text height slider, then the subclass controls,
        /// then the axes menu. One counter, incremented before each use, gives the ids: results
        /// menu 0, display menu 1, panel 2, toggles 3 to 5, text slider 6. The static label takes
        /// no id.
        /// </summary>
        protected override void Setup(EvaluationUnit unit)
        {
            var conv = UnitsConversionFactory.Conv();
            var forceUnit = conv.kN_m();
            var momentUnit = conv.kNm_m();
            conv.m();
            var i = -1;

            var resultMenu = new GH_ExtendableMenu(++i, "resultExtMenu")
            {
                Name = "Results",
                Header = "Widget to retrieve numerical results."
            };
            // Only the results menu is expanded here.
            resultMenu.Expand();
            unit.AddMenu(resultMenu);
            resultMenu.RegisterOutputPlug(unit.Outputs);

            var displayResultMenu = new GH_ExtendableMenu(++i, "displayResultExtMenu")
            {
                Name = "Display Results",
                Header = "Widgets to control the display of cross section forces distribution along polylines."
            };
            unit.AddMenu(displayResultMenu);

            var displayPanel = new MenuPanel(++i, "displayMenuPanel")
            {
                Name = "Display Results",
                Header = "Lets you set the display properties for cross section distribution along polylines."
            };
            displayResultMenu.AddControl(displayPanel);

            // Fill is the only toggle created active here.
            _displayCheck_FilledCSF = new MenuCheckBox(++i, "_displayCheck_FilledCSF", "Filled")
            {
                Name = "Fill cross section forces",
                Header = "Enables/disables the output of cross section distributions as meshes.",
                Active = true
            };
            _displayCheck_FilledCSF.ValueChanged += _displayCheck_FilledCSF_ValueChanged;

            _displayCheck_Smoothed = new MenuCheckBox(++i, "_displayCheck_Smoothed", "Smooth")
            {
                Name = "Smooth result",
                Header = "Enables/disables the smoothing of the cross section distribution."
            };
            _displayCheck_Smoothed.ValueChanged += _displayCheck_Smoothed_ValueChanged;

            _displayCheck_Number = new MenuCheckBox(++i, "_displayCheck_Number", "Numbers")
            {
                Name = "Display numbers",
                Header = "Enable/disables the numeric display of cross section results along polylines."
            };
            _displayCheck_Number.ValueChanged += _displayCheck_Number_ValueChanged;

            MenuStaticText _displayStatic_NumbersHeight = new MenuStaticText()
            { Text = "Text height" };

            // The text height slider runs from 0 to twice the current height and starts at that
            // height; a height of 12 gives a range of 0 to 24.
            _displaySlider_NumbersHeight = new MenuSlider(++i, "_displaySlider_NumbersHeight",
                0, _displayArg.TextHeight * 2, _displayArg.TextHeight, 0);
            _displaySlider_NumbersHeight.ValueChanged += _displaySlider_displayNumbersHeight_ValueChanged;

            displayPanel.AddControl(_displayCheck_FilledCSF);
            displayPanel.AddControl(_displayCheck_Smoothed);
            displayPanel.AddControl(_displayCheck_Number);
            displayPanel.AddControl(_displayStatic_NumbersHeight);
            displayPanel.AddControl(_displaySlider_NumbersHeight);

            // Subclasses continue the counter, and the ids that follow here go on after theirs.
            AdditionalSetup(displayPanel, ref i);

            var axesMenu = new GH_ExtendableMenu(++i, "displayAxesExtMenu")
            {
                Name = "Display axes",
                Header = "Widget to control the display of local section axes."
            };
            unit.AddMenu(axesMenu);

            var axesPanel = new MenuPanel(++i, "displayAxesMenuPanel")
            {
                Name = "Display axes",
                Header = "Lets you enable the display of local axes along the section: red: tangential direction 't', green: in-plane direction perpendicular to the section 'n'."
            };
            axesMenu.AddControl(axesPanel);

            _displayCheck_LocalAxes = new MenuCheckBox(++i, "_displayCheck_LocalAxes", "Local axes")
            {
                Name = "Show local axes along polylines",
                Header = "Enalbes/disabes the display of local axes.\n " +
                "tangential direction 't', green: in-plane direction perpendicular to the section 'n'."
            };
            _displayCheck_LocalAxes.ValueChanged += _displayCheck_LocalAxes_ValueChanged;

            string sliderAxesId = "_displaySlider_LocalAxesScale";
            // The axes scale slider runs from 0 to five times the current scale and starts at that
            // scale; a scale of 0.5 gives 0 to 2.5.
            _displaySlider_LocalAxesScale = new MenuSlider(++i, sliderAxesId,
                0, _displayArg.ScaleAxes * 5, _displayArg.ScaleAxes, 2);
            _displaySlider_LocalAxesScale.ValueChanged += _displaySlider_LocalAxesScale_ValueChanged;

            axesPanel.AddControl(_displayCheck_LocalAxes);
            axesPanel.AddControl(_displaySlider_LocalAxesScale);


        }

        /// <summary>
        /// Every display handler calls this after changing _displayArg. It tells the owner not to
        /// update states, then expires its solution, which triggers a new solve and redraw.
        /// </summary>
        protected void setModelProps()
        {
            _baseComponent.NotUpdateStates();
            _baseComponent.ExpireSolution(true);
        }

        /// <summary>
        /// Each handler casts sender to the control type it is wired to in Setup.
        /// </summary>
        protected void _displayCheck_FilledCSF_ValueChanged(object sender, EventArgs e)
        {
            _displayArg.DisplayMesh = (sender as MenuCheckBox).Active;
            setModelProps();
        }
        protected void _displayCheck_Number_ValueChanged(object sender, EventArgs e)
        {
            _displayArg.DisplayText = (sender as MenuCheckBox).Active;
            setModelProps();
        }
        protected void _displayCheck_Smoothed_ValueChanged(object sender, EventArgs e)
        {
            _displayArg.DisplaySmooth = (sender as MenuCheckBox).Active;
            setModelProps();
        }
        protected void _displaySlider_displayNumbersHeight_ValueChanged(object sender, EventArgs e)
        {
            // The slider value is truncated to an integer, so 7.9 becomes 7.
            _displayArg.TextHeight = (int)(sender as MenuSlider).Value;
            setModelProps();
        }
        protected void _displayCheck_LocalAxes_ValueChanged(object sender, EventArgs e)
        {
            _displayArg.DisplayAxes = (sender as MenuCheckBox).Active;
            setModelProps();
        }

        protected void _displaySlider_LocalAxesScale_ValueChanged(object sender, EventArgs e)
        {
            _displayArg.ScaleAxes = (sender as MenuSlider).Value;
            setModelProps();
        }

        /// <summary>
        /// Gets states contained in the component.
        /// </summary>
        /// <param name="DA"></param>
        protected void ReadState(IGH_DataAccess DA, ref string msg, ref GH_RuntimeMessageLevel level)
        {
            // Outputs the owner's active state without recomputing it. It reads the model again at
            // input 0 and refreshes the load-case options. It then calls the three subclass output
            // hooks in order, passing the uncloned model.
            ShellSectionState state = _baseComponent.GetActiveState();

            GH_Model _kmodel = null;
            if (!DA.GetData(0, ref _kmodel)) return;
            if (null == _kmodel) return;
            load_case_options = _kmodel.Value.lc_combinator.load_ids.ToList();

            Model kmodel = _kmodel.Value;


            GetBaseComponentOutput(DA, kmodel, state);
            GetSubCompOutput(DA, state);
            GetMesh(DA, state, this._displayArg);
        }

    }
}
