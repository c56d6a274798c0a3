/*
 * Turns a set of nodes and 3D lines into beam builders that reference one shared point list. The
 * given nodes go into an NKDTree, plus the line end points when new_nodes is set and limit_dist is
 * non-negative. tree.order then yields the indices whose points make up out_points. Each line's
 * two ends are matched against the tree with isNear and mapped through snapIndex. A line whose
 * ends resolve to one node is dropped, and with remove_dup a later line over an already used node
 * pair is dropped too; both counts are reported in info.
 */
using Quadaria.Geometry;
using feb;
using System;
using System.Collections.Generic;
using Quadaria.Utilities;

namespace Quadaria.Elements.Deprecated
{
    public class LineToBeam_1_Deprecated
    {
        public static void solve(
            List<Point3> in_nodes, List<Line3> in_curves,
            bool new_nodes, bool remove_dup, double limit_dist,
            List<string> in_ids,
            out List<Point3> out_points,
            out List<BuilderBeam> out_beams,
            out string info)
        {
            int n_renamed = 0;
            int n_removed = 0;

            out_beams = new List<BuilderBeam>();
            info = string.Empty;
            // Capacity covers every given node plus both end points of every line, the most that
            // can be inserted below.
            NKDTree tree = new NKDTree(in_nodes.Count + in_curves.Count * 2);

            // Keys are {smaller, larger} node index pairs, so a line from node 7 to node 3
            // produces the same key as an earlier line from node 3 to node 7.
            var idMap = new Dictionary<int[], int>(in_curves.Count, new IntArr2EqualityComparer());

            // eliminate duplicates among the nodes
            for (int i = 0; i < in_nodes.Count; i++)
            {
                var curNode = in_nodes[i];
                tree.insert(curNode.X, curNode.Y, curNode.Z);
            }

            // eliminate duplicates among the nodes + end points of beams
            if (new_nodes && limit_dist >= 0)
            {
                for (int i = 0; i < in_curves.Count; i++)
                {
                    var curNode = in_curves[i].PointAtStart;
                    tree.insert(curNode.X, curNode.Y, curNode.Z);

                    curNode = in_curves[i].PointAtEnd;
                    tree.insert(curNode.X, curNode.Y, curNode.Z);
                }
            }

            // out_points is filled in the order of the indices returned here, and the indices from
            // snapIndex below are used directly to index out_points.
            VectIndexes collectNDs = tree.order(limit_dist, in_nodes.Count);

            out_points = new List<Point3>(collectNDs.Count);
            foreach (int i in collectNDs)
            {
                out_points.Add(new Point3(tree.point(i)));
            }

            // generate the beams using the nods from the flat array
            for (int i_ln = 0; i_ln < in_curves.Count; i_ln++)
            {
                // for all lines
                int[] node_srtSnd = new int[2];
                Point3[] p_srtEnd = new Point3[2];
                p_srtEnd[0] = in_curves[i_ln].PointAtStart;
                p_srtEnd[1] = in_curves[i_ln].PointAtEnd;

                for (int i = 0; i < 2; i++)
                {
                    // for start and end point

                    // find the base nodes in the array of nodes.
                    if ((node_srtSnd[i] = tree.isNear(p_srtEnd[i].X, p_srtEnd[i].Y, p_srtEnd[i].Z, limit_dist)) == -1)
                    {
                        // Only with a negative limit_dist is an unmatched end point appended as a
                        // new output point; these points are not inserted into the tree. With a
                        // non-negative limit the index stays -1 and the line is skipped below.
                        if (!(limit_dist >= 0))
                        {
                            node_srtSnd[i] = out_points.Count;
                            out_points.Add(p_srtEnd[i]);
                        }
                    }
                    else
                    {
                        node_srtSnd[i] = tree.snapIndex(node_srtSnd[i]);
                    }
                }

                // A line with an end point near no node is skipped.
                if (node_srtSnd[0] == -1 || node_srtSnd[1] == -1)
                {
                    continue;
                }

                // Both ends resolved to the same node index, so the line yields no beam and is
                // counted in n_removed.
                if (node_srtSnd[0] == node_srtSnd[1])
                {
                    n_removed++;
                }
                else
                {
                    if (remove_dup)
                    {
                        var ekey = new int[] { Math.Min(node_srtSnd[0], node_srtSnd[1]),
                                               Math.Max(node_srtSnd[0], node_srtSnd[1]) };

                        if (idMap.ContainsKey(ekey))
                        {
                            n_renamed++;
                            continue;
                        }
                        else
                        {
                            idMap[ekey] = out_beams.Count;
                        }
                    }

                    BuilderBeam newBeamPartData =
                        new BuilderBeam(out_points[node_srtSnd[0]], out_points[node_srtSnd[1]]);

                    // in_ids may be shorter than in_curves; beams past its end keep the id their
                    // BuilderBeam was constructed with.
                    if (i_ln < in_ids.Count)
                    {
                        newBeamPartData.id = in_ids[i_ln];
                    }

                    out_beams.Add(newBeamPartData);
                }
            }

            info +=
              "Number of duplicate beams removed: " + n_renamed.ToString() + "\n" +
              "Number of beams removed with length < LDist: " + n_removed.ToString();
        }
    }
}
