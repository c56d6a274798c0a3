/*
 * Older sub-component for a uniformly distributed line load on beams or trusses. It takes a load
 * vector, a single beam-identifier string and an integer load-case index. The orientation comes
 * from the three-flag pattern of a radio-button menu, and the result is one UniformlyDistLoad_OLD
 * whose load-case is the index turned into text. Setup runs at the end of registerEvaluationUnits
 * and resets the pattern to local. OnComponentLoaded and the ValueChanged handler copy the group's
 * pattern into _load_ori, and a change re-solves the stored parent component.
 */
using System;
using System.Collections.Generic;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.GHopper.Geometry;
using ToSynoRo = Quadaria.GHopper.Geometry.ToSynoRo;
using Quadaria.Loads.Beam;
using Quadaria.Utilities;
using Quadaria.Loads;
using Quadaria.Licenses;
using Grasshopper.Kernel;
using Quadaria.GHopper.Utilities;
using Grasshopper.Kernel.Parameters;
using Quadaria.Geometry;
using Grasshopper.Kernel.Types;
using Quadaria.Models;
using Quadaria.Results;


namespace Quadaria.GHopper.Loads.Deprecated
{
    public class SubComponent_UniformLineLoad_Depr_3 : SubComponent
    {
        /// <summary>
        /// Parent component; it is used here only to expire its solution when the orientation
        /// changes.
        /// </summary>
        protected GH_SwitcherComponent component_;
        #region properties
        // default values of input parameters
        private static readonly int default_loadcase = 0;
        private static readonly string default_beam_id = "";

        // currently selected load orientation
        private List<bool> _load_ori;

        // load orientation for display in dropdown menu
        private MenuRadioButtonGroup _load_type_group;

        #endregion

        public SubComponent_UniformLineLoad_Depr_3(GH_SwitcherComponent component)
        {
            this.component_ = component;
        }
        public override string name()
        {
            return "Uniform Line";
        }
        public override string display_name()
        {
            return "Uniform Line";
        }
        public override void registerEvaluationUnits(EvaluationUnitManager mngr)
        {
            EvaluationUnit eval_unit = new EvaluationUnit(this.name(), this.display_name(),
                "Creates a uniformly distributed load on a beam or truss.",
                null) { Icon = Properties.Resources.LineLoad };
            // The unit is registered before its inputs exist; the inputs and the menu are added to
            // the same unit object afterwards.
            mngr.RegisterUnit(eval_unit);

            UnitConversion conv = UnitsConversionFactory.Conv().kN_m();

            // add input parameters
            eval_unit.RegisterInputParam(new Param_Vector(), "Vector", "Vec",
                   "Vector of uniformly distributed line load " + conv.unitB);
            // This input is registered without a default value; SolveInstance falls back to
            // default_beam_id when it is empty.
            eval_unit.RegisterInputParam(new Param_String(), "Beam Identifier(s)", "Beam Id",
                "Identifier of elements to which the line load applies. By default it applies to all beams and trusses.");
            // The hard-coded indices follow the registration order: 0 for the vector, 1 for the
            // beam identifier and 2 for the load-case index.
            eval_unit.Inputs[1].Parameter.Optional = true;
            eval_unit.RegisterInputParam(new Param_Integer(), "LCase", "LCase", "Index of loadcase", Grasshopper.Kernel.GH_ParamAccess.item, new GH_Integer(default_loadcase));
            eval_unit.Inputs[2].Parameter.Optional = true;

            // overwrite the default GUI
            Setup(eval_unit);
        }

        public override void OnComponentLoaded()
        {
            // Replaces the local default set in Setup with the group's current pattern, one flag
            // per button in the order the buttons were added.
            _load_ori = _load_type_group.GetPattern();
        }

        public override void SolveInstance(IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level)
        {
            msg = String.Empty;
            level = GH_RuntimeMessageLevel.Remark;

            UnitConversion conv = UnitsConversionFactory.Conv().kN_m();

            //get the LoadParameter vector. No problem, if it has none, since load vector is allowed to be zero
            GH_Vector loadVector_GH_base = null;
            DA.GetData(0, ref loadVector_GH_base);
            // Without a vector nothing is output and no message is set.
            if (loadVector_GH_base == null) return;
            // The whole vector goes through the kN_m conversion to base units, rather than only
            // its length.
            Quadaria.Geometry.Vector3 loadVector = conv.toBase(ToSynoRo.Convert(loadVector_GH_base.Value));

            //load beamId. Default is "" forall beams and trusses
            GH_String beamid_GH = new GH_String(default_beam_id);
            // beamid_GH starts as the empty default_beam_id and is replaced only when a value is
            // read.
            DA.GetData(1, ref beamid_GH);

            // load case
            GH_Integer loadcase_GH = new GH_Integer(default_loadcase);
            // Without input the index stays 0, which becomes the load-case text "0" when the load
            // is constructed.
            DA.GetData(2, ref loadcase_GH);

            // load orientation
            LoadOrientation loadOri;
            // Flags are checked global first, then projected, with local as the fallback, so
            // [false, true, false] gives global and an all-false pattern gives local.
            if (_load_ori[1]) loadOri = LoadOrientation.global;
            else if (_load_ori[2]) loadOri = LoadOrientation.proj;
            else loadOri = LoadOrientation.local;

            UniformlyDistLoad_OLD loadLine = new UniformlyDistLoad_OLD(beamid_GH.Value, loadVector, loadOri,
                loadcase_GH.Value.ToString());

            DA.SetData(0, new GH_Load(loadLine));
        }
        // Setup right-click menu
        protected override void Setup(EvaluationUnit unit)
        {
            // initialize
            _load_ori = new List<bool>(3);
            // Three flags, one per button, with local set to match the button that starts active.
            for (int i = 0; i < 3; i++) _load_ori.Add(false);
            _load_ori[0] = true;

            var panel_orient = new MenuPanel(0, "panel_orient")
            { Name = "Orientation", Header = "Set orientation of load with respect to element or global coordinate system." };
            var menu_orient = new GH_ExtendableMenu(0, "menu_orient")
            { Name = "Orientation" };
            menu_orient.Expand();
            _load_type_group = new MenuRadioButtonGroup(4, "radiogrp_orient")
            {
                Direction = MenuRadioButtonGroup.LayoutDirection.Vertical
            };
            _load_type_group.ValueChanged += _group__valueChanged;
            // With at most and at least one active button, the pattern holds exactly one true
            // flag.
            _load_type_group.MaxActive = 1;
            _load_type_group.MinActive = 1;

            var radio_local = new MenuRadioButton(0, "radio_orient_local",
                "local to element",
                MenuRadioButton.Alignment.Horizontal) { Name = "Load acts in local coordinate system directions", Active = true };
            var radio_global = new MenuRadioButton(1, "radio_orient_global",
                "global",
                MenuRadioButton.Alignment.Horizontal) { Name = "Load acts in global coordinate system directions" };
            var radio_global_proj = new MenuRadioButton(2, "radio_orient_globalproj",
                "global proj.",
                MenuRadioButton.Alignment.Horizontal) { Name = "globalProjectedLoad", Desciption = "Load acts in global coordinate system directions on element projected to global coordinate system planes."};

            _load_type_group.AddButton(radio_local);
            _load_type_group.AddButton(radio_global);
            _load_type_group.AddButton(radio_global_proj);

            panel_orient.AddControl(_load_type_group);

            menu_orient.AddControl(panel_orient);

            unit.AddMenu(menu_orient);
        }
        private void _group__valueChanged(object sender, EventArgs e)
        {
            var group = (MenuRadioButtonGroup)sender;
            // Copies the new pattern and expires the parent so the load is rebuilt with the new
            // orientation.
            _load_ori = group.GetPattern();

            component_.ExpireSolution(true);
        }

    }

}
