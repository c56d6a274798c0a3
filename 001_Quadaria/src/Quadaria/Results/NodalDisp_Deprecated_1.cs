/*
 * Reads the global translational and rotational displacement of every node for each load case from
 * the computed finite-element state. The results are returned as lists indexed [load case][node],
 * in the order of model.nodes.
 */
using Quadaria.Geometry;
using Quadaria.Models;
using System.Collections.Generic;

namespace Quadaria.Results
{
  /// <summary>
  /// Returns displacement of the nodes under several loadcases
  /// </summary>
  /// 
  public class NodalDisp_Deprecated_1
  {
    public static void Solve(
      // the model
      Model model,

      // output
      out List<List<Vector3>> trans,
      out List<List<Vector3>> rotat)
    {
      model.check_results_availability();
      trans = new List<List<Vector3>>();
      rotat = new List<List<Vector3>>();

      for (int j = 0; j < model.numLC; ++j)
      {
        List<Vector3> list_trans = new List<Vector3>();
        List<Vector3> list_rotat = new List<Vector3>();
        foreach (Nodes.Node node in model.nodes)
        {
          // The state is looked up by the node's ind, not by its position in model.nodes, and the
          // entry is still stored in model.nodes order.
          feb.NodeState nodeStat = model.febmodel.state(j).nodeState(node.ind);
          feb.Vec3d vtrans = nodeStat.disp_trans_global();
          list_trans.Add(new Vector3(vtrans.x(), vtrans.y(), vtrans.z()));
          feb.Vec3d vrotat = nodeStat.disp_rotat_global();
          list_rotat.Add(new Vector3(vrotat.x(), vrotat.y(), vrotat.z()));
        }
        trans.Add(list_trans);
        rotat.Add(list_rotat);
      }
    }
  }

}
