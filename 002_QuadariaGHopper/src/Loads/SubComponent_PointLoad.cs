/*
 * Builds a point load from optional force and moment vectors placed at either a node index or a
 * position. The load carries a load-case name and a flag for whether it rotates with the node.
 * registerEvaluationUnits declares five inputs, and only the index-or-position input is required.
 * SolveInstance reads them, converts force and moment to base units and wraps the resulting
 * PointLoad for output.
 */
using System;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Geometry;
using ToSynoRo = Quadaria.GHopper.Geometry.ToSynoRo;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Loads;
using Quadaria.Utilities;
using Vector3 = Quadaria.Geometry.Vector3;
using Point3 = Quadaria.Geometry.Point3;

namespace Quadaria.GHopper.Loads
{
  /// <summary>
  /// Quadaria Grasshopper component for point loads.
  /// </summary>
  public class SubComponent_PointLoad : SubComponent
  {
    /// <summary>
    /// Used both as the registered default for LCase and as SolveInstance's starting value, so an
    /// unconnected load case is named "0".
    /// </summary>
    private static int default_loadcase = 0;
    private static bool default_local = false;

    public override string name()
    {
      return "Point";
    }

    public override string display_name()
    {
      return "Point";
    }

    public override void registerEvaluationUnits(
      EvaluationUnitManager mngr)
    {
      UnitsConversionFactory f = UnitsConversionFactory.Conv();
      UnitConversion converter_kN = f.kN();
      UnitConversion converter_kN_m = f.kNm();

      EvaluationUnit unit = new EvaluationUnit(
        name(), display_name(),
        "Creates point loads at points of given index or position.",
        null)
      { Icon = Quadaria.Properties.Resources.Force };
      mngr.RegisterUnit(unit);

      unit.RegisterInputParam(
        new Grasshopper.Kernel.Parameters.Param_Vector(), "Force Vector", "Force",
        "Input force vector " + converter_kN.unitB, GH_ParamAccess.item);
      // Force and moment are both optional; an unconnected input leaves the default GH_Vector,
      // which SolveInstance still converts.
      unit.Inputs[0].Parameter.Optional = true;

      unit.RegisterInputParam(
        new Grasshopper.Kernel.Parameters.Param_Vector(), "Moment Vector", "Moment",
        "Input moment vector " + converter_kN_m.unitB, GH_ParamAccess.item);
      unit.Inputs[1].Parameter.Optional = true;

      unit.RegisterInputParam(
        new Grasshopper.Kernel.Parameters.Param_Boolean(), "Local?", "Local?",
        "'True' if the load rotates with the node in large deformation analysis.", GH_ParamAccess.item,
        new GH_Boolean(default_local));
      unit.Inputs[2].Parameter.Optional = true;

      // A generic object, so either an integer index or a point can be connected; this is the only
      // input not marked optional.
      unit.RegisterInputParam(
        new Grasshopper.Kernel.Parameters.Param_GenericObject(), "Pos|Ind", "Pos|Ind",
        "Input indexes or coordinates", GH_ParamAccess.item);

      unit.RegisterInputParam(
        new Grasshopper.Kernel.Parameters.Param_String(), "LCase", "LCase",
        "Name of load-case", GH_ParamAccess.item, new GH_String(default_loadcase.ToString()));
      unit.Inputs[4].Parameter.Optional = true;
    }

    public override void SolveInstance(
      IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level)
    {
      msg = String.Empty;
      level = GH_RuntimeMessageLevel.Blank;

      UnitsConversionFactory f = UnitsConversionFactory.Conv();
      UnitConversion converter_kN = f.kN();
      UnitConversion converter_kN_m = f.kNm();

      // input parameters
      GH_Vector force = new GH_Vector();
      // GetData's result is ignored for the optional inputs, so an unset force or moment keeps its
      // default-constructed vector and still passes through unit conversion.
      DA.GetData(0, ref force);
      Vector3 forces = converter_kN.toBase(ToSynoRo.Convert(force.Value));
      GH_Vector moment = new GH_Vector();
      DA.GetData(1, ref moment);
      Vector3 moments = converter_kN_m.toBase(ToSynoRo.Convert(moment.Value));
      GH_Boolean local = new GH_Boolean(default_local);
      DA.GetData(2, ref local);
      IGH_Goo gh_index = null;
      // Without an index or position, nothing is output and no message is set.
      if (!DA.GetData(3, ref gh_index))
        return;
      GH_String loadCase = new GH_String(default_loadcase.ToString());
      DA.GetData(4, ref loadCase);

      // call analysis kernel
      PointLoad load = null;
      string cName = loadCase.Value;
      int index = 0;
      Point3 point = new Point3();
      // The integer conversion is tried first, so a position is used only when the value does not
      // convert to an index.
      if (GHUtils.convert(gh_index, ref index))
      {
        load = new PointLoad(index, forces, moments, cName, local.Value);
      }
      else if (GHUtils.convert(gh_index, ref point))
      {
        load = new PointLoad(point, forces, moments, cName, local.Value);
      }
      else
      {
        // Neither conversion worked, so the solve reports an error level and leaves the output
        // unset.
        msg = "Input plug Index: could not convert values to integers or vectors.";
        level = GH_RuntimeMessageLevel.Error;
        return;
      }
      // set output parameters
      DA.SetData(0, new GH_Load(load));
    }
  }
}
