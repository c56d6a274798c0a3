/*
 * Traces transverse shear lines on an analyzed shell model, starting from source lines or points.
 * registerEvaluationUnits declares the sources, segment length and angle inputs, plus one line
 * output. SolveInstance reads these inputs and turns point sources into lines through the shell's
 * vicinity mesh. It converts the length and angle, picks a segment cap, and passes everything with
 * the superimposed load-case results to TransverseShearLines.solve. The three-level result is
 * flattened into a single data tree.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Geometry;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Geometry;
using Quadaria.Models;
using Quadaria.Utilities;
using Quadaria.Results;

namespace Quadaria.GHopper.Results.Deprecated
{
  public class SubComponent_TransverseShearLines_GUI_3_OBSOLETE : SubComponent
  {
    public override string name() => "TransverseShear";
    public override string display_name() => "TransverseShear";
    
    public override void registerEvaluationUnits(EvaluationUnitManager mngr)
    {
      EvaluationUnit unit = new EvaluationUnit(name(), display_name(),
        "Returns transverse shear lines at intersection point of given line with shell. " +
        "The considered load-case is that set at the nearest upstream ModelView-component.")
      {
        Icon = Properties.Resources.PrincipleMomentLines
      };
      mngr.RegisterUnit(unit);

      UnitConversion convM = UnitsConversionFactory.Conv().m();

      // This is unit input 0, which SolveInstance reads at data index 1 because the component's
      // Model input occupies index 0.
      unit.RegisterInputParam(new Param_GenericObject(),
      "List of sources of force flow lines (Lines|Points)", "Sources",
      "List of lines that intersect the shell or points close to it that define the source of a principal moment line.",
      GH_ParamAccess.list);

      unit.RegisterInputParam(new Param_Number(),
        "Segment Length " + convM.unitB, "Seg-L",
        "Approximate length of the segments of the principal moment lines " + convM.unitB + ". " +
        "A negative value means that only INT(-'Seg-L') segments are drawn.",
        GH_ParamAccess.item, new GH_Number(default_dLtol));
      unit.Inputs[1].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Number(),
        @"dA [deg]", @"dA",
        @"Approximate maximum angle between the segments of the principal moment lines [deg].",
        GH_ParamAccess.item, new GH_Number(default_dAtol));
      unit.Inputs[2].Parameter.Optional = true;

      // This is the only unit output, and it lands at index 1 after the Model output.
      unit.RegisterOutputParam(new Param_Line(),
        "Lines", "Lines",
        "Lines tangent to the transverse shear direction.");
    }

    public override void SolveInstance(IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level)
    {
      msg = string.Empty;
      level = GH_RuntimeMessageLevel.Remark;

      UnitConversion convM = UnitsConversionFactory.Conv().m();

      // model
      GH_Model gh_mod = null;
      DA.GetData(0, ref gh_mod);
      if (gh_mod == null)
        return;

      // sources
      List<IGH_Goo> idGeos = new List<IGH_Goo>();
      if (!DA.GetDataList(1, idGeos))
        return;
      var lsources = new List<Line3>();
      Geometry.VicinityMesh vicin = new Geometry.VicinityMesh(gh_mod.Value);
      // Lines are accepted directly. Points are turned into lines near the shell, or skipped when
      // no intersection line is found. Anything else aborts the solve with an Error before any
      // output is written.
      foreach (IGH_Goo geo in idGeos)
      {
        Point3 p3 = new Point3();
        Line3 ln3 = new Line3();
        if (GHUtils.convert(geo, ref ln3))
          lsources.Add(ln3);
        else if (GHUtils.convert(geo, ref p3))
        {
          if (vicin.IntersectionLine(p3, out ln3))
            lsources.Add(ln3);
        }
        else
        {
          msg = @"Value " + DA.Iteration + @": Input plug Source: could not convert value to point or line.";
          level = GH_RuntimeMessageLevel.Error;
          return;
        }
      }

      // segment length
      double dLMETER = default_dLtol;
      DA.GetData(2, ref dLMETER);
      // The conversion happens before the sign check, but the count uses the input value.
      double dL = convM.toBase(dLMETER);

      // max. angular deviation between segments
      double dA = default_dAtol;
      DA.GetData(3, ref dA);
      dA = Utils.ToRad(dA);

      // The segment cap comes from the INI setting, with 500 as the fallback. A negative Seg-L
      // replaces it with the truncated magnitude, so -7.9 gives 7.
      int maxSeg = INIReader.Instance().asInt("maximum_mesh_lines_per_element", 500);
      if (dL < 0)
        maxSeg = (int)(-dLMETER);

      // calculate lines
      Model mod = gh_mod.Value;
      // The result has one level less than in the principal-line subcomponents, because one
      // direction yields a single tree.
      List<List<List<Line3>>> res = null;
      try
      {
        TransverseShearLines.solve(mod, mod.lc_super_model_results, lsources, dL, dA, maxSeg, out res);
      }
      catch (Exception thr)
      {
        // A solver exception is reported as an Error that names the iteration, and no outputs are
        // set.
        msg = @"Model of iteration #" + DA.Iteration + @": " + thr.Message;
        level = GH_RuntimeMessageLevel.Error;
        return;
      }

      // convert output
      var dtree = new DataTree<GH_Line> ();
      // Each branch path is output 0's target path extended by j and k. Target path {0} with j = 1
      // and k = 0 gives {0;1;0}.
      GH_Path p_i = DA.ParameterTargetPath(0);
      for (int j = 0; j < res.Count; ++j)
      {
        List<List<Line3>> sourcelist = res[j];
        GH_Path p_j = p_i.AppendElement(j);
        for (int k = 0; k < sourcelist.Count; ++k)
        {
          List<Line3> slist = sourcelist[k];
          GH_Path p_k = p_j.AppendElement(k);
          for (int l = 0; l < slist.Count; ++l)
          {
            dtree.Add(new GH_Line(ToRhino.Convert(slist[l])), p_k);
          }
        }
      }

      // The input model is passed on in a new wrapper, with the shear line tree at index 1.
      DA.SetData(0, new GH_Model(mod));
      DA.SetDataTree(1, dtree);
    }

    /// <summary>
    /// These defaults apply when the optional inputs are empty: 0.5 in the displayed length unit,
    /// and 5 degrees.
    /// </summary>
    private static double default_dLtol = .5;
    private static double default_dAtol = 5;
  }

}
