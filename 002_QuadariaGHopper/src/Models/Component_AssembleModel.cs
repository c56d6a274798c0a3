/*
 * Builds a finite element model inside Grasshopper by gathering nodes, elements, supports, loads,
 * cross sections, materials, joints, element sets and a coincidence distance from the component
 * inputs. Each Grasshopper wrapper list is unwrapped into library objects and passed to
 * AssembleModel.solve in a single call. The out values are then written to the outputs: the
 * wrapped model, an assembly report, mass, center of gravity and load case names. The limit
 * distance and the cross-section cap come from the shared INI settings, with hard-coded fallbacks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;
using Quadaria.Materials;
using Quadaria.CrossSections;
using Quadaria.Supports;
using Quadaria.Utilities;
using Quadaria.Loads;
using Quadaria.Joints;
using Quadaria.Elements;
using Quadaria.Models;
using Quadaria.Geometry;
using Quadaria.GHopper.Elements;
using Quadaria.GHopper.Supports;
using Quadaria.GHopper.CrossSections;
using Quadaria.GHopper.Materials;
using Quadaria.GHopper.Loads;
using Quadaria.GHopper.Joints;

using Quadaria.GHopper.Geometry;
using  Quadaria.GHopper.Utilities;

namespace Quadaria.GHopper.Models
{

  public class Component_AssembleModel : GH_Component
  {
    /// <summary>
    /// Fallback for the coincidence distance, used only when the INI settings contain no
    /// "limit_dist" entry.
    /// </summary>
    static private double default_limit_dist = 0.005;

    public Component_AssembleModel()
      : base(" Assemble Model (CyveBex)",
          "Assemble",
          "Creates a finite element model from given entities (points, beams, supports, loads, cross sections, materials,... ).",
          CategoryName.name(), SubCategoryName.model())
    {
      this.Hidden = true; // sets the initial state of the component to hidden
    }

    /// <summary>
    /// Grasshopper uses this GUID to match saved definitions to the component, so changing it would
    /// detach existing documents from it.
    /// </summary>
    public override Guid ComponentGuid => new Guid("F4053134-6190-4CC3-B6B4-F1F50A1B6A5B");

    public override GH_Exposure Exposure => GH_Exposure.primary;

    protected override System.Drawing.Bitmap Icon => Quadaria.Properties.Resources.FEModul;

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {

      // Only the unit label is used here; it is appended to the LDist parameter name and
      // description so the displayed length unit matches the current settings.
      UnitConversion uc = UnitsConversionFactory.Conv().base_length;
      pManager.AddPointParameter(
        "Point",
        "Pt",
        "Input nodes of the model that may be connected by elements. May contain duplicate points. The elimination of duplicate nodes closer than 'LDist' does not apply to them. In case of duplicate points, elements are attached to them alternating: first element to first duplicate point, second element to second duplicate point, third element to first duplicate point in case there are only two points in one position. The same mechanism applies to point-loads and supports.",
        GH_ParamAccess.list);
      pManager.AddParameter(
          new Param_Element(),
          "Elem",
          "Elem",
          "Input beams/shells of the model",
          GH_ParamAccess.list);
      pManager.AddParameter(
        new Param_Support(),
        "Support",
        "Support",
        "input supports",
        GH_ParamAccess.list);
      pManager.AddParameter(
        new Param_Load(),
        "Load",
        "Load",
        "input loads",
        GH_ParamAccess.list);
      pManager.AddParameter(
        new CrossSections.Param_CrossSection(),
        "Cross section",
        "CroSec",
        "Input cross sections of the model",
        GH_ParamAccess.list);
      pManager.AddParameter(
        new Materials.Param_FemMaterial(),
        "Material",
        "Material",
        "Input material of the model",
        GH_ParamAccess.list);
      pManager.AddParameter(
        new Joints.Param_Joint(),
        "Joint",
        "Joint",
        "Input element joints",
        GH_ParamAccess.list);
      pManager.AddParameter(
        new Elements.Param_ElemSet(),
        "Beam set",
        "Set",
        "Input sets of beams",
        GH_ParamAccess.list);
      // The INI value becomes the parameter's default, so an unwired LDist input still supplies a
      // number, e.g. 0.005 when the settings file has no entry.
      double limDist = INIReader.Instance().asDouble("limit_dist", default_limit_dist);
      pManager.AddNumberParameter("Limit distance " + uc.unitB, "LDist", "Limit Distance " + uc.unitB + " for coincident points (for point-loads, supports given with coordinates).", GH_ParamAccess.item, limDist);

      // Setting parameter optional so the model can be updated while the computed model is preview.
      Params.Input[0].Optional = true;
      // Indices 0 to 8 follow the registration order above, and SolveInstance reads the inputs
      // with the same indices, so reordering registrations requires changing both places.
      Params.Input[1].Optional = true;
      Params.Input[2].Optional = true;
      Params.Input[3].Optional = true;
      Params.Input[4].Optional = true;
      Params.Input[5].Optional = true;
      Params.Input[6].Optional = true;
      Params.Input[7].Optional = true;
      Params.Input[8].Optional = true;
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      // Conversion to the mass unit is used here only for the label; the same conversion is
      // applied to the value in SolveInstance.
      UnitConversion uc = UnitsConversionFactory.Conv().kg();
      pManager.RegisterParam(new Param_Model(), "Model", "Model", "Model based on inputs");
      pManager.Register_StringParam("Info", "Info", "information regarding the assembly of the model");
      pManager.Register_DoubleParam("Mass " + uc.unitB, "Mass", "Mass of structure in " + uc.unitB + ". Point masses are not included since version 2.0.0.");
      pManager.Register_PointParam("Center of Gravity", "COG", "Center of gravity of the model. Point masses are not included since version 2.0.0.");
      pManager.Register_StringParam("Load Case Names", "LCNames", "List of load case names.");
    }

    /// <summary>
    /// Each input is optional, so each GetDataList may leave its list empty and assembly still runs
    /// on whatever was supplied.
    /// </summary>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      List<GH_Point> ghNodes = new List<GH_Point>();
      List<GH_Support> ghSupports = new List<GH_Support>();
      List<GH_Load> ghLoads = new List<GH_Load>();
      List<GH_Element> ghElements = new List<GH_Element>();
      List<GH_CrossSection> ghCroSecs = new List<GH_CrossSection>();
      List<GH_FemMaterial> ghMaterials = new List<GH_FemMaterial>();
      List<GH_Joint> ghJoints = new List<GH_Joint>();
      List<GH_ElemSet> ghElSets = new List<GH_ElemSet>();

      DA.GetDataList(0, ghNodes);
      List<Point3> nodes = FromGH.Values(ghNodes);

      DA.GetDataList(1, ghElements);
      // An empty element list only raises a warning; solve is still called and its outputs are
      // still set.
      if (ghElements.Count == 0)
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "There are no elements in the model.");
      DA.GetDataList(2, ghSupports);
      DA.GetDataList(3, ghLoads);
      DA.GetDataList(4, ghCroSecs);
      DA.GetDataList(5, ghMaterials);
      DA.GetDataList(6, ghJoints);
      DA.GetDataList(7, ghElSets);

      // Seeded with the INI value so a failed GetData leaves a usable distance instead of zero.
      double limDist = INIReader.Instance().asDouble("limit_dist", default_limit_dist);
      DA.GetData(8, ref limDist);

      List<FemMaterial> mats = FromGH.Values(ghMaterials);
      List<CroSec> croSecs = FromGH.Values(ghCroSecs);
      List<Quadaria.Joints.Joint> joints = FromGH.Values(ghJoints);
      List<BuilderElement> elems = FromGH.Values(ghElements);
      List<ElemSet> elemSets = FromGH.Values(ghElSets);
      List<Quadaria.Loads.Load> loads = FromGH.Values(ghLoads);
      List<Quadaria.Supports.Support> supports = FromGH.Values(ghSupports);
    
      // A negative distance only triggers a warning and is still passed to solve unchanged.
      if(limDist < 0)
       AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "The way to generate zero length elements has changed from CyveBex 1.2.2 to the current version. See input-plug 'Points' or the manual for details.");

      // Starts at Blank and is raised to Warning only when solve reports warn, so a non-empty
      // errMsg is shown with one of those two levels.
      GH_RuntimeMessageLevel rml = GH_RuntimeMessageLevel.Blank;

      Model model;

      string info;
      double mass;
      Point3 cog;
      string errMsg; bool warn;
      // Argument order differs from input order: element sets come before joints here, and limDist
      // comes after both.
      AssembleModel.solve(nodes, elems, supports, loads, croSecs, mats, elemSets, joints, limDist, out model, out info, out mass, out cog, out errMsg, out warn);

      if(warn)
        rml= GH_RuntimeMessageLevel.Warning;

      // The message is shown only when solve returned text; otherwise no runtime message is added
      // at this step.
      if (string.Empty != errMsg)
      {
        AddRuntimeMessage(rml, errMsg);
        if (rml == GH_RuntimeMessageLevel.Error)
          return;
      }

      UnitsConversionFactory ucFactory = UnitsConversionFactory.Conv();
      var ghModel = new GH_Model(model);
      DA.SetData(0, ghModel);
      DA.SetData(1, new GH_String(info));
      // Mass comes back from solve in base units and is converted to the configured mass unit
      // before output, matching the label built in RegisterOutputParams.
      DA.SetData(2, ucFactory.kg().toUnit(mass));
      // The library point type is converted to a Rhino point so Grasshopper can preview and pass
      // it on.
      DA.SetData(3, new GH_Point(ToRhino.Convert(cog)));
      // Load case names are taken from the assembled model's load case combinator.
      DA.SetDataList(4, model.lc_combinator.load_ids);
      // Static setting shared by straight-line elements, read from the INI with 500 as fallback;
      // it is assigned after solve has already run in this call.
      ModelElementStraightLine.maximum_nCroSec = INIReader.Instance().asInt("maximum_ncrosec", 500);
    }
  }
}
