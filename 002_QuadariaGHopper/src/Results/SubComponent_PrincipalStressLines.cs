/*
 * Computes principal stress lines on shells as one sub-component of a switcher. It registers the
 * LayerPos, Sources, Seg-L and dA inputs and two line outputs, reads the model and load case, and
 * turns each source into a line crossing the shell, using a VicinityMesh of the model for points.
 * The lines and tolerances go to PrincipalStressLines.solve under an LCSuperPosition of the chosen
 * load case. The returned nested lists, one per principal direction, become two data trees.
 * Problems are handed back through msg and level rather than thrown, and the model is passed on to
 * the Model output.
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
    SubComponent_PrincipalStressLines : SubComponent
  {
    public override string
      name()
    {
      // The host picks the first sub-component whose name equals the selected unit's name, so this
      // string has to stay distinct among its siblings.
      return (@"PrincStress");
    }

    public override string
      display_name()
    {
      return (@"PrincStress");
    }

    public override void
      registerEvaluationUnits(EvaluationUnitManager mngr)
    {
      EvaluationUnit unit = new EvaluationUnit(name(), display_name(),
        "Returns principal stress lines at intersection point of given line with shell." +
        " Load-cases get superimposed as defined in the nearest upstream ModelView-component.",
        null)
      {
        Icon = Properties.Resources.PrincipalShellStressStrainLines
      };

      mngr.RegisterUnit(unit);

      // Supplies the length unit label used in the Seg-L name and description.
      UnitConversion uc = UnitsConversionFactory.Conv().m();

      // input parameter LayerPos is optional and has a default
      unit.RegisterInputParam(new Param_Number(), "Layer Position", "LayerPos",
        "Position on layer '0' for which stresses/strains shall be calculated. -1 designates the lower," +
        " +1 the upper side of the shell.",
        GH_ParamAccess.item,
        new GH_Number(default_layer_pos));
      // Unit inputs are indexed within the unit: local 0 is LayerPos, which becomes component
      // index 2 after Model and LCase.
      unit.Inputs[0].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_GenericObject(), "List of sources of principal stress lines (Lines|Points)", "Sources",
        "List of lines that intersect the shell or points close to it that define the source" +
        " of a principal stress line.",
        GH_ParamAccess.list);
      
      unit.RegisterInputParam(new Param_Number(), "Segment Length " + uc.unitB, "Seg-L",
        "Approximate length of the segments of the stream lines "
        + uc.unitB + ". A negative value means that only INT(-'Seg-L') segments are drawn.",
        GH_ParamAccess.item,
        new GH_Number(default_dLtol));
      // Local index 2 is Seg-L, which is component index 4.
      unit.Inputs[2].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Number(), "dA [deg]", "dA",
        "Approximate maximum angle between the segments of the stream lines [deg].",
        GH_ParamAccess.item,
        new GH_Number(default_dAtol));
      unit.Inputs[3].Parameter.Optional = true;

      unit.RegisterOutputParam(new Param_Line(), "Lines1",
        "Lines1","Pairs of lines tangent to the first principal direction." +
        " They meet pairwise at the intersection point.");

      unit.RegisterOutputParam(new Param_Line(), "Lines2",
        "Lines2","Pairs of lines tangent to the second principal direction. "+
        "They meet pairwise at the intersection point.");
    }

    public override void
      BeforeSolveInstance(GH_Component component)
    {
      // Refreshes the host's LCase drop-down from the load ids this sub-component recorded in its
      // last solve.
      ValueListUtils.updateValueLists(component, indxLoadCaseInp, load_case_options, null
        , GH_ValueListMode.DropDown);
    }

    public override void
      SolveInstance(IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level)
    {
      msg = string.Empty;
      // Warning is only a default and is reported only when msg gets set as well.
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

      foreach( IGH_Goo goo in SourceGoos)
      {
        Point3 pt = new Point3();
        Line3 ln = new Line3();
        // A line is tried first, so a value that converts to both is used as a line.
        if( GHUtils.convert(goo,ref ln))
        {
          lLines.Add(ln);
        }
        else if (GHUtils.convert(goo, ref pt))
        {
          // A point adds a line only when the vicinity mesh yields one; otherwise the point is
          // skipped without a message.
          if(vmesh.IntersectionLine(pt,out ln))
          {
            // intersection of orthogonal to the closest element face form point pt
            lLines.Add(ln);
          }
        }
        else
        {
          // One unconvertible source aborts the whole iteration with an Error.
          msg = "Value " + DA.Iteration + ": Input plug " + "Source" +
            ": could not convert value to point or line.";
          level = GH_RuntimeMessageLevel.Error;
          return;
        }
      }

      double dLtol = default_dLtol;
      DA.GetData(indxDLSource, ref dLtol);
      // The raw value is kept because the negative-count rule below must read it in the user's own
      // units.
      double dLinput = dLtol;
      dLtol = uc.toBase(dLtol);

      double dAtol = default_dAtol;
      DA.GetData(indxDASource, ref dAtol);
      // For example, the default 5 degrees becomes about 0.0873 rad.
      dAtol = Utils.ToRad(dAtol);

      // Upper bound on points read from the settings, with 500 passed as the fallback.
      int max_pts = INIReader.Instance().asInt(
        "maximum_mesh_lines_per_element", 500);

      // A negative Seg-L becomes a count: -12.7 gives max_pts = 12, because the cast truncates.
      if (dLtol < 0.0)
        max_pts = (int)(-dLinput);

      double layer_pos = default_layer_pos;
      DA.GetData(indxResultsPosInp, ref layer_pos);

      Model model = gH_Model.Value;
      List<List<List<List<Line3>>>> res_values;
      try
      {
        // calculate the stream lines
        PrincipalStressLines.solve(
          model, layer_pos, lLines, dLtol, dAtol, max_pts,
          new LCSuperPosition(lc_name), out res_values);
      }
      catch (Exception e)
      {
        // Any solver exception becomes an Error tagged with the iteration number, and no outputs
        // are set.
        msg = "Model of iteration #" + DA.Iteration + ": " + e.Message;
        level = GH_RuntimeMessageLevel.Error;
        return;
      }

      // Create two output lists with tripple nested lists
      // each containing the same number of lines in the same order
      var lGHLines = new List<DataTree<GH_Line>>(); //2

      // where to store the results in the data tree of the output parameter
      GH_Path tPath = DA.ParameterTargetPath(indxResults1Out);

      // res_values is indexed [direction][j][k][line], and both directions are read, so it needs
      // at least two entries; both trees are built under the target path of Lines1.
      for( int idir=0; idir<2; idir++)
      {
        // create a Grasshopper data tree out of res_values
        lGHLines.Add(new DataTree<GH_Line>());
        
        for ( int jElems=0; jElems<res_values[idir].Count; jElems++)
        {
          // Each line lands on path target;j;k, so target {0} with j = 1 and k = 2 gives {0;1;2}.
          var pElems = tPath.AppendElement(jElems);
          for ( int kLPs=0; kLPs<res_values[idir][jElems].Count; kLPs++)
          {
            var pLPs = pElems.AppendElement(kLPs);
            for(int iLns=0; iLns<res_values[idir][jElems][kLPs].Count;iLns++)
            {
              // only one line per pClines, because the TD triples need those anyway
              lGHLines[idir].Add(new GH_Line(ToRhino.Convert(res_values[idir][jElems][kLPs][iLns])), pLPs);
            }
          }
        }
      }

      DA.SetData(indxModelOut, new GH_Model(model));
      DA.SetDataTree(indxResults1Out, lGHLines[0]);
      DA.SetDataTree(indxResults2Out, lGHLines[1]);
      return;
    }
    
    
    // Default load case input
    private List<string> load_case_options = new List<string>() { };

    // Input and output indexes
    private const int
      indxModelIn = 0,
      indxLoadCaseInp = 1,
      indxResultsPosInp = 2,
      indxSourceInp = 3,
      indxDLSource = 4,
      indxDASource = 5;

    private const int
      indxModelOut = 0,
      indxResults1Out = 1,
      indxResults2Out = 2;

    // Default values
    private static int default_layer_pos = 0;
    /// <summary>
    /// Default Seg-L in the user's length unit, converted by toBase like any entered value.
    /// </summary>
    private static double default_dLtol = 0.5;
    /// <summary>
    /// Default dA in degrees.
    /// </summary>
    private static double default_dAtol = 5.0;
  }
}
