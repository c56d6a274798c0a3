/*
 * Evaluation unit for the shell vector switcher that computes principal stress directions and
 * values for shells at one position through the layer thickness. SolveInstance checks that the
 * model can be calculated, then reads the load case and the layer position. It clones the model,
 * runs fe2model on the clone and calls PrincipalStressDirs.solve with the load case at factor 1.0.
 * The returned anchor points, two direction vectors and two values go into trees that all share
 * one path. Load-case names are stored so BeforeSolveInstance can fill drop-down lists on the
 * load-case input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Geometry;
using Quadaria.Loads.Combinations;
using Quadaria.Models;
using Quadaria.Results;
using Quadaria.Utilities;
using Rhino.Geometry;
using GHPoint = Grasshopper.Kernel.Types.GH_Point;
using Quadaria.GHopper.Geometry;

namespace Quadaria.GHopper.Results {

  public class SubComponent_PrincipalStressDirs : SubComponent {

    /// <summary>
    /// An integer default that is used both as the GH_Number default and as the double fallback in
    /// SolveInstance. A value of 0 is the middle between the -1 and +1 sides.
    /// </summary>
    static readonly int default_layer_pos = 0;

    /// <summary>
    /// The switcher matches units to sub-components by this string, so it must stay unique among
    /// the registered sub-components.
    /// </summary>
    public override string name() { return "PrincStress"; }

    public override string display_name() { return "PrincStress"; }

    public override void registerEvaluationUnits(EvaluationUnitManager mngr) {

      // Used only for the unit labels on the outputs.
      UnitConversion uc = UnitsConversionFactory.Conv().kN_cm2();

      var unit = new EvaluationUnit(
        name(),
        display_name(),
        "Calculates principal stress directions at given layer for each shell. " +
        "The considered loadcase is that set at the nearest upstream ModelView-component. " +
        "The setting of 'Result Threshold' limits the generated strains according to their size. " +
        "Load-cases get superimposed as defined in the nearest upstream ModelView-component.") {
          Icon = Quadaria.Properties.Resources.ShellVecResults_Stress
        };
      mngr.RegisterUnit(unit);

      unit.RegisterInputParam(new Param_Number(),
        "Layer Position",
        "LayerPos",
        "Position on layer '0' for which stresses/strains shall be calculated. -1 designates the lower, +1 the upper side of the shell.",
        GH_ParamAccess.item,
        new GH_Number(default_layer_pos)
      );
      // This is the unit's first input. On the component it appears after Model and LCase, so
      // SolveInstance reads it at index 2.
      unit.Inputs[0].Parameter.Optional = true;

      unit.RegisterOutputParam(
        new Param_Vector(),
        "First principal stress vector " + uc.unitB,
        "Sig1-Vec",
        "First principal stress direction in global coordinates on the deformed structure. " +
        "Path-structure: Layer/Element/{cx, cy, cz} " + uc.unitB + "."
      );
      unit.RegisterOutputParam(
        new Param_Vector(),
        "Second principal stress vector " + uc.unitB,
        "Sig2-Vec",
        "Second principal stress direction in global coordinates on the deformed structure. " +
        "Path-structure: Layer/Element/{cx, cy, cz} " + uc.unitB + "."
      );
      unit.RegisterOutputParam(
        new Param_Number(),
        "First principal stress value " + uc.unitB,
        "Sig1-Val",
        "First principal stress value. Path-structure: Layer/Element/Sig1 " + uc.unitB + "."
      );
      unit.RegisterOutputParam(
        new Param_Number(),
        "Second principal stress value " + uc.unitB,
        "Sig2-Val",
        "Second principal stress value. Path-structure: Layer/Element/Sig2 " + uc.unitB + "."
      );

    }

    public override void BeforeSolveInstance(GH_Component component) {
      // Input 1 is the component's LCase input. The lists are filled from the names stored by the
      // previous solution.
      ValueListUtils.updateValueLists(
        component, 
        1,
        load_case_options, 
        null, 
        GH_ValueListMode.DropDown);
    }

    public override void SolveInstance(IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level) {

      msg = String.Empty;
      // Warning is preset so that an early return with an empty message still leaves a defined
      // level.
      level = GH_RuntimeMessageLevel.Warning;

      // Model //
      GH_Model ghmod = null;
      DA.GetData(0, ref ghmod);

      if (ghmod is null) { return; }

      Model mod = ghmod.Value;

      // An unfit model returns its own message as a warning before the load-case options are
      // refreshed, so the options keep their earlier values.
      if (!mod.fitForCalculation()) {
        msg = ghmod.Value.fitForCalculationMsg();
        level = GH_RuntimeMessageLevel.Warning;
        return;
      }

      load_case_options = ghmod.Value.lc_combinator.load_ids.ToList();
      var str_lc_name = GHUtils.ReadLCInput(1, DA, ghmod.Value.lc_combinator, 0);

      double layer_pos = default_layer_pos;
      // Layer position comes from component index 2 because the unit's input follows the two
      // shared inputs. If nothing is connected, the default stays in place.
      DA.GetData(2, ref layer_pos);

      // Outputs //
      DataTree<GHPoint> tree_pts = new DataTree<GHPoint>();
      DataTree<GH_Vector> tree_vec_1 = new DataTree<GH_Vector>();
      DataTree<GH_Vector> tree_vec_2 = new DataTree<GH_Vector>();
      DataTree<GH_Number> tree_val_1 = new DataTree<GH_Number>();
      DataTree<GH_Number> tree_val_2 = new DataTree<GH_Number>();

      // fe2model runs on the clone, and the clone is what goes to output 0.
      mod = mod.Clone();
      mod.fe2model();

      IList<Point3> pts;
      IList<Vector3> vecs_1;
      IList<Vector3> vecs_2;
      IList<double> vals_1;
      IList<double> vals_2;

      try {

        // The second argument to solve is always 0 here.
        int ll_ix = 0;
        // Wraps the single chosen load case in a superposition with factor 1.0, so results are
        // that case unscaled.
        PrincipalStressDirs.solve(
          mod,
          new LCSuperPosition(str_lc_name, 1.0),
          ll_ix,
          layer_pos,
          out pts,
          out vecs_1, out vecs_2,
          out vals_1, out vals_2);

      } catch (Exception ex) {
        msg = "Model of iteration #" + DA.Iteration + ": " + ex.Message;
        level = GH_RuntimeMessageLevel.Error;
        return;
      }

      // Every item goes to the single target path of output 1, so results are not split per
      // element. Output 1 is the Points output.
      GH_Path path = DA.ParameterTargetPath(1);
      // Indexes all five result lists with the count of pts, so each list must be at least as long
      // as pts.
      for (int i = 0; i < pts.Count; ++i) {
        tree_pts.Add(new GH_Point(ToRhino.Convert(pts[i])), path);
        tree_vec_1.Add(new GH_Vector(ToRhino.Convert(vecs_1[i])), path);
        tree_vec_2.Add(new GH_Vector(ToRhino.Convert(vecs_2[i])), path);
        tree_val_1.Add(new GH_Number(vals_1[i]), path);
        tree_val_2.Add(new GH_Number(vals_2[i]), path);
      }

      DA.SetData(0, new GH_Model(mod));
      // Indices 2 to 5 are the unit's outputs in registration order, coming after the component's
      // Model and Points outputs.
      DA.SetDataTree(1, tree_pts);
      DA.SetDataTree(2, tree_vec_1);
      DA.SetDataTree(3, tree_vec_2);
      DA.SetDataTree(4, tree_val_1);
      DA.SetDataTree(5, tree_val_2);

    }

    /// <summary>
    /// Set during a solve and read by BeforeSolveInstance, so the drop-down lists lag one solution
    /// behind the model.
    /// </summary>
    List<string> load_case_options = new List<string>();

  }
}
