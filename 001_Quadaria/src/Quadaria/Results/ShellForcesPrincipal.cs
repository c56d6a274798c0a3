using System;
using System.Collections.Generic;
using System.Linq;
using Quadaria.Models;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Loads.Combinations;

namespace Quadaria.Results{
  public static class ShellForcesPrincipal{
    /// <summary>
    /// Cross Section Forces in the local principal coordinate system.
    /// </summary>
    /// <param name="model">Model</param>
    /// <param name="elem_ids">List of selected element ids to evaluate.</param>
    /// <param name="elem_guids">List of selected element guids to evaluate.</param>
    /// <param name="lc_id">Result load case.</param>
    /// <param name="N1">List of per load-case element-lists of normal forces in first principal direction.</param>
    /// <param name="N2">List of per load-case element-lists of normal forces in second principal direction.</param>
    /// <param name="V1">List of per load-case element-lists of shear forces in first principal direction.</param>
    /// <param name="V2">List of per load-case element-lists of shear forces in second principal direction.</param>
    /// <param name="M1">List of per load-case element-lists of moments in first principal direction.</param>
    /// <param name="M2">List of per load-case element-lists of moments in second principal direction.</param>
    public static void solve(
      Model model,
      List<string> elem_ids,
      List<Guid> elem_guids,
      string lc_id,
      out List<List<List<double>>> N1,
      out List<List<List<double>>> N2,
      out List<List<List<double>>> V1,
      out List<List<List<double>>> V2,
      out List<List<List<double>>> M1,
      out List<List<List<double>>> M2){
    // Results must exist before any visitor reads member state.
    if (model.febmodel == null
      || !model.febmodel.displacementsReady())
      throw new Exception("There are no calculated results available for the model. Did you forget to calculate the model?");

    N1 = new List<List<List<double>>>();
    N2 = new List<List<List<double>>>();
    V1 = new List<List<List<double>>>();
    V2 = new List<List<List<double>>>();
    M1 = new List<List<List<double>>>();
    M2 = new List<List<List<double>>>();

    // One outer list entry is produced for each load case that lc_id resolves to.
    IEnumerable<int> lc_indices = model.lc_combinator.lc_inds(lc_id);

    foreach (var lc_ind in lc_indices){

      // We create a new superpositions for each load cases to keep the cached ShellsCrossSectionForces isolated to only one LC.
      var lc_superposition = new LCSuperPosition(lc_ind,model);
      ShellsPrincipalCrossSectionForces visitor = new ShellsPrincipalCrossSectionForces(model,lc_superposition); 
      // As for the local forces: ids and GUIDs concatenated, so an element named by both appears twice.
      visitor.VisitElements(model.ElementInds(elem_ids).Concat(model.ElementInds(elem_guids)).Select(ind => model.elems[ind]));


        List<List<double>> n1lst;
        List<List<double>> n2lst;
        List<List<double>> v1lst;
        List<List<double>> v2lst;
        List<List<double>> m1lst;
        List<List<double>> m2lst;

      // Each returned list holds one inner list per visited element. The values per element are
      // defined by the visitor.
      visitor.result(
                out n1lst,
                out n2lst,
                out v1lst,
                out v2lst,
                out m1lst,
                out m2lst);

        N1.Add(n1lst);
        N2.Add(n2lst);
        V1.Add(v1lst);
        V2.Add(v2lst);
        M1.Add(m1lst);
        M2.Add(m2lst);
    }
  }

  }
}
