/*
 * Returns a copy of the model with its first nodes moved to the given points, then rebuilds the FE
 * model. An empty point list returns the input model itself.
 */
using Quadaria.Geometry;
using Quadaria.Nodes;
using System.Collections.Generic;
using System.Linq;

namespace Quadaria.Models
{
  /// <summary>
  /// ModelModifier class
  /// </summary>
  public static class ModelModifier
  {
    public static Model Modify(
    Model model,
    List<Point3> points)
    {
      if (points.Count == 0)
        return model;

      model = model.Clone();
      model.cloneNodes();
      // Surplus points or surplus nodes beyond the shorter list are ignored.
      int count = System.Math.Min(points.Count, model.nodes.Count);
      for (int i = 0; i < count; i++)
      {
        Node node = new Node(model.nodes[i]);
        node.pos = points[i];
        node.pos_disp = points[i];
        model.nodes[i] = node;
      }

      model.buildFEModel(true);

      return model;
    }
  }

}
