/*
 * Collects nine optional inputs, converts each Grasshopper wrapper list to core types with
 * FromGH.Values, and passes them all to AssembleModel.solve. That call returns the assembled
 * Model, an info text, the mass, the center of gravity, a message and an error flag. The component
 * wraps the model for output, converts the mass to the configured mass unit and converts the
 * center of gravity to a Rhino point. The LDist default and the static cap
 * ModelElementStraightLine.maximum_nCroSec are both read from the shared INIReader settings. The
 * indices registered for inputs and outputs are the same ones SolveInstance reads and writes, so
 * changing one side without the other miswires the data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Quadaria.CrossSections;
using Quadaria.Elements;
using Quadaria.GHopper.Elements;
using Quadaria.Geometry;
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
  public class Component_AssembleModel_4_OBSOLETE : GH_Component
  {
    /// <summary>
    /// Fallback for the "limit_dist" settings key, used both at registration and in SolveInstance.
    /// </summary>
    private static double default_limit_dist = 0.005;

    /// <summary>
    /// The name begins with a space, so it is not identical to the older component's display name.
    /// </summary>
    public Component_AssembleModel_4_OBSOLETE()
      : base(" Assemble Model (CyveBex)", "Assemble", "Creates a finite element model from given entities (points, beams, supports, loads, cross sections, materials,... ).", CategoryName.name(), SubCategoryName.model())
    {
      // Hidden turns off the viewport preview of this component's geometry output by default.
      this.Hidden = true;

    }

    public override System.Guid ComponentGuid
    {
      get
      {
        // Grasshopper matches saved instances to this class through this GUID.
        return new Guid("{36CEFB8A-A36A-4F35-8351-F83E9C20DC38}");
      }
    }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.hidden;
      }
    }

    protected override Bitmap Icon
    {
      get
      {
        return (Bitmap)Resources.FEModul;
      }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      // Only the unit label is used, appended to the LDist name and description.
      UnitConversion unit_len = UnitsConversionFactory.Conv().base_length;
      pManager.AddPointParameter("Point", "Pt", 
        "Input nodes of the model that may be connected by elements. May contain duplicate points. The elimination of duplicate nodes closer than 'LDist' does not apply to them. In case of duplicate points, elements are attached to them alternating: first element to first duplicate point, second element to second duplicate point, third element to first duplicate point in case there are only two points in one position. The same mechanism applies to point-loads and supports.", GH_ParamAccess.list);
      pManager.AddParameter((IGH_Param) new Quadaria.GHopper.Elements.Param_Element(), "Elem", 
        "Elem", "Input beams/shells of the model", GH_ParamAccess.list);
      pManager.AddParameter((IGH_Param) new Quadaria.GHopper.Supports.Param_Support(), "Support", 
        "Support", "input supports", GH_ParamAccess.list);
      pManager.AddParameter((IGH_Param) new Quadaria.GHopper.Loads.Param_Load(), "Load", 
        "Load", "input loads", GH_ParamAccess.list);
      pManager.AddParameter((IGH_Param) new Quadaria.GHopper.CrossSections.Param_CrossSection(), "Cross section", 
        "CroSec", "Input cross sections of the model", GH_ParamAccess.list);
      pManager.AddParameter((IGH_Param) new Quadaria.GHopper.Materials.Param_FemMaterial(),  "Material", 
        "Material", "Input material of the model", GH_ParamAccess.list);
      pManager.AddParameter((IGH_Param) new Quadaria.GHopper.Joints.Param_Joint(), "Joint", 
        "Joint", "Input element joints",GH_ParamAccess.list);
      pManager.AddParameter((IGH_Param) new Param_ElemSet(), "Beam set", 
        "Set", "Input sets of beams",GH_ParamAccess.list);
      // The settings are read here once, when parameters are registered; SolveInstance reads them
      // again on each run.
      double ld = Quadaria.Utilities.INIReader.Instance().asDouble("limit_dist", default_limit_dist);
      pManager.AddNumberParameter("Limit distance " + unit_len.unitB, "LDist", 
                                  "Limit Distance " + unit_len.unitB + " for coincident points (for point-loads, supports given with coordinates).",
                                  GH_ParamAccess.item, ld);
      // All nine inputs are optional, so each list stays empty or LDist keeps its default when
      // nothing is connected.
      this.Params.Input[0].Optional = true;
      this.Params.Input[1].Optional = true;
      this.Params.Input[2].Optional = true;
      this.Params.Input[3].Optional = true;
      this.Params.Input[4].Optional = true;
      this.Params.Input[5].Optional = true;
      this.Params.Input[6].Optional = true;
      this.Params.Input[7].Optional = true;
      this.Params.Input[8].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      // Only the unit label is taken here; the numeric conversion of the mass happens in
      // SolveInstance.
      UnitConversion unit_mass = UnitsConversionFactory.Conv().kg();
      pManager.RegisterParam((IGH_Param) new Param_Model(), "Model", 
        "Model", "Model based on inputs");
      pManager.Register_StringParam("Info", "Info", 
        "information regarding the assembly of the model");
      // Output order is model 0, info 1, mass 2, center of gravity 3, matching the SetData calls.
      pManager.Register_DoubleParam("Mass " + unit_mass.unitB, "Mass", 
        "Mass of structure in " + unit_mass.unitB + ". Point masses are not included since version 2.0.0.");
      pManager.Register_PointParam("Center of Gravity", "COG", 
        "Center of gravity of the model. Point masses are not included since version 2.0.0.");
    }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // GetDataList leaves these lists empty for unconnected optional inputs; the empty
            // lists are passed on as they are.
            List<GH_Point> gh_pts = new List<GH_Point>();
            List<GH_Support> gh_supps = new List<GH_Support>();
            List<GH_Load> gh_loads = new List<GH_Load>();
            List<GH_Element> gh_ghelems = new List<GH_Element>();
            List<GH_CrossSection> gh_crosecs = new List<GH_CrossSection>();
            List<GH_FemMaterial> gh_materials = new List<GH_FemMaterial>();
            List<GH_Joint> gh_ejoints = new List<GH_Joint>();
            List<GH_ElemSet> gh_elemsets = new List<GH_ElemSet>();
            DA.GetDataList(0, gh_pts);
            List<Point3> pts = FromGH.Values(gh_pts);
            DA.GetDataList(1, gh_ghelems);
            // An empty element list only produces a warning; assembly still runs with whatever
            // else is given.
            if (gh_ghelems.Count == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "There are no elements in the model.");
            }
            DA.GetDataList(2, gh_supps);
            DA.GetDataList(3, gh_loads);
            DA.GetDataList(4, gh_crosecs);
            DA.GetDataList(5, gh_materials);
            DA.GetDataList(6, gh_ejoints);
            DA.GetDataList(7, gh_elemsets);
            // num starts from the settings value, so it keeps a defined value even if GetData(8)
            // supplies nothing.
            double num = Quadaria.Utilities.INIReader.Instance().asDouble("limit_dist", Component_AssembleModel_4_OBSOLETE.default_limit_dist);
            DA.GetData(8, ref num);
            List<FemMaterial> materials = FromGH.Values(gh_materials);
            List<CroSec> crosecs = FromGH.Values(gh_crosecs);
            List<Joint> joints = FromGH.Values(gh_ejoints);
            List<BuilderElement> elements = FromGH.Values(gh_ghelems);
            List<ElemSet> elemsets = FromGH.Values(gh_elemsets);
            List<Load> loads = FromGH.Values(gh_loads);
            List<Support> supports = FromGH.Values(gh_supps);
            // A negative LDist only triggers a warning; the value is still passed unchanged to the
            // assembler.
            if (num < 0.0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "The way to generate zero length elements has changed from CyveBex 1.2.2 to the current version. See input-plug 'Points' or the manual for details.");
            }
            // The message level stays Blank, which makes msg a plain remark, unless solve reports
            // an error; then it becomes a Warning.
            GH_RuntimeMessageLevel level = GH_RuntimeMessageLevel.Blank;
            Model model;
            string info;
            double mass;
            Point3 cog;
            string msg;
            // All converted lists plus the limit distance go in one call; every result comes back
            // through out parameters.
            AssembleModel.solve(pts, elements, supports, loads, crosecs, materials, elemsets, joints, num, out model, out info, out mass, out cog, out msg, out bool error);
            if (error)
            {
                level = GH_RuntimeMessageLevel.Warning;
            }
            // The message is shown only when solve returned non-empty text.
            if (msg != string.Empty)
            {
                AddRuntimeMessage(level, msg);
                if (level == GH_RuntimeMessageLevel.Error)
                {
                    return;
                }
            }
            UnitsConversionFactory unitsConversionFactory = UnitsConversionFactory.Conv();
            GH_Model gh_Model = new GH_Model(model);
            DA.SetData(0, gh_Model);
            DA.SetData(1, new GH_String(info));
            // The mass is converted from kilograms to the configured mass unit before output; for
            // example, with the unit set to kg it is output unchanged.
            DA.SetData(2, unitsConversionFactory.kg().toUnit(mass));
            DA.SetData(3, new GH_Point(ToRhino.Convert(cog)));
            // The cap is reset from the settings on every run (default 500) after the outputs have
            // been set.
            ModelElementStraightLine.maximum_nCroSec = Quadaria.Utilities.INIReader.Instance().asInt("maximum_ncrosec", 500);
        }
    }
}
