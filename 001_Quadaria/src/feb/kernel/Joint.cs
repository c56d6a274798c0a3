using System;
using System.Collections.Generic;
using System.Linq;

namespace feb.kernel
{
    // Joints: released dofs (with spring stiffness c and gap) where elements meet a vertex, and line joints along shell edges.
    public class JointDOF
    {
        public int dof_ind;
        public double c, gap;

        public JointDOF(int dof_ind, double c = 0, double gap = 0) { this.dof_ind = dof_ind; this.c = c; this.gap = gap; }

        public JointDOF copy() { return (JointDOF)MemberwiseClone(); }
    }

    public abstract class Joint : DeepCloneable
    {
        public List<JointDOF> dofs_ = new List<JointDOF>();
        public int ind_ = -1;

        public virtual int numberOfDOFs() { return dofs_.Count; }
        public virtual JointDOF dof(int i) { return dofs_[i]; }
        public virtual List<JointDOF> dofs() { return dofs_; }

        public int ind(int i) { ind_ = i; return ind_; }
        public int ind() { return ind_; }

        // Dofs that exist at nodes with n_nodal_dofs dofs (3 for trusses, 6 for beams and shells).
        public virtual int n_applicable_dofs(int n_nodal_dofs) { return dofs_.Count(d => d.dof_ind < n_nodal_dofs); }
        public virtual void reduce_to_applicable_dofs(int n_nodal_dofs) { dofs_.RemoveAll(d => d.dof_ind >= n_nodal_dofs); }

        // The node of elem (0, 1, ...) the joint sits at, -1 if none.
        public abstract int nodeInd(Element elem);

        // Direction, opening angle (rad) and effective length (m) the stiffnesses act on; a point joint has length 1.
        public virtual Vec3d dir() { return new Vec3d(); }
        public virtual double opening_angle() { return 0; }
        public virtual double length_eff() { return 1; }

        public override DeepCloneable clone(Dictionary<object, object> map)
        {
            Joint j = (Joint)MemberwiseClone();
            j.copy(this, map);
            return j;
        }

        public virtual void copy(Joint o, Dictionary<object, object> map)
        {
            dofs_ = o.dofs_.Select(d => d.copy()).ToList();
            ind_ = o.ind_;
        }
    }

    public class Joint0D : Joint
    {
        public Vertex vertex;

        public Joint0D(Vertex vertex, List<JointDOF> dofs) { this.vertex = vertex; dofs_ = new List<JointDOF>(dofs); }

        public Joint0D(List<JointDOF> dofs) : this(null, dofs) { }

        public Joint0D(Joint0D o, Dictionary<object, object> map) { copy(o, map); }

        public override void copy(Joint o, Dictionary<object, object> map)
        {
            base.copy(o, map);
            Vertex v = ((Joint0D)o).vertex;
            vertex = map == null || v == null ? v : dc(v, map);
        }

        public override int nodeInd(Element elem) { return elem.nodes.FindIndex(n => ReferenceEquals(n, vertex)); }

        public static List<Joint> convert(IEnumerable<Joint> joints) { return new List<Joint>(joints); }
    }

    // A joint along a line through its vertex: dir is the line's direction, length_eff the length it stands for.
    public class Joint1D : Joint0D
    {
        public double angle, len;
        public Vec3d d;

        public Joint1D(Vertex vertex, List<JointDOF> dofs, double opening_angle, double length_eff, Vec3d dir) : base(vertex, dofs)
        {
            angle = opening_angle; len = length_eff; d = new Vec3d(dir);
        }

        public Joint1D(Joint1D o, Dictionary<object, object> map) : base(o, map) { }

        public override void copy(Joint o, Dictionary<object, object> map)
        {
            base.copy(o, map);
            Joint1D j = (Joint1D)o;
            angle = j.angle; len = j.len; d = new Vec3d(j.d);
        }

        public override Vec3d dir() { return new Vec3d(d); }
        public override double opening_angle() { return angle; }
        public override double length_eff() { return len; }
    }

    // Places line joints at the vertexes of a line (in their order) on a shell mesh. The joint's y axis lies normal to the
    // line, along y_dir, or along z_dir x line where y_dir is zero or parallel to the line; a joint attaches to the faces at
    // its vertex whose direction from the line is within dalpha_lim (rad) of y.
    public class JointGeneratorLine
    {
        public ShellMesh mesh;

        public JointGeneratorLine(ShellMesh mesh) { this.mesh = mesh; }

        public List<Joint> addJoints(VertexSet line, List<JointDOF> dofs, Vec3d y_dir, Vec3d z_dir, double dalpha_lim)
        {
            List<Joint> r = new List<Joint>();
            List<Vertex> vs = line.verts;
            for (int i = 0; i < vs.Count; i++)
            {
                Vec3d p = vs[i].Pos, pa = i > 0 ? vs[i - 1].Pos : p, pb = i + 1 < vs.Count ? vs[i + 1].Pos : p;
                Vec3d t = (pb - pa).normalized();
                double len = 0.5 * (Vec3d.dist(p, pa) + Vec3d.dist(pb, p));
                Vec3d y = y_dir - t * t.dot(y_dir);
                if (y.length() < Geom.SMALL_NUM * Math.Max(1, y_dir.length())) y = z_dir.cross(t);
                y = y.normalized();
                List<Element> faces = new List<Element>();
                double open = 0;
                foreach (Element e in mesh.elems)
                {
                    if (!e.nodes.Any(n => ReferenceEquals(n, vs[i]))) continue;
                    Vec3d d = e.centerPoint() - p;
                    d = (d - t * t.dot(d)).normalized();
                    double a = Math.Acos(Math.Max(-1, Math.Min(1, d.dot(y))));
                    if (a > dalpha_lim) continue;
                    faces.Add(e);
                    open = Math.Max(open, a);
                }
                if (faces.Count == 0) continue;
                Joint1D j = new Joint1D(vs[i], dofs.Select(x => x.copy()).ToList(), open, len, t);
                foreach (Element e in faces) e.addJoint(j);
                r.Add(j);
            }
            return r;
        }
    }
}
