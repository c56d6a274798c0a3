/*
 * Defines a second hidden mesh-load placeholder that registers inputs and one output, builds a
 * single orientation menu, and only reports an error when solved. Unlike the earlier placeholder
 * it takes a list of beam identifiers and labels the load vector with a unit string from the
 * conversion factory. Setup creates the orientation list and the radio group, a button change
 * copies the group's pattern into the list and expires the solution, and OnComponentLoaded
 * re-reads the pattern after loading. The error text points users to the new MeshLoad component
 * and its default of using all nodes.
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
  public class Component_MeshLoad_2_OBSOLETE : GH_ExtendableComponent {
    /// <summary>
    /// Orientation flags in button order local, global, global projected; Setup starts it with only
    /// index 0 true.
    /// </summary>
    private List<bool> loadOrientation_;

    private MenuRadioButtonGroup load_orient_group_;

    public Component_MeshLoad_2_OBSOLETE()
    : base("Mesh-Load (CyveBex)", "MLoad", 
        "Creates approximately equivalent loads on points or elements from a surface load on a mesh.",
           CategoryName.name(), SubCategoryName.load()) { }

    /// <summary>
    /// Saved definitions find this component by this GUID, so it must not change.
    /// </summary>
    public override Guid ComponentGuid => new Guid("{A3951AA4-A347-4E62-9A07-ED6A4C05591A}");

    /// <summary>
    /// Hidden exposure removes it from the toolbar but lets existing definitions still load it.
    /// </summary>
    public override GH_Exposure Exposure =>  GH_Exposure.hidden;

    /// <summary>
    /// Provides an Icon for every component that will be visible in the User Interface.
    /// Icons need to be 24x24 pixels.
    /// </summary>
    protected override Bitmap Icon => Resources.MeshLoad;

    /// <summary>
    /// Default of the LCase input, used when nothing is connected.
    /// </summary>
    private static int default_loadcase = 0;

    /// <summary>
    /// Registered as the default item of the BeamIds list input.
    /// </summary>
    private static string default_beamId = string.Empty;

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager) {
      // The unitB text of the conversion is appended to the vector description, so the label
      // follows whatever unit system the factory is set to.
      var cvt = UnitsConversionFactory.Conv().kN_m2();
      pManager.AddVectorParameter("Vector", "Vec",
        "Input point-load vector " + cvt.unitB,
        GH_ParamAccess.item);
      pManager.AddMeshParameter("Mesh", "Mesh",
        "Input mesh where surface load acts",
        GH_ParamAccess.item);
      pManager.AddPointParameter("Pos", "Pos",
        "List of coordinates of points where to apply approximately equivalent loads.",
        GH_ParamAccess.list);
      // Index 2 is Pos because indices follow the order of the Add calls above.
      Params.Input[2].Optional = true;
      // List access, so one solve receives every identifier at once rather than one per iteration.
      pManager.AddTextParameter("Beam Identifiers", "BeamIds",
        "Identifiers of beams on which to generate approximately equivalent uniformly distributed loads. By " +
        "default all beams are included.",
        GH_ParamAccess.list, default_beamId);
      Params.Input[3].Optional = true;
      pManager.AddIntegerParameter("LCase", "LCase", "Number of loadcase", GH_ParamAccess.item, default_loadcase);
      Params.Input[4].Optional = true;
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager) => 
      pManager.RegisterParam(new Param_Load(),
        "MeshLoad", "MLoad",
        "Mesh-loads");

    /// <summary>
    /// Runs when the attributes are created, so the orientation list and group exist before a
    /// saved definition is read.
    /// </summary>
    protected override void Setup(GH_ExtendableComponentAttributes unit) {
      loadOrientation_ = new List<bool>(3);
      for (int i = 0; i < 3; i++) loadOrientation_.Add(false);
      // Matches the local button, which is the only one created Active.
      loadOrientation_[0] = true;
      var orientationPanel = new MenuPanel(0, "panel_orientation") {
        Name = "Orientation",
        Header = "Set orientation of load with respect to mesh or global coordinate system."
      };
      var orientationMenu = new GH_ExtendableMenu(0, "menu_orientation") {
        Name = "Orientation",
      };
      orientationMenu.Expand();

      load_orient_group_ = new MenuRadioButtonGroup(1, "radiogrp_orientation");
      load_orient_group_.ValueChanged += 
        _load_orient_group__valueChanged;
      load_orient_group_.Direction = 
        MenuRadioButtonGroup.LayoutDirection.Vertical;
      // With both limits at 1 the group always has exactly one orientation selected.
      load_orient_group_.MaxActive = 1;
      load_orient_group_.MinActive = 1;

      var rbutton_load_orient_local =
        new MenuRadioButton(0, "radio_orientlocal", "Local to mesh",
                            MenuRadioButton.Alignment.Horizontal) {
          Name = "Load acts in local coordinate system directions",
          Header = "Load acts in local coordinate system directions.",
          Active = true
        };
      var rbutton_load_orient_global =
        new MenuRadioButton(1, "radio_orientglobal", "Global",
                            MenuRadioButton.Alignment.Horizontal) {
          Name = "Load acts in global coordinate system directions",
          Header = "Load acts in global coordinate system directions"
        };
      var rbutton_load_orient_globalprojected =
        new MenuRadioButton(2, "radio_orientglobalproj", "Global proj.",
                            MenuRadioButton.Alignment.Horizontal) {
          Name = "globalProjectedLoad",
          Desciption = "Load acts in global coordinate system directions on mesh projected to global coordinate system planes.",
          Header = "Load acts in global coordinate system directions on mesh projected to global coordinate system planes."
        };
      // The order buttons are added fixes their positions in the boolean pattern that GetPattern
      // returns.
      load_orient_group_.AddButton(rbutton_load_orient_local);
      load_orient_group_.AddButton(rbutton_load_orient_global);
      load_orient_group_.AddButton(rbutton_load_orient_globalprojected);
      orientationPanel.AddControl(load_orient_group_);
      orientationMenu.AddControl(orientationPanel);

      unit.AddMenu(orientationMenu);
    }

    protected override void OnComponentLoaded() {
      base.OnComponentLoaded();
      // Replaces the Setup defaults with the button state restored from the saved definition.
      loadOrientation_ = load_orient_group_.GetPattern();
    }
    
    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">
    /// The DA object can be used to retrieve data from input parameters and
    /// to store data in output parameters.
    /// </param>
    protected override void SolveInstance(IGH_DataAccess DA) {
      // Posts an error and sets no output, whatever the inputs are.
      this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
        "For this component a newer version is available. Please use that. " +
        "Note that the new MeshLoad-component uses all nodes of the model by default! " +
        "What you see is a dummy-component that does not produce any output.");
    }

    private void _load_orient_group__valueChanged(object sender, EventArgs e) {
      var unit = sender as MenuRadioButtonGroup;
      // Stores the new pattern and asks for a new solve so the change shows.
      loadOrientation_ = unit.GetPattern();
      ExpireSolution(true);
    }
  }
}
