/*
 * Defines a mesh-load option hosted by a switcher component, which, unlike the placeholders,
 * builds a MeshLoad and outputs it as a GH_Load. registerEvaluationUnits registers an evaluation
 * unit with five inputs and then calls Setup, which creates the orientation and generation flag
 * lists and their radio groups. SolveInstance reads the vector and mesh, converts lengths and
 * loads to base units, picks the orientation from the flags and passes the generation flags,
 * positions, beam identifiers and a shared cache to MeshLoad.InitUnitLoads. The cache is replaced
 * at the first iteration of each solve and kept through the remaining iterations. Menu changes
 * update the flags and expire the owning switcher component.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Quadaria.GHopper.Utilities.UIWidgets;
using Grasshopper.Kernel.Types;
using Quadaria.Properties;
using Quadaria.Geometry;
using Quadaria.GHopper.Geometry;
using ToSynoRo = Quadaria.GHopper.Geometry.ToSynoRo;
using Quadaria.Loads;
using Quadaria.Utilities;
using Rhino.Geometry;
using ghgoo = Grasshopper.Kernel.Types;

namespace Quadaria.GHopper.Loads.Deprecated {
  public class SubComponent_MeshLoad_Deprecated_2 : SubComponent {
    /// <summary>
    /// The owning switcher; a sub-component has no solution of its own, so menu changes expire this
    /// component instead.
    /// </summary>
    protected GH_SwitcherComponent component_;

    private List<bool> loadOrientation_;

    private MenuRadioButtonGroup load_orient_group_;

    private List<bool> loadGeneration_;

    private MenuRadioButtonGroup load_generate_group_;

    /// <summary>
    /// Cache handed to InitUnitLoads; it is recreated when DA.Iteration is 0, so entries are shared
    /// by the iterations of one solve and dropped at the next.
    /// </summary>
    private Dictionary<MeshUnitLoad, MeshUnitLoad> mesh_unit_loads_buffer;

    private static int default_loadcase = 0;
    
    private static string default_beamId = string.Empty;

    /// <summary>
    /// Only stores the owner; lists and radio groups do not exist until registerEvaluationUnits has
    /// run Setup.
    /// </summary>
    public SubComponent_MeshLoad_Deprecated_2(GH_SwitcherComponent component) { 
      component_ = component;
    }

    public override string name() => "Mesh Load";

    public override string display_name() => "Mesh Load";

    public override void registerEvaluationUnits
      (EvaluationUnitManager mngr) {

      EvaluationUnit unit 
        = new EvaluationUnit (name(), display_name(), 
                              "Creates approximately equivalent loads on points or elements from a surface load on a mesh.", null) {
        Icon = Resources.MeshLoad
      };
      mngr.RegisterUnit(unit);

      var cvt_force = UnitsConversionFactory.Conv().kN_m2();

      unit.RegisterInputParam (new Param_Vector(),
                 "Vector", "Vec", 
                 "Input surface-load vector " + cvt_force.unitB, 
                 GH_ParamAccess.item);
      unit.RegisterInputParam (new Param_Mesh(),
                 "Mesh", "Mesh", 
                 "Input mesh where surface load acts",
                 GH_ParamAccess.item);
      unit.RegisterInputParam (new Param_Point(),
                 "Pos", "Pos", 
                 "List of coordinates of points where to apply " + 
                 "approximately equivalent loads. By default all nodes of the model are included.",
                 GH_ParamAccess.list);
      // Index 2 is Pos, counted in registration order on this unit.
      unit.Inputs[2].Parameter.Optional = true;
      unit.RegisterInputParam (new Param_String(),
                 "Beam Identifiers", "BeamIds", 
                 "Identifiers of beams on which to generate approximately equivalent uniformly " + 
                 "distributed loads. By default all beams are included.",
                 GH_ParamAccess.list, new GH_String(default_beamId));
      unit.Inputs[3].Parameter.Optional = true;
      unit.RegisterInputParam(new Param_Integer(),
                              "LCase", "LCase", "Number of loadcase",
                              GH_ParamAccess.item, new GH_Integer(default_loadcase));
      unit.Inputs[4].Parameter.Optional = true;

      // Setup must run here, after the inputs, because OnComponentLoaded and SolveInstance use the
      // groups and flag lists it creates.
      Setup(unit);
    }

    // -- -- -- -- after component is loaded/pasted -- -- -- -- 
    public override void OnComponentLoaded() {
      // Both patterns are read back so the flags match the button states restored from a saved
      // definition.
      loadOrientation_ = load_orient_group_.GetPattern();
      loadGeneration_ = load_generate_group_.GetPattern();
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">
    /// The DA object can be used to retrieve data from input parameters and
    /// to store data in output parameters.
    /// </param>
    public override void SolveInstance
      (IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level) {

      // The caller receives an empty message at Warning level; no path in this method sets another
      // message.
      msg = string.Empty;
      level = GH_RuntimeMessageLevel.Warning;

      UnitConversion cvt_load = UnitsConversionFactory.Conv().kN_m2();
      UnitConversion cvt_length = UnitsConversionFactory.Conv().base_length;

      // variable list
      ghgoo.GH_Vector vec_goo = null;
      ghgoo.GH_Mesh mesh_goo = null;
      List<ghgoo.GH_Point> pos_goo = new List<ghgoo.GH_Point>();
      List<ghgoo.GH_String> beamIds_goo = new List<ghgoo.GH_String>();
      ghgoo.GH_Integer inputLoadCase 
        = new ghgoo.GH_Integer(SubComponent_MeshLoad_Deprecated_2.default_loadcase);  

      // get data - mesh and vector must be read in
      if (!DA.GetData(0, ref vec_goo)) { return; }
      if (!DA.GetData(1, ref mesh_goo)) { return; }

      // data matching optional values is only written to local 
      // variables if there are values - else, the local variable
      // remains unchanged (!)
      DA.GetData(4, ref inputLoadCase);
      DA.GetDataList(2, pos_goo);

      // Each point is converted to the library's point type and scaled into base length units; an
      // unconnected Pos input gives an empty list.
      var pos0 = new List<Point3>(pos_goo.Count);
      for (int i = 0; i < pos_goo.Count; ++i)
        pos0.Add(cvt_length.toBase(ToSynoRo.Convert(pos_goo[i].Value)));

      DA.GetDataList(3, beamIds_goo);
      var beamIds = new List<string>(beamIds_goo.Count);
      for (int i = 0; i < beamIds_goo.Count; ++i)
        beamIds.Add(beamIds_goo[i].Value);

      // Iteration 0 starts a new solve, so a fresh cache is created there and kept for the
      // iterations that follow.
      if (DA.Iteration == 0)
          mesh_unit_loads_buffer = new Dictionary<MeshUnitLoad, MeshUnitLoad>();

      // The Rhino mesh is wrapped and scaled into base length units before load generation.
      var inrm = cvt_length.toBaseMesh(new RhinoMesh(mesh_goo.Value));

      // The surface-load vector is converted into base load units, then the orientation flags are
      // checked in order global, projected, local.
      var inv = cvt_load.toBase(ToSynoRo.Convert(vec_goo.Value));
      LoadOrientation orientation = LoadOrientation.local;
      if (loadOrientation_[1])
        orientation = LoadOrientation.global;
      else if (loadOrientation_[2])
        orientation = LoadOrientation.proj; 
      else { 
        // In local orientation the first and third components are swapped with a sign change:
        // input (1, 2, 3) gives tmp = -3, inv[2] = 1, inv[0] = -3, so (-3, 2, 1).
        double tmp = -inv[2];
        inv[2] =  inv[0];
        inv[0] = tmp;
      }
      // One load vector per MeshLoad; the load case number is stored as text, so LCase 2 becomes
      // "2".
      var meshLoad = new MeshLoad(
        new List<Vector3>() { inv },
        inputLoadCase.Value.ToString());

      // Generation flags choose point loads, line loads or both; the cache lets later iterations
      // of the same solve reuse unit loads.
      meshLoad.InitUnitLoads(
        inrm,
        orientation,
        loadGeneration_,
        pos0, beamIds,
        mesh_unit_loads_buffer);

      // Output 0 gets one GH_Load per solved iteration.
      DA.SetData(0, new GH_Load(meshLoad));
    }

    protected override void Setup(EvaluationUnit unit) {
      loadOrientation_ = new List<bool>(3);
      for (int i = 0; i < 3; i++)
        loadOrientation_.Add(false);
      // Only the local flag starts true, matching the single button created Active.
      loadOrientation_[0] = true;

      loadGeneration_ = new List<bool>(2);
      for (int i = 0; i < 2; i++) 
        loadGeneration_.Add(true);

      MenuPanel orientationPanel = 
        new MenuPanel(0, "panel_orientation") {
          Name = "Orientation", 
          Header = "Set orientation of load with respect to mesh or global coordinate system." };
      GH_ExtendableMenu orientationMenu = 
        new GH_ExtendableMenu(0, "menu_orientation") { 
          Name = "Orientation", };
      orientationMenu.Expand();

      MenuPanel generationPanel =
        new MenuPanel(0, "panel_generation") {
          Name = "Generation", 
          Header = "Set whether to generate point- or line-loads or both." };
      GH_ExtendableMenu generationMenu =
        new GH_ExtendableMenu(1, "menu_generation") {
          Name = "Generation", };
      generationMenu.Expand();

      load_orient_group_ = new MenuRadioButtonGroup(4, "radiogrp_orientation");
      load_orient_group_.ValueChanged += _load_orient_group__valueChanged;
      load_orient_group_.Direction = MenuRadioButtonGroup.LayoutDirection.Vertical;
      load_orient_group_.MaxActive = 1;
      // With both limits at 1, exactly one orientation is always selected.
      load_orient_group_.MinActive = 1;
      MenuRadioButton rbutton_load_orientation_local =
        new MenuRadioButton(0, "radio_orientlocal", "Local to mesh",
        MenuRadioButton.Alignment.Horizontal) {
          Name = "Load acts in local coordinate system directions",
          Header = "Load acts in local coordinate system directions.",
          Active = true };
      MenuRadioButton rbutton_load_orientation_global =
        new MenuRadioButton(1, "radio_orientglobal", "Global",
        MenuRadioButton.Alignment.Horizontal) {
          Name = "Load acts in global coordinate system directions",
          Header = "Load acts in global coordinate system directions" };
      MenuRadioButton rbutton_load_orientation_globalproj =
        new MenuRadioButton(2, "radio_orientglobalproj", "Global proj.",
        MenuRadioButton.Alignment.Horizontal) {
          Name = "globalProjectedLoad",
          Desciption = "Load acts in global coordinate system directions on mesh projected to global coordinate system planes.",
          Header = "Load acts in global coordinate system directions on mesh projected to global coordinate system planes." };
      // Adding the buttons in this order fixes the pattern indices that SolveInstance checks: 1
      // for global, 2 for projected.
      load_orient_group_.AddButton(rbutton_load_orientation_local);
      load_orient_group_.AddButton(rbutton_load_orientation_global);
      load_orient_group_.AddButton(rbutton_load_orientation_globalproj);
      orientationPanel.AddControl(load_orient_group_);
      orientationMenu.AddControl(orientationPanel);

      load_generate_group_ = new MenuRadioButtonGroup(3, "radiogrp_generation");
		load_generate_group_.ValueChanged +=
			_load_generate_group__valueChanged;
      // Allows point loads, line loads or both, but never neither.
      load_generate_group_.MaxActive = 2;
      load_generate_group_.MinActive = 1;
      MenuRadioButton rbutton_load_generation_pointloads =
        new MenuRadioButton(0, "radio_generationptloads", "Point loads",
        MenuRadioButton.Alignment.Horizontal) {
          Name = "Point loads are generated.",
          Header = "Point loads are generated.",
          Active = true };
      MenuRadioButton rbutton_load_generation_lineloads =
        new MenuRadioButton(1, "radio_generationlineloads", "Line loads",
        MenuRadioButton.Alignment.Horizontal) {
          Name = "Line loads are generated",
          Header = "Line loads are generated",
          Active = true };
      // Pattern index 0 is point loads and index 1 is line loads, the order in which
      // loadGeneration_ reaches InitUnitLoads.
      load_generate_group_.AddButton(rbutton_load_generation_pointloads);
      load_generate_group_.AddButton(rbutton_load_generation_lineloads);
      generationPanel.AddControl(load_generate_group_);
      generationMenu.AddControl(generationPanel);

      unit.AddMenu(orientationMenu);
      unit.AddMenu(generationMenu);
    }

    private void _load_orient_group__valueChanged(object sender, EventArgs e)
    {
      MenuRadioButtonGroup unit = sender as MenuRadioButtonGroup;
      loadOrientation_ = unit.GetPattern();
      // Expiring the owning component starts a new solve, which rereads the flags.
      component_.ExpireSolution(true);
    }

    private void _load_generate_group__valueChanged(object sender, EventArgs e)
    {
      MenuRadioButtonGroup unit = sender as MenuRadioButtonGroup;
      loadGeneration_ = unit.GetPattern();
      // Same pattern as the orientation handler: store the flags, then re-solve the owning
      // component.
      component_.ExpireSolution(true);
    }
  }
}
