/*
 * Holds, for each element and load case, the end displacements and end forces of its two nodes in
 * element axes, and derives from them the displacements and section forces at any point along a
 * line element. ElementState is the store; PointState reads its dispNat and fintNat and
 * interpolates them with beam shape functions, adding span loads through the element when the
 * state's span flag is set. States are combined by scale and add and duplicated through the
 * DeepCloneable map. ElementDesigner gives one section to a group of elements and records whether
 * it changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace feb.kernel
{
    // State of an element in one load case: local end displacements and end forces (12 = 2 x 6, element axes),
    // their iteration values, normal forces for second order theory, the rotated axes.
    public class ElementState : DeepCloneable
    {
        public Element elem;
        /// <summary>
        /// Each 12-array holds node 0 at offsets 0..5 and node 1 at 6..11, each as three forces or
        /// translations followed by three moments or rotations.
        /// </summary>
        public double[] dispNat = new double[12], dispNatIte = new double[12], fintNat = new double[12], fintNatIte = new double[12], fintNatInc = new double[12];
        public double[] dispRigIte = new double[6], nII = new double[3];
        /// <summary>
        /// One 6-array per node, created in the constructor, so their count follows e.nNodes().
        /// </summary>
        public List<double[]> dispLocIte = new List<double[]>(), boundaryStates = new List<double[]>();
        public CooSys cs;
        public Quaternion rot = new Quaternion();
        public object jointState;
        // Load case whose span loads the end forces hold (-1: none), normal force of their geometric stiffness, whether PointState adds the span loads.
        public int lc = -1;
        public double nKg;
        public bool span;

        public ElementState(Element e)
        {
            // nII is an array clone, so zeroNII and copyNII change only this state and not the
            // element's values.
            elem = e; cs = new CooSys(e.cs); nII = (double[])e.nII.Clone();
            for (int i = 0; i < e.nNodes(); i++) { dispLocIte.Add(new double[6]); boundaryStates.Add(new double[6]); }
        }

        public int nNodes() { return elem.nNodes(); }
        public int nNodalDofs() { return 6; }

        /// <summary>
        /// Copies the six values of node i starting at 6*i; an index past the array gives zeros,
        /// e.g. i = 2 on a 12-array.
        /// </summary>
        static double[] part(double[] v, int i) { double[] r = new double[6]; if (6 * i < v.Length) Array.Copy(v, 6 * i, r, 0, 6); return r; }
        public double[] internalLocalForce(int i) { return part(fintNat, i); }
        public double[] residualLocalForce(int i) { double[] r = part(fintNatIte, i); return r; }
        /// <summary>
        /// Component-wise sum over all nodes of the per-node iteration displacements.
        /// </summary>
        public double[] dispLocIteSum() { double[] r = new double[6]; foreach (double[] d in dispLocIte) for (int k = 0; k < 6; k++) r[k] += d[k]; return r; }

        // End forces of node i in global axes.
        public double[] globalForce(int i)
        {
            double[] f = part(fintNat, i);
            // Forces and moments are rotated to global axes separately, as two vectors.
            Vec3d a = cs.toGlobal(new Vec3d(f[0], f[1], f[2])), b = cs.toGlobal(new Vec3d(f[3], f[4], f[5]));
            return new[] { a.x, a.y, a.z, b.x, b.y, b.z };
        }

        /// <summary>
        /// Stores a clone, so the caller may reuse d.
        /// </summary>
        public void setDispLocIte(int i, double[] d) { dispLocIte[i] = (double[])d.Clone(); }
        public void clearDispLocIte() { foreach (double[] d in dispLocIte) Array.Clear(d, 0, 6); }
        public Vec3d ecc_local() { return elem.crosec == null ? new Vec3d() : new Vec3d(elem.crosec.ecc); }
        public Vec3d ecc_global() { return cs.toGlobal(ecc_local()); }
        public bool is_eccentric() { return elem.is_eccentric(); }
        /// <summary>
        /// Looks only at the force increment and the iteration displacements; a state with nonzero
        /// dispNat alone reports no increment.
        /// </summary>
        public bool hasIncrement() { return fintNatInc.Any(v => v != 0) || dispNatIte.Any(v => v != 0); }

        public void init()
        {
            // Every working array is zeroed and the axes, rotation and nII are taken again from
            // the element; lc = -1 marks that no span loads are held.
            foreach (double[] v in new[] { dispNat, dispNatIte, fintNat, fintNatIte, fintNatInc, dispRigIte }) Array.Clear(v, 0, v.Length);
            clearDispLocIte(); foreach (double[] b in boundaryStates) Array.Clear(b, 0, 6);
            cs = new CooSys(elem.cs); rot = new Quaternion(); nII = (double[])elem.nII.Clone(); lc = -1; nKg = 0; span = false;
        }

        public void scale(double f)
        {
            // Only dispNat and fintNat are scaled; with add this superposes load cases, e.g.
            // scale(1.5) and then add(o) gives 1.5 times this state plus o.
            foreach (double[] v in new[] { dispNat, fintNat }) for (int i = 0; i < v.Length; i++) v[i] *= f;
        }

        public void add(ElementState o)
        {
            for (int i = 0; i < 12; i++) { dispNat[i] += o.dispNat[i]; fintNat[i] += o.fintNat[i]; }
        }

        // Normal force of the element (tension positive).
        public double axialNormalForce() { return fintNat[6]; }
        /// <summary>
        /// Uses only the first entry of nII.
        /// </summary>
        public double nII_abs() { return Math.Abs(nII[0]); }
        public void copyNII(ElementState o) { nII = (double[])o.nII.Clone(); }
        public void zeroNII() { Array.Clear(nII, 0, nII.Length); }

        public void copy(ElementState o, Dictionary<object, object> map)
        {
            // With no map the element reference is shared; with a map it goes through dc, so an
            // element reached twice is cloned once.
            elem = map == null ? o.elem : dc(o.elem, map);
            dispNat = (double[])o.dispNat.Clone(); dispNatIte = (double[])o.dispNatIte.Clone(); fintNat = (double[])o.fintNat.Clone();
            fintNatIte = (double[])o.fintNatIte.Clone(); fintNatInc = (double[])o.fintNatInc.Clone(); dispRigIte = (double[])o.dispRigIte.Clone();
            nII = (double[])o.nII.Clone(); dispLocIte = o.dispLocIte.Select(d => (double[])d.Clone()).ToList();
            boundaryStates = o.boundaryStates.Select(d => (double[])d.Clone()).ToList(); cs = new CooSys(o.cs);
            // jointState is assigned, so the clone shares that object with o.
            rot = new Quaternion(o.rot.w, o.rot.x, o.rot.y, o.rot.z); jointState = o.jointState; lc = o.lc; nKg = o.nKg; span = o.span;
        }

        /// <summary>
        /// MemberwiseClone followed by copy replaces every array and list, so the clone shares none
        /// of them with this state.
        /// </summary>
        public override DeepCloneable clone(Dictionary<object, object> map) { ElementState s = (ElementState)MemberwiseClone(); s.copy(this, map); return s; }
    }

    // State at a point of a line element: position, displacements (3 translations, 3 rotations, global) and
    // section forces (N, Vy, Vz, Mt, My, Mz; My > 0 compresses +z) from the element's end values, with the span loads where the state says so.
    public class PointState : DeepCloneable
    {
        public Vec3d p = new Vec3d();
        /// <summary>
        /// Eight entries each, of which update only fills the first six.
        /// </summary>
        public double[] disp = new double[8], dispLoc = new double[8], f = new double[8];
        public CooSys cs = new CooSys();

        public PointState() { }

        public PointState(Element e) { cs = new CooSys(e.cs); p = new Vec3d(e.pos(0)); }

        public PointState(double pos, Element e, ElementState s, bool with_ecc) { update(pos, e, s, with_ecc); }

        public void update(double pos, Element e, ElementState s, bool with_ecc)
        {
            cs = new CooSys(e.cs);
            p = e.pointOnAxis(pos, with_ecc);
            // t is the position as a fraction of the length, e.g. L = 4 and pos = 1 give t = 0.25;
            // for elements that are not straight lines, or when L is 0, t is 0 and the point takes
            // the values of the first end.
            double L = e.size(), t = L > 0 && e is ElementStraightLine ? pos / L : 0;
            double[] d = s.dispNat, fi = s.fintNat;
            // Beams deflect with their shear deformation (12 E I / (G As L^2) as in Beam3D.Klocal); other lines as Euler-Bernoulli beams.
            Beam3DCroSecYZSymm c = e is Beam3D && L > 0 ? e.crosec as Beam3DCroSecYZSymm : null;
            // Multiplied by Izz/Ay or Iyy/Az in the next line this gives the shear parameter 12 E
            // I / (G As L^2); without a Beam3D of this section type it stays 0, and the shapes
            // become the cubic Hermite ones.
            double ei = c == null ? 0 : 12 * c.material.E(0) / (c.material.Gip(0) * L * L);
            // hy belongs to deflection along y (bending about z, Izz, Ay) and hz to deflection
            // along z (Iyy, Az).
            double[] hy = shapes(t, L, c != null && c.Ay > 0 ? ei * c.Izz / c.Ay : 0), hz = shapes(t, L, c != null && c.Az > 0 ? ei * c.Iyy / c.Az : 0);
            // Axial and torsional values vary linearly between the ends; in the xz plane the end
            // rotations about y enter with a minus sign and the rotation is negated back. At t = 0
            // the shapes pick d[1] and d[5] exactly, and at t = 1 they pick d[7] and d[11].
            dispLoc = new[] { d[0] * (1 - t) + d[6] * t, d[1] * hy[0] + d[5] * hy[1] + d[7] * hy[2] + d[11] * hy[3], d[2] * hz[0] - d[4] * hz[1] + d[8] * hz[2] - d[10] * hz[3],
                d[3] * (1 - t) + d[9] * t, -(d[2] * hz[4] - d[4] * hz[5] + d[8] * hz[6] - d[10] * hz[7]), d[1] * hy[4] + d[5] * hy[5] + d[7] * hy[6] + d[11] * hy[7], 0, 0 };
            double x = t * L;
            // N, Vy, Vz and Mt are the negated first-end forces; the bending moments come from the
            // equilibrium of the part from the first end to x, e.g. fi[4] = 5, fi[2] = 3 and x = 2
            // give My = 11.
            f = new[] { -fi[0], -fi[1], -fi[2], -fi[3], fi[4] + x * fi[2], -fi[5] + x * fi[1], 0, 0 };
            // Span loads are handed to addSpan with dispLoc and f before they are turned to global
            // axes.
            if (s.span && e is ElementStraightLine l) l.addSpan(s, x, dispLoc, f);
            Vec3d u = cs.toGlobal(new Vec3d(dispLoc[0], dispLoc[1], dispLoc[2])), r = cs.toGlobal(new Vec3d(dispLoc[3], dispLoc[4], dispLoc[5]));
            disp = new[] { u.x, u.y, u.z, r.x, r.y, r.z, 0, 0 };
        }

        // Deflection (4) and section rotation (4) shape functions of an unloaded Timoshenko beam, shear parameter p (0: Hermite).
        static double[] shapes(double t, double L, double p)
        {
            // l stands in for L only as a divisor, so L = 0 does not divide by zero; q = 1 + p
            // normalizes the Timoshenko terms.
            double q = 1 + p, l = L > 0 ? L : 1;
            // With p = 0 and t = 0.5 the deflection shapes are 0.5, L/8, 0.5 and -L/8.
            return new[] { (1 - 3 * t * t + 2 * t * t * t + p * (1 - t)) / q, L * (t - 2 * t * t + t * t * t + p / 2 * (t - t * t)) / q, (3 * t * t - 2 * t * t * t + p * t) / q,
                L * (t * t * t - t * t - p / 2 * (t - t * t)) / q, 6 * (t * t - t) / (l * q), (1 - 4 * t + 3 * t * t + p * (1 - t)) / q, 6 * (t - t * t) / (l * q), (3 * t * t - 2 * t + p * t) / q };
        }

        public Vec3d pos() { return p + dispTransGlobal(); }
        public Vec3d dispTransGlobal() { return new Vec3d(disp[0], disp[1], disp[2]); }
        public Vec3d dispRotGlobal() { return new Vec3d(disp[3], disp[4], disp[5]); }
        public double resDispTrans() { return dispTransGlobal().length(); }
        /// <summary>
        /// The global rotation is taken into the point's axes before c is rotated by it.
        /// </summary>
        public CooSys coosys_rotated(CooSys c) { return c.rotated(cs.toLocal(dispRotGlobal())); }
        public void scale(double s) { for (int i = 0; i < 8; i++) { disp[i] *= s; dispLoc[i] *= s; f[i] *= s; } }
        /// <summary>
        /// Like scale but leaves the section forces f as they are.
        /// </summary>
        public void scaleDisp(double s) { for (int i = 0; i < 8; i++) { disp[i] *= s; dispLoc[i] *= s; } }
        public void add(PointState o) { for (int i = 0; i < 8; i++) { disp[i] += o.disp[i]; dispLoc[i] += o.dispLoc[i]; f[i] += o.f[i]; } }

        // Rows of the local -> global rotation (3x3, row major).
        public static double[] l2g(CooSys c) { double[] m = new double[9]; for (int i = 0; i < 3; i++) for (int j = 0; j < 3; j++) m[3 * i + j] = c.ax[j][i]; return m; }

        public PointState copy(PointState o)
        {
            p = new Vec3d(o.p); disp = (double[])o.disp.Clone(); dispLoc = (double[])o.dispLoc.Clone(); f = (double[])o.f.Clone(); cs = new CooSys(o.cs);
            return this;
        }

        /// <summary>
        /// The map is not used; every value is copied freshly into a new PointState.
        /// </summary>
        public override DeepCloneable clone(Dictionary<object, object> map) { return new PointState().copy(this); }
    }

    public class PointStateAdapter
    {
        public PointState s;
        public PointStateAdapter(PointState s) { this.s = s; }
    }

    public class ElementStateAdapter
    {
        public ElementState s;
        public ElementStateAdapter(ElementState s) { this.s = s; }

        public double[] forceLoc(int i) { return s.internalLocalForce(i); }
        /// <summary>
        /// Unlike part, there is no range guard, so i must address a node inside dispNat.
        /// </summary>
        public double[] dispLoc(int i) { double[] r = new double[6]; Array.Copy(s.dispNat, 6 * i, r, 0, 6); return r; }

        // Strain of the chord of a shallow arch: axial strain plus the mean square of the end rotations about y and z / 2.
        public double shallowArchStrain()
        {
            double L = s.elem.size(), d = s.dispNat[6] - s.dispNat[0];
            // Chord rotations come from the difference of the end translations over L, not from
            // the end rotations.
            double wy = (s.dispNat[8] - s.dispNat[2]) / L, wz = (s.dispNat[7] - s.dispNat[1]) / L;
            // For example L = 2, an axial elongation of 0.002 and a z difference of 0.02 give
            // 0.001 + 0.5 * 0.0001 = 0.00105.
            return d / L + 0.5 * (wy * wy + wz * wz);
        }
    }

    public class ElementDirectionStrategy
    {
        public List<Vec3d> dirs = new List<Vec3d>();
        public Vec3d elementDir(int i) { return dirs[i]; }
    }

    // Visits elements by their type.
    public class ElementVisitor
    {
        public virtual void visit(Element e) { }
    }

    // Chooses a section for a group of elements from a space of sections; the checks come from the design kernel.
    public class ElementDesigner
    {
        public object crosecState;
        public ElementCroSecSpace crosecSpace;
        public List<Element> elems = new List<Element>();
        public ElementCroSec crosec;
        /// <summary>
        /// Only setCroSec sets this here, and once true it stays true through later calls.
        /// </summary>
        public bool changed;

        public ElementDesigner(object crosec_state, ElementCroSecSpace space) { crosecState = crosec_state; crosecSpace = space; }

        public void setCroSec(ElementCroSec c)
        {
            // Compared before the assignment, so passing the current section leaves changed as it
            // was.
            changed = changed || c != crosec;
            crosec = c;
            // Every element of the group receives the same section object.
            foreach (Element e in elems) e.crosec = c;
        }
    }

    public class ElementDesignerImp : ElementDesigner
    {
        public ElementDesignerImp(object crosec_state, ElementCroSecSpace space) : base(crosec_state, space) { }
    }
}
