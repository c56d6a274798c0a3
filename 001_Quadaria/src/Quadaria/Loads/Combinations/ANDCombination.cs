/*
 * Holds an AND node of a combination expression tree. And appends operands to this same node in
 * place, so a chain of And calls stays one flat node. AndLF and Or instead wrap this node as the
 * first operand of a new ANDLF or OR node. Callers must therefore keep the returned expression.
 */
using System.Collections.Generic;

namespace Quadaria.Loads.Combinations
{
  public class ANDCombination : CombinationExpression
  {
    readonly List<CombinationExpression> loadCombis_ = new List<CombinationExpression>();

    public ANDCombination(CombinationExpression v)
    {
      this.loadCombis_.Add(v);
    }

    public override IReadOnlyList<CombinationExpression> loadCombis
    {
      get { return this.loadCombis_; }
    }

    public override R accept<R>(CombiVisitor<R> visitor)
    {
      return visitor.VisitAND(this);
    }

    public override CombinationExpression And(CombinationExpression v)
    {
      this.loadCombis_.Add(v);
      return this;
    }

    public override CombinationExpression AndLF(CombinationExpression v)
    {
      ANDLFCombination r = new ANDLFCombination(this);
      r.AndLF(v);
      return r;
    }

    /// <summary>
    /// Negation is passed down to each operand, and the node itself is mutated and returned rather
    /// than copied.
    /// </summary>
    public override CombinationExpression Neg()
    {
      this.loadCombis_.ForEach(x => x.Neg());
      return this;
    }

    public override CombinationExpression Or(CombinationExpression v)
    {
      ORCombination r = new ORCombination(this);
      r.Or(v);
      return r;
    }
  }
}
