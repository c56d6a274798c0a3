/*
 * Defines a hidden Grasshopper component that keeps the mesh-load inputs, output and option menus
 * in place, but whose solve step only posts an error and sets no output. Setup builds two menus:
 * an orientation group where exactly one of three buttons is active, and a generation group where
 * one or both of the point-load and line-load buttons are active. Each button change copies the
 * group's pattern into the matching boolean list and expires the solution. After a saved
 * definition is loaded, OnComponentLoaded copies the orientation group's pattern into its list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Properties;
using Quadaria.Geometry;
using Quadaria.Loads;
using Quadaria.Utilities;
using Rhino.Geometry;
using ghgoo = Grasshopper.Kernel.Types;

namespace Quadaria.GHopper.Loads.Deprecated {
  public class Component_MeshLoad_1_OBSOLETE : GH_ExtendableComponent {
    /// <summary>
    /// Registered as the default of the LCase input, so an unconnected load-case input yields 0.
    /// </summary>
    private static int default_loadcase = 0;

    /// <summary>
    /// One flag per orientation button, in button order: local, global, global projected. Setup
    /// starts it as true, false, false to match the one button created Active.
    /// </summary>
    private List<bool> loadOrientation;

    /// <summary>
    /// Flags for point loads (index 0) and line loads (index 1). Both start true because both
    /// generation buttons are created Active.
    /// </summary>
    private List<bool> loadGeneration;

    private MenuRadioButtonGroup _load_orient_group;

    private MenuRadioButtonGroup _load_generate_group;

    public Component_MeshLoad_1_OBSOLETE()
    : base("Mesh-Load (CyveBex)", "MLoad", 
        "Creates approximately equivalent loads on points or elements from a surface load on a mesh. In case the user " +
        "provides a value for the maximum section length (SecL) [m] constant line loads on beams will be generated. " + 
        "Load collocation points along the beam axes have a mutual distance of less than SecL.",
           CategoryName.name(),
           SubCategoryName.load()) { }

    /// <summary>
    /// Grasshopper uses this GUID to match saved definitions to this component, so it has to stay
    /// the same for old files to load.
    /// </summary>
    public override Guid ComponentGuid => new Guid("{5EB0CD33-6284-4020-95BB-DDD74F33DADA}");

    /// <summary>
    /// Hidden exposure keeps the component off the toolbar while definitions that already contain
    /// it can still open.
    /// </summary>
    public override GH_Exposure Exposure =>  GH_Exposure.hidden;

    /// <summary>
    /// Provides an Icon for every component that will be visible in the User Interface.
    /// Icons need to be 24x24 pixels.
    /// </summary>
    protected override Bitmap Internal_Icon_24x24 => Resources.MeshLoad;

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager) {
      pManager.AddVectorParameter("Vector", "Vec",
        "Input point-load vector [kN/m2]",
        GH_ParamAccess.item);
      pManager.AddMeshParameter("Mesh", "Mesh",
        "Input mesh where surface load acts",
        GH_ParamAccess.item);
      pManager.AddPointParameter("Pos", "Pos",
        "Input coordinates of points where to apply approximately equivalent loads.",
        GH_ParamAccess.list);
      // Input indices follow registration order, so index 2 is the Pos parameter added just above;
      // inserting a parameter earlier would shift every index used here.
      Params.Input[2].Optional = true;
      pManager.AddTextParameter("Beam Identifier", "BeamId",
        "Identifier of beams on which to generate approximately equivalent uniformly distributed loads.",
        GH_ParamAccess.item);
      Params.Input[3].Optional = true;
      pManager.AddIntegerParameter("LCase", "LCase", "Input number of loadcase", GH_ParamAccess.item, default_loadcase);
      Params.Input[4].Optional = true;
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager) => 
      pManager.RegisterParam(new Param_Load(),
        "MeshLoad", "MLoad",
        "Output mesh-loads");

    /// <summary>
    /// Runs with the component's attributes and must create the lists and groups before
    /// OnComponentLoaded reads the orientation group.
    /// </summary>
    protected override void Setup(GH_ExtendableComponentAttributes unit) {
      loadOrientation = new List<bool>(3);
      for (int i = 0; i < 3; i++) loadOrientation.Add(false);
      // Only the first entry is true, matching the local button's Active state until a pattern is
      // read back from the group.
      loadOrientation[0] = true;

      loadGeneration = new List<bool>(2);
      for (int i = 0; i < 2; i++) loadGeneration.Add(true);

      var orientationPanel = 
        new MenuPanel(0, "panel_orientation") {
          Name = "Orientation", 
          Header = "Set orientation of load with respect to mesh or global coordinate system."
        };
      var orientationMenu = new GH_ExtendableMenu(0, "menu_orientation") {
        Name = "Orientation"
      };
      orientationMenu.Expand();

      var generationPanel =
        new MenuPanel(0, "panel_generation") {
          Name = "Generation", 
          Header = "Set whether to generate point- or line-loads or both."
        };
      var generationMenu = new GH_ExtendableMenu(1, "menu_generation") {
        Name = "Generation"
      };
      generationMenu.Expand();
                                         
      _load_orient_group = new MenuRadioButtonGroup(1, "radiogrp_orient_load");
      _load_orient_group.ValueChanged += 
        _load_orient_group__valueChanged;
      _load_orient_group.Direction = 
        MenuRadioButtonGroup.LayoutDirection.Vertical;
      // MaxActive and MinActive both equal to 1 make the three buttons act as one exclusive
      // choice.
      _load_orient_group.MaxActive = 1;
      _load_orient_group.MinActive = 1;

      var rbutton_load_orient_local =
        new MenuRadioButton(0, "radio_orient_local", "Local to mesh",
                            MenuRadioButton.Alignment.Horizontal) {
          Name = "Load acts in local coordinate system directions",
          Header = "Load acts in local coordinate system directions.",
          Active = true
        };
      var rbutton_load_orient_global =
        new MenuRadioButton(1, "radio_orient_global", "Global",
                            MenuRadioButton.Alignment.Horizontal) {
          Name = "Load acts in global coordinate system directions",
          Header = "Load acts in global coordinate system directions"
        };
      var rbutton_load_orient_globalprojected =
        new MenuRadioButton(2, "radio_orient_globalproj", "Global proj.",
                            MenuRadioButton.Alignment.Horizontal) {
          Name = "globalProjectedLoad",
          Desciption = "Load acts in global coordinate system directions on mesh projected to global coordinate system planes.",
          Header = "Load acts in global coordinate system directions on mesh projected to global coordinate system planes."
        };
      
      _load_orient_group.AddButton(rbutton_load_orient_local);
      _load_orient_group.AddButton(rbutton_load_orient_global);
      _load_orient_group.AddButton(rbutton_load_orient_globalprojected);
      
      orientationPanel.AddControl(_load_orient_group);
      orientationMenu.AddControl(orientationPanel);

      _load_generate_group = new MenuRadioButtonGroup(1, "radiogrp_generation");
		_load_generate_group.ValueChanged +=
			_load_generate_group__valueChanged;
      // At most two and at least one active, so the user may pick point loads, line loads or both,
      // but never neither.
      _load_generate_group.MaxActive = 2;
      _load_generate_group.MinActive = 1;

      var rbutton_load_generation_pointloads =
        new MenuRadioButton(0, "radio_gen_point", "Point loads",
                            MenuRadioButton.Alignment.Horizontal) {
          Name = "Point loads are generated.",
          Header = "Point loads are generated.",
          Active = true
        };
      var rbutton_load_generation_lineloads =
        new MenuRadioButton(1, "radio_gen_line", "Line loads",
                            MenuRadioButton.Alignment.Horizontal) {
          Name = "Line loads are generated",
          Header = "Line loads are generated",
          Active = true
        };
      
      _load_generate_group.AddButton(rbutton_load_generation_pointloads);
      _load_generate_group.AddButton(rbutton_load_generation_lineloads);

      generationPanel.AddControl(_load_generate_group);
      generationMenu.AddControl(generationPanel);

      unit.AddMenu(orientationMenu);
      unit.AddMenu(generationMenu);
    }

    protected override void OnComponentLoaded() {
      base.OnComponentLoaded();
      // Reads the pattern back from the group so the list agrees with any button state restored on
      // load instead of the defaults set in Setup.
      loadOrientation = _load_orient_group.GetPattern();
    }
    
    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">
    /// The DA object can be used to retrieve data from input parameters and
    /// to store data in output parameters.
    /// </param>
    protected override void SolveInstance(IGH_DataAccess DA) {
      // Only this error is raised; the MLoad output stays empty for every input.
      this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
        "For this component a newer version is available. Please use that. " +
        "What you see is a dummy-component that does not produce any output.");
    }

    private void _load_orient_group__valueChanged(object sender, EventArgs e) {
      var unit = sender as MenuRadioButtonGroup;
      loadOrientation = unit.GetPattern();
      // Triggers a new solve so the changed option is applied; with this SolveInstance that solve
      // posts the same error again.
      ExpireSolution(true);
    }

    private void _load_generate_group__valueChanged(object sender, EventArgs e)
    {
      var unit = sender as MenuRadioButtonGroup;
      loadGeneration = unit.GetPattern();
      ExpireSolution(true);
    }
  }
}
