/*
 * Reads an analyzed model, an optional selection of beams, a load case and a list of curve
 * parameters, and hands them to BeamDisplacements.solve. The nested lists of translation and
 * rotation vectors it returns are spread into two data trees. Load-case ids captured in one solve
 * are kept in a field, and BeforeSolveInstance and the context-menu action use them to fill value
 * lists at input 2. Translations are converted to the display length unit before output, while
 * rotations stay in radians. A solver exception becomes an error message and leaves the outputs
 * unset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

using Quadaria.GHopper.Utilities;
using Quadaria.Results;
using Quadaria.Geometry;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Models;
using Quadaria.Models;
using Quadaria.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;

namespace Quadaria.GHopper.Results
{
    ///<summary> Component to retrieve values for translation and rotations at beam elements at positions along the beams.</summary>
    public class Component_BeamDisplacements : GH_Component
    {
        private static readonly string default_beamId = string.Empty;

        /// <summary>
        /// Parameters 0 and 1 mark the two ends of each beam. They serve both as the persistent
        /// default data of input 3 and as the fallback when that input yields nothing.
        /// </summary>
        private static readonly double default_results_pos0 =  0.0;
        private static readonly double default_results_pos1 =  1.0;

        /// <summary>
        /// Filled from the model's load ids in SolveInstance. BeforeSolveInstance runs before the
        /// solve, so value lists get the ids of the previous solution, or an empty list before the
        /// first one.
        /// </summary>
        private List<string> load_case_options = new List<string>();

        #region OVERRIDE STUFF
        public Component_BeamDisplacements()
            : base("Beam Displacements (CyveBex)",
                "BeamDisp",
                "Returns displacements along beams at specified locations: translations/rotations in global x-, y-, and z-direction; rotations about global x-, y- and z-axis.",
                CategoryName.name(),
                SubCategoryName.results())
        {
            // Hides the component's geometry preview by default.
            Hidden = true;
        }
        public override Guid ComponentGuid => new Guid("38FEBBBB-7EBC-43DA-8C6F-D48B5EC46845");
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override System.Drawing.Bitmap Icon => Properties.Resources.BeamDisplacements;
        #endregion

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Param_Model(),
                "Analyzed model", "Model", "Model with calculated displacements", GH_ParamAccess.item);

            pManager.AddGenericParameter("Beams|Identifiers", "Beams|Ids",
                "Beams or identifiers of beams for which to retrieve results. By default all elements are included.",
                GH_ParamAccess.list);
            Params.Input[1].Optional = true;

            pManager.AddGenericParameter("Load case", "LCase",
                "Name of load-case for which to retrieve results. By default results for the load-case of index 0 are retrieved.",
                GH_ParamAccess.item);
            Params.Input[2].Optional = true;

            // Registration supplies only the first default, 0.0. The second default, 1.0, is
            // appended to the persistent data on the next line, so an unconnected input carries
            // both ends.
            pManager.AddNumberParameter("ts", "ts",
               "Parameter values 0<t<1 at which to retrieve displacements along the beam.",
               GH_ParamAccess.list, default_results_pos0);
            (pManager[3] as Param_Number).PersistentData.Append(new GH_Number(default_results_pos1));
            Params.Input[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            UnitConversion m = UnitsConversionFactory.Conv().m();

            pManager.RegisterParam(new Param_Model(), "Analyzed model", "Model",
                "Model with calculated displacements");

            pManager.Register_VectorParam("Translations " + m.unitB, "Trans",
                "Translations (t) in global x-, y-, and z-direction " + m.unitB + ". For all load-cases and elements.");

            pManager.Register_VectorParam("Rotations [rad]", "Rot",
                "Rotations (r) about global x-, y-, and z-direction [rad]. For all load-cases and elements.");
        }

        protected override void BeforeSolveInstance()
        {
            // Index 2 is the load-case input. It receives the ids stored by the last
            // SolveInstance.
            ValueListUtils.updateValueLists(this, 2, load_case_options);
        }

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);
            Menu_AppendItem(menu, "Expand ValueLists", new EventHandler(ExpandValueLists));
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            UnitConversion m = UnitsConversionFactory.Conv().m();

            GH_Model gh_mdl = null;
            DA.GetData(0, ref gh_mdl);

            if (gh_mdl == null) return; // stop if there is no valid input

            load_case_options = gh_mdl.Value.lc_combinator.load_ids.ToList();

            // Input 1 may hold beams or identifiers. They come back as separate lists of string
            // ids and Guids, and both lists go to the solver.
            GHUtils.ReadGenericElemIDInputList(1, DA,
                out List<string> disp_ids, out List<Guid> disp_guids);

            // READ LOAD CASE (default is 0)
            string lc_id = GHUtils.ReadLCInput(2, DA, gh_mdl.Value.lc_combinator, 0);

            // positions
            List<double> pos = new List<double>();
            // GetDataList returns false when no data arrives. The list is then rebuilt from the
            // two defaults.
            if (!DA.GetDataList(3, pos))
                pos = new List<double>() { default_results_pos0, default_results_pos1 };

            List<List<List<Vector3>>> all_trans;
            List<List<List<Vector3>>> all_rot;
            try
            {
                BeamDisplacements.solve(
                    gh_mdl.Value, disp_ids, disp_guids, lc_id, pos,
                    out all_trans,
                    out all_rot);
            }
            catch (Exception e)
            {
                // The iteration number is prefixed, e.g. "Model of iteration #2: ...". The method
                // returns before any output is set.
                string msg = "Model of iteration #" + DA.Iteration + ": " + e.Message;
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, msg);
                return;
            }

            // Now building output tree with all locations
            var transl_tree = new Grasshopper.DataTree<GH_Vector>();
            var rot_tree = new Grasshopper.DataTree<GH_Vector>();

            // for all result cases
            var target = DA.ParameterTargetPath(1);

            // all_trans and all_rot are nested as result case, then element, then vectors, and
            // all_rot is indexed with the same counts. Each element's vectors share one branch:
            // the input-1 target path plus case and element index. For example, target {0}, case 1
            // and element 3 give {0;1;3}.
            for (int i_case = 0; i_case < all_trans.Count; i_case++)
            {
                var res_case = target.AppendElement(i_case);

                // for each element
                for (int i_elem = 0; i_elem < all_trans[i_case].Count; i_elem++)
                {
                    // Translations pass through m.toUnit into the display unit. Rotations are only
                    // converted to Rhino vectors.
                    var res_elem = res_case.AppendElement(i_elem);

                    // transl
                    foreach (Vector3 v in all_trans[i_case][i_elem])
                        transl_tree.Add(new GH_Vector(ToRhino.Convert(m.toUnit(v))), res_elem);

                    // rotations
                    foreach (Vector3 v in all_rot[i_case][i_elem])
                        rot_tree.Add(new GH_Vector(ToRhino.Convert(v)), res_elem);
                }
            }

            // set outputs
            DA.SetData(0, gh_mdl);
            DA.SetDataTree(1, transl_tree);
            DA.SetDataTree(2, rot_tree);
        }

        // ### CONTEXTMENU & ACTIONS ###
        private void ExpandValueLists(Object sender, EventArgs e)
        {
            ValueListUtils.expandValueList(this, 2, Grasshopper.Kernel.Special.GH_ValueListMode.DropDown, load_case_options);
            // Forces a recompute once the value list is attached.
            ExpireSolution(true); // Recalculate
        }
    }
}
