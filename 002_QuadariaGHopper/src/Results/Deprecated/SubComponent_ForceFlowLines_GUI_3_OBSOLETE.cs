/*
 * Builds force flow lines in shells as one switchable sub-component of a larger component.
 * registerEvaluationUnits declares the unit's inputs and its line output. SolveInstance reads the
 * model at data index 0 and the unit's parameters at indices shifted up by one. It turns every
 * source into a line, converts lengths to base units and angles to radians, and passes everything
 * with the model's superposed load-case results to ForceFlowLines.Solve. Problems are handed back
 * through msg and level rather than added as runtime messages here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;

using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Utilities;
using Grasshopper.Kernel.Parameters;
using Quadaria.Geometry;
using Quadaria.GHopper.Geometry;
using Quadaria.Results;
using Rhino.Display;
using Grasshopper;
using UIWidgets = Quadaria.GHopper.Utilities.UIWidgets;

namespace Quadaria.GHopper.Results.Deprecated
{
  public class SubComponent_ForceFlowLines_GUI_3_OBSOLETE : SubComponent
  {
    /// <summary>
    /// An int, but it is wrapped in a GH_Number below, so the input accepts any real layer
    /// position.
    /// </summary>
    private static readonly int default_layer_pos = 0;
    private static readonly double default_max_sec_len = 0.5;
    private static readonly double default_dAtol = 5.0 ;
    private static readonly double default_theta = 0.0;
    public override string name ()
    {
      return "ForceFlow" ;
    }

    public override string display_name ()
    {
      return "ForceFlow" ;
    }

    public override void registerEvaluationUnits (UIWidgets.EvaluationUnitManager mngr)
    {
      UIWidgets.EvaluationUnit u;
      mngr.RegisterUnit
        (u=new UIWidgets.EvaluationUnit
        (name(),
        display_name(),
        "Returns force flow line in shell in the global direction provided at intersection point " +
        "of given line with shell. The considered loadcase is that set at the nearest upstream ModelView-component.",
        null));
      u.Icon = Properties.Resources.ShellForceFlowLines ;

      // Only the unit label conv.unitB is used at registration; the same conversion turns the
      // segment length into base units in SolveInstance.
      var conv = UnitsConversionFactory.Conv().m();
      u.RegisterInputParam
        (new Param_Number(),
        "Layer Position",
        "LayerPos",
        "Position on layer '0' for which stresses/strains shall be calculated. -1 designates the lower, +1 the upper side of the shell.",
        GH_ParamAccess.item,
        new GH_Number(default_layer_pos));
      u.Inputs[0].Parameter.Optional = true;
      u.RegisterInputParam
        (new Param_Vector(),
        "Global Force Directions",
        "ForceDirs",
        "List of global directions of force for which flow lines shall be generated. " +
        "Get projected to elements in case of curved shell geometry and then renders " +
        "approximate results.",
        GH_ParamAccess.list);
      u.RegisterInputParam
        (new Param_Vector(),
        "Global Force Direction Position",
        "ForceDirPos",
        "List of points where force directions are given. The force direction selected "+
        "for an element is equal to the direction closest to the element center.",
        GH_ParamAccess.list);
      // Force direction positions are optional; when none arrive, an empty list reaches the
      // solver.
      u.Inputs[2].Parameter.Optional = true;
      u.RegisterInputParam
        (new Param_GenericObject(),
        "List of sources of force flow lines (Lines|Points)",
        "Sources",
        "List of lines that intersect the shell or points close to it that define the source " +
        "of a force flow line.",
        GH_ParamAccess.list);
      u.RegisterInputParam
        (new Param_Number(),
        "Segment Length " + conv.unitB,
        "Seg-L",
        "Approximate length of the segments of the stream lines " + conv.unitB + "."+
        " A negative value means that only " +
        "INT(-'Seg-L') segments are drawn.",
        GH_ParamAccess.item, new GH_Number(default_max_sec_len));
      // This is the segment length input; a negative value switches the input's meaning from a
      // length to a segment count.
      u.Inputs[4].Parameter.Optional = true;
      u.RegisterInputParam(new Param_Number(), "dA [deg]", 
        "dA", 
        "Approximate maximum angle between the segments of the stream lines [deg].",
               GH_ParamAccess.item, new GH_Number(default_dAtol));
      u.Inputs[5].Parameter.Optional = true;
      u.RegisterInputParam(new Param_Number(), 
        "Theta [deg]", 
        "Theta",
             "Angular deviation of displayed lines from flow lines [deg].",
             GH_ParamAccess.item, new GH_Number(default_theta));
      u.Inputs[6].Parameter.Optional = true;
      u.RegisterOutputParam
        (new Param_Line(),
        "Lines",
        "Lines",
        "flow lines resulting from the superposition of load-cases as prescribed in the ModelView-component.");
    }

    public override void SolveInstance (IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level)
    {
      msg = string.Empty;
      // level starts as Warning but stays silent while msg is empty, so a clean run reports
      // nothing.
      level = GH_RuntimeMessageLevel.Warning;
      var conv = UnitsConversionFactory.Conv().m();

      GH_Model ghmodel = null;
      if (!DA.GetData (0, ref ghmodel))
        return;
      if (ghmodel == null)
        return;

      // Source lines or points
      var glsrc = new List<IGH_Goo> () ;
      // With no sources the method returns with msg empty, so no lines and no message are
      // produced.
      if (!DA.GetDataList(4, glsrc))
        return;
      List<Line3> loc_lsrc = new List<Line3>();
      // Built once from the unsolved model and reused to turn each point source into a line
      // through the shell.
      var vs_model = new VicinityMesh(ghmodel.Value);

      foreach (var g_src in glsrc)
      {
        var p = new Point3();
        var l = new Line3();
        // A value is tried as a line first and only then as a point, so inputs convertible to both
        // count as lines.
        if (GHUtils.convert(g_src, ref l))
          loc_lsrc.Add(l);
        else if(GHUtils.convert(g_src, ref p))
        {
          // A point with no intersection line is dropped silently, unlike an unconvertible value,
          // which aborts the whole solve.
          if (vs_model.IntersectionLine(p, out l))
            loc_lsrc.Add(l);
        }
        else
        {
          msg = "Value " + DA.Iteration.ToString() + ": Input plug Source: could not convert value to point or line."; 
          level = GH_RuntimeMessageLevel.Error;
          return;
        }

      }

      List<Quadaria.Geometry.Vector3> loc_ref = new List<Vector3>();
      var force_dirs = new List<GH_Vector>();
      // Force directions are required; an empty list returns silently before anything is computed.
      if (!DA.GetDataList(2, force_dirs))
        return;
      loc_ref = FromGH.Values(force_dirs);

      var loc_ref_pos = new List<Quadaria.Geometry.Point3>();
      var force_dir_pos = new List<GH_Point>();
      DA.GetDataList(3, force_dir_pos);
      loc_ref_pos = FromGH.Values(force_dir_pos);

      double max_sec_len = default_max_sec_len;
      DA.GetData(5, ref max_sec_len);
      // Only a non-negative length is converted to base units. A negative value is a segment
      // count and stays unscaled.
      if (max_sec_len >= 0)
        max_sec_len = conv.toBase(max_sec_len);

      double d_Atol = default_dAtol;
      DA.GetData(6, ref d_Atol);
      // The tolerance is given in degrees; the default 5 becomes about 0.0873 rad.
      d_Atol = Utils.ToRad(d_Atol);

      double theta = default_theta;
      DA.GetData(7, ref theta);
      theta = Utils.ToRad(theta);

      double gh_layer_position = default_layer_pos;
      // The layer position is passed through unscaled, from -1 at the lower side to +1 at the
      // upper side.
      DA.GetData(1, ref gh_layer_position);

      // The line cap normally comes from the INI setting, defaulting to 500 when the key is
      // missing.
      var renderer_max_lines = Quadaria.Utilities.INIReader.Instance().asInt("maximum_mesh_lines_per_element", 500);
      // A negative length is a segment count: the cast truncates toward zero, so -12.7 caps the
      // lines at 12.
      if (max_sec_len < 0)
        renderer_max_lines = (int) -max_sec_len;

      List<List<List<Line3>>> polylines;
      try
      {
        // Results come from the model's superposed load-case results, so the load-case choice made
        // upstream decides the stresses used.
        ForceFlowLines.Solve
          (ghmodel.Value,
          gh_layer_position,
          loc_ref,
          loc_ref_pos,
          loc_lsrc,
          max_sec_len,
          d_Atol,
          theta,
          renderer_max_lines,
          ghmodel.Value.lc_super_model_results,
          out polylines);
      }
      catch (Exception ex)
      {
        msg = "Model of iteration #" + DA.Iteration.ToString() + ": " + ex.Message;
        level = GH_RuntimeMessageLevel.Error;
        return;
      }

      var gh_polylines = new DataTree<GH_Line>();
      GH_Path target_path_polylines = DA.ParameterTargetPath(0);

      // Each line of polylines[i][j] goes onto path target/i/j, so the output tree mirrors the
      // solver's two outer list levels.
      for (int i = 0; i < polylines.Count; ++i)
      {
        GH_Path path_pl_i = target_path_polylines.AppendElement(i);
        for (int j = 0; j < polylines[i].Count; ++j)
        {
          GH_Path path_pl_j = path_pl_i.AppendElement(j);
          for (int k = 0; k < polylines[i][j].Count; ++k)
            gh_polylines.Add(new GH_Line(GHopper.Geometry.ToRhino.Convert(polylines[i][j][k])), path_pl_j);
        }
      }
      // The input model is passed on as received, without the clone other result components make.
      DA.SetData(0, ghmodel) ;
      DA.SetDataTree(1, gh_polylines);
    }


  }
}
