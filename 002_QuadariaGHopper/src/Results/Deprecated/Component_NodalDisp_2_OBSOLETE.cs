/*
 * Returns nodal translations and rotations of an analyzed model for one chosen load case. Before
 * each solution, `BeforeSolveInstance` refreshes any value lists wired to the load-case input from
 * `load_case_options`. `SolveInstance` then refills that field from the model's load ids, so the
 * offered options reflect the model seen in the previous solution. Results come from
 * `NodalDisp.solve`. A single result list is output as flat lists, and several are output as trees
 * under the input path. A context-menu item expands value lists and forces a re-solve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.Geometry;
using Quadaria.Models;
using GH_IO.Serialization;
using Grasshopper.Kernel.Data;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Utilities;

namespace Quadaria.GHopper.Results.Deprecated
{
    /// <summary>
    /// Implements UI and solution algorithm for the Nodal Translations component.
    /// </summary>
    public class Component_NodalDisp_2_OBSOLETE : GH_Component
    {
        /// <summary>
        /// Shared state: written in `SolveInstance` and read in `BeforeSolveInstance`, which runs
        /// first, so the options lag one solution behind. The field starts empty, so the first
        /// refresh offers nothing.
        /// </summary>
        private List<string> load_case_options = new List<string>();
        public Component_NodalDisp_2_OBSOLETE()
          : base("Nodal Displacements (CyveBex)",
                "NodeDisp",
                "Returns nodal displacements: translations/rotations in global x-, y-, and z-direction; rotations about global x-, y- and z-axis.",
                CategoryName.name(),
                SubCategoryName.results())
        { Hidden = true; }

        public override Guid ComponentGuid => new Guid("{EDF527B8-8BE6-489F-8643-848F49537F13}");
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        
        protected override System.Drawing.Bitmap Icon => Properties.Resources.Displacement;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(
                new Param_Model(),
                "Analyzed model", 
                "Model",
                "Model with calculated displacements",
                GH_ParamAccess.item);
            pManager.AddGenericParameter(
                "Load-Case", 
                "LCase", 
                "Name of load-case for which to retrieve results. By default results for load-case 0 are retrieved.",
                GH_ParamAccess.item);
            // When the input is unconnected, `ReadLCInput` receives the fallback index 0 passed in
            // `SolveInstance`.
            Params.Input[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            UnitConversion convM = UnitsConversionFactory.Conv().m();

            pManager.RegisterParam(
                new Param_Model(),
                "Analyzed model", 
                "Model",
                "Model with calculated displacements");
            
            pManager.Register_VectorParam(
                $"Nodal translations {convM.unitB}", 
                "Trans", 
                $"Nodal translations (t) in global x-, y-, and z-direction {convM.unitB} for all nodes.");
            pManager.Register_VectorParam(
                "Nodal rotations [rad]", 
                "Rot", 
                "Nodal rotations (r) about global x-, y-, and z-direction [rad]  for all nodes.");
        }

        /// <summary>
        /// Updates value lists attached to input 1 with the current options in drop-down mode,
        /// before this solution reads the input.
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            ValueListUtils.updateValueLists(
                this, 
                1, 
                load_case_options, 
                null, 
                GH_ValueListMode.DropDown);
        }

        protected override void AppendAdditionalComponentMenuItems(
            ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);
            // Adds a menu entry that runs `ExpandValueLists`.
            GH_DocumentObject.Menu_AppendItem(menu, "Expand ValueLists", ExpandValueLists);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            UnitConversion convM = UnitsConversionFactory.Conv().m();

            GH_Model gh_kmodel = null;
            if (!DA.GetData(0, ref gh_kmodel))
                return;
            if (null == gh_kmodel)
                return;

            Model model = gh_kmodel.Value.Clone();
            model.fe2model();

            // Stores the model's load ids for the next `BeforeSolveInstance` value-list refresh.
            load_case_options = model.lc_combinator.load_ids.ToList();
            // Resolves input 1 against the model's load-case combinator, with 0 as the fallback.
            string load_case = GHUtils.ReadLCInput(1, DA, gh_kmodel.Value.lc_combinator, 0);
            List<List<Vector3>> trans, rots;
            try
            {
                Quadaria.Results.NodalDisp.solve(
                    gh_kmodel.Value,
                    load_case,
                    new List<int>(),
                    out trans, out rots);
            }
            catch (Exception ex)
            {
                // The message names the iteration so a failing model can be located; outputs stay
                // unset after the error.
                string message = $"Model of iteration #{DA.Iteration}: {ex.Message}";
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, message);
                return;
            }

            DA.SetData(0, new GH_Model(model));
            // With exactly one result list the outputs are flat lists. Otherwise each list becomes
            // part of a tree rooted at input 0's target path.
            if (trans.Count == 1)
            {
                DA.SetDataList(1, ToGH.Values(convM.toUnit(trans[0])));
                DA.SetDataList(2, ToGH.Values(rots[0]));
            }
            else
            {
                GH_Path path = DA.ParameterTargetPath(0);
                DA.SetDataTree(1, ToGH.Values(convM.toUnit(trans), path));
                DA.SetDataTree(2, ToGH.Values(rots, path));
            }
        }

        /// <summary>
        /// Menu handler for the "Expand ValueLists" entry.
        /// </summary>
        private void ExpandValueLists(object sender, EventArgs e)
        {
            ValueListUtils.expandValueList(
                this, 
                1, 
                GH_ValueListMode.DropDown, 
                null);
            // Expiring with `true` schedules a new solution, so the expanded lists are read at
            // once.
            this.ExpireSolution(true);
        }
    }
}
