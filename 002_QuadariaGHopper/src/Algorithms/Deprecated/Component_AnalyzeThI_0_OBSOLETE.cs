/*
 * Grasshopper component that runs a first-order small-deflection analysis on one input model.
 * SolveInstance checks the licence first, then whether the model is ready for calculation, and
 * stops with an error message on either failure. Only after both checks does it call
 * AnalyzeThI.solve. It then outputs the solved model and three per-load-case lists, converted into
 * the units the unit factory reports. Output labels and output values both take their units from
 * UnitsConversionFactory.Conv(), so labels and numbers agree as long as the unit setting does not
 * change between registration and solving.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.Licenses;
using Quadaria.Models;
using Quadaria.Properties;
using Quadaria.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Quadaria.GHopper.Algorithms.Deprecated
{
  public class Component_AnalyzeThI_0_OBSOLETE : GH_Component
  {
    public Component_AnalyzeThI_0_OBSOLETE()
      : base(" AnalyzeThI (CyveBex)",
             "AnalyzeThI",
             "Calculates the deflections of a given model using first order theory for small deflections.",
             CategoryName.name(),
             SubCategoryName.algorithms())
    {
      // Hides the component's viewport preview; the Exposure below also keeps it off the toolbar.
      Hidden = true;
    }
    public override Guid ComponentGuid => new Guid("{FDD3C0AC-28A6-4F8E-A9A6-700A44F98F9C}");
    public override GH_Exposure Exposure => GH_Exposure.hidden;
    protected override Bitmap Icon => Resources.AnalyseThI;
    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddParameter(new Param_Model(), "Model", "Model", "Model for which to calculate deflections", GH_ParamAccess.item);
    }
    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      // The unitB suffix is fixed into the output names when they are registered, not when the
      // component is solved.
      Quadaria.Utilities.UnitsConversionFactory u = Quadaria.Utilities.UnitsConversionFactory.Conv();
      pManager.RegisterParam(new Param_Model(), "Calculated model", "Model", "Model with displacements calculated");
      pManager.Register_DoubleParam("Maximum displacement " + u.m().unitB, "Disp", "Maximum displacement " + u.m().unitB + " of each load-case of the model at end-points and mid-points of elements");
      pManager.Register_DoubleParam("Resulting force of gravity " + u.kN().unitB, "G", "Resulting force of gravity " + u.kN().unitB + " of each load-case of the model");
      pManager.Register_DoubleParam("Elastic energy " + u.kNm().unitB, "Energy", "Internal elastic energy " + u.kNm().unitB + " of each load-cases of the model");
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // I/O

      GH_Model inModel = null;
      // With no model connected the method returns early and no output is set.
      if (!DA.GetData(0, ref inModel)) { return; }
      Model model = inModel.Value;
      string info;
      // A licence failure is reported as an error and stops the run before the model's own
      // readiness is checked.
      if (!License.license_is_valid(model, out info)) {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, info); return; }
      if (!model.fitForCalculation()) {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, model.fitForCalculationMsg()); return; }

      List<double> outDefs, outGs, outEnergies;
      try {
        // The solver hands back a model through its last out parameter, and that model replaces
        // the local reference, so output 0 carries the solver's model.
        Quadaria.Algorithms.AnalyzeThI.solve(model, out outDefs, out outGs, out outEnergies, out info, out model);
      }
      catch (Exception e) {
        // Any exception from the solver becomes an error message, and none of the four outputs is
        // set.
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message); return; }

      // Non-empty solver info is only a warning, so the results are still written below.
      if (info != string.Empty) {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, info);  }

      Quadaria.Utilities.UnitsConversionFactory u = Quadaria.Utilities.UnitsConversionFactory.Conv();

      DA.SetData(0, new GH_Model(model));
      // Each list holds one value per load case, converted from the solver's values into the unit
      // named in the output label.
      DA.SetDataList(1, u.m().toUnit(outDefs));
      DA.SetDataList(2, u.kN().toUnit(outGs));
      DA.SetDataList(3, u.kNm().toUnit(outEnergies));
    }
  }
}
