/*
 * Builds trapezoidal distributed force and moment loads on beams, as one switchable unit of the
 * beam-load component. registerEvaluationUnits declares force and moment vectors and four
 * positions t0 to t3 with defaults. It then calls Setup, which adds a three-way orientation menu
 * whose selection is kept in _loadOrientation. SolveInstance reads inputs by consecutive indices:
 * element ids, load case, two vectors, then four positions. It stops with a warning if any
 * position lies outside 0 to 1. Otherwise it outputs one DistributedForce and/or one
 * DistributedMoment, each with the unit direction of its vector and magnitudes 0, F, F, 0 at t0 to
 * t3.
 */
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;

namespace Quadaria.GHopper.Loads.Beam
{
    internal class SubComponent_TrapezoidalLoad : SubComponent<Component_BeamLoads>
    {
        /// <summary>
        /// With these defaults the load starts at 0, reaches its plateau at 0.25, holds it until
        /// 0.75 and ends at 1.
        /// </summary>
        private const double _defaultStartPosition = 0.0;
        private const double _defaultExtremeValueStartPosition = 0.25;
        private const double _defaultExtremeValueEndPosition = 0.75;
        private const double _defaultEndPosition = 1.0;

        /// <summary>
        /// Has no initializer. It takes the radio group's selection in OnComponentLoaded and on
        /// every change.
        /// </summary>
        private Quadaria.Loads.LoadOrientation _loadOrientation;
        private MenuRadioButtonGroup _loadOrientationButtonGroup;

        public SubComponent_TrapezoidalLoad(Component_BeamLoads baseComponent) : base(baseComponent)
        {
        }

        public override string name() => "Trapezoidal";

        public override string display_name() => "Trapezoidal";

        public override void registerEvaluationUnits(EvaluationUnitManager mngr)
        {
            var unit = new EvaluationUnit(name(), display_name(), "Create a trapezoidal load on a beam or truss", Properties.Resources.TrapezoidalLineLoad);

            Quadaria.Utilities.UnitsConversionFactory conv = Quadaria.Utilities.UnitsConversionFactory.Conv();
            // Per-length units, kN/m and kNm/m, used here only for the description labels.
            Quadaria.Utilities.UnitConversion c_f = conv.kN_m();
            Quadaria.Utilities.UnitConversion c_m = conv.kNm_m();

            // Pre-increment indexing gives inputs 0 to 5: force, moment, t0, t1, t2, t3.
            int i = -1;
            unit.RegisterInputParam(
                                     new Param_Vector(),
                                     "Force-vector",
                                     "Force",
                                     "Vector of the force " + c_f.unitB + "."
                                     , GH_ParamAccess.item);
            unit.Inputs[++i].Parameter.Optional = true;

            unit.RegisterInputParam(
                                     new Param_Vector(),
                                     "Moment-vector",
                                     "Moment",
                                     "Vector of the moment " + c_m.unitB + "."
                                     , GH_ParamAccess.item);
            unit.Inputs[++i].Parameter.Optional = true;

            unit.RegisterInputParam(
                                     new Param_Number(),
                                     "t-Start",
                                     "t0",
                                     "Parameter value t (0<t<1) of the position where the load begins to ramp up from zero."
                                     , GH_ParamAccess.item,
                                     new GH_Number(_defaultStartPosition));
            unit.Inputs[++i].Parameter.Optional = true;

            unit.RegisterInputParam(
                                     new Param_Number(),
                                     "t-Start-Plateau",
                                     "t1",
                                     "Parameter value t (0<t<1) of the position where the plateau of the trapezoid load starts."
                                     , GH_ParamAccess.item,
                                     new GH_Number(_defaultExtremeValueStartPosition));
            unit.Inputs[++i].Parameter.Optional = true;

            unit.RegisterInputParam(
                                     new Param_Number(),
                                     "t-End-Plateau",
                                     "t2",
                                     "Parameter value t (0<t<1) of the position where the plateau of the trapezoid load ends."
                                     , GH_ParamAccess.item,
                                     new GH_Number(_defaultExtremeValueEndPosition));
            unit.Inputs[++i].Parameter.Optional = true;

            unit.RegisterInputParam(
                                     new Param_Number(),
                                     "t-End",
                                     "t3",
                                     "Parameter value t (0<t<1) of the position where the load ends."
                                     , GH_ParamAccess.item,
                                     new GH_Number(_defaultEndPosition));
            unit.Inputs[++i].Parameter.Optional = true;

            Setup(unit);

            mngr.RegisterUnit(unit);
        }

        public override void OnComponentLoaded()
        {
            base.OnComponentLoaded();
            // Copies the current radio selection into _loadOrientation after loading, so
            // SolveInstance uses what the menu shows.
            ExtensionsUtilities.GetValueFrom(ref _loadOrientation, _loadOrientationButtonGroup);
        }

        public override void SolveInstance(IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level)
        {
            msg = string.Empty;
            level = GH_RuntimeMessageLevel.Blank;

            int i = -1;
            // Fills both names and guids from the input at the first index, and both lists are
            // passed to each load.
            GHUtils.ReadGenericElemIDInputItem(++i, DA, out List<string> names, out List<System.Guid> guids);

            string lcase = string.Empty;
            DA.GetData(++i, ref lcase);

            // Starts as Unset. Only the returned flag decides whether a force load is built.
            Rhino.Geometry.Vector3d load0 = Rhino.Geometry.Vector3d.Unset;
            bool set_load0 = DA.GetData(++i, ref load0);

            Rhino.Geometry.Vector3d load1 = Rhino.Geometry.Vector3d.Unset;
            bool set_load1 = DA.GetData(++i, ref load1);

            // Without a position value nothing is emitted.
            double t0 = double.NaN;
            // A missing position returns with no output and an empty message.
            if (!DA.GetData(++i, ref t0)) return;
            // The bounds 0 and 1 are inclusive. For example, t0 = 1.2 returns a warning and no
            // loads.
            if (t0 < 0 || t0 > 1)
            {
                level = GH_RuntimeMessageLevel.Warning;
                msg = "Load positions should be between 0 and 1.";
                return;
            }

            double t1 = double.NaN;
            // Each of the four positions is checked on its own in sequence, and the first one
            // missing or out of range ends the solve.
            if (!DA.GetData(++i, ref t1)) return;
            if (t1 < 0 || t1 > 1)
            {
                level = GH_RuntimeMessageLevel.Warning;
                msg = "Load positions should be between 0 and 1.";
                return;
            }

            double t2 = double.NaN;
            if (!DA.GetData(++i, ref t2)) return;
            if (t2 < 0 || t2 > 1)
            {
                level = GH_RuntimeMessageLevel.Warning;
                msg = "Load positions should be between 0 and 1.";
                return;
            }

            double t3 = double.NaN;
            if (!DA.GetData(++i, ref t3)) return;
            if (t3 < 0 || t3 > 1)
            {
                level = GH_RuntimeMessageLevel.Warning;
                msg = "Load positions should be between 0 and 1.";
                return;
            }

            // Holds zero, one or two loads depending on which vectors were supplied.
            var newLoads = new List<GH_Load>();

            if (set_load0)
            {
                // Only the magnitude is unit-converted; the direction is passed separately as a
                // unit vector. For example, a force (0, 0, -5) kN/m gives direction (0, 0, -1) and
                // fAx equal to 5 kN/m in base units. With the default positions, the values are 0,
                // fAx, fAx, 0 at 0, 0.25, 0.75 and 1.
                double fAx = Quadaria.Utilities.UnitsConversionFactory.Conv().kN_m().toBase(load0.Length);
                var load = new Quadaria.Loads.Beam.DistributedForce(names, guids, lcase, _loadOrientation,
                                                           ToSynoRo.Convert(load0).Unitized,
                                                           new List<double>() { t0, t1, t2, t3 }, new List<double>() { 0, fAx, fAx, 0 });
                newLoads.Add(new GH_Load(load));
            }

            if (set_load1)
            {
                // Same construction for the moment, using the kNm/m conversion.
                double fAx = Quadaria.Utilities.UnitsConversionFactory.Conv().kNm_m().toBase(load1.Length);
                var load = new Quadaria.Loads.Beam.DistributedMoment(names, guids, lcase, _loadOrientation,
                                                            ToSynoRo.Convert(load1).Unitized,
                                                            new List<double>() { t0, t1, t2, t3 }, new List<double>() { 0, fAx, fAx, 0 });
                newLoads.Add(new GH_Load(load));
            }

            // Output 0 is the parent component's load list.
            DA.SetDataList(0, newLoads);
        }

        #region UI

        protected override void Setup(EvaluationUnit unit)
        {
            // The ids run 0 for the menu, 1 for the panel, 2 for the group, and 3 to 5 for the
            // three buttons.
            int idCounter = 0;

            var menu0 = new GH_ExtendableMenu(idCounter, "Orientation expendable menu")
            {
                Name = "Orientation"
            };
            menu0.Expand();
            ++idCounter;

            var panelMenu0 = new MenuPanel(1, "Orientation menu panel");
            ++idCounter;

            // Exactly one orientation can be active, because MinActive and MaxActive are both 1.
            _loadOrientationButtonGroup = new MenuRadioButtonGroup(idCounter, "Orientation menu radio button group")
            {
                Direction = MenuRadioButtonGroup.LayoutDirection.Vertical,
                MaxActive = 1,
                MinActive = 1,
            };
            _loadOrientationButtonGroup.ValueChanged += LoadOrientationButtonGroup_ValueChanged;

            var rdbtn_local = new MenuRadioButton(++idCounter, "RadioOrientLocal", "Local to element", MenuRadioButton.Alignment.Horizontal);
            var rdbtn_global = new MenuRadioButton(++idCounter, "RadioOrientGlobal", "Global", MenuRadioButton.Alignment.Horizontal);
            // Adds a third choice, global projected, to the local and global choices.
            var rdbtn_global_projected = new MenuRadioButton(++idCounter, "RadioOrientGlobalProj", "Global proj.", MenuRadioButton.Alignment.Horizontal);
            rdbtn_local.Name = "Load acts in local coordinates.";
            rdbtn_global.Name = "Load acts in global coordinates.";
            rdbtn_global_projected.Name = "Load acts in global projected coordinates.";
            rdbtn_local.Active = true;
            _loadOrientationButtonGroup.AddButton(rdbtn_local);
            _loadOrientationButtonGroup.AddButton(rdbtn_global);
            _loadOrientationButtonGroup.AddButton(rdbtn_global_projected);
            // Selects the first button added, local, as the starting orientation.
            _loadOrientationButtonGroup.SetActive(0);

            panelMenu0.AddControl(_loadOrientationButtonGroup);
            menu0.AddControl(panelMenu0);
            unit.AddMenu(menu0);
        }

        private void LoadOrientationButtonGroup_ValueChanged(object sender, System.EventArgs e)
        {
            var buttonGroup = (MenuRadioButtonGroup)sender;

            ExtensionsUtilities.GetValueFrom(ref _loadOrientation, buttonGroup);
            // Expiring the solution recomputes the component with the newly chosen orientation.
            BaseComponent.ExpireSolution(true);
        }

        #endregion
    }
}
