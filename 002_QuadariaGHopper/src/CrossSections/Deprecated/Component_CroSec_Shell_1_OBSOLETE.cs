/*
 * Keeps a superseded shell cross-section component loadable with its port layout: element
 * identifiers, a list of heights, a family and a name go in, and one cross section would come out.
 * SolveInstance reads none of the inputs, posts an error that points to the newer version and sets
 * no output.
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
  public class Component_CroSec_Shell_1_OBSOLETE : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the Component_CroSec_Shell_1_OBSOLETE class.
    /// </summary>
    public Component_CroSec_Shell_1_OBSOLETE()
      : base("Shell Cross Section (CyveBex)",
             "ShellCroSec",
             "Creates cross sections for shells.",
             CategoryName.name(),
             SubCategoryName.crosec())
    { }

    public override Guid ComponentGuid
    {
      // Saved definitions find this class by this GUID, so it must stay unchanged.
      get { return new Guid("{D105177A-3B04-49D5-B25E-45F3FD55B71B}"); }
    }

    public override GH_Exposure Exposure
    {
      // Hidden exposure keeps the component off the toolbar, while old definitions can still load
      // it.
      get { return GH_Exposure.hidden; }
    }

    // Value of the default thickness of the shell cross section.
    private static string default_elemId = string.Empty;
    /// <summary>
    /// Default entry of the Heights list port.
    /// </summary>
    private static double default_height = 1.0;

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

        pManager.AddTextParameter("Element Identifiers", "ElemIds",
                                     "List of identifiers of shells to attach cross section to",
                                     GH_ParamAccess.list, default_elemId);
        Params.Input[0].Optional = true;

        // The Heights port takes a list, and its label carries the unitB text of ucf.cm().
        pManager.AddNumberParameter("Heights" + longU.unitB, "Heights",
                                    "List of heights" + longU.unitB
                                    + " of the cross section. The list of heights will be mapped on the list of faces.",
                                    GH_ParamAccess.list, default_height);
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
      pManager.RegisterParam(new Param_CrossSection(), "Cross section", "CroSec", SubCategoryName.crosec());
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
        // Only an error is posted; no inputs are read and the CroSec output stays empty.
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "For this component a newer version is available. " +
                                                              "Please use that. Outdated Quadaria-components may " +
                                                              "show strange behavior.");
    }
  }
}
