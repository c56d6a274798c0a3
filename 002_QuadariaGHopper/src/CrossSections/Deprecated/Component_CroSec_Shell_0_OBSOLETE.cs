/*
 * Keeps the superseded shell cross-section component loadable. It still registers element
 * identifiers, one height, a family and a name as inputs and a cross-section output, but
 * SolveInstance reads none of them and only posts an error that points to the newer component.
 */
using System;
using System.Drawing;
using Quadaria.GHopper.Utilities;
using Quadaria.Utilities;
using Grasshopper.Kernel;
using Quadaria.Properties;

namespace Quadaria.GHopper.CrossSections.Deprecated
{
  /// <summary>
  /// Quadaria cross section class.
  /// </summary>
  public class Component_CroSec_Shell_0_OBSOLETE : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the Component_CroSec_Shell_0_OBSOLETE class.
    /// </summary>
    public Component_CroSec_Shell_0_OBSOLETE()
      : base("Shell Cross Section Deprecated (CyveBex)",
             "ShellCroSec Depr",
             "Creates cross sections for shells.",
             CategoryName.name(),
             SubCategoryName.crosec())
    { }

    /// <summary>
    /// Saved definitions are tied to this class by this GUID, so it must stay unchanged.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{1DCF4BF2-4592-4BE2-AC07-FC4DB6F0160A}"); }
    }

    public override GH_Exposure Exposure
    {
      // Hidden exposure keeps the component off the toolbar, while existing definitions can still
      // load it.
      get { return GH_Exposure.hidden; }
    }

    // Value of the default thickness of the shell cross section.
    private static string default_elemId = string.Empty;
    /// <summary>
    /// Holds the default height, which reaches the port as d[0] after unit conversion.
    /// </summary>
    private static double[] default_values = new double[] { 1.0 };

    protected override System.Drawing.Bitmap Icon {
        get { return Resources.ShellCrossSection; }
    }

    /// <summary>
    /// Registers the input ports of this component.
    /// </summary>
    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
        UnitsConversionFactory ucf = UnitsConversionFactory.Conv();
        UnitConversion longU = ucf.cm();
        UnitConversion baseLongU = ucf["cm"];
        // The default is converted from the ucf["cm"] unit to base units and then into the
        // ucf.cm() unit, whose unitB label is added to the port names, so the default shown
        // matches that label.
        double[] d = longU.toUnit(baseLongU.toBase(default_values));

        pManager.AddTextParameter("Element Identifiers", "ElemIds",
                                     "List of identifiers of shells to attach cross section to",
                                     GH_ParamAccess.list, default_elemId);
        Params.Input[0].Optional = true;

        pManager.AddNumberParameter("Height" + longU.unitB, "Height",
                                    "Height" + longU.unitB + " of cross section.",
                                    GH_ParamAccess.item, d[0]);
        Params.Input[1].Optional = true;

        pManager.AddTextParameter("Family name of cross section", "Family",
                                     "Family name of cross section: defines a group of cross sections for cross section optimization.",
                                     GH_ParamAccess.item, string.Empty);
        Params.Input[2].Optional = true;

        pManager.AddTextParameter("Name of cross section", "Name",
                                     "The name serves to identify a cross section uniquely upon selection from a list of cross sections.",
                                     GH_ParamAccess.item, string.Empty);
        Params.Input[3].Optional = true;
    }

    /// <summary>
    /// Registers the output ports of this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.RegisterParam(new Param_CrossSection(), "Cross section", "CroSec", "Cross section");
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
        // No output is set, so the CroSec port stays empty.
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is deprecated. Please use the equivalent new one.");
    }
  }
}
