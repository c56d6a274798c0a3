using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Nodes;
using Quadaria.Utilities;

namespace Quadaria.Joints
{
    /// <summary>
    /// A joint the model builder puts at those ends of the 'At' beams that touch 'To' elements, nodes or geometry.
    /// </summary>
    [Serializable]
    public class JointAgent : Joint
    {
        private List<string> to_ids_ = new List<string>();
        private List<int> to_node_inds_ = new List<int>();
        private IVicinityPointsToCurve to_geom_;

        // cond: the six stiffnesses of a connected end (null: stiff); they stand for the begin and the end.
        public JointAgent(double?[] cond, List<string> at_ids, List<string> to_ids, List<int> to_node_inds,
            IVicinityPointsToCurve to_geom) : base(cond.Concat(cond).ToArray())
        {
            foreach (string id in at_ids)
                AddElemId(id);
            to_ids_ = to_ids;
            to_node_inds_ = to_node_inds;
            to_geom_ = to_geom;
        }

        protected JointAgent(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            to_ids_ = (List<string>)info.GetValue("toIds", typeof(List<string>));
            to_node_inds_ = (List<int>)info.GetValue("toNodeInds", typeof(List<int>));
            to_geom_ = (IVicinityPointsToCurve)info.GetValue("toGeom", typeof(IVicinityPointsToCurve));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("toIds", to_ids_);
            info.AddValue("toNodeInds", to_node_inds_);
            info.AddValue("toGeom", to_geom_);
        }

        public void generateJoints(List<ModelElement> elems, List<Node> nodes, IdMapper elem_id2ind,
            Dictionary<int, List<int>> nodeInd2ElemInds, double limit_dist)
        {
            var to_elems = new HashSet<int>(elem_id2ind.Select(to_ids_));
            foreach (int elem_ind in elem_id2ind.Select(elemIds))
            {
                if (!(elems[elem_ind] is ModelTruss))
                    continue;
                var cs = new double?[2 * dofs];
                bool connected = false;
                for (int end = 0; end < 2; ++end)
                {
                    int node_ind = elems[elem_ind].node_inds[end];
                    // An end is connected when it shares its node with another 'To' element, is a 'To' node or
                    // lies within limit_dist of the 'To' geometry.
                    if (nodeInd2ElemInds[node_ind].Any(i => i != elem_ind && to_elems.Contains(i))
                        || to_node_inds_.Contains(node_ind)
                        || (to_geom_ != null && to_geom_.Pull(new[] { nodes[node_ind].pos }, limit_dist).Any()))
                    {
                        Array.Copy(c_, end * dofs, cs, end * dofs, dofs);
                        connected = true;
                    }
                }
                if (connected)
                    new Joint(cs).addTo(elems[elem_ind]);
            }
        }
    }
}
