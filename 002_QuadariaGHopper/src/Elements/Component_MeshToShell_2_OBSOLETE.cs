/*
 * Hidden Grasshopper component that converts meshes into shell elements via MeshToShell.solve and
 * returns shell builders, node points and a text log. Four main inputs (meshes, colors, ids, cross
 * sections) are followed by an evaluation unit whose two options, extra points and limit distance,
 * are read as indices 4 and 5. Optional per-mesh lists are matched to the mesh count and the
 * meshes are converted to Quadaria meshes. The face counts before and after that conversion are
 * compared to report how many quads were split. The converter's own messages are appended to the
 * same log.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Quadaria.CrossSections;
using Quadaria.Elements;
using Quadaria.GHopper.CrossSections;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Geometry;
using Quadaria.Utilities;
using Rhino.Geometry;

namespace Quadaria.GHopper.Elements
{
  public class Component_MeshToShell_2_OBSOLETE : GH_SwitcherComponent
  {
    public Component_MeshToShell_2_OBSOLETE()
      : base(
        "Mesh to Shell (CyveBex)",
        "MeshToShell",
        $"Geometry is assumed to be given in {UnitsConversionFactory.Conv().m().unitB}. " +
        $"Creates shells with default properties from given meshes. " +
        $"Mesh edges that meet at a common point are thus connected with each other. " +
        $"Quadaria assumes input to be in meter.",
        CategoryName.name(), SubCategoryName.model())
    {
      // Hides preview geometry; with the hidden exposure it stays loadable in existing definitions
      // without a toolbar entry.
      Hidden = true;
    }

    /// <summary>
    /// Saved definitions find the component by this GUID, so it must not change.
    /// </summary>
    public override Guid ComponentGuid
      => new Guid("{7FF69C28-92B7-46B0-9C76-59DAF49E822B}");

    public override GH_Exposure Exposure 
      => GH_Exposure.hidden;

    protected override Bitmap Icon => 
      Properties.Resources.MeshToShell;

    /// <summary>
    /// The limit default can be overridden through the 'limit_dist' INI entry; the id default is
    /// the empty string.
    /// </summary>
    private static readonly double default_limit_dist = 0.005;
    private static readonly string default_id = string.Empty;

    protected override void RegisterInputParams(
      GH_Component.GH_InputParamManager
      pManager)
    {
      UnitConversion conv_m = UnitsConversionFactory.Conv().m();

      pManager.AddMeshParameter(
        "Mesh", "Mesh",
        "These meshes will be connected if their vertices meet.",
        GH_ParamAccess.list);

      pManager.AddColourParameter(
        "Color",
        "Color",
        "Color of the shell. The component applies the longest list principle " +
          "with respect to the input meshes.",
        GH_ParamAccess.list);
      // Inputs are indexed by Add order: 0 meshes, 1 colors, 2 ids, 3 cross sections; the unit's
      // plugs follow as 4 and 5.
      pManager[1].Optional = true;

      pManager.AddTextParameter(
        "Identifier",
        "Id",
        "Identifier of the shells in the model. Need not be unique. " +
          "The component applies the longest list principle with respect to " +
          "the input meshes.",
        GH_ParamAccess.list, default_id);
      pManager[2].Optional = true;

      pManager.AddParameter(
        new Quadaria.GHopper.CrossSections.Param_CrossSection(),
        "Cross section", "CroSec",
        "Cross section of the shell. The component applies the longest list " +
          "principle with respect to the input meshes.",
        GH_ParamAccess.list);
      pManager[3].Optional = true;
    }

    protected override void RegisterOutputParams(
      GH_Component.GH_OutputParamManager
      pManager)
    {
      pManager.RegisterParam(
        new Param_Element(),
        "Element",
        "Elem",
        "Shell with default properties");

      pManager.Register_PointParam(
        "Points", "Pts", "Nodes of the model");

      // debug information
      pManager.Register_StringParam(
        "Info", "Info",
        "Information regarding the conversion of meshes to shells");
    }

    protected override void RegisterEvaluationUnits(
      EvaluationUnitManager mngr)
    {
      UnitConversion conv_m = UnitsConversionFactory.Conv().m();

      EvaluationUnit unit =
        new EvaluationUnit(
          "Mesh to Shell",
          "Mesh to Shell",
          "Generates shell elements from meshes.",
          Properties.Resources.MeshToShell);

      mngr.RegisterUnit(unit);

      unit.RegisterInputParam(
        new Param_Point(),
        "Points",
        "Pts",
        "List of points which will be inserted at the beginning of the " +
        "node-list at the output-plug. This makes it easy to reference them " +
        "by index in the model later on. May contain duplicate points. In " +
        "case of duplicate points elements are attached to them alternating: " +
        "first element to first duplicate point, second element to second " +
        "duplicate point, third element to first duplicate point in case " +
        "there are only two points in one position.",
        GH_ParamAccess.list);
      unit.Inputs[0].Parameter.Optional = true;

      // The default shown on the plug comes from the INI reader and is labelled with the unit of
      // conv_m.
      double defLimDist =
        INIReader.Instance().asDouble("limit_dist", default_limit_dist);
      unit.RegisterInputParam(
        new Param_Number(),
        "Limit distance " + conv_m.unitB,
        "LDist",
        "Limit distance " + conv_m.unitB + " for coincident points.",
        GH_ParamAccess.item,
        new GH_Number(defLimDist));
      unit.Inputs[1].Parameter.Optional = true;

      // define the gui extension 'menu_settings'
      GH_ExtendableMenu settings =
        new GH_ExtendableMenu(0, "menu_settings") { Name = "Options" };
      settings.Collapse();
      unit.AddMenu(settings);
      {
        // add input-plugs to the extension 'menu_settings'.
        settings.RegisterInputPlug(unit.Inputs[0]);
        settings.RegisterInputPlug(unit.Inputs[1]);
      }
    }

    protected override void SolveInstance(
      IGH_DataAccess DA, EvaluationUnit unit)
    {
      UnitConversion conv_m = UnitsConversionFactory.Conv().m();

      var li_mesh = new System.Collections.Generic.List<GH_Mesh>();
      var li_pts = new System.Collections.Generic.List<GH_Point>();
      var li_id = new System.Collections.Generic.List<GH_String>();
      var li_col = new System.Collections.Generic.List<GH_Colour>();
      var li_crosec = new System.Collections.Generic.List<GH_CrossSection>();

      // No meshes means no output at all.
      if( !DA.GetDataList(0, li_mesh) ) return;
      if( li_mesh == null || li_mesh.Count == 0 ) return;

      // only get colors if input E_INPUT_PLUG_COLOR is connected to something
      // form the algorithm's point of view otherwise we cannot distinguish
      // from being not set or set to null
      if( DA.GetDataList(1, li_col) )
        Utils.blowUp(li_col, li_mesh.Count);

      // only get ids if input E_INPUT_PLUG_ID is connected to something
      // form the algorithm's point of view otherwise we cannot distinguish
      // from being not set or set to null
      if( !DA.GetDataList(2, li_id) )
        li_id.Add(new GH_String(default_id));
      // Every mesh receives an id; an unconnected plug contributes one empty id, which is repeated
      // for each mesh.
      Utils.blowUp(li_id, li_mesh.Count);

      if( DA.GetDataList(3, li_crosec) )
        Utils.blowUp(li_crosec, li_mesh.Count);

      // Point list and cleanup settings
      DA.GetDataList(4, li_pts);

      // limit distance
      double d_lim =
        INIReader.Instance().asDouble("limit_dist", default_limit_dist);
      // Only a user-supplied distance is converted with toBase; the INI or default value is used
      // as is.
      if( DA.GetData(5, ref d_lim) )
        d_lim = conv_m.toBase(d_lim);

      // retrieving data
      var li_mesh3d = FromGH.Values(li_mesh);
      var li_pts3d = FromGH.Values(li_pts);
      var li_id3d = FromGH.Values(li_id);
      var li_col3d = FromGH.Values(li_col);
      var li_crosec3d = FromGH.Values(li_crosec);

      #region log size before conversion (# of quads)
      MessageLogger info = new MessageLogger();

      // size before conversion
      int length = 0;
      // Counts Rhino faces before conversion; e.g. a mesh of 4 quads gives 4.
      foreach( var mesh in li_mesh )
        length += (mesh).Value.Faces.Count;  
#endregion

      #region log size after conversion (# of quad)
      // size after conversion. For quad split, it is the sum of all triangles
      int lengthA = 0;
      // Counts faces after conversion; if those 4 quads each became two triangles this gives 8,
      // and the log reports 8 - 4 = 4 split quads, since each split adds exactly one face.
      foreach( var mesh in li_mesh3d )
        lengthA += mesh.Faces.Count;

      // log difference
      if( length != lengthA )
        info.add("Number of quads split to triangles: " + (lengthA - length));

#endregion

      // Building the output
      List<Point3> points;
      List<BuilderShell> builders;
      MessageLogger message;
      // Passes the converted meshes and per-mesh lists; the returned MessageLogger is merged into
      // info so one log carries both the split count and the solver's messages.
      MeshToShell.solve(
          li_pts3d,
          li_mesh3d,
          d_lim,
          li_id3d, li_col3d, li_crosec3d, true,
          out points, out builders, out message);
      info.add(message);

      // Report the solution
      DA.SetDataList(0, ToGH.Values(builders));
      DA.SetDataList(1, ToGH.Values(points));
      // The combined log goes to the Info output as a single string.
      DA.SetData(2, new GH_String(info.message()));
    }
  }
}
