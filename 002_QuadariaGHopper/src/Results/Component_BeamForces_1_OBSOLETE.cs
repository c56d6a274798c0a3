/*
 * Hidden Grasshopper component that reads an analyzed model and returns section forces along beams
 * as six number trees. SolveInstance clones the input model and runs fe2model on the clone. It
 * then reads the beam selection, the load case, the spacing and the count, and calls
 * BeamForces.solve. Each result row holds six values, which are split into the N, Vy, Vz, Mt, My
 * and Mz trees, each converted to the display unit. Load-case names from a solution are stored so
 * BeforeSolveInstance and the Expand ValueLists menu item can fill drop-down lists on input 2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Loads;
using Quadaria.Loads.Combinations;
using Quadaria.Models;
using Quadaria.Results;
using Quadaria.Utilities;
namespace Quadaria.GHopper.Results {

  public class Component_BeamForces_1_OBSOLETE : GH_Component {

    public Component_BeamForces_1_OBSOLETE()
      : base("Beam Forces (CyveBex)",
        "B-Forces",
        "Retrieves section forces for all beam elements of the model.",
      CategoryName.name(), SubCategoryName.results()) {
      // Turns off viewport preview for new instances. The hidden Exposure keeps the component off
      // the toolbar.
      Hidden = true;
    }
    /// <summary>
    /// Saved definitions find the component by this GUID, so it must not change.
    /// </summary>
    public override Guid ComponentGuid => new Guid("{156B3881-561B-47F5-AE6B-42C99251F58C}");
    public override GH_Exposure Exposure => GH_Exposure.hidden;
    protected override System.Drawing.Bitmap Icon => Properties.Resources.SectionForces;

    static readonly string default_elemId = string.Empty;
    /// <summary>
    /// When maxL is unset, this negative value is what reaches BeamForces.solve after conversion.
    /// The NRes description says a given maxL overrules NRes.
    /// </summary>
    static readonly double default_results_dist = -1.0;
    static readonly int default_results_n = 2;

    protected override void RegisterInputParams(GH_InputParamManager pManager) {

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
        GH_ParamAccess.list);
      // Optional flags are set by index, so each index must match the order in which the
      // parameters are registered above.
      Params.Input[1].Optional = true;

      pManager.AddGenericParameter(
        "LoadCase",
        "LCase",
        "Name of load-case for which to retrieve results. By default results for all load cases are retrieved.",
        GH_ParamAccess.item);
      Params.Input[2].Optional = true;

      pManager.AddNumberParameter(
        "Maximum distance between results " + unitConv.unitB,
        "maxL",
        "Maximum distance " + unitConv.unitB + " between results.",
        GH_ParamAccess.item, default_results_dist);
      Params.Input[3].Optional = true;

      pManager.AddIntegerParameter(
        "Number of results per beam element",
        "NRes",
        "Number of results per beam element. Can be overruled when providing a value for maxL.",
        GH_ParamAccess.item, default_results_n);
      Params.Input[4].Optional = true;

    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager) {

      UnitsConversionFactory conv = UnitsConversionFactory.Conv();
      // Forces and moments use separate conversions, so their labels can show different units.
      UnitConversion unitConv = conv.kN();
      UnitConversion unitConvMom = conv.kNm();

      pManager.RegisterParam(new Param_Model(),
        "Analyzed model",
        "Model",
        "Model with calculated displacements");
      pManager.Register_DoubleParam(
        "Normal Force " + unitConv.unitB,
        "N",
        "Axial forces N " + unitConv.unitB +
        " of all beam elements of all load-cases. " + "\n" +
        "N: Compressive forces < 0; tensile forces > 0.");
      // Vz is registered before Vy. The output indices in SolveInstance follow this order, not the
      // order of the force columns.
      pManager.Register_DoubleParam(
        "Shear force Vz " + unitConv.unitB,
        "Vz",
        "Shear force Vz " + unitConv.unitB +
        " in local Z-direction of all beam elements of all load-cases.");
      pManager.Register_DoubleParam(
        "Shear force Vy " + unitConv.unitB,
        "Vy",
        "Shear force Vy " + unitConv.unitB +
        " in local Y-direction of all beam elements of all load-cases.");
      pManager.Register_DoubleParam(
        "Bending moment Mt " + unitConvMom.unitB,
        "Mt",
        "Torsional moment Mt " + unitConvMom.unitB +
        " of all beam elements of all load-cases.");
      pManager.Register_DoubleParam(
        "Bending moment My " + unitConvMom.unitB,
        "My",
        "Moment My " + unitConvMom.unitB +
        " of all beam elements of all load-cases.");
      pManager.Register_DoubleParam(
        "Bending moment Mz " + unitConvMom.unitB,
        "Mz",
        "Moment Mz " + unitConvMom.unitB +
        " of all beam elements of all load-cases.");

    }

    /// <summary>
    /// Written in SolveInstance and read on the next BeforeSolveInstance or menu expand, so the
    /// lists reflect the previously solved model.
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

      UnitsConversionFactory conv = UnitsConversionFactory.Conv();
      UnitConversion unitConvLen = conv.m();
      UnitConversion unitConvNormal = conv.kN();
      UnitConversion unitConvMom = conv.kNm();

      GH_Model ghmod = null;
      DA.GetData(0, ref ghmod);

      if (ghmod is null) { return; }

      // Options are refreshed before the model is cloned or solved, so they update even if solve
      // fails.
      load_case_options = ghmod.Value.lc_combinator.load_ids.ToList();

      // fe2model runs on the clone, and the clone, not the input model, is the model sent to
      // output 0.
      Model mod = ghmod.Value.Clone();
      mod.fe2model();

      // element ids
      System.Collections.Generic.List<string> names;
      System.Collections.Generic.List<Guid> guids;
      // Names and GUIDs come back as separate lists, so a mixed input of beams and identifiers
      // yields both.
      GHUtils.ReadGenericElemIDInputList(1, DA, out names, out guids);

      // Load case
      var str_lc_name = GHUtils.ReadLCInput(2, DA, ghmod.Value.lc_combinator, 0);

      // max dist between results
      double max_dist = default_results_dist;
      DA.GetData(3, ref max_dist);

      // convert unit to Quadaria units
      max_dist = unitConvLen.toBase(max_dist);

      // number of results per beam 
      int n_elemloaddisp = default_results_n;
      // An unconnected optional input keeps its default, because GetData leaves the variable
      // untouched when there is no data.
      DA.GetData(4, ref n_elemloaddisp);

      // Nested as [load case][element][result point][six force components].
      List<List<List<List<double>>>> all_forces;

      try {
        BeamForces.solve(
          mod,
          names, guids,
          str_lc_name,
          max_dist, n_elemloaddisp,

          out all_forces);
      }
      catch (Exception ex) {
        // The iteration number shows which of several input models caused the error.
        string msg = "Model of iteration #" + DA.Iteration.ToString() + ": " + ex.Message;
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, msg);
        return;
      }

      var Ns = new DataTree<double>();
      var Vys = new DataTree<double>();
      var Vzs = new DataTree<double>();
      var Mys = new DataTree<double>();
      var Mts = new DataTree<double>();
      var Mzs = new DataTree<double>();

      GH_Path pth = DA.ParameterTargetPath(0);
      // Branch path is the input-0 target path plus the load-case index plus the element index.
      // For example, base {0}, case 2 and element 0 give {0;2;0}.
      for (int iLc = 0; iLc < all_forces.Count; iLc++) {
        GH_Path pthLc = pth.AppendElement(iLc);

        for (int iElem = 0; iElem < all_forces[iLc].Count; iElem++) {
          GH_Path pthElem = pthLc.AppendElement(iElem);

          // Columns 0 to 2 are forces and use the kN conversion; columns 3 to 5 are moments and
          // use kNm. Column 1 goes to Vy and column 2 to Vz. Each row must hold at least six
          // values.
          foreach (List<double> force in all_forces[iLc][iElem]) {
            Ns.Add(unitConvNormal.toUnit(force[0]), pthElem);
            Vys.Add(unitConvNormal.toUnit(force[1]), pthElem);
            Vzs.Add(unitConvNormal.toUnit(force[2]), pthElem);
            Mts.Add(unitConvMom.toUnit(force[3]), pthElem);
            Mys.Add(unitConvMom.toUnit(force[4]), pthElem);
            Mzs.Add(unitConvMom.toUnit(force[5]), pthElem);
          }

        }
      }

      // The clone is wrapped in a new GH_Model, so the output carries the model on which fe2model
      // ran.
      DA.SetData(0, new GH_Model(mod));
      // Vzs goes to index 2 and Vys to index 3, matching the registration order above.
      DA.SetDataTree(1, Ns);
      DA.SetDataTree(2, Vzs);
      DA.SetDataTree(3, Vys);
      DA.SetDataTree(4, Mts);
      DA.SetDataTree(5, Mys);
      DA.SetDataTree(6, Mzs);

    }

    /// <summary>
    /// Creates or expands drop-down lists on input 2 from the stored names, then re-solves.
    /// </summary>
    private void ExpandValueLists(object sender, System.EventArgs e) {
      ValueListUtils.expandValueList(this, 2, GH_ValueListMode.DropDown, load_case_options);
      ExpireSolution(true);
    }

  }
}
