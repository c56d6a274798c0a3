/*
 * Registers a hidden Grasshopper component with eight optional inputs (points, elements, supports,
 * loads, cross sections, materials, beam sets and a limit distance) and three outputs (model, info
 * text, mass), but solving builds nothing. Each run only posts an error message pointing the user
 * to a newer component. Grasshopper finds the component by its GUID and reconnects wires by
 * parameter index, so the GUID and the order of the registered parameters must stay unchanged for
 * saved definitions to keep loading.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Quadaria.CrossSections;
using Quadaria.Elements;
using Quadaria.GHopper.Elements;
using Quadaria.Geometry;
using Grasshopper.Kernel.Types;
using Quadaria.Joints;
using Quadaria.GHopper.Supports;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Materials;
using Quadaria.GHopper.Loads;
using Quadaria.GHopper.CrossSections;
using Quadaria.GHopper.Geometry;
using Quadaria.Models;
using Quadaria.Utilities;
using Quadaria.Materials;
using Quadaria.Supports;
using Quadaria.Loads;
using Quadaria.GHopper.Joints;
using Quadaria.Properties;

namespace Quadaria.GHopper.Models.Deprecated
{
  /// <summary>
  /// Component to assemble a finite element model from a set of input parameters
  /// </summary>
  public class Component_AssembleModel_3_OBSOLETE : GH_Component
  {
        /// <summary>
        /// Default value of the LDist input at index 7, used when nothing is connected there; per
        /// the input's description, a negative LDist changes how element nodes are matched to the
        /// Point list.
        /// </summary>
        private static double default_limit_dist = 0.005;

    /// <summary>
    /// Arguments are, in order: display name, nickname, description, category and subcategory from
    /// the shared name helpers.
    /// </summary>
    public Component_AssembleModel_3_OBSOLETE()
      : base("Assemble Model (CyveBex)", "Assemble", "Creates a finite element model from given entities (points, beams, supports, loads, cross sections, materials,... ).", CategoryName.name(), SubCategoryName.model())
    {
    }


    public override System.Guid ComponentGuid
    {
      get
      {
        // This fixed GUID is how saved definitions refer to the component; a new value would
        // orphan every existing instance.
        return new Guid("{FCD0A5CA-C3E5-433B-A2AD-BA41365116FD}");
      }
    }

    public override GH_Exposure Exposure
    {
      get
      {
        // Hidden exposure keeps the component off the toolbar, but existing instances still load
        // and run.
        return GH_Exposure.hidden;
      }
    }

    protected override Bitmap Icon
    {
      get
      {
        return (Bitmap) Resources.FEModul;
      }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      // Registration order fixes the input indices 0 to 7; inputs are addressed by index, so
      // reordering shifts every connection.
      pManager.AddPointParameter("Point", "Pt", "Input nodes of the model that may be connected by beams. May contain duplicate points. However, in case of elements whose nodes are given by coordinates the node to which they connect is then random.", GH_ParamAccess.list);
      pManager.AddParameter((IGH_Param) new Quadaria.GHopper.Elements.Param_Element(), "Elem", "Elem", "Input beams/shells of the model", GH_ParamAccess.list);
      pManager.AddParameter((IGH_Param) new Quadaria.GHopper.Supports.Param_Support(), "Support", "Support", "input supports", GH_ParamAccess.list);
      pManager.AddParameter((IGH_Param) new Quadaria.GHopper.Loads.Param_Load(), "Load", "Load", "input loads", GH_ParamAccess.list);
      pManager.AddParameter((IGH_Param) new Quadaria.GHopper.CrossSections.Param_CrossSection(), "Cross section", "CroSec", "Input cross sections of the model", GH_ParamAccess.list);
      pManager.AddParameter((IGH_Param) new Quadaria.GHopper.Materials.Param_FemMaterial(), "Material", "Material", "Input material of the model", GH_ParamAccess.list);
      pManager.AddParameter((IGH_Param) new Param_ElemSet(), "Beam set", "Set", "Input sets of beams", GH_ParamAccess.list);
      pManager.AddNumberParameter("LDist", "LDist",
                                  "Limit Distance for coincident points (for point-loads, supports given with coordinates). If negative nodes of elements are tested for proximity (<ABS(LDist)) to predefined Point-list only. This allows to add zero-length elements.",
                                  GH_ParamAccess.item, Component_AssembleModel_3_OBSOLETE.default_limit_dist);
      // All eight inputs are optional, so the component runs with nothing connected and only shows
      // the error from SolveInstance.
      this.Params.Input[0].Optional = true;
      this.Params.Input[1].Optional = true;
      this.Params.Input[2].Optional = true;
      this.Params.Input[3].Optional = true;
      this.Params.Input[4].Optional = true;
      this.Params.Input[5].Optional = true;
      this.Params.Input[6].Optional = true;
      this.Params.Input[7].Optional = true;
    }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The conversion object is used only for its unit label, which is appended to the Mass
            // output description.
            UnitConversion unit_mass = UnitsConversionFactory.Conv().kg();
            pManager.RegisterParam((IGH_Param)new Param_Model(), "Model", "Model", "Model based on inputs");
            pManager.Register_StringParam("Info", "Info", "information regarding the assembly of the model");
            pManager.Register_DoubleParam("Mass", "Mass", "Mass of structure in " + unit_mass.unitB);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Nothing else runs, so none of the outputs is ever set.
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "For this component a newer version is available. Please use that. Outdated CyveBex-components may show strange behavior.");
        }
  }
}
