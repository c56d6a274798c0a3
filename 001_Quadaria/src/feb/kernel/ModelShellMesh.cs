/*
 * Groups triangular elements and builds a face mesh over them for neighbourhood queries.
 * finalizeConstruction adds one face per element, in element order, so face f belongs to elems[f];
 * the shell results rely on that to index element states by face. Adding elements leaves the mesh
 * stale until finalizeConstruction runs again.
 */
using System.Collections.Generic;
using System.Linq;

namespace feb.kernel
{
    // A group of triangular shell or membrane elements and the mesh of their faces (vertexes = the elements' nodes).
    public class ShellMesh : DeepCloneable
    {
        public List<TriElement> elems = new List<TriElement>();
        public Mesh m = new Mesh();

        public void add(TriElement e) { elems.Add(e); }

        /// <summary>
        /// Shares the other group's element objects and leaves the mesh untouched.
        /// </summary>
        public void add(ShellMesh o) { elems.AddRange(o.elems); }

        // Builds the mesh topology from the elements added so far.
        public void finalizeConstruction()
        {
            m = new Mesh();
            foreach (TriElement e in elems)
            {
                VertexSet f = new VertexSet();
                foreach (Node n in e.nodes) f.addVertex(n);
                m.add(f);
            }
            m.finalizeConstruction();
        }

        public TriElement elem(int i) { return elems[i]; }
        public int numberOfElems() { return elems.Count; }

        public void softKilled(bool flg) { foreach (TriElement e in elems) e.soft_killed = flg; }

        public Mesh mesh() { return m; }
        public int numberOfVertexes() { return m.numberOfVertexes(); }
        public Vertex vertex(int i) { return m.vertex(i); }
        public int meshInd(int node_ind) { return m.meshInd(node_ind); }
        public List<int> vertexIndexesOfFace(int f) { return m.vertexIndexesOfFace(f); }
        public List<int> facesOfVertex(int v) { return m.facesOfVertex(v); }
        public List<int> facesOfEdge(int a, int b) { return m.facesOfEdge(a, b); }

        public override DeepCloneable clone(Dictionary<object, object> map)
        {
            ShellMesh s = new ShellMesh();
            s.elems = elems.Select(e => dc(e, map)).ToList();
            // The mesh is rebuilt from the cloned elements rather than copied.
            s.finalizeConstruction();
            return s;
        }
    }
}
