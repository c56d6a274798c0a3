/*
 * Groups the indices of active elements by connected component. ReorderHandler labels each FE node
 * with a component number, and each active element is filed under the label of its first FE node.
 */
using feb;
using Quadaria.Elements;
using System.Collections.Generic;

namespace Quadaria.Models
{
  /// <summary>
  /// Assembles groups of connected elements by their indices.
  /// </summary>
  public static class ConnectedParts
  {
    public static 
    void solve(Model model, out List<List<int>> parts)
    {
      // Initialize the outputs
      parts = new List<List<int>>();

      ReorderHandler reorderHandler = new ReorderHandler(model.febmodel);
      VectLong nodeParts = reorderHandler.connectedNodes();

      for (int i = 0; i < model.elems.Count; ++i)
      {
        ModelElement e = model.elems[i];
        if (e.IsActive)
        {
          int indexOfCompleteElementNodes = nodeParts[e.fe_node_ind[0]];
          // The list grows on demand, so a label with no active element leaves an empty entry. For
          // example, labels 0 and 2 give three lists, the middle one empty.
          while (parts.Count <= indexOfCompleteElementNodes)
            parts.Add(new List<int>());

          parts[indexOfCompleteElementNodes].Add(i);
        }
      }
    }
  }
}
