/*
 * Grasshopper switcher component that reports the utilization of beams or shells, with the mode
 * chosen through evaluation units. It registers three shared inputs and two shared outputs itself.
 * RegisterEvaluationUnits then creates the beam and shell sub-components, and each adds its own
 * unit plus any extra parameters. BeforeSolveInstance and SolveInstance find the sub-component
 * whose name matches the active unit and delegate to it, and any message it returns becomes a
 * runtime message on this component.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;

using Quadaria.Utilities;
using Quadaria.Models;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;

using Quadaria.GHopper.Utilities.UIWidgets;

namespace Quadaria.GHopper.Results
{
    public class Component_Utilization_2_OBSOLETE : GH_SwitcherComponent
    {
        // GH_Component Overrides
        private static readonly string default_elemId = string.Empty;

        /// <summary>
        /// Filled once in RegisterEvaluationUnits. Its order fixes the default unit, since
        /// DefaultEvaluationUnit takes entry 0.
        /// </summary>
        private readonly List<SubComponent> subcomponents_ = new List<SubComponent>();

        /// <summary>
        /// Setting Hidden = true only turns off the viewport preview of this component.
        /// </summary>
        public Component_Utilization_2_OBSOLETE()
          : base("Utilization of Elements (CyveBex)",
                "Utilization",
                "Returns the utilization of beams or shells for each load case according to Eurocode 3. " +
                "For shells the ratio between Van Mises Stress and yield stress is returned and buckling is not considered." +
                " 1 means 100%. By default all elements are included.",
                CategoryName.name(),
                SubCategoryName.results())
        {
            // This Component was replaced by the Optimization Component. 
            Hidden = true;
        }

        /// <summary>
        /// Label of the menu in which the user picks the unit.
        /// </summary>
        public override string UnitMenuName
        {
            get { return "Utilization of:"; }
        }

        public override Guid ComponentGuid
        {
            get
            {
                return new Guid("{9720F956-7379-4639-BC14-EBACDCA00A76}");
            }
        }

        public override GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.hidden;
            }
        }

        protected override string DefaultEvaluationUnit
        {
            get
            {
                // Entry 0 is the beam sub-component, so "Beams" is the unit active by default.
                return subcomponents_[0].name();
            }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Quadaria.Properties.Resources.Utilisation;
            }
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // These three inputs sit at indices 0 to 2 for every unit; the beam unit's own inputs
            // follow from index 3.
            pManager.AddParameter(
                    new Param_Model(),
                    "Analyzed model", // name
                    "Model", // nickname
                    "Model with calculated displacements",
                    GH_ParamAccess.item);

            pManager.AddGenericParameter(
                "Elements|Identifiers",
                "Elems|Ids",
                "Identifiers of elements for which to retrieve utilization values. By default all elements are included.",
                GH_ParamAccess.list);

            Params.Input[1].Optional = true;

            // Index 2 is the load-case input that the value-list helpers and the sub-components
            // address by number.
            pManager.AddGenericParameter(
                "Load-Case",
                "LCase",
                "Name of index of the load-case for which to retrieve results. " +
                "By default results for all result-cases are retrieved.",
                GH_ParamAccess.item);

            Params.Input[2].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(
                new Param_Model(),
                "Analyzed model", // name
                "Model", // nickname
                "Model with calculated displacements");

            // Output 1 is shared. The beam unit appends its outputs from index 2 on, and the shell
            // unit appends none.
            pManager.Register_DoubleParam(
                "Utilization",
                "Util",
                "Utilization [] of all active elements. If they are not of the desired type (e.g. shells or beams) zero is used as the default.");
        }

        protected override void RegisterEvaluationUnits(EvaluationUnitManager mngr)
        {
            // Beam is added first, which makes it the default unit.
            subcomponents_.Add(new SubComponent_Utilization_Beam_2_OBSOLETE());
            subcomponents_.Add(new SubComponent_Utilization_Shell_2_OBSOLETE());

            foreach (SubComponent sc in subcomponents_)
            {
                sc.registerEvaluationUnits(mngr);
            }
        }

        protected override void OnComponentLoaded()
        {
            base.OnComponentLoaded();

            // Forwarded so each sub-component can react when the component is loaded.
            foreach (SubComponent sc in subcomponents_)
            {
                sc.OnComponentLoaded();
            }
        }

        protected override void AppendAdditionalComponentMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);
            Menu_AppendItem(menu,
                "Expand ValueLists",
                new EventHandler(ExpandValueLists));
        }

        // GH_Component Overrides End

        protected override void BeforeSolveInstance(EvaluationUnit unit)
        {
            // Only the first sub-component whose name equals unit.Name is prepared; the others are
            // skipped.
            foreach (SubComponent sc in subcomponents_)
            {
                if (unit.Name.Equals(sc.name()))
                {
                    sc.BeforeSolveInstance(this);
                    break;
                }
            }
        }

        protected override void SolveInstance(IGH_DataAccess DA, EvaluationUnit unit)
        {
            // With no active unit nothing is solved and the outputs stay empty.
            if (unit != null)
            {
                foreach (SubComponent sc in subcomponents_)
                {
                    if (unit.Name.Equals(sc.name()))
                    {
                        string msg;
                        GH_RuntimeMessageLevel level;

                        // The sub-component sets the outputs itself through DA and reports
                        // problems only through msg and level.
                        sc.SolveInstance(DA, out msg, out level);

                        // A null or empty msg means there is nothing to report. Any other text is
                        // shown at the returned level, with a suffix appended.
                        if (msg != null && !msg.Equals(string.Empty))
                        {
                            this.AddRuntimeMessage(
                                level,
                                msg + " May cause errors in exported models.");
                        }
                        return;
                    }
                }

                // Reached only when no sub-component's name matches the active unit.
                throw new Exception("Invalid sub-component");
            }
        }

        private void ExpandValueLists(System.Object sender, EventArgs e)
        {
            ValueListUtils.expandValueList(
                 component: this,
                 input: 2 // load-case input
                 );

            // Recomputes so the expanded value lists are used.
            ExpireSolution(true);
        }
    }
}
