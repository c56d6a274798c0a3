/*
 * Offers several load makers in one switchable component: each sub-component registers its own
 * evaluation unit and inputs, and the selected unit decides whose SolveInstance runs. The order of
 * the list is set at registration, and its first entry provides the default unit. Any message
 * returned by the chosen sub-component is raised at the level it gives, with a note appended.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Loads;

using QuadariaProperties = Quadaria.Properties;

namespace Quadaria.GHopper.Loads
{
    public class Component_Load : GH_SwitcherComponent
    {
        /// <summary>
        /// Filled only in RegisterEvaluationUnits; DefaultEvaluationUnit indexes [0], which assumes
        /// this list has already been filled.
        /// </summary>
        readonly List<SubComponent> subcomponents_ = new List<SubComponent>();

        public Component_Load()
          : base(" Loads (CyveBex)", "Loads",
                "Creates all types of loads for a structural model.",
                CategoryName.name(),
                SubCategoryName.load()) { Hidden = true; }

        public override string UnitMenuName => "Type of Load:";

        public override Guid ComponentGuid => new Guid("{C9B09174-E927-4A64-9E0F-B934FAA71B97}");

        public override GH_Exposure Exposure => GH_Exposure.primary;

        /// <summary>
        /// The first registered entry, SubComponent_Gravity, is the default mode.
        /// </summary>
        protected override string DefaultEvaluationUnit => subcomponents_[0].name();

        protected override System.Drawing.Bitmap Icon => QuadariaProperties.Resources.Force;

        /// <summary>
        /// No fixed inputs here; each evaluation unit registers its own.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(
                new Param_Load(),
                "Load",
                "Load",
                "Load for a structural model.");
        }

        protected override void RegisterEvaluationUnits(EvaluationUnitManager mngr)
        {
            subcomponents_.Add(new SubComponent_Gravity());
            subcomponents_.Add(new SubComponent_PointLoad());
            subcomponents_.Add(new SubComponent_Strain());
            subcomponents_.Add(new SubComponent_Temperature());
            // Two mesh-load modes are added, differing only in the boolean passed together with
            // this component.
            subcomponents_.Add(new SubComponent_MeshLoad(this, true));
            subcomponents_.Add(new SubComponent_MeshLoad(this, false));

            // Each sub-component adds its own units to the manager, in list order.
            foreach (SubComponent subC in subcomponents_) { subC.registerEvaluationUnits(mngr); }
        }

        protected override void OnComponentLoaded()
        {
            base.OnComponentLoaded();
            foreach (SubComponent subC in subcomponents_) { subC.OnComponentLoaded(); }
        }

        protected override void SolveInstance(IGH_DataAccess DA, EvaluationUnit unit)
        {
            // With no unit selected, nothing is output.
            if (unit == null) { return; }

            foreach (SubComponent sc in subcomponents_)
            {
                // The first sub-component whose name() equals the unit's name handles the solve.
                if (unit.Name.Equals(sc.name()))
                {
                    sc.SolveInstance(DA, out string msg, out GH_RuntimeMessageLevel level);
                    // An empty message means no problem; any other text is reported with the level
                    // the sub-component chose.
                    if (msg != string.Empty)
                    {
                        AddRuntimeMessage(level, msg + " May cause errors in exported models.");
                    }
                    return;
                }
            }

            // Reached only when no registered name matches the selected unit.
            throw new Exception("Invalid sub-component");
        }
    }
}
