/*
 * Supplies the isotropic variant of a material-definition component: it declares the extra inputs
 * for this variant, keeps a hypothesis value list in sync, and builds an isotropic material from
 * the wired or default values. registerEvaluationUnits adds eight optional inputs (E, G12, G3,
 * gamma, alphaT, ft, fc, strength hypothesis). SolveInstance reads them at data indices 4 to 11,
 * after group, name, element ids and colour at 0 to 3. Inputs are read in display units and
 * converted back with toBase before the material is built. Construction failures are reported as
 * errors with no output, and an implausible shear modulus produces only a warning.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Materials;
using Quadaria.Utilities;
using System.Collections.Generic;

namespace Quadaria.GHopper.Materials
{
	public class SubComponent_MaterialPropsIsotrop : SubComponent
	{
		public override string name () {
			return "Isotrop";
		}
		public override string display_name () {
			return "Isotrop";
		}

		public override void registerEvaluationUnits (EvaluationUnitManager mngr)
		{
			UnitsConversionFactory convFact = UnitsConversionFactory.Conv();
			UnitConversion kN_cm2 = convFact.kN_cm2();
			UnitConversion kN_m3 = convFact.kN_m3();
			UnitConversion dT = convFact._dT();
			// Conversions looked up by fixed unit name, so the defaults below are stated in
			// kN/cm2, kN/m3 and 1/C° whatever the current display units are.
			UnitConversion kN_cm2_ = convFact.conversion["kN/cm2"];
			UnitConversion kN_m3_ = convFact.conversion["kN/m3"];
			UnitConversion dT_ = convFact.conversion["1/C°"];

			EvaluationUnit eu = new EvaluationUnit(
				name(), display_name(),
				"Defines the mechanic properties of an isotropic material.",
				null);
			eu.Icon = Properties.Resources.MaterialProperties;
			mngr.RegisterUnit(eu);

			// E
			eu.RegisterInputParam(new Param_Number(),
				"Young's Modulus " + kN_cm2.unitB,
				"E",
				"Young's Modulus " + kN_cm2.unitB + " of the material.",
				GH_ParamAccess.item,
				new GH_Number(kN_cm2.toUnit(kN_cm2_.toBase(21000.0))));
			// Optional inputs let the unit solve without a wire; SolveInstance then keeps its own
			// default for that slot.
			eu.Inputs[0].Parameter.Optional = true;

			// G12
			eu.RegisterInputParam(new Param_Number(),
				"In-plane shear modulus " + kN_cm2.unitB,
				"G12",
				"In-plane shear modulus " + kN_cm2.unitB + " of the material.",
				GH_ParamAccess.item,
				new GH_Number(kN_cm2.toUnit(kN_cm2_.toBase(8076.0))));
			eu.Inputs[1].Parameter.Optional = true;

			// G3
			eu.RegisterInputParam(new Param_Number(),
				"Transverse shear modulus " + kN_cm2.unitB,
				"G3",
				"Transverse shear modulus " + kN_cm2.unitB + " of the material.",
				GH_ParamAccess.item,
				new GH_Number(kN_cm2.toUnit(kN_cm2_.toBase(8076.0))));
			eu.Inputs[2].Parameter.Optional = true;

			// gamma
			eu.RegisterInputParam(new Param_Number(),
				"Specific weight " + kN_m3.unitB,
				"gamma",
				"Specific weight " + kN_m3.unitB + " of material.",
				GH_ParamAccess.item,
				new GH_Number(kN_m3.toUnit(kN_m3_.toBase(78.5))));
			eu.Inputs[3].Parameter.Optional = true;

			// alphaT
			eu.RegisterInputParam(new Param_Number(),
				"Coefficient of thermal expansion " + dT.unitB,
				"alphaT",
				"Coefficient of thermal expansion " + dT.unitB + " of the material.",
				GH_ParamAccess.item,
				new GH_Number(dT.toUnit(dT_.toBase(1.2e-5))));
			eu.Inputs[4].Parameter.Optional = true;

			// ft
			eu.RegisterInputParam(new Param_Number(),
				"Tensile strength " + kN_cm2.unitB,
				"ft",
				"Tensile strength " + kN_cm2.unitB + " of the material. Tensile stresses are positive.",
				GH_ParamAccess.item,
				new GH_Number(kN_cm2.toUnit(kN_cm2_.toBase(23.5))));
			eu.Inputs[5].Parameter.Optional = true;

			// fc
			eu.RegisterInputParam(new Param_Number(),
				"Compressive strength " + kN_cm2.unitB,
				"fc",
				"Compressive strength " + kN_cm2.unitB + " of the material. Compressive stresses are negative.",
				GH_ParamAccess.item,
				new GH_Number(kN_cm2.toUnit(kN_cm2_.toBase(-23.5))));
			eu.Inputs[6].Parameter.Optional = true;

			// hypothesis
			eu.RegisterInputParam(new Param_String(),
				"Strength Hypothesis",
				"S-Hypo",
				"Name of strength hypothesis to applied for assessing a material's utilization in a bi-axial stress state. " +
				"Can be the following: 'Mises', 'Tresca' or 'Rankine'. " +
				"Add a 'ValueList'-component for easy selection or use " +
				"'Expand ValueLists' from the component's context menu.",
				GH_ParamAccess.item,
				new GH_String("MISES"));
			eu.Inputs[7].Parameter.Optional = true;
		}

		public override void BeforeSolveInstance (GH_Component component)
		{
			// Index 11 is the data index that SolveInstance reads the strength hypothesis from,
			// which is eu.Inputs[7] shifted by the four leading inputs.
			ValueListUtils.updateValueLists(
				component,
				11,
				_strengthHypothesesOptions,
				null,
				GH_ValueListMode.DropDown);
		}

		public override void SolveInstance (
			IGH_DataAccess DA,
			out string msg,
			out GH_RuntimeMessageLevel level)
		{
			msg = string.Empty;
			level = GH_RuntimeMessageLevel.Warning;

			UnitsConversionFactory convFact = UnitsConversionFactory.Conv();
			UnitConversion kN_cm2 = convFact.kN_cm2();
			UnitConversion kN_m3 = convFact.kN_m3();
			UnitConversion dT = convFact._dT();

			//Material group
			GH_String groupNameUI = new GH_String("Steel");
			// The return value is ignored: with nothing wired, the default group name set just
			// above is kept.
			DA.GetData(0, ref groupNameUI);

			//Material name
			GH_String mname = new GH_String("S235");
			DA.GetData(1, ref mname);

			//Elements explicitly using this material
			List<string> eids = new List<string>();
			IGH_Goo eidsGoo = new GH_String(string.Empty);
			DA.GetData(2, ref eidsGoo);
			GHUtils.readElementIDs(eidsGoo, out eids, true);

			//Material color
			GH_Colour col = new GH_Colour();
			Color? color = null;
			if (DA.GetData(3, ref col))
				color = col.Value;

			//E
			double E = kN_cm2.toUnit(21000);
			DA.GetData(4, ref E);
			// From here on E is in base units, which is what the material constructor and the G12
			// check receive.
			E = kN_cm2.toBase(E);

			//G12
			double G12 = kN_cm2.toUnit(8076);
			DA.GetData(5, ref G12);
			G12 = kN_cm2.toBase(G12);

			//G3
			double G3 = kN_cm2.toUnit(8076);
			DA.GetData(6, ref G3);
			G3 = kN_cm2.toBase(G3);

			//gamma
			double gamma = kN_m3.toUnit(78.5);
			DA.GetData(7, ref gamma);
			gamma = kN_m3.toBase(gamma);

			//alphaT
			double alphaT = dT.toUnit(1.2e-5);
			DA.GetData(8, ref alphaT);
			alphaT = dT.toBase(alphaT);

			//ft
			double ft = kN_cm2.toUnit(23.5);
			DA.GetData(9, ref ft);
			ft = kN_cm2.toBase(ft);

			//fc
			double fc = kN_cm2.toUnit(-23.5);
			DA.GetData(10, ref fc);
			fc = kN_cm2.toBase(fc);

			//flow hypothesis
			GH_String gh_flow = new GH_String("MISES");
			// The wired text or the "MISES" default is passed to FlowHypothesisFromString to pick
			// the enum value.
			DA.GetData(11, ref gh_flow);
			FemMaterial.FlowHypothesis flowHypothesis =
				FemMaterial.FlowHypothesisFromString(gh_flow.Value);

			// construct material
			FemMaterial mat = null;
			// Errors thrown by the constructor or by AddBeamId end the solve with an error message
			// that carries the iteration number, and output 0 stays unset.
			try {
				mat = new FemMaterial_Isotrop(
					groupNameUI.Value,
					mname.Value,
					E, G12, G3, gamma,
					ft, fc,
					flowHypothesis,
					alphaT, color);

				foreach (string eid in eids)
					mat.AddBeamId(eid);
			} catch (Exception e) {
				level = GH_RuntimeMessageLevel.Error;
				msg = "Material #" + DA.Iteration + " " + e.Message;
				return;
			}

			// Checked only after construction succeeds, and the material is still output. For
			// example, with E = 21000 the accepted G12 range is 7000 to 10500, so the default 8076
			// passes. Both sides of the check are in base units.
			if (G12 > E * 0.5 || G12 < E / 3) {
				level = GH_RuntimeMessageLevel.Warning;
				msg = "Material #" + DA.Iteration + " : For isotropic materials G must " +
					 "be larger than E/3 and smaller than E/2. If this condition is not " +
					 "fulfilled the material behaves very strange. It may lead to " +
					 "an unstable structure.";
			}

			DA.SetData(0, new GH_FemMaterial(mat));
		}

		/// <summary>
		/// Option names offered in the value list that BeforeSolveInstance attaches to input 11.
		/// </summary>
		readonly List<string> _strengthHypothesesOptions = new List<string> { "Mises", "Tresca", "Rankine" };
	}
}
