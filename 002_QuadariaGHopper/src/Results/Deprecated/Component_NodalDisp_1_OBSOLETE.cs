/*
 * Reads an analyzed model and returns nodal translations and rotations for every load case, as two
 * data trees. The input model is cloned and `fe2model` is applied to the clone, which is what the
 * first output carries. `NodalDisp_Deprecated_1.Solve` is called on the input model's value and
 * fills one vector list per load case. Translations are converted to the display length unit;
 * rotations stay in radians. Fixed identity and hidden exposure keep the component off the toolbar
 * while saved definitions that contain it still resolve.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.Geometry;
using Quadaria.Models;
using Quadaria.Results;
using Quadaria.Utilities;

namespace Quadaria.GHopper.Results.Deprecated
{
	/// <summary>
	///   Implements UI and solution algorithm for the Nodal Translations component.
	/// </summary>
	public class Component_NodalDisp_1_OBSOLETE : GH_Component
	{
		/// <summary>
		/// Name, nickname, category and sub-category go to the Grasshopper base constructor.
		/// `Hidden = true` turns the component's viewport preview off by default.
		/// </summary>
		public Component_NodalDisp_1_OBSOLETE()
			: base("Nodal Displacements (CyveBex)",
				"NodeDisp",
				"Returns nodal displacements: translations/rotations in global x-, y-, and z-direction; rotations about global x-, y- and z-axis.",
				CategoryName.name(),
				SubCategoryName.results()) { Hidden = true; }

		/// <summary>
		/// Grasshopper matches saved components by this GUID, so changing it would orphan instances
		/// in existing files.
		/// </summary>
		public override Guid ComponentGuid => new Guid("{2FC685B6-B45D-4AF5-9A73-8D342A3C72AB}");
		public override GH_Exposure Exposure => GH_Exposure.hidden;

		protected override Bitmap Icon => Properties.Resources.Displacement;

		protected override void RegisterInputParams(
			GH_InputParamManager pManager) =>
			pManager.AddParameter(new Param_Model(), "Analyzed model",
				"Model", "Model with calculated displacements", GH_ParamAccess.item);

		protected override void RegisterOutputParams(
			GH_OutputParamManager pManager)
		{
			// Only the unit label `unitB` is used here, to name the translation output and
			// describe it.
			UnitConversion convM = UnitsConversionFactory.Conv().m();

			pManager.RegisterParam(new Param_Model(),
				"Analyzed model", "Model",
				"Model with calculated displacements");

			pManager.Register_VectorParam(
				$"Nodal translations {convM.unitB}", 
				"Trans",
				$"Nodal translations (t) in global x-, y-, and z-direction {convM.unitB}. For all load-cases and elements." +
				$" Path-structure: Loadcase/Node/{{tx, ty, tz}}.");
			pManager.Register_VectorParam(
				"Nodal rotations [rad]",
				"Rot",
				"Nodal rotations (r) about global x-, y-, and z-direction [rad]." +
				" For all load-cases and elements." +
				" Path-structure: Loadcase/Node/{rx, ry, rz}.");
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			UnitConversion convM = UnitsConversionFactory.Conv().m();

			// With no model or a null model, the method returns before any output is set.
			GH_Model gh_kmodel = null;
			if (!DA.GetData(0, ref gh_kmodel))
				return;
			if (null == gh_kmodel)
				return;

			// The clone carries `fe2model`'s effect to output 0, while `Solve` below reads the
			// input model's value.
			Model model = gh_kmodel.Value.Clone();
			model.fe2model();

			List<List<Vector3>> trans, 
				rots;
			try
			{
				NodalDisp_Deprecated_1.Solve(
					gh_kmodel.Value,
					out trans,
					out rots);
			}
			catch (Exception ex)
			{
				// The iteration index lets the user tell which of several input models failed; no
				// outputs are set after an error.
				string message = $"Model of iteration #{DA.Iteration}: {ex.Message}";
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error, message);
				return;
			}

			DataTree<GH_Vector> dataTree_t = new DataTree<GH_Vector>();
			DataTree<GH_Vector> dataTree_r = new DataTree<GH_Vector>();
			// Each load case becomes a branch under input 0's target path. For example, input path
			// {0} with load case index 2 gives branch {0;2}.
			GH_Path basePath = DA.ParameterTargetPath(0);
			for (int iLc = 0; iLc < trans.Count; ++iLc)
			{
				GH_Path path = basePath.AppendElement(iLc);
				// `rots[iLc]` is read with the same indices as `trans`, so both lists need the
				// same shape per load case.
				for (int iV = 0; iV < trans[iLc].Count; ++iV)
				{
					dataTree_t.Add(
						new GH_Vector(ToRhino.Convert(convM.toUnit(trans[iLc][iV]))),
						path);
					dataTree_r.Add(
						new GH_Vector(ToRhino.Convert(rots[iLc][iV])),
						path);
				}
			}

			// Output indices follow registration order: model, translations, rotations.
			DA.SetData(0, new GH_Model(model));
			DA.SetDataTree(1, dataTree_t);
			DA.SetDataTree(2, dataTree_r);
		}
	}
}
