/*
 * Computes principal section forces and moments of shell elements as a sub-component with one
 * evaluation unit. `registerEvaluationUnits` declares the element-id input and the force and
 * moment outputs, with unit labels from the unit conversion factory. `SolveInstance` reads the
 * model, stops with a message if the model is not fit for calculation, and calls
 * `PrincipalForcesDirs.solve` once per element id. It uses the model's stored load-case results,
 * converts them to kN/m and kNm/m, and collects each id's values into its own branch. Messages and
 * their level go back to the caller through out parameters rather than being raised here.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Geometry;
using Quadaria.Models;
using Quadaria.Results;
using Quadaria.Utilities;
using System;
using System.Collections.Generic;

namespace Quadaria.GHopper.Results.Deprecated
{
		public class SubComponent_PrincipalForcesDirs_1_OBSOLETE : SubComponent
		{
				/// <summary>
				/// Also passed to the `EvaluationUnit` as its name during registration.
				/// </summary>
				public override string name()
						=> "PrincForce";

				public override string display_name()
						=> "PrincForce";

				public override void registerEvaluationUnits(EvaluationUnitManager mngr) {
						// `kN_m` labels and converts normal forces per length. `kNm_m` converts
						// moments and labels moment descriptions. `kN` only supplies the label in
						// the moment output names.
						UnitsConversionFactory gc = UnitsConversionFactory.Conv();
						UnitConversion conv_dist = gc.kN_m();
						UnitConversion conv_m = gc.kNm_m();
						UnitConversion conv_force = gc.kN();
						EvaluationUnit unit = new EvaluationUnit(
							name(),
							display_name(),
							"Calculates principal section force directions for each element of a shell. The considered load-case is that set at the nearest upstream ModelView-component.",
							null) {
									Icon = Properties.Resources.ShellVecResults_Force
						};
						mngr.RegisterUnit(unit);
						// The default value from `default_elemId` means an unconnected input still
						// yields one id, so the solve loop runs once.
						unit.RegisterInputParam(
								new Param_String(),
								"Elem Ids",
								"ElemIds",
								"Identifier of a shells for which the principal resultant forces shall be calculated. "
								+ "By default the whole structure is included.",
								GH_ParamAccess.list,
								new GH_String(default_elemId));
						// Optional, so the unit solves without a connected element-id input.
						unit.Inputs[0].Parameter.Optional = true;
						unit.RegisterOutputParam(
								new Param_Vector(),
								$"First principal normal force vector {conv_dist.unitB}",
								"N1-Vec",
								$"First principal normal force vector in global coordinates on the deformed structure."
								+ $" Path-structure: Shell/Element/{{nx, ny, nz}} {conv_dist.unitB}.");
						unit.RegisterOutputParam(
								new Param_Vector(),
								$"Second principal normal force vector {conv_dist.unitB}",
								"N2-Vec",
								$"Second principal normal force vector in global coordinates on the deformed structure."
								+ $" Path-structure: Shell/Element/{{nx, ny, nz}} {conv_dist.unitB}.");
						unit.RegisterOutputParam(
								new Param_Vector(),
								$"First principal moment vector {conv_force.unitB}",
								"M1-Vec",
								$"First principal moment vector in global coordinates on the deformed structure."
								+ $" Path-structure: Shell/Element/{{mx, my, mz}} {conv_m.unitB}.");
						unit.RegisterOutputParam(
								new Param_Vector(),
								$"Second principal moment vector {conv_force.unitB}",
								"M2-Vec",
								$"Second principal moment vector in global coordinates on the deformed structure."
								+ $" Path-structure: Shell/Element/{{mx, my, mz}} {conv_m.unitB}.");
						unit.RegisterOutputParam(
								new Param_Number(),
								$"First principal normal force value {conv_dist.unitB}",
								"N1-Val",
								$"First principal normal force value. Path-structure: Shell/Element/n1 {conv_dist.unitB}.");
						unit.RegisterOutputParam(
								new Param_Number(),
								$"Second principal normal force value {conv_dist.unitB}",
								"N2-Val",
								$"Second principal normal force value. Path-structure: Shell/Element/n2 {conv_dist.unitB}.");
						unit.RegisterOutputParam(
								new Param_Number(),
								$"First principal moment value {conv_force.unitB}",
								"M1-Val",
								$"First principal moment value. Path-structure: Shell/Element/m1 {conv_m.unitB}.");
						unit.RegisterOutputParam(
								new Param_Number(),
								$"Second principal moment value {conv_force.unitB}",
								"M2-Val",
								$"Second principal moment value. Path-structure: Shell/Element/m2 {conv_m.unitB}.");
				}

				/// <summary>
				/// Instead of adding runtime messages, the method reports through `msg` and
				/// `level`, which the caller turns into messages.
				/// </summary>
				public override void SolveInstance(
						IGH_DataAccess DA,
						out string msg,
						out GH_RuntimeMessageLevel level) {
						UnitsConversionFactory gc = UnitsConversionFactory.Conv();
						UnitConversion conv_dist = gc.kN_m();
						UnitConversion conv_m = gc.kNm_m();

						// An empty message at Blank level means nothing to report.
						msg = string.Empty;
						level = GH_RuntimeMessageLevel.Blank;
						GH_Model ghmod = null;
						// Without a model nothing is output and no message is set.
						if (!DA.GetData(0, ref ghmod)) {
								return;
						}
						Model mod = ghmod.Value;
						// An unfit model returns the model's own explanation at Blank level, with
						// no outputs.
						if (!mod.fitForCalculation()) {
								msg = ghmod.Value.fitForCalculationMsg();
								level = GH_RuntimeMessageLevel.Blank;
								return;
						}

						List<GH_String> elemId_list
								= new List<GH_String>();
						// The return value is not checked. If the list stays empty, the loop is
						// skipped and empty trees are written.
						DA.GetDataList(1, elemId_list);

						// These trees gather results for all element ids, one branch per id.
						DataTree<GH_Point> SCoG = new DataTree<GH_Point>();
						DataTree<GH_Vector> N1Vxyz = new DataTree<GH_Vector>();
						DataTree<GH_Vector> N2Vxyz = new DataTree<GH_Vector>();
						DataTree<GH_Vector> M1Vxyz = new DataTree<GH_Vector>();
						DataTree<GH_Vector> M2Vxyz = new DataTree<GH_Vector>();
						DataTree<GH_Vector> n1xyz = new DataTree<GH_Vector>();
						DataTree<GH_Vector> n2xyz = new DataTree<GH_Vector>();
						DataTree<GH_Number> N1 = new DataTree<GH_Number>();
						DataTree<GH_Number> N2 = new DataTree<GH_Number>();
						DataTree<GH_Number> M1 = new DataTree<GH_Number>();
						DataTree<GH_Number> M2 = new DataTree<GH_Number>();

						List<string> elemIds = FromGH.Values(elemId_list);

						// These initial lists are replaced by each `solve` call, because its
						// parameters are `out`.
						IList<Point3> SCoGList = new List<Point3>();
						IList<Vector3> n1Vxyz = new List<Vector3>();
						IList<Vector3> n2Vxyz = new List<Vector3>();
						IList<Vector3> m1Vxyz = new List<Vector3>();
						IList<Vector3> m2Vxyz = new List<Vector3>();
						IList<Vector3> n1xyzList = new List<Vector3>();
						IList<Vector3> n2xyzList = new List<Vector3>();
						IList<double> n1List = new List<double>();
						IList<double> n2List = new List<double>();
						IList<double> m1List = new List<double>();
						IList<double> m2List = new List<double>();

						GH_Path path = DA.ParameterTargetPath(0);

						// `ctr` is the id's position in the list, not the id itself. Ids "A","B"
						// land in branches {p;0} and {p;1}, and duplicate ids get separate
						// branches.
						int ctr = 0;
						foreach (string elemId in elemIds) {
								try {
										// The result lists are out parameters that solve fills
										// anew. Results follow the load case stored in the
										// model.
										PrincipalForcesDirs.solve(
												mod,
												elemId,
												mod.lc_super_model_results,
												out SCoGList,
												out n1Vxyz,
												out n2Vxyz,
												out m1Vxyz,
												out m2Vxyz,
												out n1xyzList,
												out n2xyzList,
												out n1List,
												out n2List,
												out m1List,
												out m2List
										);
								} catch (Exception e) {
										// Any failing id aborts the whole solve: trees filled for
										// earlier ids are never set.
										msg = $"Model of iteration #{DA.Iteration}: {e.Message}";
										level = GH_RuntimeMessageLevel.Error;
										return;
								}

								// Forces use `conv_dist` and moments use `conv_m`. Centroids and
								// the unit-direction lists are left unconverted.
								n1Vxyz = conv_dist.toUnit(n1Vxyz);
								n2Vxyz = conv_dist.toUnit(n2Vxyz);
								m1Vxyz = conv_m.toUnit(m1Vxyz);
								m2Vxyz = conv_m.toUnit(m2Vxyz);
								n1List = conv_dist.toUnit(n1List);
								n2List = conv_dist.toUnit(n2List);
								m1List = conv_m.toUnit(m1List);
								m2List = conv_m.toUnit(m2List);

								GH_Path apath = path.AppendElement(ctr);
								// The bound comes from the centroid count, and every other list is
								// indexed by the same `i`, so each must be at least that long.
								for (int i = 0; i < SCoGList.Count; ++i) {
										SCoG.Add(new GH_Point(ToRhino.Convert(SCoGList[i])), apath);
										M1Vxyz.Add(new GH_Vector(ToRhino.Convert(n1Vxyz[i])), apath);
										M2Vxyz.Add(new GH_Vector(ToRhino.Convert(n2Vxyz[i])), apath);
										N1Vxyz.Add(new GH_Vector(ToRhino.Convert(m1Vxyz[i])), apath);
										N2Vxyz.Add(new GH_Vector(ToRhino.Convert(m2Vxyz[i])), apath);
										n1xyz.Add(new GH_Vector(ToRhino.Convert(n1xyzList[i])), apath);
										n2xyz.Add(new GH_Vector(ToRhino.Convert(n2xyzList[i])), apath);
										M1.Add(new GH_Number(n1List[i]), apath);
										M2.Add(new GH_Number(n2List[i]), apath);
										N1.Add(new GH_Number(m1List[i]), apath);
										N2.Add(new GH_Number(m2List[i]), apath);
								}

								++ctr;
						}

						// The model output wraps the same model object that was read from input 0.
						DA.SetData(0, new GH_Model(mod));
						DA.SetDataTree(1, SCoG);
						DA.SetDataTree(2, M1Vxyz);
						DA.SetDataTree(3, M2Vxyz);
						DA.SetDataTree(4, N1Vxyz);
						DA.SetDataTree(5, N2Vxyz);
						DA.SetDataTree(6, M1);
						DA.SetDataTree(7, M2);
						DA.SetDataTree(8, N1);
						DA.SetDataTree(9, N2);
				}

		/// <summary>
		/// Shared by all instances as the element-id input's default value.
		/// </summary>
		static private string default_elemId = string.Empty;
    }
}
