/*
 * Hidden switcher component whose mode, picked from a menu of evaluation units, decides which
 * shell vector result is computed. Two sub-components are registered, one for principal stress
 * directions and one for principal force directions, and each adds its own inputs and outputs to a
 * unit. BeforeSolveInstance and SolveInstance look up the sub-component whose name equals the
 * active unit's name and forward to it. Runtime messages returned by that sub-component are posted
 * on this component.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;

namespace Quadaria.GHopper.Results {

  public class Component_ShellVectorResults : GH_SwitcherComponent {

    public Component_ShellVectorResults() : base(
      "Result Vectors on Shells (CyveBex)",
      "ShellVecResults",
      "Returns results as vectors. The considered load-case is that set at the nearest upstream ModelView-component.",
      CategoryName.name(), SubCategoryName.results()) {
      Hidden = true;
    }

    public override string UnitMenuName {
      get { return "Type of Result:"; }
    }

    public override Guid ComponentGuid {
      get { return new Guid("7CC6E19A-7A2E-4B47-8DCE-A906B2B11C7A"); }
    }

    public override GH_Exposure Exposure {
      get { return GH_Exposure.tertiary; }
    }

    protected override string DefaultEvaluationUnit {
      // Depends on RegisterEvaluationUnits having filled the list. The first entry, the principal
      // stress sub-component, is the default mode.
      get { return subcomponents_[0].name(); }
    }

    protected override Bitmap Icon {
      get {
        return Properties.Resources.PrincipalShellStressStrains;
      }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager) {
      pManager.AddParameter(
        new Models.Param_Model(),
        "Analyzed model",
        "Model",
        "Model with calculated displacements",
        GH_ParamAccess.item);
      pManager.AddGenericParameter(
          "LCase",
          "LCase",
          "Name of load-case for which to retrieve results. By default results from load-case index 0 are retrieved.",
          GH_ParamAccess.item);
      // Input 1 is the load case and is the input that ExpandValueLists targets.
      Params.Input[1].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
      pManager.RegisterParam(
        new Models.Param_Model(),
        "Analyzed model",
        "Model",
        "Analyzed model");
      pManager.RegisterParam(
        new Grasshopper.Kernel.Parameters.Param_Point(),
        "Points",
        "P",
        "List of the anchor points of the principal resultant forces vector fields.");
    }

    /// <summary>
    /// All evaluation units/subcomponents must be registered here.
    /// </summary>
    protected override void RegisterEvaluationUnits(EvaluationUnitManager mngr) {
      // The order of registration sets the default unit, which is the entry at index 0.
      subcomponents_.Add(new SubComponent_PrincipalStressDirs());
      subcomponents_.Add(new SubComponent_PrincipalForcesDirs());

      foreach (SubComponent subcomp in subcomponents_) {
        subcomp.registerEvaluationUnits(mngr);
      }

    }

    protected override void OnComponentLoaded() {
      base.OnComponentLoaded();
      // Forwards the load event to every sub-component, not only to the active one.
      foreach (SubComponent subcomp in subcomponents_) subcomp.OnComponentLoaded();
    }

    protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu) {
      base.AppendAdditionalComponentMenuItems(menu);
      Menu_AppendItem(menu, "Expand ValueLists", ExpandValueLists);
    }

    protected override void BeforeSolveInstance(EvaluationUnit unit) {
      foreach (SubComponent subcomp in subcomponents_) {
        // Matching is by name. A unit with no matching sub-component is skipped here without an
        // error.
        if (unit.Name.Equals(subcomp.name())) {
          subcomp.BeforeSolveInstance(this);
          return;
        }
      }
    }

    protected override void SolveInstance(IGH_DataAccess DA, EvaluationUnit unit) {

      if (unit != null) {

        foreach (SubComponent subcomp in subcomponents_) {
          if (unit.Name.Equals(subcomp.name())) {
            // Only the first sub-component whose name matches runs. Any message it returns gets
            // the suffix below before it is posted.
            subcomp.SolveInstance(DA, out string msg, out GH_RuntimeMessageLevel level);
            if (msg != string.Empty) { AddRuntimeMessage(level, msg + " May cause errors in exported models."); }
            return;
          }
        }

        // Reached only when a unit is set but no sub-component has its name.
        throw new Exception("Invalid sub-component");
      }
    }

    /// <summary>
    /// The list is created at declaration. In C#, field initializers run before the base
    /// constructor, so the list already exists when registration runs.
    /// </summary>
    List<SubComponent> subcomponents_ = new List<SubComponent>();

    private void ExpandValueLists(object sender, System.EventArgs e) {
      ValueListUtils.expandValueList(
        this,
        1, 
        GH_ValueListMode.DropDown);
      ExpireSolution(true);
    }

  }
}
