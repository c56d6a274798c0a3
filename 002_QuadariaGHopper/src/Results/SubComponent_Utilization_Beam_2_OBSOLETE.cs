/*
 * Beam mode of the switching utilization component: it adds five inputs and ten outputs to a
 * "Beams" evaluation unit and computes utilizations with Utilization_Beam.solve. Its unit inputs
 * follow the component's three shared inputs, so SolveInstance reads them at indices 3 to 7. Its
 * outputs follow the shared model and utilization outputs at 0 and 1. SolveInstance works on a
 * clone of the input model, outputs that clone, and reports problems to the owning component
 * through msg and level rather than adding runtime messages itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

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
    public class SubComponent_Utilization_Beam_2_OBSOLETE : SubComponent
    {
        /// <summary>
        /// These defaults serve twice: as the registered defaults of the unit inputs, and as the
        /// fallbacks in SolveInstance when DA.GetData finds no data.
        /// </summary>
        private static double default_gammaM0 = 1.0;
        private static double default_gammaM1 = 1.1;
        private static bool default_elast_design = true;
        private static int default_n_samples = 3;
        private static bool default_with_details = false;

        /// <summary>
        /// Load ids of the last model solved in this mode. BeforeSolveInstance pushes them into the
        /// value lists on input 2 before the next solution.
        /// </summary>
        private List<string> load_case_options = new List<string>();

        public override string name()
        {
            // Must equal the unit's name, since the owning component dispatches by comparing
            // unit.Name with name().
            return "Beams";
        }

        public override string display_name()
        {
            return "Beams";
        }

        public override void registerEvaluationUnits(EvaluationUnitManager mngr)
        {
            // The unit takes name() as its name, which is what lets the owning component's
            // dispatch find this sub-component.
            EvaluationUnit beam_unit = new EvaluationUnit(
                name(),
                display_name(),
                "Returns the utilization of beams for each load case according to Eurocode 3 (EN 1993-1-1) annex B. " +
                "'1' means 100%",
                null)
            {
                Icon = Quadaria.Properties.Resources.Utilisation
            };

            mngr.RegisterUnit(beam_unit);

            // Unit input 0 (nSamples) appears as component input 3, and Elast, gammaM0, gammaM1
            // and Details? follow at 4 to 7.
            beam_unit.RegisterInputParam(
                new Param_Integer(),
                "Number of sample points",
                "nSamples",
                "Number of sample points where cross section forces and resistance" +
                " are compared for cross section design.",
                GH_ParamAccess.item,
                new GH_Integer(default_n_samples));

            // Inputs[0] is the sample count just registered. All five unit inputs are made
            // optional and fall back to their defaults.
            beam_unit.Inputs[0].Parameter.Optional = true;

            beam_unit.RegisterInputParam(
                new Param_Boolean(),
                "Elastic design",
                "Elast",
                "true: elastic cross section design utilization; " +
                "false: plastic cross section design utilization for beams. Default: true.",
                GH_ParamAccess.item,
                new GH_Boolean(default_elast_design));

            beam_unit.Inputs[1].Parameter.Optional = true;

            beam_unit.RegisterInputParam(
                new Param_Number(),
                "gammaM0",
                "gammaM0",
                "Material safety factor in case that buckling does not lead to failure.",
                GH_ParamAccess.item,
                new GH_Number(default_gammaM0));

            beam_unit.Inputs[2].Parameter.Optional = true;

            beam_unit.RegisterInputParam(
                new Param_Number(),
                "gammaM1",
                "gammaM1",
                "Material safety factor in case that buckling leads to failure.",
                GH_ParamAccess.item,
                new GH_Number(default_gammaM1));

            beam_unit.Inputs[3].Parameter.Optional = true;

            beam_unit.RegisterInputParam(
                new Param_Boolean(),
                "With details?",
                "Details?",
                "If true details regarding intermediate" +
                " results are output at 'Details'.",
                GH_ParamAccess.item,
                new GH_Boolean(default_with_details));

            beam_unit.Inputs[4].Parameter.Optional = true;

            // Supplies only the unitB label for the stress outputs; this class converts no values.
            UnitConversion stress = UnitsConversionFactory.Conv().kN_cm2();

            // Unit outputs follow the shared ones: sig-max is output 2, sig-min 3 and tau-max 4,
            // then Util-N to Util-Mz take 5 to 10, and Details takes 11.
            beam_unit.RegisterOutputParam(
                new Param_Number(),
                "sig-max " + stress.unitB, // name
                "sig-max", // nickname
                "Maximum axial normal stress " + stress.unitB +
                " calculated from sig = N/A +- My/Wy +- Mz/Wz.");

            beam_unit.RegisterOutputParam(
                new Param_Number(),
                "sig-min " + stress.unitB, // name
                "sig-min", // nickname 
                "Minimum axial normal stress " + stress.unitB +
                " calculated from sig = N/A +- My/Wy +- Mz/Wz.");

            beam_unit.RegisterOutputParam(
                new Param_Number(),
                "tau-max " + stress.unitB, // name
                "tau-max", // nickname
                "Maximum absolute shear stress " + stress.unitB +
                " including torsion and shear in local Y- or Z-direction.");

            beam_unit.RegisterOutputParam(
                new Param_Number(),
                "Util-N", // name
                "Util-N", // nickname
                "Contribution of axial force to the total utilization.");

            beam_unit.RegisterOutputParam(
                new Param_Number(),
                "Util-Vy", // name
                "Util-Vy", // nickname
                "Ratio between governing and ultimate" +
                " shear force in Y-direction.");

            beam_unit.RegisterOutputParam(
                new Param_Number(),
                "Util-Vz", // name
                "Util-Vz", // nickname
                "Ratio between governing and ultimate" +
                " shear force in Z-direction.");

            beam_unit.RegisterOutputParam(
                new Param_Number(),
                "Util-Mt", // name
                "Util-Mt", // nickname
                "Ratio between governing and ultimate" +
                " torsional moment.");

            beam_unit.RegisterOutputParam(
                new Param_Number(),
                "Util-My", // name
                "Util-My", // nickname
                "Contribution of bending moment about to local" +
                " Y-axis to the total utilization.");
            
            beam_unit.RegisterOutputParam(
                new Param_Number(),
                "Util-Mz", // name
                "Util-Mz", // nickname
                "Contribution of bending moment about to local" +
                " Z-axis to the total utilization.");

            beam_unit.RegisterOutputParam(
                new Param_String(),
                "Details", // name
                "Details", // nickname
                "Intermediate values of the design calculations.");
        }

        /// <summary>
        /// Refreshes the value lists on input 2 from this sub-component's own option list.
        /// </summary>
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
            // Warning is the default level, and the owning component shows it only if msg ends up
            // non-empty.
            level = GH_RuntimeMessageLevel.Warning;

            msg = string.Empty;

            // Retrieve input parameters
            Models.GH_Model gh_mdl = null;
            // Without a model this returns with an empty msg, so no message appears and the
            // outputs stay empty.
            if (!DA.GetData(0, ref gh_mdl))
            {
                return;
            }

            load_case_options =
                    gh_mdl.Value.lc_combinator.load_ids.ToList();

            // Element identifiers come from input 1, with an empty string as default.
            List<string> elemIDs = GHUtils.ReadElemIDInput(1, DA, string.Empty);

            // Load case by name or index, with index 0 when none is given.
            string load_case = GHUtils.ReadLCInput(
                plugInd: 2,
                DA: DA,
                lccombi: gh_mdl.Value.lc_combinator,
                lcIndDefault: 0);

            // retrieve rest of the input
            GH_Integer n_samples = new GH_Integer(default_n_samples);
            // Read into a GH_Integer, so its Value is what reaches the solver.
            DA.GetData(3, ref n_samples);

            GH_Boolean elast_design = new GH_Boolean(default_elast_design);
            // The wrapper's Value selects elastic (true) or plastic (false) cross-section design.
            DA.GetData(4, ref elast_design);

            double gammaM0 = default_gammaM0;
            DA.GetData(5, ref gammaM0);

            double gammaM1 = default_gammaM1;
            DA.GetData(6, ref gammaM1);

            bool with_details = default_with_details;
            // The flag is passed to the solver, and res.details is written to output 11.
            DA.GetData(7, ref with_details);

            // workaround for destroyed state of structural element in model with analysis-results
            Quadaria.Models.Model gh_model_clone = gh_mdl.Value.Clone();
            // fe2model is called on the clone, not on gh_mdl.Value, and the clone is both solved
            // and returned on output 0.
            gh_model_clone.fe2model();

            UtilizationResults_Beam res;

            try
            {
                // msg comes back from the solver, and any non-empty text is passed up as a
                // warning.
                Utilization_Beam.solve(
                    gh_model_clone,
                    elemIDs,
                    load_case,
                    n_samples.Value,
                    elast_design.Value,
                    gammaM0,
                    gammaM1,
                    with_details,
                    out res,
                    out msg);

                if(!msg.Equals(string.Empty))
                {
                    level = GH_RuntimeMessageLevel.Warning;
                }
            }
            catch (Exception ex)
            {
                // The error names the iteration, and returning here leaves all outputs unset.
                msg = "Model of iteration #" + DA.Iteration.ToString() + ": " +
                        ex.Message;
                level = GH_RuntimeMessageLevel.Error;
                return;
            }

            // Output 0 carries the cloned, solved model rather than the input model.
            DA.SetData(0, new GH_Model(gh_model_clone));

            // res.util fills the shared output 1, and the remaining lists go to the unit's outputs
            // in registration order.
            DA.SetDataList(1, res.util);
            DA.SetDataList(2, res.sig_max);
            DA.SetDataList(3, res.sig_min);
            DA.SetDataList(4, res.tau_max);
            DA.SetDataList(5, res.util_N);
            DA.SetDataList(6, res.util_Vy);
            DA.SetDataList(7, res.util_Vz);
            DA.SetDataList(8, res.util_Mt);
            DA.SetDataList(9, res.util_My);
            DA.SetDataList(10, res.util_Mz);
            DA.SetDataList(11, res.details);
        }
    }
}
