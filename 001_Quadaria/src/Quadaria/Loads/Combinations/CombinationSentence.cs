/*
 * Pairs a parsed combination expression with its name and source line number; accept goes through
 * the visitor's VisitSentence, which by default visits the expression.
 */
namespace Quadaria.Loads.Combinations
{
  public class CombinationSentence
  {
    public readonly CombinationExpression expr;
    public readonly string exprName;
    public readonly int lineNum;

    public CombinationSentence(
      int lineNum_,
      string exprName_,
      CombinationExpression expr_)
    {
      this.lineNum = lineNum_;
      this.exprName = exprName_;
      this.expr = expr_;
    }

    public virtual R accept<R>(CombiVisitor<R> visitor)
    {
      return visitor.VisitSentence(this);
    }
  }
}
