/*
 * Abstract visitor over combination trees that yields a result of type R, with one Visit method
 * per node kind. A sentence is visited by default by dispatching on its expression.
 */
namespace Quadaria.Loads.Combinations
{
  using System.Collections.Generic;

  public abstract class CombiVisitor<R>
  {
    public abstract R VisitAND(ANDCombination combi);

    public abstract R VisitANDLF(ANDLFCombination combi);

    public abstract R VisitFACT(FactoredCombi combi);

    public abstract R VisitOR(ORCombination combi);

    public virtual R VisitSentence(CombinationSentence sentence)
    {
      return sentence.expr.accept(this);
    }

    public abstract R VisitSentences(List<CombinationSentence> sentences);
  }
}
