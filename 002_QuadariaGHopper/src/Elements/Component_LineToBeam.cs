/*
 * Turns curves into beam builders for the structural model. Each non-null curve is split into
 * straight segments by GHUtils.GetLineInput. Those segments, optional seed points and the per-line
 * colour, id and cross section go to LineToBeam.solve, which returns the beams, the node points
 * and an info text. RegisterInputParams adds four basic inputs, and RegisterEvaluationUnits adds
 * ten optional settings inside a collapsed Options menu. SolveInstance reads the basic inputs at
 * data indexes 0 to 3 and the menu inputs at 4 to 13, in the order they were registered. Several
 * defaults come from INIReader, with the static fields as fallbacks, and are read once for the
 * plug presets and again while solving.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Quadaria.Geometry;
using Quadaria.GHopper.CrossSections;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Properties;
using Quadaria.Utilities;

namespace Quadaria.GHopper.Elements
{
  public class Component_LineToBeam : GH_SwitcherComponent
  {
    /// <summary>
    /// Fallback values used when a plug delivers nothing. The limit distance and the three polyline
    /// settings fall back to these only when INIReader has no entry under the matching key.
    /// </summary>
    private readonly static bool default_remove_dup = true;
    private readonly static bool default_bending = true;
    private readonly static bool default_set_bkl_len = true;
    private readonly static bool default_new = true;
    /// <summary>
    /// Default tolerance for treating points as coincident, in the base length unit; it reaches
    /// LineToBeam.solve as gd_limit_dist.
    /// </summary>
    private readonly static double default_limit_dist = 0.005;
    private readonly static string default_id = string.Empty;
    private readonly static double default_ToPolyline_maxAngleRadians = 0.03;
    private readonly static double default_ToPolyline_Tolerance = 0.01;
    /// <summary>
    /// Both RegisterEvaluationUnits and SolveInstance read this under the INI key
    /// ToPolyline_minEdgeLength, so an INI entry with that key replaces it in both places.
    /// </summary>
    private readonly static double default_ToPolyline_maxEdgeLength = 0.25;
    private static Rhino.Geometry.Vector3d default_z_axis = new Rhino.Geometry.Vector3d(0, 0, 1);

    /// <summary>
    /// The description embeds the base length unit name twice, taken from UnitsConversionFactory
    /// when the component is constructed.
    /// </summary>
    public Component_LineToBeam()
      : base(" Line to Beam (CyveBex)",
             "LineToBeam",
             "Geometry is assumed to be given in "
             + Quadaria.Utilities.UnitsConversionFactory.Conv().base_length.unitB
             + ". Creates beams with default properties from given lines. Lines that meet at a common point are thus connected with each other. CyveBex assumes input to be in "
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
      get { return new Guid("50AFF97A-08F1-477A-889C-5B0C7C2BAE41"); }
    }

    public override GH_Exposure Exposure
    {
      // Places the component in the second group of its subcategory on the toolbar.
      get { return GH_Exposure.secondary; }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Resources.LineToBeam;
      }
    }

    /// <summary>
    /// The order of registration here fixes data indexes 0 to 3 as read in SolveInstance. Colour,
    /// id and cross section are each brought to the number of input curves there.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter(
        "Line", 
        "Line", 
        ("Line which will be connected to others if they meet at common points. Node indexes may change if lines are added."),
        GH_ParamAccess.list);

      pManager.AddColourParameter(
        "Color",
        "Color",
        "Color of the beam. The component applies the longest list principle with respect to the input lines.",
        GH_ParamAccess.list);
      // Optional: when no colour arrives, colList stays empty and is passed to solve without
      // padding.
      pManager[1].Optional = true;

      // The default text becomes the plug's preset value, so an unconnected plug still yields one
      // id.
      pManager.AddTextParameter(
        "Identifier",
        "Id",
        "Identifier of the beam. Need not be unique in a model. The component applies the longest list principle with respect to the input lines.",
        GH_ParamAccess.list, default_id);
      pManager[2].Optional = true;

      pManager.AddParameter(
        new Param_CrossSection(),
        "Cross section", "CroSec", "Cross section of the beam. The component applies the longest list principle with respect to the input lines.", GH_ParamAccess.list);
      pManager[3].Optional = true;
    }

    /// <summary>
    /// Output indexes 0 to 2 correspond to the three SetData calls at the end of SolveInstance.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.RegisterParam(new Param_Element{}, "Element", "Elem", "Beams with default properties");
      pManager.Register_PointParam("Points", "Pts", "Endpoints of the beams");
      pManager.Register_StringParam("Info", "Info", "Information regarding the conversion of lines to beams");
    }

    /// <summary>
    /// Builds the single evaluation unit. SolveInstance reads each of its inputs at its position in
    /// unit.Inputs plus four. For example, Z-Orientation at unit index 4 is read as data index 8,
    /// and the max edge length at unit index 9 as data index 13.
    /// </summary>
    protected override void RegisterEvaluationUnits(EvaluationUnitManager mngr)
    {
      Quadaria.Utilities.UnitConversion uc = Quadaria.Utilities.UnitsConversionFactory.Conv().base_length;
      EvaluationUnit unit = new EvaluationUnit(
        "Line to Beam",
        "Line to Beam",
        "Generates beam elements from straight lines.",
        Resources.LineToBeam);
      mngr.RegisterUnit(unit);

      unit.RegisterInputParam(
        new Grasshopper.Kernel.Parameters.Param_Point(), 
        "Points", 
        "Pts", 
        ("List of points which will be inserted at the beginning of the node-list at the output-plug. This makes it easy to reference them by index in the model later on. May contain duplicate points. In case of duplicate points elements are attached to them alternating: first element to first duplicate point, second element to second duplicate point, third element to first duplicate point in case there are only two points in one position."),
        GH_ParamAccess.list);
      unit.Inputs[0].Parameter.Optional = true;

      unit.RegisterInputParam(
        new Grasshopper.Kernel.Parameters.Param_Boolean(),
        "New",
        "New",
        ("If false, a line only results in an element if it connects to points given in the 'Points' input-plug."),
        GH_ParamAccess.item,
        new Grasshopper.Kernel.Types.GH_Boolean(default_new));
      unit.Inputs[1].Parameter.Optional = true;

      unit.RegisterInputParam(
        new Grasshopper.Kernel.Parameters.Param_Boolean(),
        "Remove", 
        "Remove",
        (@"Remove duplicate lines - otherwise there could be two elements on the same spot which is normally not preferred."),
        GH_ParamAccess.item,
        new Grasshopper.Kernel.Types.GH_Boolean(default_remove_dup));
      unit.Inputs[2].Parameter.Optional = true;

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
      unit.Inputs[3].Parameter.Optional = true;

      unit.RegisterInputParam(
        new Grasshopper.Kernel.Parameters.Param_Vector(),
        "Z-Orientation",
        "Z-Ori",
        ("New orientation of the local Z-axis of beam. If the vector has zero length, the default orientation remains in place."),
        GH_ParamAccess.list);

      // Optional and without a preset: with no vector supplied, vectorList stays empty and is not
      // padded in SolveInstance.
      unit.Inputs[4].Parameter.Optional = true;

      unit.RegisterInputParam(
        new Grasshopper.Kernel.Parameters.Param_Boolean(),
        "Bending",
        "Bending",
        ("If 'True' the beam has bending stiffness. Otherwise it is a truss."),
        GH_ParamAccess.item,
        new Grasshopper.Kernel.Types.GH_Boolean(default_bending));
      unit.Inputs[5].Parameter.Optional = true;

      unit.RegisterInputParam(
        new Grasshopper.Kernel.Parameters.Param_Boolean(),
        "Set Buckling Length",
        "SetBkL",
        ("If 'True' the buckling length in local Y- and Z- as well as for lateral torsional buckling is set as the distance between the endpoints of the input curve. If this length is smaller than the automatic estimate based on the connectivity of the element's endpoints it will be replaced by it."),
        GH_ParamAccess.item,
        new Grasshopper.Kernel.Types.GH_Boolean(default_set_bkl_len));
      unit.Inputs[6].Parameter.Optional = true;

      {
        // These three settings control how GetLineInput breaks curved input into straight
        // segments. Each preset comes from INIReader, with the matching static field as fallback.
        double unit_toPolylineMaxAngleRadians = INIReader.Instance().asDouble("ToPolyline_maxAngleRadians", default_ToPolyline_maxAngleRadians);
        unit.RegisterInputParam(
          new Grasshopper.Kernel.Parameters.Param_Number(),
          "To Polyline Max Angle",
          "ToPAng",
          ("For converting splines into polylines: Maximum angle (0 to pi) between tangents at adjacent vertices."),
          GH_ParamAccess.item,
          new Grasshopper.Kernel.Types.GH_Number(unit_toPolylineMaxAngleRadians));
        unit.Inputs[7].Parameter.Optional = true;

        double unit_ToPolyline_Tolerance = INIReader.Instance().asDouble("ToPolyline_Tolerance", default_ToPolyline_Tolerance);
        unit.RegisterInputParam(
          new Grasshopper.Kernel.Parameters.Param_Number(),
          "To Polyline Tolerance",
          "ToPTol",
          ("For converting splines into polylines: If tolerance = 0, the parameter is ignored. This parameter controls the maximum permitted value of the distance in the base unit for geometry input from the curve to the polyline."),
          GH_ParamAccess.item,
          new Grasshopper.Kernel.Types.GH_Number(unit_ToPolyline_Tolerance));
        unit.Inputs[8].Parameter.Optional = true;

        double unit_ToPolyline_maxEdgeLength = INIReader.Instance().asDouble("ToPolyline_minEdgeLength", default_ToPolyline_maxEdgeLength);
        // This input feeds toPolylineMaxEdgeLength in SolveInstance, the last argument of
        // GetLineInput.
        unit.RegisterInputParam(
          new Grasshopper.Kernel.Parameters.Param_Number(),
          "To Polyline Max Edge-length",
          "ToPMaxL",
          ("For converting splines into polylines: If maxEdgeLength = 0, the parameter is ignored. This parameter controls the maximum permitted edge length in the base unit for geometry input."),
          GH_ParamAccess.item,
          new Grasshopper.Kernel.Types.GH_Number(unit_ToPolyline_maxEdgeLength));
        unit.Inputs[9].Parameter.Optional = true;
      }

      // All ten unit inputs go into one collapsed Options menu, so they stay out of sight until
      // the user expands it.
      GH_ExtendableMenu menu = new GH_ExtendableMenu(0, "menu_settings")
      {
        Name = "Options"
      };
      menu.Collapse();
      unit.AddMenu(menu);
      menu.RegisterInputPlug(unit.Inputs[0]); // points
      menu.RegisterInputPlug(unit.Inputs[1]); // new
      menu.RegisterInputPlug(unit.Inputs[2]); // remove
      menu.RegisterInputPlug(unit.Inputs[3]); // limit distance
      menu.RegisterInputPlug(unit.Inputs[4]); // Z-Ori
      menu.RegisterInputPlug(unit.Inputs[5]); // Bending
      menu.RegisterInputPlug(unit.Inputs[6]); // Set Buckling Length

      menu.RegisterInputPlug(unit.Inputs[7]); // ToPolyline_MaxAngleRadians 
      menu.RegisterInputPlug(unit.Inputs[8]); // ToPolyline_Tolerance
      menu.RegisterInputPlug(unit.Inputs[9]); // ToPolyline_MaxEdgeLength
    }

    /// <summary>
    /// Reads all inputs and brings the per-line property lists to the curve count. It then converts
    /// the curves to line segments lazily and hands everything to LineToBeam.solve, whose three out
    /// values fill the three outputs.
    /// </summary>
    protected override void SolveInstance(IGH_DataAccess DA, 
                                          EvaluationUnit unit)
    {
      Quadaria.Utilities.UnitConversion uc = Quadaria.Utilities.UnitsConversionFactory.Conv().base_length;

      List<Grasshopper.Kernel.Types.GH_Curve> lineList = new List<Grasshopper.Kernel.Types.GH_Curve>();
      List<Grasshopper.Kernel.Types.GH_Point> pointList = new List<Grasshopper.Kernel.Types.GH_Point>();
      List<Grasshopper.Kernel.Types.GH_Vector> vectorList = new List<Grasshopper.Kernel.Types.GH_Vector>();
      List<Grasshopper.Kernel.Types.GH_String> idList = new List<Grasshopper.Kernel.Types.GH_String>();
      List<Grasshopper.Kernel.Types.GH_Colour> colList = new List<Grasshopper.Kernel.Types.GH_Colour>();
      List<GH_CrossSection> crosecList = new List<GH_CrossSection>();

      // With no curve data, or an empty list, the method returns before any output is set.
      if (!DA.GetDataList( 0, lineList)) { return; }
      if (lineList.Count == 0) { return; }
      // Colours and cross sections go through blowUp with the curve count only when supplied. Ids
      // always do, starting from a single default id if none came in.
      if (DA.GetDataList( 1, colList))
        Quadaria.Utilities.Utils.blowUp( colList, lineList.Count);
      if (!DA.GetDataList( 2, idList))
        idList.Add(new Grasshopper.Kernel.Types.GH_String(default_id));
      Quadaria.Utilities.Utils.blowUp( idList, lineList.Count);
      if (DA.GetDataList( 3, crosecList))
        Quadaria.Utilities.Utils.blowUp( crosecList, lineList.Count);
      // Seed points are optional; if none arrive, pointList stays empty.
      DA.GetDataList( 4, pointList);

      bool addNew = default_new;
      DA.GetData(5, ref addNew);

      bool removeDups = default_remove_dup;
      DA.GetData(6, ref removeDups);

      // Only a value delivered by the plug passes through uc.toBase. If the plug yields nothing,
      // the INI or fallback value is used as it stands.
      double gd_limit_dist = INIReader.Instance().asDouble("limit_dist", default_limit_dist);
      if (DA.GetData( 7, ref gd_limit_dist))
        gd_limit_dist = uc.toBase(gd_limit_dist);

      if (DA.GetDataList(8, vectorList))
        Quadaria.Utilities.Utils.blowUp(vectorList, lineList.Count);

      // GH_Boolean wrappers preset to the defaults keep that value when GetData finds no data.
      Grasshopper.Kernel.Types.GH_Boolean gdbending = new Grasshopper.Kernel.Types.GH_Boolean(default_bending);
      DA.GetData(9, ref gdbending);
      bool bending = gdbending.Value;

      Grasshopper.Kernel.Types.GH_Boolean gdSetBklLen = new Grasshopper.Kernel.Types.GH_Boolean(default_set_bkl_len);
      DA.GetData(10, ref gdSetBklLen);
      bool setBuklingLengthToDistOfNodes = gdSetBklLen.Value;

      // Each polyline setting starts from its INI value, and GetData overwrites it only when the
      // plug supplies one.
      double toPolylineMaxAngleRadians = INIReader.Instance().asDouble("ToPolyline_maxAngleRadians", default_ToPolyline_maxAngleRadians);
      DA.GetData(11, ref toPolylineMaxAngleRadians);
      double toPolylineTolerance = INIReader.Instance().asDouble("ToPolyline_Tolerance", default_ToPolyline_Tolerance);
      DA.GetData(12, ref toPolylineTolerance);
      double toPolylineMaxEdgeLength = INIReader.Instance().asDouble("ToPolyline_minEdgeLength", default_ToPolyline_maxEdgeLength);
      DA.GetData(13, ref toPolylineMaxEdgeLength);

      // The lines list is treated as Lists of Lines
      // and filtered through GetLineInput().

      IEnumerable<Grasshopper.Kernel.Types.GH_Curve> lines = lineList.Where(i => i != null);
      // Null curves were dropped first. linesL and inputLengths are both built from that filtered
      // sequence, so their entries correspond one to one. Both are lazy queries that run only when
      // solve enumerates them.
      IEnumerable<IEnumerable<Line3>> linesL = lines.Select<Grasshopper.Kernel.Types.GH_Curve, IEnumerable<Line3>>
                                                     (ghCurve => Quadaria.GHopper.Utilities.GHUtils.GetLineInput(ghCurve.Value,
                                                                                                                toPolylineMaxAngleRadians,
                                                                                                                toPolylineTolerance,
                                                                                                                toPolylineMaxEdgeLength));
      // Stays null when buckling lengths are not to be set. The value is the straight distance
      // from start to end, not the curve length: a quarter circle of radius 1 gives about 1.414
      // instead of 1.571.
      IEnumerable<double> inputLengths = null;
      if (setBuklingLengthToDistOfNodes)
        inputLengths = lines.Select(ghCurve => ghCurve.Value.PointAtStart.DistanceTo(ghCurve.Value.PointAtEnd));

      // Values() yields the plain lists of core types (Point3, Vector3, string, Color, CroSec)
      // declared here, which are what solve receives.
      List<Point3> pL = pointList.Values();
      List<Vector3> vL = vectorList.Values();
      List<string> idListPure = idList.Values();
      List<System.Drawing.Color> colListPure = colList.Values();
      List<Quadaria.CrossSections.CroSec> crosecListPure = crosecList.Values();

      // A negative limit distance only adds a warning; the value still reaches solve unchanged.
      if (gd_limit_dist < 0)
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,
                          "The way to generate zero length elements has changed from CyveBex 1.2.2 to the current version. See input-plug 'Points' or the manual for details.");

      // solve returns the node points, the beam builders and an info text through its three out
      // parameters.
      Quadaria.Elements.LineToBeam.solve(
        pL,
        linesL,
        addNew,
        removeDups,
        gd_limit_dist,
        vL,
        idListPure,
        colListPure,
        crosecListPure,
        bending,
        inputLengths,
        out List<Point3> pNew,
        out List<Quadaria.Elements.BuilderBeam> beamDefList,
        out string info);

      // Outputs follow the registration order: elements, node points, info text.
      DA.SetDataList(0, beamDefList.Values());
      DA.SetDataList(1, pNew.Values());
      DA.SetData(2, new Grasshopper.Kernel.Types.GH_String(info));
    }
  }
}
