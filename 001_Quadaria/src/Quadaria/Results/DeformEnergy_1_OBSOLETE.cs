using Quadaria.Elements;
using Quadaria.Models;
using Quadaria.Results.Deprecated;
using Quadaria.Utilities;
using System.Collections.Generic;

namespace Quadaria.Results
{
  // This component computes and outputs the local deformation energy of individual
  // loadcases in all elements of a given model. The deformation energy is a measure of
  // the strain energy arising under load. A high strain energy indicates that a given
  // loadcases has a strong effect on the structural behavior of a model, while a low
  // energy indicates laodcases that have a relatively low effect. Understanding the
  // deformation energy and how it is distributed throughout a model can be helpful
  // when performing structural optimization.
  public class DeformEnergy_1_OBSOLETE
  {
    /// <summary>
    /// Output is indexed [load case][selected element][value]; an element may contribute several
    /// energy values.
    /// </summary>
    public static void solve(
      Model model_in,
      // the list of element ids for which displacement results are returned
      List<string> ret_elem_ids,
      out List<List<List<double>>> axial_def_energy,
      out List<List<List<double>>> bending_def_energy)
    {
      axial_def_energy = new List<List<List<double>>>();
      bending_def_energy = new List<List<List<double>>>();

      // clone the input model, do not compute a shortened model
      Model model = model_in.Clone();
      // Works on a clone so that building the fe model does not alter the caller's model.
      model.fe2model();

      feb.Model m = model.febmodel;

      // Returns empty lists rather than throwing when member forces are unavailable.
      if (m == null || !m.memberForcesReady())
        return;

      // The results are returned according to the list of given element ids, which can ==null.
      List<int> selected_ind = model.element_selector.Select(ret_elem_ids);

      for (int i = 0; i < model.numLC; ++i)
      {
        List<List<double>> el_axial_def_energy = new List<List<double>>();
        List<List<double>> el_bending_def_energy = new List<List<double>>();
        // The visitor gathers energies for load case i over the whole model once, then each
        // selected element reads its share.
        var eVisit = new feb.EnergyVisitor(m, m.state(i), i);
        eVisit.visit(m);

        foreach (int idx in selected_ind)
        {
          model.elems[idx].deformationEnergy(
            model, 
            eVisit, 
            out var axial, 
            out var bending);
          el_axial_def_energy.Add(axial);
          el_bending_def_energy.Add(bending);
        }
        axial_def_energy.Add(el_axial_def_energy);
        bending_def_energy.Add(el_bending_def_energy);
      }
    }
  }
}
