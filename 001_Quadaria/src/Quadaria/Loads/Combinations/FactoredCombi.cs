/*
 * Leaf of the combination tree that carries a name and a superposition factor object. And, AndLF
 * and Or always wrap this leaf as the first operand of a new node. Neg instead changes the leaf in
 * place.
 */
namespace Quadaria.Loads.Combinations
{
  using System.Collections.Generic;

  public class FactoredCombi : CombinationExpression
  {
    readonly string name_;

    LCSuperPositionFactor facs_;

    public FactoredCombi(
      string name,
      LCSuperPositionFactor facs)
    {
      this.name_ = name;
      this.facs_ = facs;
    }

    public FactoredCombi(string name)
    {
      this.name_ = name;
      // Without explicit factors the leaf starts with a factor built from 1.0.
      this.facs_ = new LCSuperPositionFactor(1.0);
    }

    public override IReadOnlyList<CombinationExpression> loadCombis
    {
      // A leaf reports itself as its only operand, in a fresh list on each call, so callers cannot
      // alter it.
      get { return new List<CombinationExpression> { this }; }
    }

    public string Name { get { return this.name_; } }
    public LCSuperPositionFactor Facs { get { return this.facs_; } }

    public override R accept<R>(CombiVisitor<R> visitor)
    {
      return visitor.VisitFACT(this);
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

    public override CombinationExpression Neg()
    {
      // Stores whatever Neg returns and hands back this same leaf, so every node holding it sees
      // the sign change.
      this.facs_ = this.facs_.Neg();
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
