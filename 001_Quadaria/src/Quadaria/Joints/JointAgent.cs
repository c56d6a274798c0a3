// A joint the model builder applies itself, to the beams its element ids select.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Quadaria.Elements;
using Quadaria.Nodes;
using Quadaria.Utilities;

namespace Quadaria.Joints
{
    [Serializable]
    public class JointAgent : Joint
    {
        public JointAgent() { }

        protected JointAgent(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public void generateJoints(List<ModelElement> elems, List<Node> nodes, IdMapper elem_id2ind,
            Dictionary<int, List<int>> nodeInd2ElemInds, double limit_dist)
        {
            addTo(elems, elem_id2ind);
        }
    }
}
