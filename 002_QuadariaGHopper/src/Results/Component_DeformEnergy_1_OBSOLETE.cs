/*
 * Grasshopper component that reads an analysed model, an optional element selection and a load
 * case, and outputs axial and bending deformation energies as data trees. Each solution first runs
 * BeforeSolveInstance, which refreshes the value lists wired to the load-case input from
 * load_case_options. SolveInstance then refills load_case_options from the model's load ids, calls
 * DeformEnergy.solve and converts every value from the kNm base into the display unit. A
 * context-menu entry expands the value lists on the load-case input and forces a recompute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Rhino.Geometry;

using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.GHopper.Models;
using Quadaria.Models;
using Quadaria.Results;
using Quadaria.Loads;
using Quadaria.GHopper.Utilities;
using Quadaria.Utilities;

namespace Quadaria.GHopper.Results
{
    public class Component_DeformEnergy_1_OBSOLETE : GH_Component
    {
        // GH_Component Overrides
        private static readonly string default_elemId = string.Empty;
        /// <summary>
        /// Load ids of the last model seen by SolveInstance. BeforeSolveInstance reads them before
        /// the next solution, so the value lists lag the model by one solution and start out empty.
        /// </summary>
        private List<string> load_case_options = new List<string>();

        /// <summary>
        /// Setting Hidden = true only switches off this component's viewport preview; the component
        /// stays on the canvas.
        /// </summary>
        public Component_DeformEnergy_1_OBSOLETE() :
            base("Deformation-Energy (CyveBex)",
                "D-Energy",
                @"Retrieves deformation energies of the elements of the model.",
                CategoryName.name(),
                SubCategoryName.results())
        {
            // From old line of components. Replaced by optimization component.
            Hidden = true;
        }

        public override Guid ComponentGuid
        {
            get
            {
                // Grasshopper matches saved definitions to this component by this Guid, so it must
                // stay unchanged.
                return new Guid("{0B2C4DD5-ACEA-4AA3-8184-1E783A00DC55}");
            }
        }

        public override GH_Exposure Exposure
        {
            get
            {
                // Hidden exposure keeps the component off the toolbar, while definitions that
                // already contain it still load.
                return GH_Exposure.hidden;
            }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Quadaria.Properties.Resources.BendingEnergy;
            }
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Input 0 has item access, so each model in an input tree triggers its own
            // SolveInstance iteration.
            pManager.AddParameter(
                new Param_Model(),
                "Analyzed model", // name
                "Model", // nickname
                "Model with calculated displacements",
                GH_ParamAccess.item);

            pManager.AddGenericParameter(
                "Elements|Identifiers",
                "Elems|Ids",
                "Elements or identifiers of elements for which to retrieve results. By default all elements are included.",
                GH_ParamAccess.list);

            // Input[1] is the element input just added. Marking it optional lets the component run
            // with nothing wired, and the reader then receives default_elemId as its default.
            Params.Input[1].Optional = true;

            pManager.AddGenericParameter(
                "Load-Case",
                "LCase",
                "Name of load-case for which to retrieve results. By default results for load-case 0 are retrieved.",
                GH_ParamAccess.item);

            // When this input is left empty, ReadLCInput uses load-case index 0.
            Params.Input[2].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // Here uc supplies only its unitB label, so the output names show the unit chosen in
            // the settings at the time of registration.
            UnitConversion uc = UnitsConversionFactory.Conv().kNm();

            pManager.RegisterParam(
                new Param_Model(),
                "Analyzed model", // name
                "Model", // nickname
                "Model with calculated displacements");

            pManager.Register_DoubleParam(
                "Axial deformation Energies " + uc.unitB,
                "Ax-Energy",
                "Internal axial deformation energy (ADE) " +
                uc.unitB +
                " of the selected elements of the selected load-cases." +
                " Path-structure in case of multiple load-cases: LoadCase/Element/{ADE}. Path-structure in case of one load-cases: Element/{ADE}. " +
                "For shells the energy of each mesh face is returned."
                );

            pManager.Register_DoubleParam(
                "Bending Energies " + uc.unitB,
                "Be-Energy",
                "Internal bending energy (BE) " +
                uc.unitB +
                " of the selected elements of the selected load-cases." +
                " Path-structure in case of multiple load-cases: LoadCase/Element/{BE}. Path-structure in case of one load-cases: Element/{ADE}. " +
                "For shells the energy of each mesh face is returned."
                );
        }

        /// <summary>
        /// Runs before any SolveInstance iteration, so it pushes the options collected in the
        /// previous solution into the value lists on input 2.
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            // update ValueList of options for load-case selection if a new model is available
            ValueListUtils.updateValueLists(
                component: this,
                input: 2, // load-case input
                valueList_options: load_case_options);
        }
        
        // GH_Component Overrides End

        protected override void AppendAdditionalComponentMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);
            Menu_AppendItem(menu,
                "Expand ValueLists",
                new EventHandler(ExpandValueLists));
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Get the units that were set in
            // Menu --> CyveBex --> Settings --> Unit
            // The units are changed just-in-time because all internal operations
            // are conducted in coherent base units.
            UnitConversion uc = UnitsConversionFactory.Conv().kNm(); // base: [kNm]

            // Retrieve input parameters
            Models.GH_Model gh_mdl = null;
            DA.GetData(0, ref gh_mdl);
            // Without a model the method returns and leaves all outputs empty for this iteration.
            if (gh_mdl == null)
            {
                return;
            }

            // This list is overwritten on every iteration, so with several models only the last
            // model's load ids reach the value lists.
            load_case_options =
                        gh_mdl.Value.lc_combinator.load_ids.ToList();

            List<string> elemIDs;
            List<Guid> guids;
            // Input 1 can hold element objects or identifier strings. The helper splits them into
            // elemIDs and guids, and both are handed to DeformEnergy.solve.
            GHUtils.ReadGenericElemIDInputList(
                plugInd: 1,
                DA: DA,
                elemIds: out elemIDs,
                elemGuids: out guids,
                default_id: default_elemId);

            // Accepts a load-case name or index, and falls back to index 0 when the input is
            // empty.
            string load_case = GHUtils.ReadLCInput(
                plugInd: 2,
                DA: DA,
                lccombi: gh_mdl.Value.lc_combinator,
                lcIndDefault: 0);

            List<List<List<double>>> Eax;
            List<List<List<double>>> Eb;

            try
            {
                // Eax and Eb come back nested as load case, element, values. Any exception aborts
                // the iteration with an error naming DA.Iteration, and no outputs are set.
                DeformEnergy.solve(
                    gh_mdl.Value,
                    load_case,
                    elemIDs,
                    guids,
                    out Eax, out Eb);
            }
            catch (Exception ex)
            {
                string msg;
                msg = "Model of iteration #" + DA.Iteration.ToString() + ": " +
                        ex.Message;
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, msg);
                return;
            }

            // create data-tree with displacements and store them in output
            DataTree<double> Eax_Grasshopper = new DataTree<double>();
            DataTree<double> Eb_Grasshopper = new DataTree<double>();

            // Target path of output 0 for this iteration, for example {0} for the first model; all
            // result branches are appended below it.
            GH_Path path = DA.ParameterTargetPath(0);

            int nC = Eax.Count;
            for (int i = 0; i < nC; ++i)
            {
                GH_Path p_c = path.AppendElement(i);
                for (int j = 0; j < Eax[i].Count; ++j)
                {
                    // With one load case the load-case level is dropped. For base {0}, element 3
                    // goes to {0;3}; with two load cases, load case 1 and element 3 go to {0;1;3}.
                    GH_Path p = nC == 1 ? path.AppendElement(j) : p_c.AppendElement(j);
                    // Eb is walked with Eax's counts, so both results must have the same nesting
                    // and lengths.
                    for (int k = 0; k < Eax[i][j].Count; ++k)
                    {
                        // toUnit turns the kNm base value into the unit selected in the settings.
                        Eax_Grasshopper.Add(uc.toUnit(Eax[i][j][k]), p);
                        Eb_Grasshopper.Add(uc.toUnit(Eb[i][j][k]), p);
                    }
                }
            }

            // The input model is passed through to output 0 unchanged.
            DA.SetData(0, gh_mdl);
            DA.SetDataTree(1, Eax_Grasshopper);
            DA.SetDataTree(2, Eb_Grasshopper);
        }

        private void ExpandValueLists(Object sender, EventArgs e)
        {
            ValueListUtils.expandValueList(
                 component: this,
                 input: 2 // load-case input
                 );

            // Expiring with recompute reruns BeforeSolveInstance and SolveInstance, so the
            // expanded lists take effect.
            ExpireSolution(true);
        }
    }
}
