/*
 * Builds point loads on beam elements inside the beam-loads component. registerEvaluationUnits
 * declares the optional force, moment and t inputs and calls Setup, which adds a Local/Global
 * radio menu. The chosen orientation is kept in _loadOrientation, which is read from the menu when
 * the component loads and again on every button change; each change also expires the parent
 * solution. SolveInstance reads element IDs, colour, the two vectors and t, converts the vectors
 * from kN and kNm into base units, and outputs one load object per supplied vector, all at the
 * same position t.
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

    ///
    /// The concentrated load component.
    ///
    public class SubComponent_ConcentratedLoad : SubComponent<Component_BeamLoads>
    {
        /// <summary>
        /// Default of the registered t input.
        /// </summary>
        private const double DefaultT = 0.5;
        /// <summary>
        /// Orientation given to every load built in SolveInstance; it is written only from the
        /// button group, in OnComponentLoaded and in the change handler.
        /// </summary>
        private LoadOrientation _loadOrientation;
        /// <summary>
        /// Created in Setup; OnComponentLoaded reads it, so that method relies on Setup having run
        /// first.
        /// </summary>
        private MenuRadioButtonGroup _loadOrientationButtonGroup;

        public SubComponent_ConcentratedLoad(Component_BeamLoads baseComponent) : base(baseComponent) { }

        public override string name() { return "Concentrated"; }
        public override string display_name() { return "Concentrated"; }

        public override void registerEvaluationUnits(EvaluationUnitManager mngr)
        {
            EvaluationUnit unit = new EvaluationUnit(
                name(),
                display_name(),
                "Create a point load at a given position on the element's X-axis.",
                Resources.ConcentratedLineLoad);

            //Defining conversion units
            UnitsConversionFactory ucf = UnitsConversionFactory.Conv();
            // These converters only supply the unit text in the input descriptions; SolveInstance
            // builds its own converters for the actual values.
            UnitConversion forceConversion = ucf.kN();
            UnitConversion momentConversion = ucf.kNm();

            // Starts at -1 so each pre-increment gives the index of the input just registered: 0
            // for force, 1 for moment, 2 for t.
            int inCounter = -1;

            unit.RegisterInputParam(
                new Param_Vector(),
                "Force vector",
                "Force",
                $"Input force vector {forceConversion.unitB}.",
                GH_ParamAccess.item);
            unit.Inputs[++inCounter].Parameter.Optional = true;

            unit.RegisterInputParam(
                new Param_Vector(),
                "Moment vector",
                "Moment",
                $"Input moment vector {momentConversion.unitB}.",
                GH_ParamAccess.item);
            unit.Inputs[++inCounter].Parameter.Optional = true;

            unit.RegisterInputParam(
                new Param_Number(),
                "t Position",
                "t",
                "t-value (0<t<1) of the position of the concentrated load along the element's x-axis.",
                GH_ParamAccess.item,
                new GH_Number(DefaultT));
            // All three inputs are optional, and t falls back to DefaultT, so a load sits at
            // mid-length when no t is wired.
            unit.Inputs[++inCounter].Parameter.Optional = true;

            // Setup adds the orientation menu to the unit before the unit is registered with the
            // manager.
            Setup(unit);
            mngr.RegisterUnit(unit);
        }

        public override void OnComponentLoaded()
        {
            base.OnComponentLoaded();
            // Copies the active button into the field once the component is loaded, so the
            // orientation matches the menu before any change event fires.
            ExtensionsUtilities.GetValueFrom(ref _loadOrientation, _loadOrientationButtonGroup);
        }

        public override void SolveInstance(IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level)
        {
            msg = String.Empty;
            level = GH_RuntimeMessageLevel.Blank;


            //Defining conversion inputs
            UnitsConversionFactory ucf = UnitsConversionFactory.Conv();
            UnitConversion forceConversion = ucf.kN();
            UnitConversion momentConversion = ucf.kNm();


            // Indices 0 and 1 are read as element IDs and a colour string, so the three inputs
            // registered in registerEvaluationUnits are read here at indices 2, 3 and 4.
            int inCounter = -1;

            GHUtils.ReadGenericElemIDInputItem(++inCounter, DA, out List<String> elemIDs, out List<Guid> referenceGuids);

            string colorStr = string.Empty;
            DA.GetData(++inCounter, ref colorStr);

            GH_Vector vector = null;
            // The returned flag, not the vector itself, decides below whether a force load is
            // created.
            bool gotForceVec = DA.GetData(++inCounter, ref vector);

            GH_Vector vector2 = null;
            bool gotMomVec = DA.GetData(++inCounter, ref vector2);

            double t = double.NaN;
            // Without a t value the method returns with a blank level and writes no output.
            if (!DA.GetData(++inCounter, ref t)) return;

            // Both ends are accepted: t = 0 or t = 1 passes, while t = 1.2 or t = -0.1 gives a
            // warning and no loads.
            if (t < 0.0 || t > 1.0)
            {
                level = GH_RuntimeMessageLevel.Warning;
                msg = "Load positions should be between 0 and 1.";
                return;
            }

            //Creating Load / Moment objects and adding them to the output
            List<GH_Load> ghLoad = new List<GH_Load>();
            // When neither vector was read, the list stays empty and an empty list is still
            // written to output 0; when both were read, the force comes first and the moment
            // second.
            if (gotForceVec)
            {
                Vector3 forceV = vector.Value.Convert();
                // The force arrives in kN and is converted to base units before the load object is
                // built; the moment below follows the same path with kNm.
                forceV = forceConversion.toBase(forceV);
                // Force and moment share the same element IDs, reference GUIDs, colour, t and
                // orientation.
                ConcentratedForce f = new ConcentratedForce(elemIDs, referenceGuids, colorStr, t,
                    forceV, _loadOrientation);
                ghLoad.Add(new GH_Load(f));
            }
            if (gotMomVec)
            {
                Vector3 momV = vector2.Value.Convert();
                momV = momentConversion.toBase(momV);
                ConcentratedMoment m = new ConcentratedMoment(elemIDs, referenceGuids, colorStr, t,
                    momV, _loadOrientation);
                ghLoad.Add(new GH_Load(m));
            }

            DA.SetDataList(0, ghLoad);
        }


        protected override void Setup(EvaluationUnit unit)
        {
            #region definition of orientation

            // The counter gives id 0 to the menu, 1 to both the panel and the group, then 2 and 3
            // to the two buttons.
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
            // The group allows exactly one active button, and this handler keeps _loadOrientation
            // in step with whichever is selected.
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

            // Index 0 is the local button, so the menu starts at local orientation, in agreement
            // with radButton1.Active.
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
            // Expiring the parent with recompute set to true reruns SolveInstance, so the outputs
            // pick up the new orientation.
            BaseComponent.ExpireSolution(true);
        }
    }
}
