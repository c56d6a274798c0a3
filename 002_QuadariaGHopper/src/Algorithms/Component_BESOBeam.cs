/*
 * Runs beam BESO as a Grasshopper switcher component: it reads a model, seven main inputs and
 * seven settings-menu inputs, checks them, passes them to BESOBeam.solve and turns the results
 * into five outputs. RegisterInputParams and RegisterEvaluationUnits fix the port order that
 * SolveInstance_ relies on when it reads indices 0 to 13. The static defaults serve both as port
 * defaults and as fallbacks in SolveInstance_. SolveInstance only forwards to SolveInstance_ when
 * an evaluation unit is supplied; otherwise it posts an error. A missing model returns silently,
 * while a failed licence, model or identifier check or a solver exception posts a message; in all
 * of these cases no output is set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Quadaria.Algorithms;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.Licenses;
using Quadaria.Models;
using Quadaria.Results;
using Quadaria.Utilities;
using Rhino.Geometry;
using Quadaria.Properties;
using Quadaria.GHopper.Utilities.UIWidgets;

namespace Quadaria.GHopper.Algorithms
{
    /// <summary>
    /// Quadaria component for BESO of beam structures.
    /// </summary>
    public class Component_BESOBeam : GH_SwitcherComponent
    {
        /// <summary>
        /// Initializes a new instance of the Component_BESOBeam class.
        /// </summary>
        public Component_BESOBeam()
            : base("BESO for Beams (CyveBex)",
                   "BESOBeam",
                   "Bidirectional Evolutionary Structural Optimization for beam structures.",
                   CategoryName.name(),
                   SubCategoryName.algorithms()) 
        {
            // Hidden is set in the constructor, so new instances start with their preview switched
            // off.
            Hidden = true;
        }

        /// <summary>
        /// Grasshopper matches saved definitions to this class by this GUID, so it must stay
        /// unchanged.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{16568B91-83DE-4732-A91C-21311D9DBEB5}"); }
        }

        public override GH_Exposure Exposure {
          get { return GH_Exposure.tertiary; }
        }

        // Values of default optimization parameters.
        private static int default_loadcase = 0;
        /// <summary>
        /// default_elemId becomes the only identifier when ElemIds yields none, and it is also the
        /// registered default of the GroupIds port.
        /// </summary>
        private static string default_elemId = string.Empty;
        private static double default_mass_ratio = 0.5;
        /// <summary>
        /// With default_n_conv_iter, the total iteration cap passed to the solver defaults to 10 +
        /// 20 = 30.
        /// </summary>
        private static int default_n_mass_iter = 10;
        private static int default_n_conv_iter = 20;
        private static double default_tenfac = 1.0;
        private static double default_comfac = 1.0;
        private static double default_shefac = 0.0;
        private static double default_momfac = 0.0;
        /// <summary>
        /// These defaults are both the registered port values and the starting values in
        /// SolveInstance_ that stay in place when a settings input supplies nothing.
        /// </summary>
        private static double default_BESOfac = 0.0;
        private static double default_mindist = 0.0;
        private static double default_cutrate = 0.0;

        protected override System.Drawing.Bitmap Icon {
            get { return Resources.BESODesigner; }
        }

        /// <summary>
        /// Registers the input ports of this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Input 0 is the only required port; SolveInstance_ returns without a message when it
            // is empty.
            pManager.AddParameter(new Param_Model(),
                                     "Model", "Model", "Model to be optimized",
                                     GH_ParamAccess.item);

            // Entries are read as generic goo; SolveInstance_ turns them into strings with
            // GHUtils.readStrings and aborts with its error text if any entry fails.
            pManager.AddGenericParameter("Elem Identifiers", "ElemIds",
                                            "List of identifiers of single elements that take part " +
                                            "in the BESO procedure. By default the whole structure " +
                                            "is included.",
                                            GH_ParamAccess.list);
            // Params.Input indices follow registration order, so each Optional line must stay
            // after its own Add call.
            Params.Input[1].Optional = true;

            // The load-case default is the text of default_loadcase, that is "0".
            pManager.AddTextParameter("LCases", "LCases",
                                         "List of names of load-cases that are considered for BESO",
                                         GH_ParamAccess.list, default_loadcase.ToString());
            Params.Input[2].Optional = true;

            pManager.AddNumberParameter("Target mass ratio", "TargetRatio",
                                           "Target Ratio of remaining mass to initial mass of all " +
                                           "elements that take part in the BESO.",
                                           GH_ParamAccess.item, default_mass_ratio);
            Params.Input[3].Optional = true;

            // SolveInstance_ adds MaxChangeIter and MaxConvIter together to form the total
            // iteration limit given to the solver.
            pManager.AddIntegerParameter("Number of change iterations", "MaxChangeIter",
                                            "Maximum number of iterations for constantly adding " +
                                            "or removing elements in the " +
                                            "structure. After that additional iterations (until nConvIter is " +
                                            "reached) may follow to reach convergence.",
                                            GH_ParamAccess.item, default_n_mass_iter);
            Params.Input[4].Optional = true;

            pManager.AddIntegerParameter("Number of convergence iterations", "MaxConvIter",
                                            "Maximum number of iterations for reaching convergence during " +
                                            "which elements can be added and removed.",
                                            GH_ParamAccess.item, default_n_conv_iter);
            Params.Input[5].Optional = true;

            // Unlike ElemIds, SolveInstance_ adds no default entry when the group list it reads is
            // empty.
            pManager.AddTextParameter("Group Identifiers", "GroupIds",
                                         "List of identifiers of groups of elements " +
                                         "that take part in the BESO procedure and shall be " +
                                         "switched on and off collectively. " +
                                         "You can use the names of element sets and regular expressions " +
                                         "for defining groups.",
                                         GH_ParamAccess.list, default_elemId);
            Params.Input[6].Optional = true;
        }

        /// <summary>
        /// Registers the output ports of this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // The displacement label uses the unit of ucf.cm(), the same conversion SolveInstance_
            // applies to the value it writes to this port.
            UnitsConversionFactory ucf = UnitsConversionFactory.Conv();
            UnitConversion dispUnit = ucf.cm();

            pManager.Register_DoubleParam("Maximum displacement "+ dispUnit.unitB, "Disp",
                                             "Maximum displacement "+ dispUnit.unitB + 
                                             " of the model after BESO.");

            // Output indices 0 to 4 come from this registration order and are used by the SetData
            // calls at the end of SolveInstance_.
            pManager.RegisterParam(new Param_Model(), "Optimized Model", "Model", "Model after BESO.");

            // Hist is filled as a tree with one branch per iteration.
            pManager.Register_BooleanParam("History of the BESO", "Hist",
                                              "Tree of boolean values: For each iteration a list of booleans signals " +
                                              "for each element of the model whether it was on or off.");

            pManager.Register_BooleanParam("Element is active", "Is active", 
                                              "List of boolean values corresponding to each element in the optimized " +
                                              "model. True if the element is active.");
            pManager.Register_DoubleParam("Distribution of weights", "Weights", 
                                             "BESO-weight of each active group in descending order.");
        }

        protected override void RegisterEvaluationUnits(EvaluationUnitManager mngr)
        {
            // SolveInstance only solves when the switcher passes a non-null unit; this unit is the
            // one that makes that happen.
            var componentUnit =
            new EvaluationUnit("BESO for Beams (CyveBex)",
                  "BESOBeam",
                  "Bidirectional Evolutionary Structural Optimization for beam structures.",
                  Resources.BESODesigner);
            mngr.RegisterUnit(componentUnit);

            // SolveInstance_ reads the seven unit inputs registered here at indices 7 to 13, in
            // this same order, after the seven main ports.
            componentUnit.RegisterInputParam(new Param_Number(), "Weighting factor for tension",
                                                 "WTension", "Weighting factor for beams under tension.",
                                                 GH_ParamAccess.item, new GH_Number(default_tenfac));
            componentUnit.Inputs[0].Parameter.Optional = true;

            componentUnit.RegisterInputParam(new Param_Number(), "Weighting factor for compression",
                                                 "WCompr.", "Weighting factor for beams under compression.",
                                                 GH_ParamAccess.item, new GH_Number(default_comfac));
            componentUnit.Inputs[1].Parameter.Optional = true;

            componentUnit.RegisterInputParam(new Param_Number(), "Weighting factor for shear",
                                                 "WShear", "Weighting factor for beams under shear.",
                                                 GH_ParamAccess.item, new GH_Number(default_shefac));
            componentUnit.Inputs[2].Parameter.Optional = true;

            componentUnit.RegisterInputParam(new Param_Number(), "Weighting factor for moments",
                                                 "WMoment", "Weighting factor for beams under moments.",
                                                 GH_ParamAccess.item, new GH_Number(default_momfac));
            componentUnit.Inputs[3].Parameter.Optional = true;

            // Example from the port text: with 100 active elements and BESOFac 0.2, one half-step
            // changes 120 elements and the next half-step changes 20.
            componentUnit.RegisterInputParam(new Param_Number(), "BESO Factor",
                                                 "BESOFac", "Add/remove n*(1+BESOFac) of the n currently active " +
                                                 "elements in one half-step. Remove/add n*BESOFac " +
                                                 "elements in the next half-step.",
                                                 GH_ParamAccess.item, new GH_Number(default_BESOfac));
            componentUnit.Inputs[4].Parameter.Optional = true;

            componentUnit.RegisterInputParam(new Param_Number(), "Minimum distance between changing elements",
                                                 "MinDist", "Minimum distance between elements changed in one step.",
                                                 GH_ParamAccess.item, new GH_Number(default_mindist));
            componentUnit.Inputs[5].Parameter.Optional = true;

            componentUnit.RegisterInputParam(new Param_Number(), "Relative weight limit",
                                                 "WLimit", "Limit ratio between the weight of any active " +
                                                 "element to the mean weight of all active elements. " +
                                                 "Elements below that limit get removed after the last step.",
                                                 GH_ParamAccess.item, new GH_Number(default_cutrate));
            componentUnit.Inputs[6].Parameter.Optional = true;

            // The menu starts collapsed, so the seven settings stay out of view until the user
            // expands it.
            var settingsMenu = new GH_ExtendableMenu(0, "menu_settings");
            settingsMenu.Name = "Settings";
            settingsMenu.Collapse();

            componentUnit.AddMenu(settingsMenu);
            // Plugs are registered in input order, which keeps the menu order matching indices 7
            // to 13.
            settingsMenu.RegisterInputPlug(componentUnit.Inputs[0]);
            settingsMenu.RegisterInputPlug(componentUnit.Inputs[1]);
            settingsMenu.RegisterInputPlug(componentUnit.Inputs[2]);
            settingsMenu.RegisterInputPlug(componentUnit.Inputs[3]);
            settingsMenu.RegisterInputPlug(componentUnit.Inputs[4]);
            settingsMenu.RegisterInputPlug(componentUnit.Inputs[5]);
            settingsMenu.RegisterInputPlug(componentUnit.Inputs[6]);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA"> Mappings to the component's inputs and outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA, EvaluationUnit unit)
        {
            // If we found a matching evaluation unit, solve.
            if (unit != null) {
                // SolveInstance_ does not look at the unit, so any non-null unit leads to the same
                // solve.
                SolveInstance_(DA);
                return;
            }
            // None of the above? Then we should warn about it.
            this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "For this component a newer version is available. " +
                                                                  "Please use that. Outdated CyveBex-components may " +
                                                                  "show strange behavior.");
        }

        /// <summary>
        /// Reads and checks all inputs in a fixed order, runs the solver and writes the five
        /// outputs; every early return leaves all outputs unset.
        /// </summary>
        protected void SolveInstance_(IGH_DataAccess DA)
        {
            // Input Fem_model to be optimized.
            GH_Model gh_mdl = null;
            // Without a model nothing can run, so the method returns without posting a message.
            if (!DA.GetData(0, ref gh_mdl))
                return;

            Model quadaria_model = gh_mdl.Value;

            // Is license valid?
            string msg;
            // The licence is checked against the model before the model's fitness, and its failure
            // text is shown as an error.
            if (!License.license_is_valid(quadaria_model, out msg)) {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, msg);
                return;
            }

            // Is the model valid?
            if (!quadaria_model.fitForCalculation()) {
                // An unfit model only raises a warning, but it still stops the solve.
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,
                                           quadaria_model.fitForCalculationMsg());
                return;
            }

            // Optimization parameters.

            List<string> ids = new List<string>();
            List<IGH_Goo> ghIds = new List<IGH_Goo>();
            DA.GetDataList(1, ghIds);
            string error_list;
            // readStrings collects unreadable entries in error_list, and any text there aborts
            // before solving.
            GHUtils.readStrings(ghIds, out ids, out error_list);
            if (error_list != string.Empty) {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, error_list);
                return;
            }
            // An empty identifier list becomes a single default_elemId entry, so the solver always
            // receives at least one identifier.
            if (ids.Count == 0){
                ids.Add(default_elemId);
            }

            List<string> groups = new List<string>();
            List<IGH_Goo> ghGroups = new List<IGH_Goo>();
            DA.GetDataList(6, ghGroups);
            GHUtils.readStrings(ghGroups, out groups, out error_list);
            if (error_list != string.Empty) {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, error_list);
                return;
            }


            List<GH_String> GHlcs = new List<GH_String>();
            // If the LCases port yields nothing, load case "0" is used.
            if (!DA.GetDataList(2, GHlcs))
                GHlcs.Add(new GH_String(default_loadcase.ToString()));

            var load_cases = FromGH.Values(GHlcs);

            // Each value starts at its default, and GetData overwrites it only when the port
            // supplies data, so unconnected optional inputs keep their defaults.
            double ratio = default_mass_ratio;
            DA.GetData(3, ref ratio);
            int n_mass_iter = default_n_mass_iter;
            DA.GetData(4, ref n_mass_iter);
            int n_conv_iter = default_n_conv_iter;
            DA.GetData(5, ref n_conv_iter);
            double tenfac = default_tenfac;
            // Indices 7 to 13 are the settings-menu inputs of the evaluation unit, in the order
            // they were registered.
            DA.GetData(7, ref tenfac);
            double comfac = default_comfac;
            DA.GetData(8, ref comfac);
            double shefac = default_shefac;
            DA.GetData(9, ref shefac);
            double momfac = default_momfac;
            DA.GetData(10, ref momfac);
            double BESOfac = default_BESOfac;
            DA.GetData(11, ref BESOfac);
            double mindist = default_mindist;
            DA.GetData(12, ref mindist);
            double cutrate = default_cutrate;
            DA.GetData(13, ref cutrate);

            List<List<bool>> history = null;
            List<bool> is_active = null;
            List<double> weights = null;
            double max_defo = 0.0;
            try {
              // The total iteration cap is n_mass_iter + n_conv_iter, which is 10 + 20 = 30 with
              // defaults. quadaria_model is passed both as input and by ref, so after the call the
              // variable holds whatever model solve hands back, and that model is the one output.
              BESOBeam.solve(quadaria_model, ids, groups, load_cases, ratio, n_mass_iter, n_mass_iter + n_conv_iter,
                                 tenfac, comfac, shefac, momfac, BESOfac, mindist, cutrate, 0.00001,
                                 ref history, ref is_active, ref weights, ref max_defo, ref quadaria_model);
            }
            catch (Exception ex) {
              // Solver exceptions are shown as an error message and leave all outputs unset.
              this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
              return;
            }

            DataTree<bool> GH_BESODes = new DataTree<bool>();
            // Each iteration's flags go to a branch made of the target path of input 0 plus the
            // iteration index; for example, {0} gives {0;0}, {0;1}, and so on.
            GH_Path path = DA.ParameterTargetPath(0);
            for (int i = 0; i < history.Count; i++) {
                var p1 = path.AppendElement(i);
                foreach (var b in history[i])
                    GH_BESODes.Add(b, p1);
            }

            UnitsConversionFactory ucf = UnitsConversionFactory.Conv();
            // max_defo is converted with ucf.cm().toUnit so that the value matches the unit shown
            // in the Disp label.
            DA.SetData(0, ucf.cm().toUnit(max_defo));
            DA.SetData(1, new GH_Model(quadaria_model));
            DA.SetDataTree(2, GH_BESODes);
            DA.SetDataList(3, is_active);
            DA.SetDataList(4, weights);
        }
    }
}
