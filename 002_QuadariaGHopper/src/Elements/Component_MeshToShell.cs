/*
 * Turns meshes into shell builders. The meshes, optional seed points, a coincidence tolerance and
 * the per-mesh colour, id and cross section go to MeshToShell.solve, which returns shells, node
 * points and a message log. RegisterInputParams adds four basic inputs, and a collapsed Options
 * menu adds three optional settings, read at data indexes 4 to 6. Before solving, the face counts
 * of the meshes are compared with those of their triangulated versions to report how many faces
 * triangulation adds. That note is merged with solve's own messages into the Info output.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;

using Quadaria.Geometry;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.GHopper.CrossSections;
using Quadaria.Properties;
using Quadaria.Utilities;

namespace Quadaria.GHopper.Elements
{
  public class Component_MeshToShell : GH_SwitcherComponent
  {
    /// <summary>
    /// The limit distance applies only when the INI file has no limit_dist entry; the id applies
    /// when the Id plug yields nothing.
    /// </summary>
    private readonly static double default_limit_dist = 0.005;
    private readonly static string default_id = string.Empty;

    public Component_MeshToShell()
      : base("Mesh to Shell (CyveBex)",
            "MeshToShell",
            "Geometry is assumed to be given in "
            + Quadaria.Utilities.UnitsConversionFactory.Conv().base_length.unitB
            + ". Creates shells with default properties from given meshes. Mesh edges that meet at a common point are thus connected with each other. CyveBex assumes input to be in "
            + Quadaria.Utilities.UnitsConversionFactory.Conv().base_length.unitB
               + ".",
               CategoryName.name(),
               SubCategoryName.model())
    {
      // Hides the component's preview geometry; OR-ing with true always leaves Hidden set to true.
      Hidden |= true;
    }

    public override Guid ComponentGuid
    {
      // Grasshopper stores this GUID in saved definitions to find the component again, so it has
      // to stay fixed.
      get { return new Guid("86FF355B-8EED-42CD-92DF-F3FAC841CD57"); }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary; }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Resources.MeshToShell;
      }
    }

    /// <summary>
    /// The order of registration fixes data indexes 0 to 3. Colour, id and cross section are each
    /// brought to the number of meshes in SolveInstance.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddMeshParameter(
        "Mesh",
        "Mesh",
        ("These meshes will be connected if their vertices meet."),
        GH_ParamAccess.list);

      pManager.AddColourParameter(
      "Color",
      "Color",
      "Color of the shell. The component applies the longest list principle with respect to the input meshes.",
      GH_ParamAccess.list);
      pManager[1].Optional = true;

      pManager.AddTextParameter(
        "Identifier",
        "Id",
        "Identifier of the shells in the model. Need not be unique. The component applies the longest list principle with respect to the input meshes.",
        GH_ParamAccess.list,
        default_id);
      pManager[2].Optional = true;

      pManager.AddParameter(
        new Param_CrossSection(),
        "Cross section", "CroSec", "Cross section of the shell. The component applies the longest list principle with respect to the input meshes.", GH_ParamAccess.list);
      pManager[3].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.RegisterParam(new Param_Element { }, "Element", "Elem", "Shell with default properties");
      pManager.Register_PointParam("Points", "Pts", "Nodes of the model");
      pManager.Register_StringParam("Info", "Info", "Information regarding the conversion of meshes to shells");
    }

    /// <summary>
    /// Registers the evaluation unit. Its three inputs are read at their unit index plus four:
    /// Points at 4, limit distance at 5, Bending at 6.
    /// </summary>
    protected override void RegisterEvaluationUnits(EvaluationUnitManager mngr)
    {
      Quadaria.Utilities.UnitConversion uc = Quadaria.Utilities.UnitsConversionFactory.Conv().base_length;
      EvaluationUnit unit = new EvaluationUnit(
        "Mesh to Shell",
        "Mesh to Shell",
        "Generates shell elements from meshes.",
        Resources.MeshToShell);

      mngr.RegisterUnit(unit);
      unit.RegisterInputParam(
        new Grasshopper.Kernel.Parameters.Param_Point(),
        "Points",
        "Pts",
        ("List of points which will be inserted at the beginning of the node-list at the output-plug. This makes it easy to reference them by index in the model later on. May contain duplicate points. In case of duplicate points elements are attached to them alternating: first element to first duplicate point, second element to second duplicate point, third element to first duplicate point in case there are only two points in one position."),
        GH_ParamAccess.list);
      unit.Inputs[0].Parameter.Optional = true;

      // The INI value under limit_dist, or 0.005 if there is none, becomes the preset shown on the
      // plug.
      double unit_limit_dist = INIReader.Instance().asDouble("limit_dist", default_limit_dist);
      unit.RegisterInputParam(
        new Grasshopper.Kernel.Parameters.Param_Number(),
        "Limit distance " + uc.unitB,
        "LDist",
        "Limit distance " + uc.unitB + " for coincident points.",
        GH_ParamAccess.item,
        new Grasshopper.Kernel.Types.GH_Number(unit_limit_dist));
      unit.Inputs[1].Parameter.Optional = true;

      // Unlike the limit distance, Bending gets no preset here; SolveInstance falls back to true
      // when nothing arrives.
      unit.RegisterInputParam(
        new Grasshopper.Kernel.Parameters.Param_Boolean(), 
        "Bending",
        "Bending", 
        ("If true the shell has bending stiffness. Otherwise it is a membrane."),
        GH_ParamAccess.item);
      unit.Inputs[2].Parameter.Optional = true;

      // All three unit inputs go into one collapsed Options menu, so they stay out of sight until
      // the user expands it.
      GH_ExtendableMenu menu = new GH_ExtendableMenu(0, "menu_settings")
      {
        Name = "Options"
      };
      menu.Collapse();
      unit.AddMenu(menu);
      menu.RegisterInputPlug(unit.Inputs[0]);
      menu.RegisterInputPlug(unit.Inputs[1]);
      menu.RegisterInputPlug(unit.Inputs[2]);
    }

    /// <summary>
    /// Reads the inputs and pads the per-mesh lists. It logs how many faces triangulation adds,
    /// calls MeshToShell.solve, and writes shells, nodes and the combined messages to the three
    /// outputs.
    /// </summary>
    protected override void SolveInstance(IGH_DataAccess DA, 
                                          EvaluationUnit unit)
    {
      Quadaria.Utilities.UnitConversion uc = Quadaria.Utilities.UnitsConversionFactory.Conv().base_length;
      List<Grasshopper.Kernel.Types.GH_Mesh> gdMeshList = new List<Grasshopper.Kernel.Types.GH_Mesh>();
      List<Grasshopper.Kernel.Types.GH_Point> pointList = new List<Grasshopper.Kernel.Types.GH_Point>();
      List<Grasshopper.Kernel.Types.GH_String> idList = new List<Grasshopper.Kernel.Types.GH_String>();
      List<Grasshopper.Kernel.Types.GH_Colour> colList = new List<Grasshopper.Kernel.Types.GH_Colour>();
      List<GH_CrossSection> crosecList = new List<GH_CrossSection>();

      // With no mesh data, or an empty list, the method returns before any output is set.
      if (!DA.GetDataList(0, gdMeshList)) { return; }
      if (gdMeshList == null || gdMeshList.Count == 0) { return; }
      // Colours and cross sections go through blowUp with the mesh count only when supplied. Ids
      // always do, starting from one default id if none came in.
      if (DA.GetDataList(1, colList))
        Quadaria.Utilities.Utils.blowUp(colList, gdMeshList.Count);
      if (!DA.GetDataList(2, idList))
        idList.Add(new Grasshopper.Kernel.Types.GH_String(default_id));
      Quadaria.Utilities.Utils.blowUp(idList, gdMeshList.Count);
      if (DA.GetDataList(3, crosecList))
        Quadaria.Utilities.Utils.blowUp(crosecList, gdMeshList.Count);

      DA.GetDataList(4, pointList);

      // Only a value delivered by the plug passes through uc.toBase. Otherwise the INI or fallback
      // value is used unconverted.
      double gd_limit_dist = INIReader.Instance().asDouble("limit_dist", default_limit_dist);
      if (DA.GetData(5, ref gd_limit_dist))
        gd_limit_dist = uc.toBase(gd_limit_dist);

      // Preset to true, so a shell keeps bending stiffness unless the plug delivers false.
      Grasshopper.Kernel.Types.GH_Boolean gdbending = new Grasshopper.Kernel.Types.GH_Boolean(true);
      DA.GetData(6, ref gdbending);
      bool bending = gdbending.Value;

      List<Mesh3> meshList3 = gdMeshList.Values();
      List<Point3> pL = pointList.Values();

      // Count faces before and after converting to triangles:
      int nrVerticesBeforeConvert = 0;
      // Both counters sum face counts: first over the meshes as given, then over their
      // triangulated versions.
      foreach (var meshGoo in gdMeshList)
      {
        nrVerticesBeforeConvert += meshGoo.Value.Faces.Count;
      }
      int nrVerticesAfterConvert = 0;
      foreach (Quadaria.Geometry.Mesh3 mesh in meshList3)
      {
        // The result of Triangulated() is used only for this count and is not kept.
        nrVerticesAfterConvert += mesh.Triangulated().Faces.Count;
      }

      // Report the number of quads that were split into triangles:
      MessageLogger logger = new Quadaria.Utilities.MessageLogger();
      // Example: two quads and one triangle give 3 faces before. If each quad becomes two
      // triangles, there are 5 after, so the message reports 2. Nothing is logged when the counts
      // match.
      if (nrVerticesBeforeConvert != nrVerticesAfterConvert)
      {
        logger.add("Number of quads split to triangles: " + (nrVerticesAfterConvert - nrVerticesBeforeConvert).ToString());
      }

      // Create the shell elements and nodes.
      Quadaria.Elements.MeshToShell.solve(
        pL,
        meshList3,
        gd_limit_dist,
        idList.Values(),
        colList.Values(),
        crosecList.Values(),
        bending,
        out List<Point3> pNew,
        out List<Quadaria.Elements.BuilderShell> beamDefList,
        out MessageLogger logger2);

      // Appends solve's messages after the triangulation note, so the Info output carries both.
      logger.add(logger2);

      // Output 0 receives the shell builders held in beamDefList; the output order matches
      // RegisterOutputParams.
      DA.SetDataList(0, beamDefList.Values());
      DA.SetDataList(1, pNew.Values());
      DA.SetData(2, new Grasshopper.Kernel.Types.GH_String(logger.message()));
    }
  }
}
