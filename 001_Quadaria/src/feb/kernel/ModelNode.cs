using System.Collections.Generic;
using System.Linq;

namespace feb.kernel
{
    // Points of the model: vertexes, vertex sets, nodes with loads and masses, node states, supports, eccentricities.
    public class Vertex : DeepCloneable
    {
        Vec3d p = new Vec3d();
        int id = -1;

        // Position and id; a node keeps them in its own fields.
        public virtual Vec3d Pos { get { return p; } set { p = value; } }
        public virtual int Id { get { return id; } set { id = value; } }

        public Vertex() { }

        public Vertex(double x, double y, double z) { Pos = new Vec3d(x, y, z); }

        public double distance(Vertex o) { return Vec3d.dist(Pos, o.Pos); }

        public override DeepCloneable clone(Dictionary<object, object> map)
        {
            Vertex v = (Vertex)MemberwiseClone();
            v.Pos = new Vec3d(Pos);
            return v;
        }
    }

    public class VertexSet : DeepCloneable
    {
        public List<Vertex> verts = new List<Vertex>();

        public void addVertex(Vertex v) { verts.Add(v); }
        public int nVertexes() { return verts.Count; }
        public Vertex vertex(int i) { return verts[i]; }

        public override DeepCloneable clone(Dictionary<object, object> map)
        {
            VertexSet s = (VertexSet)MemberwiseClone();
            s.verts = verts.Select(v => dc(v, map)).ToList();
            return s;
        }
    }

    // A node: position, index in the model, nodal axes (null: global), lumped mass and point loads per load case.
    public partial class Node : Vertex
    {
        public enum DOF { x_t, y_t, z_t, x_r, y_r, z_r, n_dofs }

        public List<LoadCaseNode> lcs = new List<LoadCaseNode>();
        public double mass;
        public CooSys cs;

        public override Vec3d Pos { get { return pos; } set { pos = value; } }
        public override int Id { get { return ind; } set { ind = value; } }

        public Node(double x, double y, double z, int lc_num)
        {
            pos = new Vec3d(x, y, z);
            lcNum(lc_num);
        }

        public void lcNum(int n)
        {
            while (lcs.Count < n) lcs.Add(new LoadCaseNode());
            if (lcs.Count > n) lcs.RemoveRange(n, lcs.Count - n);
        }

        public LoadCaseNode loadCase(int lc)
        {
            while (lcs.Count <= lc) lcs.Add(new LoadCaseNode());
            return lcs[lc];
        }

        public void add(LoadPoint l, int lc) { loadCase(lc).add(l); }

        public void addMass(double m) { mass += m; }

        public void coosys(CooSys c) { cs = c; }

        // The rotation of the displaced node: the rotational displacements of the load cases summed with the factors.
        public Quaternion rotation(Model m, List<double> facs)
        {
            Vec3d r = new Vec3d();
            for (int lc = 0; lc < facs.Count && lc < m.states.Count; lc++)
                r = r + m.states[lc].nodeState(ind).disp_rotat_global() * facs[lc];
            return Quaternion.fromRotVec(r);
        }

        public override DeepCloneable clone(Dictionary<object, object> map)
        {
            Node n = (Node)MemberwiseClone();
            n.pos = new Vec3d(pos);
            n.cs = cs == null ? null : new CooSys(cs);
            n.lcs = lcs.Select(l => dc(l, map)).ToList();
            return n;
        }
    }

    // Result data of a node in one load case, global axes, 6 dofs: displacements, internal and external forces
    // (totals and the parts of the running iteration or increment).
    public class NodeState : DeepCloneable
    {
        public double[] disp = new double[6], disp_ite = new double[6];
        public double[] fint = new double[6], fint_ite = new double[6], fext = new double[6], fext_ite = new double[6], fext_inc = new double[6];

        public Vec3d disp_trans_global() { return new Vec3d(disp[0], disp[1], disp[2]); }
        public Vec3d disp_rotat_global() { return new Vec3d(disp[3], disp[4], disp[5]); }

        public override DeepCloneable clone(Dictionary<object, object> map)
        {
            NodeState s = new NodeState();
            s.copy(this);
            return s;
        }

        public void copy(NodeState o)
        {
            disp = (double[])o.disp.Clone(); disp_ite = (double[])o.disp_ite.Clone();
            fint = (double[])o.fint.Clone(); fint_ite = (double[])o.fint_ite.Clone();
            fext = (double[])o.fext.Clone(); fext_ite = (double[])o.fext_ite.Clone(); fext_inc = (double[])o.fext_inc.Clone();
        }
    }

    // A support condition of one dof of a node; lc -1 means all load cases. Reactions per load case are set by the solvers.
    public partial class BoundaryCondition : DeepCloneable
    {
        public enum BCType { disp }

        public int node_ind, dof, lc;
        public BCType type;
        public double val;
        public bool active = true;
        public List<double> reactions = new List<double>();

        public BoundaryCondition(int node_ind, int dof, BCType type, double val, int lc)
        {
            this.node_ind = node_ind; this.dof = dof; this.type = type; this.val = val; this.lc = lc;
        }

        public bool isActive() { return active; }

        public bool appliesTo(int load_case) { return lc < 0 || lc == load_case; }

        public double reaction(int load_case) { return load_case >= 0 && load_case < reactions.Count ? reactions[load_case] : 0; }

        public void reaction(int load_case, double r)
        {
            while (reactions.Count <= load_case) reactions.Add(0);
            reactions[load_case] = r;
        }

        public override DeepCloneable clone(Dictionary<object, object> map)
        {
            BoundaryCondition b = (BoundaryCondition)MemberwiseClone();
            b.reactions = new List<double>(reactions);
            return b;
        }
    }

    // Offset of an element axis from its nodes: loc in the element's axes plus glo in global axes.
    public class Eccentricity : DeepCloneable
    {
        public Vec3d loc = new Vec3d(), glo = new Vec3d();
        public int ind_ = -1;

        public Eccentricity() { }

        public Eccentricity(Vec3d loc, Vec3d glo) { this.loc = new Vec3d(loc); this.glo = new Vec3d(glo); }

        public Vec3d global(CooSys cs) { return cs.toGlobal(loc) + glo; }

        public override DeepCloneable clone(Dictionary<object, object> map)
        {
            Eccentricity e = (Eccentricity)MemberwiseClone();
            e.loc = new Vec3d(loc); e.glo = new Vec3d(glo);
            return e;
        }
    }
}
