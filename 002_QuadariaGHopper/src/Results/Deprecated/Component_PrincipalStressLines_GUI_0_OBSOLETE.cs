using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Quadaria.Geometry;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.Models;
using Quadaria.Properties;
using Quadaria.Results;
using Quadaria.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Quadaria.GHopper.Results.Deprecated
{
  /// <summary>
  /// Hidden component that traces principal stress lines on shells from lines or points, with one
  /// output tree per principal direction.
  /// </summary>
  public class Component_PrincipalStressLines_GUI_0_OBSOLETE
    : GH_Component
  {
    /// <summary>
    /// Layer default 0, between the documented -1 (lower side) and +1 (upper side) of the shell.
    /// </summary>
    private static int default_layer_pos = 0;
    /// <summary>
    /// Default segment length, given in the unit of the length conversion and converted to base
    /// units in SolveInstance.
    /// </summary>
    private static double default_dLtol = 0.5;
    /// <summary>
    /// Default maximum angle in degrees; SolveInstance converts it to radians before solving.
    /// </summary>
    private static double default_dAtol = 5;

    public Component_PrincipalStressLines_GUI_0_OBSOLETE()
      : base
      (
          "Principal Stress Lines on Shells (CyveBex)"
        , "PStressLine"
        , "Returns principal stress lines at intersection point of given line with shell."
          + " Load-cases get superimposed as defined in the nearest upstream ModelView-component."
        , CategoryName.name()
        , SubCategoryName.results()
      )
    { }

    public override Guid ComponentGuid
    {
      // The GUID identifies this component in saved definitions, so changing it would break
      // existing files that use it.
      get { return new Guid("{370289F4-F1E0-42F7-8DDF-F95527BC6468}"); }
    }

    public override GH_Exposure Exposure // Overriding the Exposure property
    {
      get { return GH_Exposure.hidden; }//hide component
    }

    protected override Bitmap Icon
    {
      get { return Resources.PrincipalShellStressStrainLines; }
    }


    #region Input and output

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void
      RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      UnitConversion inputLengthConv =
          UnitsConversionFactory.Conv().m();
      /*
        * Quadaria model
        */
      pManager.AddParameter
        (new Param_Model(),
        "Analyzed model",
        "Model",
        "Model with calculated displacements",
          GH_ParamAccess.item);

      /*
       * Layer
       */
      pManager.AddNumberParameter
        (name: "Layer",
          nickname: "Layer",
          description: "Layer for which stresses/strains shall be calculated."
           + " -1 designates the lower, +1 the upper side of the shell.",
          access: GH_ParamAccess.item,
          defaultValue: default_layer_pos
        );

      // Index 1 is the Layer input, so the default layer applies when nothing is connected.
      Params.Input[1].Optional = true; // optional layer

      /*
       * Source of principal stream lines
       */
      pManager.AddGenericParameter
        (name: "List of sources of principal stress lines (Lines|Points)",
          nickname: "Sources",
          description: "List of lines that intersect the shell or"
          + " points close to it"
          + " that define the source of a principal stress line.",
          access: GH_ParamAccess.list
        );

      /*
       * Approximate segment length of the stream line
       */
      pManager.AddNumberParameter
        (name: "Segment Length",
          nickname: "Seg-L",
          description: "Approximate length of the segments of the stream lines "
            + inputLengthConv.unitB + ".",
          access: GH_ParamAccess.item,
          defaultValue: default_dLtol
        );

      /*
       * Approximate maximum angle between segments
       */
      pManager.AddNumberParameter
        (name: "dA",
          nickname: "dA",
          description:
            "Approximate maximum angle between the segments of the stream lines [deg].",
          access: GH_ParamAccess.item,
          defaultValue: default_dAtol
        );
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void
      RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      /*
       * FEM model
       */
      pManager.RegisterParam
        (new Param_Model(),
        "Analyzed model",
        "Model",
        "Model with calculated displacements");

      // Lines tangent to 1st principal stress lines
      pManager.Register_LineParam
        ("Lines1",
          "Lines1",
          "Pairs of lines tangent to the first principal direction."
          + " They meet pairwise at the intersection point.");

      // Lines tangent to 2nd principal stress lines
      pManager.Register_LineParam
        ("Lines2",
          "Lines2",
          "Pairs of lines tangent to the second principal direction."
          + " They meet pairwise at the intersection point.");
    }

    #endregion

    /// <summary>
    /// Solves the principal stress lines for each model and
    /// its given intersection lines.
    /// </summary>
    protected override void
      SolveInstance(IGH_DataAccess DA)
    {
      UnitConversion inputLengthConv = UnitsConversionFactory.Conv().m();

      /*
       * get Quadaria model
       */

      GH_Model ghModel = null;
      DA.GetData(0, ref ghModel);
      // Nothing is output without a model; the remaining inputs are not read.
      if (ghModel == null)
        return;

      /*
       * get list of source Goos - points or lines
       */
      List<IGH_Goo> source_goos = new List<IGH_Goo>();
      // An empty or failed source list ends the solve before the mesh is built.
      if (!DA.GetDataList(2, source_goos))
        return;

      /*
       * build VicinityMesh from Quadaria model
       */

      List<Line3> src_lines = new List<Line3>();
      // The mesh is built once and reused to project every point source.
      VicinityMesh vm = new VicinityMesh(ghModel.Value);

      /*
       * process each source Goo individually
       */
      foreach (IGH_Goo source_goo in source_goos)
      {
        // try to convert to kpoint or kline
        Point3 source = new Point3();
        Line3 ksrc_line = new Line3();

        // if source could be converted to kline
        // it is used directly as source line
        if (GHUtils.convert(source_goo, ref ksrc_line))
        {
          // Line sources go to the solver unchanged; only points need projecting.
          src_lines.Add(ksrc_line);
        }
        // if source could be converted to kpoint
        // project into closest mesh triangle and use intersection point info
        // as ksrc_line starting PointType
        else if (GHUtils.convert(source_goo, ref source))
        {
          // A point that cannot be projected onto the mesh is dropped silently and yields no
          // stress line.
          if (vm.IntersectionLine(source, out ksrc_line))
          {
            src_lines.Add(ksrc_line);
          }
        }
        else
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,
            "Value " + DA.Iteration.ToString()
            + ": Input plug Source: could not convert value to point or line."
            );
          // A single unconvertible source aborts the whole solve, so valid sources in the same
          // list produce no output either.
          return;
        }


      }


      /*
       * extract input paramters from UI
       */
      double dLtol = default_dLtol;
      DA.GetData(3, ref dLtol);
      // The segment length is entered in the display unit and converted to the base unit the
      // solver expects.
      dLtol = inputLengthConv.toBase(dLtol);
      double dAtol = default_dAtol;
      DA.GetData(4, ref dAtol);
      dAtol = Utils.ToRad(dAtol);
      int maxPoints =
        INIReader.Instance().asInt("maximum_mesh_lines_per_element", 500);
      double layer_pos = default_layer_pos;
      DA.GetData(1, ref layer_pos);

      Model model = ghModel.Value;

      /*
       * calculate principal stress lines
       */
      List<List<List<List<Line3>>>> principal_stress_lines;
      try
      {
        // The result is indexed [direction][source][line][segment]; the output loop below depends
        // on that order.
        PrincipalStressLines.solve
          (model: model,
          layer_pos: layer_pos,
          lines: src_lines,
          dLtol: dLtol,
          dAtol: dAtol,
          max_iter: maxPoints,
          lcSuperImp: ghModel.Value.lc_super_model_results,
          princ_lines_res: out principal_stress_lines);
      }
      catch (Exception e)
      {
        string msg =
          "Model of iteration #" + DA.Iteration.ToString() + ": " + e.Message;
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, msg);
        // Solver errors become warnings, and all outputs stay empty for this iteration.
        return;
      }

      /*
       * convert results to grasshopper
       */

      // two GH trees to hold Grasshopper output
      List<Grasshopper.DataTree<Grasshopper.Kernel.Types.GH_Line>> trees =
        new List<Grasshopper.DataTree<Grasshopper.Kernel.Types.GH_Line>>();

      // Pass all principal stress lines to output structure
      for (int iSt = 0; iSt < 2; ++iSt)
      {
        trees.Add(new Grasshopper.DataTree<Grasshopper.Kernel.Types.GH_Line>());
        // Branch paths extend the Model input's target path by source index, then by line index,
        // so each traced line gets its own branch.
        Grasshopper.Kernel.Data.GH_Path path = DA.ParameterTargetPath(0);
        for (int iSrc = 0;
          iSrc < principal_stress_lines[iSt].Count;
          ++iSrc)
        {
          Grasshopper.Kernel.Data.GH_Path path_src = path.AppendElement(iSrc);
          for (int iPr = 0;
            iPr < principal_stress_lines[iSt][iSrc].Count;
            ++iPr)
          {
            Grasshopper.Kernel.Data.GH_Path path_pr = path_src.AppendElement(iPr);
            for (
              int iSeg = 0;
              iSeg < principal_stress_lines[iSt][iSrc][iPr].Count;
              ++iSeg)
            {
              trees[iSt].Add
                (new Grasshopper.Kernel.Types.GH_Line
                   (ToRhino
                     .Convert(principal_stress_lines[iSt][iSrc][iPr][iSeg])),
                 path_pr);
            }
          }
        }
      }

      /*
       * assign output to grasshopper
       */
      DA.SetData(0, new GH_Model(model));
      // Index 0 of the result is the first principal direction and index 1 the second, matching
      // the Lines1 and Lines2 outputs.
      DA.SetDataTree(1, trees[0]);
      DA.SetDataTree(2, trees[1]);
    }
  }
}
