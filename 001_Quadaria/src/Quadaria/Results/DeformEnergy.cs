/*
 * Computes per-layer axial and bending deformation energies of selected elements for every case
 * index that the load-case id maps to. Each overload clones the input model and runs fe2model on
 * the clone, so the caller's model is not meshed. It then builds one energy visitor per case
 * index, lets that visitor visit the FE model, and asks each selected element for its energies
 * from it. The output is nested by case, then element, then layer. The third overload uses a
 * numeric-integration visitor instead of the plain energy visitor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quadaria.Models;
using Quadaria.Results;
using Quadaria.Utilities;
using Quadaria.Loads;
using Quadaria.Loads.Combinations;

namespace Quadaria.Results
{
  public static class DeformEnergy
  {
    public static void solve(Model modelIn, string lcId,
      List<string> retElemIds,
      out List<List<List<double>>> axialDefEnergy,
      out List<List<List<double>>> bendingDefEnergy)
    {
      // Passes an empty Guid list, so only the string ids select elements.
      solve(modelIn, lcId, retElemIds, new List<Guid>(), out axialDefEnergy, out bendingDefEnergy);
    }

    public static void solve(Model modelIn, string lcId,
      List<string> retElemIds, List<Guid> elemGuids,
      out List<List<List<double>>> axialDefEnergy,
      out List<List<List<double>>> bendingDefEnergy)
    {
      modelIn.check_results_availability();
      IEnumerable<int> lci = modelIn.lc_combinator.lc_inds(lcId);
      axialDefEnergy = new List<List<List<double>>>();
      bendingDefEnergy = new List<List<List<double>>>();
      // Meshing may be necessary to approximate the FEM results 
      Model model = modelIn.Clone();
      model.fe2model();

      // Convert Ids into indices:
      IEnumerable<int> eis = model.ElementInds(retElemIds).Concat(model.ElementInds(elemGuids));
      foreach (int ci in lci)
      {
        List<List<double>> axl = new List<List<double>>();
        List<List<double>> ben = new List<List<double>>();

        // The visitor must finish visiting the FE model before any element reads its energies from
        // it.
        feb.EnergyVisitor visitor = new feb.EnergyVisitor(model.febmodel, model.febmodel.state(ci), ci);
        visitor.visit(model.febmodel);

        // For all members
        foreach (int ei in eis)
        {
          List<double> axialEnergyEl, bendingEnergyEl; // per layer
          // Each element fills its two lists with one entry per layer.
          model.elems[ei].deformationEnergy(model, visitor, out axialEnergyEl, out bendingEnergyEl);

          axl.Add(axialEnergyEl);
          ben.Add(bendingEnergyEl);
        }
        axialDefEnergy.Add(axl);
        bendingDefEnergy.Add(ben);
      }
    }


    public static void solve(Model modelIn, string lcId,
      List<string> retElemIds, List<Guid> elemGuids, int nIntervals,
      out List<List<List<double>>> axialDefEnergy,
      out List<List<List<double>>> bendingDefEnergy)
    {
      modelIn.check_results_availability();
      // An odd count is raised by one so that halving it loses nothing. For example, 5 becomes 6
      // and the visitor gets 3, while 4 stays 4 and gives 2.
      if (nIntervals % 2 != 0) nIntervals++;
      IEnumerable<int> lci = modelIn.lc_combinator.lc_inds(lcId);
      axialDefEnergy = new List<List<List<double>>>();
      bendingDefEnergy = new List<List<List<double>>>();
      // Meshing may be necessary to approximate the FEM results 
      Model model = modelIn.Clone();
      model.fe2model();

      // Convert Ids into indices:
      IEnumerable<int> eis = model.ElementInds(retElemIds).Concat(model.ElementInds(elemGuids));
      foreach (int ci in lci)
      {
        List<List<double>> axl = new List<List<double>>();
        List<List<double>> ben = new List<List<double>>();

        // The integration visitor receives half of the even interval count.
        feb.EnergyNumericIntegrationVisitor visitor =
          new feb.EnergyNumericIntegrationVisitor(model.febmodel, nIntervals/2, model.febmodel.state(ci), ci);
        visitor.visit(model.febmodel);

        // For all members
        foreach (int ei in eis)
        {
          List<double> axialEnergyEl, bendingEnergyEl; // per layer
          model.elems[ei].deformationEnergy(model, visitor, out axialEnergyEl, out bendingEnergyEl);

          axl.Add(axialEnergyEl);
          ben.Add(bendingEnergyEl);
        }
        axialDefEnergy.Add(axl);
        bendingDefEnergy.Add(ben);
      }
    }
  }
}
