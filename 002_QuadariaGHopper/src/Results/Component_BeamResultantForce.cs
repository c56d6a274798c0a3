/*
 * Computes the largest axial force, resultant shear and resultant bending moment per beam on a
 * clone of an analyzed model, by calling BeamResultantForces.solve. Probing is set either by a
 * maximum spacing converted to base length units or by a count of points per element. The three
 * returned nested lists go into data trees sharing one branch layout, converted to kN or kNm. As
 * in the other result components, load-case ids from the last solve feed the value lists on input
 * 2, and solver exceptions end the solve with a runtime error.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

using Quadaria.CrossSections;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Geometry;
using Quadaria.Loads;
using Quadaria.Utilities;
using Quadaria.Models;
using Quadaria.Results;
using Quadaria.Supports;

namespace Quadaria.GHopper.Results
{
  public class Component_BeamResultantForce : GH_Component
  {
    /// <summary>
    /// Holds the load ids of the last solved model. The value-list update before each solve and the
    /// context-menu expansion both use it.
    /// </summary>
    List<string> load_case_options = new List<string> { };
    
    public Component_BeamResultantForce()
      : base(
          "Beam Resultant Forces (CyveBex)", "B-Res-Force",
          "Retrieves maximum resultant section forces for all beam elements of the model.", 
          CategoryName.name(),
          SubCategoryName.results())
    {
      this.Hidden = true;
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{375431C1-5442-4931-ABC9-B7D778646862}"); }
    }

    public override GH_Exposure Exposure => GH_Exposure.hidden;

    protected override System.Drawing.Bitmap Icon => Properties.Resources.ResultantSectionForces;
    
    static readonly string default_beamId = string.Empty;
    /// <summary>
    /// A default of -1 for maxL passes through the unit conversion and is handed to the solver
    /// unchanged in meaning. The input description says a supplied maxL can overrule NRes.
    /// </summary>
    static readonly double default_results_dist = -1.0;
    static readonly int default_results_n = 3;

    /// <summary>
    /// Inputs are read by index 0 to 4 in SolveInstance, and index 2 is the one the value-list
    /// helpers address.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      UnitConversion m = UnitsConversionFactory.Conv().m();
      pManager.AddParameter(
        new Quadaria.GHopper.Models.Param_Model(),
        "Analyzed model", "Model",
        "Model with calculated displacements",
        GH_ParamAccess.item);
      // The empty-string default gives the list one item when nothing is connected.
      // GHUtils.ReadElemIDInput then receives that item.
      pManager.AddTextParameter(
        "Beam identifiers", "BeamIds",
        "Identifiers of beams for which to retrieve results. By default all beams are included.",
        GH_ParamAccess.list, default_beamId);
      Params.Input[1].Optional = true;
      pManager.AddGenericParameter(
        "Load case", "LCase",
        "Name of load-case for which to retrieve results. By default results for all load cases"
        + " are retrieved.",
        GH_ParamAccess.item);
      Params.Input[2].Optional = true;
      pManager.AddNumberParameter(
        "Maximum probing distance " + m.unitB, "maxL", 
        "Maximum distance " + m.unitB + 
        " between probing points for calculating the maximum resultants.",
        GH_ParamAccess.item, default_results_dist);
      Params.Input[3].Optional = true;
      pManager.AddIntegerParameter(
        "Number of probing points per element", "NRes",
        "Number of probing points per beam element for calculating the maximum resultants." +
        " Can be overruled when providing a value for maxL.", 
        GH_ParamAccess.item, default_results_n);
      Params.Input[4].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      UnitsConversionFactory gf = UnitsConversionFactory.Conv();
      UnitConversion kN = gf.kN();
      UnitConversion kNm = gf.kNm();
      // Output order matters: SetDataTree below puts M at index 2 and V at index 3.
      pManager.RegisterParam(
        new Param_Model(), 
        "Analyzed model", "Model", 
        "Model with calculated displacements");
      pManager.Register_DoubleParam(
        "Normal Force " + kN.unitB, "N",
        "Largest axial forces N " + kN.unitB + " of all elements of all load-cases."
        + " \nN: Compressive forces < 0; tensile forces > 0. "
        + "\nN is calculated at NPoi points along the element. "
        + "For N the one which is the larger by absolute value is returned.\n"
        + "Path structure: Load-case/Beam.");
      pManager.Register_DoubleParam(
        "Resultant bending moment " + kNm.unitB, "M",
        "Largest resultant moment M " + kNm.unitB + " of all elements of all load-cases."
        + " \n"
        + "M: the largest resultant value of the in-cross-section moments My and Mz "
        + "\n"
        + "M is calculated at NPoi points along the element.\n"
        + "Path structure: Load-case/Beam.");
      pManager.Register_DoubleParam(
        "Resultant shear force " + kN.unitB, "V",
        "Largest resultant shear force V " + kN.unitB + " of all elements of all load-cases."
        + " \n"
        + "V: the resultant value of the in-cross-section shear forces Vy and Vz "
        + "\n"
        + "V is calculated at NPoi points along the element.\n"
        + "Path structure: Load-case/Beam.");
    }

    protected override void BeforeSolveInstance()
    {      
      // Fills value lists connected to input 2 (LCase) with the ids stored by the previous solve.
      ValueListUtils.updateValueLists(this, 2, load_case_options);
    }

    protected override void AppendAdditionalComponentMenuItems(System.Windows.Forms.ToolStripDropDown menu)
    {
      base.AppendAdditionalComponentMenuItems(menu);
      Menu_AppendItem(menu, "Expand ValueLists", this.ExpandValueLists);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      UnitsConversionFactory gf = UnitsConversionFactory.Conv();
      UnitConversion m = gf.m();
      UnitConversion kN = gf.kN();
      UnitConversion kNm = gf.kNm();

      GH_Model gh_mdl = null;
      DA.GetData(0, ref gh_mdl);
      if (gh_mdl == null)
        return;

      // Stored before cloning, so the menu and the value lists follow the incoming model.
      load_case_options = gh_mdl.Value.lc_combinator.load_ids.ToList();

      Model mdl = gh_mdl.Value.Clone();
      // fe2model runs on the clone, which is also the model put on output 0.
      mdl.fe2model();
      
      // Unlike the beam-forces component, only text identifiers are read here, not Guids.
      List<string> jArr = GHUtils.ReadElemIDInput(1, DA);
      
      var lcase = GHUtils.ReadLCInput(2, DA, gh_mdl.Value.lc_combinator);
      
      double maxL = default_results_dist;
      DA.GetData(3, ref maxL);
      // maxL arrives in display length units and is converted to base units before solving. For
      // example, with display units in centimetres, 50 would become 0.5 in base meters.
      maxL = m.toBase(maxL);
      
      int nRes = default_results_n;
      // If input 4 is empty, GetData leaves nRes at its default of 3.
      DA.GetData(4, ref nRes);
      
      List<List<double>> out_N;
      List<List<double>> out_V;
      List<List<double>> out_M;
      try
      {
          // All three out lists are indexed in parallel below, so the solver must return them with
          // the same outer count.
          BeamResultantForces.solve(mdl, jArr, lcase, maxL, nRes, out out_N, out out_V, out out_M);
      }
      catch (Exception e)
      {
        // The returns skip every SetData call, so this iteration leaves its outputs empty.
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Model of iteration #{DA.Iteration.ToString()}: {e.Message}");
        return;
      }


      DataTree<double> dataTree = new DataTree<double>();
      DataTree<double> dataTree2 = new DataTree<double>();
      DataTree<double> dataTree3 = new DataTree<double>();


      // The branch base is input 0's target path plus the iteration index, so each solved model
      // gets its own sub-tree. For example, target {0} in iteration 1 with outer index 2 gives
      // branch {0;1;2}.
      GH_Path path2 = DA.ParameterTargetPath(0).AppendElement(DA.Iteration);
      for (int i = 0; i < out_N.Count; i++)
      {
        var path = path2.AppendElement(i);
        foreach (double num in out_N[i])
        {
          // Forces are converted with kN, and moments further down with kNm.
          dataTree.Add(kN.toUnit(num), path);
        }
        foreach (double num in out_V[i])
        {
          dataTree2.Add(kN.toUnit(num), path);
        }
        foreach (double num in out_M[i])
        {
          dataTree3.Add(kNm.toUnit(num), path);
        }
      }
      DA.SetData(0, (new GH_Model(mdl)));
      DA.SetDataTree(1, dataTree);
      // out_M feeds output 2 (M) and out_V feeds output 3 (V), matching the registration order.
      DA.SetDataTree(2, dataTree3);
      DA.SetDataTree(3, dataTree2);
    }

    private void ExpandValueLists(object sender, EventArgs e)
    {
      ValueListUtils.expandValueList(this, 2, Grasshopper.Kernel.Special.GH_ValueListMode.DropDown, load_case_options);
      // The recompute reruns the solve with the expanded value list on input 2.
      ExpireSolution(recompute: true);
    }
  }
}
