/*
 * Provides a hidden placeholder for the old cross-section matcher. It registers the same two
 * inputs and two outputs, but its solve step only posts an error and writes nothing to either
 * output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Quadaria.GHopper.Utilities;

namespace Quadaria.GHopper.CrossSections.Deprecated
{
    public class Component_CroSec_Match_0_OBSOLETE :
    GH_Component
  {
    public Component_CroSec_Match_0_OBSOLETE()
      : base("Cross Section Matcher (CyveBex)", "CSMatch",
        "Returns for a cross section the best fitting cross section contained in a given list. " +
            "The matched cross section is equal or better in all mechanical aspects at minimum weight.",
        CategoryName.name(),
        SubCategoryName.crosec())
    {
        // Together with the hidden exposure below, this keeps the component off the toolbar and
        // switches off its preview.
        Hidden = true;
    }

    /// <summary>
    /// Grasshopper identifies the component type in saved definitions by this GUID, so changing it
    /// would stop those definitions from finding this component.
    /// </summary>
    public override Guid ComponentGuid => new Guid("{6CAEC450-D13A-4A63-BBA8-2EE2EF2DB79F}");

    public override GH_Exposure Exposure => GH_Exposure.hidden;

    protected override System.Drawing.Bitmap Icon => Properties.Resources.MatchCrossSection;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddParameter(new Param_CrossSection(), "Match Cross section", "MatchCS",
        "Cross section to be matched", GH_ParamAccess.item);
      pManager.AddParameter(new Param_CrossSection(), "Cross sections", "CroSecs",
        "List of cross sections to select from.", GH_ParamAccess.list);
            // Input 1 is the list registered just above. Making it optional means an unconnected
            // list does not block solving.
            Params.Input[1].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.RegisterParam(new Param_CrossSection(), "Cross section", "CroSec",
        "Best fitting cross section");
      pManager.Register_StringParam("Info", "Info", "Information regarding the matching procedure.");
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // No input is read and no output is set, so both outputs stay empty whatever is connected.
      AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component does not exist any more. " +
          "What you see is a dummy-component that does not produce any output.");

    }
  }

}
