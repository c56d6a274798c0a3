/*
 * Builds a temperature load from a uniform temperature change and a linear temperature-gradient
 * vector, applied to the listed elements under a named load case. registerEvaluationUnits declares
 * four inputs, all optional. SolveInstance reads each input, converts T and the gradient to base
 * units, creates a TemperatureLoad and wraps it for output.
 */
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Quadaria.GHopper.Geometry;
using ToSynoRo = Quadaria.GHopper.Geometry.ToSynoRo;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Loads;
using Quadaria.Utilities;
using Vector3 = Quadaria.Geometry.Vector3;

namespace Quadaria.GHopper.Loads
{
  /// <summary>
  /// Quadaria Grasshopper component for temperature loads.
  /// </summary>
  public class SubComponent_Temperature : SubComponent
  {
    /// <summary>
    /// Supplies the registered default for LCase and SolveInstance's fallback, so an unset load
    /// case is named "0".
    /// </summary>
    static int default_loadcase = 0;
    static string default_beam_id = string.Empty;

    public override string name()
    {
      return "Temperature";
    }

    public override string display_name()
    {
      return "Temperature";
    }

    public override void registerEvaluationUnits(
      EvaluationUnitManager mngr)
    {
      EvaluationUnit unit = new EvaluationUnit(
        name(), display_name(),
        "Sets temperature strains on elements.",
        null)
      { Icon = Quadaria.Properties.Resources.TemperatureLoad };
      mngr.RegisterUnit(unit);

      UnitsConversionFactory f = UnitsConversionFactory.Conv();
      UnitConversion converter_dT = f.dT();
      UnitConversion converter_dT_m = f.ddT_m();

      // Registration order fixes indices 0 to 3, which SolveInstance reads and the Optional lines
      // below refer to.
      unit.RegisterInputParam(
        new Grasshopper.Kernel.Parameters.Param_Number(), "Uniform change of Temperature", "T",
        "Uniform Temperature change " + converter_dT.unitB + " relative to temperature at time of construction.", GH_ParamAccess.item);
      unit.Inputs[0].Parameter.Optional = true;

      unit.RegisterInputParam(
        new Grasshopper.Kernel.Parameters.Param_Vector(), "Linear change of Temperature", "ΔT",
        "Linear temperature change " + converter_dT_m.unitB + " imposed on the element. Positive temperature gradients produce "
        + " positive rotations about the corresponding local element axes.", GH_ParamAccess.item);
      unit.Inputs[1].Parameter.Optional = true;

      unit.RegisterInputParam(
        new Grasshopper.Kernel.Parameters.Param_String(), "Element Identifiers", "ElemIds",
        "Identifier of elements to which the temperature load applies",
        GH_ParamAccess.list, new GH_String(default_beam_id));
      unit.Inputs[2].Parameter.Optional = true;

      unit.RegisterInputParam(
        new Grasshopper.Kernel.Parameters.Param_String(), "LCase", "LCase",
        "Name of load-case", GH_ParamAccess.item, new GH_String(default_loadcase.ToString()));
      unit.Inputs[3].Parameter.Optional = true;
    }

    public override void SolveInstance(
      IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level)
    {
      msg = string.Empty;
      level = GH_RuntimeMessageLevel.Blank;

      UnitsConversionFactory f = UnitsConversionFactory.Conv();
      UnitConversion converter_dT = f.dT();
      UnitConversion converter_dT_m = f.ddT_m();

      // Input parameters
      double T = 0.0;
      // GetData's result is ignored, so with nothing connected T keeps 0.0 and still passes
      // through the converter.
      DA.GetData(0, ref T);
      T = converter_dT.toBase(T);

      GH_Vector dT_m = new GH_Vector();
      DA.GetData(1, ref dT_m);
      // The gradient is converted to the library's vector type before scaling with the per-length
      // temperature converter.
      Vector3 dT_mAr = converter_dT_m.toBase(ToSynoRo.Convert(dT_m.Value));

      List<GH_String> loadCaseElemIds = new List<GH_String>();
      DA.GetDataList(2, loadCaseElemIds);
      // Element identifiers are reduced to plain strings before being passed to TemperatureLoad.
      List<string> caseElems = FromGH.Values(loadCaseElemIds);

      GH_String loadCase = new GH_String(default_loadcase.ToString());
      DA.GetData(3, ref loadCase);

      // The load-case name falls back to "0" when LCase is not supplied.
      DA.SetData(0, new GH_Load(new TemperatureLoad(caseElems, T, dT_mAr, loadCase.Value)));
    }
  }
}
