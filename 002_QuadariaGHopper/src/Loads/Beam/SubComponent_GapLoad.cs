/*
 * Builds gap loads, which are prescribed translational or rotational discontinuities, at one
 * position along beam elements in the beam-loads component. registerEvaluationUnits declares
 * optional translation, rotation and t inputs, then Setup adds a Local/Global orientation menu
 * through SetUpOrientationPanel. _loadOrientation mirrors the selected button: it is read when the
 * component loads and on each change, and each change expires the parent solution. SolveInstance
 * reads element IDs, colour, both vectors and t, converts translations from metres and rotations
 * from radians into base units, and emits one gap object per supplied vector.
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
    using Quadaria.Loads;
    using Quadaria.Loads.Beam;
    using Quadaria.Properties;
    using Quadaria.Utilities;
    using Rhino.Geometry;

    ///
    /// The gap load component.
    ///
    public class SubComponent_GapLoad : SubComponent<Component_BeamLoads>
    {
        /// <summary>
        /// DefaultT is the default of the registered t input; DefaultParamOnCurve is not read here.
        /// </summary>
        private const double DefaultT = 0.5;
        private const double DefaultParamOnCurve = 0.0;
        /// <summary>
        /// Orientation passed to both gap types; it is updated only from the radio group.
        /// </summary>
        private LoadOrientation _loadOrientation;
        /// <summary>
        /// Assigned in SetUpOrientationPanel; OnComponentLoaded depends on it already existing.
        /// </summary>
        private MenuRadioButtonGroup _loadOrientationButtonGroup;

        public SubComponent_GapLoad(Component_BeamLoads baseComponent) : base(baseComponent) { }

        public override string name() { return "Gap"; }
        public override string display_name() { return "Gap"; }

        public override void registerEvaluationUnits(EvaluationUnitManager mngr)
        {
            EvaluationUnit unit = new EvaluationUnit(
                name(),
                display_name(),
                 "Creates gap load (a rotation or displacement discontinuity) " +
                 "on beams at given positions on their local X-axis.",
                Resources.GapLoad2);

            //Defining conversion units
            UnitsConversionFactory ucf = UnitsConversionFactory.Conv();
            // These converters only provide unit labels for the descriptions; SolveInstance
            // creates its own for the values.
            UnitConversion lengthConversion = ucf.m();
            UnitConversion angleConversion = ucf.rad();

            // The pre-increments below index the registered inputs in order: 0 translation, 1
            // rotation, 2 t.
            int inCounter = -1;

            unit.RegisterInputParam(
                new Param_Vector(),
                "Translation gap",
                "TransGap",
                $"Prescribed translational gap values {lengthConversion.unitB} " +
                $"with respect to the chosen orientation.",
                GH_ParamAccess.item);
            unit.Inputs[++inCounter].Parameter.Optional = true;

            unit.RegisterInputParam(
                new Param_Vector(),
                "Rotational gap",
                "RotGap",
                $"Prescribed rotational gap values {angleConversion.unitB} " +
                $"with respect to the chosen orientation.",
                GH_ParamAccess.item);
            unit.Inputs[++inCounter].Parameter.Optional = true;

            unit.RegisterInputParam(
                new Param_Number(),
                "t Position",
                "t",
                "t-value (0<t<1) of the position of the concentrated load along the element's x-axis.",
                GH_ParamAccess.item,
                new GH_Number(DefaultT));
            // Each input is optional; t defaults to DefaultT (0.5), so a gap with no t wired sits
            // at mid-length.
            unit.Inputs[++inCounter].Parameter.Optional = true;

            // The orientation menu must be attached before the unit is handed to the manager.
            Setup(unit);
            mngr.RegisterUnit(unit);
        }

        public override void OnComponentLoaded()
        {
            base.OnComponentLoaded();
            // Reads the active button into the field after loading, so the first solve uses the
            // menu's current choice.
            ExtensionsUtilities.GetValueFrom(ref _loadOrientation, _loadOrientationButtonGroup);
        }

        public override void SolveInstance(IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level)
        {
            msg = String.Empty;
            level = GH_RuntimeMessageLevel.Blank;

            //Defining conversion units
            UnitsConversionFactory ucf = UnitsConversionFactory.Conv();
            UnitConversion lengthConversion = ucf.m();
            UnitConversion angleConversion = ucf.rad();

            // reading input parameters
            int inCounter = -1;

            // Element IDs and colour occupy indices 0 and 1, so translation, rotation and t are
            // read at 2, 3 and 4.
            GHUtils.ReadGenericElemIDInputItem(++inCounter, DA, out List<String> elemIDs, out List<Guid> referenceGuids);

            string colorStr = string.Empty;
            DA.GetData(++inCounter, ref colorStr);

            // Rhino vectors are read directly here; Unset is only the starting value, and gotTrans
            // decides whether the translation is used.
            Vector3d translation = Vector3d.Unset;
            bool gotTrans = DA.GetData(++inCounter, ref translation);

            Vector3d rotation = Vector3d.Unset;
            bool gotRot = DA.GetData(++inCounter, ref rotation);

            double t = double.NaN;
            // As for the concentrated load, without a t value nothing is emitted.
            if (!DA.GetData(++inCounter, ref t)) return;

            // The bounds are inclusive: t = 0 and t = 1 are valid, while t = 1.5 returns a warning
            // with no gaps written.
            if (t < 0.0 || t > 1.0)
            {
                level = GH_RuntimeMessageLevel.Warning;
                msg = "Load positions should be between 0 and 1.";
                return;
            }

            //Creating Gap load objects and adding them to the output
            List<GH_Load> ghLoad = new List<GH_Load>();
            // The list may end up empty, holding one gap, or holding both, translational first; it
            // is written to output 0 in every case that reaches this point.
            if (gotTrans)
            {
                // The translation is converted from metres into base length units before it is
                // wrapped as a gap.
                Vector3 transGap = lengthConversion.toBase(translation.Convert());
                TranslationalGap g = new TranslationalGap(elemIDs, referenceGuids, colorStr, t, transGap, _loadOrientation);
                ghLoad.Add(new GH_Load(g));
            }
            if (gotRot)
            {
                // The rotation goes through the radian converter into base angle units.
                Vector3 rotGap = angleConversion.toBase(rotation.Convert());
                // Both gap objects share the element IDs, GUIDs, colour, t and orientation.
                RotationalGap g = new RotationalGap(elemIDs, referenceGuids, colorStr, t, rotGap, _loadOrientation);
                ghLoad.Add(new GH_Load(g));
            }

            DA.SetDataList(0, ghLoad);
        }

        /// <summary>
        /// Delegates all menu building to SetUpOrientationPanel.
        /// </summary>
        protected override void Setup(EvaluationUnit unit)
        {
            SetUpOrientationPanel(unit);
        }

        private void SetUpOrientationPanel(EvaluationUnit unit)
        {
            #region definition of orientation

            // The ids come out as 0 for the menu, 1 for the panel and for the group, then 2 and 3
            // for the buttons.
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
            // The group is limited to one active button, and the handler keeps the field equal to
            // that choice.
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
            radButton1.Active = true;
            _loadOrientationButtonGroup.AddButton(radButton1);
            _loadOrientationButtonGroup.AddButton(radButton2);

            // Selects index 0, the local button, as the starting orientation.
            _loadOrientationButtonGroup.SetActive(0);

            orientationMenuPanel.AddControl(_loadOrientationButtonGroup);
            orientationMenu.AddControl(orientationMenuPanel);
            unit.AddMenu(orientationMenu);
            #endregion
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
