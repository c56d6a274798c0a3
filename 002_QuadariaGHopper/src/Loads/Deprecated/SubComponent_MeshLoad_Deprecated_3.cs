/*
 * Builds a mesh surface load for a Grasshopper switcher component. registerEvaluationUnits
 * declares five inputs and calls Setup, which builds the orientation and generation menus and
 * fills the two bool lists that SolveInstance reads. SolveInstance gathers the load vector or
 * vectors, the mesh, optional positions, beam identifiers and an integer load case, and converts
 * them to base units. It hands them to MeshLoad.InitUnitLoads and emits the result as a GH_Load.
 * Changing either menu rewrites its bool list and expires the owning component, so the solve runs
 * again with the new choice.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Geometry;
using ToSynoRo = Quadaria.GHopper.Geometry.ToSynoRo;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Geometry;
using Quadaria.Loads;
using Quadaria.Properties;
using Quadaria.Utilities;
using System;
using System.Collections.Generic;
namespace Quadaria.GHopper.Loads.Deprecated
{
	/// <summary>
	/// One instance serves either constant or variable mode, fixed at construction by is_constant_.
	/// The mode decides both the access type of input 0 and how SolveInstance reads it.
	/// </summary>
	public class SubComponent_MeshLoad_Deprecated_3 : SubComponent
	{
		/// <summary>
		/// True means one item-access vector applied uniformly; false means a list of vectors, one
		/// per mesh face.
		/// </summary>
		protected bool is_constant_;

		/// <summary>
		/// Owning component, expired by the menu handlers to force a recompute.
		/// </summary>
		protected GH_SwitcherComponent component_;

		private static int default_loadcase = 0;

		private static string default_beamId = string.Empty;

		/// <summary>
		/// Orientation pattern: index 0 is local, 1 is global, 2 is projected. SolveInstance maps
		/// it to a LoadOrientation.
		/// </summary>
		private List<bool> loadOrientation_;

		private MenuRadioButtonGroup load_orient_group_;

		/// <summary>
		/// Generation pattern: index 0 is point loads, 1 is line loads. It is passed unchanged to
		/// InitUnitLoads.
		/// </summary>
		private List<bool> loadGeneration_;

		private MenuRadioButtonGroup load_generate_group_;

		/// <summary>
		/// Recreated on iteration 0 of each solution and passed to every InitUnitLoads call.
		/// Whatever is stored in it during one solution stays visible to that solution's later
		/// iterations, but not to the next solution.
		/// </summary>
		private Dictionary<MeshUnitLoad, MeshUnitLoad> mesh_unit_loads_buffer;

		public SubComponent_MeshLoad_Deprecated_3(GH_SwitcherComponent component, bool is_constant)
		{
			is_constant_ = is_constant;
			component_ = component;
		}

		public override string name()
		{
			return "Mesh Load";
		}

		public override string display_name()
		{
			return "Mesh Load";
		}

		public override void registerEvaluationUnits(EvaluationUnitManager mngr)
		{
			EvaluationUnit evaluationUnit = new EvaluationUnit(name(), display_name(), "Creates approximately equivalent loads on points or elements from a surface load on a mesh.", null);
			evaluationUnit.Icon = Resources.MeshLoad;
			EvaluationUnit unit = evaluationUnit;
			mngr.RegisterUnit(unit);
			// Used here only for its unit label in the vector input descriptions.
			UnitConversion unitConversion = UnitsConversionFactory.Conv().kN_m2();
			if (is_constant_)
			{
				unit.RegisterInputParam(new Param_Vector(), "Vector", "Vec", "Input surface-load vector " + unitConversion.unitB + " for a uniformly distributed load.", GH_ParamAccess.item);
			}
			else
			{
				unit.RegisterInputParam(new Param_Vector(), "Vectors", "Vecs", "Input surface-load vectors " + unitConversion.unitB + ". One for each mesh-face. In case the number of faces is greater than the number of stress vectors the longest list principle applies: The last stress vector gets copied as often as necessary to have an equal number of mesh-faces and stresses.", GH_ParamAccess.list);
			}
			// The registration order fixes the indices that SolveInstance and the Inputs[n] lines
			// rely on: 0 vectors, 1 mesh, 2 positions, 3 beam ids, 4 load case.
			unit.RegisterInputParam(new Param_Mesh(), "Mesh", "Mesh", "Input mesh where surface load acts", GH_ParamAccess.item);
			unit.RegisterInputParam(new Param_Point(), "Pos", "Pos", "List of coordinates of points where to apply approximately equivalent loads. By default all nodes of the model are included.", GH_ParamAccess.list);
			unit.Inputs[2].Parameter.Optional = true;
			unit.RegisterInputParam(new Param_String(), "Beam Identifiers", "BeamIds", "Identifiers of beams on which to generate approximately equivalent uniformly distributed loads. By default all beams are included.", GH_ParamAccess.list, new GH_String(default_beamId));
			unit.Inputs[3].Parameter.Optional = true;
			unit.RegisterInputParam(new Param_Integer(), "LCase", "LCase", "Number of loadcase", GH_ParamAccess.item, new GH_Integer(default_loadcase));
			unit.Inputs[4].Parameter.Optional = true;
			// Setup must run here because it creates the radio groups that OnComponentLoaded and
			// the handlers dereference.
			Setup(unit);
		}

		public override void OnComponentLoaded()
		{
			// Reads back the groups' current patterns, so the lists follow the menu state rather
			// than the defaults Setup wrote. It needs Setup to have created the groups first.
			loadOrientation_ = load_orient_group_.GetPattern();
			loadGeneration_ = load_generate_group_.GetPattern();
		}

		public override void SolveInstance(IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level)
		{
			msg = string.Empty;
			level = GH_RuntimeMessageLevel.Warning;
			UnitConversion unitConversion = UnitsConversionFactory.Conv().kN_m2();
			UnitConversion unitConversion2 = UnitsConversionFactory.Conv().base_length;
			List<GH_Vector> list = new List<GH_Vector>();
			GH_Mesh gH_Mesh = null;
			List<GH_Point> list2 = new List<GH_Point>();
			List<GH_String> list3 = new List<GH_String>();
			GH_Integer gH_Integer = new GH_Integer(default_loadcase);
			// Constant mode wraps its single vector in a list, so the MeshLoad construction below
			// is the same in both modes. A missing vector or mesh returns before any output is
			// set.
			if (is_constant_)
			{
				GH_Vector gH_Vector = new GH_Vector();
				if (!DA.GetData(0, ref gH_Vector))
				{
					return;
				}
				list.Add(gH_Vector);
			}
			else if (!DA.GetDataList(0, list))
			{
				return;
			}
			if (!DA.GetData(1, ref gH_Mesh))
			{
				return;
			}
			// The return values of these optional reads are ignored, so missing data leaves the
			// initial values in place, such as default_loadcase for the load case.
			DA.GetData(4, ref gH_Integer);
			DA.GetDataList(2, list2);
			List<Point3> list4 = new List<Point3>(list2.Count);
			for (int i = 0; i < list2.Count; i++)
			{
				// Each Rhino point is converted to Point3 and then scaled into base length units.
				list4.Add(unitConversion2.toBase(ToSynoRo.Convert(list2[i].Value)));
			}
			DA.GetDataList(3, list3);
			List<string> list5 = new List<string>(list3.Count);
			for (int j = 0; j < list3.Count; j++)
			{
				list5.Add(list3[j].Value);
			}
			if (DA.Iteration == 0)
			{
				mesh_unit_loads_buffer = new Dictionary<MeshUnitLoad, MeshUnitLoad>();
			}
			// The mesh and the vectors are scaled into base length and surface-load base units, so
			// MeshLoad receives consistent units.
			RhinoMesh mesh = unitConversion2.toBaseMesh(new RhinoMesh(gH_Mesh.Value));
			List<Vector3> values = unitConversion.toBase(FromGH.Values(list));
			// Example: [false, true, false] gives global, [false, false, true] gives proj, and
			// [true, false, false] falls through to local. Index 1 is tested first, so it wins if
			// indices 1 and 2 were both true.
			LoadOrientation oreientation = (loadOrientation_[1] ? LoadOrientation.global : (loadOrientation_[2] ? LoadOrientation.proj : LoadOrientation.local));
			// The integer load case becomes the load-case name as a string, so 3 becomes "3".
			MeshLoad meshLoad = new MeshLoad(values, gH_Integer.Value.ToString());
			meshLoad.InitUnitLoads(mesh, oreientation, loadGeneration_, list4, list5, mesh_unit_loads_buffer);
			DA.SetData(0, new GH_Load(meshLoad));
		}

		protected override void Setup(EvaluationUnit unit)
		{
			// These defaults match the Active flags set on the buttons below: local orientation
			// only, with both point and line loads enabled.
			loadOrientation_ = new List<bool>(3);
			for (int i = 0; i < 3; i++)
			{
				loadOrientation_.Add(item: false);
			}
			loadOrientation_[0] = true;
			loadGeneration_ = new List<bool>(2);
			for (int j = 0; j < 2; j++)
			{
				loadGeneration_.Add(item: true);
			}
			MenuPanel menuPanel = new MenuPanel(0, "panel_orientation");
			menuPanel.Name = "Orientation";
			menuPanel.Header = "Set orientation of load with respect to mesh or global coordinate system.";
			GH_ExtendableMenu gH_ExtendableMenu = new GH_ExtendableMenu(0, "menu_orientation");
			gH_ExtendableMenu.Name = "Orientation";
			GH_ExtendableMenu gH_ExtendableMenu2 = gH_ExtendableMenu;
			gH_ExtendableMenu2.Expand();
			MenuPanel menuPanel2 = new MenuPanel(0, "panel_generation");
			menuPanel2.Name = "Generation";
			menuPanel2.Header = "Set whether to generate point- or line-loads or both.";
			GH_ExtendableMenu gH_ExtendableMenu3 = new GH_ExtendableMenu(1, "menu_generation");
			gH_ExtendableMenu3.Name = "Generation";
			GH_ExtendableMenu gH_ExtendableMenu4 = gH_ExtendableMenu3;
			gH_ExtendableMenu4.Expand();
			// MaxActive and MinActive are both 1, so exactly one orientation is selected, which
			// the mapping in SolveInstance expects.
			load_orient_group_ = new MenuRadioButtonGroup(4, "radiogrp_orientation");
			load_orient_group_.ValueChanged += _load_orient_group__valueChanged;
			load_orient_group_.Direction = MenuRadioButtonGroup.LayoutDirection.Vertical;
			load_orient_group_.MaxActive = 1;
			load_orient_group_.MinActive = 1;
			MenuRadioButton menuRadioButton = new MenuRadioButton(0, "radio_orientlocal", "Local to mesh", MenuRadioButton.Alignment.Horizontal);
			menuRadioButton.Name = "Load acts in local coordinate system directions";
			menuRadioButton.Header = "Load acts in local coordinate system directions.";
			menuRadioButton.Active = true;
			MenuRadioButton menuRadioButton2 = new MenuRadioButton(1, "radio_orientglobal", "Global", MenuRadioButton.Alignment.Horizontal);
			menuRadioButton2.Name = "Load acts in global coordinate system directions";
			menuRadioButton2.Header = "Load acts in global coordinate system directions";
			MenuRadioButton menuRadioButton3 = new MenuRadioButton(2, "radio_orientglobalproj", "Global proj.", MenuRadioButton.Alignment.Horizontal);
			menuRadioButton3.Name = "globalProjectedLoad";
			menuRadioButton3.Desciption = "Load acts in global coordinate system directions on mesh projected to global coordinate system planes.";
			menuRadioButton3.Header = "Load acts in global coordinate system directions on mesh projected to global coordinate system planes.";
			// Buttons are added in the index order that the orientation mapping in SolveInstance
			// reads.
			load_orient_group_.AddButton(menuRadioButton);
			load_orient_group_.AddButton(menuRadioButton2);
			load_orient_group_.AddButton(menuRadioButton3);
			menuPanel.AddControl(load_orient_group_);
			gH_ExtendableMenu2.AddControl(menuPanel);
			load_generate_group_ = new MenuRadioButtonGroup(3, "radiogrp_generation");
			load_generate_group_.ValueChanged += _load_generate_group__valueChanged;
			// With one to two active buttons allowed, the user can choose point loads, line loads
			// or both.
			load_generate_group_.MaxActive = 2;
			load_generate_group_.MinActive = 1;
			MenuRadioButton menuRadioButton4 = new MenuRadioButton(0, "radio_generationptloads", "Point loads", MenuRadioButton.Alignment.Horizontal);
			menuRadioButton4.Name = "Point loads are generated.";
			menuRadioButton4.Header = "Point loads are generated.";
			menuRadioButton4.Active = true;
			MenuRadioButton item = new MenuRadioButton(1, "radio_generationlineloads", "Line loads", MenuRadioButton.Alignment.Horizontal)
			{
				Name = "Line loads are generated",
				Header = "Line loads are generated",
				Active = true
			};
			load_generate_group_.AddButton(menuRadioButton4);
			load_generate_group_.AddButton(item);
			menuPanel2.AddControl(load_generate_group_);
			gH_ExtendableMenu4.AddControl(menuPanel2);
			// Both menus are attached to this unit, orientation first.
			unit.AddMenu(gH_ExtendableMenu2);
			unit.AddMenu(gH_ExtendableMenu4);
		}

		private void _load_orient_group__valueChanged(object sender, EventArgs e)
		{
			// Copies the new pattern and expires the owning component with recompute, so
			// SolveInstance runs again with the chosen orientation.
			MenuRadioButtonGroup menuRadioButtonGroup = (MenuRadioButtonGroup)sender;
			loadOrientation_ = menuRadioButtonGroup.GetPattern();
			component_.ExpireSolution(recompute: true);
		}

		private void _load_generate_group__valueChanged(object sender, EventArgs e)
		{
			// Same flow as the orientation handler: store the new generation pattern, then force a
			// recompute so InitUnitLoads receives it.
			MenuRadioButtonGroup menuRadioButtonGroup = (MenuRadioButtonGroup)sender;
			loadGeneration_ = menuRadioButtonGroup.GetPattern();
			component_.ExpireSolution(recompute: true);
		}
	}
}
