/*
 * Builds polylinear distributed force and moment loads along beam elements in the beam-loads
 * component. registerEvaluationUnits declares a direction, optional force and moment value lists
 * and a list of positions ts, and Setup adds a three-way orientation menu (local, global, global
 * projected) that updates _loadOrientation and expires the parent solution. SolveInstance
 * validates the positions and matches each value list to their count with
 * BuildListsFollowingNumberOfPositions. It then converts the force values with kN_m and the moment
 * values with kNm_m and outputs a DistributedForce and/or a DistributedMoment sharing one unit
 * direction.
 */
namespace Quadaria.GHopper.Loads.Beam
{
    using System;
    using System.Collections.Generic;
    using Grasshopper.Kernel;
    using Grasshopper.Kernel.Parameters;
    using Grasshopper.Kernel.Special;
    using Grasshopper.Kernel.Types;
    using Quadaria.Elements;
    using Quadaria.Geometry;
    using Quadaria.GHopper.Geometry;
    using Quadaria.GHopper.Utilities;
    using Quadaria.GHopper.Utilities.UIWidgets;
    using Quadaria.Properties;
    using Quadaria.Loads;
    using Quadaria.Utilities;
    using Quadaria.Loads.Beam;
    using System.Linq;

    ///
    /// The polylinear load component.
    ///
    public class SubComponent_PolylinearLoad : SubComponent<Component_BeamLoads>
    {
        /// <summary>
        /// Orientation shared by both distributed loads; it is set only from the radio group.
        /// </summary>
        private LoadOrientation _loadOrientation;
        /// <summary>
        /// Created in Setup and read by OnComponentLoaded, so Setup must run first.
        /// </summary>
        private MenuRadioButtonGroup _loadOrientationButtonGroup;

        public SubComponent_PolylinearLoad(Component_BeamLoads baseComponent) : base(baseComponent) { }

        public override string name() { return "Polylinear"; }
        public override string display_name() { return "Polylinear"; }

        public override void registerEvaluationUnits(EvaluationUnitManager mngr)
        {
            EvaluationUnit unit = new EvaluationUnit(
                name(),
                display_name(),
                "Create a linearly distributed load on a beam or truss.",
                Resources.PolylineLoad);

            //Defining conversion units
            UnitsConversionFactory ucf = UnitsConversionFactory.Conv();
            UnitConversion forceConversion = ucf.kN();
            UnitConversion momentConversion = ucf.kNm();

            // Tracks the registered inputs: 0 direction, 1 forces, 2 moments, 3 ts.
            int inCounter = -1;

            unit.RegisterInputParam(
                new Param_Vector(),
                "Load direction",
                "Dir",
                $"Load direction with respect to the chosen orientation.",
                GH_ParamAccess.item);
            // Direction is not marked optional, yet the counter still advances to keep the later
            // indices aligned.
            inCounter++;

            unit.RegisterInputParam(
                new Param_Number(),
                "Forces values",
                "Force",
                $"List of values for linearly interpolation of the force load {forceConversion.unitB}.",
                GH_ParamAccess.list);
            unit.Inputs[++inCounter].Parameter.Optional = true;

            unit.RegisterInputParam(
                new Param_Number(),
                "Moments values",
                "Moment",
                $"List of values linearly interpolation of the force load {momentConversion.unitB}.",
                GH_ParamAccess.list);
            unit.Inputs[++inCounter].Parameter.Optional = true;

            unit.RegisterInputParam(
                new Param_Number(),
                "ts",
                "ts",
                $"List of parameter values t (0<t<1) " +
                $"of positions on the element's X-axis " +
                $"where the load interpolation values are specified.",
                GH_ParamAccess.list);
            // ts is also left required; only the two value lists are optional.
            inCounter++;
            Setup(unit);
            mngr.RegisterUnit(unit);
        }

        public override void OnComponentLoaded()
        {
            base.OnComponentLoaded();
            // Copies the active button into the field after loading, so the first solve follows
            // the menu.
            ExtensionsUtilities.GetValueFrom(ref _loadOrientation, _loadOrientationButtonGroup);
        }

        public override void SolveInstance(IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level)
        {
            msg = string.Empty;
            // The level starts as Error, so a missing direction returns with Error and an empty
            // message; once the direction is read, the level drops to Remark.
            level = GH_RuntimeMessageLevel.Error;

            int inCounter = -1;

            GHUtils.ReadGenericElemIDInputItem(++inCounter, DA, out List<String> elemIDs, out List<Guid> referenceGuids);

            string colorStr = string.Empty;
            DA.GetData(++inCounter, ref colorStr);

            GH_Vector directionVec = null;
            if (!DA.GetData(++inCounter, ref directionVec)) return;
            level = GH_RuntimeMessageLevel.Remark;
            // Only the unitized direction is kept, so load magnitudes come from the value lists
            // alone.
            Vector3 direction = directionVec.Value.Convert().Unitized;

            List<double> forces = new List<double>();
            // Each flag decides whether the matching distributed load is created.
            bool gotForces = DA.GetDataList(++inCounter, forces);

            List<double> moments = new List<double>();
            bool gotMoments = DA.GetDataList(++inCounter, moments);

            List<double> par = new List<double>();
            // The position list is read without checking the result; an empty list passes the
            // range test below.
            DA.GetDataList(++inCounter, par);

            // A single value outside 0 to 1, such as 1.2, stops the method with a warning and no
            // output.
            if (par.Any(t => t < 0.0 || t > 1.0))
            {
                level = GH_RuntimeMessageLevel.Warning;
                msg = "Load positions should be between 0 and 1.";
                return;
            }

            // Fewer than two positions only sets a warning; loads are still built.
            if (!ThereAreMoreValues(par))
            {
                msg = "Given positions should be at least 2.";
                level = GH_RuntimeMessageLevel.Warning;
            }

            // Force comes before moment in the output list; the list is empty when neither was
            // read.
            List<GH_Load> f = new List<GH_Load>();
            if (gotForces)
            {
                // Resizes forces in place to the number of positions, so the converted list and
                // par have equal lengths.
                BuildListsFollowingNumberOfPositions(forces, par, out string alertMsg);
                if (!string.IsNullOrEmpty(alertMsg))
                    msg += $"Force load: {alertMsg}";

                //Converting list of loads in input units
                UnitConversion forceConversion = UnitsConversionFactory.Conv().kN_m();
                // Force values are converted per unit length with kN_m.
                List<double> forcesConv = forceConversion.toBase(forces);


                DistributedForce df = new DistributedForce(elemIDs, referenceGuids, colorStr,
                    _loadOrientation, direction, par, forcesConv);
                f.Add(new GH_Load(df));
            }
            if (gotMoments)
            {
                BuildListsFollowingNumberOfPositions(moments, par, out string alertMsg);
                if (!string.IsNullOrEmpty(alertMsg))
                    msg += $"Moment load: {alertMsg}";

                //Converting list of loads in input units
                UnitConversion momentConversion = UnitsConversionFactory.Conv().kNm_m();
                // Moment values are converted per unit length with kNm_m.
                List<double> momentsConv = momentConversion.toBase(moments);

                DistributedMoment dm = new DistributedMoment(elemIDs, referenceGuids, colorStr,
                    _loadOrientation, direction, par, momentsConv);
                f.Add(new GH_Load(dm));
            }

            DA.SetDataList(0, f);
        }

        protected override void Setup(EvaluationUnit unit)
        {
            #region definition of orientation

            // The ids come out as 0 for the menu, 1 for the panel and the group, then 2, 3 and 4
            // for the three buttons.
            int i = 0;

            //Expandable orientation menu
            var orientationMenu = new GH_ExtendableMenu(i++, "Orientation expendable menu")
            {
                Name = "Orientation"
            };
            orientationMenu.Expand();

            //Orientation menu panel
            var orientationMenuPanel = new MenuPanel(i++, "Orientation menu panel");

            //Orientation radio button group
            _loadOrientationButtonGroup = new MenuRadioButtonGroup(i, "Orientation menu radio button group")
            {
                Direction = MenuRadioButtonGroup.LayoutDirection.Vertical,
                MaxActive = 1,
                MinActive = 1
            };
            _loadOrientationButtonGroup.ValueChanged += LoadOrientationButtonGroup_ValueChanged;

            //Orientation radio buttons
            var radButton1 = new MenuRadioButton(++i, "RadioOrientLocal",
                "Local to element", MenuRadioButton.Alignment.Horizontal)
            {
                Name = "Load acts in local coordinates."
            };
            var radButton2 = new MenuRadioButton(++i, "RadioOrientGlobal",
                "Global", MenuRadioButton.Alignment.Horizontal)
            {
                Name = "Load acts in global coordinates."
            };
            // This third orientation choice appears only in the polylinear menu.
            var radButton3 = new MenuRadioButton(++i, "RadioOrientGlobalProj",
                "Global proj.", MenuRadioButton.Alignment.Horizontal)
            {
                Name = "Load acts in global projected coordinates."
            };
            radButton1.Active = true;
            _loadOrientationButtonGroup.AddButton(radButton1);
            _loadOrientationButtonGroup.AddButton(radButton2);
            _loadOrientationButtonGroup.AddButton(radButton3);

            // Starts on index 0, the local button.
            _loadOrientationButtonGroup.SetActive(0);

            orientationMenuPanel.AddControl(_loadOrientationButtonGroup);
            orientationMenu.AddControl(orientationMenuPanel);
            unit.AddMenu(orientationMenu);
            #endregion
        }

        /// <summary>
        /// Two or more entries give true; null or one entry gives false.
        /// </summary>
        private static bool ThereAreMoreValues(IReadOnlyCollection<double> list) => list != null && list.Count > 1;

        private static void BuildListsFollowingNumberOfPositions(
            List<double> values,
            IReadOnlyCollection<double> positions,
            out string message)
        {
            message = string.Empty;

            // Positive means positions outnumber values and negative means the reverse, for
            // example 3 positions and 1 value give 2.
            int lengthDifference = positions.Count - values.Count;
            if (lengthDifference > 0)
            {
                // Pads with the last value, so [5] against 3 positions becomes [5, 5, 5]; this
                // relies on values holding at least one entry.
                var fill = Enumerable.Repeat(values.Last(), lengthDifference);
                values.AddRange(fill);
                message = "There are more positions than load values. "
                    + "The longest list principle applies.\n";
            }
            else if (lengthDifference < 0)
            {
                // Drops the surplus from the end, so values [1, 2, 3, 4] against 2 positions
                // become [1, 2].
                values.RemoveRange(positions.Count, -lengthDifference);
                message = "There are more load values than positions. "
                    + "The longest list principle applies.\n";
            }
        }

        private void LoadOrientationButtonGroup_ValueChanged(object sender, EventArgs e)
        {
            MenuRadioButtonGroup radGroup = (MenuRadioButtonGroup)sender;
            ExtensionsUtilities.GetValueFrom(ref _loadOrientation, radGroup);
            // Recomputing the parent reruns SolveInstance with the new orientation.
            BaseComponent.ExpireSolution(true);
        }
    }
}
