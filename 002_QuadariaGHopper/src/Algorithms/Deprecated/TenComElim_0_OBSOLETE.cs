/*
 * Grasshopper component that registers inputs and outputs for removing elements under axial
 * tension or compression, but produces no results. All inputs except the model list are optional
 * and have defaults for iterations, beam ids, load case and the compression flag. SolveInstance
 * reads none of the inputs and only posts an error-level message, so all four outputs stay empty.
 * Exposure is hidden, which keeps the component off the toolbar.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using Quadaria.Licenses;
using Quadaria.Models;
using Quadaria.Properties;
using Quadaria.Utilities;

namespace Quadaria.GHopper.Algorithms.Deprecated
{
  public class TenComElim_0_OBSOLETE : GH_Component
  {
    /// <summary>
    /// These values appear only as input defaults: an empty beam id and 20 iterations.
    /// </summary>
    private static string default_beamId = string.Empty;
    private static int default_max_iter = 20;

    public TenComElim_0_OBSOLETE()
        : base("Tension/Compression Eliminator Deprecated!",
               "TenComElim Depr.!",
               "Deprecated: Removes elements under axial tension or compression. By default compression members will be removed.",
               CategoryName.name(),
               SubCategoryName.algorithms())
    { }
    public override Guid ComponentGuid => new Guid("{aea352ea-25b8-4131-b06b-bc42f0a0a914}");
    public override GH_Exposure Exposure => GH_Exposure.hidden;
    protected override Bitmap Internal_Icon_24x24 => Resources.RemoveByNormalForce;
    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      // Input 0 takes a list of models and is the only input left required.
      pManager.AddParameter(new Param_Model(), "Model", "Model", "input model", GH_ParamAccess.list);
      pManager.AddIntegerParameter("Iterations", "maxIter", "Maximum number of iterations", GH_ParamAccess.list, default_max_iter);
      pManager.AddIntegerParameter("Indexes of active elements", "Inds",
          "List of indexes of elements that take part in the process. By default the whole structure is included.",
          GH_ParamAccess.list);
      pManager.AddTextParameter("Beam Ids", "Beam Ids",
          "List of identifier of beams that take part in the ESO. By default the whole structure is included.",
          GH_ParamAccess.list, default_beamId);
      pManager.AddIntegerParameter("Load case to consider", "LC",
          "Index of load case to consider. Indexing starts from 0.", GH_ParamAccess.list, 0);
      pManager.AddBooleanParameter("Make structure consist of compression elements", "Compr",
          "True (default) if compression members shall survive.", GH_ParamAccess.item, true);
      // Inputs 1 to 5 become optional here, so only the model input has to be connected.
      Params.Input[1].Optional = true;
      Params.Input[2].Optional = true;
      Params.Input[3].Optional = true;
      Params.Input[4].Optional = true;
      Params.Input[5].Optional = true;
    }
    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      // Output order is displacement, model, info and activity flags, which differs from the order
      // the other algorithm components use.
      pManager.Register_DoubleParam("maximum displacement", "max.disp", "maximum displacement [m] of the model after process.");
      pManager.RegisterParam(new Param_Model(), "optimized model", "Model", "Model after process");
      pManager.Register_StringParam("Info to process", "Info", "Statistics about design process");
      pManager.Register_BooleanParam("element is active", "is active", "List of boolean values corresponding to each element in the model. True if the element is active.");
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // No GetData or SetData call follows, so connected inputs have no effect and every output
      // stays empty.
      AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "For this component a newer version is available. Please use that. What you see is a dummy-component that does not produce any output.");
    }
  }
}
