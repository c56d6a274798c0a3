/*
 * Unpacks a finite-element material into separate Grasshopper outputs: its identity strings,
 * element ids, colour, stiffness, weight, thermal and strength values. RegisterOutputParams fixes
 * the order of the output slots. SolveInstance then fills those slots with a running index, so the
 * two methods must list outputs in the same sequence. Per-direction properties come out as lists
 * with one entry for isotropic materials and two for any other kind. Values in stress and weight
 * units are passed through the shared unit conversions before output, and values that only
 * orthotropic materials have are written as zero for other kinds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Quadaria.GHopper.Utilities;
using Quadaria.Materials;
using Quadaria.Utilities;

namespace Quadaria.GHopper.Materials
{
	public class Component_Material_Disassemble : GH_Component
	{
		public Component_Material_Disassemble ()
			: base("Disassemble Material (CyveBex)", "Disassemble", "Retrieves properties of a material.",
			   CategoryName.name(), SubCategoryName.material())
		{
			// The component is hidden from the toolbar but still loads, so existing definitions
			// that use it keep working.
			this.Hidden = true;
		}

		public override Guid ComponentGuid => new Guid ("{8EBC257A-E8FC-419C-AF6A-3CAD9593FDDA}");
		public override GH_Exposure Exposure => GH_Exposure.secondary;
		protected override Bitmap Icon => global::Quadaria.Properties.Resources.DisassembleMaterial;

		protected override void RegisterInputParams (GH_InputParamManager pManager)
		{
			// Item access, so SolveInstance runs once per incoming material.
			pManager.AddParameter(new Param_FemMaterial(), "Material", "Mat", "Material to disassemble.", GH_ParamAccess.item);
		}
		protected override void RegisterOutputParams (GH_OutputParamManager pManager)
		{
			UnitsConversionFactory convFact = UnitsConversionFactory.Conv();
			UnitConversion kN_cm2 = convFact.kN_cm2();
			UnitConversion kN_m3 = convFact.kN_m3();
			UnitConversion dT = convFact._dT();

			// Output slots 0 to 16 are filled in this order by SolveInstance's counter, so
			// inserting or reordering a registration here also needs the matching SetData moved
			// there.
			pManager.RegisterParam(new Param_FemMaterial(), "Material", "Mat", "Material");
			pManager.Register_StringParam("Type of material", "Type", "Type of material.");
			pManager.Register_StringParam("Family name of material", "Family", "Family name of material.");
			pManager.Register_StringParam("Name of material", "Name", "The name serves to identify a material uniquely upon selection from a material table.");
			pManager.Register_StringParam("Elem identifiers", "Elem-Ids", "Identifiers of elements to attach material to.");
			pManager.Register_ColourParam("Color", "Color", "Color of the cross section.");

			pManager.Register_DoubleParam("Young's Modulus" + kN_cm2.unitB + " dir1/2", "E1/2", "Young's Modulus in the first and second material direction.");
			pManager.Register_DoubleParam("In-plane shear modulus " + kN_cm2.unitB, "G12", "In-plane shear modulus " + kN_cm2.unitB + " in the first material direction.");
			pManager.Register_DoubleParam("In-plane lateral contraction coefficient", "nue12", "In-plane lateral contraction coefficient. ");
			pManager.Register_DoubleParam("Transverse shear modulus " + kN_cm2.unitB + " dir1/2", "G31/2", "Transverse shear modulus " + kN_cm2.unitB + " of the material in the section perpendicular to the first and second material direction.");
			pManager.Register_DoubleParam("Specific weight " + kN_m3.unitB, "gamma", "Specific weight " + kN_m3.unitB + " of material.");
			pManager.Register_DoubleParam("Coefficient of thermal expansion " + dT.unitB + " dir1/2", "alphaT1/2", "Coefficient of thermal expansion " + dT.unitB + " in the first and second material direction.");
			pManager.Register_StringParam("Strength hypothesis", "S-Hypo", "Name of strength hypothesis to applied for assessing a material's utilization in a bi-axial stress state.");
			pManager.Register_DoubleParam("Tensile strength " + kN_cm2.unitB + " dir1/2", "ft1/2", "Tensile strength " + kN_cm2.unitB + " in the first and second material direction.");
			pManager.Register_DoubleParam("Compressive strength " + kN_cm2.unitB + " dir1/2", "fc1/2", "Compressive strength " + kN_cm2.unitB + " in the first and second material direction.");
			pManager.Register_DoubleParam("Shear strength " + kN_cm2.unitB + " dir1/2", "t12", "Shear strength " + kN_cm2.unitB + " between the first and second material direction.");
			pManager.Register_DoubleParam("Tsai-Wu Interact. coeff.", "f12", "Shear strength " + kN_cm2.unitB + " between the first and second material direction.");
		}

		protected override void SolveInstance (IGH_DataAccess DA)
		{
			UnitsConversionFactory convFact = UnitsConversionFactory.Conv();
			UnitConversion kN_cm2 = convFact.kN_cm2();
			UnitConversion kN_m3 = convFact.kN_m3();
			UnitConversion dT = convFact._dT();

			GH_FemMaterial gh_mat = null;
			// Without a material nothing is set, and every output stays empty for this iteration.
			if (!DA.GetData(0, ref gh_mat)) return;

			FemMaterial mat = gh_mat.Value;

			// Running output index: it must advance exactly once per registered output, even when
			// an output is left empty.
			int i = 0;
			DA.SetData(i++, gh_mat);
			DA.SetData(i++, new GH_String(mat.typeName()));
			DA.SetData(i++, new GH_String(mat.family));
			DA.SetData(i++, new GH_String(mat.name));
			List<GH_String> eids = new List<GH_String>();
			foreach (string eid in mat.elemIds) {
				eids.Add(new GH_String(eid));
			}
			DA.SetDataList(i++, eids);
			// A material without a colour leaves slot 5 empty, and the index is still advanced so
			// that Young's modulus lands in slot 6.
			if (mat.color.HasValue) {
				DA.SetData(i++, new GH_Colour(mat.color.Value));
			}
			else ++i;

			// One value per direction for isotropic materials, two otherwise; every per-direction
			// loop below uses this count, so list lengths match between outputs.
			int dirs = (mat is FemMaterial_Isotrop) ? 1 : 2;
			List<double> vals = new List<double>();
			for (int k = 0; k < dirs; ++k)
				vals.Add(kN_cm2.toUnit(mat.E(k)));
			DA.SetDataList(i++, GHopper.Utilities.ToGH.Values(vals));

			DA.SetData(i++, new GH_Number(kN_cm2.toUnit(mat.G12())));
			DA.SetData(i++, new GH_Number(mat.nue12()));

			vals = new List<double>();
			for (int k = 0; k < dirs; ++k)
				vals.Add(kN_cm2.toUnit(mat.G3(k)));
			DA.SetDataList(i++, GHopper.Utilities.ToGH.Values(vals));

			DA.SetData(i++, new GH_Number(kN_m3.toUnit(mat.gamma())));

			vals = new List<double>();
			for (int k = 0; k < dirs; ++k)
				vals.Add(mat.alphaT(k));
			DA.SetDataList(i++, GHopper.Utilities.ToGH.Values(vals));

			DA.SetData(i++, new GH_String(mat.FlowHypothesisToString()));

			vals = new List<double>();
			for (int k = 0; k < dirs; ++k)
				vals.Add(kN_cm2.toUnit(mat.ft(k)));
			DA.SetDataList(i++, GHopper.Utilities.ToGH.Values(vals));

			vals = new List<double>();
			for (int k = 0; k < dirs; ++k)
				vals.Add(kN_cm2.toUnit(mat.fc(k)));
			DA.SetDataList(i++, GHopper.Utilities.ToGH.Values(vals));

			// Only orthotropic materials provide t12 and f12; other materials write 0.0 into both
			// slots so the last two outputs are never empty.
			FemMaterial_Orthotropic orthoMat = mat as FemMaterial_Orthotropic;
			if (orthoMat != null) {
				DA.SetData(i++, new GH_Number(kN_cm2.toUnit(orthoMat.t12())));
				DA.SetData(i++, new GH_Number(orthoMat.f12()));
			} else {
				DA.SetData(i++, new GH_Number(0.0));
				DA.SetData(i++, new GH_Number(0.0));
			}
		}
	}
}
