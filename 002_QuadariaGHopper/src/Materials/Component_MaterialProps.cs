/*
 * A switcher component whose drop-down picks an isotropic or an orthotropic material unit. It owns
 * the four shared inputs and the single material output. Each phase is forwarded to the
 * subcomponent whose name equals the active unit's name. RegisterEvaluationUnits fills
 * subcomponents_, so DefaultEvaluationUnit and the dispatching methods depend on it having run
 * first.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;

namespace Quadaria.GHopper.Materials
{
    /// <summary>
    /// Creates a material from its properties: isotropic or orthotropic, chosen from the drop-down.
    /// </summary>
    public class Component_MaterialProps : GH_SwitcherComponent
    {
        /// <summary>
        /// The order of the Add calls in RegisterEvaluationUnits decides the default unit, which is
        /// Isotrop.
        /// </summary>
        private readonly List<SubComponent> subcomponents_ = new List<SubComponent>();

        public Component_MaterialProps()
            : base("Material Properties (CyveBex)", "MatProps", "Creates a material from its properties.",
                CategoryName.name(), SubCategoryName.material())
        {
            // Turns off the component's viewport preview.
            Hidden = true;
        }

        public override string UnitMenuName => "Material:";

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{73C75A57-A7E5-4789-8DFF-D6488FD09F33}");

        public override GH_Exposure Exposure => GH_Exposure.primary;

        /// <summary>
        /// Throws if read before RegisterEvaluationUnits has filled the list.
        /// </summary>
        protected override string DefaultEvaluationUnit => subcomponents_[0].name();

        protected override System.Drawing.Bitmap Icon => Properties.Resources.MaterialProperties;

        /// <summary>
        /// The units read these shared inputs at indices 0 to 3; their own inputs follow.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Family name of material", "Family",
                "Family name of the material, e.g. 'Steel'.", GH_ParamAccess.item);
            // Params.Input[i] is the parameter just added, so each optional flag must stay in step
            // with the order of the Add calls.
            Params.Input[0].Optional = true;

            pManager.AddTextParameter("Name of material", "Name",
                "The name serves to identify a material uniquely upon selection from a list of materials.",
                GH_ParamAccess.item);
            Params.Input[1].Optional = true;

            pManager.AddGenericParameter("Element|Identifier", "Elem|Id",
                "Identifier of element or element with identifier to attach the material to.", GH_ParamAccess.item);
            Params.Input[2].Optional = true;

            pManager.AddColourParameter("Color", "Color", "Colour of the material.", GH_ParamAccess.item);
            Params.Input[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(new Param_FemMaterial(), "Material", "Mat", "Material");
        }

        protected override void RegisterEvaluationUnits(EvaluationUnitManager mngr)
        {
            // Running this twice would append duplicates; dispatch stops at the first name match,
            // so the earlier instances would keep serving.
            subcomponents_.Add(new SubComponent_MaterialPropsIsotrop());
            subcomponents_.Add(new SubComponent_MaterialPropsOrthotropic());

            foreach (SubComponent sc in subcomponents_)
                sc.registerEvaluationUnits(mngr);
        }

        protected override void OnComponentLoaded()
        {
            base.OnComponentLoaded();
            // The base handling runs first, then every subcomponent gets its load hook, not only
            // the active one.
            foreach (SubComponent sc in subcomponents_)
                sc.OnComponentLoaded();
        }

        /// <summary>
        /// The active unit fills the value lists of its strength-hypothesis input.
        /// </summary>
        protected override void BeforeSolveInstance(EvaluationUnit unit)
        {
            // Only the first subcomponent whose name matches is prepared; an unknown name does
            // nothing here, unlike SolveInstance.
            foreach (SubComponent sc in subcomponents_)
                if (unit.Name.Equals(sc.name()))
                {
                    sc.BeforeSolveInstance(this);
                    return;
                }
        }

        protected override void SolveInstance(IGH_DataAccess DA, EvaluationUnit unit)
        {
            // With no active unit the component leaves its output empty and posts no message.
            if (unit == null)
                return;

            foreach (SubComponent sc in subcomponents_)
                if (unit.Name.Equals(sc.name()))
                {
                    // Only a non-empty msg becomes a runtime message, at the level the
                    // subcomponent chose.
                    sc.SolveInstance(DA, out string msg, out GH_RuntimeMessageLevel level);
                    if (msg != string.Empty)
                        AddRuntimeMessage(level, msg);
                    return;
                }

            // Reached only when no subcomponent name equals the active unit's name, for example
            // when a unit and its subcomponent are named differently.
            throw new Exception("Invalid sub-component");
        }
    }
}
