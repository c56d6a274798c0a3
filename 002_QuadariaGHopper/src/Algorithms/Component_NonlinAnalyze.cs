/*
 * Runs a nonlinear analysis of a model, offering several solution procedures as selectable
 * evaluation units of a switcher component. Each procedure is a SubComponent that registers its
 * own unit and extra inputs, reads them in SolveInstance, checks the license and calls its solver
 * with the model. The main component owns the list of sub-components and forwards registration and
 * loading to each. On solve, it passes control to the sub-component whose name matches the
 * selected unit and turns the returned message and level into a runtime message. All procedures
 * share the single model input and the same five outputs: result model, maximum displacements,
 * elastic energies, an info string and converged load factors.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

using feb;
using Quadaria.Algorithms;
using Quadaria.CrossSections;
using Quadaria.Elements;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Geometry;
using Quadaria.Licenses;
using Quadaria.Loads;
using Quadaria.Supports;
using Quadaria.Materials;
using Quadaria.Models;
using Quadaria.Utilities;
using Model = Quadaria.Models.Model;

namespace Quadaria.GHopper.Algorithms
{
  /// <summary>
  /// Analyze nonlinear component.
  /// </summary>
  public class Component_NonlinAnalyze : GH_SwitcherComponent
  {
    /// <summary>
    /// Holds the sub-components in registration order, filled by RegisterEvaluationUnits. The first
    /// entry is the default procedure, and each name() value is the key used to select one when
    /// solving.
    /// </summary>
    private List<SubComponent> subcomponents_ = new List<SubComponent>();

    /// <summary>
    /// Constructor of Component_NonlinAnalyze.
    /// </summary>
    public Component_NonlinAnalyze()
      : base("Analyze Nonlinear WIP (CyveBex)", "AnalyzeNonlin WIP",
        "Calculates the nonlinear response of the model. Is work in progress (WIP)",
        CategoryName.name(), SubCategoryName.algorithms())
    {
      // Starts the component with its viewport preview switched off.
      Hidden = true;
    }

    public override string UnitMenuName => "Solution Procedure:";

    /// <summary>
    /// Globally Unique ID
    /// </summary>
    public override Guid ComponentGuid => new Guid("{625E5B05-04E8-4014-A0EB-31CA6E735D8F}");

    public override GH_Exposure Exposure => GH_Exposure.primary;

    /// <summary>
    /// Indexes the list directly, so RegisterEvaluationUnits must already have filled it. With the
    /// order used there, the default is the arc-length procedure.
    /// </summary>
    protected override string DefaultEvaluationUnit => subcomponents_[0].name();

    /// <summary>
    /// The component's icon.
    /// </summary>
    protected override System.Drawing.Bitmap Icon => Properties.Resources.AnalyseThNL;

    /// <summary>
    /// Registers all input parameters.
    /// </summary>
    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      // The model is the only input shared by all procedures. Each unit's own inputs follow it,
      // which is why the sub-components read their settings from index 1 on.
      pManager.AddParameter(new Param_Model(), "Model", "Model", "Model for which to calculate deflections",
        GH_ParamAccess.item);
    }

    /// <summary>
    /// Registers all output parameters.
    /// </summary>
    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      UnitsConversionFactory unitsFactory = UnitsConversionFactory.Conv();

      // Every sub-component writes to these five outputs by index 0 to 4, so they must stay in
      // this order.
      pManager.RegisterParam(new Param_Model(), "Calculated model", "Model", "Model with displacements calculated");
      pManager.Register_DoubleParam($"Maximum displacement {unitsFactory.cm().unitB}", "Disp",
        $"Maximum displacement {unitsFactory.cm().unitB} of each load-case of the model at end-points and mid-points of elements");
      pManager.Register_DoubleParam($"Elastic energy {unitsFactory.kNm().unitB}", "Energy",
        $"Internal elastic energy {unitsFactory.kNm().unitB} of each load-cases of the model");
      pManager.Register_StringParam("Info", "Info",
        "Information regarding the solution process");
      pManager.Register_DoubleParam("Lambdas", "Lambdas",
        "Load factors of all converged states");
    }

    protected override void RegisterEvaluationUnits(EvaluationUnitManager mngr)
    {
      // This order decides subcomponents_[0] and therefore the default unit. Each sub-component
      // then registers its own unit and inputs with the manager.
      subcomponents_.Add(new SubComponent_NonlinAnalyze_ArcLength());
      subcomponents_.Add(new SubComponent_NonlinAnalysis_NewtonRaphson());
      subcomponents_.Add(new SubComponent_NonlinAnalysis_DynamicRelax());

      foreach (var subcomp in subcomponents_)
        subcomp.registerEvaluationUnits(mngr);
    }

    protected override void OnComponentLoaded()
    {
      // Base loading runs first, then each sub-component receives its own load notification.
      base.OnComponentLoaded();
      foreach (var subcomp in subcomponents_)
        subcomp.OnComponentLoaded();
    }

    /// <summary>
    /// Dispatches the solution to the sub-component selected by the given evaluation unit.
    /// </summary>
    protected override void SolveInstance(IGH_DataAccess DA,
      EvaluationUnit unit)
    {
      // With no unit selected, nothing is solved and no message is raised.
      if (unit == null)
        return;

      foreach (var subcomp in subcomponents_)
      {
        // Matching is by name(), so each sub-component needs a distinct name equal to the one its
        // unit was registered under.
        if (unit.Name.Equals(subcomp.name()))
        {
          subcomp.SolveInstance(DA, out string msg, out GH_RuntimeMessageLevel level);
          // An empty message means success. Any other text is reported at the level the
          // sub-component chose, with a note about exported models appended.
          if (msg != string.Empty)
            AddRuntimeMessage(level, msg + " May cause errors in exported models.");
          return;
        }
      }

      // Reached only when the selected unit's name matches none of the sub-components.
      throw new Exception("Invalid sub-component");
    }
  }

  /// <summary>
  /// Arc-length procedure: registers six optional settings and passes them, with the model, to
  /// NonlinAnalyze_ArcLength.solve.
  /// </summary>
  public class SubComponent_NonlinAnalyze_ArcLength : SubComponent
  {
    /// <summary>
    /// These defaults are used both for the registered inputs and as fallback values in
    /// SolveInstance.
    /// </summary>
    static int default_n_load_steps = 1;
    static double default_ini_loadfac = 0.2;
    static int default_target_equi_iter = 10;
    static int default_max_equi_iter = 50;
    static int default_max_load_inc = 30;
    static double default_equi_tol = 1e-7;

    public override void registerEvaluationUnits(EvaluationUnitManager mngr)
    {
      // The unit is keyed by name(), which the dispatcher compares against the selected unit. It
      // is registered with the manager before its inputs are added.
      var unit = new EvaluationUnit(name(), display_name(),
        $"Applies the cylindrical arc-length method for finding the equilibrium of the " +
        $"first. In case no convergence problem is encountered the first nSteps " +
        $"load-cases are applied consecutively up to a load-factor of 1. The state " +
        $"thus reached then serves as the basis for adding each of the remaining " +
        $"load-cases separately. \n" +
        $"If CyveBex fails to find an equilibrium state within the first nSteps " +
        $"load-cases the remaining load-cases are not added.", null
      ) {Icon = Properties.Resources.AnalyseThNL};

      mngr.RegisterUnit(unit);

      // Registration order fixes the read indices: SolveInstance reads unit input k at data index
      // k + 1, after the shared model at 0. For example, MaxEquiIter is unit input 2 and is read
      // at index 3.
      unit.RegisterInputParam(new Param_Integer(),
        "Number of Load-Steps", "NLoadSteps",
        $"Number of load-cases which shall act as load-steps. They are added " +
        $"one after the other. The remaining load-cases are then added separately.",
        GH_ParamAccess.item, new GH_Integer(default_n_load_steps));

      // Optional flags are set by position, so each one must follow its matching registration.
      unit.Inputs[0].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Number(),
        "Initial Load-Factor", "IniLoadFac",
       $"Initial load factor applied to loadcase zero for determining the initial arc-length.",
        GH_ParamAccess.item, new GH_Number(default_ini_loadfac));

      unit.Inputs[1].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Integer(),
       "Max. Number of Equilibrium Iterations", "MaxEquiIter",
       $"Maximum number of equilibrium iterations per load increment",
       GH_ParamAccess.item, new GH_Integer(default_max_equi_iter));

      unit.Inputs[2].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Integer(),
       "Target Number of Equilibrium Iterations", "TargetEquiIter",
       $"Target number of equilibrium iterations per load increment for automatic.",
       GH_ParamAccess.item, new GH_Integer(default_target_equi_iter));

      unit.Inputs[3].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Number(),
       "Equilibrium Tolerance", "EquiTol",
       $"Tolerance for out of balance forces and displacements.",
       GH_ParamAccess.item, new GH_Number(default_equi_tol));

      unit.Inputs[4].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Integer(),
       "Max. Number of Load-increments", "MaxLoadInc",
       $"Maximum number of limit load iterations",
       GH_ParamAccess.item, new GH_Integer(default_max_load_inc));

      unit.Inputs[5].Parameter.Optional = true;
    }

    public override string name() => "ArcLength";
    public override string display_name() => "ArcLength";

    public override void SolveInstance(IGH_DataAccess DA, out string msg,
      out GH_RuntimeMessageLevel level)
    {
      // Both outputs start blank, so the dispatcher sees no message when the run succeeds.
      msg = string.Empty;
      level = GH_RuntimeMessageLevel.Blank;
      UnitsConversionFactory unit_factory = UnitsConversionFactory.Conv();

      // retrieve inputs
      GH_Model obtainedModel = null;
      if (!DA.GetData(0, ref obtainedModel))
      {
        msg = "There is no model to analyze.";
        level = GH_RuntimeMessageLevel.Error;
        return;
      }
      Model model = obtainedModel.Value;

      // check license
      LicenseValidation LV = License.getLicense(string.Empty, string.Empty);
      // The license test returns an empty string when it passes. Any other text is the error
      // itself and stops the run.
      msg = LV.test_withErrorMsg(model.febmodel);
      if (msg != string.Empty)
      {
        level = GH_RuntimeMessageLevel.Error;
        return;
      }

      // Each GetData leaves the default in place when the optional input is empty.
      var n_load_steps = new GH_Integer(default_n_load_steps);
      DA.GetData(1, ref n_load_steps);

      var ini_loadfac = new GH_Number(default_ini_loadfac);
      DA.GetData(2, ref ini_loadfac);

      var max_equi_iter = new GH_Integer(default_max_equi_iter);
      DA.GetData(3, ref max_equi_iter);

      var target_equi_iter = new GH_Integer(default_target_equi_iter);
      DA.GetData(4, ref target_equi_iter);

      var equi_tol = new GH_Number(default_equi_tol);
      DA.GetData(5, ref equi_tol);

      var max_load_inc = new GH_Integer(default_max_load_inc);
      DA.GetData(6, ref max_load_inc);

      // prepare outputs
      List<double> Disp;
      List<double> Epot;
      List<double> Lambdas;
      string info;

      // call the solver
      try
      {
        // The model is an out parameter: the solver's result model replaces it before being
        // written to output 0.
        NonlinAnalyze_ArcLength.solve(
          model, n_load_steps.Value, ini_loadfac.Value, 
          max_equi_iter.Value, target_equi_iter.Value,
          equi_tol.Value, max_load_inc.Value,
          out Disp,
          out Epot,
          out Lambdas,
          out info,
          out model);
      }
      catch (Exception e)
      {
        // A solver exception becomes an error message for the dispatcher, and no output is
        // written.
        msg = e.Message;
        level = GH_RuntimeMessageLevel.Error;
        return;
      }

      // assign output
      DA.SetData(0, new GH_Model(model));
      // Displacements and energies are converted into cm and kNm to match the output labels. Load
      // factors are passed through unchanged.
      DA.SetDataList(1, unit_factory.cm().toUnit(Disp));
      DA.SetDataList(2, unit_factory.kNm().toUnit(Epot));
      DA.SetData(3, new GH_String(info));
      DA.SetDataList(4, Lambdas);
    }


  }

  /// <summary>
  /// Dynamic relaxation procedure using bisection for limit load factors: registers seven optional
  /// settings and passes them, with the model, to NonlinAnalyze_DynamicRelax.solve.
  /// </summary>
  public class SubComponent_NonlinAnalysis_DynamicRelax : SubComponent
  {
    /// <summary>
    /// These constants are used both as registered input defaults and as fallbacks when the inputs
    /// are empty.
    /// </summary>
    const int default_n_load_steps = 1;
    const int default_n_load_inc = 5;
    const int default_max_equi_iter = 200;
    const double default_equi_tol = 1e-7;
    const int default_max_limit_iter = 50;
    const double default_limit_tol = 0.01;
    const double default_step_size_fac = 0.2;

    public override void registerEvaluationUnits(EvaluationUnitManager mngr)
    {
      var unit = new EvaluationUnit(name(), display_name(),
        $"Applies the dynamic relaxation procedure in combination with the " +
        $"bisection method for finding the limit load factor in case no " +
        $"equilibrium can be found. For limit load factors smaller than 1 " +
        $"CyveBex assumes that an unstable state has been found. \n" +
        $"In case no convergence problem is encountered the first nSteps " +
        $"load-cases are applied consecutively up to a load-factor of 1. The state " +
        $"thus reached then serves as the basis for adding each of the remaining " +
        $"load-cases separately. \n" +
        $"If CyveBex fails to find an equilibrium state within the first nSteps " +
        $"load-cases the remaining load-cases are not added.", null
      ) { Icon = Properties.Resources.AnalyseThNL };

      mngr.RegisterUnit(unit);

      // Registration order fixes the read indices in SolveInstance: unit input k is read at data
      // index k + 1. For example, StepSizeFac is unit input 6 and is read at index 7.
      unit.RegisterInputParam(new Param_Integer(),
        "Number of Load-Steps", "nLoadSteps",
        $"Number of load-cases which shall act as load-steps. They are added " +
        $"one after the other. The remaining load-cases are then added separately.",
        GH_ParamAccess.item, new GH_Integer(default_n_load_steps));

      unit.Inputs[0].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Integer(),
        "Number of Load-Increments", "nLoadIncs",
        $"Number of increments per load step",
        GH_ParamAccess.item, new GH_Integer(default_n_load_inc));

      unit.Inputs[1].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Integer(),
        "Max. Number of Equilibrium Iterations", "maxEquiIter",
        $"Maximum number of equilibrium iterations per load increment",
        GH_ParamAccess.item, new GH_Integer(default_max_equi_iter));

      unit.Inputs[2].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Number(),
        "Equilibrium Tolerance", "EquiTol",
        $"Tolerance for out of balance forces and displacements.",
        GH_ParamAccess.item, new GH_Number(default_equi_tol));

      unit.Inputs[3].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Integer(),
        "Max. Number of Limit Load Iterations", "maxLimitIter",
        $"Maximum number of limit load iterations",
        GH_ParamAccess.item, new GH_Integer(default_max_limit_iter));

      unit.Inputs[4].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Number(),
       "Limit Load Tolerance", "LimitTol",
        $"Tolerance for finding load-factors for unstable states or limit displacements.",
       GH_ParamAccess.item, new GH_Number(default_limit_tol));

      unit.Inputs[5].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Number(),
       "Step Size Factor", "StepSizeFac",
        $"Step size factor for dynamic relaxation steps.",
       GH_ParamAccess.item, new GH_Number(default_step_size_fac));

      unit.Inputs[6].Parameter.Optional = true;
    }

    public override string name() => "Dynamic Relaxation";
    public override string display_name() => "Dynamic Relaxation";

    public override void SolveInstance (IGH_DataAccess DA, out string msg,
      out GH_RuntimeMessageLevel level)
    {
      // msg is not set here. On success it keeps the empty string returned by the license test,
      // which the dispatcher treats as no message.
      level = GH_RuntimeMessageLevel.Blank;
      UnitsConversionFactory unit_factory = UnitsConversionFactory.Conv();

      // retrieve inputs
      GH_Model obtainedModel = null;
      if (!DA.GetData(0, ref obtainedModel))
      {
        msg = "There is no model to analyze.";
        level = GH_RuntimeMessageLevel.Error;
        return;
      }
      Model model = obtainedModel.Value;

      // check license
      LicenseValidation LV = License.getLicense(string.Empty, string.Empty);
      // Assigning the license result always gives msg a value, so every later path leaves it set.
      msg = LV.test_withErrorMsg(model.febmodel);
      if (msg != string.Empty)
      {
        level = GH_RuntimeMessageLevel.Error;
        return;
      }

      var nLoadSteps = new GH_Integer(default_n_load_steps);
      DA.GetData(1, ref nLoadSteps);

      var nLoadIncs = new GH_Integer(default_n_load_inc);
      DA.GetData(2, ref nLoadIncs);

      var maxEquiIter = new GH_Integer(default_max_equi_iter);
      DA.GetData(3, ref maxEquiIter);

      // Tolerances and the step size factor are read into plain doubles instead of GH_Number
      // wrappers. The defaults remain when the inputs are empty.
      double equiTol = default_equi_tol;
      DA.GetData(4, ref equiTol);

      var maxLimitIter = new GH_Integer(default_max_limit_iter);
      DA.GetData(5, ref maxLimitIter);

      double limitTol = default_limit_tol;
      DA.GetData(6, ref limitTol);

      double stepSizeFac = default_step_size_fac;
      DA.GetData(7, ref stepSizeFac);

      // prepare outputs
      List<double> Disp;
      List<double> Epot;
      List<double> lambdas;
      string info;

      // call the solver
      try
      {
        // The model variable is also the out parameter that receives the result, so the input
        // model reference is replaced before output 0 is written.
        NonlinAnalyze_DynamicRelax.solve(
          model, nLoadSteps.Value, nLoadIncs.Value, maxEquiIter.Value, equiTol,
          maxLimitIter.Value, limitTol, stepSizeFac,
          out Disp,
          out Epot,
          out lambdas,
          out info,
          out model);
      }
      catch (Exception e)
      {
        // A solver exception turns into an error and leaves all outputs unset.
        msg = e.Message;
        level = GH_RuntimeMessageLevel.Error;
        return;
      }

      // assign output
      DA.SetData(0, new GH_Model(model));
      // Uses the same unit conversions as the arc-length procedure, so both fill the shared
      // outputs in the same units.
      DA.SetDataList(1, unit_factory.cm().toUnit(Disp));
      DA.SetDataList(2, unit_factory.kNm().toUnit(Epot));
      DA.SetData(3, new GH_String(info));
      DA.SetDataList(4, lambdas);
    }
  }

}
