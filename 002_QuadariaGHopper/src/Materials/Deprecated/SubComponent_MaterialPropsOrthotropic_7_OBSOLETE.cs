/*
 * Builds an orthotropic FEM material from Grasshopper inputs and places it on output 0.
 * registerEvaluationUnits declares eleven optional numeric inputs: moduli, contraction
 * coefficient, weight, directional thermal expansion and directional yield strengths. Each default
 * is converted into the display unit. SolveInstance reads inputs by fixed index: 0 to 3 hold name,
 * grade, element ids and colour, and 4 to 14 hold the numbers. It converts all numbers except
 * nue12 to base units, constructs a FemMaterial_Orthotropic and attaches the ids. Any exception
 * during that step turns into an error message, and no output is set.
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
  public class SubComponent_MaterialPropsOrthotropic_7_OBSOLETE : SubComponent
  {
    public override string name()
    {
      return "Orthotropic";
    }

    public override string display_name()
    {
      return "Orthotropic";
    }

    /// <summary>
    /// Registration order defines the positions in unit.Inputs, so every
    /// Inputs[k].Parameter.Optional line must match the input registered just before it.
    /// </summary>
    public override void registerEvaluationUnits(EvaluationUnitManager mngr)
    {
      // base units
      UnitsConversionFactory f = UnitsConversionFactory.Conv();
      // These converters provide the unitB suffix for labels and the toUnit step for defaults.
      UnitConversion N2mm2 = f.kN_cm2();
      UnitConversion kNm3 = f.kN_m3();
      UnitConversion _dT = f._dT();

      // input default values
      UnitConversion N_per_mm2_2_kN_per_m2 = f["kN/cm2"];
      UnitConversion gammaStahl_2_kN_per_m3 = f["kN/m3"];
      UnitConversion C_2_K = f["1/C°"];
 
      EvaluationUnit unit = new EvaluationUnit(name(),display_name(),
              "Defines the mechanic properties of an orthotrop material.",
              null);
      unit.Icon = Properties.Resources.MaterialProperties;

      mngr.RegisterUnit(unit);
      
      // The default is converted to base units through the lookup f["kN/cm2"] and then expressed
      // in the display unit with N2mm2.toUnit.
      unit.RegisterInputParam(new Param_Number(),
        "Young's Modulus" + N2mm2.unitB + " dir1",
        "E1",
        "Young's Modulus " + N2mm2.unitB + 
          " in the first material direction.",
        GH_ParamAccess.item,
        new GH_Number(N2mm2.toUnit(N_per_mm2_2_kN_per_m2.toBase(21000.0))));
      unit.Inputs[0].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Number(),
        "Young's Modulus" + N2mm2.unitB + " dir2",
        "E2",
        "Young's Modulus " + N2mm2.unitB + 
          " in the second material direction.",
        GH_ParamAccess.item,
        new GH_Number(N2mm2.toUnit(N_per_mm2_2_kN_per_m2.toBase(21000.0))));
      unit.Inputs[1].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Number(),
        "In-plane shear modulus " + N2mm2.unitB,
        "G12",
       "In-plane shear modulus " + N2mm2.unitB +
          " in the first material direction.",
        GH_ParamAccess.item,
        new GH_Number(N2mm2.toUnit(N_per_mm2_2_kN_per_m2.toBase(8076.0))));
      unit.Inputs[2].Parameter.Optional = true;

      // The value -1 marks the case described in the input text, so it is registered as a raw
      // number without unit conversion.
      unit.RegisterInputParam(new Param_Number(),
        "In-plane lateral contraction coefficient",
        "nue12",
        "In-plane lateral contraction coefficient. In case nue12==-1 (the " +
        "default) the approximate formula of Huber is applied to calculate " +
        "nue12 from E1, E2 and G12. See HUBER M.T.: The theory of crosswise " +
        "reinforced ferro-concrete slabs and its application to various " +
        "constructional problems involving rectangular slabs, Der Bauingenieur, " +
        "1923, 4(12), 354-360 and 4(13), 392-395.",
        GH_ParamAccess.item,
        new GH_Number(-1.0));
      unit.Inputs[3].Parameter.Optional = true;
      
      // Both transverse shear moduli G31 and G32 share the default used for G12.
      unit.RegisterInputParam(new Param_Number(),
        "Transverse shear modulus " + N2mm2.unitB + " dir1",
        "G31",
        "Transverse shear modulus " + N2mm2.unitB + 
          " of the material in the section perpendicular to the first " +
          "material direction.",
        GH_ParamAccess.item,
        new GH_Number(N2mm2.toUnit(N_per_mm2_2_kN_per_m2.toBase(8076.0))));
      unit.Inputs[4].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Number(),
        "Transverse shear modulus " + N2mm2.unitB + " dir2",
        "G32",
        "Transverse shear modulus " + N2mm2.unitB + 
          " of the material in the section perpendicular to the second " +
          "material direction.",
        GH_ParamAccess.item,
        new GH_Number(N2mm2.toUnit(N_per_mm2_2_kN_per_m2.toBase(8076.0))));
      unit.Inputs[5].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Number(),
        "Specific weight " + kNm3.unitB,
        "gamma",
        "Specific weight " + kNm3.unitB + " of material.",
        GH_ParamAccess.item,
        new GH_Number(kNm3.toUnit(gammaStahl_2_kN_per_m3.toBase(78.5))));
      unit.Inputs[6].Parameter.Optional = true;

      // Two thermal coefficients allow different expansion along each material direction, and both
      // start from the same default.
      unit.RegisterInputParam(new Param_Number(),
        "Coefficient of thermal expansion " + _dT.unitB + " dir1",
        "alphaT1",
        "Coefficient of thermal expansion " + _dT.unitB + 
          " in the first material direction.",
        GH_ParamAccess.item,
        new GH_Number(_dT.toUnit(C_2_K.toBase(1.2E-5))));
      unit.Inputs[7].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Number(),
        "Coefficient of thermal expansion " + _dT.unitB + " dir2",
        "alphaT2",
        "Coefficient of thermal expansion " + _dT.unitB + 
          " in the second material direction.",
        GH_ParamAccess.item,
        new GH_Number(_dT.toUnit(C_2_K.toBase(1.2E-5))));
      unit.Inputs[8].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Number(),
        "Yield strength " + N2mm2.unitB + " dir1",
        "fy1",
        "Yield strength " + N2mm2.unitB + 
          " in the first material direction.",
        GH_ParamAccess.item,
        new GH_Number(N2mm2.toUnit(N_per_mm2_2_kN_per_m2.toBase(23.5))));
      unit.Inputs[9].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Number(),
        "Yield strength " + N2mm2.unitB + " dir2",
        "fy2",
        "Yield strength " + N2mm2.unitB + 
          " in the second material direction.",
        GH_ParamAccess.item,
        new GH_Number(N2mm2.toUnit(N_per_mm2_2_kN_per_m2.toBase(23.5))));
      unit.Inputs[10].Parameter.Optional = true;
    }

    /// <summary>
    /// Gets its result by reading fifteen inputs, converting each dimensional value to base units
    /// and passing all of them to the orthotropic constructor. msg and level carry any failure
    /// back.
    /// </summary>
    public override void SolveInstance(
      IGH_DataAccess DA,
      out string msg, out GH_RuntimeMessageLevel level)
    {
      // msg remains empty unless construction fails.
      msg = string.Empty;
      level = GH_RuntimeMessageLevel.Warning;

      // The used unit convertors
      UnitsConversionFactory f = UnitsConversionFactory.Conv();
      UnitConversion e = f.kN_cm2();
      UnitConversion i = f.kN_m3();
      UnitConversion m = f._dT();

      // collect input data
      GH_String srl = new GH_String("Steel");
      // When the input carries no data, GetData leaves the preset untouched, so "Steel" and "S235"
      // act as fallbacks; the same applies to the numbers below.
      DA.GetData(0, ref srl);
      GH_String brand = new GH_String("S235");
      DA.GetData(1, ref brand);
      List<string> L_IDs = new List<string>();
      IGH_Goo beam_ids = new GH_String(string.Empty);
      // Input 2 is read as a single item, starting from an empty string, and readElementIDs then
      // splits it into the id list.
      DA.GetData(2, ref beam_ids);
      GHUtils.readElementIDs(beam_ids, out L_IDs, true);
      GH_Colour rgb_colour = new GH_Colour();
      Color? oCol = null;
      // oCol becomes non-null only when a colour was read.
      if (DA.GetData(3, ref rgb_colour)) oCol = rgb_colour.Value;
      // Each number starts as a default in display units, may be replaced from the input, and then
      // goes back to base units through the same converter.
      double E1 = e.toUnit(21000.0);
      DA.GetData(4, ref E1);
      E1 = e.toBase(E1);
      double E2 = e.toUnit(21000.0);
      DA.GetData(5, ref E2);
      E2 = e.toBase(E2);
      double G12 = e.toUnit(8076.0);
      DA.GetData(6, ref G12);
      G12 = e.toBase(G12);
      double nue12 = -1;
      // nue12 passes through unconverted, so -1 reaches the constructor as is.
      DA.GetData(7, ref nue12);
      double G31 = e.toUnit(8076.0);
      DA.GetData(8, ref G31);
      G31 = e.toBase(G31);
      double G32 = e.toUnit(8076.0);
      DA.GetData(9, ref G32);
      G32 = e.toBase(G32);
      double gamma = i.toUnit(78.5);
      DA.GetData(10, ref gamma);
      gamma = i.toBase(gamma);
      double alphaT1 = m.toUnit(1.2E-5);
      DA.GetData(11, ref alphaT1);
      alphaT1 = m.toBase(alphaT1);
      double alphaT2 = m.toUnit(1.2E-5);
      DA.GetData(12, ref alphaT2);
      alphaT2 = m.toBase(alphaT2);
      double fy1 = e.toUnit(23.5);
      DA.GetData(13, ref fy1);
      fy1 = e.toBase(fy1);
      double fy2 = e.toUnit(23.5);
      DA.GetData(14, ref fy2);
      fy2 = e.toBase(fy2);

      FemMaterial fMat = null;
      try
      {
        // fy1 and fy2 are also passed negated as -fy1 and -fy2, followed by two zeros, in the
        // constructor's positional order.
        fMat = new FemMaterial_Orthotropic(
          srl.Value,
          brand.Value,
          E1, E2, G12, nue12, G31, G32, 
          gamma, fy1, fy2, -fy1, -fy2, 0,0,
          FemMaterial.FlowHypothesis.mises,
          alphaT1, alphaT2, oCol);
        // Attaching ids inside the try block means an exception from AddBeamId also ends as a
        // material error.
        foreach (string id in L_IDs) fMat.AddBeamId(id);
      }
      catch (Exception exc)
      {
        level = GH_RuntimeMessageLevel.Error;
        // DA.Iteration tells which item of a multi-item solve failed.
        msg = "Material #" + DA.Iteration.ToString() + " " + exc.Message;
        // Returning here skips SetData, so this iteration leaves output 0 empty.
        return;
      }

      // No check between the moduli is made before output; whatever the constructor accepts is
      // passed on.
      DA.SetData(0, new GH_FemMaterial(fMat));
    }
  }
}
