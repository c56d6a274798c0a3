/*
 * Exposes a hidden Grasshopper component that reads an analysed model and returns per-shell
 * section forces for one load case, switching between a principal-force view and a local-force
 * view. The component holds a list of sub-components and sends each registration, load, pre-solve
 * and solve call to the one whose name matches the active evaluation unit. Each shell
 * sub-component clones the model and runs fe2model on the clone. It then calls a force solver and
 * converts the nested results to the display units. Finally it writes them into data trees whose
 * branches follow the shell-input path, then a group index and a per-shell index. A third
 * sub-component builds force flow lines from sources, directions and tolerances; it superimposes
 * the chosen load case at factor 1.0.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Quadaria.Geometry;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Loads.Combinations;
using Quadaria.Models;
using Quadaria.Results;
using Quadaria.Utilities;

namespace Quadaria.GHopper.Results
{
    /// <summary>
    /// Switching host that holds no solve logic of its own: every entry point looks up the
    /// sub-component whose name() equals the active unit's Name and forwards to it.
    /// </summary>
    public class Component_ShellForces : GH_SwitcherComponent
    {
        public override string UnitMenuName => "Result Type:";

        public Component_ShellForces() : base(
            name: "Shell Forces (CyveBex)",
            nickname: "S-Forces",
            description: "Retrieves section forces for all shell elements of the model.",
            category: CategoryName.name(),
            subCategory: SubCategoryName.results())
        {
            // Keeps the component hidden, so it is not offered on the ribbon.
            Hidden = true;
        }

        public override Guid ComponentGuid => new Guid("{55C26652-1A75-4E9E-9AF1-0B08D6631234}");

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        /// <summary>
        /// The first entry of subcomponents_ is Principal, because RegisterEvaluationUnits adds it
        /// first, so Principal is the unit used by default.
        /// </summary>
        protected override string DefaultEvaluationUnit => subcomponents_[0].name();

        protected override System.Drawing.Bitmap Icon => Properties.Resources.SectionForces;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Inputs 0 to 2 are shared by every unit. The sub-components read them by these
            // indices: 0 is the model, 1 is the shells or ids, 2 is the load case.
            pManager.AddParameter(
              new Param_Model(),
              "Analyzed model", "Model", "Model with calculated displacements", GH_ParamAccess.item);
            pManager.AddGenericParameter(
                "Shells|Identifiers", "Shells|Ids", "Shells or identifiers of shells for which to retrieve results. By default all elements are included.", GH_ParamAccess.list);
            // Optional, so leaving shells unconnected is allowed; the description says all
            // elements are included then.
            Params.Input[1].Optional = true;

            pManager.AddGenericParameter(
                "LCase", "LCase", "Name of load-case for which to retrieve results. By default results from load-case index 0 are retrieved.", GH_ParamAccess.item);
            Params.Input[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Output 0 is shared. Each unit registers its own force outputs, and those start at
            // index 1 in the sub-components' SetDataTree calls.
            pManager.RegisterParam(
                new Param_Model(),
                "Analyzed model", "Model", "Model with calculated displacements");
        }

        /// <summary>
        /// The order of addition sets the order of the units and which unit is the default. Each
        /// sub-component then registers its own unit and outputs with the manager.
        /// </summary>
        protected override void RegisterEvaluationUnits(EvaluationUnitManager mngr)
        {
            subcomponents_.Add(new SubComponent_ShellForcesPrincipal());
            subcomponents_.Add(new SubComponent_ShellForcesLocal());

            foreach (SubComponent sc in subcomponents_)
                sc.registerEvaluationUnits(mngr);
        }

        /// <summary>
        /// Lets every sub-component react to loading, not only the active one, after the base
        /// handling has run.
        /// </summary>
        protected override void OnComponentLoaded()
        {
            base.OnComponentLoaded();
            foreach (SubComponent sc in subcomponents_)
                sc.OnComponentLoaded();
        }

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);
            // Adds a context-menu entry that turns the load-case input into a drop-down value
            // list.
            Menu_AppendItem(menu, "Expand ValueLists", new EventHandler(ExpandValueLists));
        }

        /// <summary>
        /// Only the sub-component that matches the unit runs its pre-solve step. For the shell
        /// units that step refreshes the load-case value list at input 2. If no name matches,
        /// nothing happens.
        /// </summary>
        protected override void BeforeSolveInstance(EvaluationUnit unit)
        {
            foreach (SubComponent sc in subcomponents_)
                if (unit.Name.Equals(sc.name()))
                {
                    sc.BeforeSolveInstance(this);
                    return;
                }
        }

        /// <summary>
        /// A null unit gives no output and no message. A unit whose name matches no sub-component
        /// throws.
        /// </summary>
        protected override void SolveInstance(
            IGH_DataAccess DA,
            EvaluationUnit unit)
        {
            if (null != unit)
            {
                foreach (SubComponent sc in subcomponents_)
                    if (unit.Name.Equals(sc.name()))
                    {
                        string msg;
                        GH_RuntimeMessageLevel level;
                        // A sub-component reports problems through msg and level instead of
                        // throwing. An empty msg means success and posts nothing.
                        sc.SolveInstance(DA, out msg, out level);
                        // A non-empty message is posted at the level the sub-component chose,
                        // Warning by default or Error after a caught solver exception, with a
                        // fixed suffix appended.
                        if (msg != null && msg != String.Empty)
                            AddRuntimeMessage(level, msg + " May cause errors in exported models.");
                        return;
                    }
                throw new Exception("Invalid sub-component");
            }
        }

        private void ExpandValueLists(Object sender, EventArgs e)
        {
            // Index 2 is the LCase input. Expiring the solution afterwards makes the new drop-down
            // take effect at once.
            ValueListUtils.expandValueList(this, 2,
                GH_ValueListMode.DropDown);
            ExpireSolution(true);
        }

        /// <summary>
        /// C# runs field initializers before the base constructor, so this list already exists even
        /// for calls made during base construction.
        /// </summary>
        private readonly List<SubComponent> subcomponents_ = new List<SubComponent>();
    }

    /// <summary>
    /// Local variant: eight local cross-section force outputs (three membrane, three moment, two
    /// transverse shear) for the selected shells and load case.
    /// </summary>
    public class SubComponent_ShellForcesLocal : SubComponent
    {
        public override string name() { return "Local"; }
        public override string display_name() { return "Local"; }

        public override void registerEvaluationUnits(
            EvaluationUnitManager mngr)
        {
            EvaluationUnit unit = new EvaluationUnit(
                    name: name(),
                    display_name: display_name(),
                    description: @"Returns the shells local cross section forces.",
                    key: null)
            {
                Icon = global::Quadaria.Properties.Resources.SectionForces
            };
            mngr.RegisterUnit(unit);

            UnitsConversionFactory CuF = UnitsConversionFactory.Conv();
            var CuF_kN = CuF.kN();
            var CuF_kN_m = CuF.kN_m();
            var CuF_kNm_m = CuF.kNm_m();

            // Outputs are registered in the order nxx, nyy, nxy, mxx, myy, mxy, vx, vy.
            // SolveInstance writes them at indices 1 to 8 in that same order, after the model at
            // index 0.
            unit.RegisterOutputParam(new Param_Number(),
                "nxx " + CuF_kN_m.unitB, "nxx",
                @"Normal force on cross section X=const in local X-direction " + CuF_kN_m.unitB + " of all shell elements.");

            unit.RegisterOutputParam(new Param_Number(),
                "nyy " + CuF_kN_m.unitB, "nyy",
                @"Normal force on cross section Y=const in local Y-direction " + CuF_kN_m.unitB + " of all shell elements.");

            unit.RegisterOutputParam(new Param_Number(),
                "nxy " + CuF_kN_m.unitB, "nxy",
                @"Normal force on cross section X=const in local Y-direction " + CuF_kN_m.unitB + " of all shell elements.");

            unit.RegisterOutputParam(new Param_Number(),
                "mxx " + CuF_kNm_m.unitB, "mxx",
                @"Bending moment on cross section X=const causing normal stresses in local X-direction " + CuF_kNm_m.unitB + " of all shell elements.");

            unit.RegisterOutputParam(new Param_Number(),
                "myy " + CuF_kNm_m.unitB, "myy",
                @"Bending moment on cross section Y=const causing normal stresses in local Y-direction " + CuF_kNm_m.unitB + " of all shell elements.");

            unit.RegisterOutputParam(new Param_Number(),
                "mxy " + CuF_kNm_m.unitB, "mxy",
                @"Bending moment on cross section X=const causing normal stresses in local Y-direction " + CuF_kNm_m.unitB + " of all shell elements.");

            unit.RegisterOutputParam(new Param_Number(),
                "vx " + CuF_kN_m.unitB, "vx",
                @"Transverse shear force on cross section X=const " + CuF_kN_m.unitB + " of all shell elements.");

            unit.RegisterOutputParam(new Param_Number(),
                "vy " + CuF_kN_m.unitB, "vy",
                @"Transverse shear force on cross section Y=const " + CuF_kN_m.unitB + " of all shell elements.");
        }

        /// <summary>
        /// load_case_options is filled during the previous SolveInstance, so the drop-down offers
        /// the load ids of the model seen in the last solve. It stays empty before the first solve.
        /// </summary>
        public override void BeforeSolveInstance(GH_Component component)
        {
            ValueListUtils.updateValueLists(component, 2, load_case_options, null, GH_ValueListMode.DropDown);
        }

        /// <summary>
        /// Reads the model, shell selection and load case, solves on a clone, converts the units
        /// and fills one tree per force component.
        /// </summary>
        public override void SolveInstance(
            IGH_DataAccess DA,
            out string msg,
            out GH_RuntimeMessageLevel level)
        {

            // The level is preset to Warning so that any later message that does not set its own
            // level is posted as a warning.
            msg = string.Empty; level = GH_RuntimeMessageLevel.Warning;

            UnitsConversionFactory UCF = UnitsConversionFactory.Conv();
            var Conv_kNm_m = UCF.kNm_m();
            var Conv_kN_m = UCF.kN_m();

            // Deconstruct the model
            GH_Model gh_mod = null;

            DA.GetData(0, ref gh_mod);

            // Without a model the method returns with no outputs set and no message.
            if (null == gh_mod)
                return;
            // Saved for the next BeforeSolveInstance, which rebuilds the value list at input 2
            // from these ids.
            load_case_options = gh_mod.Value.lc_combinator.load_ids.ToList();

            List<string> id_inputs;
            List<Guid> model_guids;
            GHUtils.ReadGenericElemIDInputList(1, DA,
                                           out id_inputs, out model_guids);

            // The final 0 is the fallback used when no load case is connected, which matches the
            // input's description of load-case index 0.
            string lc = GHUtils.ReadLCInput(2, DA,
                            gh_mod.Value.lc_combinator,
                            0);

            // The solve works on the result of Clone(), and that clone, not the input model, is
            // what output 0 returns.
            Model mod_solved = gh_mod.Value.Clone();
            mod_solved.fe2model();

            // Compute the forces for each shell id
            List<List<List<double>>> forces_nxx;
            List<List<List<double>>> forces_nyy;
            List<List<List<double>>> forces_nxy;
            List<List<List<double>>> BM_mxx;
            List<List<List<double>>> BM_myy;
            List<List<List<double>>> BM_mxy;
            List<List<List<double>>> forces_vx;
            List<List<List<double>>> forces_vy;
            // Any exception from the solver becomes an Error-level message tagged with the
            // iteration number, and no outputs are written for that iteration.
            try
            {
                ShellForcesLocal.Solve(
                    mod_solved, id_inputs, model_guids, lc,
                    out forces_nxx, out forces_nyy, out forces_nxy,
                    out BM_mxx, out BM_myy, out BM_mxy,
                    out forces_vx, out forces_vy);
            }
            catch (Exception ex)
            {
                msg =
                    @"Model of iteration #" +
                    DA.Iteration +
                    @": " + ex.Message;
                level = GH_RuntimeMessageLevel.Error;
                return;
            }

            // Membrane and shear forces use the kN/m conversion and moments use kNm/m, matching
            // the unitB labels put into the output names at registration.
            forces_nxx = Conv_kN_m.toUnit(forces_nxx);
            forces_nyy = Conv_kN_m.toUnit(forces_nyy);
            forces_nxy = Conv_kN_m.toUnit(forces_nxy);

            BM_mxx = Conv_kNm_m.toUnit(BM_mxx);
            BM_myy = Conv_kNm_m.toUnit(BM_myy);
            BM_mxy = Conv_kNm_m.toUnit(BM_mxy);

            forces_vx = Conv_kN_m.toUnit(forces_vx);
            forces_vy = Conv_kN_m.toUnit(forces_vy);

            // assign trees:
            var tree_forces_nxx = new DataTree<double>();
            var tree_forces_nyy = new DataTree<double>();
            var tree_forces_nxy = new DataTree<double>();
            var tree_BM_mxx = new DataTree<double>();
            var tree_BM_myy = new DataTree<double>();
            var tree_BM_mxy = new DataTree<double>();
            var tree_forces_vx = new DataTree<double>();
            var tree_forces_vy = new DataTree<double>();

            // Branch paths start from the path of the shell input (index 1), so the results line
            // up with the structure of the data the user supplied.
            GH_Path path_init = DA.ParameterTargetPath(1);

            for (int i = 0; i < forces_nxx.Count; ++i)
            {
                // The group index is appended only when the solver returns more than one group.
                // With path_init {0}, a single group puts shell j at {0;j}, while group 1 of
                // several puts shell 3 at {0;1;3}.
                GH_Path pathi = (forces_nxx.Count == 1) ? path_init : path_init.AppendElement(i);
                for (int j = 0; j < forces_nxx[i].Count; ++j)
                {
                    GH_Path pathj = pathi.AppendElement(j);
                    // The loop bounds come only from forces_nxx, so all eight nested lists must
                    // have exactly its shape; a shorter list would throw on indexing.
                    for (int k = 0; k < forces_nxx[i][j].Count; ++k)
                    {
                        tree_forces_nxx.Add(forces_nxx[i][j][k], pathj);
                        tree_forces_nyy.Add(forces_nyy[i][j][k], pathj);
                        tree_BM_mxx.Add(BM_mxx[i][j][k], pathj);
                        tree_BM_mxy.Add(BM_mxy[i][j][k], pathj);
                        tree_forces_vx.Add(forces_vx[i][j][k], pathj);
                        tree_forces_vy.Add(forces_vy[i][j][k], pathj);
                        tree_BM_myy.Add(BM_myy[i][j][k], pathj);
                        tree_forces_nxy.Add(forces_nxy[i][j][k], pathj);
                    }
                }
            }

            // Return the result
            DA.SetData(0, new GH_Model(mod_solved));
            // Tree outputs use indices 1 to 8 in the registration order, not the order in which
            // the trees were filled above.
            DA.SetDataTree(1, tree_forces_nxx);
            DA.SetDataTree(2, tree_forces_nyy);
            DA.SetDataTree(3, tree_forces_nxy);
            DA.SetDataTree(4, tree_BM_mxx);
            DA.SetDataTree(5, tree_BM_myy);
            DA.SetDataTree(6, tree_BM_mxy);
            DA.SetDataTree(7, tree_forces_vx);
            DA.SetDataTree(8, tree_forces_vy);
        }

        /// <summary>
        /// Shared only between SolveInstance and the next BeforeSolveInstance of this instance.
        /// </summary>
        private List<string> load_case_options = new List<string>();
    }

    /// <summary>
    /// Principal variant: first and second principal membrane forces and moments plus the two
    /// transverse shear forces, six outputs after the model.
    /// </summary>
    public class SubComponent_ShellForcesPrincipal : SubComponent
    {
        public override string name() { return "Principal"; }
        public override string display_name() { return "Principal"; }

        public override void registerEvaluationUnits(
            EvaluationUnitManager mngr)
        {
            EvaluationUnit unit = new EvaluationUnit(
                    name: name(),
                    display_name: display_name(),
                    description: @"Returns the shells principal cross section forces.",
                    key: null)
            {
                Icon = global::Quadaria.Properties.Resources.SectionForces
            };
            mngr.RegisterUnit(unit);

            UnitsConversionFactory CuF = UnitsConversionFactory.Conv();
            var CuF_kN = CuF.kN();
            var CuF_kN_m = CuF.kN_m();
            var CuF_kNm_m = CuF.kNm_m();

            // The descriptions give the sign rule for n1 and n2: compressive forces are negative
            // and tensile forces positive.
            unit.RegisterOutputParam(new Param_Number(),
                "First principal normal force " + CuF_kN_m.unitB, "n1",
                @"First principal in-plane force N1" + CuF_kN_m.unitB + ". \nN: Compressive forces < 0; tensile forces > 0.");

            unit.RegisterOutputParam(new Param_Number(),
                "Second principal normal force " + CuF_kN_m.unitB, "n2",
                @"Second principal in-plane force N2" + CuF_kN_m.unitB + ". \nN: Compressive forces < 0; tensile forces > 0.");

            unit.RegisterOutputParam(new Param_Number(),
                "First principal moment " + CuF_kNm_m.unitB, "m1",
                @"First principal moment M1" + CuF_kNm_m.unitB + @".");

            unit.RegisterOutputParam(new Param_Number(),
                "Second principal moment " + CuF_kNm_m.unitB, "m2",
                @"Second principal moment M2" + CuF_kNm_m.unitB + @".");

            unit.RegisterOutputParam(new Param_Number(),
                "Shear force in local x-direction " + CuF_kN_m.unitB, "vx",
                @"Transverse shear force in local x-direction" + CuF_kN_m.unitB + @".");

            unit.RegisterOutputParam(new Param_Number(),
                "Shear force in local y-direction " + CuF_kN_m.unitB, "vy",
                @"Transverse shear force in local y-direction" + CuF_kN_m.unitB + @".");
        }

        public override void BeforeSolveInstance(GH_Component component)
        {
            ValueListUtils.updateValueLists(component, 2, load_case_options, null, GH_ValueListMode.DropDown);
        }

        public override void SolveInstance(
            IGH_DataAccess DA,
            out string msg,
            out GH_RuntimeMessageLevel level)
        {

            msg = string.Empty; level = GH_RuntimeMessageLevel.Warning;

            UnitsConversionFactory UCF = UnitsConversionFactory.Conv();
            var Conv_kNm_m = UCF.kNm_m();
            var Conv_kN_m = UCF.kN_m();

            // Deconstruct the model
            GH_Model gh_mod = null;

            DA.GetData(0, ref gh_mod);

            if (null == gh_mod)
                return;

            // As in the local variant, this feeds the load-case drop-down built in the next
            // BeforeSolveInstance.
            load_case_options = gh_mod.Value.lc_combinator.load_ids.ToList();

            // Shells or identifiers, split into string ids and model guids as in the local variant.
            GHUtils.ReadGenericElemIDInputList(1, DA, out List<string> id_inputs, out List<Guid> model_guids);

            string lc = GHUtils.ReadLCInput(2, DA,
                            gh_mod.Value.lc_combinator,
                            0);

            Model mod_solved = gh_mod.Value.Clone();
            mod_solved.fe2model();

            // Compute the forces for each shell id
            List<List<List<double>>> forces_n1;
            List<List<List<double>>> forces_n2;
            List<List<List<double>>> forces_m1;
            List<List<List<double>>> forces_m2;
            List<List<List<double>>> forces_vx;
            List<List<List<double>>> forces_vy;
            try
            {
                // The out parameters come in the order n1, n2, vx, vy, m1, m2, which is not the
                // declaration order. Swapping them would send shears to the moment outputs.
                ShellForcesPrincipal.solve(mod_solved, id_inputs, model_guids, lc,
                    out forces_n1, out forces_n2, out forces_vx, out forces_vy,
                    out forces_m1, out forces_m2);
            }
            catch (Exception ex)
            {
                msg =
                    @"Model of iteration #" +
                    DA.Iteration +
                    @": " + ex.Message;
                level = GH_RuntimeMessageLevel.Error;
                return;
            }

            // The in-plane forces and shears are converted with kN/m and the moments with kNm/m.
            forces_n1 = Conv_kN_m.toUnit(forces_n1);
            forces_n2 = Conv_kN_m.toUnit(forces_n2);

            forces_m1 = Conv_kNm_m.toUnit(forces_m1);
            forces_m2 = Conv_kNm_m.toUnit(forces_m2);

            forces_vx = Conv_kN_m.toUnit(forces_vx);
            forces_vy = Conv_kN_m.toUnit(forces_vy);

            // assign trees:
            var tree_forces_n1 = new DataTree<double>();
            var tree_forces_n2 = new DataTree<double>();
            var tree_forces_m1 = new DataTree<double>();
            var tree_forces_m2 = new DataTree<double>();
            var tree_forces_vx = new DataTree<double>();
            var tree_forces_vy = new DataTree<double>();

            GH_Path path_init = DA.ParameterTargetPath(1);

            for (int i = 0; i < forces_n1.Count; ++i)
            {
                // This uses the same path rule as the local variant: the group index is skipped
                // when there is only one group, and the bounds come from forces_n1 alone.
                GH_Path pathi = (forces_n1.Count == 1) ? path_init : path_init.AppendElement(i);
                for (int j = 0; j < forces_n1[i].Count; ++j)
                {
                    GH_Path pathj = pathi.AppendElement(j);
                    for (int k = 0; k < forces_n1[i][j].Count; ++k)
                    {
                        tree_forces_n1.Add(forces_n1[i][j][k], pathj);
                        tree_forces_n2.Add(forces_n2[i][j][k], pathj);
                        tree_forces_m1.Add(forces_m1[i][j][k], pathj);
                        tree_forces_m2.Add(forces_m2[i][j][k], pathj);
                        tree_forces_vx.Add(forces_vx[i][j][k], pathj);
                        tree_forces_vy.Add(forces_vy[i][j][k], pathj);
                    }
                }
            }
            // let us return the result

            DA.SetData(0, new GH_Model(mod_solved));
            // Outputs 1 to 6 follow the registration order n1, n2, m1, m2, vx, vy.
            DA.SetDataTree(1, tree_forces_n1);
            DA.SetDataTree(2, tree_forces_n2);
            DA.SetDataTree(3, tree_forces_m1);
            DA.SetDataTree(4, tree_forces_m2);
            DA.SetDataTree(5, tree_forces_vx);
            DA.SetDataTree(6, tree_forces_vy);
        }

        private List<string> load_case_options = new List<string>();
    }

    /// <summary>
    /// Force-flow variant: traces flow lines through the shell from line or point sources along
    /// given global directions, using the load case at factor 1.0.
    /// </summary>
    public class SubComponent_ForceFlowLines : SubComponent
    {
        public override string name() { return "ForceFlow"; }
        public override string display_name() { return "ForceFlow"; }

        public override void registerEvaluationUnits(
            EvaluationUnitManager mngr)
        {
            EvaluationUnit unit = new EvaluationUnit(
                    name: name(),
                    display_name: display_name(),
                    description: @"Returns force flow line in shell in the global direction provided at intersection point of given line with shell. The considered loadcase is that set at the nearest upstream ModelView-component.",
                    key: null)
            {
                Icon = global::Quadaria.Properties.Resources.ShellForceFlowLines
            };
            mngr.RegisterUnit(unit);

            // Used here only to label the Seg-L input with the length unit.
            UnitConversion Conv_m = UnitsConversionFactory.Conv().m();

            // The default is the integer field 0, which widens to 0.0, meaning the layer midway
            // between -1 (lower side) and +1 (upper side).
            unit.RegisterInputParam(new Param_Number(), "Layer Position", "LayerPos",
                @"Position on layer '0' for which stresses/strains shall be calculated. -1 designates the lower, +1 the upper side of the shell.",
                GH_ParamAccess.item, new GH_Number(default_layer_pos));
            unit.Inputs[0].Parameter.Optional = true;

            unit.RegisterInputParam(new Param_Vector(), "Global Force Directions", "ForceDirs",
                          @"List of global directions of force for which flow lines shall be generated. Get projected to elements in case of curved shell geometry and then renders approximate results.",
                          GH_ParamAccess.list);

            unit.RegisterInputParam(new Param_Vector(), "Global Force Direction Position", "ForceDirPos",
                          @"List of points where force directions are given. The force direction selected for an element is equal to the direction closest to the element center.",
                          GH_ParamAccess.list);
            // Only the positions are optional. The force directions and sources are required, and
            // SolveInstance stops with no output if either list is missing.
            unit.Inputs[2].Parameter.Optional = true;

            unit.RegisterInputParam(new Param_GenericObject(), "List of sources of force flow lines (Lines|Points)", "Sources",
                          @"List of lines that intersect the shell or points close to it that define the source of a force flow line.",
                          GH_ParamAccess.list);

            // Seg-L has two meanings: a value of zero or more is a length in the display unit, and
            // a negative value sets a segment count instead.
            unit.RegisterInputParam(new Param_Number(), "Segment Length " + Conv_m.unitB, "Seg-L",
                          @"Approximate length of the segments of the stream lines " + Conv_m.unitB + @". A negative value means that only INT(-'Seg-L') segments are drawn.",
                    GH_ParamAccess.item, new GH_Number(default_max_sec_len));
            unit.Inputs[4].Parameter.Optional = true;

            unit.RegisterInputParam(new Param_Number(), "dA [deg]", "dA",
                          @"Approximate maximum angle between the segments of the stream lines [deg].",
                    GH_ParamAccess.item, new GH_Number(default_dAtol));
            unit.Inputs[5].Parameter.Optional = true;

            unit.RegisterInputParam(new Param_Number(), "Theta [deg]", "Theta",
                          @"Angular deviation of displayed lines from flow lines [deg].",
                    GH_ParamAccess.item, new GH_Number(default_theta));
            unit.Inputs[6].Parameter.Optional = true;

            unit.RegisterOutputParam(new Param_Line(), "Lines", "Lines",
                @"flow lines resulting from the superposition of load-cases as prescribed in the ModelView-component.");
        }

        public override void BeforeSolveInstance(GH_Component component)
        {
            // Unlike the shell variants, this refreshes the value list at index 1, which is also
            // where SolveInstance reads the load case.
            ValueListUtils.updateValueLists(component, 1, load_case_options, null, GH_ValueListMode.DropDown);
        }

        public override void SolveInstance(
            IGH_DataAccess DA,
            out string msg,
            out GH_RuntimeMessageLevel level)
        {
            msg = string.Empty; level = GH_RuntimeMessageLevel.Warning;

            UnitConversion CuF_m = UnitsConversionFactory.Conv().m();

            // Deconstruct the model
            GH_Model gh_mod = null;

            DA.GetData(0, ref gh_mod);

            if (null == gh_mod)
                return;

            load_case_options = gh_mod.Value.lc_combinator.load_ids.ToList();

            // Data-access indices here are two above the unit's own input order: LayerPos is read
            // at 2, ForceDirs at 3, ForceDirPos at 4, Sources at 5, Seg-L at 6, dA at 7 and Theta
            // at 8.
            string lc_idx = GHUtils.ReadLCInput(1, DA,
                            gh_mod.Value.lc_combinator,
                            0);

            // Collect the sources of flowlines
            List<IGH_Goo> input_objs = new List<IGH_Goo>();
            // A missing source list ends the iteration quietly, with no outputs and no message.
            if (!DA.GetDataList(5, input_objs))
                return;

            List<Line3> sources = new List<Line3>();

            // Built from the input model and used only to turn point sources into lines that meet
            // the shell.
            VicinityMesh vicinity = new VicinityMesh(gh_mod.Value);

            foreach (IGH_Goo obj in input_objs)
            {
                Point3 point = new Point3();
                Line3 line = new Line3();
                // Conversion to a line is tried first, so a value that converts to both is used as
                // a line.
                if (GHUtils.convert(obj, ref line))
                {
                    sources.Add(line);
                    continue;
                }

                if (GHUtils.convert(obj, ref point))
                {
                    // If no intersecting line is found for a point, that source is skipped without
                    // any message.
                    if (vicinity.IntersectionLine(point, out line))
                        sources.Add(line);
                    continue;
                }

                // A single source that cannot be converted aborts the whole iteration at Error
                // level. The number in the text is the iteration, not the position in the list.
                msg =
                    @"Value " +
                    DA.Iteration +
                    @": Input plug Source: could not convert value to point or line.";
                level = GH_RuntimeMessageLevel.Error;
                return;
            }

            // collect force directions
            List<GH_Vector> input_ghvecs = new List<GH_Vector>();
            if (!DA.GetDataList(3, input_ghvecs))
                return;
            List<Vector3> force_dirs = FromGH.Values(input_ghvecs);

            // collect force direction positions
            List<GH_Point> input_ghpts = new List<GH_Point>();
            // The positions may be missing; the list then stays empty and is passed on as it is.
            DA.GetDataList(4, input_ghpts);
            List<Point3> force_dir_poss = FromGH.Values(input_ghpts);

            // default length of segments
            double segment_length = default_max_sec_len;
            DA.GetData(6, ref segment_length);
            // The segment length is entered in the user's length unit and converted to the base
            // unit before solving. A negative value is a segment count and stays unscaled.
            if (segment_length >= 0)
                segment_length = CuF_m.toBase(segment_length);

            // default maximum alpha angle
            double anglemax = default_dAtol;
            DA.GetData(7, ref anglemax);
            // Both angle inputs are entered in degrees and converted to radians before they reach
            // the solver.
            anglemax = Utils.ToRad(anglemax);

            // default deviance angle
            double theta = default_theta;
            DA.GetData(8, ref theta);
            theta = Utils.ToRad(theta);

            // default layer position
            double layerpos = default_layer_pos;
            // This is not converted, since it is a relative position from -1 to +1 and not a
            // length.
            DA.GetData(2, ref layerpos);

            // maximum mesh lines per element
            int max_mesh_lines
              = INIReader.Instance().asInt(
                  "maximum_mesh_lines_per_element",
                  500);
            // A negative Seg-L overrides the INI limit: -12.7 gives (int)12.7 = 12 lines per
            // element, while the unconverted -12.7 is still passed as segment_length.
            if (segment_length < 0)
                max_mesh_lines = (int)-segment_length;

            // Compute force flow lines
            List<List<List<Line3>>> lines;
            try
            {
                // The solve runs on the input model itself, and the load case is superimposed with
                // factor 1.0.
                ForceFlowLines.Solve(gh_mod.Value, layerpos, force_dirs, force_dir_poss, sources,
                     segment_length, anglemax, theta, max_mesh_lines,
                    new LCSuperPosition(lc_idx, 1.0), out lines);

            }
            catch (Exception ex)
            {
                msg =
                    @"Model of iteration #" +
                    DA.Iteration +
                    @": " + ex.Message;
                level = GH_RuntimeMessageLevel.Error;
                return;
            }

            var tree_lines = new DataTree<GH_Line>();
            GH_Path path_init = DA.ParameterTargetPath(1);
            for (int i = 0; i < lines.Count; ++i)
            {
                // Unlike the shell variants, the group index is always appended, so source i,
                // sub-list j lands on path_init plus {i;j}.
                GH_Path pathi = path_init.AppendElement(i);
                for (int j = 0; j < lines[i].Count; ++j)
                {
                    GH_Path pathj = pathi.AppendElement(j);
                    for (int k = 0; k < lines[i][j].Count; ++k)
                    {
                        // Each Line3 is converted to a Rhino line before it is wrapped as GH_Line.
                        tree_lines.Add(new GH_Line(ToRhino.Convert(lines[i][j][k])), pathj);
                    }
                }
            }
            // let us return the result
            DA.SetData(0, gh_mod);
            // Output 0 passes the incoming model through unchanged, and the flow lines go to
            // output 1.
            DA.SetDataTree(1, tree_lines);
        }

        private List<string> load_case_options = new List<string>();

        /// <summary>
        /// These are the defaults used when the optional inputs are unconnected. Seg-L is in base
        /// length units and both angles are in degrees before conversion.
        /// </summary>
        private static readonly int default_layer_pos = 0;
        private static readonly double default_max_sec_len = 0.5;
        private static readonly double default_dAtol = 5.0;
        private static readonly double default_theta = 0.0;
    }
}
