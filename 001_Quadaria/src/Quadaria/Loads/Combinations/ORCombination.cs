using System.Collections.Generic;

namespace Quadaria.Loads.Combinations
{
  /// <summary>
  /// Holds an OR node of a combination expression tree. Or appends operands to this same node in
  /// place, so a chain of Or calls stays one flat node. And and AndLF wrap this node as the first
  /// operand of a new AND or ANDLF node. Callers must therefore keep the returned expression.
  /// </summary>
  public class ORCombination : CombinationExpression
  {
    readonly List<CombinationExpression> loadCombis_ = new List<CombinationExpression>();

    public ORCombination(CombinationExpression v)
    {
      this.loadCombis_.Add(v);
    }

    public override IReadOnlyList<CombinationExpression> loadCombis
    {
      get { return this.loadCombis_; }
    }

    public override R accept<R>(CombiVisitor<R> visitor)
    {
      return visitor.VisitOR(this);
    }

    public override CombinationExpression And(CombinationExpression v)
    {
      ANDCombination r = new ANDCombination(this);
      r.And(v);
      return r;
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
      this.loadCombis_.Add(v);
      return this;
    }
  }
}
