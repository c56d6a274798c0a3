/*
 * Grasshopper component that reads an analyzed model, an optional element selection, a load case
 * and an interval count, and passes them to DeformEnergy.solve. It returns axial and bending
 * deformation energies as data trees, together with the model wrapper it was given. The load case
 * names found in one solution are kept in load_case_options. BeforeSolveInstance, which
 * Grasshopper runs before each SolveInstance, pushes them into the drop-down value list on input
 * 2, so the list lags one solution behind the model. A context-menu entry expands that value list
 * and starts a new solution.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Models;
using Quadaria.Properties;
using Quadaria.Results;
using Quadaria.Utilities;

namespace Quadaria.GHopper.Results
{
    /// <summary>
    /// Component_DeformEnergies. Derived from GH_Component.
    /// </summary>
    public class Component_DeformEnergy : GH_Component
    {
        #region Members

        private static readonly string default_elemId    = string.Empty;
        /// <summary>
        /// Load case names of the most recently solved model; empty until a model has arrived, and
        /// read by BeforeSolveInstance on the next solution.
        /// </summary>
        private List<string>           load_case_options = new List<string>();
        #endregion Members

        #region Constructors

        /// <summary>
        ///   Initializes a new instance of the <see cref="Component_DeformEnergy" /> class.
        /// </summary>
        public Component_DeformEnergy() : base( "Deformation-Energy (CyveBex)", "D-Energy",
                                                "Retrieves deformation energies of the elements of the model.",
                                                CategoryName.name(), SubCategoryName.results() ) {
            // Hides the component's preview by default.
            Hidden = true;
        }
        #endregion Constructors

        /// <summary>
        ///   Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid {
            get => new Guid( "34D821AA-D003-46C6-B12D-188CFA5F2898" );
        }

        public override GH_Exposure Exposure {
            get => GH_Exposure.primary;
        }
        /// <summary>
        ///   Provides an Icon for every component that will be visible in the User Interface.
        ///   Icons need to be 24x24 pixels.
        /// </summary>
        protected override Bitmap Icon {
            get => Resources.BendingEnergy;
        }
        /// <summary>
        ///   Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams( GH_Component.GH_InputParamManager pManager ) {
            pManager.AddParameter( new Param_Model(), "Analyzed model", "Model",
                                   "Model with calculated displacements", GH_ParamAccess.item );
            pManager.AddGenericParameter
                ( "Elements|Identifiers", "Elems|Ids",
                  "Elements or identifiers of elements for which to retrieve results. " +
                  "By default all elements are included.",
                  GH_ParamAccess.list );
            // Inputs are made optional by index right after each Add call, so these indices must
            // follow the order of registration.
            Params.Input[ 1 ].Optional = true;
            pManager.AddGenericParameter( "Load-Case", "LCase",
                                          "Name of load-case for which to retrieve results. " +
                                          "By default results for load-case of index 0 are retrieved.",
                                          GH_ParamAccess.item );
            Params.Input[ 2 ].Optional = true;

            // The default of 2 applies when nothing is connected; this component passes the value
            // on without rounding it.
            pManager.AddIntegerParameter
                ( "nIntervals", "nInt", "Number of intervals for the numeric integration of the deformation energy in " +
                  "case of beam- and truss elements. " +
                  "Will be rounded up to an even number.", GH_ParamAccess.item, 2 );
            Params.Input[ 3 ].Optional = true;
        }
        /// <summary>
        ///   Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams( GH_Component.GH_OutputParamManager pManager ) {
            // Only the unit label unitB is used here, to name the outputs; SolveInstance builds
            // the same conversion to scale the values.
            UnitConversion further2base = UnitsConversionFactory.Conv().kNm();
            pManager.RegisterParam( new Param_Model(), "Analyzed model", "Model", "Model with calculated displacements" );
            pManager.Register_DoubleParam("Axial deformation Energies " + further2base.unitB, "Ax-Energy",
                                  "Internal axial deformation energy (ADE) " + further2base.unitB +
                                  " of the selected elements of the selected load-cases. " +
                                  "Path-structure in case of multiple load-cases: " +
                                  "LoadCase/Element/{ADE}. " +
                                  "Path-structure in case of one load-cases: Element/{ADE}. For shells the energy of each mesh face is returned.");
            pManager.Register_DoubleParam( "Bending Energies " + further2base.unitB, "Be-Energy",
                                  "Internal bending energy (BE) " + further2base.unitB +
                                  " of the selected elements of the selected load-cases. " +
                                  "Path-structure in case of multiple load-cases: " +
                                  "LoadCase/Element/{BE}. " +
                                  "Path-structure in case of one load-cases: Element/{ADE}. For shells the energy of each mesh face is returned.");
        }
        /// <summary>
        /// Fills the value list wired to input 2 from the names stored by the previous
        /// SolveInstance, before the new solution reads that input.
        /// </summary>
        protected override void BeforeSolveInstance() {

            ValueListUtils.updateValueLists
                (this, 2, load_case_options, null, GH_ValueListMode.DropDown);
        }
        protected override void AppendAdditionalComponentMenuItems( ToolStripDropDown menu ) {
            base.AppendAdditionalComponentMenuItems( menu );
            // Adds the context-menu item that runs ExpandValueLists.
            Menu_AppendItem( menu, "Expand ValueLists", ExpandValueLists );
        }
        /// <summary>
        ///   This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">
        ///   The DA object can be used to retrieve data from input parameters and
        ///   to store data in output parameters.
        /// </param>
        protected override void SolveInstance( IGH_DataAccess DA ) {
            UnitConversion further2base = UnitsConversionFactory.Conv().kNm();
            GH_Model       gh_mdl      = null;
            DA.GetData( 0, ref gh_mdl );
            if (gh_mdl == null)
                return;
            // Stored before any input is read or solved, so the drop-down options are refreshed
            // even when the solver later fails.
            load_case_options = gh_mdl.Value.lc_combinator.load_ids.ToList();

            List<string> LCaseElemSelector;
            List<Guid> LCaseElemGuids;
            // Splits input 1 into string selectors and element Guids; both lists go to
            // DeformEnergy.solve.
            GHUtils.ReadGenericElemIDInputList
                ( 1, DA, out LCaseElemSelector, out LCaseElemGuids, "" );

            // Resolves the load case against the model's load-case combinator; the final 0 matches
            // the default index named in input 2's description.
            string load_case = GHUtils.ReadLCInput(2, DA,
                                   gh_mdl.Value.lc_combinator, 0);

            int nIntervals = 2;
            // GetData leaves nIntervals at 2 when input 3 carries no data.
            DA.GetData(3, ref nIntervals);

            List<List<List<double>>> deformAxis;
            List<List<List<double>>> deformBend;
            // Any solver exception becomes an error message prefixed with the iteration number,
            // and the method returns with no outputs set for this iteration.
            try {
                DeformEnergy.solve( gh_mdl.Value, load_case, LCaseElemSelector, LCaseElemGuids, nIntervals,  out deformAxis, out deformBend );
            }
            catch (Exception ex) {
                string msg = "Model of iteration #" + DA.Iteration.ToString() + ": " + ex.Message;
                AddRuntimeMessage( GH_RuntimeMessageLevel.Error, msg );
                return;
            }

            var tree_axial  = new Grasshopper.DataTree<double>();
            var tree_bend = new Grasshopper.DataTree<double>();

            // Both trees are rooted at the target path of output 1, so their branches line up with
            // Grasshopper's path handling for this iteration.
            var paths       = DA.ParameterTargetPath( 1 );
            var n_load_case = deformAxis.Count;
            for (int ii_lc = 0; ii_lc < n_load_case; ++ii_lc) {
                var path_lc = paths.AppendElement(ii_lc );
                var c_e    = deformAxis[ ii_lc ].Count;
                for (int ii_e = 0; ii_e < c_e; ++ii_e) {
                    // With one load case the load-case level is dropped, so under root {0} element
                    // 3 goes to {0;3}. With two load cases, element 3 of case 1 goes to {0;1;3}.
                    var path = n_load_case == 1 ? paths.AppendElement( ii_e ) : path_lc.AppendElement( ii_e );
                    var c    = deformAxis[ ii_lc ][ ii_e ].Count;
                    for (int ii = 0; ii < c; ++ii) {
                        tree_axial.Add( further2base.toUnit( deformAxis[ ii_lc ][ ii_e ][ ii ] ), path );
                        // deformBend is indexed with the counts taken from deformAxis, so the
                        // solver must return both in the same nested shape.
                        tree_bend.Add( further2base.toUnit( deformBend[ ii_lc ][ ii_e ][ ii ] ), path );
                    }
                }
            }

            // The incoming model wrapper is passed on unchanged.
            DA.SetData( 0, gh_mdl );
            DA.SetDataTree( 1, tree_axial );
            DA.SetDataTree( 2, tree_bend );
        }
        #region UI methods
        private void ExpandValueLists( Object sender, EventArgs e ) {

            ValueListUtils.expandValueList
                (this, 2, GH_ValueListMode.DropDown, null);

            // Call this to trigger new solution after closing the Contextmenu
            ExpireSolution( true );
        }
        #endregion UI methods
    }
}
