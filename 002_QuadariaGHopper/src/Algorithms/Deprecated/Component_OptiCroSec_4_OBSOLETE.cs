/*
 * Grasshopper component that picks cross sections for the model's elements from a user-ordered
 * list of candidates by calling OptiCroSecEC3.solve. Inputs are registered in a fixed order, and
 * SolveInstance reads them back by position, so the indices in both methods must stay in step.
 * Optional inputs keep their static default when unconnected. The displacement limit is converted
 * to base units only when the user supplies one. After the solver runs, the component outputs the
 * returned model, the solver's message, the model's mass, and per-load-case displacement and
 * energy lists. Each run starts by posting an error-level message, and the calculation still
 * continues after it.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Quadaria.CrossSections;
using Quadaria.GHopper.CrossSections;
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
  public class Component_OptiCroSec_4_OBSOLETE : GH_Component
  {
    // parameter default values
    private static readonly string default_elemId = string.Empty;
    /// <summary>
    /// This one default serves both the ULS iteration count (input 1) and the displacement
    /// iteration count (input 9).
    /// </summary>
    private static readonly int default_max_iter = 5;
    private static readonly bool default_elast_design = true;
    private static readonly int default_n_samples = 3;
    /// <summary>
    /// A negative value means no displacement limit, as the MaxDisp input description states.
    /// </summary>
    private static readonly double default_max_deform = -1.0;
    private static readonly double default_target_util = 1.0;

    public Component_OptiCroSec_4_OBSOLETE()
        : base("Optimize Cross Section (CyveBex)",
               "OptiCroSec",
               "Selects optimum cross sections for beams and shells in the model",
               CategoryName.name(),
               SubCategoryName.algorithms())
    { }
    public override Guid ComponentGuid => new Guid("{D170624D-F927-4B98-AF89-96204A1B36A6}");
    public override GH_Exposure Exposure => GH_Exposure.hidden;
    protected override Bitmap Icon => Properties.Resources.OptimizeCrossSection;
    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      UnitsConversionFactory u = UnitsConversionFactory.Conv();

      // Input 0 is required, so the component does not solve until a model is connected.
      pManager.AddParameter(new Param_Model(), "Model", "Model", "Model for which to calculate deflections", GH_ParamAccess.item);

      pManager.AddIntegerParameter("Iterations", "Iter",
              $"Maximum number of iterations to be used for the ultimate limit state (ULS) cross section optimization. Cross section optimization as implemented here is an iterative process. If stopped prematurely results do not converge and may be incorrect.",
              GH_ParamAccess.item, default_max_iter); Params.Input[1].Optional = true;

      pManager.AddIntegerParameter("Number of sample points", "nSamples",
              "Number of sample points where cross section forces and resistance are compared for cross section design.",
              GH_ParamAccess.item, default_n_samples); Params.Input[2].Optional = true;

      // Input 3 is generic rather than text and is turned into strings later with
      // GHUtils.readStrings, which reports any item it cannot read.
      pManager.AddGenericParameter("Elem Identifiers", "ElemIds",
              "List of identifiers of elements that take part in cross section design. By default the whole structure is included.", GH_ParamAccess.list);
      Params.Input[3].Optional = true;

      // Cross-sections
      pManager.AddParameter(new Param_CrossSection(), "Cross sections", "CroSecs",
          "List of cross sections for the optimization.\nMake sure that the more preferable (lighter) profiles come first in the list.\nSearch for sufficient cross section starts at the beginning of the list and ends as soon as a sufficient cross section is found. The elements you want to optimize must have an initial cross section whose family attribute matches that of the cross sections in the list you want to use for optimization.", GH_ParamAccess.list);

      pManager.AddNumberParameter("Target utilization", "TargUtil",
              "Target value of the element utilization. '1.0' means full utilization.", GH_ParamAccess.item, default_target_util); Params.Input[5].Optional = true;

      pManager.AddBooleanParameter("Elastic design of cross sections", "elast?",
              "True: elastic cross section design; false: plastic cross section design. Default: true.",
              GH_ParamAccess.item, default_elast_design); Params.Input[6].Optional = true;

      pManager.AddTextParameter("Group Identifiers", "GroupIds",
              "list of identifiers of elements that shall have uniform cross section.",
              GH_ParamAccess.list, default_elemId); Params.Input[7].Optional = true;

      pManager.AddNumberParameter("Maximum displacement" + u.m().unitB, "MaxDisp",
              "Maximum admissible displacement " + u.m().unitB + " for all load cases. If negative no limit exists.",
              GH_ParamAccess.item, default_max_deform); Params.Input[8].Optional = true;

      pManager.AddIntegerParameter("Displacement Iterations", "DispIter",
              $"Maximum number of iterations to be used for the cross section optimization with respect to the maximum admissible displacement (SLS). Cross section optimization as implemented here is an iterative process. If stopped prematurely results do not converge and may be incorrect.",
              GH_ParamAccess.item, default_max_iter); Params.Input[9].Optional = true;
    }
    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      UnitsConversionFactory u = UnitsConversionFactory.Conv();

      pManager.RegisterParam(new Param_Model(), "model with optimized cross sections", "Model",
          "Model with optimized cross sections");
      pManager.Register_StringParam("Info", "Info",
          "Information regarding the cross section design process");
      pManager.Register_DoubleParam("Mass" + u.kg().unitB, "Mass",
          "Mass of structure in " + u.kg().unitB);
      pManager.Register_DoubleParam("maximum displacement" + u.m().unitB, "Disp",
          "Maximum displacement " + u.m().unitB + " of each load-case of the model at end-points and mid-points of elements");
      pManager.Register_DoubleParam("elastic energy" + u.kNm().unitB, "Energy",
          "Internal elastic energy " + u.kNm().unitB + " of each load-cases of the model");
    }
    /// <summary>
    /// This error is posted on every run and does not stop the calculation that follows.
    /// </summary>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "For this component a newer version is available. Please use that. Outdated Quadaria-components may show strange behavior.");

      // I/O

      GH_Model inModel = null;
      if (!DA.GetData(0, ref inModel)) { return; }
      Model model = inModel.Value;
      String message;
      if (!License.license_is_valid(model, out message)) {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, message); return; }
      if (!model.fitForCalculation()) {
        // Here an unfit model is reported as a warning, but the method still returns without
        // setting any output.
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, model.fitForCalculationMsg()); return; }

      List<GH_CrossSection> inCroSecs = new List<GH_CrossSection>();
      if (!DA.GetDataList(4, inCroSecs)) { return; }

      // Each DA.GetData call below leaves its preset default in place when the input has no data.
      double targUtil = default_target_util;
      DA.GetData(5, ref targUtil);

      GH_Boolean elastDesign = new GH_Boolean(default_elast_design);
      DA.GetData(6, ref elastDesign);

      GH_Integer maxIter = new GH_Integer(default_max_iter);
      DA.GetData(1, ref maxIter);

      GH_Integer maxDispIter = new GH_Integer(default_max_iter);
      DA.GetData(9, ref maxDispIter);

      UnitsConversionFactory u = UnitsConversionFactory.Conv();
      double maxDisp = default_max_deform;
      // Only a supplied value is converted from display to base units; the default -1.0 skips
      // conversion and stays the negative no-limit marker.
      if (DA.GetData(8, ref maxDisp))
        maxDisp = u.m().toBase(maxDisp);

      GH_Integer nSamples = new GH_Integer(default_n_samples);
      DA.GetData(2, ref nSamples);

      List<string> inElIds = new List<string>() { };
      List<IGH_Goo> inElIdsRaw = new List<IGH_Goo>();
      DA.GetDataList(3, inElIdsRaw);
      string argsError;
      // readStrings fills argsError with an empty string on success; any other value aborts the
      // run with an error.
      GHUtils.readStrings(inElIdsRaw, out inElIds, out argsError);
      if (argsError != string.Empty) {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, argsError); return; }
      // An empty id list is replaced by a single empty string, so the solver always receives at
      // least one element identifier.
      if (inElIds.Count == 0) inElIds.Add(default_elemId);

      List<GH_String> inElIdsGr = new List<GH_String>();
      DA.GetDataList(3, inElIdsGr);

      List<string> inElIdsIndivid = new List<string>() { };
      List<IGH_Goo> inElIdsIndividRaw = new List<IGH_Goo>();
      DA.GetDataList(7, inElIdsIndividRaw);
      // Group ids from input 7 are not padded with a default, so an empty list goes to the solver
      // as empty.
      GHUtils.readStrings(inElIdsIndividRaw, out inElIdsIndivid, out argsError);
      if (argsError != string.Empty) {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, argsError); return; }

      // Unwraps the Grasshopper cross-section goo into plain CroSec objects, keeping the list
      // order that the search relies on.
      List<CroSec> croSecs = FromGH.Values(inCroSecs);
      List<double> outDeform;
      List<double> outEnergy;
      try {
        // Arguments are positional; null, false, 1.0, 1.0 and true are fixed here and are not
        // exposed as component inputs.
        Quadaria.Algorithms.OptiCroSecEC3.solve(model, nSamples.Value, elastDesign.Value,
                            maxIter.Value, maxDispIter.Value, maxDisp, null,
                            targUtil, inElIds, inElIdsIndivid, croSecs, false, 1.0, 1.0, true,
                            out outDeform, out outEnergy, out argsError, out model);
      }
      catch (Exception e) {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message); return; }

      // argsError now holds the solver's message; it is shown as a warning and is also written to
      // the Info output.
      if (argsError != string.Empty) {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, argsError); }

      DA.SetData(0, new GH_Model(model));
      DA.SetData(1, argsError);
      // Mass is computed from the model the solver returned, so it reflects the chosen cross
      // sections.
      DA.SetData(2, u.kg().toUnit(model.mass()));
      DA.SetDataList(3, u.m().toUnit(outDeform));
      DA.SetDataList(4, u.kNm().toUnit(outEnergy));
    }
  }
}
