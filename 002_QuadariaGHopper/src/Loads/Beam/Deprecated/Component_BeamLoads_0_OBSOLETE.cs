/*
 * Hosts several beam-load sub-components behind one hidden switcher component, with a menu
 * labelled "Type of Load:" for choosing between them. RegisterEvaluationUnits fills _subComponents
 * and lets each entry register its own evaluation unit, inputs and menus. OnComponentLoaded passes
 * the load event on to every sub-component. SolveInstance finds the sub-component whose name()
 * equals the active unit's name and hands solving to it. The outputs are shared by all units: a
 * list of loads at index 0 and a debug string at index 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Loads.Beam;
using Rhino.Geometry;

namespace Quadaria.GHopper.Loads.Beam.Deprecated
{
    public class Component_BeamLoads_0_OBSOLETE : GH_SwitcherComponent
    {
        public Component_BeamLoads_0_OBSOLETE() : base("Beam Loads (CyveBex)", "Beam Loads", "Creates all types of loads for a beam element.", CategoryName.name(), SubCategoryName.load())
        {
            Hidden = true;
        }

        public override string UnitMenuName => "Type of Load:";

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        public override Guid ComponentGuid => new Guid("{6E632B4A-34A6-40D1-90B2-B580B3EA000A}");

        private readonly List<SubComponent> _subComponents = new List<SubComponent>();

        /// <summary>
        /// Reads the first registered entry, so the list must already be filled by
        /// RegisterEvaluationUnits; with the order below, the constant load is the default unit.
        /// </summary>
        protected override string DefaultEvaluationUnit => _subComponents[0].name();

        protected override System.Drawing.Bitmap Icon => Properties.Resources.LineLoad;

        protected override void RegisterEvaluationUnits(EvaluationUnitManager mngr)
        {
            // Register SubComponents
            _subComponents.Add(new SubComponent_ConstantLoad_0_OBSOLETE(this));
            // The order of these calls sets the menu order and decides which unit is index 0, the
            // default.
            _subComponents.Add(new SubComponent_TrapezoidalLoad_0_OBSOLETE(this));
            _subComponents.Add(new SubComponent_PolylinearLoad_0_OBSOLETE(this));
            _subComponents.Add(new SubComponent_ConcentratedLoad_0_OBSOLETE(this));
            _subComponents.Add(new SubComponent_GapLoad_0_OBSOLETE(this));
            _subComponents.Add(new SubComponent_Imperfection_0_OBSOLETE(this));
            // Each sub-component adds its own unit to the manager, so the inputs differ per load
            // type while the outputs stay shared.
            foreach (SubComponent sc in _subComponents)
                sc.registerEvaluationUnits(mngr);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager) { }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(new Param_Load(), "Load", "Load", "Load for a structural model.", GH_ParamAccess.list);
            pManager.Register_StringParam("Debug Info", "Debug Info", "Used to check VS debug");
        }

        protected override void OnComponentLoaded()
        {
            base.OnComponentLoaded();
            foreach (SubComponent sc in _subComponents)
                sc.OnComponentLoaded();
        }

        protected override void SolveInstance(IGH_DataAccess DA, EvaluationUnit unit)
        {
            // With no active unit there is nothing to solve, so no output is set.
            if (unit == null)
                return;
            // Decides here on which sub-component to run
            SubComponent subComponent = _subComponents.Where(subComponent => unit.Name.Equals(subComponent.name())).FirstOrDefault<SubComponent>();
            // A unit name that matches no registered sub-component's name() stops the solve with
            // an exception.
            if (subComponent == null)
                throw new Exception("Invalid sub-component");
            subComponent.SolveInstance(DA, out string msg, out GH_RuntimeMessageLevel level);
            // An empty message means no runtime message. Otherwise the note is joined directly
            // after the sub-component's text, so that text supplies its own trailing punctuation
            // and space.
            if (!msg.Equals(string.Empty))
                AddRuntimeMessage(level, $"{msg}May cause errors in exported models.");
        }
    }
}
