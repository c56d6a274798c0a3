/*
 * Cuts analyzed shells with a polyplane, built from an input polyline and a projection direction,
 * and returns section results. The kind of result (forces, stresses or displacements) is chosen
 * from a switcher menu of three sub-components, each constructed with this component. Before each
 * solution the LCase drop-down is refreshed from the load ids seen in the last solve and, unless
 * suppressed, the list of section states is recreated. Every solve iteration with a model advances
 * ActiveStateIndx from -1, so the first such iteration reads States[0] through GetActiveState.
 * AfterSolveInstance restores the index and both update flags for the next solution.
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
using Quadaria.Results.ShellSection;
using Quadaria.Utilities;
using Rhino.Geometry;

namespace Quadaria.GHopper.Results
{
  public class
    Component_ShellSection : GH_SwitcherComponent
  {
    #region fields

    private readonly List<SubComponent>
      _subcomponents = new List<SubComponent>();

    /// <summary>
    /// Default for PDir, which projects straight down along negative Z.
    /// </summary>
    private static Vector3d _defaultDir = new Vector3d(0, 0, -1);

    /// <summary>
    /// Holds the load ids of the model seen by the latest SolveInstance; the next
    /// BeforeSolveInstance pushes them into the drop-down, so the list reflects the previous
    /// solution's model.
    /// </summary>
    private List<string> load_case_options = new List<string>() { };

    private const int indxModelIn = 0;
    private const int indxElemIdsInp = 1;
    private const int indxLoadCaseInp = 2;
    /// <summary>
    /// Index 3 is the required Polyline input, which needs no constant here.
    /// </summary>
    private const int indxProjDirInp = 4;

    #endregion fields

    #region constructor

    public
      Component_ShellSection()
      : base("Shell Section (CyveBex)", "S-Forces",
        "Retrieve results for shell elements with respect to a cutting polyplane" +
        " defined by a polyline and an in-plane direction vector.",
        CategoryName.name(), SubCategoryName.results())
    {
      // These start values make the first solution build a fresh States list and make the first
      // solve iteration move ActiveStateIndx to 0.
      UpdateStates = true;
      UpdateMesh = true;
      ActiveStateIndx = -1;
    }

    #endregion constructor

    #region Properties

    public override
      string
        UnitMenuName

    {
      get { return "Type of Result:"; }
    }

    public override Guid
      ComponentGuid
    {
      get { return new Guid("{A013B657-8202-4951-9F22-60C2A086F974}"); }
    }

    public override GH_Exposure
      Exposure
    {
      get { return GH_Exposure.tertiary; }
    }

    /// <summary>
    /// Is -1 between solutions and is incremented at the start of each solve iteration that
    /// receives a model.
    /// </summary>
    public int ActiveStateIndx { get; set; }
    /// <summary>
    /// Stays null until a BeforeSolveInstance with UpdateStates set creates it; the constructor
    /// turns the flag on, so the first solution creates it.
    /// </summary>
    public List<ShellSectionState> States { get; set; }
    public bool UpdateStates { get; set; }
    public bool UpdateMesh { get; set; }

    protected override string
      DefaultEvaluationUnit
    {
      get { return _subcomponents[0].name(); }
    }

    protected override Bitmap
      Icon
    {
      get { return Resources.ShellSection; }
    }

    #endregion Properties

    #region Methods

    public void
      AddShellSectionState(ShellSectionState state)
    {
      // States are read back by position, so the k-th state added is the one GetActiveState
      // returns while ActiveStateIndx equals k.
      States.Add(state);
    }

    public ShellSectionState
      GetActiveState()
    {
      // Throws ArgumentOutOfRangeException when States holds fewer than ActiveStateIndx + 1
      // entries, which includes the value -1 outside a solve.
      return States[ActiveStateIndx];
    }

    public void NotUpdateStates()
    {
      // A cleared flag lasts only until AfterSolveInstance sets it back to true.
      UpdateStates = false;
    }

    public void NotUpdateMesh()
    {
      UpdateMesh = false;
    }

    protected override void
      OnComponentLoaded()
    {
      base.OnComponentLoaded();
      foreach (SubComponent ec in _subcomponents)
        ec.OnComponentLoaded();
    }

    protected override void
      RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddParameter(new Param_Model(), "Analyzed model", "Model",
        "Model with calculated displacements", GH_ParamAccess.item);

      const string inp_2_name = "Shells|Identifiers";
      const string inp_2_nick_name = "Shells|Ids";
      const string inp_2_description =
        "Shells or identifiers of shells for which to retrieve results." +
        " By default all elements are included.";

      const string inp_3_name = "Load-Case";
      const string inp_3_nick_name = "LCase";
      const string inp_3_description =
        "Name of load-case for which to retrieve results." +
        " By default results of load-case index 0 are retrieved.";

      pManager.AddGenericParameter(inp_2_name, inp_2_nick_name,
        inp_2_description,
        GH_ParamAccess.list);
      Params.Input[indxElemIdsInp].Optional = true;

      pManager.AddGenericParameter(inp_3_name, inp_3_nick_name,
        inp_3_description,
        GH_ParamAccess.item);
      Params.Input[indxLoadCaseInp].Optional = true;
     
      pManager.AddCurveParameter("Polyline","PLine",
        "Polyline which - together with the direction vector 'D' - defines the section-polyplane"+
        " which is to be intersected with the shells.", GH_ParamAccess.item);

      pManager.AddVectorParameter("Projection Direction", "PDir", 
        "The direction vector for projecting the above defined polyline onto the shell."+
        " Vector D should not be parallel to the segments of the polyline.", GH_ParamAccess.item, _defaultDir);
      // When PDir is unconnected, the default registered above, _defaultDir, is used.
      Params.Input[indxProjDirInp].Optional = true;

    }

    protected override void
      RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.RegisterParam(new Param_Model(), "Analyzed model", "Model",
        "Model with calculated displacements");

      const string oup_3_name = "Polylines";
      const string oup_3_nick_name = "Plines";
      const string oup_3_description = 
        "Polylines that result from intersecting the shell with the section-polyplane.  "+
        "There may be several in cases where the intersecting polyplane passes a hole in the shell.";

      const string oup_9_name = "Face Indexes";
      const string oup_9_nick_name = "FaceInds";
      const string oup_9_description =
        "Indexes of the faces of the shell which are part of the section. "+
        "Each branch of the data tree corresponds to an item in the list of polylines of the output above. "+
        "The order of the indexes corresponds to the components of the polyline output above.";

      const string oup_10_name = "Meshes of rendered results";
      const string oup_10_nick_name = "Mesh";
      const string oup_10_description = "Mesh of rendered structure: one mesh per polyline";

      const string oup_11_name = "Curves of rendered results";
      const string oup_11_nick_name = "Curve";
      const string oup_11_description = "Lines of sectional forces distribution (if enabled)";

      pManager.AddCurveParameter(oup_3_name, oup_3_nick_name, oup_3_description, GH_ParamAccess.list);
      pManager.Register_IntegerParam(oup_9_name, oup_9_nick_name, oup_9_description, GH_ParamAccess.tree);
      pManager.Register_MeshParam(oup_10_name, oup_10_nick_name, oup_10_description);
      pManager.Register_CurveParam(oup_11_name, oup_11_nick_name, oup_11_description);
    }

    protected override void
      RegisterEvaluationUnits(EvaluationUnitManager mngr)
    {
      // The order sets the default unit, and DefaultEvaluationUnit returns index 0, the section
      // forces.
      _subcomponents.Add(new SubComponent_ShellSectionForces(this));
      _subcomponents.Add(new SubComponent_ShellSectionStresses(this));
      _subcomponents.Add(new SubComponent_ShellSectionDisplacements(this));

      foreach (SubComponent ec in _subcomponents)
        ec.registerEvaluationUnits(mngr);
    }

    protected override void
      BeforeSolveInstance()
    {
      base.BeforeSolveInstance();
      // Runs once before the iterations of a solution and fills the LCase drop-down from
      // load_case_options gathered in the previous solve.
      ValueListUtils.updateValueLists(this, indxLoadCaseInp, load_case_options, null
        , GH_ValueListMode.DropDown);

      // A new list drops the previous solution's states; if NotUpdateStates was called, the old
      // list carries over into this solution.
      if (UpdateStates)
        States = new List<ShellSectionState>();
    }

    protected override void
      AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
    {
      base.AppendAdditionalComponentMenuItems(menu);
      Menu_AppendItem(menu, "Expand ValueLists",
        ExpandValueLists);
    }

    protected override void
      BeforeSolveInstance(EvaluationUnit unit)
    {
      // Repeats the drop-down refresh, then hands preparation to the sub-component whose name
      // matches; a unit with no match is ignored.
      ValueListUtils.updateValueLists(this, indxLoadCaseInp, load_case_options, null
        , GH_ValueListMode.DropDown);

      foreach (SubComponent sc in _subcomponents)
      {
        if (unit.Name.Equals(sc.name()))
        {
          sc.BeforeSolveInstance(this);
          return;
        }
      }
    }

    protected override void
      SolveInstance(IGH_DataAccess DA, EvaluationUnit unit)
    {
      // Throws before any input is read when the license lookup reports an error or the
      // supportHasExpired check returns true, so no outputs are set.
      feb.LicenseValidation license_validation = Quadaria.Licenses.License.getLicense("", "");
      if (license_validation.error_flg())
        throw new Exception(license_validation.error_msg());

      if (license_validation.supportHasExpired(2))
        throw new Exception(
          "The component 'Shell Section (CyveBex)' is not covered by your license's support period." + 
          " For informationon how to extend or renew the support period please see " +
          "www.vendor.example");

      GH_Model gH_Model = null;
      DA.GetData(indxModelIn, ref gH_Model);
      // A missing model ends the iteration before ActiveStateIndx advances, so such iterations use
      // up no state.
      if (gH_Model == null)
        return;

      // Stored for the next drop-down refresh and not used in this iteration.
      load_case_options = gH_Model.Value.lc_combinator.load_ids.ToList();

      // The first iteration with a model moves -1 to 0.
      ActiveStateIndx++;

      if (unit != null)
      {
        foreach (SubComponent sc in _subcomponents)
        {
          if (unit.Name.Equals(sc.name()))
          {
            string msg;
            GH_RuntimeMessageLevel level;
            sc.SolveInstance(DA, out msg, out level);
            // Only errors are raised, as an exception; warning messages from the sub-component are
            // dropped.
            if (level == GH_RuntimeMessageLevel.Error)
              throw new Exception(msg);

            return;
          }
        }
        // Reached only when no sub-component has the selected unit's name.
        throw new Exception("Invalid sub-component");
      }
    }

    protected override void AfterSolveInstance()
    {
      base.AfterSolveInstance();
      // Restoring the start values makes the next solution index from 0 again and begin with both
      // update flags on.
      ActiveStateIndx = -1;
      UpdateStates = true;
      UpdateMesh = true;
    }
    
    protected override void
      DrawViewportWires(IGH_PreviewArgs args, EvaluationUnit unit)
    {
      // Nothing is drawn without a selected unit.
      if (unit != null)
      {
        foreach (SubComponent sc in _subcomponents)
        {
          if (unit.Name.Equals(sc.name()))
          {
            sc.DrawViewportWires(args);
            return;
          }
        }
        throw new Exception("Invalid sub-component");
      }
    }

    private void
      ExpandValueLists(object sender, EventArgs e)
    {
      // Expands the LCase value list as a drop-down, then expires the solution so it recomputes.
      ValueListUtils.expandValueList(this, indxLoadCaseInp,
        GH_ValueListMode.DropDown, null);
      ExpireSolution(true);
    }

    #endregion Methods
  }
}
