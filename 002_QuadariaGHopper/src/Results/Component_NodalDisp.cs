using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Quadaria.Geometry;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Models;
using Quadaria.Properties;
using Quadaria.Results;
using Quadaria.Utilities;

namespace Quadaria.GHopper.Results {
  /// <summary>
  /// Component_NodalDisp. Derived from GH_Component.
  /// </summary>
  public class Component_NodalDisp : GH_Component {
    /// <summary>
    /// Load-case names from the last solve; BeforeSolveInstance feeds them to the value list on
    /// input 2.
    /// </summary>
    private List<string> load_case_options = new List<string>();
    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="Component_NodalDisp"/> class.
    /// </summary>
    public Component_NodalDisp()
        :  base("Nodal Displacements (CyveBex)", "NodeDisp",
              "Returns nodal displacements: " +
              "translations/rotations in global x-, y-, and z-direction; " +
              "rotations about global x-, y- and" +
              " z-axis.",
              CategoryName.name(),
              SubCategoryName.results()) {
      // Hides the preview of the passed-through model.
      Hidden = true;
    }
    #endregion Constructors

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid {
      get {return new Guid("CCDA1395-CD1E-42C1-85BF-46A47DE4091C"); }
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
        return Resources.Displacement;
      }
    }
    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
      pManager.AddParameter( new Param_Model(), "Analyzed model", "Model", "Model with calculated displacements", GH_ParamAccess.item );
      pManager.AddGenericParameter("Positions|Indexes","Pos|Inds",
        "Input of indexes or coordinates of nodes for " +
        "which to retrieve the displacements. " +
        "In case of no input all nodal displacements will be retrieved.",
        GH_ParamAccess.list);
      // Optional so that no input returns the displacements of all nodes.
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
      // Translations are reported in metres; rotations stay in radians with no conversion.
      UnitConversion conv_t = UnitsConversionFactory.Conv().m();
      pManager.RegisterParam( new Param_Model(), "Analyzed model", "Model", "Model with calculated displacements" );
      pManager.Register_VectorParam("Nodal translations " + conv_t.unitB, "Trans",
          "Nodal translations (t) in global x-, y-, and z-direction " + conv_t.unitB + " for all nodes.");
      pManager.Register_VectorParam( "Nodal rotations [rad]", "Rot",
          "Nodal rotations (r) about global x-, y-, and z-direction [rad]  for all nodes.");
    }
    protected override void BeforeSolveInstance() {
      // Index 2 is the load-case input.
      ValueListUtils.updateValueLists
          (this, 2, load_case_options, null, GH_ValueListMode.DropDown);
    }
    protected override void AppendAdditionalComponentMenuItems( ToolStripDropDown menu ) {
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
      UnitConversion conv_t = UnitsConversionFactory.Conv().m();
      GH_Model gh_mdl = null;
      DA.GetData(0, ref gh_mdl);
      if( gh_mdl == null) return;
      // Works on a clone so that fe2model does not change the incoming model shared with other
      // components.
      Model mdl = gh_mdl.Value.Clone();
      // Brings the clone to the state that node lookup and the output model rely on.
      mdl.fe2model();
      load_case_options = mdl.lc_combinator.load_ids.ToList();
      List<int> Is;
      try {
        // Positions or indexes are resolved against the clone; an invalid entry stops the solve
        // with an error.
        Is = GHUtils.ReadNodeIndexList( 1, DA, mdl );
      } catch (Exception ex) {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
        return;
      }
      string load_case = GHUtils.ReadLCInput(2, DA,
                             gh_mdl.Value.lc_combinator, 0);
      List<List<Vector3>> ts, rs;
      try {
        // Results are taken from the original model, while the clone is what is output.
        NodalDisp.solve(gh_mdl.Value, load_case, Is, out ts, out rs);
      } catch (Exception ex) {
        string msg = "Model of iteration #" + DA.Iteration.ToString() + ": " + ex.Message;
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, msg);
        return;
      }
      DA.SetData( 0, new GH_Model(mdl) );
      // A single load case gives flat lists; several give trees with one branch per load case
      // under the target path of input 1.
      if (ts.Count == 1) {
        DA.SetDataList(1, conv_t.toUnit(ts[0]).Values());
        DA.SetDataList(2, rs[0].Values() );
      } else {
        var paths = DA.ParameterTargetPath(1);
        DA.SetDataTree(
          1, conv_t.toUnit( ts ).Values(paths) );
        DA.SetDataTree(2, rs.Values( paths ) );
      }
    }
    #region UI methods
    /// <summary>
    /// Creates value lists for input 2 from the load-case names.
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
