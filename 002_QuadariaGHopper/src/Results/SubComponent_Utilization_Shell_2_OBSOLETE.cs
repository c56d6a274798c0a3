/*
 * Shell mode of the switching utilization component: it registers a "Shells" evaluation unit with
 * no extra parameters and computes utilizations with Utilization_Shell.solve. SolveInstance reads
 * the model, element identifiers and load case from the shared inputs 0 to 2. It solves on a clone
 * of the model and writes the nested utilizations as a data tree to output 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;

using Quadaria.Utilities;
using Quadaria.Geometry;
using Quadaria.Results;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;

using Quadaria.GHopper.Utilities.UIWidgets;


namespace Quadaria.GHopper.Results
{
    public class SubComponent_Utilization_Shell_2_OBSOLETE : SubComponent
    {
        /// <summary>
        /// Load ids of the last model solved here, pushed to the value lists on input 2 by
        /// BeforeSolveInstance before the next solution.
        /// </summary>
        private List<string> load_case_options = new List<string>();

        public override string name()
        {
            // The owning component compares this with unit.Name to route calls here.
            return "Shells";
        }

        public override string display_name()
        {
            return "Shells";
        }

        public override void registerEvaluationUnits(EvaluationUnitManager mngr)
        {
            EvaluationUnit beam_unit = new EvaluationUnit(
                name(),
                display_name(),
                "Returns for shells the ratio between Van Mises Stress and yield stress for each face is returned. " +
                "Buckling is not considered. '1' means 100%",
                null)
            {
                Icon = Quadaria.Properties.Resources.Utilisation
            };

            // No unit inputs or outputs are added, so only the shared inputs 0 to 2 and outputs 0
            // and 1 are in play.
            mngr.RegisterUnit(beam_unit);
        }

        public override void BeforeSolveInstance(GH_Component component)
        {
            // update ValueList of options for load-case selection if a new model is available
            ValueListUtils.updateValueLists(
                component: component,
                input: 2, // load-case input
                valueList_options: load_case_options);
        }

        public override void SolveInstance(IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level)
        {
            level = GH_RuntimeMessageLevel.Warning;

            msg = string.Empty;

            // Retrieve input parameters
            Models.GH_Model gh_mdl = null;
            // Without a model nothing is set and msg stays empty.
            if (!DA.GetData(0, ref gh_mdl))
            {
                return;
            }

            load_case_options =
                    gh_mdl.Value.lc_combinator.load_ids.ToList();

            List<string> elemIDs = GHUtils.ReadElemIDInput(1, DA, string.Empty);

            string load_case = GHUtils.ReadLCInput(
                plugInd: 2,
                DA: DA,
                lccombi: gh_mdl.Value.lc_combinator,
                lcIndDefault: 0);

            // workaround for destroyed state of structural element in model with analysis-results
            Quadaria.Models.Model gh_model_clone = gh_mdl.Value.Clone();
            // The clone is converted and solved, and it is what output 0 returns.
            gh_model_clone.fe2model();


            UtilizationResults_Shell res;

            try
            {
                Utilization_Shell.solve(
                    gh_model_clone,
                    elemIDs,
                    load_case,
                    out res,
                    out msg);

                if (!msg.Equals(string.Empty))
                {
                    // Non-empty solver text is passed up as a warning.
                    level = GH_RuntimeMessageLevel.Warning;
                }
            }
            catch (Exception ex)
            {
                // The error names the iteration, and the outputs stay unset.
                msg = "Model of iteration #" + DA.Iteration.ToString() + ": " +
                        ex.Message;
                level = GH_RuntimeMessageLevel.Error;
                return;
            }

            // create data-tree with utilizations and store them in output
            DataTree<double> GH_util = new DataTree<double>();

            GH_Path path = DA.ParameterTargetPath(0);

            // Each inner list of res.util gets its own branch: with base path {0}, list 0 goes to
            // {0;0} and list 1 to {0;1}.
            for (int i = 0; i < res.util.Count; ++i)
            {
                GH_Path p = path.AppendElement(i);
                foreach (double util in res.util[i])
                {
                    GH_util.Add(util, p);
                }
            }

            DA.SetData(0, new GH_Model(gh_model_clone));
            DA.SetDataTree(1, GH_util);
        }
    }
}
