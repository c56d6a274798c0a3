/*
 * Computes principal normal forces and moments for shell elements under one load case and writes
 * them as Grasshopper data trees. registerEvaluationUnits declares an optional element-id input
 * and eight outputs, four of vectors and four of numbers. BeforeSolveInstance fills the load-case
 * drop-down from the options that the previous SolveInstance collected from the model.
 * SolveInstance reads the model, load case and element ids, then calls the static solve once per
 * id. It converts the results to output units and puts each id's results in its own branch.
 */
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Grasshopper;
using static Quadaria.Results.PrincipalForcesDirs;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.GHopper.Models;
using Quadaria.Models;
using Quadaria.Loads.Combinations;
using Quadaria.GHopper.Geometry;
using Quadaria.Geometry;
using Quadaria.Utilities;
using Grasshopper.Kernel.Special;
using Quadaria.Properties;
using System.Linq;

namespace Quadaria.GHopper.Results
{
  /// <summary>
  /// Subcomponent-class that calculates for shell element the pricipal 
  /// forces resultant directions.
  /// </summary>
  public class SubComponent_PrincipalForcesDirs : SubComponent
  {
    /// <summary>
    /// Used as the single default value of the optional element-id input; what an empty id selects
    /// is decided by solve.
    /// </summary>
    static string default_elemId = string.Empty;

    #region SubComponent interface
    public override string name() => "PrincForce";

    public override string display_name() => "PrincForce";

    /// <summary>
    /// Builds the evaluation unit with one optional list input and eight outputs. The four vector
    /// outputs carry the principal force and moment directions, and the four number outputs carry
    /// their magnitudes. Unit labels come from the unitB strings of the conversion factory.
    /// </summary>
    public override void registerEvaluationUnits(EvaluationUnitManager mngr)
    {
      UnitsConversionFactory conv = UnitsConversionFactory.Conv();
      UnitConversion forceUnit = conv.kN_m();
      UnitConversion kNUnit = conv.kN();
      UnitConversion momentUnit = conv.kNm_m();

      var unit = new EvaluationUnit(
       name: name(),
       display_name: display_name(),
       description: "Calculates principal section force directions for each element of a shell. " +
                      "The considered load-case is that set at the nearest upstream ModelView-component.",
       additionalMenu: null)
      {
        Icon = Resources.ShellVecResults_Force
      };

      // The unit goes to the manager before its parameters are added; the parameters are attached
      // to the same unit object afterwards.
      mngr.RegisterUnit(unit);

      unit.RegisterInputParam(
        new Param_String(),
        "Elem Ids",
        "ElemIds",
        "Identifier of a shells for which the principal resultant forces shall be calculated. By default the whole structure is included.",
        GH_ParamAccess.list,
        new GH_String(default_elemId));
      // Optional, so the component can solve without a connected id list.
      unit.Inputs[0].Parameter.Optional = true;
      
      unit.RegisterOutputParam(
        new Param_Vector(),
        $"First principal normal force vector {forceUnit.unitB}",
        "N1-Vec",
        $"First principal normal force vector in global coordinates on the deformed structure. " +
        $"Path-structure: Shell/Element/{{nx, ny, nz}} {forceUnit.unitB}.");

      unit.RegisterOutputParam(
        new Param_Vector(),
        $"Second principal normal force vector {forceUnit.unitB}",
        "N2-Vec",
        $"Second principal normal force vector in global coordinates on the deformed structure. " +
        $"Path-structure: Shell/Element/{{nx, ny, nz}} {forceUnit.unitB}.");

      unit.RegisterOutputParam(
        new Param_Vector(),
        $"First principal moment vector {kNUnit.unitB}",
        "M1-Vec",
        $"First principal moment vector in global coordinates on the deformed structure. " +
        $"Path-structure: Shell/Element/{{mx, my, mz}} {momentUnit.unitB}.");

      unit.RegisterOutputParam(
        new Param_Vector(),
        $"Second principal moment vector {kNUnit.unitB}",
        "M2-Vec",
        $"Second principal moment vector in global coordinates on the deformed structure. " +
        $"Path-structure: Shell/Element/{{mx, my, mz}} {momentUnit.unitB}.");

      unit.RegisterOutputParam(
        new Param_Number(),
        $"First principal normal force value {forceUnit.unitB}",
        "N1-Val",
        $"First principal normal force value. " +
        $"Path-structure: Shell/Element/n1 {forceUnit.unitB}.");

      unit.RegisterOutputParam(
        new Param_Number(),
        $"Second principal normal force value {forceUnit.unitB}",
        "N2-Val",
        $"Second principal normal force value. " +
        $"Path-structure: Shell/Element/n2 {forceUnit.unitB}.");

      unit.RegisterOutputParam(
        new Param_Number(),
        $"First principal moment value {kNUnit.unitB}",
        "M1-Val",
        $"First principal moment value. " +
        $"Path-structure: Shell/Element/m1 {momentUnit.unitB}.");

      unit.RegisterOutputParam(
        new Param_Number(),
        $"Second principal moment value {kNUnit.unitB}",
        "M2-Val",
        $"Second principal moment value. " +
        $"Path-structure: Shell/Element/m2 {momentUnit.unitB}.");
    }

    /// <summary>
    /// Refreshes the drop-down value list on input 1 with the load-case ids. Only SolveInstance
    /// fills that list, so the options shown come from the model read in the previous solve, and on
    /// the first solve the list is still empty.
    /// </summary>
    public override void BeforeSolveInstance(
      GH_Component component)
    {
      ValueListUtils.updateValueLists(
                component,
                1,
                load_case_options,
                null,
                GH_ValueListMode.DropDown);
    }

    #region list of current load-cases

    /// <summary>
    /// Load-case ids of the last model read. The list starts empty and is replaced as a whole, not
    /// merged, on each solve that gets past the fitness check.
    /// </summary>
    private List<string> load_case_options = new List<string>();
    #endregion

    /// <summary>
    /// Reads the model at input 0, the load case at input 1 and the element ids at input 2. It
    /// writes the model to output 0 and nine result trees to outputs 1 to 9. msg starts empty, so
    /// an early return leaves an empty message.
    /// </summary>
    public override void SolveInstance(
          IGH_DataAccess DA,
          out string msg,
          out GH_RuntimeMessageLevel level)
    {
        UnitsConversionFactory conv = UnitsConversionFactory.Conv();
        UnitConversion forceUnit = conv.kN_m();
        UnitConversion momentUnit = conv.kNm_m();

        //     --  initialize output  --
        msg = string.Empty;
        level = GH_RuntimeMessageLevel.Warning;

        //     --  read model input  --
        GH_Model ghmodel = null;
        // Without a model nothing is set and the outputs stay empty.
        if (!DA.GetData(0, ref ghmodel))
            return;
        Model model = ghmodel.Value;
        // An unfit model reports its own explanation as a warning before any result is computed,
        // and the load-case options keep their earlier value.
        if (!model.fitForCalculation())
        {
            msg = ghmodel.Value.fitForCalculationMsg();
            level = GH_RuntimeMessageLevel.Warning;
            return;
        }

        // Captured before the load case is read, so the next BeforeSolveInstance can offer this
        // model's load cases.
        load_case_options = ghmodel.Value.lc_combinator.load_ids.ToList();

        string lcName = GHUtils.ReadLCInput(1, DA, ghmodel.Value.lc_combinator);

        //     --  read the element Ids  --
        List<GH_String> elemIds = new List<GH_String>();
        DA.GetDataList(2, elemIds);

        DataTree<GH_Point> posTree = new DataTree<GH_Point>();
        DataTree<GH_Vector> n1VecTree = new DataTree<GH_Vector>();
        DataTree<GH_Vector> n2VecTree = new DataTree<GH_Vector>();
        DataTree<GH_Vector> m1VecTree = new DataTree<GH_Vector>();
        DataTree<GH_Vector> m2VecTree = new DataTree<GH_Vector>();
        DataTree<GH_Number> n1ValTree = new DataTree<GH_Number>();
        DataTree<GH_Number> n2ValTree = new DataTree<GH_Number>();
        DataTree<GH_Number> m1ValTree = new DataTree<GH_Number>();
        DataTree<GH_Number> m2ValTree = new DataTree<GH_Number>();

        // eids holds plain strings unwrapped from the GH values; each id produces one output
        // branch, in input order.
        var eids = FromGH.Values(elemIds);

        IList<Point3> pos = new List<Point3>();
        IList<Vector3> n1Vec = new List<Vector3>();
        IList<Vector3> n2Vec = new List<Vector3>();
        IList<Vector3> m1Vec = new List<Vector3>();
        IList<Vector3> m2Vec = new List<Vector3>();
        IList<Vector3> n1Dir = new List<Vector3>();
        IList<Vector3> n2Dir = new List<Vector3>();
        IList<double> n1Val = new List<double>();
        IList<double> n2Val = new List<double>();
        IList<double> m1Val = new List<double>();
        IList<double> m2Val = new List<double>();

        //     --  evalualte  --
        var path = DA.ParameterTargetPath(1);

        // di counts the processed ids and becomes the last index of each branch path. For example,
        // with target path {0} on input 1, the third id's results go to branch {0;2}.
        int di = 0;
        // Each id is solved on its own against a superposition holding only the chosen load case
        // with factor 1.0, so its results are that load case unscaled.
        foreach (var eid in eids)
        {
            try
            {
                // The lists are out parameters and come back from solve for each element id. The
                // per-element branch below copies pos.Count entries from them, so all lists must
                // be at least as long as pos.
                solve(
                  model,
                  eid,
                  new LCSuperPosition(lcName, 1.0),
                  out pos,
                  out n1Vec,
                  out n2Vec,
                  out m1Vec,
                  out m2Vec,
                  out n1Dir,
                  out n2Dir,
                  out n1Val,
                  out n2Val,
                  out m1Val,
                  out m2Val
                );
            }
            catch (System.Exception ex)
            {
                // A failure for any id ends the whole solve with an error that names the
                // Grasshopper iteration. No outputs are set, not even for ids already processed.
                msg = $"Model of iteration #{DA.Iteration}: " + ex.Message;
                level = GH_RuntimeMessageLevel.Error;
                return;
            }

            // Normal-force values and vectors go through the force conversion, and moments through
            // the moment conversion, before they are output.
            n1Val = forceUnit.toUnit(n1Val);
            n2Val = forceUnit.toUnit(n2Val);
            m1Val = momentUnit.toUnit(m1Val);
            m2Val = momentUnit.toUnit(m2Val);
            n1Vec = forceUnit.toUnit(n1Vec);
            n2Vec = forceUnit.toUnit(n2Vec);
            m1Vec = momentUnit.toUnit(m1Vec);
            m2Vec = momentUnit.toUnit(m2Vec);

            // --  set output's tree structure  --
            var branch = path.AppendElement(di);

            // pos sets the count for every list, so each branch holds one entry per position in
            // all nine trees and the items line up by index across the outputs.
            for (int i = 0; i < pos.Count; i++)
            {
                posTree.Add(new GH_Point(ToRhino.Convert(pos[i])), branch);
                n1VecTree.Add(new GH_Vector(ToRhino.Convert(n1Vec[i])), branch);
                n2VecTree.Add(new GH_Vector(ToRhino.Convert(n2Vec[i])), branch);
                m1VecTree.Add(new GH_Vector(ToRhino.Convert(m1Vec[i])), branch);
                m2VecTree.Add(new GH_Vector(ToRhino.Convert(m2Vec[i])), branch);
                n1ValTree.Add(new GH_Number(n1Val[i]), branch);
                n2ValTree.Add(new GH_Number(n2Val[i]), branch);
                m1ValTree.Add(new GH_Number(m1Val[i]), branch);
                m2ValTree.Add(new GH_Number(m2Val[i]), branch);
            }

            ++di;
        }

        // Output 0 passes on a new GH_Model wrapper around the same model object.
        DA.SetData(0, new GH_Model(model));
        DA.SetDataTree(1, posTree);
        DA.SetDataTree(2, n1VecTree);
        DA.SetDataTree(3, n2VecTree);
        DA.SetDataTree(4, m1VecTree);
        DA.SetDataTree(5, m2VecTree);
        DA.SetDataTree(6, n1ValTree);
        DA.SetDataTree(7, n2ValTree);
        DA.SetDataTree(8, m1ValTree);
        DA.SetDataTree(9, m2ValTree);
      }
    #endregion SubComponent interface
  }
}
