/*
 * Returns support reaction forces, moments, support planes and their sums for one chosen load
 * case, converted to kN and kNm. SolveInstance stores the model's load_ids in load_case_options,
 * and BeforeSolveInstance pushes that list into value lists on input 1 before the next solution.
 * As a result, the dropdown offers the ids of the model seen in the previous solve. The chosen
 * case comes from GHUtils.ReadLCInput and goes to Reaction.solve. When rf has one outer entry, the
 * results are written as flat lists and single sum vectors; otherwise they are written as trees
 * and lists.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Models;
using Quadaria.Results;
using Quadaria.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Quadaria.GHopper.Results.Deprecated
{
  public class Component_Reaction_1_OBSOLETE
    : GH_Component
  {
    /// <summary>
    /// Written by SolveInstance and read by BeforeSolveInstance. It starts empty, so the first
    /// update offers no names, and after several input models it holds the ids of the last one
    /// solved.
    /// </summary>
    List<string> load_case_options = new List<string>();

    public Component_Reaction_1_OBSOLETE()
      : base
      (
          "Reaction Forces (CyveBex)"
        , "React"
        , "Returns reaction forces and moments at supports."
        , CategoryName.name()
        , SubCategoryName.results()
      )
    {
      // Setting Hidden turns off the preview of this component's outputs in the viewport.
      Hidden = true; // Sets the initial visibility of the component.
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{64A515C2-794B-4D5F-8E30-C562B6450F41}"); }
    }

    public override GH_Exposure Exposure // Overriding the Exposure property
    {
      get { return GH_Exposure.hidden; }//hide component
    }

    protected override Bitmap Icon
    {
      get { return Properties.Resources.ReactionForces; }
    }

    #region Input and output

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(
        GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddParameter
        (new Param_Model(),
        "Analyzed model",
        "Model",
        "Model with calculated displacements",
          GH_ParamAccess.item);
      pManager.AddGenericParameter
        ("Load-Case", "LCase",
          "Name of load-case for which to retrieve results."
          + " By default results for load-case '0' are retrieved.",
          GH_ParamAccess.item);
      // Leaving this input unconnected does not stop the solve, because ReadLCInput decides which
      // case applies then.
      Params.Input[1].Optional = true;
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(
        GH_Component.GH_OutputParamManager pManager)
    {
      UnitsConversionFactory scf = UnitsConversionFactory.Conv();
      UnitConversion fc = scf.kN();
      UnitConversion mc = scf.kNm();

      pManager.RegisterParam
        (new Param_Model(),
        "Analyzed model",
        "Model",
        "Model with calculated displacements");

      pManager.Register_VectorParam
        ("Reaction Forces " + fc.unitB, "RF",
          "Reaction forces " + fc.unitB + " at all supports. In case a" +
          " local coordinate system was used for defining the support" +
          " orientation, reactions are given in that system.");

      pManager.Register_VectorParam
        ("Reaction Moments " + mc.unitB, "RM",
          "Reaction moments " + mc.unitB +
          " at all supports. In case a local coordinate system was" +
          " used for defining the support orientation, reactions are" +
          " given in that system.");

      pManager.Register_PlaneParam
        ("Support Position", "Pos",
          "List of positions of the supports.");

      pManager.Register_VectorParam
        ("Sum of Reaction Forces " + fc.unitB,
          "SumRF",
          "Sum of reaction forces " + fc.unitB + " at all supports, " +
          "oriented according to the global coordinate system.");

      pManager.Register_VectorParam
        ("Sum of Reaction Moments " + mc.unitB, "SumRM",
          "Sum of reaction moments " + mc.unitB +
          " at all supports, oriented according to the global" +
          " coordinate system.");
    }

    #endregion

    // Update LoadCaseNames, if neccessary
    protected override void BeforeSolveInstance()
    {
      // Index 1 must match the Load-Case input registered above. Moving that input means changing
      // this index and the one in ExpandValueLists.
      ValueListUtils.updateValueLists
        (this, 1, load_case_options, null, GH_ValueListMode.DropDown);
    }

    // Add menu item for expanding the value lists
    protected override void AppendAdditionalComponentMenuItems(
        System.Windows.Forms.ToolStripDropDown menu)
    {
      base.AppendAdditionalComponentMenuItems(menu);
      // The menu entry calls ExpandValueLists, which works on the same input index.
      Menu_AppendItem(menu, "Expand ValueLists", ExpandValueLists);
    }

    #region Solve Instance

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      UnitsConversionFactory scf = UnitsConversionFactory.Conv();
      UnitConversion fc = scf.kN();
      UnitConversion mc = scf.kNm();

      /*
        * Update Model output
        */
      GH_Model ghModel = null;
      DA.GetData(0, ref ghModel);
      if (ghModel == null)
        return;
      // fe2model runs on the Clone result, which is also what output 0 returns.
      Model quadariaModel = ghModel.Value.Clone();
      quadariaModel.fe2model();
      // ToList stores a separate list of the ids, so later changes to load_ids do not alter the
      // stored options.
      this.load_case_options = quadariaModel
        .lc_combinator.load_ids.ToList();

      //inputs
      string lc_req_dp =
          GHUtils.ReadLCInput(1, DA, ghModel.Value.lc_combinator);

      // outputs
      List<Quadaria.Geometry.Plane3> rp;
      List<List<Quadaria.Geometry.Vector3>> rf;
      List<List<Quadaria.Geometry.Vector3>> rm;
      List<Quadaria.Geometry.Vector3> rf_sum;
      List<Quadaria.Geometry.Vector3> rm_sum;

      try
      {
        // Passes an empty node list in the slot where Component_Reaction_2_OBSOLETE passes indexes
        // read from its input. Reaction.solve alone decides which supports it reports for that
        // list.
        Reaction.solve
          (quadariaModel,
              lc_req_dp,
              new List<int>(),
              out rp,
              out rf,
              out rm,
              out rf_sum,
              out rm_sum);
      }
      catch (Exception ex)
      {
        string msg = "Model of iteration #" + DA.Iteration + ": " + ex.Message;
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, msg);
        return;
      }

      // output assignment
      DA.SetData(0, new GH_Model(quadariaModel)); // we need a copy
      // Support planes go to output 3 unchanged, since it is registered as a plane parameter. This
      // step does not depend on the branch below.
      DA.SetDataList(3, ToGH.Values(rp)); // output planes in gh format

      // output force and moment vectors in gh format
      if (rf.Count == 1)
      {
        DA.SetDataList
          (1, ToGH.Values(fc.toUnit(rf[0])));
        DA.SetDataList
          (2, ToGH.Values(mc.toUnit(rm[0])));

        // output total forces and total moments at supports
        DA.SetData
          (4, new GH_Vector
                (ToRhino.Convert(fc.toUnit(rf_sum[0]))));
        DA.SetData
          (5, new GH_Vector
                (ToRhino.Convert(mc.toUnit(rm_sum[0]))));
      }
      else
      {
        // output force and moment vectors in gh format
        GH_Path path = DA.ParameterTargetPath(0);
        // Nested results go out as trees rooted at the target path of input 0, with their branch
        // layout set by ToGH.Values. The sums stay one vector per outer entry.
        DA.SetDataTree(1, ToGH.Values(fc.toUnit(rf),path));
        DA.SetDataTree(2, ToGH.Values(mc.toUnit(rm), path));
        // output total forces and total moments at supports
        DA.SetDataList(4, ToGH.Values(fc.toUnit(rf_sum)));
        DA.SetDataList(5, ToGH.Values(mc.toUnit(rm_sum)));
      }
    }
    #endregion

    #region EventHandlers

    private void ExpandValueLists(Object sender, EventArgs e)
    {
      ValueListUtils.expandValueList
        (this, 1, GH_ValueListMode.DropDown, null);
      // Recomputes the solution so the expanded value list feeds input 1 right away.
      ExpireSolution(true);
    }
    #endregion

  }
}
