/*
 * Grasshopper component that returns support reactions of an analyzed model for selected nodes and
 * one load case. SolveInstance clones the input model, runs fe2model on the clone and reads node
 * indices and the load case against it. It then hands the clone to Reaction.solve, which yields
 * support planes, forces and moments per load case, and their sums per load case. One load case
 * gives flat lists and single sum vectors; several give trees for forces and moments and a list of
 * sums. Load case names from one solution fill the drop-down on input 2 at the next
 * BeforeSolveInstance, and a menu item expands that list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Quadaria.Geometry;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Models;
using Quadaria.Properties;
using Quadaria.Results;
using Quadaria.Utilities;

namespace Quadaria.GHopper.Results {
  /// <summary>
  /// Component_Reaction. Derived from GH_Component.
  /// </summary>
  public class Component_Reaction : GH_Component {
    /// <summary>
    /// Load case names of the last solved model, read by BeforeSolveInstance to fill the drop-down
    /// on input 2.
    /// </summary>
    private List<string> load_case_options = new List<string>();
    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="Component_Reaction"/> class.
    /// </summary>
    public Component_Reaction()
      : base("Reaction Forces (CyveBex)", "React", "Returns reaction forces and moments at supports.",
              CategoryName.name(),
              SubCategoryName.results()) {
      // Hides the component's preview by default.
      Hidden = true;
    }

    #endregion Constructors

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid {
      get {return new Guid("4786A421-313C-4673-B8B0-20B59742A7F2"); }
    }

    public override GH_Exposure Exposure {
      get { return GH_Exposure.primary; }
    }
    /// <summary>
    /// Provides an Icon for every component that will be visible in the User Interface.
    /// Icons need to be 24x24 pixels.
    /// </summary>
    protected override System.Drawing.Bitmap Icon {
      get {
        return Resources.ReactionForces;
      }
    }
    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
      pManager.AddParameter( new Param_Model(), "Analyzed model", "Model", "Model with calculated displacements", GH_ParamAccess.item );
      pManager.AddGenericParameter("Positions|Indexes","Pos|Inds",
          "Input of indexes or coordinates of nodes for which to retrieve " +
          "the support reactions. In case of no input all support reactions will be retrieved.",
          GH_ParamAccess.list);
      // Optional flags are set by index, so they depend on the order of the Add calls above.
      Params.Input[1].Optional = true;
      pManager.AddGenericParameter("Load-Case", "LCase",
          "Name of load-case for which to retrieve results. By default results for load-case of index 0 are retrieved.",
          GH_ParamAccess.item );
      Params.Input[2].Optional = true;
    }
    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) {
      // These conversions only supply unit labels for the output names; SolveInstance builds the
      // same ones to scale values.
      UnitsConversionFactory unitsConvFactory = UnitsConversionFactory.Conv();
      UnitConversion conv_F = unitsConvFactory.kN();
      UnitConversion conv_M = unitsConvFactory.kNm();
      pManager.RegisterParam( new Param_Model(),"Analyzed model","Model","Model with calculated displacements");
      pManager.Register_VectorParam("Reaction Forces " + conv_F.unitB, "RF",
        "Reaction forces " + conv_F.unitB + " at all supports. In case a local coordinate system was used for " +
        "defining the support orientation, reactions are given in that system.");
      pManager.Register_VectorParam("Reaction Moments " + conv_M.unitB, "RM",
        "Reaction moments " + conv_M.unitB + " at all supports. In case a local coordinate system was used for " +
        "defining the support orientation, reactions are given in that system.");
      // Output 3 stays a flat list of planes whatever the number of load cases.
      pManager.Register_PlaneParam("Support Position", "Pos",
          "List of positions and orientations of the supports.");
      pManager.Register_VectorParam("Sum of Reaction Forces " + conv_F.unitB, "SumRF",
        "Sum of reaction forces " + conv_F.unitB + " at all supports, oriented according to the global coordinate system.");
      pManager.Register_VectorParam("Sum of Reaction Moments " + conv_M.unitB, "SumRM",
        "Sum of reaction moments " + conv_M.unitB + " at all supports, oriented according to the global coordinate system.");
    }
    protected override void BeforeSolveInstance() {
      // Pushes the names stored by the previous SolveInstance into the drop-down on input 2 before
      // this solution reads it.
      ValueListUtils.updateValueLists
          (this, 2, load_case_options, null, GH_ValueListMode.DropDown);
    }
    protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu) {
      base.AppendAdditionalComponentMenuItems(menu);
      Menu_AppendItem(menu, "Expand ValueLists", ExpandValueLists);
    }
    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">
    /// The DA object can be used to retrieve data from input parameters and
    /// to store data in output parameters.
    /// </param>
    protected override void SolveInstance(IGH_DataAccess DA) {
      UnitsConversionFactory unitsConvFactory = UnitsConversionFactory.Conv();
      UnitConversion conv_F = unitsConvFactory.kN();
      UnitConversion conv_M = unitsConvFactory.kNm();
      GH_Model gh_mdl = null;
      DA.GetData(0, ref gh_mdl);
      if ( gh_mdl == null) return;
      // fe2model runs on the clone. The clone, not the input wrapper's model, is the one read for
      // options, solved and passed on at output 0.
      Model mdl = gh_mdl.Value.Clone();
      mdl.fe2model();
      load_case_options = mdl.lc_combinator.load_ids.ToList();
      List<int> js;
      try {
        // Node input may be indices or positions. A failure to resolve it is reported without the
        // iteration prefix, and nothing is output.
        js = GHUtils.ReadNodeIndexList( 1, DA, mdl );
      } catch (Exception ex) {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
        return;
      }
      // The load case is resolved against the clone's combinator, with 0 as the fallback index
      // named in input 2's description.
      string load_case = GHUtils.ReadLCInput(2, DA,
                             mdl.lc_combinator, 0);
      List<Plane3> ps;
      List<List<Vector3>> Fs, Ms;
      List<Vector3> TotF, TotM;
      try {
        // Any solver exception becomes an error prefixed with the iteration number, and the method
        // returns with only nothing set for this iteration.
        Reaction.solve(mdl, load_case, js, out ps, out Fs, out Ms, out TotF, out TotM);
      } catch (Exception ex) {
        string msg = "Model of iteration #" + DA.Iteration.ToString() + ": " + ex.Message;
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, msg);
        return;
      }

      DA.SetData( 0, new GH_Model(mdl) );
      DA.SetDataList( 3, ps.Values() );

      // Fs holds one list per load case. When Fs.Count == 1, forces and moments go out as plain
      // lists, and each sum goes out as a single vector.
      if (Fs.Count == 1) {
        DA.SetDataList( 1, conv_F.toUnit( Fs[0]).Values() );
        DA.SetDataList( 2, conv_M.toUnit( Ms[0]).Values() );
        // Convert() turns the converted Vector3 into the vector type that GH_Vector wraps.
        DA.SetData( 4, new GH_Vector( conv_F.toUnit( TotF[ 0 ] ).Convert() ) );
        DA.SetData( 5, new GH_Vector( conv_M.toUnit( TotM[ 0 ] ).Convert() ) );
      } else {
        // With several cases, forces and moments become trees rooted at output 1's target path
        // with one branch per case. The sums become lists with one vector per case.
        var path = DA.ParameterTargetPath(1);
        DA.SetDataTree( 1, conv_F.toUnit( Fs ).Values(path) );
        DA.SetDataTree( 2, conv_M.toUnit( Ms ).Values(path) );
        DA.SetDataList( 4, conv_F.toUnit(TotF).Values() );
        DA.SetDataList( 5, conv_M.toUnit(TotM).Values() );
      }

    } // SolveInstance
    #region UI methods
    /// <summary>
    /// Menu handler added by AppendAdditionalComponentMenuItems; it expands the drop-down value
    /// list on input 2.
    /// </summary>
    private void ExpandValueLists( Object sender, EventArgs e ) {
      ValueListUtils.expandValueList
        (this, 2, GH_ValueListMode.DropDown, null);
      // Call this to trigger new solution after closing the Contextmenu
      ExpireSolution( true );
    }
    #endregion UI methods
  }
}
