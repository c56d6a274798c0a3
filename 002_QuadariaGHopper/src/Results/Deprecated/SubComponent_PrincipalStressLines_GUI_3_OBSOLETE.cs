/*
 * Traces principal stress lines on an analyzed shell at a chosen position through the layer
 * thickness, starting from source lines or points. registerEvaluationUnits declares the layer
 * position, sources, segment length and angle inputs, plus two line outputs. SolveInstance reads
 * these inputs and projects point sources onto the shell as lines. It then derives a segment
 * length, an angle in radians and a segment cap. These go, with the superimposed load-case
 * results, to PrincipalStressLines.solve. The result becomes two data trees, one for each
 * principal direction.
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
  public class SubComponent_PrincipalStressLines_GUI_3_OBSOLETE : SubComponent
  {
    public override string name() => "PrincStress";
    public override string display_name() => "PrincStress";

    public override void registerEvaluationUnits(EvaluationUnitManager mngr)
    {
      EvaluationUnit unit = new EvaluationUnit(name(), 
        display_name(),
        "Returns principal stress lines at intersection point of given line with shell. " +
        "Load-cases get superimposed as defined in the nearest upstream ModelView-component.")
      {
        Icon = Properties.Resources.PrincipalShellStressStrainLines
      };
      mngr.RegisterUnit(unit);

      UnitConversion convM = UnitsConversionFactory.Conv().m();

      // This is unit input 0, read through data index 1. The default of 0 lies halfway between the
      // lower side (-1) and the upper side (+1).
      unit.RegisterInputParam(new Param_Number(), "Layer Position", "LayerPos",
        "Position on layer '0' for which stresses/strains shall be calculated. -1 designates the lower, +1 the upper side of the shell.",
        GH_ParamAccess.item, new GH_Number(default_layer_pos));
      unit.Inputs[0].Parameter.Optional = true;

      // Sources sit at data index 2 here, one later than in the moment and shear subcomponents,
      // because layer position is registered first.
      unit.RegisterInputParam(new Param_GenericObject(),
        "List of sources of principal stress lines (Lines|Points)", "Sources",
        "List of lines that intersect the shell or points close to it that define the source of a principal stress line.",
        GH_ParamAccess.list);

      unit.RegisterInputParam(new Param_Number(),
        "Segment Length " + convM.unitB, "Seg-L",
        "Approximate length of the segments of the stream lines " + convM.unitB + ". " +
        "A negative value means that only INT(-'Seg-L') segments are drawn.",
        GH_ParamAccess.item, new GH_Number(default_dLtol));
      unit.Inputs[2].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Number(),
        @"dA [deg]", @"dA",
        @"Approximate maximum angle between the segments of the stream lines [deg].",
        GH_ParamAccess.item, new GH_Number(default_dAtol));
      unit.Inputs[3].Parameter.Optional = true;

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
      // A missing model ends the solve quietly, with an empty message and no outputs.
      DA.GetData(0, ref gh_mod);
      if (gh_mod == null)
        return;

      // sources
      List<IGH_Goo> idGeos = new List<IGH_Goo>();
      if (!DA.GetDataList(2, idGeos))
        return;
      var lsources = new List<Line3>();
      Geometry.VicinityMesh vicin = new Geometry.VicinityMesh(gh_mod.Value);
      // Each item is tried as a line first, then as a point. A point with no intersection line
      // found nearby is skipped silently. Any other item stops the solve with an Error before any
      // output is set.
      foreach(IGH_Goo geo in idGeos)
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
      DA.GetData(3, ref dLMETER);
      // The sign test below acts on the converted value, the count on the input value.
      double dL = convM.toBase(dLMETER);

      // max. angular deviation between segments
      double dA = default_dAtol;
      DA.GetData(4, ref dA);
      dA = Utils.ToRad(dA);

      // The segment cap comes from the INI setting, with 500 as the fallback. A negative Seg-L
      // overrides it with the truncated magnitude of the input, so -3.7 gives 3.
      int maxSeg = INIReader.Instance().asInt("maximum_mesh_lines_per_element", 500);
      if (dL < 0)
        maxSeg = (int)(-dLMETER);

      // position on layer '0' at which stress is considered
      double layer_pos = default_layer_pos;
      // The layer position is handed to the solver exactly as entered. When the optional input is
      // empty, the default of 0 is used.
      DA.GetData(1, ref layer_pos);

      // calculate lines
      Model mod = gh_mod.Value;
      List<List<List<List<Line3>>>> res = null;
      try
      {
        // This solver takes the layer position and the sources first, and the superimposed
        // load-case results last, unlike the moment solver's argument order.
        PrincipalStressLines.solve(mod,layer_pos, lsources, dL, dA, maxSeg, gh_mod.Value.lc_super_model_results, out res);
      }
      catch (Exception thr)
      {
        // Any exception from the solver becomes an Error that names the iteration, and both line
        // outputs stay unset.
        msg = @"Model of iteration #" + DA.Iteration + @": " + thr.Message;
        level = GH_RuntimeMessageLevel.Error;
        return;
      }

      // convert output
      List<DataTree<GH_Line>> dtrees = new List<DataTree<GH_Line>>{ new DataTree<GH_Line> (), new DataTree<GH_Line>() };
      for (int i = 0; i < 2; ++i)
      {
        // Each branch path is output 0's target path extended by j and k. Target path {1} with j =
        // 0 and k = 3 gives {1;0;3}.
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

      DA.SetData(0,new GH_Model(mod));
      DA.SetDataTree(1, dtrees[0]);
      DA.SetDataTree(2, dtrees[1]);
    }

    /// <summary>
    /// These defaults apply to empty optional inputs: layer position 0, 0.5 in the displayed length
    /// unit, and 5 degrees.
    /// </summary>
    private static int default_layer_pos = 0;
    private static double default_dLtol = .5;
    private static double default_dAtol = 5;
  }
}
