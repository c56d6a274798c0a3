/*
 * Reads an analyzed model, a beam selection, a load case and a list of beam parameters, then runs
 * BeamForces.solve on a clone of the model. It spreads the nested result lists into six data
 * trees, one per section-force component, converted from base units to kN or kNm. Load-case ids
 * found during a solve are kept in a field, so that BeforeSolveInstance and the context-menu
 * handler can fill or create value lists on input 2 on a later pass. A solver exception becomes a
 * runtime error tagged with the iteration number, and in that case no outputs are set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Quadaria.CrossSections;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Geometry;
using Quadaria.Loads;
using Quadaria.Models;
using Quadaria.Results;
using Quadaria.Supports;
using Quadaria.Utilities;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace Quadaria.GHopper.Results
{
  public class Component_BeamForces : GH_Component
  {
    /// <summary>
    /// Written by SolveInstance from the model's load ids and read by BeforeSolveInstance and
    /// ExpandValueLists. BeforeSolveInstance runs before SolveInstance, so value lists get the ids
    /// of the previous solution. The list stays empty until a model has been solved once.
    /// </summary>
    List<string> load_case_options = new List<string>();
    
    public Component_BeamForces(): base(
      "Beam Forces (CyveBex)", "B-Forces",
      "Retrieves section forces for beam elements of the model at specified positions.", 
      CategoryName.name(),
      SubCategoryName.results())
    {
      this.Hidden = true;
    }
     
    public override Guid ComponentGuid
    {
      get
      {
            return new Guid("4F255FF1-FFED-4F54-99AB-F8F82C48A624");
        }
    }
    
    public override GH_Exposure Exposure => GH_Exposure.secondary;

    protected override System.Drawing.Bitmap Icon => Properties.Resources.SectionForces;
    
    static readonly string default_elemId = string.Empty;
    /// <summary>
    /// These two values bound the parameter range named in the ts input description. Input 3 uses
    /// them as persistent defaults, and SolveInstance uses them again as a fallback.
    /// </summary>
    static readonly double default_results_pos0 = 0.0;
    static readonly double default_results_pos1 = 1.0;
            
    /// <summary>
    /// SolveInstance reads inputs by index 0 to 3, and the value-list helpers target index 2.
    /// Reordering these registrations therefore needs matching index changes in those places.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      UnitConversion m = UnitsConversionFactory.Conv().m();
      pManager.AddParameter(
        new Quadaria.GHopper.Models.Param_Model(), 
        "Analyzed model", "Model", 
        "Model with calculated displacements", GH_ParamAccess.item);
      pManager.AddGenericParameter(
        "Beams|Identifiers", "Beams|Ids", 
        "Beams or identifiers of beams for which to retrieve results. By default all elements " 
        + "are included.", GH_ParamAccess.list);
      // Params.Input is indexed right after each Add, so the Optional flag lands on the parameter
      // just registered.
      Params.Input[1].Optional = true;
      pManager.AddGenericParameter(
        "LoadCase", "LCase",
        "Name of load-case for which to retrieve results. By default results " 
        + "for the load-case of index 0 are retrieved.", GH_ParamAccess.item);
      Params.Input[2].Optional=true;
      // AddNumberParameter stores only the first default, 0.0. The cast to the persistent
      // GH_Structure then appends 1.0, so a new component starts with ts = {0, 1}.
      pManager.AddNumberParameter(
        "ts", "ts", 
        "Parameter values 0<t<1 at which to retrieve displacements along the beam.", 
        GH_ParamAccess.list, default_results_pos0);
      ((pManager[3] as Param_Number).PersistentData as GH_Structure<GH_Number>)
        .Append(new GH_Number(default_results_pos1));
      Params.Input[3].Optional=true;
    }

    /// <summary>
    /// Unit labels are read from the current unit conversion when the outputs are registered. The
    /// registration order fixes the indices used by the SetData calls in SolveInstance.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      UnitsConversionFactory gf = UnitsConversionFactory.Conv();
      UnitConversion kN = gf.kN();
      UnitConversion kNm = gf.kNm();
      pManager.RegisterParam(new Param_Model(), "Analyzed model", "Model", "Model with calculated displacements");
      pManager.Register_DoubleParam("Normal Force " + kN.unitB, "N",
        "Axial forces N " + kN.unitB + " of beam elements of specified load-cases. \nN: Compressive forces < 0; tensile forces > 0.");
      pManager.Register_DoubleParam("Shear force Vz " + kN.unitB, "Vz",
        "Shear force Vz " + kN.unitB + " in local Z-direction of specified beam elements of given load-cases.");
      pManager.Register_DoubleParam("Shear force Vy " + kN.unitB, "Vy",
        "Shear force Vy " + kN.unitB + " in local Y-direction of specified beam elements of given load-cases.");
      pManager.Register_DoubleParam("Torsional moment Mt " + kNm.unitB, "Mt", 
        "Torsional moment Mt " + kNm.unitB + " of specified beam elements of given load-cases.");
      pManager.Register_DoubleParam("Bending moment My " + kNm.unitB, "My",
        "Moment My " + kNm.unitB + " of specified beam elements of given load-cases.");
      pManager.Register_DoubleParam("Bending moment Mz " + kNm.unitB, "Mz",
        "Moment Mz " + kNm.unitB + " of specified beam elements of given load-cases.");
    }

    protected override void BeforeSolveInstance()
    {      
      ValueListUtils.updateValueLists(this, 2, load_case_options);
    }

    protected override void AppendAdditionalComponentMenuItems(System.Windows.Forms.ToolStripDropDown menu)
    {
      base.AppendAdditionalComponentMenuItems(menu);
      Menu_AppendItem(menu, "Expand ValueLists", ExpandValueLists);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      UnitsConversionFactory gf = UnitsConversionFactory.Conv();
      gf.m();
      UnitConversion kN = gf.kN();
      UnitConversion kNm = gf.kNm();

      GH_Model gh_mdl = null;
      // Without a model the solve returns before setting any output, and load_case_options keeps
      // its previous contents.
      DA.GetData(0, ref gh_mdl);
      if (gh_mdl == null)
        return;

      // Taken from the incoming model before cloning, so the value lists offer exactly that
      // model's load ids.
      load_case_options = gh_mdl.Value.lc_combinator.load_ids.ToList();

      // fe2model is called on the Clone result, not on the input's model, and that same object is
      // passed out on output 0.
      Model mdl = gh_mdl.Value.Clone();
      mdl.fe2model();
      
      List<string> jArr;
      List<Guid> guidArr;
      // Input 1 accepts beams or identifiers, so it is read into two lists, one of text ids and
      // one of Guids.
      GHUtils.ReadGenericElemIDInputList(1, DA, out jArr, out guidArr);
      
      var lcase = GHUtils.ReadLCInput(2, DA, gh_mdl.Value.lc_combinator);
      
      List<double> ts = new List<double>();
      // GetDataList returns false when input 3 has no data. The fallback rebuilds the same {0, 1}
      // list as the persistent defaults.
      if (!DA.GetDataList(3,ts))
        ts = new List<double> {default_results_pos0, default_results_pos1};
      
      List<List<List<List<double>>>> results;
      try
      {
          BeamForces.solve(mdl, jArr, guidArr, lcase, ts, out results);
      }
      catch (Exception e)
      {
        // With iteration 2 the message reads "Model of iteration #2: " followed by the exception
        // text.
        string msg = "Model of iteration #" + DA.Iteration.ToString() + ": " + e.Message;
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, msg);
        return;
      }

      DataTree<double> dataTree = new DataTree<double>();
      DataTree<double> dataTree2 = new DataTree<double>();
      DataTree<double> dataTree3 = new DataTree<double>();
      DataTree<double> dataTree4 = new DataTree<double>();
      DataTree<double> dataTree5 = new DataTree<double>();
      DataTree<double> dataTree6 = new DataTree<double>();

      // Branches extend input 1's target path with the first and second result index. For example,
      // target {0}, i = 1 and k = 2 give branch {0;1;2}, and every tree uses the same branch
      // layout.
      GH_Path path = DA.ParameterTargetPath(1);
      for (int i =0; i<results.Count; ++i)
      {
        var path_2 = path.AppendElement(i);
        for (int k = 0; k < results[i].Count; ++k)
        {
          var path_3 = path_2.AppendElement(k);
          // Each innermost list must hold at least six values. Each list adds one converted value
          // per component to the same branch, so the six trees stay aligned item by item.
          foreach (List<double> list in results[i][k])
          {
            // Indices 0 to 2 are forces converted with kN, and indices 3 to 5 are moments
            // converted with kNm.
            dataTree.Add(kN.toUnit(list[0]), path_3);
            dataTree2.Add(kN.toUnit(list[1]), path_3);
            dataTree3.Add(kN.toUnit(list[2]), path_3);
            dataTree4.Add(kNm.toUnit(list[3]), path_3);
            dataTree5.Add(kNm.toUnit(list[4]), path_3);
            dataTree6.Add(kNm.toUnit(list[5]), path_3);
          }
        }
      }
      DA.SetData(0, new GH_Model(mdl));
      DA.SetDataTree(1, dataTree);
      // dataTree3, built from list[2], feeds the Vz output at index 2. dataTree2, built from
      // list[1], feeds Vy at index 3.
      DA.SetDataTree(2, dataTree3);
      DA.SetDataTree(3, dataTree2);
      DA.SetDataTree(4, dataTree4);
      DA.SetDataTree(5, dataTree5);
      DA.SetDataTree(6, dataTree6);
    }
    private void ExpandValueLists(object sender, EventArgs e)
    {
      ValueListUtils.expandValueList(this, 2, Grasshopper.Kernel.Special.GH_ValueListMode.DropDown, load_case_options);
      // Expanding the lists changes the inputs, so the solution is expired and recomputed with the
      // new load-case source.
      ExpireSolution(recompute: true);
    }
  }
}
