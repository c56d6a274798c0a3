/*
 * Reads a model and four optional solver settings, checks the license and whether the model is
 * ready, and passes them to NaturalVibes.solve. The solver returns a new model with each mode
 * stored as a load-case, along with per-mode frequencies, modal masses and participation vectors.
 * These lists are trimmed to the requested mode count. Masses and participation factors are
 * converted into the current mass unit, and the vector components are flattened into one list
 * before all four outputs are written.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Quadaria.Algorithms;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.Geometry;

using Quadaria.Licenses;
using Quadaria.Models;
using Quadaria.Utilities;

namespace Quadaria.GHopper.Algorithms
{
  /// <summary>
  /// Grasshopper Component for calculating the natural vibration modes of the given model.
  /// </summary>
  public class Component_NaturalVibes : GH_Component
  {
    #region default settings

    /// <summary>
    /// These fallback values serve both as the registered input defaults and as the starting values
    /// in SolveInstance, so an unconnected optional input yields them.
    /// </summary>
    private static int default_from_ind = 1;
    private static int default_NShapes = 1;
    private static int default_MaxIter = 30;
    private static double default_Eps = 1e-5;

    #endregion

    /// <summary>
    /// Constructor
    /// </summary>
    public Component_NaturalVibes()
      : base("Natural Vibrations (CyveBex)", "NVibes",
        "Calculates the natural vibrations of the given model.",
        CategoryName.name(),SubCategoryName.algorithms())
      {
      // Starts the component with its viewport preview switched off.
      Hidden = true;
    }

    /// <summary>
    /// Globally Unique ID
    /// </summary>
    public override Guid ComponentGuid => new Guid("{17F7FAEA-780B-4741-AA07-11FD8A3C2F6B}");

    /// <summary>
    /// Exposure level of this component
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.secondary;

    /// <summary>
    /// The component's icon.
    /// </summary>
    protected override System.Drawing.Bitmap Icon => Properties.Resources.NaturalVibration;

    /// <summary>
    /// Parameter setup
    /// </summary>
    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      // Input order fixes the indices SolveInstance reads: the model at 0, then start index, mode
      // count, iteration limit and tolerance at 1 to 4. Each optional flag is set by index right
      // after its parameter is added.
      pManager.AddParameter(new Param_Model(), "Model", "Model", "Model for which to calculate natural vibrations",
        GH_ParamAccess.item);
      pManager.AddIntegerParameter("From index", "FromInd",
        "Index of first natural vibration mode to be calculated. Numbering starts from one.",
        GH_ParamAccess.item, default_from_ind);
      this.Params.Input[1].Optional = true;

      pManager.AddIntegerParameter($"Number of modes", "NModes",
        $"Number of modes to be calculated", GH_ParamAccess.item, default_NShapes);
      this.Params.Input[2].Optional = true;

      pManager.AddIntegerParameter("Maximum number of iterations", "MaxIter",
        $"Maximum number of Mises vector iterations for determining the eigenvalues.", 
        GH_ParamAccess.item, default_MaxIter);
      this.Params.Input[3].Optional = true;

      pManager.AddNumberParameter("Epsilon", "Eps",
        $"Convergence criteria for calculating the natural vibration frequencies.", GH_ParamAccess.item, default_Eps);
      this.Params.Input[4].Optional = true;
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      UnitsConversionFactory unitsFactory = UnitsConversionFactory.Conv();
      // Output indices 0 to 3 match the SetData calls at the end of SolveInstance. Unit labels are
      // taken from the current unit conversion settings at registration time.
      pManager.RegisterParam(new Param_Model(), "Model with vibration modes as load-case results", "Model",
        $"Model with vibration-modes stored as load-cases. Vibration modes are scaled such that the largest displacement is 1{unitsFactory.m().unitB}.");
      pManager.Register_DoubleParam("Natural frequencies [Hz]", "NFrequ",
        $"Frequencies of the corresponding natural vibration mode");
      pManager.Register_DoubleParam($"Modal mass {unitsFactory.kg().unitB}", "MMass",
        $"Modal mass {unitsFactory.kg().unitB} of the corresponding natural vibration mode");
      pManager.Register_DoubleParam("Participation-factor in global x-, y- and z-direction", "PartiF",
        $"Participation-factor in global x-, y- and z-direction. They are scaled according to the largest modal displacement being 1{unitsFactory.m().unitB}.");
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      GH_Model obtainedModel = null;
      // Without a model nothing is computed and the outputs stay empty, with no message.
      if (!DA.GetData(0, ref obtainedModel))
        return;
      Model model = obtainedModel.Value;
      string msg;
      // A license failure is an error and stops before any setting is read. An unfit model only
      // raises a warning carrying the model's own reason.
      if (!License.license_is_valid(model, out msg))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, msg);
        return;
      }

      if (!model.fitForCalculation())
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, model.fitForCalculationMsg());
        return;
      }

      // Each setting starts at its default, which stays in place when the optional input supplies
      // no value.
      var from_ind = new GH_Integer(default_from_ind);
      DA.GetData(1, ref from_ind);

      var n = new GH_Integer(default_NShapes);
      DA.GetData(2, ref n);

      var maxIter = new GH_Integer(default_MaxIter);
      DA.GetData(3, ref maxIter);

      var eps = new GH_Number(default_Eps);
      DA.GetData(4, ref eps);

      List<double> Frequencies;
      List<double> MMass;
      List<Vector3> PartiF;

      List<double> pars_of_shapes = new List<double>();
      List<Vector3> ceigvectors;
      List<double> ceigvalues;
      try
      {
        // Modes are scaled so that each mode's largest displacement is one, matching the output
        // descriptions. The solver replaces the model with a model
        // holding the modes as load-cases.
        NaturalVibes.solve(model, from_ind.Value, n.Value, maxIter.Value, eps.Value,
          pars_of_shapes,
          EigenShapesScalingType.LARGEST_DISPLACEMENT_OF_EACH_MODE, out Frequencies,
          out MMass,
          false,
          out ceigvectors,
          out PartiF,
          out ceigvalues,
          out model);
      }
      catch (Exception e)
      {
        // Any solver exception becomes an error message, and no output is written.
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message);
        return;
      }

      var Fre = new List<GH_Number>();
      var Mas = new List<GH_Number>();
      var Par = new List<GH_Number>();
      // Clamps to the requested count in case the solver returns more entries than asked for, e.g.
      // five frequencies with NModes 3 give three outputs.
      for (int i = 0; i < Math.Min(Frequencies.Count, n.Value); i++)
        Fre.Add(new GH_Number(Frequencies[i]));

      UnitsConversionFactory factory = UnitsConversionFactory.Conv();
      for (int i = 0; i < Math.Min(MMass.Count, n.Value); i++)
      {
        // toUnit(1.0) gives the factor from one base mass unit to the display unit, and that
        // factor scales each participation component. Par is flattened as x, y, z per mode, so two
        // modes give six numbers.
        Mas.Add(new GH_Number(factory.kg().toUnit(MMass[i])));
        Par.Add(new GH_Number(factory.kg().toUnit(1.0) * PartiF[i].X));
        Par.Add(new GH_Number(factory.kg().toUnit(1.0) * PartiF[i].Y));
        Par.Add(new GH_Number(factory.kg().toUnit(1.0) * PartiF[i].Z));
      }

      DA.SetData(0, new GH_Model(model));
      DA.SetDataList(1, Fre);
      DA.SetDataList(2, Mas);
      DA.SetDataList(3, Par);
    }
  }
}
