/*
 * Computes transverse shear lines on shells as one sub-component of a switcher. It registers the
 * Sources, Seg-L and dA inputs and a single line output, reads the model and load case, and
 * converts each source into a line crossing the shell, using a VicinityMesh for points.
 * TransverseShearLines.solve receives these lines with the tolerances and an LCSuperPosition of
 * the load case. Its three-level nested result becomes one data tree. Failures are handed back
 * through msg and level for the host to report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Geometry;
using Quadaria.Loads.Combinations;
using Quadaria.Models;
using Quadaria.Results;
using Quadaria.Utilities;

namespace Quadaria.GHopper.Results
{
  public class
    SubComponent_TransverseShearLines : SubComponent
  {
    public override string
      name()
    {
      // The host selects this sub-component when the chosen unit's name equals this string.
      return (@"TransverseShear");
    }

    public override string
      display_name()
    {
      return (@"TransverseShear");
    }

    public override void
      registerEvaluationUnits(EvaluationUnitManager mngr)
    {
      EvaluationUnit unit = new EvaluationUnit(name(), display_name(),
        "Returns transverse shear lines at intersection point of given line with shell."+
        " The considered load-case is that set at the nearest upstream ModelView-component.",
        null)
      {
        Icon = Properties.Resources.PrincipleMomentLines
      };

      mngr.RegisterUnit(unit);

      UnitConversion uc = UnitsConversionFactory.Conv().m();

      // this subcomponent does not use input parameter LayerPos

      unit.RegisterInputParam(new Param_GenericObject(), "List of sources of force flow lines (Lines|Points)", "Sources",
        "List of lines that intersect the shell or points close to it that define the source" +
        " of a principal moment line.",
        GH_ParamAccess.list);

      unit.RegisterInputParam(new Param_Number(), "Segment Length " + uc.unitB, "Seg-L",
        "Approximate length of the segments of the principal moment lines "
        + uc.unitB + ". A negative value means that only INT(-'Seg-L') segments are drawn.",
        GH_ParamAccess.item,
        new GH_Number(default_dLtol));
      // Local index 1 is Seg-L; with Model and LCase ahead of it, that is component index 3,
      // matching indxDLSource.
      unit.Inputs[1].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Number(), "dA [deg]", "dA",
        "Approximate maximum angle between the segments of the principal moment lines [deg].",
        GH_ParamAccess.item,
        new GH_Number(default_dAtol));
      // Local index 2 is dA, which is component index 4.
      unit.Inputs[2].Parameter.Optional = true;

      unit.RegisterOutputParam(new Param_Line(), "Lines",
        "Lines", "Lines tangent to the transverse shear direction.");
    }

    public override void
      BeforeSolveInstance(GH_Component component)
    {
      ValueListUtils.updateValueLists(component, indxLoadCaseInp, load_case_options, null
        , GH_ValueListMode.DropDown);
    }

    public override void
      SolveInstance(IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level)
    {
      msg = string.Empty;
      // The level matters only if msg is set.
      level = GH_RuntimeMessageLevel.Warning;

      UnitConversion uc = UnitsConversionFactory.Conv().m();

      GH_Model gH_Model = null;
      DA.GetData(indxModelIn, ref gH_Model);
      if (gH_Model == null)
        return;

      load_case_options = gH_Model.Value.lc_combinator.load_ids.ToList();

      string lc_name
        = GHUtils.ReadLCInput(indxLoadCaseInp, DA, gH_Model.Value.lc_combinator);

      List<IGH_Goo> SourceGoos = new List<IGH_Goo>();

      // If the Sources read fails, the iteration ends with no outputs set.
      if (!DA.GetDataList(indxSourceInp, SourceGoos))
        return;

      // convert to lines and points to lines
      List<Line3> lLines = new List<Line3>();
      VicinityMesh vmesh = new VicinityMesh(gH_Model.Value);

      foreach (IGH_Goo goo in SourceGoos)
      {
        Point3 pt = new Point3();
        Line3 ln = new Line3();
        // Lines take priority over points when a value converts to both.
        if (GHUtils.convert(goo, ref ln))
        {
          lLines.Add(ln);
        }
        else if (GHUtils.convert(goo, ref pt))
        {
          // Points that yield no intersection line are dropped without a message.
          if (vmesh.IntersectionLine(pt, out ln))
          {
            // intersection of orthogonal to the closest element face form point pt
            lLines.Add(ln);
          }
        }
        else
        {
          // Any unconvertible source aborts the iteration with an Error.
          msg = "Value " + DA.Iteration + ": Input plug " + "Source" +
            ": could not convert value to point or line.";
          level = GH_RuntimeMessageLevel.Error;
          return;
        }
      }

      double dLtol = default_dLtol;
      DA.GetData(indxDLSource, ref dLtol);
      // Kept unconverted so that a negative Seg-L gives a count in the number the user typed.
      double dLtolInput = dLtol;
      dLtol = uc.toBase(dLtol);

      double dAtol = default_dAtol;
      DA.GetData(indxDASource, ref dAtol);
      // For example, the default 5 degrees becomes about 0.0873 rad.
      dAtol = Utils.ToRad(dAtol);

      int max_pts = INIReader.Instance().asInt(
        "maximum_mesh_lines_per_element", 500);

      // Seg-L = -8 gives max_pts = 8; otherwise the limit from the settings key applies.
      if ( dLtol < 0.0)
        max_pts = (int) (-dLtolInput); 

      Model model = gH_Model.Value;
      List<List<List<Line3>>> res_cont;
      try
      {
        // calculate the stream lines
        TransverseShearLines.solve(model, new LCSuperPosition(lc_name),
          lLines, dLtol, dAtol,max_pts, out res_cont);
      }
      catch (Exception e)
      {
        // Solver exceptions become an Error tagged with the iteration number, and the outputs stay
        // unset.
        msg = "Model of iteration #" + DA.Iteration + ": " + e.Message;
        level = GH_RuntimeMessageLevel.Error;
        return;
      }

      // Create a Grasshopper data tree out of res_values
      var lClines = new DataTree<GH_Line>();

      // where to store the results in the data tree of the res_cont
      GH_Path tPath = DA.ParameterTargetPath(indxResultsOut);

      // res_cont is indexed [j][k][line], and each line goes under path target;j;k, so target {0}
      // with j = 3 and k = 1 gives {0;3;1}.
      for (int jElems = 0; jElems < res_cont.Count; jElems++)
      {
        var pElems = tPath.AppendElement(jElems);
        for (int kLPs = 0; kLPs < res_cont[jElems].Count; kLPs++)
        {
          var pLPs = pElems.AppendElement(kLPs);
          for (int iLns = 0; iLns < res_cont[jElems][kLPs].Count; iLns++)
          {
            // only one line per pClines, because the TD triples need those anyway
            lClines.Add(new GH_Line(ToRhino.Convert(res_cont[jElems][kLPs][iLns])), pLPs);
          }
        }
      }

      DA.SetData(indxModelOut, new GH_Model(model));
      DA.SetDataTree(indxResultsOut, lClines);
      return;
    }

    // Default load case input
    private List<string> load_case_options = new List<string>() { };

    // Input and output indexes
    private const int
      indxModelIn = 0,
      indxLoadCaseInp = 1,
      indxSourceInp = 2,
      indxDLSource = 3,
      indxDASource = 4;

    /// <summary>
    /// Output 0 passes the model on, and output 1 receives the line tree.
    /// </summary>
    private const int
      indxModelOut = 0,
      indxResultsOut = 1;

    // Default values
    private static double default_dLtol = 0.5;
    /// <summary>
    /// Default dA in degrees; the Seg-L default above is in the user's length unit.
    /// </summary>
    private static double default_dAtol = 5.0;
  }
}
