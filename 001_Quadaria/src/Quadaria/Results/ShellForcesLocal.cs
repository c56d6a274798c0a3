using System;
using System.Collections.Generic;
using System.Linq;
using Quadaria.Models;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Loads.Combinations;


namespace Quadaria.Results{
public static class ShellForcesLocal{
  /// <summary>
  /// Cross Section Forces in the local coordinate system of the element.
  /// </summary>
  /// <param name="model">Model</param>
  /// <param name="elem_ids">List of selected element ids to evaluate.</param>
  /// <param name="lc_id">Result load case.</param>
  /// <param name="nxx">List of per load-case element-lists of cross section forces N11.</param>
  /// <param name="nyy">List of per load-case element-lists of cross section forces N22.</param>
  /// <param name="nxy">List of per load-case element-lists of cross section forces N12.</param>
  /// <param name="mxx">List of per load-case element-lists of moments M11.</param>
  /// <param name="myy">List of per load-case element-lists of moments M22.</param>
  /// <param name="mxy">List of per load-case element-lists of moments M12.</param>
  /// <param name="vx">List of per load-case element-lists of shear forces V13.</param>
  /// <param name="vy">List of per load-case element-lists of shear forces V23.</param>
  public static void Solve(
    Model model, 
    List<string> elem_ids, 
    string lc_id, 
    out List<List<List<double>>> nxx, 
    out List<List<List<double>>> nyy, 
    out List<List<List<double>>> nxy, 
    out List<List<List<double>>> mxx, 
    out List<List<List<double>>> myy, 
    out List<List<List<double>>> mxy, 
    out List<List<List<double>>> vx, 
    out List<List<List<double>>> vy){
      // Selection by string ids only; no GUIDs are added.
      Solve(model, elem_ids, new List<System.Guid>(), lc_id, out nxx, out nyy, out nxy, out mxx, out myy, out mxy, out vx, out vy);
    }
  public static void Solve(
    Model model, 
    List<string> elem_ids, 
    List<Guid> elem_guids, 
    string lc_id, 
    out List<List<List<double>>> nxx, 
    out List<List<List<double>>> nyy, 
    out List<List<List<double>>> nxy, 
    out List<List<List<double>>> mxx, 
    out List<List<List<double>>> myy, 
    out List<List<List<double>>> mxy, 
    out List<List<List<double>>> vx, 
    out List<List<List<double>>> vy){

    if (model.febmodel == null
        || !model.febmodel.displacementsReady()){
        throw new Exception("There are no calculated results available for the model. Did you forget to calculate the model?");
    }

    nxx = new List<List<List<double>>>();
    nyy = new List<List<List<double>>>();
    nxy = new List<List<List<double>>>();
    mxx = new List<List<List<double>>>();
    myy = new List<List<List<double>>>();
    mxy = new List<List<List<double>>>();
    vx  = new List<List<List<double>>>();
    vy  = new List<List<List<double>>>();


    // ids and GUIDs are concatenated, so an element named by both appears twice in the output.
    IEnumerable<int> elemInds = model.ElementInds(elem_ids).Concat(model.ElementInds(elem_guids));
    // A combination id can expand to several load-case indices, which gives one outer list entry
    // per index.
    IEnumerable<int> lc_indices = model.lc_combinator.lc_inds(lc_id);

    foreach (var lc_ind in lc_indices){

      // We create a new superpositions for each load cases to keep the cached ShellsCrossSectionForces isolated to only one LC.
      var lc_superposition = new LCSuperPosition(lc_ind,model);
      // The visitor is created after its superposition, one pair per load case, so cached forces
      // never mix cases.
      ShellsLocalCrossSectionForces visitor = new ShellsLocalCrossSectionForces(model,lc_superposition);
        
        // elemInds is a lazy query and is re-evaluated on every load case.
        visitor.VisitElements(elemInds.Select(ind => model.elems[ind]));

        List<List<double>> nxx_;
        List<List<double>> nyy_;
        List<List<double>> nxy_;
        List<List<double>> mxx_;
        List<List<double>> myy_;
        List<List<double>> mxy_;
        List<List<double>> vx_;
        List<List<double>> vy_;

        // The visitor returns the shear lists before the moments. The named outs put each one into
        // the right list despite the different order.
        visitor.result(
                out nxx_,
                out nyy_,
                out nxy_,
                out vx_,
                out vy_,
                out mxx_,
                out myy_,
                out mxy_);

        nxx.Add(nxx_);
        nyy.Add(nyy_);
        nxy.Add(nxy_);
        mxx.Add(mxx_);
        myy.Add(myy_);
        mxy.Add(mxy_);
        vx.Add(vx_);
        vy.Add(vy_);
    }
  }
}
}
