using Quadaria.Elements;
using System.Collections.Generic;

namespace Quadaria.Geometry

{
  /// <summary>
  /// The three overloads check node index lists, general elements and straight line elements; each
  /// returns true only when all tested parts lie inside.
  /// </summary>
  public interface IInsideBrep
  {
    /// <summary>
    /// Check whether or not the given node indexes are inside brep, given node tolerances.
    /// </summary>
    /// <param name="node_inds">List of node indexes</param>
    /// <returns>bool if all nodes from the list are inside brep</returns>
    bool IsInside(IReadOnlyList<int> node_inds);
    /// <summary>
    /// Check whether or not element is a subset of IInsideBrep.
    /// </summary>
    /// <param name="elem">Quadaria element</param>
    /// <returns>true if element is inside IInsideBrep</returns>
    bool IsInside(ModelElement elem);
    /// <summary>
    /// Check whether or not straight line element is a subset of IInsideBrep.
    /// </summary>
    /// <param name="elem">Quadaria element</param>
    /// <returns>true if element is inside IInsideBrep</returns>
    bool IsInside(ModelElementStraightLine elem);
  }
}
