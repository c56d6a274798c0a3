/*
 * Builds an isotropic FEM material from Grasshopper inputs and sends it to output 0.
 * registerEvaluationUnits declares six optional numeric inputs: stiffness, weight, thermal
 * expansion and yield strength. Each default is converted into the display unit of its conversion.
 * SolveInstance reads inputs by fixed index: 0 to 3 hold name, grade, element ids and colour, and
 * 4 to 9 hold the numbers. It converts each number to base units, builds a FemMaterial_Isotrop and
 * attaches the element ids. A constructor exception becomes an error message. A shear modulus
 * outside E/3 to E/2 only raises a warning.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

using Quadaria.Utilities;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Materials;

namespace Quadaria.GHopper.Materials.Deprecated
{
  public class SubComponent_MaterialPropsIsotrop_7_OBSOLETE : SubComponent
  {
    public override string name()
    {
      return "Isotrop";
    }

    public override string display_name()
    {
      return "Isotrop";
    }

    /// <summary>
    /// The order of the RegisterInputParam calls fixes the positions of unit.Inputs, so each
    /// Inputs[k] line must follow the registration it refers to.
    /// </summary>
    public override void registerEvaluationUnits(EvaluationUnitManager mngr)
    {
      // base units
      UnitsConversionFactory f = UnitsConversionFactory.Conv();
      // Only the unitB text and toUnit of these three conversions reach the user: unitB is
      // appended to the labels and toUnit gives the shown defaults.
      UnitConversion N2mm2 = f.kN_cm2();
      UnitConversion kNm3 = f.kN_m3();
      UnitConversion _dT = f._dT();

      // input default values
      UnitConversion N_per_mm2_2_kN_per_m2 = f["kN/cm2"];
      UnitConversion gammaStahl_2_kN_per_m3 = f["kN/m3"];
      UnitConversion C_2_K = f["1/C°"];

      EvaluationUnit unit = new EvaluationUnit(name(), display_name(),
        "Defines the mechanic properties of an isotrop material.",
              null);
      unit.Icon = Properties.Resources.MaterialProperties;

      mngr.RegisterUnit(unit);

      // Each default is first taken to base units through a lookup by unit string (f["kN/cm2"]
      // here), then shown in the display unit through N2mm2.toUnit.
      unit.RegisterInputParam(new Param_Number(),
        "Young's Modulus " + N2mm2.unitB,
        "E",
        "Young's Modulus " + N2mm2.unitB + " of the material.",
        GH_ParamAccess.item,
        new GH_Number(N2mm2.toUnit(N_per_mm2_2_kN_per_m2.toBase(21000.0))));
      // Marking the input optional lets the component run while the input is unconnected.
      unit.Inputs[0].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Number(),
        "In-plane shear modulus " + N2mm2.unitB,
        "G12",
        "In-plane shear modulus " + N2mm2.unitB + " of the material.",
        GH_ParamAccess.item,
        new GH_Number(N2mm2.toUnit(N_per_mm2_2_kN_per_m2.toBase(8076.0))));
      unit.Inputs[1].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Number(),
        "Transverse shear modulus " + N2mm2.unitB,
        "G3",
        "Transverse shear modulus " + N2mm2.unitB + " of the material.",
        GH_ParamAccess.item,
        new GH_Number(N2mm2.toUnit(N_per_mm2_2_kN_per_m2.toBase(8076.0))));
      unit.Inputs[2].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Number(),
        "Specific weight " + kNm3.unitB,
        "gamma",
        "Specific weight " + kNm3.unitB + " of material.",
        GH_ParamAccess.item,
        new GH_Number(kNm3.toUnit(gammaStahl_2_kN_per_m3.toBase(78.5))));
      unit.Inputs[3].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Number(),
        "Coefficient of thermal expansion " + _dT.unitB,
        "alphaT",
        "Coefficient of thermal expansion " +
        _dT.unitB + " of the material.",
        GH_ParamAccess.item,
        new GH_Number(
          _dT.toUnit(C_2_K.toBase(1.2E-5))));
      unit.Inputs[4].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Number(),
        "Yield strength " + N2mm2.unitB,
        "fy",
        "Yield strength " + N2mm2.unitB + " of the material.",
        GH_ParamAccess.item,
        new GH_Number(N2mm2.toUnit(N_per_mm2_2_kN_per_m2.toBase(23.5))));
      unit.Inputs[5].Parameter.Optional = true;
    }

    /// <summary>
    /// Gets its result by reading the inputs, converting each number to base units and building the
    /// material. msg and level report the outcome; msg stays empty when nothing is wrong.
    /// </summary>
    public override void SolveInstance(
      IGH_DataAccess DA,
      out string msg, out GH_RuntimeMessageLevel level)
    {
      msg = string.Empty;
      level = GH_RuntimeMessageLevel.Warning;

      // The used unit convertors
      UnitsConversionFactory f = UnitsConversionFactory.Conv();
      UnitConversion e = f.kN_cm2();
      UnitConversion i = f.kN_m3();
      UnitConversion m = f._dT();

      // collect input data
      GH_String srl = new GH_String("Steel");
      // GetData keeps the preset value when the input supplies nothing, so "Steel" and "S235" act
      // as fallbacks; the same holds for every numeric read below.
      DA.GetData(0, ref srl);
      GH_String brand = new GH_String("S235");
      DA.GetData(1, ref brand);
      List<string> L_IDs = new List<string>();
      IGH_Goo beam_ids = new GH_String(string.Empty);
      DA.GetData(2, ref beam_ids);
      // Input 2 is read as a single item and turned into a list of id strings, which are later
      // attached to the material.
      GHUtils.readElementIDs(beam_ids, out L_IDs, true);
      GH_Colour rgb_colour = new GH_Colour();
      Color? oCol = null;
      // oCol stays null unless a colour was actually read, so the material receives no colour by
      // default.
      if (DA.GetData(3, ref rgb_colour)) oCol = rgb_colour.Value;
      // Each number follows the same three steps: a default in display units, an optional
      // overwrite from the input, then conversion to base units with the same converter.
      double E = e.toUnit(21000.0);
      DA.GetData(4, ref E);
      E = e.toBase(E);
      double G12 = e.toUnit(8076.0);
      DA.GetData(5, ref G12);
      G12 = e.toBase(G12);
      double G3 = e.toUnit(8076.0);
      DA.GetData(6, ref G3);
      G3 = e.toBase(G3);
      double gamma = i.toUnit(78.5);
      DA.GetData(7, ref gamma);
      gamma = i.toBase(gamma);
      double alphaT = m.toUnit(1.2E-5);
      DA.GetData(8, ref alphaT);
      alphaT = m.toBase(alphaT);
      double fy = e.toUnit(23.5);
      DA.GetData(9, ref fy);
      fy = e.toBase(fy);

      FemMaterial fMat = null;
      try
      {
        // fy is passed together with its negation -fy. Any exception from the constructor or from
        // AddBeamId is caught below.
        fMat = new FemMaterial_Isotrop(
          srl.Value,
          brand.Value,
          E, G12, G3, gamma, fy, -fy,
          FemMaterial.FlowHypothesis.mises,
          alphaT, oCol);
        foreach (string id in L_IDs) fMat.AddBeamId(id);
      }
      catch (Exception exc)
      {
        level = GH_RuntimeMessageLevel.Error;
        // The iteration number tells which material of a multi-item solve failed.
        msg = "Material #" + DA.Iteration.ToString() + " " + exc.Message;
        // Returning here skips SetData, so a failed iteration produces no material.
        return;
      }
      // Example: E = 21000 and G12 = 8076 in the same unit give bounds 7000 and 10500, so no
      // warning is raised. G12 = 12000 would exceed E/2 and raise one.
      if (G12 > E * 0.5 || G12 < E / 3.0)
      {
        level = GH_RuntimeMessageLevel.Warning;
        msg = "Material #" + DA.Iteration.ToString() + " : " +
          "For isotropic materials G must be larger than E/3 and smaller " +
          "than E/2. If this condition is not fulfilled the material behaves " +
          "very strange. It may lead to an unstable structure.";
      }

      // Reached after a warning as well, so an out-of-range shear modulus still yields a material.
      DA.SetData(0, new GH_FemMaterial(fMat));
    }
  }
}
