/*
 * Hosts several shell line-result calculations behind one switchable component, and its menu picks
 * which kind is active. RegisterEvaluationUnits builds the subcomponent list and lets each
 * subcomponent register its own evaluation unit. It must therefore run before
 * DefaultEvaluationUnit or OnComponentLoaded use that list. On each solve, the selected unit is
 * matched to a subcomponent by name. That subcomponent reads inputs and writes outputs through the
 * shared data access, and any message it returns becomes a runtime message on this component.
 */
using System;
using Grasshopper.Kernel;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Results;
using Quadaria.GHopper.Models;
using Quadaria.Models;
using System.Collections.Generic;

using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Quadaria.Geometry;
using Quadaria.GHopper.Geometry;
using System.Drawing;
using Quadaria.Utilities;

namespace Quadaria.GHopper.Results.Deprecated
{
  /// <summary>
  /// The following components are set:
  ///   - Isoarea: force flow lines,
  ///   - IsoLines: iso lines of constant einter values
  ///   - PrincMoment: principal moment lines
  ///   - TransShear: transverse shear lines
  ///   - Principal stress lines: straem lines of planar stress
  /// </summary>
  public class Component_ShellLineResults_GUI_3_OBSOLETE : GH_SwitcherComponent
  {
    public Component_ShellLineResults_GUI_3_OBSOLETE()
      : base("Line Results on Shells (CyveBex)",
        "ShellLineResults",
        "Returns results as lines painted on the shell mesh. The considered load-case is that set at the nearest upstream ModelView-component.",
        CategoryName.name(),
        SubCategoryName.results())
    { }

    public override string UnitMenuName => "Type of Result:";
    public override Guid ComponentGuid => new Guid("19B7AF25-C42B-4AD8-99BF-877878BC3A86");
    public override GH_Exposure Exposure => GH_Exposure.hidden;

    /// <summary>
    /// Depends on RegisterEvaluationUnits having filled the list. The first entry added, the force
    /// flow lines subcomponent, becomes the default.
    /// </summary>
    protected override string DefaultEvaluationUnit => subcomponents_[0].name();

    protected override Bitmap Icon => Properties.Resources.ShellForceFlowLines;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      // This Model input comes first, so every subcomponent reads the model at index 0. Each
      // subcomponent's own unit inputs are therefore shifted up by one.
      pManager.AddParameter(new Param_Model(), "Analyzed model", "Model",
          "Model with calculated displacements", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.RegisterParam(new Param_Model(), "Analyzed model", "Model", "Analyzed model");
    }

    protected override void RegisterEvaluationUnits(EvaluationUnitManager mngr)
    {
      // The order of adding decides which entry is the default. Only the iso-lines subcomponent
      // receives the owning component.
      subcomponents_.Add(new SubComponent_ForceFlowLines_GUI_3_OBSOLETE());
      subcomponents_.Add(new SubComponent_IsoLines_GUI_3_OBSOLETE(this));
      subcomponents_.Add(new SubComponent_PrincipalMomentLines_GUI_3_OBSOLETE());
      subcomponents_.Add(new SubComponent_TransverseShearLines_GUI_3_OBSOLETE());
      subcomponents_.Add(new SubComponent_PrincipalStressLines_GUI_3_OBSOLETE());

      foreach (SubComponent subcomponent in subcomponents_)
        subcomponent.registerEvaluationUnits(mngr);
    }

    protected override void OnComponentLoaded()
    {
      base.OnComponentLoaded();
      foreach (SubComponent subcomponent in subcomponents_)
        subcomponent.OnComponentLoaded();
    }

    protected override void SolveInstance(IGH_DataAccess DA, EvaluationUnit unit)
    {
      // With no selected unit nothing is solved, and all outputs stay empty.
      if (unit == null)
        return;

      foreach (SubComponent subcomponent in subcomponents_)
      {
        if (unit.Name.Equals(subcomponent.name()))
        {
          string solve_result;
          GH_RuntimeMessageLevel solt_level;
          subcomponent.SolveInstance(DA, out solve_result, out solt_level);
          // An empty message means success. Otherwise the level set by the subcomponent, Remark
          // unless it changed it, is kept and a note about exported models is appended.
          if (solve_result != string.Empty)
            this.AddRuntimeMessage(solt_level, solve_result + " May cause errors in exported models.");
          return;
        }
      }
      // Reached only when no subcomponent's name equals the selected unit's name.
      throw new Exception("Invalid sub-component");
    }

    private List<SubComponent> subcomponents_ = new List<SubComponent>();
  }
}
