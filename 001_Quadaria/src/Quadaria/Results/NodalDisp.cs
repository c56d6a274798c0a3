/*
 * Collects the global translational and rotational displacements of nodes for every load case
 * behind a load-case or combination id. The outer loop runs over the load-case indices from the
 * combinator and the inner loop over the selected nodes, so trans[i][k] and rotat[i][k] belong to
 * load case i and node k.
 */
namespace Quadaria.Results{
using System.Collections.Generic;
using System.Linq;
using Quadaria.Utilities;
using Quadaria.Geometry;
using Quadaria.Models;
using Quadaria.Elements;
using Quadaria.Nodes;
using Quadaria.Supports;
using Quadaria.Loads;
using Quadaria.Loads.Combinations;
using feb;
using Model = Quadaria.Models.Model;
using Node = Quadaria.Nodes.Node;

public static class NodalDisp{

  public static void solve(
      Model model,
      string lc_id,
      List<int> nodeIndexes,
      out List<List<Vector3>> trans,
      out List<List<Vector3>> rotat){

    model.check_results_availability();
    System.Collections.Generic.IEnumerable<int> lcInds = model.lc_combinator.lc_inds(lc_id);
    trans = new List<List<Vector3>>();
    rotat = new List<List<Vector3>>();



    // An empty index list selects every node; otherwise nodes follow the given order, and a
    // repeated index yields repeated entries.
    System.Collections.Generic.IEnumerable<Node> selected_nodes = nodeIndexes.Count == 0 ? model.nodes : nodeIndexes.Select(ind => model.nodes[ind]);
    foreach (var lcInd in lcInds){
      List<Vector3> translation = new List<Vector3>();
      List<Vector3> rotation = new List<Vector3>();

      foreach (Node node in selected_nodes){
        // The state is looked up by node.ind, not by the node's position in the selection.
        NodeState nodeResults = model.febmodel.state(lcInd).nodeState(node.ind);

        // translation
        Vec3d tiny_disps = nodeResults.disp_trans_global();
        translation.Add(
          new Vector3(
          tiny_disps.x(),
          tiny_disps.y(),
          tiny_disps.z()));

        // rotation
        tiny_disps = nodeResults.disp_rotat_global();
        rotation.Add(
          new Vector3(
          tiny_disps.x(),
          tiny_disps.y(),
          tiny_disps.z()));
      }

      // One list per load case, each with one vector per selected node.
      trans.Add(translation);
      rotat.Add(rotation);
    }
  }

}
}
