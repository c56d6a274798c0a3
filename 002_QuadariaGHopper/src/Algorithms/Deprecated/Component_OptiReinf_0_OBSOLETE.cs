/*
 * Grasshopper switcher component that sizes shell reinforcement through OptiReinf.solve. Four
 * fixed inputs are registered: model, element ids, group ids and target utilization. One
 * evaluation unit adds two optional material safety factors, which sit in a collapsed Settings
 * menu. SolveInstance calculates only when an evaluation unit is passed in. SolveInstance_ then
 * checks the licence and the model's readiness, reads the ids and factors, runs the solver, and
 * outputs the returned model, the solver message, the reinforcement mass, and per-load-case
 * displacements and energies converted to display units.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Quadaria.Algorithms;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Licenses;
using Quadaria.Models;
using Quadaria.Properties;
using Quadaria.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Quadaria.GHopper.Algorithms.Deprecated
{
  public class Component_OptiReinf_0_OBSOLETE : GH_SwitcherComponent
  {
    /// <summary>
    /// These statics are the fallbacks for unconnected inputs; the two gamma values are also the
    /// defaults shown on the unit's inputs.
    /// </summary>
    private static string default_elemId = string.Empty;
    private static double default_target_util = 1.0;
    private static double default_gammaMc = 1.5;
    private static double default_gammaMs = 1.15;

    public Component_OptiReinf_0_OBSOLETE()
        : base("Optimize Reinforcement (CyveBex)",
               "OptiReinf",
               "Selects optimum reinforcement for shells according to the approach proposed by Marti (see Marti, P., Dimensioning and detailing, in IABSE Colloquium Report, Vol 62, Stuttgart, Germany, 1991, pp. 411-443).",
               CategoryName.name(),
               SubCategoryName.algorithms())
    {
      Hidden = true;
    }

    public override Guid ComponentGuid => new System.Guid("{E97E6CEA-6460-4EED-9E9F-7CA8E4578658}");
    public override GH_Exposure Exposure => GH_Exposure.hidden;
    protected override Bitmap Icon => Resources.OptimizeReinforcement;

    /// <summary>
    /// The fixed inputs take indices 0 to 3; SolveInstance_ reads the unit's gammaMc and gammaMs at
    /// indices 4 and 5, after these.
    /// </summary>
    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      UnitsConversionFactory f = UnitsConversionFactory.Conv();

      pManager.AddParameter(new Param_Model(), "Model", "Model",
          "Model for which to optimize the reinforcement.",
          GH_ParamAccess.item);
      // Input 1 is generic and is converted to strings in SolveInstance_ with GHUtils.readStrings.
      pManager.AddGenericParameter("Elem Identifiers", "ElemIds",
          "List of identifiers of single elements that take part in cross section design. By default the whole structure is included.",
          GH_ParamAccess.list);
      Params.Input[1].Optional = true;
      pManager.AddTextParameter("Group Identifiers", "GroupIds",
          "List of identifiers of groups of elements that take part in cross section design and shall have uniform cross section. You can use the names of element sets and regular expressions for defining groups.",
          GH_ParamAccess.list);
      Params.Input[2].Optional = true;
      pManager.AddNumberParameter("Maximum utilization", "MaxUtil",
          "Target value of the element utilization. '1.0' means full utilization.",
          GH_ParamAccess.item,
          default_target_util);
      Params.Input[3].Optional = true;
    }
    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      UnitsConversionFactory u = UnitsConversionFactory.Conv();

      pManager.RegisterParam(new Param_Model(),
          "Model with optimized reinforcement", "Model", "Model with optimized reinforcement");
      pManager.Register_StringParam("Info", "Info", "Information regarding the reinforcement design process");
      pManager.Register_DoubleParam("Mass " + u.kg().unitB, "Mass", "Mass of reinforcement in " + u.kg().unitB);
      pManager.Register_DoubleParam("Maximum displacement " + u.m().unitB, "Disp", "Maximum displacement " + u.m().unitB + " of each load-case of the model at end-points and mid-points of elements");
      pManager.Register_DoubleParam("Elastic Energy " + u.kNm().unitB, "Energy", "Internal elastic energy " + u.kNm().unitB + " of each load-cases of the model");
    }
    protected override void RegisterEvaluationUnits(EvaluationUnitManager mngr)
    {
      // Registering the unit with the manager adds its inputs to the component, after the fixed
      // ones.
      EvaluationUnit plcroSec = new EvaluationUnit("Optimize Cross Section", "OptiCroSec", "Selects optimum cross sections for beams and shells in the model using EC3.", Resources.OptimizeReinforcement);
      mngr.RegisterUnit(plcroSec);

      // The GH_Number default supplies 1.5 when the plug is left unconnected, matching
      // default_gammaMc.
      plcroSec.RegisterInputParam(new Param_Number(), "gammaMc", "gammaMc", "Material safety factor for the compressive concrete strength.", GH_ParamAccess.item, new GH_Number(default_gammaMc));
      plcroSec.Inputs[0].Parameter.Optional = true;
      plcroSec.RegisterInputParam(new Param_Number(), "gammaMs", "gammaMs", "Material safety factor for the reinforcement steel.", GH_ParamAccess.item, new GH_Number(default_gammaMs));
      plcroSec.Inputs[1].Parameter.Optional = true;

      // The menu starts collapsed, and the two safety-factor inputs are moved into it as plugs.
      GH_ExtendableMenu x = new GH_ExtendableMenu(0, "menu_settings") { Name = "Settings" };
      x.Collapse();
      plcroSec.AddMenu(x);
      x.RegisterInputPlug(plcroSec.Inputs[0]);
      x.RegisterInputPlug(plcroSec.Inputs[1]);
    }
    protected override void SolveInstance(IGH_DataAccess DA, EvaluationUnit unit)
    {
      // With no evaluation unit nothing is solved, and all outputs stay empty.
      if (unit != null)
        SolveInstance_(DA);
    }
    protected void SolveInstance_(IGH_DataAccess DA)
    {
      GH_Model inModel = null;
      if (!DA.GetData(0, ref inModel)) { return; }
      Model model = inModel.Value;
      string warning;
      if (!License.license_is_valid(model, out warning))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, warning); return;
      }
      if (!model.fitForCalculation())
      {
        // An unfit model gives a warning, yet the method returns before any output is set.
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, model.fitForCalculationMsg()); return;
      }

      string error;

      // If input 3 has no data, targUtil keeps 1.0, meaning full utilization.
      double targUtil = default_target_util; DA.GetData(3, ref targUtil);
      List<string> inElIds = new List<string>() { };
      List<IGH_Goo> inElIdsRaw = new List<IGH_Goo>(); DA.GetDataList(1, inElIdsRaw);
      GHUtils.readStrings(inElIdsRaw, out inElIds, out error);
      if (error != string.Empty)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, error); return;
      }
      // An empty element list becomes one empty string, so the solver always gets at least one
      // identifier.
      if (inElIds.Count == 0) inElIds.Add(default_elemId);

      List<string> inElIdsGr = new List<string>() { };
      List<IGH_Goo> inElIdsGrRaw = new List<IGH_Goo>(); DA.GetDataList(2, inElIdsGrRaw);
      // Group ids get no such padding; an empty list is passed on unchanged.
      GHUtils.readStrings(inElIdsGrRaw, out inElIdsGr, out error);
      if (error != string.Empty)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, error); return;
      }

      // Each factor keeps its default (1.5 or 1.15) when its plug is unconnected.
      double gammaMc = default_gammaMc; DA.GetData(4, ref gammaMc);
      double gammaMs = default_gammaMs; DA.GetData(5, ref gammaMs);

      List<double> outDefs, outEnergies;
      double outMass;
      try
      {
        // The solver returns a new model through its last out parameter, and it replaces the local
        // one for the outputs.
        Quadaria.Algorithms.OptiReinf.solve(model, targUtil, inElIds, inElIdsGr, gammaMc, gammaMs,
            out outDefs, out outEnergies, out error, out outMass, out model);
      }
      catch (Exception e)
      {
        // A solver exception becomes an error message, and no outputs are written.
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message); return;
      }

      // The same solver message is shown as a warning and is also written to the Info output.
      if (error != string.Empty) AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, error);

      UnitsConversionFactory u = UnitsConversionFactory.Conv();

      DA.SetData(0, new GH_Model(model));
      DA.SetData(1, error);
      // The mass comes from the solver's outMass, not from the model, and is the reinforcement
      // mass in the output's unit.
      DA.SetData(2, u.kg().toUnit(outMass));
      DA.SetDataList(3, u.m().toUnit(outDefs));
      DA.SetDataList(4, u.kNm().toUnit(outEnergies));
    }
  }
}
