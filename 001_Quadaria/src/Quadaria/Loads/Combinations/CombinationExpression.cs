/*
 * Base of the combination expression tree: each node exposes its operands, dispatches to a
 * CombiVisitor, and combines via And, AndLF or Or, which may return a new node or this one
 * mutated.
 */
namespace Quadaria.Loads.Combinations
{
  using System.Collections.Generic;

  public abstract class CombinationExpression
  {
    public abstract IReadOnlyList<CombinationExpression> loadCombis { get; }

    public abstract R accept<R>(CombiVisitor<R> visitor);

    public abstract CombinationExpression And(CombinationExpression other);

    public abstract CombinationExpression AndLF(CombinationExpression other);

    public abstract CombinationExpression Neg();

    public abstract CombinationExpression Or(CombinationExpression other);
  }
}
