/*
 * Abstract base for a selection of result cases. It holds, per id, a list of calculation case
 * indexes and a list of int-double contribution pairs. Subclasses supply the result case names and
 * superpositions, and the base select does nothing.
 */
using System;
using System.Collections.Generic;
using Quadaria.Utilities;

namespace Quadaria.Loads.Combinations
{
  internal abstract class LCSelection
  {
    readonly Dictionary<string, List<int>> calculation_cases_
        = new Dictionary<string, List<int>>();

    readonly MultiMap<string, Tuple<int, double>> load_case_contributions_
        = new MultiMap<string, Tuple<int, double>>();

    public abstract List<string> resultCaseNames();

    public abstract List<LCSuperPosition> resultCaseSuperposition();

    public LCSelection()
    {
    }

    public IReadOnlyList<int> calcCaseIndexes(string id)
    {
      // Throws KeyNotFoundException when the id has no entry.
      return this.calculation_cases_[id];
    }

    public IReadOnlyList<Tuple<int, double>> loadCaseContributions(string id)
    {
      return this.load_case_contributions_[id];
    }

    public virtual void select(LCCombiCollector combinator, List<string> selection)
    { }
  }
}
