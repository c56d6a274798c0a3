/*
 * Holds an ANDLF node of a combination expression tree and mirrors ANDCombination with the roles
 * swapped. AndLF appends to this same node in place. And and Or wrap this node as the first
 * operand of a new AND or OR node, so callers must keep the returned expression.
 */
using System.Collections.Generic;

namespace Quadaria.Loads.Combinations
{
  public class ANDLFCombination : CombinationExpression
  {
    readonly List<CombinationExpression> loadCombis_ = new List<CombinationExpression>();

    public ANDLFCombination(CombinationExpression v)
    {
      this.loadCombis_.Add(v);
    }

    public override IReadOnlyList<CombinationExpression> loadCombis
    {
      get { return this.loadCombis_; }
    }

    public override R accept<R>(CombiVisitor<R> visitor)
    {
      return visitor.VisitANDLF(this);
    }

    public override CombinationExpression And(CombinationExpression v)
    {
      ANDCombination r = new ANDCombination(this);
      r.And(v);
      return r;
    }

    public override CombinationExpression AndLF(CombinationExpression v)
    {
      this.loadCombis_.Add(v);
      return this;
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
