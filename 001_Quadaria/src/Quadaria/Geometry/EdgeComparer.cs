/*
 * Edge3 values are equal when they join the same A/B pair in either order.
 */
using System.Collections.Generic;

namespace Quadaria.Geometry
{
  internal class EdgeComparer : IEqualityComparer<Edge3>
  {
    public EdgeComparer() {}
    public bool Equals(Edge3 x, Edge3 y)
    {
      return (x.A == y.A && x.B == y.B) || (x.A == y.B && x.B == y.A);
    }

    public int GetHashCode(Edge3 obj)
    {
      return 0;
    }
  }
}
