/*
 * Adds a Newton-Raphson option to the nonlinear analysis component: it registers six optional
 * settings and, on each solve, runs the kernel's Newton-Raphson procedure on the model.
 * SolveInstance reads the model at DA index 0 and checks the licence against its kernel model. It
 * then reads the settings at indices 1 to 6 and calls NonlinAnalyze_NewtonRaph.solve. It writes
 * the analysed model, the displacements, the energies, the info text and the load factors to
 * outputs 0 to 4. Any failure sets msg, sets the level to Error, and returns before any output is
 * set.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

using Quadaria.Algorithms;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Licenses;
using Quadaria.Utilities;
using Model = Quadaria.Models.Model;

namespace Quadaria.GHopper.Algorithms
{
  /// <summary>
  /// Newton-Raphson solution procedure of Component_NonlinAnalyze (inputs follow the model at DA index 0).
  /// </summary>
  public class SubComponent_NonlinAnalysis_NewtonRaphson : SubComponent
  {
    /// <summary>
    /// These constants serve both as the inputs' registered default values and as the starting
    /// values of the locals in SolveInstance, so the two stay the same.
    /// </summary>
    const int default_n_load_steps = 1;
    const int default_n_load_inc = 5;
    const int default_max_equi_iter = 50;
    const double default_equi_tol = 1e-7;
    const int default_max_limit_iter = 50;
    const double default_limit_tol = 0.01;

    public override void registerEvaluationUnits(EvaluationUnitManager mngr)
    {
      var unit = new EvaluationUnit(name(), display_name(),
        "Applies the Newton-Raphson method in combination with the bisection method for " +
        "finding the limit load factor in case no equilibrium can be found. The first nSteps " +
        "load-cases are applied consecutively up to a load-factor of 1; the remaining " +
        "load-cases are then added separately.", null
      ) { Icon = Properties.Resources.AnalyseThNL };

      mngr.RegisterUnit(unit);

      unit.RegisterInputParam(new Param_Integer(), "Number of Load-Steps", "nLoadSteps",
        "Number of load-cases which shall act as load-steps. They are added one after the other.",
        GH_ParamAccess.item, new GH_Integer(default_n_load_steps));
      unit.RegisterInputParam(new Param_Integer(), "Number of Load-Increments", "nLoadIncs",
        "Number of increments per load step", GH_ParamAccess.item, new GH_Integer(default_n_load_inc));
      unit.RegisterInputParam(new Param_Integer(), "Max. Number of Equilibrium Iterations", "maxEquiIter",
        "Maximum number of equilibrium iterations per load increment",
        GH_ParamAccess.item, new GH_Integer(default_max_equi_iter));
      unit.RegisterInputParam(new Param_Number(), "Equilibrium Tolerance", "EquiTol",
        "Tolerance for out of balance forces and displacements.", GH_ParamAccess.item, new GH_Number(default_equi_tol));
      unit.RegisterInputParam(new Param_Integer(), "Max. Number of Limit Load Iterations", "maxLimitIter",
        "Maximum number of limit load iterations", GH_ParamAccess.item, new GH_Integer(default_max_limit_iter));
      unit.RegisterInputParam(new Param_Number(), "Limit Load Tolerance", "LimitTol",
        "Tolerance for finding load-factors for unstable states or limit displacements.",
        GH_ParamAccess.item, new GH_Number(default_limit_tol));

      // The bound 6 matches the six inputs registered above; adding or removing an input without
      // changing it leaves one required or indexes past the list.
      for (int i = 0; i < 6; ++i)
        unit.Inputs[i].Parameter.Optional = true;
    }

    public override string name() => "Newton-Raphson";
    public override string display_name() => "Newton-Raphson";

    public override void SolveInstance(IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level)
    {
      // Blank means no message; msg is set by the licence check below.
      level = GH_RuntimeMessageLevel.Blank;
      UnitsConversionFactory unit_factory = UnitsConversionFactory.Conv();

      GH_Model obtainedModel = null;
      if (!DA.GetData(0, ref obtainedModel))
      {
        msg = "There is no model to analyze.";
        level = GH_RuntimeMessageLevel.Error;
        return;
      }
      Model model = obtainedModel.Value;

      // An empty message means the licence check passed; any other text is shown as an error and
      // the analysis is skipped.
      var LV = License.getLicense(string.Empty, string.Empty);
      msg = LV.test_withErrorMsg(model.febmodel);
      if (msg != string.Empty)
      {
        level = GH_RuntimeMessageLevel.Error;
        return;
      }

      // If an optional input gives no data, the local keeps the default set here.
      int nLoadSteps = default_n_load_steps, nLoadIncs = default_n_load_inc;
      int maxEquiIter = default_max_equi_iter, maxLimitIter = default_max_limit_iter;
      double equiTol = default_equi_tol, limitTol = default_limit_tol;
      // The DA indices are shifted by one from the unit's own inputs, because index 0 holds the
      // model; the order must match the registration order.
      DA.GetData(1, ref nLoadSteps);
      DA.GetData(2, ref nLoadIncs);
      DA.GetData(3, ref maxEquiIter);
      DA.GetData(4, ref equiTol);
      DA.GetData(5, ref maxLimitIter);
      DA.GetData(6, ref limitTol);

      List<double> Disp, Epot, lambdas;
      string info;
      try
      {
        // The out model replaces the local model variable, so output 0 carries the analysed model
        // and not the input one.
        NonlinAnalyze_NewtonRaph.solve(model, nLoadSteps, nLoadIncs, maxEquiIter, equiTol,
          maxLimitIter, limitTol, out Disp, out Epot, out lambdas, out info, out model);
      }
      catch (Exception e)
      {
        // Any exception from the solver becomes the component's error message, and no outputs are
        // set.
        msg = e.Message;
        level = GH_RuntimeMessageLevel.Error;
        return;
      }

      DA.SetData(0, new GH_Model(model));
      // Displacements go through the cm conversion and energies through the kNm conversion; the
      // load factors in output 4 are written unconverted.
      DA.SetDataList(1, unit_factory.cm().toUnit(Disp));
      DA.SetDataList(2, unit_factory.kNm().toUnit(Epot));
      DA.SetData(3, new GH_String(info));
      DA.SetDataList(4, lambdas);
    }
  }
}
