/*
 * Holds the reinforcement design elements for shell groups, sums their reinforcement mass and
 * crushed-concrete counts, and writes their results into a model. build must come before update,
 * and update must come before either total is read.
 */
using System;
using System.Collections.Generic;
using Quadaria.CrossSections;
using Quadaria.Elements;
using Quadaria.Models;
using Quadaria.Utilities;
using feb;
using Model = Quadaria.Models.Model;

namespace Quadaria.Algorithms
{
  public class RCOptiElements
  {
    private readonly List<RCOptiElement> elems_ = new List<RCOptiElement>();

    /// <summary>
    /// Reset by build and set only by update, so the totals refuse results from a build that has
    /// not yet been written back.
    /// </summary>
    private bool updated_;

    public IReadOnlyList<RCOptiElement> elems
    {
      get
      {
        return elems_;
      }
    }

    public int build
    (
        feb.Model febmodel,
        ElementsGroupedByClass elem_grps,
        double util_target,
        double gamma_mc,
        double gamma_ms
    )
    {
      int err_count = 0;

      updated_ = false;

      // The first number_of_shell_grps sets each become one shell built with true; later sets are
      // split into one shell per membrane, built with false. E.g. 3 sets with number_of_shell_grps
      // 1 give one shell for set 0 and one per membrane in sets 1 and 2.
      for (int i = 0; i < elem_grps.shell_sets.Count; i++)
      {
        List<ModelMembrane> set = elem_grps.shell_sets[i];
        if (i < elem_grps.number_of_shell_grps)
        {
          RCOptiShell shell = new RCOptiShell(set);
          err_count += shell.build(febmodel, true, util_target, gamma_mc, gamma_ms);
          elems_.Add(shell);
        }
        else
          foreach (ModelMembrane m in set)
          {
            List<ModelMembrane> subset = new List<ModelMembrane> { m };
            RCOptiShell shell = new RCOptiShell(subset);
            err_count += shell.build(febmodel, false, util_target, gamma_mc, gamma_ms);
            elems_.Add(shell);
          }
      }

      return err_count;
    }

    public int nCrushedConcrete()
    {
      if (!updated_)

        throw new Exception("RCOptiElements needs to be updated before the number of faces with crushed concrete can be calculated.");

      int result = 0;

      foreach (RCOptiElement e in elems)
        result += e.nConcreteCrushed();

      return result;
    }

    public double reinfMass()
    {
      if (!updated_)

        throw new Exception("RCOptiElements needs to be updated before the mass of reinforcement can be calculated.");

      double ms = 0d;

      foreach (RCOptiElement e in elems)
        ms += e.reinfMass();

      return ms;
    }

    public void update(Model model)
    {
      // Both lists are replaced by copies before the elements write into them, so the lists the
      // model held before stay unchanged.
      model.elems = new List<ModelElement>(model.elems);
      model.crosecs = new List<CroSec>(model.crosecs);
      foreach (RCOptiElement e in elems)
        e.update(model);

      updated_ = true;
    }
  }
}
