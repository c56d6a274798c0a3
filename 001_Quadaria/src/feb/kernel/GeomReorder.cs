/*
 * Works out, from a model's element list, which nodes are in use and how they connect. update()
 * keeps the elements that are active and not soft-killed, and marks their nodes active. It numbers
 * those nodes 0..nActive-1 in model order, stores their neighbour graph in compressed-row form
 * (xadj, adjncy), and splits them into connected parts, each with its list of elements. Every
 * query reads what the last update() built, so update() must run again after the model changes.
 */
using System.Collections.Generic;

namespace feb.kernel
{
    /// <summary>
    /// Kernel numbering of the active part of a model: active elements and nodes, node graph, connected parts.
    /// </summary>
    public class ReorderHandler
    {
        /// <summary>
        /// Per-node state, kept in the order of model.nodes; active_ind stays -1 for a node that no
        /// kept element uses.
        /// </summary>
        public class NodeInfo
        {
            public BoundaryCondition bc;
            public object constraint;
            public bool is_active;
            public int active_ind = -1;
        }

        public Model model;
        public List<NodeInfo> info = new List<NodeInfo>();
        public List<int> activeElems = new List<int>(), parts = new List<int>();
        public List<List<int>> elemParts = new List<List<int>>();
        /// <summary>
        /// Before any update, xadj is a single zero and adjncy is empty, which is the shape of a
        /// graph with no nodes.
        /// </summary>
        public int[] xadj = new int[1], adjncy = new int[0];
        int nActive;

        public ReorderHandler(Model m) { model = m; update(); }

        public ReorderHandler(ReorderHandler o) { copy(o); }

        /// <summary>
        /// Takes only the model reference and rebuilds every array from it.
        /// </summary>
        public void copy(ReorderHandler o) { model = o.model; update(); }

        public void update()
        {
            Dictionary<Node, int> ni = new Dictionary<Node, int>();
            // Every node of a kept element must appear in model.nodes, or the lookups below throw.
            for (int i = 0; i < model.nodes.Count; i++) ni[model.nodes[i]] = i;
            info = new List<NodeInfo>();
            foreach (Node n in model.nodes) info.Add(new NodeInfo());
            List<HashSet<int>> adj = new List<HashSet<int>>();
            foreach (Node n in model.nodes) adj.Add(new HashSet<int>());
            activeElems = new List<int>();
            for (int e = 0; e < model.elements.Count; e++)
            {
                Element el = model.elements[e];
                if (!el.active || el.soft_killed) continue;
                activeElems.Add(e);
                foreach (Node a in el.nodes)
                {
                    info[ni[a]].is_active = true;
                    // Each pair of distinct nodes in one element become neighbours, so a 3-node
                    // element gives each of its nodes two neighbours.
                    foreach (Node b in el.nodes) if (a != b) adj[ni[a]].Add(ni[b]);
                }
            }
            nActive = 0;
            foreach (NodeInfo f in info) f.active_ind = f.is_active ? nActive++ : -1;
            // CSR graph of the active nodes by their active indexes.
            xadj = new int[nActive + 1];
            List<int> a2 = new List<int>();
            // Example: four nodes and one kept element on nodes 0 and 1 give active_ind [0, 1, -1,
            // -1], xadj [0, 1, 2], adjncy [1, 0] and parts [0, 0, -1, -1].
            for (int i = 0, k = 0; i < info.Count; i++)
            {
                if (!info[i].is_active) continue;
                List<int> l = new List<int>();
                foreach (int j in adj[i]) l.Add(info[j].active_ind);
                l.Sort();
                a2.AddRange(l);
                xadj[++k] = a2.Count;
            }
            adjncy = a2.ToArray();
            // Connected parts numbered by their first node; inactive nodes belong to none (-1).
            parts = new List<int>();
            foreach (NodeInfo f in info) parts.Add(-1);
            int np = 0;
            for (int s = 0; s < info.Count; s++)
            {
                if (!info[s].is_active || parts[s] >= 0) continue;
                Stack<int> st = new Stack<int>();
                st.Push(s); parts[s] = np;
                while (st.Count > 0)
                    foreach (int j in adj[st.Pop()])
                        if (parts[j] < 0) { parts[j] = np; st.Push(j); }
                np++;
            }
            elemParts = new List<List<int>>();
            for (int p = 0; p < np; p++) elemParts.Add(new List<int>());
            // An element is filed under the part of its first node; its other nodes share that
            // part because they are all linked to each other.
            foreach (int e in activeElems) elemParts[parts[ni[model.elements[e].nodes[0]]]].Add(e);
        }

        public int nActiveNodes() { return nActive; }

        public bool nodeIsActive(int i) { return info[i].is_active; }

        public int activeNodeInd(int i) { return info[i].active_ind; }

        public int nActiveElems() { return activeElems.Count; }

        public List<int> connectedNodes() { return new List<int>(parts); }
    }
}
