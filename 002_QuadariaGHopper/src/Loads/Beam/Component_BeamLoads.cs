/*
 * Grasshopper switcher component that gathers six beam-load sub-components behind one node, with a
 * right-click choice of load type. RegisterEvaluationUnits creates the sub-components and lets
 * each one register its own evaluation unit, and the first one added becomes the default unit.
 * Every unit shares the two inputs registered here, beam/identifier and load-case, which a
 * sub-component such as the block load reads first, at indices 0 and 1. SolveInstance checks the
 * license, then passes the data access to the sub-component whose name matches the active unit and
 * forwards that sub-component's message.
 */
using Eto.Forms;
using Grasshopper.Kernel;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Licenses;
using Quadaria.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
namespace Quadaria.GHopper.Loads.Beam
{
    public class Component_BeamLoads : GH_SwitcherComponent
    {
        private const int DefaultLoadCase = 0;
        private const string DefaultBeamId = "";

        /// <summary>
        /// Filled only by RegisterEvaluationUnits; DefaultEvaluationUnit and SolveInstance index
        /// and search it, so both rely on registration having already run.
        /// </summary>
        private readonly List<SubComponent> _subComponents = new List<SubComponent>();

        public Component_BeamLoads()
            : base("Beam Loads (CyveBex)", "Beam Loads",
                  "Creates all types of loads for a beam element.",
                  CategoryName.name(), SubCategoryName.load())
        {
            base.Hidden = true;
        }
        public override string UnitMenuName
        {
            get
            {
                return "Type of Load:";
            }
        }
        public override GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.primary;
            }
        }
        public override Guid ComponentGuid { get { return new System.Guid("{3FF3223C-8860-419A-9869-4DE9C0AF52BE}"); } }
        protected override string DefaultEvaluationUnit
        {
            get
            {
                // Index 0 is the concentrated load, the first one added in
                // RegisterEvaluationUnits; if the list were still empty this would throw
                // ArgumentOutOfRangeException.
                return this._subComponents[0].name();
            }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Resources.LineLoad;
            }
        }

        protected override void RegisterEvaluationUnits(EvaluationUnitManager mngr)
        {
            this._subComponents.Add(new SubComponent_ConcentratedLoad(this));
            this._subComponents.Add(new SubComponent_BlockLoad(this));
            this._subComponents.Add(new SubComponent_GapLoad(this));
            this._subComponents.Add(new SubComponent_Imperfection(this));
            this._subComponents.Add(new SubComponent_PolylinearLoad(this));
            this._subComponents.Add(new SubComponent_TrapezoidalLoad(this));

            // Each sub-component builds its own unit with its inputs and menu, then registers it
            // with the manager.
            foreach (SubComponent c in this._subComponents)
            {
                c.registerEvaluationUnits(mngr);
            }
        }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // i starts at -1 so each 'i += 1' gives the index of the parameter just added: 0 for
            // Beam|Id and 1 for Load-case.
            int i = -1;
            pManager.AddGenericParameter("Beam|Identifier", "Beam|Id", "Beam or identifier of the beam to which the load applies. By default it applies to all beams and trusses. " +
                "Use regular expression '&\"id1\"|\"id2\"|...' to select multiple identifiers.", GH_ParamAccess.item);
            
            this.Params.Input[i += 1].Optional = true;
            pManager.AddTextParameter("Load-case", "LCase", "Name of load-case", GH_ParamAccess.item, DefaultLoadCase.ToString());
            this.Params.Input[i += 1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(new Param_Load(), "Load", "Load", "Load for a structural model", GH_ParamAccess.list);
        }
        protected override void OnComponentLoaded()
        {
            base.OnComponentLoaded();

            foreach (SubComponent sc in this._subComponents)
            {
                sc.OnComponentLoaded();
            }
        }
        protected override void SolveInstance(IGH_DataAccess DA, EvaluationUnit unit)
        {
            // A TypeInitializationException from the license type is reported as the
            // missing-library message, both in a dialog and on the component, and solving stops
            // with no output.
            try { License.getLicense(); }
            catch (TypeInitializationException)
            {
                MessageBox.Show(License.MissingQuadariaDllMsg, MessageBoxType.Information);
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, License.MissingQuadariaDllMsg);
                return;
            }

            // A license error, or a support period that has expired for this component, ends the
            // solve by throwing, and Grasshopper shows the exception as a runtime error on the
            // component.
            feb.LicenseValidation lean_license = License.getLicense();
            if
                (lean_license.error_flg())
                throw new Exception(lean_license.error_msg());
            if
                (lean_license.supportHasExpired(3))
                throw new Exception("The 'Beam Loads (CyveBex)'-component is not covered by your license's support period. For informationon how to extend or renew the support period please see www.structural-tools.example");

            // With no active unit there is nothing to dispatch to, so nothing is output.
            if (unit == null) return;
            var component = this._subComponents.Where(subComponent => unit.Name.Equals(subComponent.name()));

            string msg;
            GH_RuntimeMessageLevel level;
            // Only the first sub-component whose name equals the unit name is solved. Its message
            // is added unless it is empty, and then the method returns. If no name matches, the
            // loop falls through to the exception.
            foreach (var c in component)
            {
                c.SolveInstance(DA, out msg, out level);
                if (msg != string.Empty) this.AddRuntimeMessage(level, msg);
                return;
            }
            throw new Exception("Invalid sub-component");
        }
    }
}
