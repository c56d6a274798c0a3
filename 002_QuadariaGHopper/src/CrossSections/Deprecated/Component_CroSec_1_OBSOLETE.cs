/*
 * Hidden cross-section component with three optional inputs of its own; the user picks one of six
 * deprecated sub-component kinds, and each kind adds its own inputs through an evaluation unit.
 * Registration passes the unit manager to each sub-component's static registerEvaluationUnits.
 * Solving passes the data access to the static SolveInstance of the sub-component whose unit name
 * matches the selected unit. The message and level that sub-component returns become a runtime
 * message on this component.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;

using Quadaria.GHopper.Base;
using Quadaria.GHopper.Utilities;
using Quadaria.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;

namespace Quadaria.GHopper.CrossSections.Deprecated
{
  /// <summary>
  /// This class represents the UI-component to define Cross Sections.
  /// It is a component that is able to solve different problems,
  /// depending on the EvaluationUnit that is selected by the user.
  /// One EvaluationUnit is a 2nd order type. In the context of this
  /// component it represents a "sub-component".
  /// </summary>
  public class Component_CroSec_1_OBSOLETE : GH_SwitcherComponent
  {
    // these fields pass default values for input parameters
    // to the UI.

    private static string default_family = string.Empty;
    private static string default_name = string.Empty;

    public Component_CroSec_1_OBSOLETE()
      : base(
        "Cross Sections (CyveBex)",
        "Cross Sections",
        "Creates all types of cross sections.",
        CategoryName.name(),
        SubCategoryName.crosec())
    {
      this.Hidden = true;
    }

    public override string UnitMenuName
    {
      get
      {
        return "Cross Section:";
      }
    }

    public override Guid ComponentGuid
    {
      // The GUID must stay fixed, because Grasshopper identifies saved instances of this component
      // by it.
      get { return new Guid("{4E511488-09D8-4C9D-A020-F672037409D3}"); }
    }

    public override GH_Exposure Exposure
    {
      get
      {
        // Hidden exposure keeps the component off the toolbar.
        return GH_Exposure.hidden;
      }
    }

    protected override string DefaultEvaluationUnit
    {
      get
      {
        // Must equal a unit name registered by one of the sub-components; it is the unit in use
        // before the user picks another.
        return "I";
      }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Properties.Resources.CrossSections;
      }
    }

    /// <summary>
    /// Registers all the input parameters in this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      // These three inputs take indices 0 to 2.
      // Component_CroSec_0_OBSOLETE.readCroSecDataFromComponent, used by the Box unit, reads
      // element ids from 0, family from 1, name from 2 and the unit's own inputs from 3 onward, so
      // this order must not change.
      pManager.AddGenericParameter("Elements|Identifiers", "Elems|Ids",
        "Identifiers of beams of beams with identifiers to attach cross section to.",
        GH_ParamAccess.list);
      // Each input is optional, so an unconnected one yields an empty id list or the empty default
      // string.
      this.Params.Input[0].Optional = true;
      pManager.AddTextParameter("Family name of cross section", "Family",
        "Family name of cross section: defines a group of cross sections for cross section optimization.",
        GH_ParamAccess.item, default_family);
      this.Params.Input[1].Optional = true;
      pManager.AddTextParameter("Name of cross section", "Name",
        "The name serves to identify a cross section uniquely upon selection from a list of cross sections.",
        GH_ParamAccess.item, default_name);
      this.Params.Input[2].Optional = true;
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.RegisterParam(
        new Param_CrossSection(),
        "Cross section", "CroSec",
        SubCategoryName.crosec());
    }


    protected override void RegisterEvaluationUnits (EvaluationUnitManager mngr)
    {
      // Each call adds one named unit with its inputs; the names must match the strings tested in
      // SolveInstance.
      SubComponent_CroSec_I_0_Depr.registerEvaluationUnits(mngr);
      SubComponent_CroSec_Box_0_Depr.registerEvaluationUnits(mngr);
      SubComponent_CroSec_Circle_0_Depr.registerEvaluationUnits(mngr);
      SubComponent_CroSec_Shell_0_Depr.registerEvaluationUnits(mngr);
      SubComponent_CroSec_Spring_0_Depr.registerEvaluationUnits(mngr);
      SubComponent_CroSec_Trapezoid_0_Depr.registerEvaluationUnits(mngr);
    }


    protected override void SolveInstance (IGH_DataAccess DA, EvaluationUnit unit)
    {
      // With no unit selected nothing is computed and no output is set.
      if (unit != null)
      {
        string msg;
        GH_RuntimeMessageLevel level;
        // Dispatch uses an exact, case-sensitive match on the unit name; a name without a branch
        // throws.
        if (unit.Name.Equals("Box"))
          SubComponent_CroSec_Box_0_Depr.SolveInstance(DA, out msg, out level);
        else if (unit.Name.Equals("Circular Hollow"))
          SubComponent_CroSec_Circle_0_Depr.SolveInstance(DA, out msg, out level);
        else if (unit.Name.Equals("I"))
          SubComponent_CroSec_I_0_Depr.SolveInstance(DA, out msg, out level);
        else if (unit.Name.Equals("Shell"))
          SubComponent_CroSec_Shell_0_Depr.SolveInstance(DA, out msg, out level);
        else if (unit.Name.Equals("Spring"))
          SubComponent_CroSec_Spring_0_Depr.SolveInstance(DA, out msg, out level);
        else if (unit.Name.Equals("Trapezoid"))
          SubComponent_CroSec_Trapezoid_0_Depr.SolveInstance(DA, out msg, out level);
        else
          throw new Exception(@"Invalid sub-component");

        // The level is only read when a message came back; the Box unit, for example, returns
        // Error for a non-positive height and Warning for a flange no wider than two side walls.
        if (msg != string.Empty)
        {
          if (level == GH_RuntimeMessageLevel.Warning)
          {
            // Warnings get a suffix and return early so the message is not added a second time
            // below; other levels are added unchanged.
            AddRuntimeMessage(level, msg + " May cause errors in exported models.");
            return;
          }
          AddRuntimeMessage(level, msg);
        }
      }
    }
  }
}
