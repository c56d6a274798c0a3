/*
 * Grasshopper component, not shown in the toolbar, that keeps a model input and four outputs
 * (model, meshes, legend colours, legend tags). Its solve step does nothing but post an error
 * pointing users to a newer version, so every output stays empty.
 */
using System;
using System.Drawing;

using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Geometry;
using Quadaria.Models;
using Quadaria.Properties;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace Quadaria.GHopper.Models.Deprecated
{
  public class Component_ShellView_0_OBSOLETE : GH_ExtendableComponent
  {
    public Component_ShellView_0_OBSOLETE() : base("Shell View (CyveBex)", "ShellView",
      "Lets you inspect the current state of the shells in a model. Plug it into the definition after a ModelView-component so that you can fine-tune the model display with it.",
      CategoryName.name(),
      SubCategoryName.results())
    {
    }

    /// <summary>
    /// Grasshopper matches saved definitions to components through this id, so it has to stay fixed
    /// for existing files to load this component.
    /// </summary>
    public override Guid ComponentGuid => new Guid("{49BA58B7-E717-47D7-8BF5-AF375D478009}");

    /// <summary>
    /// The hidden exposure keeps it out of the toolbar, while definitions that already contain it
    /// can still open.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.hidden;

    protected override Bitmap Icon => Resources.ShellViewer;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddParameter(new Param_Model(), "Model", "Model",
        "Model to be displayed", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      // The four outputs are registered so the component keeps its shape on the canvas, but
      // SolveInstance never fills them.
      pManager.RegisterParam(new Param_Model(), "Model", "Model",
        "Structural model");
      pManager.Register_MeshParam("Meshes of rendered shells", "Mesh",
        "Mesh of rendered structure: one mesh per shell or beam to keep the list order. The placeholder meshes for beams are 'Null Meshes'. The exception is the display of shell cross sections: here beams are not included and there are two meshes per shell (top- and bottom-layer).");
      pManager.Register_ColourParam("Legend colors", "Legend C",
        "Colors of legend");
      pManager.Register_StringParam("Legend tags", "Legend T",
        "Tags of legend");
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // This message is the only effect of solving. The model input is never read.
      AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
        "For this component a newer version is available. Please use that. Outdated Quadaria-components may show strange behavior.");
    }
  }
}
