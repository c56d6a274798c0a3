/*
 * Returns support reactions for a chosen set of nodes and one load case, with the node selection
 * on input 1 and the load case on input 2. SolveInstance prepares the model with Clone and
 * fe2model, and resolves the selection against it through GHUtils.ReadNodeIndexList. It reads the
 * load case through ReadLCInput and passes both to Reaction.solve. load_case_options is filled
 * from the model's load_ids during SolveInstance and pushed into value lists on input 2 by
 * BeforeSolveInstance before the next solution. Support positions are returned as plane origins,
 * and forces and moments are converted to kN and kNm.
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
  public class Component_Reaction_2_OBSOLETE
    : GH_Component
  {
    /// <summary>
    /// Written by SolveInstance and read by BeforeSolveInstance. It starts empty, so the first
    /// update has no load-case names to offer.
    /// </summary>
    List<string> load_case_options = new List<string>();

    public Component_Reaction_2_OBSOLETE()
      : base
      (
          "Reaction Forces (CyveBex)"
        , "React"
        , "Returns reaction forces and moments at supports."
        , CategoryName.name()
        , SubCategoryName.results()
      )
    {
      Hidden = true; // Sets the initial visibility of the component.
    }

    public override Guid ComponentGuid
    {
      // Guid parses this form without braces. Saved definitions find the component by this value,
      // so it must not change.
      get { return new Guid("AE37A32F-8707-4402-A0AE-9C1035A0972A"); }
    }

    public override GH_Exposure Exposure // Overriding the Exposure property
    {
      get { return GH_Exposure.hidden; } //hide component
    }

    protected override Bitmap Icon
    {
      get { return Properties.Resources.ReactionForces; }
    }

    #region Input and Output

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
        ("Positions|Indexes", "Pos|Inds",
          "Input of indexes or coordinates of nodes for which to retrieve the" +
          " support reactions. In case of no input all support reactions" +
          " will be retrieved.", GH_ParamAccess.list);
      // Optional, so only a model needs to be connected. ReadNodeIndexList turns whatever arrives
      // here into the node list.
      Params.Input[1].Optional = true;

      pManager.AddGenericParameter
        ("Load-Case", "LCase",
          "Name of load-case for which to retrieve results."
          + " By default results for load-case of index 0 are retrieved.",
          GH_ParamAccess.item);
      // Optional as well. ReadLCInput decides which load case applies when nothing is connected.
      Params.Input[2].Optional = true;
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
          "Reaction forces " + fc.unitB +
          " at all supports. In case a local coordinate system was used" +
          " for defining the support orientation, reactions are given" +
          " in that system.");

      pManager.Register_VectorParam
        ("Reaction Moments " + mc.unitB, "RM",
          "Reaction moments " + mc.unitB +
          " at all supports. In case a local coordinate system was used" +
          " for defining the support orientation, reactions are given" +
          " in that system.");

      pManager.Register_VectorParam
        ("Support Position", "Pos",
          "List of positions of the supports.");

      pManager.Register_VectorParam
        ("Sum of Reaction Forces " + fc.unitB,
          "SumRF",
          "Sum of reaction forces " + fc.unitB +
          " at all supports, oriented according to the global" +
          " coordinate system.");

      pManager.Register_VectorParam
        ("Sum of Reaction Moments " + mc.unitB,
        "SumRM",
        "Sum of reaction moments " + mc.unitB +
        " at all supports, oriented according to the global" +
        " coordinate system.");
    }
    #endregion

    // Update LoadCaseNames, if neccessary
    protected override void BeforeSolveInstance()
    {
      // Index 2 must match the Load-Case input. With the node selection occupying input 1, using
      // index 1 here would attach value lists to the wrong input.
      ValueListUtils.updateValueLists
        (this, 2, load_case_options, null, GH_ValueListMode.DropDown);
    }

    protected override void AppendAdditionalComponentMenuItems(
              System.Windows.Forms.ToolStripDropDown menu)
    {
      base.AppendAdditionalComponentMenuItems(menu);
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
      Model quadariaModel = ghModel.Value.Clone();
      quadariaModel.fe2model();
      // ToList stores a separate list of the ids, which BeforeSolveInstance pushes into the
      // dropdown before the next solution.
      load_case_options = quadariaModel.lc_combinator.load_ids.ToList();

      //inputs
      List<int> reqNodes;
      string lc_req_dp;

      try
      {
        // Positions or indexes are resolved against the model after fe2model. If this fails, a
        // warning is raised without the iteration prefix used for solve errors, and no output is
        // set.
        reqNodes = GHUtils.ReadNodeIndexList(1, DA, quadariaModel);
      }
      catch (Exception ex)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, ex.Message);
        return;
      }
      // This reads from ghModel.Value.lc_combinator, not from the lc_combinator of the model
      // returned by Clone.
      lc_req_dp = GHUtils.ReadLCInput
          (2, DA, ghModel.Value.lc_combinator);

      // outputs
      List<Quadaria.Geometry.Plane3> rp;
      List<List<Quadaria.Geometry.Vector3>> rf;
      List<List<Quadaria.Geometry.Vector3>> rm;
      List<Quadaria.Geometry.Vector3> rf_sum;
      List<Quadaria.Geometry.Vector3> rm_sum;

      try
      {
        Reaction.solve
          (quadariaModel,
              lc_req_dp,
              reqNodes,
              out rp,
              out rf,
              out rm,
              out rf_sum,
              out rm_sum);
      }
      catch (Exception ex)
      {
        // The iteration number in the message shows which incoming model made solve fail.
        string msg = "Model of iteration #" + DA.Iteration + ": " + ex.Message;
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, msg);
        return;
      }

      DA.SetData(0, new GH_Model(quadariaModel));
      // Output 3 is registered as a vector parameter, so only each support plane's Origin is
      // passed on, not the full plane.
      DA.SetDataList
        (3, ToGH.Values(rp.Select(ori => ori.Origin).ToList()));

      // Exactly one outer entry in rf gives flat lists and single sum vectors. Any other count is
      // written as trees and a list of sums.
      if (rf.Count == 1)
      {
        DA.SetDataList(1, ToGH.Values(fc.toUnit(rf[0])));
        DA.SetDataList(2, ToGH.Values(mc.toUnit(rm[0])));

        DA.SetData(4, new GH_Vector
          (ToRhino.Convert(fc.toUnit(rf_sum[0]))));
        DA.SetData(5, new GH_Vector
          (ToRhino.Convert(mc.toUnit(rm_sum[0]))));
      }
      else
      {
        // Appending the iteration index keeps trees from different models apart. For example,
        // target path {0} in iteration 1 gives root {0;1}.
        GH_Path path = DA.ParameterTargetPath(0).AppendElement(DA.Iteration);
        DA.SetDataTree(1, ToGH.Values(fc.toUnit(rf), path));
        DA.SetDataTree(2, ToGH.Values(mc.toUnit(rm), path));

        // Sums stay flat, with one vector per outer entry of rf_sum and rm_sum.
        DA.SetDataList(4, ToGH.Values(fc.toUnit(rf_sum)));
        DA.SetDataList(5, ToGH.Values(mc.toUnit(rm_sum)));
      }
    }
    #endregion

    #region EventHandlers

    private void ExpandValueLists(Object sender, EventArgs e)
    {
      ValueListUtils.expandValueList
        (this, 2, GH_ValueListMode.DropDown, null);
      // Recomputes the solution so the expanded value list feeds input 2 right away.
      ExpireSolution(true);
    }
    #endregion
  }
}
