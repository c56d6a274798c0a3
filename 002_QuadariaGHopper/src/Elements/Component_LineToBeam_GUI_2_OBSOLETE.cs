/*
 * Grasshopper component that turns a list of curves into beam elements through LineToBeam.solve
 * and returns the beam builders, the node points and a text log. Besides four main inputs (curves,
 * colors, ids, cross sections) it registers one evaluation unit whose six extra inputs sit in a
 * collapsed 'Options' menu, so SolveInstance reads data by index 0 to 9 in registration order.
 * Optional per-line lists are matched to the curve count before conversion. Curves are reduced to
 * lines with polyline tolerances from the INI reader. The limit distance is converted to base
 * units only when the user supplies it.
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
  public class Component_LineToBeam_GUI_2_OBSOLETE : GH_SwitcherComponent
  {
    public Component_LineToBeam_GUI_2_OBSOLETE()
      : base(
        " Line to Beam (CyveBex)", 
        "LineToBeam", 
        $"Geometry is assumed to be given in {UnitsConversionFactory.Conv().base_length.unitB}. " +
        $"Creates beams with default properties from given lines. " +
        $"Lines that meet at a common point are thus connected with each other. " +
        $"CyveBex assumes input to be in {UnitsConversionFactory.Conv().base_length.unitB}.",
        CategoryName.name(), SubCategoryName.model())
    {
      // Hides the component's preview geometry; together with the hidden exposure below it stays
      // usable in existing definitions without appearing on the toolbar.
      Hidden = true;
    }

    /// <summary>
    /// Grasshopper identifies the component in saved definitions by this GUID, so changing it would
    /// break files that contain it.
    /// </summary>
    public override Guid ComponentGuid
      => new Guid("{4B50852B-15AA-4778-AFF4-F9B4344DF432}");    

    public override GH_Exposure Exposure 
      => GH_Exposure.hidden;

    protected override Bitmap Icon => 
      Properties.Resources.LineToBeam;

    /// <summary>
    /// Fallbacks for inputs that stay unconnected; the limit distance and the polyline values are
    /// only defaults for INIReader lookups, which may override them.
    /// </summary>
    private static readonly bool   default_remove_dup = true;
    private static readonly bool   default_new        = true;
    private static readonly double default_limit_dist = 0.005;
    private static readonly string default_id         = string.Empty;
    private static readonly double default_ToPolyline_maxAngleRadians =
      0.03;
    private static readonly double default_ToPolyline_Tolerance = 0.01;
    private static readonly double default_ToPolyline_maxEdgeLength = 0.25;
    private static Vector3d default_z_axis = new Vector3d(0, 0, 1);

    protected override void RegisterInputParams(
      GH_Component.GH_InputParamManager
      pManager)
    {
      // Indices into pManager follow the order of the Add calls: 0 curves, 1 colors, 2 ids, 3
      // cross sections.
      pManager.AddCurveParameter(
        "Line",
        "Line",
        "Straight line which will be connected to others " +
        "if they meet at common points. " +
        "Node indexes may change if lines are added.",
        GH_ParamAccess.list);

      pManager.AddColourParameter(
        "Color",
        "Color",
        "Color of the beam. " +
          "The component applies the longest list principle " +
          "with respect to the input lines.",
        GH_ParamAccess.list);
      pManager[1].Optional = true;

      pManager.AddTextParameter(
        "Identifier",
        "Id",
        "Identifier of the beam. Need not be unique in a model. " +
          "The component applies the longest list principle with respect to " +
          "the input lines.",
        GH_ParamAccess.list, default_id);
      pManager[2].Optional = true;

      pManager.AddParameter(
        new Quadaria.GHopper.CrossSections.Param_CrossSection(),
        "Cross section",
        "CroSec",
        "Cross section of the beam. " +
          "The component applies the longest list principle with respect " +
          "to the input lines.",
        GH_ParamAccess.list);
      pManager[3].Optional = true;
    }

    protected override void RegisterOutputParams(
      GH_Component.GH_OutputParamManager
      pManager)
    {
      pManager.RegisterParam(
        new Param_Element(), "Element", "Elem",
         "Beams with default properties");

      pManager.Register_PointParam(
        "Points", "Pts", "Endpoints of the beams");

      pManager.Register_StringParam(
        "Info", "Info",
        "Information regarding the conversion of lines to beams");
    }

    protected override void RegisterEvaluationUnits(
      EvaluationUnitManager mngr)
    {
      UnitConversion conv_l = UnitsConversionFactory.Conv().base_length;

      EvaluationUnit unit =
        new EvaluationUnit(
          "Line to Beam",
          "Line to Beam",
          "Generates beam elements from straight lines.",
          Properties.Resources.LineToBeam);

      // Unit inputs come after the four main inputs, so unit.Inputs[0] to unit.Inputs[5] are read
      // in SolveInstance as indices 4 to 9; reordering these registrations shifts those indices.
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

      unit.RegisterInputParam(
        new Param_Boolean(),
        "New",
        "New",
        "If false, a line only results in an element if it connects " +
        "to points given in the 'Points' input-plug.",
        GH_ParamAccess.item,
        new GH_Boolean(default_new));
      unit.Inputs[1].Parameter.Optional = true;

      unit.RegisterInputParam(
        new Param_Boolean(),
        "Remove",
        "Remove",
        "Remove duplicate lines - otherwise there could be two elements " +
        "on the same spot which is normally not preferred.",
        GH_ParamAccess.item,
        new GH_Boolean(default_remove_dup));
      unit.Inputs[2].Parameter.Optional = true;

      // The shown default comes from the INI file when a 'limit_dist' entry exists, otherwise
      // 0.005, and is labelled with the unit named by conv_l.
      double defLimDist =
        INIReader.Instance().asDouble("limit_dist", default_limit_dist);
      unit.RegisterInputParam(
        new Param_Number(),
        "Limit distance " + conv_l.unitB,
        "LDist",
        "Limit distance " + conv_l.unitB + " for coincident points.",
        GH_ParamAccess.item,
        new GH_Number(defLimDist));
      unit.Inputs[3].Parameter.Optional = true;

      unit.RegisterInputParam(
        new Param_Vector(),
        "Z-Orientation",
        "Z-Ori",
        "New orientation of the local Z-axis of beam. " +
        "If the vector has zero length, " +
        "the default orientation remains in place.",
        GH_ParamAccess.list);
      unit.Inputs[4].Parameter.Optional = true;

      // define some hidden options
      unit.RegisterInputParam(
        new Param_Boolean(),
        "Bending",
        "Bending",
        "If true the beam has bending stiffness. Otherwise it is a truss.",
        GH_ParamAccess.item);
      // Registered without a default value; SolveInstance then falls back to true.
      unit.Inputs[5].Parameter.Optional = true;

      // define the gui extension 'menu_settings'
      GH_ExtendableMenu settings =
        new GH_ExtendableMenu(0, "menu_settings") { Name = "Options" };
      // Starting collapsed keeps the six option plugs out of sight until the user expands the
      // menu.
      settings.Collapse();
      unit.AddMenu(settings);
      {
        // add input-plugs to the extension 'menu_settings'.
        settings.RegisterInputPlug(unit.Inputs[0]);
        settings.RegisterInputPlug(unit.Inputs[1]);
        settings.RegisterInputPlug(unit.Inputs[2]);
        settings.RegisterInputPlug(unit.Inputs[3]);
        settings.RegisterInputPlug(unit.Inputs[4]);
        settings.RegisterInputPlug(unit.Inputs[5]);
      }
    }

    protected override void SolveInstance(
      IGH_DataAccess DA, EvaluationUnit unit)
    {
      UnitConversion conv_l = UnitsConversionFactory.Conv().base_length;

      var li_curve = new System.Collections.Generic.List<GH_Curve>();
      var li_pts = new System.Collections.Generic.List<GH_Point>();
      var li_z = new System.Collections.Generic.List<GH_Vector>();
      var li_id = new System.Collections.Generic.List<GH_String>();
      var li_col = new System.Collections.Generic.List<GH_Colour>();
      var li_crosec = new System.Collections.Generic.List<GH_CrossSection>();

      // Without curves nothing is computed and all three outputs stay empty.
      if( !DA.GetDataList(0, li_curve) ) return;
      if( li_curve == null || li_curve.Count == 0 ) return;

      // only get colors if input E_INPUT_PLUG_COLOR is connected to something
      // form the algorithm's point of view otherwise we cannot distinguish
      // from being not set or set to null
      if( DA.GetDataList(1, li_col) )
        Utils.blowUp(li_col, li_curve.Count);

      // only get ids if input E_INPUT_PLUG_ID is connected to something
      // form the algorithm's point of view otherwise we cannot distinguish
      // from being not set or set to null
      if( !DA.GetDataList(2, li_id) )
        li_id.Add(new GH_String(default_id));
      // Ids are always present: an unconnected plug yields one empty-string id, and the stretch
      // gives every line one, e.g. three curves get three empty ids.
      Utils.blowUp(li_id, li_curve.Count);

      // Cross sections, like colors, stay an empty list when the plug is unconnected, leaving the
      // choice to LineToBeam.solve.
      if( DA.GetDataList(3, li_crosec) )
        Utils.blowUp(li_crosec, li_curve.Count);

      // Point list and cleanup settings
      DA.GetDataList(4, li_pts);
      // GetData leaves the variable untouched when nothing is supplied, so these defaults survive
      // an unconnected plug.
      bool new_ = default_new;
      DA.GetData(5, ref new_);
      bool remove = default_remove_dup;
      DA.GetData(6, ref remove);

      // limit distance
      double d_lim =
        INIReader.Instance().asDouble("limit_dist", default_limit_dist);
      // Only a user value is passed through toBase; the INI or built-in default is taken as
      // already being in base units.
      if( DA.GetData(7, ref d_lim) )
        d_lim = conv_l.toBase(d_lim);

      if( DA.GetDataList(8, li_z) )
        Utils.blowUp(li_z, li_curve.Count);

      GH_Boolean b = new GH_Boolean(true);
      // If the plug is empty, b keeps true, so elements get bending stiffness unless the option is
      // switched off.
      DA.GetData(9, ref b);
      bool type3 = b.Value;

      // parameters for converting GH curves to polylines.
      double t1 =
        INIReader.Instance().asDouble(
          "ToPolyline_maxAngleRadians",
          default_ToPolyline_maxAngleRadians);
      double t2 =
        INIReader.Instance().asDouble(
          "ToPolyline_Tolerance",
          default_ToPolyline_Tolerance);
      double t3 =
        INIReader.Instance().asDouble(
          "ToPolyline_minEdgeLength",
          default_ToPolyline_maxEdgeLength);
     

      // Deferred LINQ query: GetLineInput runs for each curve only when LineToBeam.solve
      // enumerates li_line, not at this point.
      var li_line =
        from c in li_curve
        select GHUtils.GetLineInput(c.Value, t1, t2, t3);

      // retrieving data
      var li_pts3d = FromGH.Values(li_pts);
      var li_z3d = FromGH.Values(li_z);
      var li_idStr = FromGH.Values(li_id);
      var li_col3d = FromGH.Values(li_col);
      var li_crosec3d = FromGH.Values(li_crosec);
      // A negative limit distance only raises a warning; the value is still passed on to the
      // solver unchanged.
      if( d_lim < 0 )
      {
        AddRuntimeMessage(
          GH_RuntimeMessageLevel.Warning,
          "The way to generate zero length elements " +
            $"has changed from CyveBex 1.2.2 to the current version. " +
            $"See input-plug 'Points' or the manual for details.");
      }

      // Building the output
      List<Point3> points;
      List<BuilderBeam> builders;
      string log;
      // Produces nodes, beam builders and a log in one call; the three results are sent to the
      // outputs in the same order as the outputs were registered.
      LineToBeam.solve(
        li_pts3d,
        li_line, new_, remove, d_lim,
        li_z3d, li_idStr, li_col3d, li_crosec3d, type3,
        out points, out builders, out log);

      // Report the solution
      DA.SetDataList(0, ToGH.Values(builders));
      DA.SetDataList(1, ToGH.Values(points));
      DA.SetData(2, new GH_String(log));
    }
  }
}
