/*
 * Reads one analyzed model, prepares it with Clone and fe2model, and passes it to
 * Component_Reaction_Deprecated_0.solve. That call returns support positions, reaction forces and
 * moments per load case and support, and their sums per load case. All vectors pass through
 * fc.toUnit and mc.toUnit, which are the same kN and kNm conversions whose unitB labels name the
 * outputs. Forces and moments go into trees with one branch per load-case index, while sums and
 * positions go out as flat lists.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.Models;
using Quadaria.Results;
using Quadaria.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Quadaria.GHopper.Results.Deprecated
{
  public class Component_Reaction_0_OBSOLETE
    : GH_Component
  {
    public Component_Reaction_0_OBSOLETE()
      : base
      (
          "Reaction Forces (CyveBex)"
        , "React"
        , "Returns reaction forces and moments at supports." // Description
        , CategoryName.name()
        , SubCategoryName.results()
      )
    {
      Hidden = true; // Sets the initial visibility of the component.
    }

    public override Guid ComponentGuid
    {
      // Grasshopper stores this GUID in saved definitions and uses it to recreate the component,
      // so it must stay fixed for existing files to load.
      get { return new Guid("{F7154BCF-D948-4511-8E19-E3B27F2114C0}"); }
    }

    public override GH_Exposure Exposure // Overriding the Exposure property
    {
      get { return GH_Exposure.hidden; }//hide component
    }

    protected override Bitmap Icon
    {
      get { return Properties.Resources.ReactionForces; }
    }

    #region Input and output

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void
      RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddParameter
        (new Param_Model(),
        "Analyzed model",
        "Model",
        "Model with calculated displacements",
          GH_ParamAccess.item);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void
      RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      // These conversions only supply the unitB labels here. SolveInstance builds the same ones to
      // convert values, so both places must use the same units or the labels will not match the
      // numbers.
      UnitsConversionFactory scf = UnitsConversionFactory.Conv();
      UnitConversion fc = scf.kN();
      UnitConversion mc = scf.kNm();

      pManager.RegisterParam
        (new Param_Model(),
        "Analyzed model",
        "Model",
        "Model with calculated displacements");

      pManager.Register_VectorParam
        ("Reaction Forces " + fc.unitB, "RF",
          "Reaction forces " + fc.unitB + " at supports."
          + " For all load-cases and supports." +
          " Path-structure: Loadcase/Support/{RFx, RFy, RF}." +
          " In case a local coordinate system was used for defining the support" +
          " orientation, reactions are given in that system.");

      pManager.Register_VectorParam
        ("Reaction Moments " + mc.unitB, "RM",
          "Reaction moments " + mc.unitB + " at supports." +
          " For all load-cases and supports." +
          " Path-structure: Loadcase/Support/{RMx, RMy, RMz}." +
          " In case a local coordinate system was used for defining the support" +
          " orientation, reactions are given in that system.");

      pManager.Register_VectorParam
        ("Support Position", "Pos", "List of positions of the supports.");

      pManager.Register_VectorParam
        ("Sum of Reaction Forces " + fc.unitB,
          "SumRF",
          "Sum of reaction forces " + fc.unitB + " at supports."
           + " For all load-cases and supports, oriented according to" +
           " the global coordinate system." +
           " Path-structure: Loadcase/{SumRFx, SumRFy, SumRF}.");

      pManager.Register_VectorParam
        ("Sum of Reaction Moments " + mc.unitB, "SumRM",
          "Sum of reaction moments " + mc.unitB + " at supports." +
          " For all load-cases and supports, oriented according to" +
          " the global coordinate system." +
          " Path-structure: Loadcase/{SumRMx, SumRMy, SumRMz}.");
    }

    #endregion


    protected override void
      SolveInstance(IGH_DataAccess DA)
    {
      UnitsConversionFactory scf = UnitsConversionFactory.Conv();
      UnitConversion fc = scf.kN();
      UnitConversion mc = scf.kNm();
      /*
        * update ghModel output
        */
      GH_Model ghModel = null;
      DA.GetData(0, ref ghModel);
      if (ghModel == null)
      {
        return;
      }
      // fe2model runs on the object returned by Clone, not on ghModel.Value. That same object is
      // passed on through output 0 and supplies the load-case count below.
      Model quadariaModel = ghModel.Value.Clone();
      quadariaModel.fe2model();

      List<Quadaria.Geometry.Point3> positions_support;
      List<List<Quadaria.Geometry.Vector3>> rf;
      List<List<Quadaria.Geometry.Vector3>> rm;
      List<Quadaria.Geometry.Vector3> rf_sum;
      List<Quadaria.Geometry.Vector3> rm_sum;

      // Any exception from solve becomes a warning tagged with the iteration number, and the
      // method returns before any output is set.
      try
      {
        Component_Reaction_Deprecated_0.solve
          (quadariaModel, out positions_support, out rf,
            out rm, out rf_sum, out rm_sum);
      }
      catch (Exception ex)
      {
        string msg = "Model of iteration #" + DA.Iteration + ": " + ex.Message;
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, msg);
        return;
      }

      /*
        * gh output
        */

      Grasshopper.DataTree<GH_Vector> rf_tree = new Grasshopper.DataTree<GH_Vector>();
      Grasshopper.DataTree<GH_Vector> rm_tree = new Grasshopper.DataTree<GH_Vector>();

      List<GH_Point> rp = new List<GH_Point>();
      List<GH_Vector> rf_sum_list = new List<GH_Vector>();
      List<GH_Vector> rm_sum_list = new List<GH_Vector>();

      // Load case i goes to branch path + i. For example, with target path {0}, load case 2 lands
      // in {0;2}, holding one vector per support.
      Grasshopper.Kernel.Data.GH_Path path = DA.ParameterTargetPath(0);
      // The count comes from the model, not from rf, so solve must return at least
      // numberOfLoadCases entries in rf, rm, rf_sum and rm_sum. These lookups sit outside the try
      // block.
      for (int i = 0; i < quadariaModel.lc_combinator.numberOfLoadCases; ++i)
      {
        Grasshopper.Kernel.Data.GH_Path path_cij = path.AppendElement(i);

        // rm[i] is read with the same j, so it needs at least as many entries as rf[i].
        for (int j = 0; j < rf[i].Count; ++j)
        {
          Quadaria.Geometry.Vector3 rfVec = fc.toUnit(rf[i][j]);
          rf_tree.Add
            (new GH_Vector(ToRhino.Convert(rfVec)), path_cij);
          Quadaria.Geometry.Vector3 rmVec = mc.toUnit(rm[i][j]);
          rm_tree.Add
            (new GH_Vector(ToRhino.Convert(rmVec)), path_cij);
        }
        // Sums get one vector per load case in a flat list, so each list index equals its
        // load-case index.
        rf_sum_list.Add(new GH_Vector(ToRhino.Convert(fc.toUnit(rf_sum[i]))));
        rm_sum_list.Add(new GH_Vector(ToRhino.Convert(mc.toUnit(rm_sum[i]))));
      }

      // Support positions do not depend on the load case and are listed once.
      foreach (Quadaria.Geometry.Point3 p in positions_support)
      {
        rp.Add(new GH_Point(ToRhino.Convert(p)));
      }

      // Output indexes follow registration order: model, forces, moments, positions, force sums,
      // moment sums.
      DA.SetData(0, new GH_Model(quadariaModel));
      DA.SetDataTree(1, rf_tree);
      DA.SetDataTree(2, rm_tree);
      DA.SetDataList(3, rp);
      DA.SetDataList(4, rf_sum_list);
      DA.SetDataList(5, rm_sum_list);
    }
  }
}
