/*
 * Builds a surface load on a mesh and outputs it as a Grasshopper load object, using either one
 * uniform load vector or one vector per face depending on the mode chosen at construction.
 * registerEvaluationUnits declares five inputs and then calls Setup, which fills the two option
 * lists with defaults and builds the orientation and generation menus. OnComponentLoaded and the
 * two ValueChanged handlers later copy the menus' current patterns back into those lists.
 * SolveInstance converts the mesh, positions and load vectors to base units, picks the orientation
 * from the pattern and lets MeshLoadNew build its unit loads from the generation flags. Two
 * dictionaries are shared across the iterations of one solution and recreated on its first
 * iteration.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Quadaria.GHopper.Geometry;
using ToSynoRo = Quadaria.GHopper.Geometry.ToSynoRo;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Loads;
using Quadaria.Utilities;
using G = Quadaria.Geometry;
using Vector3 = Quadaria.Geometry.Vector3;

namespace Quadaria.GHopper.Loads
{
	/// <summary>
	/// Quadaria Grasshopper component for static equivalent mesh load.
	/// </summary>
	public class SubComponent_MeshLoad: SubComponent
	{
		/// <summary>
		/// Set once in the constructor; chooses single-item or list access for input 0 and the
		/// names this sub-component reports.
		/// </summary>
		protected bool is_constant_;
		/// <summary>
		/// Owning component whose solution the menu handlers expire, so changing an option triggers
		/// a recompute.
		/// </summary>
		protected GH_SwitcherComponent component_;
		static int _defaultLoadcase = 0;
		static string _defaultBeamId = String.Empty;
		/// <summary>
		/// Three flags in button order: local to mesh, global, global projected; Setup starts it as
		/// local only.
		/// </summary>
		List<bool> loadOrientation_;
		MenuRadioButtonGroup _loadOrientGroup;
		/// <summary>
		/// Two flags in button order: point loads, then line loads; Setup starts both as true.
		/// </summary>
		List<bool> loadGeneration_;
		MenuRadioButtonGroup _loadGenerateGroup;
		/// <summary>
		/// Cache handed to ToSynoRo.Convert and replaced when DA.Iteration is 0, so it is shared
		/// only by the iterations of one solution.
		/// </summary>
		Dictionary<Mesh, Quadaria.Geometry.Mesh3> _meshCache;
		/// <summary>
		/// Cache handed to InitUnitLoads, with the same per-solution lifetime as _meshCache.
		/// </summary>
		Dictionary<MeshUnitLoad, MeshUnitLoad> _meshUnitLoadsCache;

		public SubComponent_MeshLoad(GH_SwitcherComponent component, bool is_constant) : base()
		{
			is_constant_ = is_constant;
			component_ = component;
			_meshCache = new Dictionary<Mesh, Quadaria.Geometry.Mesh3>();
			_meshUnitLoadsCache = new Dictionary<MeshUnitLoad, MeshUnitLoad>();
		}

		public override string name()
		{
			if (is_constant_)
				return "MeshLoad -Const.";
			else
				return "MeshLoad -Variable";
		}

		public override string display_name()
		{
			if (!is_constant_)
				return "MeshLoad Var";
			else
				return "MeshLoad Const";
		}

		public override void registerEvaluationUnits(
		  EvaluationUnitManager mngr)
		{
			EvaluationUnit unit = new EvaluationUnit(
			  name(), display_name(),
			  "Creates approximately equivalent loads on points or elements from a surface load on a mesh.",
			  null)
			{ Icon = Quadaria.Properties.Resources.MeshLoad };
			mngr.RegisterUnit(unit);

			// Only the unit label of this converter is used here, embedded in the input
			// description text.
			UnitConversion converter_kN_m2 = UnitsConversionFactory.Conv().kN_m2();
			if (is_constant_)
			{
				unit.RegisterInputParam(
				  new Grasshopper.Kernel.Parameters.Param_Vector(), "Vector", "Vec",
				  "Input surface-load vector " + converter_kN_m2.unitB + " for a uniformly distributed load.",
				  GH_ParamAccess.item);
			}
			else
			{
				unit.RegisterInputParam(
				  new Grasshopper.Kernel.Parameters.Param_Vector(), "Vectors", "Vecs",
				  "Input surface-load vectors " + converter_kN_m2.unitB
				  + ". One for each mesh-face. In case the number of "
				  + "faces is greater than the number of stress vectors the longest "
				  + "list principle applies: The last stress vector gets copied as "
				  + "often as necessary to have an equal number of mesh-faces and stresses.",
				  GH_ParamAccess.list);
			}
			unit.RegisterInputParam(
			  new Grasshopper.Kernel.Parameters.Param_Mesh(), "Mesh", "Mesh",
			  "Input mesh where surface load acts",
			  GH_ParamAccess.item);
			unit.RegisterInputParam(
			  new Grasshopper.Kernel.Parameters.Param_String(),
			  "Element Identifiers", "ElemIds",
			  "Identifiers of beams or shells on which to generate loads. By default all elements are included.",
			  GH_ParamAccess.list, new GH_String(_defaultBeamId));
			// Indices 2 to 4 follow registration order, so inserting an input ahead of these calls
			// shifts which parameter gets marked optional.
			unit.Inputs[2].Parameter.Optional = true;
			unit.RegisterInputParam(
			  new Grasshopper.Kernel.Parameters.Param_Point(), "AddPos", "AddPos",
			  "List of coordinates of points where to apply approximately equivalent loads in addition to those defined "
			  + "via element identifiers. By default all nodes of the model are included.", GH_ParamAccess.list);
			unit.Inputs[3].Parameter.Optional = true;
			unit.RegisterInputParam(
			  new Grasshopper.Kernel.Parameters.Param_String(), "LCase", "LCase",
			  "Name of load-case", GH_ParamAccess.item, new GH_String(_defaultLoadcase.ToString()));
			unit.Inputs[4].Parameter.Optional = true;

			// Setup must run here because it creates the radio-button groups that
			// OnComponentLoaded reads and that the handlers write from.
			Setup(unit);
		}

		public override void OnComponentLoaded()
		{
			// Replaces Setup's defaults with the buttons' current state; this relies on Setup
			// having already created both groups.
			loadOrientation_ = _loadOrientGroup.GetPattern();
			loadGeneration_ = _loadGenerateGroup.GetPattern();
		}

		public override void SolveInstance(
		  IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level)
		{
			msg = String.Empty;
			level = GH_RuntimeMessageLevel.Blank;

			UnitConversion converter_kN_m2 = UnitsConversionFactory.Conv().kN_m2();
			UnitConversion converter_Length = UnitsConversionFactory.Conv().base_length;

			// input parameters
			var forceVecs = new List<GH_Vector>();
			GH_Mesh mesh = null;
			var addNodeCoordinates = new List<GH_Point>();
			var loadCaseElemIds = new List<GH_String>();
			var loadCase = new GH_String(_defaultLoadcase.ToString());

			// If the required vector or mesh is missing, the solve returns with an empty message
			// and Blank level, so no output is set.
			if (is_constant_)
			{
				GH_Vector forceVec = new GH_Vector();
				if (!DA.GetData(0, ref forceVec))
				{
					return;
				}
				forceVecs.Add(forceVec);
			}
			else
			{
				if (!DA.GetDataList(0, forceVecs))
				{
					return;
				}
			}
			if (!DA.GetData(1, ref mesh))
			{
				return;
			}
			// Element ids, extra positions and load case are optional, so their results are
			// ignored and the defaults above stay when nothing is supplied.
			DA.GetData(4, ref loadCase);
			DA.GetDataList(2, loadCaseElemIds);
			List<string> caseElems = new List<string>(loadCaseElemIds.Count);
			foreach (GH_String s in loadCaseElemIds)
				caseElems.Add(s.Value);
			DA.GetDataList(3, addNodeCoordinates);
			List<G.Point3> additionalPositions = new List<G.Point3>(addNodeCoordinates.Count);
			// Each point is first converted to the library's point type, then scaled from model
			// length to base length.
			foreach (GH_Point p in addNodeCoordinates)
				additionalPositions.Add(converter_Length.toBase(ToSynoRo.Convert(p.Value)));

			// call analysis kernel
			if (DA.Iteration == 0)
			{
				// Temporary data should not survive the completion of a particular solution instance.
				_meshUnitLoadsCache = new Dictionary<MeshUnitLoad, MeshUnitLoad>();
				_meshCache = new Dictionary<Mesh, Quadaria.Geometry.Mesh3>();
			}
			// Passes _meshCache with the length converter, so every iteration of one solution
			// hands the conversion the same dictionary.
			var m3 = ToSynoRo.Convert(mesh.Value, _meshCache, converter_Length);
			// All vectors are converted from kN/m² to base units together; in constant mode the
			// list holds exactly one vector.
			var forces = converter_kN_m2.toBase(FromGH.Values(forceVecs));

			LoadOrientation orient;
			// Index 1 is checked before index 2, and local is the fallback; because exactly one
			// button is active, [false, false, true] yields proj and [true, false, false] yields
			// local.
			if (loadOrientation_[1])
			{
				orient = LoadOrientation.@global;
			}
			else if (loadOrientation_[2])
			{
				orient = LoadOrientation.proj;
			}
			else
			{
				orient = LoadOrientation.local;
			}
			// Created from the converted stresses and the load-case name; its unit loads are
			// filled in by the next call.
			MeshLoad meshLoad = new MeshLoadNew(forces, loadCase.Value);

			// Passes the generation flags unchanged, so either point loads, line loads or both are
			// requested, along with the extra positions, element ids and unit-load cache.
			meshLoad.InitUnitLoads(m3, orient, loadGeneration_, additionalPositions, caseElems, _meshUnitLoadsCache);

			// set output parameters
			DA.SetData(0, new GH_Load(meshLoad));
		}

		protected override void Setup(EvaluationUnit unit)
		{
			// Defaults are orientation local only and generation of both point and line loads,
			// matching the Active flags set on the buttons below.
			loadOrientation_ = new List<bool>(3);
			for (int i = 0; i < 3; ++i)
				loadOrientation_.Add(false);
			loadOrientation_[0] = true;
			loadGeneration_ = new List<bool>(2);
			for (int i = 0; i < 2; ++i)
				loadGeneration_.Add(true);

			MenuPanel panel_orientation = new MenuPanel(0, "panel_orientation") { Name = "Orientation", Header = "Set orientation of load with respect to mesh or global coordinate system." };
			GH_ExtendableMenu menu_orientation = new GH_ExtendableMenu(0, "menu_orientation") { Name = "Orientation" };
			menu_orientation.Expand();
			MenuPanel panel_generation = new MenuPanel(0, "panel_generation") { Name = "Generation", Header = "Set whether to generate point- or line-loads or both." };
			GH_ExtendableMenu menu_generation = new GH_ExtendableMenu(1, "menu_generation") { Name = "Generation" };
			menu_generation.Expand();

			//LoadOrient.
			_loadOrientGroup = new MenuRadioButtonGroup(4, "radiogrp_orientation");
			// The handler replaces loadOrientation_ with the group's pattern and expires the
			// solution.
			_loadOrientGroup.ValueChanged += _load_orient_group__valueChanged;
			_loadOrientGroup.Direction = MenuRadioButtonGroup.LayoutDirection.Vertical;
			// Exactly one orientation is active at a time, which the if/else chain in
			// SolveInstance relies on.
			_loadOrientGroup.MaxActive = 1;
			_loadOrientGroup.MinActive = 1;

			MenuRadioButton rb_loadmesh = new MenuRadioButton(0, "radio_orientlocal", "Local to mesh", MenuRadioButton.Alignment.Horizontal)
			{ Name = "Load acts in local coordinate system directions", Header = "Load acts in local coordinate system directions.", Active = true };
			MenuRadioButton rb_loadglobal = new MenuRadioButton(1, "radio_orientglobal", "Global", MenuRadioButton.Alignment.Horizontal)
			{ Name = "Load acts in global coordinate system directions", Header = "Load acts in global coordinate system directions" };
			MenuRadioButton rb_loadglobalofmeshproj = new MenuRadioButton(2, "radio_orientglobalproj", "Global proj.", MenuRadioButton.Alignment.Horizontal)
			{ Name = "globalProjectedLoad", Desciption = "Load acts in global coordinate system directions on mesh projected to global coordinate system planes.", Header = "Load acts in global coordinate system directions on mesh projected to global coordinate system planes." };
			// The order of AddButton calls defines indices 0, 1 and 2 of loadOrientation_ as read
			// in SolveInstance.
			_loadOrientGroup.AddButton(rb_loadmesh);
			_loadOrientGroup.AddButton(rb_loadglobal);
			_loadOrientGroup.AddButton(rb_loadglobalofmeshproj);
			panel_orientation.AddControl(_loadOrientGroup);

			menu_orientation.AddControl(panel_orientation);

			//Load generation.
			_loadGenerateGroup = new MenuRadioButtonGroup(3, "radiogrp_generation");
			_loadGenerateGroup.ValueChanged += _load_generate_group__valueChanged;
			// One or both generation options may be active, never none.
			_loadGenerateGroup.MaxActive = 2;
			_loadGenerateGroup.MinActive = 1;

			MenuRadioButton rb_pointLoad = new MenuRadioButton(0, "radio_generationptloads", "Point loads", MenuRadioButton.Alignment.Horizontal)
			{ Name = "Point loads are generated.", Header = "Point loads are generated.", Active = true };
			MenuRadioButton rb_lineLoad = new MenuRadioButton(1, "radio_generationlineloads", "Line loads", MenuRadioButton.Alignment.Horizontal)
			{ Name = "Line loads are generated", Header = "Line loads are generated", Active = true };
			// The order sets index 0 as point loads and index 1 as line loads in loadGeneration_.
			_loadGenerateGroup.AddButton(rb_pointLoad);
			_loadGenerateGroup.AddButton(rb_lineLoad);
			panel_generation.AddControl(_loadGenerateGroup);

			menu_generation.AddControl(panel_generation);

			unit.AddMenu(menu_orientation);
			unit.AddMenu(menu_generation);
		}

		void _load_orient_group__valueChanged(object sender, EventArgs e)
		{
			var slider = (MenuRadioButtonGroup)sender;
			// Stores the new pattern, then expires the owning component with recompute so
			// SolveInstance runs again with the new orientation.
			this.loadOrientation_ = slider.GetPattern();
			this.component_.ExpireSolution(true);
		}

		void _load_generate_group__valueChanged(object sender, EventArgs e)
		{
			var slider = (MenuRadioButtonGroup)sender;
			// Same as the orientation handler, but refreshes the point/line generation flags
			// passed to InitUnitLoads.
			this.loadGeneration_ = slider.GetPattern();
			this.component_.ExpireSolution(true);
		}
	}
}
