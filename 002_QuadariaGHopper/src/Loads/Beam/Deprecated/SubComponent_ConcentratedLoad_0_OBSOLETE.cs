/*
 * Builds a concentrated force and a concentrated moment at one curve parameter on beams, as one
 * switchable unit of the deprecated beam-load component. registerEvaluationUnits declares five
 * inputs: beam ids, force, moment, t and load case. It then calls Setup, which builds the
 * orientation radio menu and hooks its change event. The chosen orientation lives in
 * _loadOrientation, which is refreshed from the radio group when the component loads and on every
 * change, and which SolveInstance reads. SolveInstance converts each given vector from display
 * units to base units and outputs one load per given vector.
 */
using System.Collections.Generic;
using Quadaria.GHopper.Utilities;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Quadaria.GHopper.Geometry;
using ToSynoRo = Quadaria.GHopper.Geometry.ToSynoRo;
using Quadaria.Utilities;
using System;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Geometry;
using Quadaria.Loads;
using Quadaria.Loads.Beam;

namespace Quadaria.GHopper.Loads.Beam.Deprecated
{
    public class SubComponent_ConcentratedLoad_0_OBSOLETE : SubComponent<Component_BeamLoads_0_OBSOLETE>
    {
        #region Parameters

        /// <summary>
        /// Registered as the string "0", the default load-case name.
        /// </summary>
        private const int DefaultLoadCase = 0;
        private const bool DefaultLocal = false;
        private const string DefaultBeamId = "";

        #endregion

        #region Ui members

        private MenuRadioButtonGroup _loadOrientationButtonGroup;

        #endregion

        #region Component members

        /// <summary>
        /// Used by SolveInstance for both loads. OnComponentLoaded and the radio-group change
        /// handler overwrite it with the menu's selection.
        /// </summary>
        private LoadOrientation _loadOrientation = LoadOrientation.local; // Default load orientation: Local

        #endregion

        public SubComponent_ConcentratedLoad_0_OBSOLETE(Component_BeamLoads_0_OBSOLETE baseComponent) : base(baseComponent) { }

        #region SubComponent methods
        public override string name() => "ConcentratedLoad";

        public override string display_name() => "Concentrated Load";

        public override void registerEvaluationUnits(EvaluationUnitManager mngr)
        {

            var unit = new EvaluationUnit(name(), display_name(), "Creates point loads at points of given position.")
            {
                Icon = Properties.Resources.ConcentratedLineLoad
            };

            // These conversions only supply unit labels for the input descriptions. SolveInstance
            // builds its own conversion objects.
            Quadaria.Utilities.UnitsConversionFactory conv = Quadaria.Utilities.UnitsConversionFactory.Conv();
            Quadaria.Utilities.UnitConversion c_f = conv.kN();
            Quadaria.Utilities.UnitConversion c_m = conv.kNm();

            // Starts at -1 because every use pre-increments it, so the first input gets index 0.
            // The counter must follow the registration order exactly.
            int i = -1;
            unit.RegisterInputParam(
                                   new Param_String(),
                                   "Beam Identifiers",
                                   "BeamIds",
                                   "Identifier of element to which the point load applies. By default it applies to all beams and trusses.",
                                   GH_ParamAccess.list, new GH_String(DefaultBeamId));
            unit.Inputs[++i].Parameter.Optional = true;

            unit.RegisterInputParam(
                                   new Param_Vector(),
                                   "Force Vector",
                                   "Force",
                                   "Input force vector " + c_f.unitB + "."
                                   ,
                       GH_ParamAccess.item);
            unit.Inputs[++i].Parameter.Optional = true;

            unit.RegisterInputParam(
                                   new Param_Vector(),
                                   "Moment Vector",
                                   "Moment",
                                   "Input moment vector " + c_m.unitB + "."
                                   ,
                       GH_ParamAccess.item);
            unit.Inputs[++i].Parameter.Optional = true;

            unit.RegisterInputParam(
                                    new Param_GenericObject(),
                                    "t",
                                    "t",
                                    "Input parameter on curve domain.",
                                    GH_ParamAccess.item);
            // The t input only advances the counter and is not marked optional, so it stays
            // required.
            ++i;
            unit.RegisterInputParam(
                       new Param_String(),
                       "LCase",
                       "LCase",
                       "Name of load-case.",
                       GH_ParamAccess.item,
                       new GH_String(DefaultLoadCase.ToString()));
            unit.Inputs[++i].Parameter.Optional = true;

            // The orientation menu must be attached to the unit before the unit is registered with
            // the manager.
            Setup(unit);

            mngr.RegisterUnit(unit);
        }

        public override void OnComponentLoaded()
        {
            base.OnComponentLoaded();
            // Copies the radio group's current selection into _loadOrientation, so the field
            // matches the menu after loading.
            ExtensionsUtilities.GetValueFrom(ref _loadOrientation, _loadOrientationButtonGroup);
        }

        public override void SolveInstance(IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level)
        {
            msg = String.Empty;
            level = GH_RuntimeMessageLevel.Blank;

            Quadaria.Utilities.UnitsConversionFactory conv = Quadaria.Utilities.UnitsConversionFactory.Conv();
            Quadaria.Utilities.UnitConversion c_f = conv.kN();
            Quadaria.Utilities.UnitConversion c_m = conv.kNm();

            // The same pre-increment pattern reads the inputs in the order they were registered: 0
            // ids, 1 force, 2 moment, 3 t, 4 load case.
            int i = -1;
            List<string> elementNames = new List<string>();
            DA.GetDataList(++i, elementNames);


            GH_Vector _force = null;
            // The return flag records whether a force was supplied; it decides below whether a
            // force load is created.
            bool set_F = DA.GetData(++i, ref _force);

            GH_Vector _moment = null;
            bool set_M = DA.GetData(++i, ref _moment);

            double t_point = Double.NaN;
            // Without a t value the method returns with no output and no message.
            if (!DA.GetData(++i, ref t_point))
                return;

            string lcase = String.Empty;
            // If the input is unconnected, the registered default "0" is used.
            DA.GetData(++i, ref lcase);

            var res_loads = new List<GH_Load>();
            // Force and moment are independent. With both given, two loads share the ids, load
            // case, t and orientation. With neither, an empty list is output.
            if (set_F)
            {
                Vector3 fvec = ToSynoRo.Convert(_force.Value);
                // Converts from the kN display unit to base units after turning the Rhino vector
                // into the library's vector type.
                fvec = c_f.toBase(fvec);
                // The target guid list is left empty, so targets are given only by the names.
                var load = new ConcentratedForce(elementNames, new List<System.Guid>(), lcase, t_point, fvec, _loadOrientation);
                res_loads.Add(new GH_Load(load));
            }
            if (set_M)
            {
                Vector3 mvec = ToSynoRo.Convert(_moment.Value);
                // Moments use the kNm conversion instead of kN.
                mvec = c_m.toBase(mvec);
                var load = new ConcentratedMoment(elementNames, new List<System.Guid>(), lcase, t_point, mvec, _loadOrientation);
                res_loads.Add(new GH_Load(load));
            }
            // Output 0 is the shared Load list of the parent component.
            DA.SetDataList(0, res_loads);
        }

        #endregion

        #region UI

        protected override void Setup(EvaluationUnit unit)
        {
            // The ids run 0 for the menu, 1 for the panel, 2 for the group, and 3 and 4 for the
            // buttons.
            int idCounter = 0;

            var menu0 = new GH_ExtendableMenu(idCounter, "Orientation extendable menu")
            {
                Name = "Orientation"
            };
            menu0.Expand();
            ++idCounter;

            var panelMenu0 = new MenuPanel(1, "Orientation menu panel");
            ++idCounter;

            // With MinActive and MaxActive both 1, exactly one orientation is selected at any
            // time.
            _loadOrientationButtonGroup = new MenuRadioButtonGroup(idCounter, "Orientation menu radio button group")
            {
                Direction = MenuRadioButtonGroup.LayoutDirection.Vertical,
                MaxActive = 1,
                MinActive = 1,
            };
            _loadOrientationButtonGroup.ValueChanged += LoadOrientationButtonGroup_ValueChanged; ;


            var rdbtn_local = new MenuRadioButton(++idCounter, "RadioOrientLocal", "Local to element", MenuRadioButton.Alignment.Horizontal);
            var rdbtn_global = new MenuRadioButton(++idCounter, "RadioOrientGlobal", "Global", MenuRadioButton.Alignment.Horizontal);
            rdbtn_local.Name = "Load acts in local coordinates.";
            rdbtn_global.Name = "Load acts in global coordinates.";
            // Local starts active, matching the field's initial value.
            rdbtn_local.Active = true;
            _loadOrientationButtonGroup.AddButton(rdbtn_local);
            _loadOrientationButtonGroup.AddButton(rdbtn_global);

            panelMenu0.AddControl(_loadOrientationButtonGroup);
            menu0.AddControl(panelMenu0);
            unit.AddMenu(menu0);
        }

        private void LoadOrientationButtonGroup_ValueChanged(object sender, EventArgs e)
        {
            MenuRadioButtonGroup buttonGroup = (MenuRadioButtonGroup)sender;

            ExtensionsUtilities.GetValueFrom(ref _loadOrientation, buttonGroup);
            // Expiring the solution makes the component recompute with the new orientation.
            BaseComponent.ExpireSolution(true);
        }

        #endregion
    }
}
