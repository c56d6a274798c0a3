/*
 * Groups several kinds of line results for analyzed shell models behind one switcher component.
 * Each registered sub-component contributes an evaluation unit, and the unit picked in the menu
 * decides which sub-component prepares and solves. The component itself declares only the shared
 * Model and LCase inputs and the Model output, while each sub-component appends its own
 * parameters. Calls are routed by comparing the selected unit's name with each sub-component's
 * name(), and the message and level a sub-component returns become a runtime message here.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Properties;

namespace Quadaria.GHopper.Results
{
  public class 
    Component_ShellLineResults : GH_SwitcherComponent
  {
    #region inputs

    /// <summary>
    /// The sub-components in this component also use 0 for Model and 1 for LCase as their own
    /// indices, so reordering these two inputs would put their reads out of step.
    /// </summary>
    private const int
      indxModelIn = 0,
      indxLoadCaseInp = 1;

    #endregion inputs

    #region fields

    /// <summary>
    /// Filled only in RegisterEvaluationUnits, and its order fixes which unit is the default.
    /// </summary>
    private List<SubComponent>
      subcomponents_ = new List<SubComponent>();

    #endregion fields

    #region constructors

    public
      Component_ShellLineResults()
      : base(
        "Line Results on Shells (CyveBex)", "ShellLineResults",
        "Returns results as lines painted on the shell mesh."
        +" The considered load-case is that set at the nearest upstream ModelView-component.",
        CategoryName.name(),
        SubCategoryName.results())
    {

    }
    #endregion constructors

    #region properties

    public override
      string
        UnitMenuName
    {
      get { return "Type of Result:"; }
    }

    /// <summary>
    /// Grasshopper identifies the component in saved documents by this GUID, so changing it orphans
    /// existing instances.
    /// </summary>
    public override Guid
      ComponentGuid
    {
      get { return new Guid("CB1431F2-83D7-4340-B09E-1429B6F4D3AC"); }
    }

    public override GH_Exposure
      Exposure
    {
      get { return GH_Exposure.tertiary; }
    }

    protected override string
      DefaultEvaluationUnit
    {
      // Valid only after RegisterEvaluationUnits has filled the list; index 0 is the
      // force-flow-lines sub-component.
      get { return subcomponents_[0].name(); }
    }

    protected override Bitmap
      Icon
    {
      get { return Resources.ShellForceFlowLines; }
    }

    #endregion properties

    #region methods

    protected override void
      RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddParameter(new Param_Model(), "Analyzed model", "Model",
        "Model with calculated displacements", GH_ParamAccess.item);

      pManager.AddGenericParameter(
        "LCase",
        "LCase",
        "Name of load-case for which to retrieve results."
        + " By default results from load case of index 0 are retrieved.",
        GH_ParamAccess.item);

      // Index 1 is LCase, so the component still solves with no load case connected.
      Params.Input[1].Optional = true;
    }

    protected override void
      RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.RegisterParam(new Param_Model(), "Analyzed model", "Model",
        "Analyzed model");
    }
    protected override void
      RegisterEvaluationUnits(EvaluationUnitManager mngr)
    {
      subcomponents_.Add(new SubComponent_ForceFlowLines());
      subcomponents_.Add(new SubComponent_IsoLines(this));
      subcomponents_.Add(new SubComponent_PrincipalMomentLines());
      subcomponents_.Add(new SubComponent_TransverseShearLines());
      subcomponents_.Add(new SubComponent_PrincipalStressLines());


      // Each sub-component adds its own unit, with that unit's inputs and outputs, to the manager.
      foreach(SubComponent ec in subcomponents_)
      {
        ec.registerEvaluationUnits(mngr);
      }
    }

    protected override void
      OnComponentLoaded()
    {
      base.OnComponentLoaded();
      foreach (SubComponent ec in subcomponents_)
      {
        ec.OnComponentLoaded();
      }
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
      foreach (SubComponent sc in subcomponents_)
      {
        // The first sub-component whose name equals the unit's name prepares the solve; if none
        // matches, nothing happens here, unlike in SolveInstance.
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
      // With no selected unit nothing is computed and no outputs are set.
      if (null == unit)
        return;
      foreach (SubComponent sc in subcomponents_)
      {
        if (unit.Name.Equals(sc.name()))
        {
          string msg;
          GH_RuntimeMessageLevel level;
          sc.SolveInstance(DA,out msg, out level);
          // An empty message means success; any other text is reported at the level the
          // sub-component chose.
          if(msg!=string.Empty)
          {
            // In execution, only the first model will be solved
            // and rendered with its first lc and the ignored msg is
            // propagated. Exports will not work for iterations > 0.
            // Alerting the user is currently the only solution.
            AddRuntimeMessage(level,
              msg + " May cause errors in exported models.");
          }
          return;
        }
      }
      // Reached only when no sub-component matches the unit's name.
      throw new Exception("Invalid sub-component");
    }

    private void
      ExpandValueLists(object sender, EventArgs e)
    {
      // Passes the LCase input to expandValueList in drop-down mode, then ExpireSolution(true)
      // schedules a recompute so the change takes effect.
      ValueListUtils.expandValueList(this, indxLoadCaseInp, 
        GH_ValueListMode.DropDown, null);
      ExpireSolution(true);
    }
    #endregion methods
  }
}
