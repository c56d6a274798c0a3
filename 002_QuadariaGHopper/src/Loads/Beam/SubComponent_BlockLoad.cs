/*
 * Sub-component for a constant block load along part of a beam or truss, between the relative
 * positions t0 and t1. It reads the shared beam and load-case inputs, then optional force and
 * moment vectors and the two positions. It emits up to two loads, a distributed force and a
 * distributed moment, each with equal values at both positions. The orientation comes from a
 * radio-button menu built in Setup: OnComponentLoaded and the ValueChanged handler copy the
 * selection into _loadOrientation, and a change re-solves the parent. Setup runs from
 * registerEvaluationUnits and must come before OnComponentLoaded reads the button group.
 */
using Eto.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Quadaria.GHopper.Geometry;
using ToSynoRo = Quadaria.GHopper.Geometry.ToSynoRo;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Loads;
using Quadaria.Loads.Beam;
using Quadaria.Utilities;
using System;
using System.Collections.Generic;
using static Quadaria.GHopper.Utilities.ExtensionsUtilities;
namespace Quadaria.GHopper.Loads.Beam
{
    internal class SubComponent_BlockLoad : SubComponent<Component_BeamLoads>
    {
        /// <summary>
        /// Positions closer together than this count as the same point, so the block has no length.
        /// </summary>
        private const double TOLERANCE = 1.0E-10;
        private const double DefaultStartPosition = 0.0;
        private const double DefaultEndPosition = 1.0;

        /// <summary>
        /// Selection copied from _loadOrientationButtonGroup; both emitted loads use it.
        /// </summary>
        private LoadOrientation _loadOrientation;

        private MenuRadioButtonGroup _loadOrientationButtonGroup;

        public SubComponent_BlockLoad(Component_BeamLoads baseComponent) : base(baseComponent)
        {

        }

        public override String name()
        {
            return "Block";
        }
        public override String display_name()
        {
            return "Block";
        }
        public override void registerEvaluationUnits(EvaluationUnitManager mngr)
        {
            EvaluationUnit evaluationUnit = new EvaluationUnit(this.name(), this.display_name(),
                "Create a constant block-load on a beam or truss element",
                Properties.Resources.UniformLineLoad);

            // The force description shows the unit label of kN_m and the moment description shows
            // that of kNm_m. SolveInstance uses the same conversions to scale the magnitudes.
            var factory = UnitsConversionFactory.Conv();
            var kNm_m = factory.kN_m();
            var Nm_m = factory.kNm_m();

            // Starts at -1 so each ++i addresses the parameter just registered; all four inputs
            // are optional.
            int i = -1;
            evaluationUnit.RegisterInputParam(new Param_Vector(), "Force-vector", "Force",
                "Vector of the force load " + kNm_m.unitB + ".");
            evaluationUnit.Inputs[++i].Parameter.Optional = true;

            evaluationUnit.RegisterInputParam(new Param_Vector(), "Moment-vector", "Moment",
                "Vector of the moment load " + Nm_m.unitB + ".");
            evaluationUnit.Inputs[++i].Parameter.Optional = true;

            evaluationUnit.RegisterInputParam(new Param_Number(), "t-Start", "t0",
                "t-value of the starting position of the constant block load (0<t<1).",
                GH_ParamAccess.item, new Grasshopper.Kernel.Types.GH_Number(DefaultStartPosition));
            evaluationUnit.Inputs[++i].Parameter.Optional = true;

            evaluationUnit.RegisterInputParam(new Param_Number(), "t-End", "t1",
                "t-value of the end position of the block load (0<t<1).",
                GH_ParamAccess.item, new Grasshopper.Kernel.Types.GH_Number(DefaultEndPosition));
            evaluationUnit.Inputs[++i].Parameter.Optional = true;

            this.Setup(evaluationUnit);
            mngr.RegisterUnit(evaluationUnit);
        }
        public override void OnComponentLoaded()
        {
            base.OnComponentLoaded();
            ExtensionsUtilities.GetValueFrom(ref this._loadOrientation, this._loadOrientationButtonGroup);
        }
        public override void SolveInstance(IGH_DataAccess DA, out String msg, out GH_RuntimeMessageLevel level)
        {
            msg = string.Empty;
            level = GH_RuntimeMessageLevel.Remark;
            int i = -1;

            // Indices 0 and 1 are the parent's shared beam and load-case inputs; this unit's own
            // inputs follow from index 2.
            GHUtils.ReadGenericElemIDInputItem(++i, DA, out List<string> beamIds, out List<Guid> beamGuids);
            string loadId = string.Empty;
            DA.GetData(++i, ref loadId);

            // t1 holds the force vector and t2 the moment vector. GetData returns false when an
            // optional input has no data, so hasForce and hasMoment record which loads to build.
            Rhino.Geometry.Vector3d t1 = Rhino.Geometry.Vector3d.Unset;
            bool hasForce = DA.GetData(++i, ref t1);
            Rhino.Geometry.Vector3d t2 = Rhino.Geometry.Vector3d.Unset;
            bool hasMoment = DA.GetData(++i, ref t2);

            double t0 = double.NaN;
            // Positions are relative along the element and must lie within 0 to 1; without a
            // value nothing is emitted.
            if (!DA.GetData(++i, ref t0)) return;
            if (t0 < 0.0 || t0 > 1.0)
            {
                level = GH_RuntimeMessageLevel.Error;
                msg = "Load positions should be between 0 and 1.";
                return;
            }

            // The end position gets the same range check. A reversed pair such as t0 = 0.8 and
            // t1_p = 0.2 is not rejected and is passed on in that order.
            double t1_p = double.NaN;
            if (!DA.GetData(++i, ref t1_p)) return;
            if (t1_p < 0.0 || t1_p > 1.0)
            {
                level = GH_RuntimeMessageLevel.Error;
                msg = "Load positions should be between 0 and 1.";
                return;
            }

            // A zero-length block, for example t0 = t1_p = 0.5, emits nothing and leaves no
            // message.
            if (Math.Abs(t0 - t1_p) < TOLERANCE)
            {
                return;
            }

            var res = new List<GH_Load>();

            // Magnitude and direction are handled separately. The vector length is converted to
            // base units and the direction is unitized, so (0, 0, -5) gives a magnitude of 5
            // display units passed through toBase and a direction of (0, 0, -1). Giving the same
            // value at both positions makes the load constant over the block.
            if (hasForce)
            {
                var conv = UnitsConversionFactory.Conv().kN_m();
                double loadValue = conv.toBase(t1.Length);
                var load = new DistributedForce(beamIds, beamGuids, loadId, this._loadOrientation,
                    ToSynoRo.Convert(t1).Unitized, new List<double> { t0, t1_p }, new List<double> { loadValue, loadValue });
                res.Add(new GH_Load(load));
            }
            // The moment takes the same path, with the kNm_m conversion.
            if (hasMoment)
            {
                var conv = UnitsConversionFactory.Conv().kNm_m();
                double num = conv.toBase(t2.Length);
                var load2 = new DistributedMoment(beamIds, beamGuids, loadId, this._loadOrientation,
                    ToSynoRo.Convert(t2).Unitized, new List<double> { t0, t1_p }, new List<double> { num, num });
                res.Add(new GH_Load(load2));
            }
            // If neither vector was given, an empty list is set as the output.
            DA.SetDataList(0, res); return;
        }
        protected override void Setup(EvaluationUnit unit)
        {
            // i numbers the menu controls: the menu gets 0, the group 2 and the three buttons 3, 4
            // and 5, while the panel id is fixed at 1.
            int i = 0;
            GH_ExtendableMenu gh_ExtendableMenu = new GH_ExtendableMenu(i, "Orientation expendable menu") { Name = "Orientation" };
            gh_ExtendableMenu.Expand();
            i++;
            MenuPanel menuPanel = new MenuPanel(1, "Orientation menu panel");
            i++;
            // MinActive and MaxActive of 1 keep exactly one orientation selected.
            this._loadOrientationButtonGroup = new MenuRadioButtonGroup(i, "Orientation menu radio button group")
            {
                Direction = MenuRadioButtonGroup.LayoutDirection.Vertical,
                MaxActive = 1,
                MinActive = 1
            };
            this._loadOrientationButtonGroup.ValueChanged += new ValueChangeEventHandler(this.LoadOrientationButtonGroup_ValueChanged);
            // The button order local, global, global projected must match the integer values of
            // LoadOrientation, because SetActive below selects by (int)_loadOrientation.
            MenuRadioButton radio_local = new MenuRadioButton(++i, "RadioOrientLocal", "Local to element", MenuRadioButton.Alignment.Horizontal);
            MenuRadioButton radio_global = new MenuRadioButton(++i, "RadioOrientGlobal", "Global", MenuRadioButton.Alignment.Horizontal);
            MenuRadioButton radio_global_proj = new MenuRadioButton(++i, "RadioOrientGlobalProj", "Global proj.", MenuRadioButton.Alignment.Horizontal);
            radio_local.Name = "Load acts in local coordinates.";
            radio_global.Name = "Load acts in global coordinates.";
            radio_global_proj.Name = "Load acts in global projected coordinates.";
            radio_local.Active = true;
            this._loadOrientationButtonGroup.AddButton(radio_local);
            this._loadOrientationButtonGroup.AddButton(radio_global);
            this._loadOrientationButtonGroup.AddButton(radio_global_proj);
            // Selects the button for the current field value, replacing radio_local, which was
            // made active as the default.
            this._loadOrientationButtonGroup.SetActive((int)this._loadOrientation);
            menuPanel.AddControl(this._loadOrientationButtonGroup);
            gh_ExtendableMenu.AddControl(menuPanel);
            unit.AddMenu(gh_ExtendableMenu);
        }


        private void LoadOrientationButtonGroup_ValueChanged(object sender, EventArgs e)
        {
            // Reads the new selection into the field, then expires the parent's solution so the
            // loads are rebuilt with it.
            MenuRadioButtonGroup group = (MenuRadioButtonGroup)sender;

            ExtensionsUtilities.GetValueFrom(ref this._loadOrientation, group);

            this.BaseComponent.ExpireSolution(true);
        }
    }
}
