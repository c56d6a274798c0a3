/*
 * Defines a hidden switcher component that sets local element coordinate systems through two
 * sub-components, one for beams and one for shells. It registers no inputs of its own, so every
 * input comes from the selected unit. The solve is dispatched to the sub-component whose name
 * equals the unit name, and its message is raised with a note about exported models.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;

namespace Quadaria.GHopper.Elements.Deprecated
{
    /// <summary>
    /// Component OrientateElem
    /// </summary>
    public class Component_OrientateElem_2_OBSOLETE : GH_SwitcherComponent
    {
        /// <summary>
        /// Order fixes the default unit (element 0) and the search order in SolveInstance.
        /// </summary>
        private readonly List<SubComponent> subcomponents_ = new List<SubComponent>();

        public Component_OrientateElem_2_OBSOLETE() : base("Orientate Elem (CyveBex)", "Orientate",
            "Sets the local coordinate system of elements.", CategoryName.name(), SubCategoryName.model()) =>
            Hidden = true;

        public override string UnitMenuName => "Element Type:";

        public override Guid ComponentGuid => new Guid("{57B4FC80-0F03-46C2-A56E-394FABDE8B1E}");

        /// <summary>
        /// Hidden exposure keeps the component off the Grasshopper toolbar.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override string DefaultEvaluationUnit => subcomponents_[0].name();

        protected override System.Drawing.Bitmap Icon => Properties.Resources.OrientBeam;

        /// <summary>
        /// Registers nothing, so the only inputs are those added by the selected unit.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(new Param_Element(), "Element", "Elem",
                "Modified element or element-modifier.");
        }

        protected override void RegisterEvaluationUnits(EvaluationUnitManager mngr)
        {
            subcomponents_.Add(new SubComponent_OrientateBeam_2_OBSOLETE());
            subcomponents_.Add(new SubComponent_OrientateShell());
            foreach (SubComponent sc in subcomponents_)
                sc.registerEvaluationUnits(mngr);
        }

        protected override void OnComponentLoaded()
        {
            base.OnComponentLoaded();
            foreach (SubComponent sc in subcomponents_)
                sc.OnComponentLoaded();
        }

        protected override void SolveInstance(IGH_DataAccess DA, EvaluationUnit unit)
        {
            // With no selected unit the solve produces no output.
            if (unit == null)
                return;

            foreach (SubComponent sc in subcomponents_)
            {
                if (!unit.Name.Equals(sc.name())) continue;
                sc.SolveInstance(DA, out string msg, out GH_RuntimeMessageLevel level);
                if (msg != string.Empty)
                    AddRuntimeMessage(level, msg + " May cause errors in exported models.");
                return;
            }

            // Reached only when no registered sub-component's name matches the unit name.
            throw new Exception("Invalid sub-component");
        }
    }
}
