/*
 * Builds an initial-strain load from an axial strain and a curvature vector, applied to the listed
 * elements under a named load case. The strain input accepts either a number, which becomes equal
 * X and Y strains, or a vector. registerEvaluationUnits marks all four inputs optional.
 * SolveInstance converts strain and curvature to base units, creates a StrainLoad and wraps it for
 * output.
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
  /// Quadaria Grasshopper component for load strains.
  /// </summary>
  public class SubComponent_Strain: SubComponent
  {

    private static readonly int DefaultLoadcase = 0;
    static readonly string default_beam_id = string.Empty;

    public override string name()
    {
      return "InitialStrain";
    }

    public override string display_name()
    {
      return "InitialStrain";
    }

    public override void registerEvaluationUnits(
      EvaluationUnitManager mngr)
    {
      EvaluationUnit unit = new EvaluationUnit(
        name(), display_name(),
        "Sets strain loads on elements.",
        null)
      { Icon = Quadaria.Properties.Resources.PreTen };
      mngr.RegisterUnit(unit);

      UnitsConversionFactory f = UnitsConversionFactory.Conv();
      UnitConversion converter_mystrain = f.mystrain();
      UnitConversion converter_m = f._m();

      // Generic object rather than a vector parameter, so SolveInstance can accept either a scalar
      // or a vector here.
      unit.RegisterInputParam(
        new Grasshopper.Kernel.Parameters.Param_GenericObject(), "Eps0", "Eps0",
        "Initial axial strain " + converter_mystrain.unitB + " imposed on element. Elongation is positive. "
        + "Provide either a number or a vector. In the latter case X- and Y-strains act "
        + "in the corresponding local directions of shell elements. In the former case "
        + "two strains of equal size will be imposed in the X- and Y-directions of shells.",
        GH_ParamAccess.item);
      unit.Inputs[0].Parameter.Optional = true;

      unit.RegisterInputParam(
        new Grasshopper.Kernel.Parameters.Param_Vector(), "Kappa0", "Kappa0",
        "Initial curvature " + converter_m.unitB + " imposed on element in local coordinates. "
        + "Anticlockwise rotation about the local axes is positive.", GH_ParamAccess.item);
      unit.Inputs[1].Parameter.Optional = true;

      unit.RegisterInputParam(
        new Grasshopper.Kernel.Parameters.Param_String(), "Element Identifiers", "ElemIds",
        "Identifiers of elements to which the pretension applies",
        GH_ParamAccess.list, new GH_String(default_beam_id));
      unit.Inputs[2].Parameter.Optional = true;

      unit.RegisterInputParam(
        new Grasshopper.Kernel.Parameters.Param_String(), "LCase", "LCase",
        "Name of load-case", GH_ParamAccess.item, new GH_String(DefaultLoadcase.ToString()));
      unit.Inputs[3].Parameter.Optional = true;
    }

    public override void SolveInstance(
      IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level)
    {
      msg = string.Empty;
      level = GH_RuntimeMessageLevel.Blank;

      UnitsConversionFactory f = UnitsConversionFactory.Conv();
      UnitConversion converter_mystrain = f.mystrain();
      UnitConversion converter_m = f._m();

      // input parameters
      IGH_Goo gh_eps0 = null;
      Vector3 eps0 = new Vector3();
      // Conversion and unit scaling happen only when a value was supplied; otherwise eps0 stays
      // default-constructed.
      if (DA.GetData(0, ref gh_eps0))
      {
        double val = 0;
        // A number is tried before a vector: a scalar 2 becomes (2, 2, 0) before unit conversion,
        // so both in-plane directions get the same strain and Z stays 0.
        if (GHUtils.convert(gh_eps0, ref val))
          eps0 = new Vector3(val, val, 0);
        else if (GHUtils.convert(gh_eps0, ref eps0))
        { }
        else
        {
          // Neither a number nor a vector: report an error and leave the output unset.
          msg = "Input plug Eps0: could not convert value to double or vector.";
          level = GH_RuntimeMessageLevel.Error;
          return;
        }
        eps0 = converter_mystrain.toBase(eps0);
      }

      GH_Vector kappa0 = new GH_Vector();
      // Optional input; without a value, the default GH_Vector is converted just like a supplied
      // curvature.
      DA.GetData(1, ref kappa0);
      Vector3 kappa0Ar = converter_m.toBase(ToSynoRo.Convert(kappa0.Value));

      List<GH_String> loadCaseElemIds = new List<GH_String>();
      DA.GetDataList(2, loadCaseElemIds);
      // Element identifiers are reduced to plain strings before being passed to StrainLoad.
      List<string> caseElems = FromGH.Values(loadCaseElemIds);

      GH_String loadCase = new GH_String(DefaultLoadcase.ToString());
      DA.GetData(3, ref loadCase);

      // The load-case name falls back to "0" from DefaultLoadcase when LCase is not supplied.
      DA.SetData(0, new GH_Load(new StrainLoad(caseElems, eps0, kappa0Ar, loadCase.Value)));
    }
  }
}
