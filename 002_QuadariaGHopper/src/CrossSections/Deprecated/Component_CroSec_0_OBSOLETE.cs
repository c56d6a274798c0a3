using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Quadaria.GHopper.Base;
using Quadaria.GHopper.Geometry;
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
  public class Component_CroSec_0_OBSOLETE : GH_SwitcherComponent
  {
    // these fields pass default values for input parameters
    // to the UI. They are spliced in between the "fixed"
    // UI-fields of the sub-component implementations through
    // "readCroSecDataFromComponent"

    private static string default_family = string.Empty;
    private static string default_name = string.Empty;

    /// <summary>
    /// Kept only so older definitions that reference this component's GUID still load; Hidden keeps
    /// it off the canvas tab and toolbar.
    /// </summary>
    public Component_CroSec_0_OBSOLETE()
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
      // This GUID is what saved definitions use to find the component, so it must never change or
      // old files stop loading.
      get { return new Guid("{32C5F728-9226-4503-B09A-A7EB08C75C59}"); }
    }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.hidden;
      }
    }

    protected override string DefaultEvaluationUnit
    {
      get
      {
        // Must match the Name of an EvaluationUnit registered below ("I"), otherwise the default
        // unit cannot be resolved.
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

    // This method retrieves values of component parameters in
    // order to construct a cross section

    public static void readCroSecDataFromComponent(
      IGH_DataAccess DA, double[] default_values,
      out List<string> beamIDs,
      out double[] in_params, out string family, out string name,
      out Quadaria.Geometry.Vector3 locecc,
      out string msg)
    {
      // Always returned empty here; callers still treat a non-empty message as an error.
      msg = string.Empty;

      GH_String fam = new GH_String(string.Empty);
      // Input indices 0 to 2 are the fixed inputs registered in RegisterInputParams; the
      // EvaluationUnit inputs follow them.
      DA.GetData(1, ref fam);
      family = fam.Value;

      GH_String nam = new GH_String(string.Empty);
      DA.GetData(2, ref nam);
      name = nam.Value;

      GH_Vector vec = new GH_Vector();
      DA.GetData(3, ref vec);
      // If the optional vector input is unset, the default GH_Vector value is converted as it
      // stands.
      locecc = ToSynoRo.Convert(vec.Value);

      // what remains is the retrieval of numeric values ...

      int num_in_params = default_values.Length;
      in_params = new double[num_in_params];

      // Each numeric field is pre-filled with its default so that an unset optional input keeps
      // it; GetData leaves the slot untouched when it fails.
      for (int i = 0; i < num_in_params; i++)
      {
        in_params[i] = default_values[i];
        // Offset 4 skips the three fixed inputs plus the eccentricity vector at index 3, so
        // default_values must list fields in the same order the unit registers them after the
        // vector.
        DA.GetData(i + 4, ref in_params[i]);
      }

      // .. and IDs

      List<IGH_Goo> beam_goos = new List<IGH_Goo>();
      DA.GetDataList(0, beam_goos);
      // IDs are read last; an empty list yields no element attachments.
      GHUtils.readElementIDs(beam_goos, out beamIDs, true);
    }

    /// <summary>
    /// Registers all the input parameters in this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Elements|Identifiers", "Elems|Ids",
        "Identifiers of beams of beams with identifiers to attach cross section to.",
        GH_ParamAccess.list);
      // All three fixed inputs are optional so that a section can be built from the unit's
      // defaults alone.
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
      SubComponent_CroSec_I_0_Depr.registerEvaluationUnits(mngr);
      SubComponent_CroSec_Box_0_Depr.registerEvaluationUnits(mngr);
      SubComponent_CroSec_Circle_0_Depr.registerEvaluationUnits(mngr);
      SubComponent_CroSec_Shell_0_Depr.registerEvaluationUnits(mngr);
      SubComponent_CroSec_Spring_0_Depr.registerEvaluationUnits(mngr);
      SubComponent_CroSec_Trapezoid_0_Depr.registerEvaluationUnits(mngr);
    }


    protected override void SolveInstance (IGH_DataAccess DA, EvaluationUnit unit)
    {
      if (unit != null)
      {
        string msg;
        GH_RuntimeMessageLevel level;
        // Unit names must match the strings used when the sub-components register their units; an
        // unknown name throws.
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

        // Warnings get a suffix and end the method; other levels are reported unchanged.
        if (msg != string.Empty)
        {
          if (level == GH_RuntimeMessageLevel.Warning)
          {
            AddRuntimeMessage(level, msg + " May cause errors in exported models.");
            return;
          }
          AddRuntimeMessage(level, msg);
        }
      }
    }
  }
}
