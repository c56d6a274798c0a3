/*
 * Reports element utilization for an analyzed model through a switcher component with one
 * evaluation unit per element kind, beams or shells. The host registers three shared inputs
 * (model, element selection, load case) and two shared outputs. Each unit's own inputs and outputs
 * follow these shared ones. RegisterEvaluationUnits fills subcomponents_ and lets each entry
 * register its unit. BeforeSolveInstance and SolveInstance find the subcomponent whose name()
 * equals the active unit's name and forward the call. Each subcomponent reads the shared inputs,
 * runs fe2model on a clone of the model, calls its solver and writes the processed model with its
 * results, returning problems through msg and level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Utilities;
using Quadaria.Models;
using Quadaria.Results;
using Quadaria.GHopper.Models;
using GH_IO.Serialization;
using Quadaria.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;


namespace Quadaria.GHopper.Results
{
    ///<summary> Component to calculate utilization of cross-section and stability against buckling. </summary>
    public class Component_Utilization : GH_SwitcherComponent
    {
        /// <summary>
        /// Indices 0–2 are shared by both evaluation units. That is why the beam unit reads its own
        /// inputs from index 3 onward.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Param_Model(),
                "Analyzed model", "Model", "Model with calculated displacements", GH_ParamAccess.item);

            pManager.AddGenericParameter("Elements|Identifiers", "Elems|Ids",
                "Elements or identifiers of elements for which to retrieve utilization values. By default all elements are included.",
                GH_ParamAccess.list);
            Params.Input[1].Optional = true;

            // Index 2 is also the input that the value-list helpers attach to.
            pManager.AddGenericParameter("Load-Case", "LCase",
                "Name of index of the load-case for which to retrieve results. By default results for all result-cases are retrieved - the output is then the maximum of all.",
                GH_ParamAccess.item);
            Params.Input[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Outputs 0 and 1 are shared by both units. The beam unit's own outputs start at index
            // 2.
            pManager.RegisterParam(new Param_Model(), "Analyzed model", "Model",
                "Model with calculated displacements");

            pManager.Register_DoubleParam("Utilization", "Util",
                "Utilization [] of all active elements. If they are not of the desired type (e.g. shells or beams) zero is used as the default.");
        }

        // Register all evaluation units
        protected override void RegisterEvaluationUnits(EvaluationUnitManager mngr)
        {
            // Order matters here: the beam entry lands at index 0 and so becomes
            // DefaultEvaluationUnit.
            subcomponents_.Add(new SubComponent_Utilization_Beam());
            subcomponents_.Add(new SubComponent_Utilization_Shell());

            foreach (var p in subcomponents_) p.registerEvaluationUnits(mngr);
        }

        protected override void OnComponentLoaded()
        {
            base.OnComponentLoaded();

            // The load notification is forwarded to each registered subcomponent after the base
            // call.
            foreach (var p in subcomponents_) p.OnComponentLoaded();
        }

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);
            Menu_AppendItem(menu, "Expand ValueLists", new EventHandler(ExpandValueLists));
        }

        protected override void BeforeSolveInstance(EvaluationUnit unit)
        {
            foreach (var sub in subcomponents_)
            {
                // Names are compared with string.Equals, which is exact and case-sensitive. Only
                // the first match is run.
                if (unit.Name.Equals(sub.name()))
                {
                    sub.BeforeSolveInstance(this);
                    break;
                }
            }
        }

        protected override void SolveInstance(IGH_DataAccess DA, EvaluationUnit unit)
        {
            // With no active unit, nothing is read or written.
            if (unit != null)
            {
                foreach (var sub in subcomponents_)
                {
                    if (unit.Name.Equals(sub.name()))
                    {
                        sub.SolveInstance(DA, out string msg, out GH_RuntimeMessageLevel level);

                        // A null or empty msg adds no message. Otherwise the suffix is appended
                        // and the message is raised at the level the subcomponent chose.
                        if (!string.IsNullOrEmpty(msg))
                            AddRuntimeMessage(level, msg + " May cause errors in exported models.");

                        return;
                    }
                }
                // Reached only when the active unit's name matches no registered subcomponent.
                throw new Exception("Invalid sub-component");
            }
        }

        /// <summary>
        /// Filled only in RegisterEvaluationUnits. DefaultEvaluationUnit reads index 0, so it needs
        /// that registration to have run.
        /// </summary>
        private readonly List<SubComponent> subcomponents_ = new List<SubComponent>();

        private void ExpandValueLists(Object sender, EventArgs e)
        {
            // Attaches a dropdown value list to load-case input 2, then recomputes.
            ValueListUtils.expandValueList(this, 2, Grasshopper.Kernel.Special.GH_ValueListMode.DropDown, null);
            ExpireSolution(true);
        }

        private static readonly string default_elemId = string.Empty;

        public Component_Utilization() : base("Utilization of Elements (CyveBex)",
            "Utilization",
            "Returns the utilization of beams or shells for each load case according to Eurocode 3. For shells the ratio between Van Mises Stress and yield stress is returned and buckling is not considered. 1 means 100%. By default all elements are included.",
            CategoryName.name(),
            SubCategoryName.results())
        {
            // Hides the component's geometry preview by default.
            Hidden = true;
        }

        public override string UnitMenuName => "Utilization of:";

        public override Guid ComponentGuid => new Guid("27EFE29A-34D5-4DE3-A6EA-FCA25DF8766F");

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override string DefaultEvaluationUnit => subcomponents_[0].name();

        protected override System.Drawing.Bitmap Icon => Properties.Resources.Utilisation;
    }

    /// <summary>
    /// Evaluation unit for beams. It adds six optional inputs and ten outputs and passes the design
    /// settings to Utilization_Beam.solve.
    /// </summary>
    public class SubComponent_Utilization_Beam : SubComponent
    {
        public override string name()
        {
            // Must match the unit name registered below, because the host dispatches by comparing
            // the active unit's name with name().
            return "Beams";
        }

        public override string display_name()
        {
            return "Beams";
        }

        public override void registerEvaluationUnits(EvaluationUnitManager mngr)
        {
            // Built with name() so the host's lookup by unit name finds this subcomponent.
            EvaluationUnit unit = new EvaluationUnit(name(), display_name(),
                "Returns the utilization of beams for each load case according to Eurocode 3 (EN 1993-1-1) annex B. '1' means 100%", null)
            {
                Icon = Properties.Resources.Utilisation
            };

            mngr.RegisterUnit(unit);

            // The unit's inputs 0–5 are read in SolveInstance as indices 3–8, after the three
            // shared inputs.
            unit.RegisterInputParam(new Grasshopper.Kernel.Parameters.Param_Integer(),
                "Number of sample points", "nSamples",
                "Number of sample points where cross section forces and resistance are compared for cross section design.",
                GH_ParamAccess.item, new GH_Integer(default_n_samples));

            unit.Inputs[0].Parameter.Optional = true;

            unit.RegisterInputParam(new Grasshopper.Kernel.Parameters.Param_Boolean(),
                "Elastic design", "Elast",
                "true: elastic cross section design utilization; false: plastic cross section design utilization for beams. Default: true.",
                GH_ParamAccess.item, new GH_Boolean(default_elast_design));

            unit.Inputs[1].Parameter.Optional = true;

            unit.RegisterInputParam(new Grasshopper.Kernel.Parameters.Param_Number(),
                "gammaM0", "gammaM0", "Material safety factor in case that buckling does not lead to failure.", 
                GH_ParamAccess.item, new GH_Number(default_gammaM0));

            unit.Inputs[2].Parameter.Optional = true;

            unit.RegisterInputParam(new Grasshopper.Kernel.Parameters.Param_Number(),
                "gammaM1", "gammaM1", "Material safety factor in case that buckling leads to failure.",
                GH_ParamAccess.item, new GH_Number(default_gammaM1));
            
            unit.Inputs[3].Parameter.Optional = true;

            unit.RegisterInputParam(new Grasshopper.Kernel.Parameters.Param_Boolean(),
                "SwayFrame", "SwayFrame", "'True' if buckling involves sideways sway of the structure.",
                GH_ParamAccess.item, new GH_Boolean(default_frameSway));

            unit.Inputs[4].Parameter.Optional = true;

            unit.RegisterInputParam(new Grasshopper.Kernel.Parameters.Param_Boolean(),
                "With details?", "Details?", "If true details regarding intermediate results are output at 'Details'.", 
                GH_ParamAccess.item, new GH_Boolean(default_with_details));

            unit.Inputs[5].Parameter.Optional = true;

            UnitConversion kN_cm2 = UnitsConversionFactory.Conv().kN_cm2();

            // The unit's outputs 0–9 are written in SolveInstance as indices 2–11, after the two
            // shared outputs.
            unit.RegisterOutputParam(new Grasshopper.Kernel.Parameters.Param_Number(),
                "sig-max " + kN_cm2.unitB,
                "sig-max",
                "Maximum axial normal stress " + kN_cm2.unitB + " calculated from sig = N/A +- My/Wy +- Mz/Wz.");

            unit.RegisterOutputParam(new Grasshopper.Kernel.Parameters.Param_Number(),
                "sig-min " + kN_cm2.unitB,
                "sig-min",
                "Minimum axial normal stress " + kN_cm2.unitB + " calculated from sig = N/A +- My/Wy +- Mz/Wz.");

            unit.RegisterOutputParam(new Grasshopper.Kernel.Parameters.Param_Number(),
                "tau-max " + kN_cm2.unitB,
                "tau-max",
                "Maximum absolute shear stress " + kN_cm2.unitB + " including torsion and shear in local Y- or Z-direction.");

            unit.RegisterOutputParam(new Grasshopper.Kernel.Parameters.Param_Number(),
                "Util-N",
                "Util-N",
                "Contribution of axial force to the total utilization.");

            unit.RegisterOutputParam(new Grasshopper.Kernel.Parameters.Param_Number(),
                "Util-Vy",
                "Util-Vy",
                "Ratio between governing and ultimate shear force in Y-direction.");

            unit.RegisterOutputParam(new Grasshopper.Kernel.Parameters.Param_Number(),
               "Util-Vz",
               "Util-Vz",
               "Ratio between governing and ultimate shear force in Z-direction.");

            unit.RegisterOutputParam(new Grasshopper.Kernel.Parameters.Param_Number(),
                "Util-Mt",
                "Util-Mt",
                "Ratio between governing and ultimate torsional moment.");

            unit.RegisterOutputParam(new Grasshopper.Kernel.Parameters.Param_Number(),
                "Util-My",
                "Util-My",
                "Contribution of bending moment about to local Y-axis to the total utilization.");

            unit.RegisterOutputParam(new Grasshopper.Kernel.Parameters.Param_Number(),
                "Util-Mz",
                "Util-Mz",
                "Contribution of bending moment about to local Z-axis to the total utilization.");

            unit.RegisterOutputParam(new Grasshopper.Kernel.Parameters.Param_String(),
                "Details",
                "Details",
                "Intermediate values of the design calculations.");
        }

        public override void BeforeSolveInstance(GH_Component component)
        {
            // Input 2 receives the ids stored by the previous SolveInstance.
            ValueListUtils.updateValueLists(component, 2, load_case_options);
        }

        public override void SolveInstance(IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level)
        {
            // Preset so that the early return on a missing model yields a blank level and an empty
            // message, which the host ignores.
            level = GH_RuntimeMessageLevel.Blank;
            msg = string.Empty;

            var gh_mdl = default(GH_Model);
            DA.GetData(0, ref gh_mdl);

            if (gh_mdl == null)
                return;

            load_case_options = gh_mdl.Value.lc_combinator.load_ids.ToList();

            GHUtils.ReadGenericElemIDInputList(1, DA, out List<string> elemIds, out List<Guid> elemGuids);

            // When no load case is given, -1 is passed as the default index, rather than the 0
            // used by the beam-displacement component.
            string lc_id = GHUtils.ReadLCInput(2, DA, gh_mdl.Value.lc_combinator, defaultLoadcaseInd);

            // Each setting starts at its default, and GetData leaves it unchanged when the input
            // has no data. Unit inputs map as follows: nSamples at 3, Elast at 4, gammaM0 at 5,
            // gammaM1 at 6, SwayFrame at 7 and Details at 8.
            GH_Integer gh_nsamples = new GH_Integer(default_n_samples);
            DA.GetData(3, ref gh_nsamples);

            GH_Boolean gh_elae = new GH_Boolean(default_elast_design);
            DA.GetData(4, ref gh_elae);

            double gammaM0 = default_gammaM0;
            DA.GetData(5, ref gammaM0);

            double gammaM1 = default_gammaM1;
            DA.GetData(6, ref gammaM1);

            bool frameSway = default_frameSway;
            DA.GetData(7, ref frameSway);

            bool with_details = default_with_details;
            DA.GetData(8, ref with_details);

            // fe2model runs on the object returned by Clone. That object, not gh_mdl.Value, is
            // what output 0 carries.
            Model mdl = gh_mdl.Value.Clone();
            mdl.fe2model();

            UtilizationResults_Beam res = new UtilizationResults_Beam();
            try
            {
                Utilization_Beam.solve(mdl, elemIds, elemGuids, lc_id,
                    gh_nsamples.Value, gh_elae.Value,
                    gammaM0, gammaM1, frameSway, with_details, out res, out msg);

                // Any non-empty solver message is raised as a warning, and the results are still
                // written.
                if (msg != string.Empty)
                    level = GH_RuntimeMessageLevel.Warning;
            }
            catch (Exception e)
            {
                // The solver's message is replaced by the exception text. The method then returns
                // without setting any output.
                msg = "Model of iteration #" + DA.Iteration + ": " + e.Message;
                level = GH_RuntimeMessageLevel.Error;
                return;
            }

            DA.SetData(0, new GH_Model(mdl));
            // Each result list goes to the output registered at that position. Index 1 is the
            // shared Util output, and the per-quantity lists follow in unit registration order.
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

        private List<string> load_case_options = new List<string>();

        private static double default_gammaM0 = 1.0;

        private static double default_gammaM1 = 1.1;

        private static bool default_elast_design = true;

        private static bool default_frameSway = true;

        private static int defaultLoadcaseInd = -1;

        private static int default_n_samples = 3;

        private static bool default_with_details = false;
    }

    /// <summary>
    /// Evaluation unit for shells. It registers no inputs or outputs of its own and writes per-case
    /// utilizations as a tree to shared output 1.
    /// </summary>
    public class SubComponent_Utilization_Shell : SubComponent
    {
        public override string name()
        {
            return "Shells";
        }

        public override string display_name()
        {
            return "Shells";
        }

        public override void registerEvaluationUnits(EvaluationUnitManager mngr)
        {
            // Built with name() so the host's lookup by unit name finds this subcomponent.
            EvaluationUnit unit = new EvaluationUnit(name(), display_name(),
                "Returns for shells the ratio between Van Mises Stress and yield stress for each face is returned. Buckling is not considered. '1' means 100%", null)
            {
                Icon = Properties.Resources.Utilisation
            };

            mngr.RegisterUnit(unit);
        }

        public override void BeforeSolveInstance(GH_Component component)
        {
            ValueListUtils.updateValueLists(component, 2, load_case_options);
        }

        public override void SolveInstance(IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level)
        {
            level = GH_RuntimeMessageLevel.Blank;
            msg = string.Empty;

            var gh_mdl = default(GH_Model);
            DA.GetData(0, ref gh_mdl);

            if (gh_mdl == null)
                return;

            load_case_options = gh_mdl.Value.lc_combinator.load_ids.ToList();

            GHUtils.ReadGenericElemIDInputList(1, DA, out List<string> elemIds, out List<Guid> elemGuids);

            // -1 is passed as the default load-case index here as well.
            string lc_id = GHUtils.ReadLCInput(2, DA, gh_mdl.Value.lc_combinator, defaultLoadcaseInd);

            // As in the beam unit, fe2model changes the object returned by Clone, and that object
            // is output 0.
            Model mdl = gh_mdl.Value.Clone();
            mdl.fe2model();

            UtilizationResults_Shell res = new UtilizationResults_Shell();
            try
            {
                Utilization_Shell.solve(mdl, elemIds, elemGuids, lc_id, out res, out msg);

                // A non-empty solver message becomes a warning, and the tree is still built.
                if (msg != string.Empty)
                    level = GH_RuntimeMessageLevel.Warning;
            }
            catch (Exception e)
            {
                msg = "Model of iteration #" + DA.Iteration + ": " + e.Message;
                level = GH_RuntimeMessageLevel.Error;
                return;
            }

            // Create results data-tree

            var resData = new Grasshopper.DataTree<Double>();

            // Each result case gets its own branch: the target path plus the case index. For
            // example, target {0} and case 2 give {0;2}, and that branch holds the values of
            // res.util[2] in order.
            var target = DA.ParameterTargetPath(1);

            for (int i = 0; i < res.util.Count; i++)
            {
                var resCase = target.AppendElement(i);

                foreach (Double util in res.util[i])
                    resData.Add(util, resCase);
            }

            DA.SetData(0, new GH_Model(mdl));
            DA.SetDataTree(1, resData);
        }

        /// <summary>
        /// Set in SolveInstance and read by BeforeSolveInstance before the next solve, so value
        /// lists lag one solution behind.
        /// </summary>
        private List<string> load_case_options = new List<string>();

        private static int defaultLoadcaseInd = -1;
    }
}
