/*
 * Traces principal moment lines across an analyzed shell model, starting from source lines or
 * points given by the user. registerEvaluationUnits declares the sources, segment length and angle
 * inputs, plus two line outputs. SolveInstance reads these inputs and turns each source into a
 * line on the shell. It then derives a segment length, an angle in radians and a segment cap.
 * These go, with the model's superimposed load-case results, to PrincipalMomentLines.solve. The
 * nested result is written out as two data trees, one per principal direction.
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
using Quadaria.Results;
using Quadaria.Utilities;

namespace Quadaria.GHopper.Results.Deprecated
{
  public class SubComponent_PrincipalMomentLines_GUI_3_OBSOLETE : SubComponent
  {
    public override string name() => "PrincMoment";
    public override string display_name() => "PrincMoment";

    public override void registerEvaluationUnits(EvaluationUnitManager mngr)
    {
      EvaluationUnit unit = new EvaluationUnit(name(),
        display_name(),
        "Returns principal moment lines at intersection point of given line with shell. " +
        "The considered loadcase is that set at the nearest upstream ModelView-component.")
      {
        Icon = Properties.Resources.PrincipleMomentLines
      };
      mngr.RegisterUnit(unit);

      UnitConversion convM = UnitsConversionFactory.Conv().m();

      // This is unit input 0, but SolveInstance reads it as index 1 because the owning component's
      // Model input comes before it.
      unit.RegisterInputParam(new Param_GenericObject(),
      "List of sources of force flow lines (Lines|Points)", "Sources",
      "List of lines that intersect the shell or points close to it that define the source of a principal moment line.",
      GH_ParamAccess.list);

      // The default of 0.5 is in the displayed length unit and is converted to base units when it
      // is read.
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

      // Both outputs land at indices 1 and 2, after the component's Model output at index 0.
      unit.RegisterOutputParam(new Param_Line(), 
        "Lines1", "Lines1", 
        "Pairs of lines tangent to the first principal direction. They meet pairwise at the intersection point.");

      unit.RegisterOutputParam(new Param_Line(), 
        "Lines2", "Lines2", 
        "Pairs of lines tangent to the second principal direction. They meet pairwise at the intersection point.");
    }

    public override void SolveInstance(IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level)
    {
      msg = string.Empty;
      level = GH_RuntimeMessageLevel.Remark;

      UnitConversion convM = UnitsConversionFactory.Conv().m();

      // model
      GH_Model gh_mod = null;
      DA.GetData(0, ref gh_mod);
      // A missing model ends the solve quietly, with an empty message and no outputs.
      if (gh_mod == null)
        return;

      // sources
      List<IGH_Goo> idGeos = new List<IGH_Goo>();
      if (!DA.GetDataList(1, idGeos))
        return;
      var lsources = new List<Line3>();
      Geometry.VicinityMesh vicin = new Geometry.VicinityMesh(gh_mod.Value);
      // Each item is tried as a line first, then as a point. A point whose nearby intersection
      // line cannot be found is dropped without a message. Any other item aborts the whole solve
      // with an Error and leaves every output unset.
      foreach(IGH_Goo geo in idGeos)
      {
        Point3 p3 = new Point3();
        Line3 ln3 = new Line3();
        if (GHUtils.convert(geo, ref ln3))
          lsources.Add(ln3);
        else if(GHUtils.convert(geo, ref p3))
        {
          if(vicin.IntersectionLine(p3, out ln3))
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
      // Converted to base units before the sign test below, but the segment count comes from the
      // input value.
      double dL = convM.toBase(dLMETER);

      // max. angular deviation between segments
      double dA = default_dAtol;
      DA.GetData(3, ref dA);
      // For example, the default of 5 degrees becomes about 0.0873 radians.
      dA = Utils.ToRad(dA);

      // The segment cap comes from the INI setting and falls back to 500 when the setting is
      // absent. A negative Seg-L replaces the cap with its truncated magnitude, so -12.8 gives 12.
      int maxSeg = INIReader.Instance().asInt("maximum_mesh_lines_per_element", 500);
      if (dL < 0)
        maxSeg = (int)(-dLMETER);

      // calculate lines
      Model mod = gh_mod.Value;
      List<List<List<List<Line3>>>> res = null;
      // Any exception from the solver is reported as an Error that names the iteration, and no
      // outputs are set.
      try
      {
        PrincipalMomentLines.solve(mod, mod.lc_super_model_results, lsources, dL, dA, maxSeg, out res);
      }
      catch (Exception thr)
      {
        msg = @"Model of iteration #" + DA.Iteration + @": " + thr.Message;
        level = GH_RuntimeMessageLevel.Error;
        return;
      }

      // convert output
      var dtrees = new List<DataTree<GH_Line>>{ new DataTree<GH_Line> (), new DataTree<GH_Line>() };
      for (int i = 0; i < 2; ++i)
      {
        // Each branch is the target path of output 0 extended by j and then k. With target path
        // {0}, j = 2 and k = 1, the lines go to {0;2;1}.
        GH_Path p_i = DA.ParameterTargetPath(0);
        for (int j = 0; j < res[i].Count; ++j)
        {
          List<List<Line3>> sourcelist = res[i][j];
          GH_Path p_j = p_i.AppendElement(j);
          for (int k = 0; k < sourcelist.Count; ++k)
          {
            List<Line3> slist = sourcelist[k];
            GH_Path p_k = p_j.AppendElement(k);
            for (int l = 0; l < slist.Count; ++l)
            {
              dtrees[i].Add(new GH_Line(ToRhino.Convert(slist[l])), p_k);
            }
          }
        }
      }

      // The input model is passed on in a new wrapper, alongside the two line trees.
      DA.SetData(0, new GH_Model(mod));
      DA.SetDataTree(1,dtrees[0]);
      DA.SetDataTree(2, dtrees[1]);
    }

    /// <summary>
    /// These defaults apply when the optional inputs are left empty: 0.5 in the displayed length
    /// unit, and 5 degrees.
    /// </summary>
    private static double default_dLtol = .5;
    private static double default_dAtol = 5;
  }

}
