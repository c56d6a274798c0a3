/*
 * Hidden Grasshopper component that reads an analyzed model and returns beam translations and
 * rotations as vector trees. SolveInstance reads the model, the beam selection, the load case, the
 * result spacing and the result count. It passes them to BeamDisplacements.solve and turns the
 * nested lists it returns into trees with one branch per load case and element. Load-case names
 * found in one solution are kept in a field. The next BeforeSolveInstance, or the Expand
 * ValueLists menu item, uses them to fill drop-down value lists wired to input 2.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using GH_IO.Serialization;
using Rhino.Geometry;
using Quadaria.CrossSections;
using Quadaria.Elements;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Geometry;
using Quadaria.Loads.Combinations;
using Quadaria.Models;
using Quadaria.Results;
using Quadaria.Utilities;
using GHVector = Grasshopper.Kernel.Types.GH_Vector;

namespace Quadaria.GHopper.Results
{
  public class Component_BeamDisplacements_1_OBSOLETE : GH_Component
  {

    /// <summary>
    /// Setting Hidden turns off viewport preview for new instances. The hidden Exposure below keeps
    /// the component off the toolbar tab.
    /// </summary>
    public Component_BeamDisplacements_1_OBSOLETE()
    : base("Beam Displacements (CyveBex)",
            "BeamDisp",
            "Returns displacements along beams: translations/rotations in global x-, y-, and z-direction; rotations about global x-, y- and z-axis.",
            CategoryName.name(), SubCategoryName.results()) 
    { Hidden = true; }

    /// <summary>
    /// Saved definitions find the component by this GUID, so changing it stops existing files from
    /// loading it.
    /// </summary>
    public override Guid ComponentGuid => 
      new Guid("{13191A7B-1EDB-4407-BBF1-97F394376FFF}");
    
    public override GH_Exposure Exposure => GH_Exposure.hidden;

    protected override System.Drawing.Bitmap Icon => 
      Properties.Resources.BeamDisplacements;

    static readonly string default_beamId = string.Empty;
    /// <summary>
    /// When maxL is left unset, this negative default is what reaches BeamDisplacements.solve after
    /// unit conversion. The NRes description says a given maxL overrules NRes.
    /// </summary>
    static readonly double default_results_dist = -1;
    static readonly int default_results_n = 2;

    protected override void RegisterInputParams(GH_InputParamManager pManager) {

      // Here the conversion only supplies the unit label text for parameter names.
      UnitConversion unitConv = UnitsConversionFactory.Conv().m();

      pManager.AddParameter(new Param_Model(),
      "Analyzed model",
      "Model",
      "Model with calculated displacements",
      GH_ParamAccess.item);

      pManager.AddGenericParameter(
        "Beams|Identifiers",
        "Beams|Ids",
        "Beams or identifiers of beams for which to retrieve results. By default all elements are included.",
        GH_ParamAccess.list
      );
      // Optional flags are set by index straight after each registration, so the indices must
      // follow registration order.
      Params.Input[1].Optional = true;

      pManager.AddGenericParameter(
        "Load case",
        "LCase",
        "Name of load-case for which to retrieve results. By default results for all load cases are retrieved.",
        GH_ParamAccess.item
      );
      Params.Input[2].Optional = true;

      pManager.AddNumberParameter(
        "Maximum distance between results " + unitConv.unitB,
        "maxL",
        "Maximum distance " + unitConv.unitB + " between results.",
        GH_ParamAccess.item, default_results_dist
      );
      Params.Input[3].Optional = true;

      pManager.AddIntegerParameter(
        "Number of results per element",
        "NRes",
        "Number of results per element. Can be overruled when providing a value for maxL.",
        GH_ParamAccess.item, default_results_n
      );
      Params.Input[4].Optional = true;

    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager) {

      UnitConversion unitConv = UnitsConversionFactory.Conv().m();

      pManager.RegisterParam(new Param_Model(),
          "Analyzed model",
          "Model",
          "Model with calculated displacements");

      pManager.Register_VectorParam(
        "Translations " + unitConv.unitB,
        "Trans",
        "Translations (t) in global x-, y-, and z-direction " + unitConv.unitB +
        ". For all load-cases and elements. Path-structure: Loadcase/Element/{tx, ty, tz}."
      );

      pManager.Register_VectorParam(
        "Rotations [rad]",
        "Rot",
        "Rotations (r) about global x-, y-, and z-direction [rad]. " + 
        "For all load-cases and elements. Path-structure: Loadcase/Element/{rx, ry, rz}."
      );

    }

    /// <summary>
    /// Filled in SolveInstance and read in BeforeSolveInstance and ExpandValueLists. The value
    /// lists therefore show the load cases of the previous solution, and they stay empty until one
    /// model has been solved.
    /// </summary>
    List<string> load_case_options = new List<string>();

    protected override void BeforeSolveInstance() {
      ValueListUtils.updateValueLists(this, 2, load_case_options, null, GH_ValueListMode.DropDown);
    }

    protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu) {
      base.AppendAdditionalComponentMenuItems(menu);
      Menu_AppendItem(menu, "Expand ValueLists", ExpandValueLists);
    }

    protected override void SolveInstance(IGH_DataAccess DA) {

      UnitConversion unitConv = UnitsConversionFactory.Conv().m();

      GH_Model ghmod = null;
      DA.GetData(0, ref ghmod);

      if (ghmod is null) { return; }
      
      // The options are refreshed before any other input is read, so they are updated even when
      // solve later throws.
      load_case_options = ghmod.Value.lc_combinator.load_ids.ToList();

      // element ids
      
      GHUtils.ReadGenericElemIDInputList(1, DA, out List<string> names, out List<Guid> guids);
        
      // loadcase
      var str_lc_name = GHUtils.ReadLCInput(2, DA, ghmod.Value.lc_combinator, 0);

      // max dist between results
      double max_dist = default_results_dist;
      DA.GetData(3, ref max_dist);

      // convert unit to Quadaria units
      max_dist = unitConv.toBase(max_dist);

      // number of results per beam 
      int n_elemloaddisp = default_results_n;
      // An unconnected optional input leaves the default in place, because GetData does not
      // overwrite the variable when no data is found.
      DA.GetData(4, ref n_elemloaddisp);

      List<List<List<Vector3>>> all_trans;
      List<List<List<Vector3>>> all_rot;

      try {

        // The model is passed without cloning. Both outputs come back nested as [load
        // case][element][result point].
        BeamDisplacements.solve(
          ghmod.Value,
          names, guids,
          str_lc_name,
          max_dist, n_elemloaddisp,

          out all_trans, out all_rot);

      }
      catch (Exception ex) {
        // Prefixing the iteration number shows which of several input models failed.
        string msg = "Model of iteration #" + DA.Iteration + ": " + ex.Message;
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, msg);
        return;
      }

      DataTree<GHVector> tree_trans = new DataTree<GHVector>();
      DataTree<GHVector> tree_rot = new DataTree<GHVector>();

      {
        // Every branch starts from the target path of input 0, so multiple models stay separated.
        GH_Path pth = DA.ParameterTargetPath(0);
        for (int iLc = 0; iLc < all_trans.Count; iLc++) {
          GH_Path pthLc = pth.AppendElement(iLc);

          for (int iElem = 0; iElem < all_trans[iLc].Count; iElem++) {
            // Each branch is the base path plus the load-case index plus the element index. For
            // example, base {0}, load case 1 and element 3 give {0;1;3}.
            GH_Path pthElem = pthLc.AppendElement(iElem); ;

            foreach (Vector3 vec in all_trans[iLc][iElem]) {
              // Translations are converted from model base units to the display unit. Rotations
              // below stay in radians.
              tree_trans.Add(new GHVector(ToRhino.Convert(unitConv.toUnit(vec))), pthElem);
            }

            // all_rot is indexed with the counts of all_trans, so both must have the same shape.
            foreach (Vector3 vec in all_rot[iLc][iElem]) {
              tree_rot.Add(new GHVector(ToRhino.Convert(vec)), pthElem);
            }

          }
        }
      }

      // The input model is passed through unchanged.
      DA.SetData(0, ghmod);
      DA.SetDataTree(1, tree_trans);
      DA.SetDataTree(2, tree_rot);
    }

    /// <summary>
    /// Builds or expands drop-down lists on input 2 from the stored names, then re-solves so that
    /// the new lists take effect.
    /// </summary>
    private void ExpandValueLists(object sender, System.EventArgs e) {
      ValueListUtils.expandValueList(this, 2, GH_ValueListMode.DropDown, load_case_options);
      ExpireSolution(true);
    }

  }
}
