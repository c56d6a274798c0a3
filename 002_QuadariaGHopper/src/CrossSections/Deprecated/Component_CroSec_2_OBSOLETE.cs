using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Quadaria.Materials;
using Quadaria.GHopper.Materials;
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
  public class Component_CroSec_2_OBSOLETE : GH_SwitcherComponent
  {
    // these fields pass default values for input parameters
    // to the UI. They are spliced in between the "fixed"
    // UI-fields of the sub-component implementations through
    // "readCroSecDataFromComponent"

    private static string default_family = "DefaultCroSec";
    private static string default_name = string.Empty;

    // a list of the sub-components

    private List<SubComponent> subcomponents_ = new List<SubComponent>();

    /// <summary>
    /// Kept so older definitions still load; hidden from the UI.
    /// </summary>
    public Component_CroSec_2_OBSOLETE()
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
      // Saved definitions depend on this GUID; do not change it.
      get { return new Guid("{2A806256-929E-4398-BC81-C95379A7D8E4}"); }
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
        // The first registered sub-component returns the name
        // of its associated 2nd order type. 
        return subcomponents_[0].name();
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
      out List<string> beam_ids,
      out double[] in_params, out string family, out string name,
      out System.Drawing.Color? color, out FemMaterial material,
      out Rhino.Geometry.Vector3d? locecc,
      out string msg)
    {
      // Always returned empty here.
      msg = string.Empty;

      GH_String fam = new GH_String(string.Empty);
      // This version puts Family, Name and Elements at indices 0 to 2, unlike version 0, so the
      // sub-components here expect this layout.
      DA.GetData(0, ref fam);
      family = fam.Value;

      GH_String nam = new GH_String(string.Empty);
      DA.GetData(1, ref nam);
      name = nam.Value;

      color = null;
      GH_Colour col = new GH_Colour();
      // Color stays null when no colour is supplied, so callers can tell "unset" from a real
      // colour.
      if (DA.GetData(3, ref col))
      {
        color = col.Value;
      }

      GH_FemMaterial fem_mat = null;
      if (DA.GetData(4, ref fem_mat))
      {
        material = fem_mat.Value;
      }
      else
      {
        // Without a material input the default steel is used.
        material = Material_Default.Instance().steel;
      }

      GH_Vector vec = new GH_Vector();
      // A null eccentricity means "not given", as opposed to a zero vector.
      if (DA.GetData(5, ref vec))
      {
        locecc = vec.Value;
      }
      else locecc = null;

      // what remains is the retrieval of numeric values ...

      int num_in_params = default_values.Length;
      in_params = new double[num_in_params];

      for (int i = 0; i < num_in_params; i++)
      {
        in_params[i] = default_values[i];
        // Offset 6 skips Family, Name, Elements, Color, material (4) and eccentricity (5);
        // default_values must follow the unit's field order after these.
        DA.GetData(i + 6, ref in_params[i]);
      }

      // .. and IDs

      beam_ids = new List<string>();
      List<IGH_Goo> beam_goos = new List<IGH_Goo>();
      DA.GetDataList(2, beam_goos);
      GHUtils.readElementIDs(beam_goos, out beam_ids, true);
    }


    /// <summary>
    /// This method retrieves a single cross-section from the UI-fields of a <c>GH_SwitcherComponent<,></c> derived type.
    /// It signals a warning or an error whenever the retrieved set of parameters constitutes a questionable definition
    /// of a cross section.
    /// This version is used for spring elements.
    /// </summary>
    public static void readCroSecDataFromComponent(
      IGH_DataAccess DA,
      double default_ecce_z, double default_height,
      bool is_const,
      out string msg, out GH_RuntimeMessageLevel level,
      out string family_name,
      out string crosec_name,
      out List<string> elem_ids,
      out System.Drawing.Color? color,
      out List<FemMaterial> materials,
      out List<double> ecce_z,
      out List<double> heights)
    {
      // Initialize output variables.

      family_name = string.Empty;
      crosec_name = string.Empty;

      msg = string.Empty;
      level = GH_RuntimeMessageLevel.Warning;

      // Heights are entered in the centimetre display unit and converted to base units at the end.
      UnitConversion len_conv = UnitsConversionFactory.Conv().cm();

      // Fetch component parameters from UI.

      GH_String id_fam = new GH_String(string.Empty);
      DA.GetData(0, ref id_fam);
      family_name = id_fam.Value;

      GH_String id_name = new GH_String(string.Empty);
      DA.GetData(1, ref id_name);
      crosec_name = id_name.Value;

      IGH_Goo ids = new GH_String(string.Empty);
      DA.GetData(2, ref ids);
      GHUtils.readElementIDs(ids, out elem_ids, true);

      color = null;
      GH_Colour col = new GH_Colour();
      if (DA.GetData(3, ref col))
      {
        color = col.Value;
      }

      List<double> heights_base = new List<double>();

      materials = new List<FemMaterial>();

      // For a constant spring a single material and height are read; otherwise lists are read,
      // each with one entry as a fallback.
      if (is_const)
      {
        GH_FemMaterial fem_mat = null;
        if (DA.GetData(4, ref fem_mat))
        {
          materials.Add(fem_mat.Value);
        }
        else
        {
          // A null material is added so the list is never empty; consumers must handle null.
          materials.Add(null);
        }

        GH_Number height = new GH_Number(default_height);
        DA.GetData(5, ref height);
        heights_base.Add(height.Value);
      }
      else
      {
        List<GH_FemMaterial> fem_mats = new List<GH_FemMaterial>();
        if (DA.GetDataList(4, fem_mats))
        {
          materials = FromGH.Values(fem_mats);
        }
        else
        {
          materials.Add(null);
        }

        if (!DA.GetDataList(5, heights_base))
        {
          // An empty height input falls back to one default height, so heights always holds at
          // least one value.
          heights_base.Add(default_height);
        }
      }

      ecce_z = new List<double>();
      // The eccentricity list always holds one zero entry; default_ecce_z is not used here.
      ecce_z.Add(0);

      heights = len_conv.toBase(heights_base);
    }


    /// <summary>
    /// Registers all the input parameters in this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddTextParameter("Family name of cross section", "Family",
        "Family name of cross section: defines a group of cross sections for cross section optimization.",
        GH_ParamAccess.item, default_family);
      Params.Input[0].Optional=(true);
      pManager.AddTextParameter("Name of cross section", "Name",
        "The name serves to identify a cross section uniquely upon selection from a list of cross sections.",
        GH_ParamAccess.item, default_name);
      Params.Input[1].Optional=(true);
      pManager.AddGenericParameter("Elements|Identifiers", "Elems|Ids",
        "Identifiers of beams or beams with identifiers to attach cross section to.",
        GH_ParamAccess.item);
      Params.Input[2].Optional=(true);
      pManager.AddColourParameter("Color",
        "Color",
        "Colour of the cross section.",
        GH_ParamAccess.item);
      // Only the four inputs common to all units are registered here; each unit adds its own after
      // these.
      Params.Input[3].Optional=(true);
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

    /// <summary>
    /// The order of this list decides the default unit: the first entry supplies
    /// DefaultEvaluationUnit.
    /// </summary>
    protected override void RegisterEvaluationUnits (EvaluationUnitManager mngr)
    {
      subcomponents_.Add(new SubComponent_CroSec_I());
      subcomponents_.Add(new SubComponent_CroSec_Box());
      subcomponents_.Add(new SubComponent_CroSec_Circle());
      // Shell and RC shell sub-components are each added twice, with the flag true and false; each
      // instance registers its own unit.
      subcomponents_.Add(new SubComponent_CroSec_Shell(true));
      subcomponents_.Add(new SubComponent_CroSec_Shell(false));
      subcomponents_.Add(new SubComponent_CroSec_Shell_RCStandard_2_OBSOLETE(true));
      subcomponents_.Add(new SubComponent_CroSec_Shell_RCStandard_2_OBSOLETE(false));
      subcomponents_.Add(new SubComponent_CroSec_Spring_2_OBSOLETE());
      subcomponents_.Add(new SubComponent_CroSec_Trapezoid());

      // allow subcomponents to register their units

      foreach (var sc in subcomponents_)
      {
        sc.registerEvaluationUnits(mngr);
      }
    }

    protected override void OnComponentLoaded()
    {
      base.OnComponentLoaded();

      // pass on...
      foreach (var sc in subcomponents_)
      {
        // Each sub-component gets the load notification after the base class has handled it.
        sc.OnComponentLoaded();
      }
    }

    protected override void SolveInstance (IGH_DataAccess DA, EvaluationUnit unit)
    {
      if (unit != null)
      {
        foreach (var sc in subcomponents_)
        {
          if (unit.Name.Equals(sc.name()))
          {
            string msg;
            GH_RuntimeMessageLevel level;
            sc.SolveInstance(DA, out msg, out level);
            if (msg != string.Empty)
            {
              // Unlike versions 0 and 1, every non-empty message, whatever its level, gets the
              // export suffix.
              AddRuntimeMessage(level, msg + " May cause errors in exported models.");
            }
            return;
          }
        }
        // Reached only when no sub-component name matches the unit.
        throw new Exception("Invalid sub-component");
      }
    }
  }
}
