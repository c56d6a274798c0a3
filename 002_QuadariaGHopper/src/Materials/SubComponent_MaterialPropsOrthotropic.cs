/*
 * Defines the orthotropic material option of a material component. It registers the unit's inputs
 * with defaults in the current display units, refreshes a value list for the strength hypothesis,
 * and builds a FemMaterial_Orthotropic from the data. SolveInstance reads name, sub-name, element
 * identifiers and colour at data indices 0 to 3, and this unit's inputs from index 4 on, so
 * unit.Inputs[k] is read at index k + 4. Dimensional values are converted from display units to
 * base units before construction. Construction errors are reported through msg and level instead
 * of being thrown.
 */
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Utilities;
using Quadaria.Materials;
using Quadaria.Properties;
using RC = Rhino.Commands.Result;
using Quadaria.GHopper.Geometry;
using GH = Grasshopper;
using Utils = Quadaria.Utilities.Utils;
using System;
using Rhino.Geometry;
using Rhino;
namespace Quadaria.GHopper.Materials
{
    public class SubComponent_MaterialPropsOrthotropic : SubComponent
    {
        /// <summary>
        /// These four names fill the strength-hypothesis value list in BeforeSolveInstance; the
        /// entered text is later parsed by FemMaterial.FlowHypothesisFromString.
        /// </summary>
        List<string> strength_hypotheses_options = new List<string>() {
        "Mises",
        "Tresca",
        "Rankine",
        "TsaiWu"};

        public override string name() { return "Orthotropic"; }
        public override string display_name() { return "Orthotropic"; }
        /// <summary>
        /// Registers one evaluation unit and its sixteen optional inputs. Their order fixes the
        /// data indices used in SolveInstance and BeforeSolveInstance, so inserting or reordering
        /// an input shifts every later index in both places.
        /// </summary>
        public override void registerEvaluationUnits(EvaluationUnitManager mngr)
        {
            UnitsConversionFactory conv_loc = UnitsConversionFactory.Conv();
            // The stress, density and thermal factors supply the unit label unitB appended to
            // input names and descriptions; the three factors looked up by string below fix the
            // units in which the literal defaults are written.
            UnitConversion convFactorStress = conv_loc.kN_cm2();
            UnitConversion convFactorDensity = conv_loc.kN_m3();
            UnitConversion convFactorAlphaT = conv_loc._dT();
            UnitConversion convFactorModulus = conv_loc["kN/cm2"];
            UnitConversion convFactorGamma = conv_loc["kN/m3"];
            UnitConversion convFactorAlpha = conv_loc["1/C°"];

            EvaluationUnit unit = new EvaluationUnit(
              this.name(), this.display_name(),
              "Defines the mechanic properties of an orthotrop material.",
              null)
            { Icon = Quadaria.Properties.Resources.MaterialProperties };
            mngr.RegisterUnit(unit);

            // Each default is built as convFactorStress.toUnit(convFactorModulus.toBase(x)): the
            // literal x, written for the 'kN/cm2' factor, is taken to base units and then
            // expressed in the stress factor's unit, so 21000 appears in the unit the label names.
            unit.RegisterInputParam(
              new Param_Number(),
              "Young's Modulus" + convFactorStress.unitB + " dir1",
              "E1",
              "Young's Modulus " + convFactorStress.unitB + " in the first material direction.",
              GH_ParamAccess.item,
              new GH_Number(convFactorStress.toUnit(convFactorModulus.toBase(21000))));
            unit.Inputs[0].Parameter.Optional = true;

            unit.RegisterInputParam(
              new Param_Number(),
              "Young's Modulus" + convFactorStress.unitB+ " dir2",
              "E2",
              "Young's Modulus " + convFactorStress.unitB + " in the second material direction.",
              GH_ParamAccess.item,
              new GH_Number(convFactorStress.toUnit(convFactorModulus.toBase(21000))));
            unit.Inputs[1].Parameter.Optional = true;

            unit.RegisterInputParam(
              new Param_Number(),
              "In-plane shear modulus " + convFactorStress.unitB,
              "G12",
              "In-plane shear modulus " + convFactorStress.unitB + " in the first material direction.",
              GH_ParamAccess.item,
              new GH_Number(convFactorStress.toUnit(convFactorModulus.toBase(8076))));
            unit.Inputs[2].Parameter.Optional = true;

            // nue12 is dimensionless and gets no conversion; -1 is the sentinel that, per the
            // description, asks for nue12 to be derived from E1, E2 and G12.
            unit.RegisterInputParam(
              new Param_Number(),
              "In-plane lateral contraction coefficient",
              "nue12",
              "In-plane lateral contraction coefficient. In case nue12==-1 (the default) the approximate formula of Huber is applied to calculate nue12 from E1, E2 and G12. See HUBER M.T.: The theory of crosswise reinforced ferro-concrete slabs and its application to various constructional problems involving rectangular slabs, Der Bauingenieur, 1923, 4(12), 354-360 and 4(13), 392-395.",
              GH_ParamAccess.item,
              new GH_Number(-1));
            unit.Inputs[3].Parameter.Optional = true;

            unit.RegisterInputParam(
              new Param_Number(),
              "Transverse shear modulus " + convFactorStress.unitB+ " dir1",
              "G31",
              "Transverse shear modulus " + convFactorStress.unitB + " of the material in the section perpendicular to the first material direction.",
              GH_ParamAccess.item,
              new GH_Number(convFactorStress.toUnit(convFactorModulus.toBase(8076))));
            unit.Inputs[4].Parameter.Optional = true;

            unit.RegisterInputParam(
              new Param_Number(),
              "Transverse shear modulus " + convFactorStress.unitB + " dir2",
              "G32",
              "Transverse shear modulus " + convFactorStress.unitB + " of the material in the section perpendicular to the second material direction.",
              GH_ParamAccess.item,
              new GH_Number(convFactorStress.toUnit(convFactorModulus.toBase(8076))));
            unit.Inputs[5].Parameter.Optional = true;

            // The specific-weight default 78.5 passes through the 'kN/m3' factor and the density
            // factor in the same way the stresses do.
            unit.RegisterInputParam(
              new Param_Number(),
              "Specific weight " + convFactorDensity.unitB,
              "gamma",
              "Specific weight " + convFactorDensity.unitB + " of material.",
              GH_ParamAccess.item,
              new GH_Number(convFactorDensity.toUnit(convFactorGamma.toBase(78.5))));
            unit.Inputs[6].Parameter.Optional = true;

            unit.RegisterInputParam(
              new Param_Number(),
              "Coefficient of thermal expansion " + convFactorAlphaT.unitB+ " dir1",
              "alphaT1",
              "Coefficient of thermal expansion " + convFactorAlphaT.unitB + " in the first material direction.",
              GH_ParamAccess.item,
              new GH_Number(convFactorAlphaT.toUnit(convFactorAlpha.toBase(0.000012))));
            unit.Inputs[7].Parameter.Optional = true;

            unit.RegisterInputParam(
              new Param_Number(),
              "Coefficient of thermal expansion " + convFactorAlphaT.unitB + " dir2",
              "alphaT2",
              "Coefficient of thermal expansion " + convFactorAlphaT.unitB + " in the second material direction.",
              GH_ParamAccess.item,
              new GH_Number(convFactorAlphaT.toUnit(convFactorAlpha.toBase(0.000012))));
            unit.Inputs[8].Parameter.Optional = true;

            unit.RegisterInputParam(
              new Param_Number(),
              "Tensile strength " + convFactorStress.unitB + " dir1",
              "ft1",
              "Tensile strength " + convFactorStress.unitB + " in the first material direction. Tensile stresses are positive.",
              GH_ParamAccess.item,
              new GH_Number(convFactorStress.toUnit(convFactorModulus.toBase(23.5))));
            unit.Inputs[9].Parameter.Optional = true;

            unit.RegisterInputParam(
              new Param_Number(),
              "Tensile strength " + convFactorStress.unitB + " dir2",
              "ft2",
              "Tensile strength " + convFactorStress.unitB + " in the second material direction. Tensile stresses are positive.",
              GH_ParamAccess.item,
              new GH_Number(convFactorStress.toUnit(convFactorModulus.toBase(23.5))));
            unit.Inputs[10].Parameter.Optional = true;

            // Compressive strengths default to negative values, matching the sign rule stated in
            // the description.
            unit.RegisterInputParam(
              new Param_Number(),
              "Compressive strength " + convFactorStress.unitB+ " dir1",
              "fc1",
              "Compressive strength " + convFactorStress.unitB + " in the first material direction. Compressive stresses are negative.",
              GH_ParamAccess.item,
              new GH_Number(convFactorStress.toUnit(convFactorModulus.toBase(-23.5))));
            unit.Inputs[11].Parameter.Optional = true;

            unit.RegisterInputParam(
              new Param_Number(),
              "Compressive strength " + convFactorStress.unitB+ " dir2",
              "fc2",
              "Compressive strength " + convFactorStress.unitB + " in the second material direction. Compressive stresses are negative.",
              GH_ParamAccess.item,
              new GH_Number(convFactorStress.toUnit(convFactorModulus.toBase(-23.5))));
            unit.Inputs[12].Parameter.Optional = true;

            unit.RegisterInputParam(
              new Param_Number(),
              "Shear strength " + convFactorStress.unitB + " dir1/2",
              "t12",
              "Shear strength " + convFactorStress.unitB + " between directions 1 and 2.",
              GH_ParamAccess.item,
              new GH_Number(convFactorStress.toUnit(convFactorModulus.toBase(13.6))));
            unit.Inputs[13].Parameter.Optional = true;

            // F12 is a plain coefficient with default 0 and no unit conversion.
            unit.RegisterInputParam(
              new Param_Number(),
              "Tsai-Wu int.coeff.",
              "F12",
              "Tsai-Wu interaction coefficient",
              GH_ParamAccess.item,
              new GH_Number(0));
            unit.Inputs[14].Parameter.Optional = true;

            // Free text is accepted; the value list attached in BeforeSolveInstance offers the
            // four names in strength_hypotheses_options.
            unit.RegisterInputParam(
            new Param_String(),
             "Strength Hypothesis",
             "S-Hypo",
             "Name of strength hypothesis to applied for assessing a material's "
             + "utilization in a bi-axial stress state. Can be the following: "
             + "'Mises', 'Tresca', 'Rankine' or 'TsaiWu'. "
             + "Add a 'ValueList'-component for easy selection or "
             + "use 'Expand ValueLists' from the component's context menu.",
             GH_ParamAccess.item,
             new GH_String("MISES"));
            unit.Inputs[15].Parameter.Optional = true;
        }

        public override void BeforeSolveInstance(GH_Component component)
        {
            // Index 19 is this unit's sixteenth input (15 + 4), the strength hypothesis, so the
            // value-list refresh targets that input.
            ValueListUtils.updateValueLists(component, 19,
              strength_hypotheses_options,
              null,
               GH_ValueListMode.DropDown);
        }

        public override void SolveInstance(
          IGH_DataAccess DA,
          out string msg,
          out GH_RuntimeMessageLevel level)
        {
            // Warning is only a preset: msg stays empty on success, and the catch below raises
            // level to Error.
            msg = string.Empty;
            level = GH_RuntimeMessageLevel.Warning;

            UnitsConversionFactory conv = UnitsConversionFactory.Conv();
            UnitConversion convFactorStress = conv.kN_cm2();
            UnitConversion convFactorDensity = conv.kN_m3();
            UnitConversion convFactorAlphaT = conv._dT();

            // Fallbacks for the first four data indices: 'Steel' and 'S235' as name and sub-name,
            // an empty identifier and no colour.
            GH_String name = new GH_String("Steel");
            DA.GetData(0, ref name);

            GH_String subName = new GH_String("S235");
            DA.GetData(1, ref subName);

            List<string> elemIds = new List<string>();
            IGH_Goo idIn = new GH_String(string.Empty);
            DA.GetData(2, ref idIn);
            GHUtils.readElementIDs(idIn, out elemIds, true);

            GH_Colour colorIn = new GH_Colour();
            System.Drawing.Color? color = null;
            if (DA.GetData(3, ref colorIn))
                color = colorIn.Value;

            // Each dimensional input follows the same three steps: start from the base value
            // expressed in the display unit, let GetData overwrite it if data is present, then
            // convert back to base units. With no E1 connected, for example, eMod1 ends as
            // toBase(toUnit(21000)).
            double eMod1 = convFactorStress.toUnit(21000);
            DA.GetData(4, ref eMod1);
            eMod1 = convFactorStress.toBase(eMod1);
            double eMod2 = convFactorStress.toUnit(21000);
            DA.GetData(5, ref eMod2);
            eMod2 = convFactorStress.toBase(eMod2);
            double gModXY = convFactorStress.toUnit(8076);
            DA.GetData(6, ref gModXY);
            gModXY = convFactorStress.toBase(gModXY);
            // nueXY is read as given, without conversion, so the -1 sentinel reaches the
            // constructor unchanged.
            double nueXY = -1;
            DA.GetData(7, ref nueXY);
            double gModXZ = convFactorStress.toUnit(8076);
            // Index 8 (G31) is stored in gModXZ and index 9 (G32) in gModYZ.
            DA.GetData(8, ref gModXZ);
            gModXZ = convFactorStress.toBase(gModXZ);
            double gModYZ = convFactorStress.toUnit(8076);
            DA.GetData(9, ref gModYZ);
            gModYZ = convFactorStress.toBase(gModYZ);
            double gamma = convFactorDensity.toUnit(78.5);
            DA.GetData(10, ref gamma);
            gamma = convFactorDensity.toBase(gamma);
            double alphaUT1 = convFactorAlphaT.toUnit(0.000012);
            DA.GetData(11, ref alphaUT1);
            alphaUT1 = convFactorAlphaT.toBase(alphaUT1);
            double alphaUT2 = convFactorAlphaT.toUnit(0.000012);
            DA.GetData(12, ref alphaUT2);
            alphaUT2 = convFactorAlphaT.toBase(alphaUT2);
            double ft1 = convFactorStress.toUnit(23.5);
            DA.GetData(13, ref ft1);
            ft1 = convFactorStress.toBase(ft1);
            double ft2 = convFactorStress.toUnit(23.5);
            DA.GetData(14, ref ft2);
            ft2 = convFactorStress.toBase(ft2);
            double fc1 = convFactorStress.toUnit(-23.5);
            DA.GetData(15, ref fc1);
            fc1 = convFactorStress.toBase(fc1);
            double fc2 = convFactorStress.toUnit(-23.5);
            DA.GetData(16, ref fc2);
            fc2 = convFactorStress.toBase(fc2);
            // Index 17 is the t12 shear-strength input; its value is stored in fc and passed as
            // the constructor's fourteenth argument.
            double fc = convFactorStress.toUnit(13.6);
            DA.GetData(17, ref fc);
            fc = convFactorStress.toBase(fc);
            // Index 18 is the Tsai-Wu coefficient F12, stored in ft and, like nueXY, left
            // unconverted.
            double ft = 0;
            DA.GetData(18, ref ft);

            GH_String strHypo = new GH_String("MISES");
            DA.GetData(19, ref strHypo);

            // The text is turned into its enum before the try block, so only errors from
            // construction and AddBeamId are reported through msg.
            var strHypoEnum = FemMaterial.FlowHypothesisFromString(strHypo.Value);

            FemMaterial mat = null;
            try
            {
                // The constructor takes its values in a different order from the inputs; for
                // example, alphaUT1 and alphaUT2 come after the hypothesis. Adding a field
                // therefore means keeping both sequences matched.
                mat = new FemMaterial_Orthotropic(
                  name.Value,
                  subName.Value,
                  eMod1,
                  eMod2,
                  gModXY,
                  nueXY,
                  gModXZ,
                  gModYZ,
                  gamma,
                  ft1,
                  ft2,
                  fc1,
                  fc2,
                  fc,
                  ft,
                  strHypoEnum,
                  alphaUT1,
                  alphaUT2,
                  color);

                // Each identifier read from index 2 is attached to the new material.
                foreach (string beamId in elemIds)
                    mat.AddBeamId(beamId);
            }
            catch (Exception e)
            {
                level = GH_RuntimeMessageLevel.Error;
                // The message carries DA.Iteration so the failing item can be located when the
                // component runs over many data items; returning leaves output 0 unset for this
                // iteration.
                msg = "Material #" + DA.Iteration.ToString() + " " + e.Message;
                return;
            }

            // The material is wrapped as goo for the single output.
            DA.SetData(0, new GH_FemMaterial(mat));
        }
    }
}
