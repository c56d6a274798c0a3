/*
 * Finite elements: straight lines (truss, Timoshenko beam, spring) and flat triangles (membrane,
 * shell), each with local axes, stiffness, geometric stiffness and the strains or section forces
 * read back from an analysed state. Line stiffness is built in element axes and condensed for
 * joint releases by Kjoint. toGlobal then turns it to global axes, and eccTransform moves it from
 * the axis ends to the nodes. stateOf and addSpan follow that path back to get end displacements
 * and forces, adding span loads and second order moments. Triangles build a constant-strain
 * membrane and a DKT plate from the section's ABD matrices at fixed points. Mat holds the small
 * dense matrix helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace feb.kernel
{
    // Elements: nodes, cross section (and through it the material), local axes, flags, loads per load case, joints.
    public abstract partial class Element : DeepCloneable
    {
        /// <summary>
        /// Position in the model's element list, -1 until set; split_ind holds the index of the
        /// element that the pieces of a split came from.
        /// </summary>
        public int ind_ = -1, split_ind = -1;
        public bool active = true, soft_killed, allow_intersection = true;
        public double[] nII = new double[3];
        /// <summary>
        /// Loads per load case; loadCase() adds entries when they are needed.
        /// </summary>
        public List<LoadCaseElement> lcs = new List<LoadCaseElement>();
        public List<Joint> joints = new List<Joint>();
        public Eccentricity[] ecce = new Eccentricity[2];
        public CooSys cs = new CooSys();

        public int ind(int i) { ind_ = i; return ind_; }
        public int nNodes() { return nodes.Count; }
        public Node node(int i) { return nodes[i]; }
        public virtual void setNode(int i, Node n) { nodes[i] = n; updateCooSys(); }

        protected void initLoadCases(int n) { for (int i = 0; i < n; i++) lcs.Add(new LoadCaseElement()); }

        public LoadCaseElement loadCase(int lc)
        {
            while (lcs.Count <= lc) lcs.Add(new LoadCaseElement());
            // The list has been extended with empty load cases up to lc, so any non-negative index
            // is valid here.
            return lcs[lc];
        }

        public void add(int lc, Load l) { loadCase(lc).add(l); }

        public void addJoint(Joint j) { joints.Add(j); }
        /// <summary>
        /// Extra unknowns added by all joints of the element.
        /// </summary>
        public int numberOfJointDofs() { return joints.Sum(j => j.numberOfDOFs()); }
        public int jointInd(int i) { return joints[i].nodeInd(this); }

        // Size: length of lines, area of surfaces.
        public abstract double size();
        public virtual double characteristicLength() { return size(); }
        /// <summary>
        /// Line length times section area, triangle area times the summed layer thicknesses,
        /// otherwise 0.
        /// </summary>
        public virtual double volume() { return crosec is Truss3DCroSec t ? size() * t.A : crosec is Surface3DCroSec s ? size() * s.layers.Sum(l => l.h) : 0; }
        public double weight_per_unit() { return crosec == null ? 0 : crosec.weight_per_unit(); }
        public double weight() { return size() * weight_per_unit(); }

        public Vec3d pos(int i) { return nodes[i].pos; }
        /// <summary>
        /// Edges wrap around: for a triangle, edge 2 runs from node 2 back to node 0.
        /// </summary>
        public Vec3d direction(int edge) { return (pos((edge + 1) % nodes.Count) - pos(edge)).normalized(); }
        public Vec3d centerPoint() { Vec3d c = new Vec3d(); foreach (Node n in nodes) c = c + n.pos; return c / nodes.Count; }
        public virtual bool openTopology() { return true; }

        public abstract void updateCooSys();
        public void updatePosition() { updateCooSys(); }

        // Total eccentricity of the element axis at node i, global.
        public virtual Vec3d ecc(int i) { return cs.toGlobal(crosec == null ? new Vec3d() : crosec.ecc); }
        /// <summary>
        /// Uses the squared length, so any nonzero eccentricity at any node counts.
        /// </summary>
        public bool is_eccentric() { for (int i = 0; i < nodes.Count; i++) if (ecc(i).length2() > 0) return true; return false; }

        // A point at distance pos from the first node along the axis; surfaces give their centre.
        public virtual Vec3d pointOnAxis(double pos, bool with_ecce) { return centerPoint() + (with_ecce ? ecc(0) : new Vec3d()); }

        // Sample positions 0..size along the axis (n >= 2), or the centre once for surfaces.
        public virtual List<double> interiorSamplingPoints(int n)
        {
            List<double> r = new List<double>();
            // Evenly spaced with both ends included: n = 3 on length 6 gives 0, 3, 6; n = 1 gives
            // the middle; n = 0 gives none.
            for (int i = 0; i < n; i++) r.Add(n == 1 ? 0.5 * size() : size() * i / (n - 1));
            return r;
        }

        public List<Vec3d> pointsOnAxis(int n, bool with_ecce) { return interiorSamplingPoints(n).Select(p => pointOnAxis(p, with_ecce)).ToList(); }

        // Stiffness in global axes, 6 dofs per node (ux, uy, uz, rx, ry, rz), kN and m.
        public abstract double[,] K();

        // Geometric stiffness in global axes for the normal forces n (lines: n[0], tension > 0; surfaces: nx, ny, nxy in element axes).
        public abstract double[,] Kg(double[] n);

        // Node displacements of a state (global, 6 per node).
        public double[] nodeDisp(ModelState ms)
        {
            double[] u = new double[6 * nodes.Count];
            // The node's model index selects its state; node n fills the 6 dofs at offset 6n in
            // element order.
            for (int n = 0; n < nodes.Count; n++) Array.Copy(ms.nodeState(nodes[n].ind).disp, 0, u, 6 * n, 6);
            return u;
        }

        // Element displacements (global translation at pos) and strains from a state.
        public virtual Vec3d dispAt(ModelState ms, double pos) { return meanDisp(ms); }
        public abstract CroSecStrain strain(ModelState ms, double pos);

        // Work of the forces of state a on the displacements of state b: 1/2 ua K ub.
        public double work(ModelState a, ModelState b) { double[] ua = nodeDisp(a), ub = nodeDisp(b); return 0.5 * Mat.Dot(ua, Mat.Mul(K(), ub)); }

        public Vec3d meanDisp(ModelState ms) { double[] u = nodeDisp(ms); Vec3d r = new Vec3d(); for (int n = 0; n < nodes.Count; n++) r = r + new Vec3d(u[6 * n], u[6 * n + 1], u[6 * n + 2]); return r / nodes.Count; }

        // Splits a line element at distance pos from its first node; the new node and the second part go into the model.
        public virtual Node split(Model m, double pos, double tol) { return null; }

        public override DeepCloneable clone(Dictionary<object, object> map)
        {
            // Shallow copy first; copy() then gives the clone its own lists and arrays.
            Element e = (Element)MemberwiseClone();
            e.copy(this, map);
            return e;
        }

        public virtual void copy(Element o, Dictionary<object, object> map)
        {
            ind_ = o.ind_; split_ind = o.split_ind; active = o.active; soft_killed = o.soft_killed; allow_intersection = o.allow_intersection;
            id_num = o.id_num; nII = (double[])o.nII.Clone(); cs = new CooSys(o.cs);
            // Without a map, the clone refers to the same nodes, section, loads, joints and
            // eccentricities; with one, each of them is replaced through the map.
            Func<DeepCloneable, DeepCloneable> c = x => map == null ? x : dc(x, map);
            nodes = o.nodes.Select(n => (Node)c(n)).ToList();
            crosec = (ElementCroSec)c(o.crosec);
            lcs = o.lcs.Select(l => (LoadCaseElement)c(l)).ToList();
            joints = o.joints.Select(j => (Joint)c(j)).ToList();
            ecce = o.ecce.Select(x => (Eccentricity)c(x)).ToArray();
        }

        // Local element axes turned by alpha (rad) about x: y = Z x x (y = X x x for vertical x), z = x x y.
        public static CooSys lineCooSys(Vec3d x, double alpha)
        {
            x = x.normalized();
            // Near-vertical axes, whose z component exceeds the limit, use X instead of Z so that
            // the cross product does not vanish. Example: x = (1, 0, 0) gives y = Z x X = (0, 1,
            // 0) and z = (0, 0, 1).
            Vec3d y = Math.Abs(x.z) > CooSysConst.instance.limit_parallel ? new Vec3d(1, 0, 0).cross(x).normalized() : new Vec3d(0, 0, 1).cross(x).normalized();
            Vec3d z = x.cross(y);
            double c = Math.Cos(alpha), s = Math.Sin(alpha);
            // alpha turns y about x towards z; alpha = pi/2 makes the old z the new y.
            return new CooSys(x, y * c + z * s);
        }

        // Transformation local -> global of a 6-dof-per-node matrix: Kg = T^T Kl T with T = diag(rows of the axes).
        public static double[,] toGlobal(double[,] kl, CooSys cs)
        {
            int n = kl.GetLength(0);
            double[,] t = new double[n, n], r = new double[n, n];
            // The same 3x3 rotation goes on every block of three dofs, so n must be a multiple of
            // 3 (12 for lines, 18 for triangles).
            for (int b = 0; b < n; b += 3)
                for (int i = 0; i < 3; i++)
                    for (int j = 0; j < 3; j++) t[b + i, b + j] = cs.ax[i][j];
            return Mat.TtAT(kl, t);
        }
    }

    // Elements along a straight line between two nodes.
    public abstract class ElementStraightLine : Element
    {
        public double alpha, bkl_y, bkl_z, bkl_lt;
        /// <summary>
        /// Direction used when the nodes give none, as with coincident nodes.
        /// </summary>
        public Vec3d dir0;

        public double length() { return Vec3d.dist(pos(0), pos(1)); }
        public override double size() { return length(); }
        public override bool openTopology() { return true; }

        public override Vec3d ecc(int i)
        {
            Vec3d e = base.ecc(i);
            // Adds the eccentricity given at this end to that of the section.
            return ecce[i] == null ? e : e + ecce[i].global(cs);
        }

        public override void updateCooSys()
        {
            Vec3d x = pos(1) - pos(0);
            // Coincident nodes give a zero vector, so the stored direction is used instead.
            cs = lineCooSys(x.length2() > 0 ? x : dir0, alpha);
        }

        public override Vec3d pointOnAxis(double p, bool with_ecce)
        {
            Vec3d pt = pos(0) + cs.ax[0] * p;
            if (!with_ecce) return pt;
            double t = length() > 0 ? p / length() : 0;
            // The eccentricity varies linearly from the first end to the second; a zero length
            // uses the first end's.
            return pt + ecc(0) * (1 - t) + ecc(1) * t;
        }

        public abstract double[,] Klocal();
        /// <summary>
        /// Joint condensation in element axes, rotation to global, then eccTransform moves the
        /// stiffness from the axis ends to the nodes as T^T K T.
        /// </summary>
        public override double[,] K() { return Mat.TtAT(toGlobal(Kjoint(out _, out _), cs), eccTransform()); }

        public override double[,] Kg(double[] n)
        {
            // N is the normal force with tension positive, so tension adds stiffness and
            // compression removes it.
            double L = length(), N = n[0];
            double[,] k = new double[12, 12];
            if (this is Beam3D)
            {
                // Geometric stiffness for cubic deflection, times N / (30 L); the four dofs of
                // each plane are the end deflections and rotations.
                double[] b = { 36, 3 * L, -36, 3 * L, 3 * L, 4 * L * L, -3 * L, -L * L, -36, -3 * L, 36, -3 * L, 3 * L, -L * L, -3 * L, 4 * L * L };
                int[] dy = { 1, 5, 7, 11 }, dz = { 2, 4, 8, 10 };
                // The x-z plane uses ry = -w', so its rotation rows and columns change sign.
                double[] sz = { 1, -1, 1, -1 };
                for (int i = 0; i < 4; i++)
                    for (int j = 0; j < 4; j++)
                    {
                        k[dy[i], dy[j]] = N / (30 * L) * b[4 * i + j];
                        k[dz[i], dz[j]] = N / (30 * L) * b[4 * i + j] * sz[i] * sz[j];
                    }
            }
            else if (!(this is Spring3D))
                foreach (int d in new[] { 1, 2 })
                {
                    // Lines other than beams and springs get the string stiffness N / L against
                    // transverse end movement; springs get none.
                    k[d, d] = k[d + 6, d + 6] = N / L; k[d, d + 6] = k[d + 6, d] = -N / L;
                }
            return Mat.TtAT(toGlobal(k, cs), eccTransform());
        }

        // Local stiffness seen from the nodes: an end dof released by a joint is tied to its node by the joint's
        // spring c and condensed out; rec (released x 12) gives the released end displacements from the node side,
        // kbi (released x released) those from loads on the released ends.
        public double[,] Kjoint(out List<int> rel, out double[,] rec) { return Kjoint(out rel, out rec, out _); }

        public double[,] Kjoint(out List<int> rel, out double[,] rec, out double[,] kbi)
        {
            double[,] kl = Klocal();
            rel = new List<int>(); List<double> c = new List<double>();
            foreach (Joint j in joints)
            {
                // A joint not attached to this element gives a negative node index and is skipped;
                // only the six dofs of each end can be released.
                int k = j.nodeInd(this);
                if (k >= 0) foreach (JointDOF d in j.dofs()) if (d.dof_ind < 6) { rel.Add(6 * k + d.dof_ind); c.Add(d.c); }
            }
            rec = kbi = null;
            // Without releases the element stiffness is used as it is, and rec and kbi stay null.
            if (rel.Count == 0) return kl;
            int r = rel.Count, n = 12 + r;
            int[] idx = Enumerable.Range(0, 12).ToArray();
            // Each released end dof is renumbered to an extra dof 12 + j, where the element's
            // stiffness attaches; the node dof keeps only the joint spring.
            for (int j = 0; j < r; j++) idx[rel[j]] = 12 + j;
            double[,] kf = new double[n, n];
            for (int i = 0; i < 12; i++) for (int j = 0; j < 12; j++) kf[idx[i], idx[j]] += kl[i, j];
            double tr = 0;
            for (int i = 0; i < 12; i++) tr += kl[i, i];
            for (int j = 0; j < r; j++)
            {
                int i = rel[j];
                // Joint spring c between node dof i and the released end dof. The tiny share of
                // the trace keeps kbb invertible when c is 0 and the element has no stiffness in
                // that dof, such as a moment release on a truss.
                kf[i, i] += c[j]; kf[12 + j, 12 + j] += c[j] + 1e-12 * tr; kf[i, 12 + j] -= c[j]; kf[12 + j, i] -= c[j];
            }
            // Partition: b are the released end dofs, a the twelve node dofs.
            double[,] kbb = new double[r, r], kba = new double[r, 12];
            for (int a = 0; a < r; a++)
            {
                for (int b = 0; b < r; b++) kbb[a, b] = kf[12 + a, 12 + b];
                for (int b = 0; b < 12; b++) kba[a, b] = kf[12 + a, b];
            }
            kbi = Mat.Inv(kbb);
            // rec = -kbb^-1 kba gives the released end displacements for unit node displacements
            // when no load acts on the released ends.
            rec = Mat.Scale(Mat.Mul(kbi, kba), -1);
            double[,] kc = new double[12, 12];
            for (int i = 0; i < 12; i++)
                for (int j = 0; j < 12; j++)
                {
                    double v = kf[i, j];
                    // Static condensation kc = kaa + kab rec = kaa - kab kbb^-1 kba, the stiffness
                    // as the nodes see it.
                    for (int a = 0; a < r; a++) v += kf[i, 12 + a] * rec[a, j];
                    kc[i, j] = v;
                }
            return kc;
        }

        // Displacements of the axis ends in element axes (12) from the node displacements.
        public double[] localDisp(ModelState ms)
        {
            // Node displacements are first moved to the eccentric axis ends, then each translation
            // or rotation triple is turned into element axes.
            double[] ua = Mat.Mul(eccTransform(), nodeDisp(ms)), r = new double[12];
            for (int b = 0; b < 12; b += 3)
            {
                Vec3d l = cs.toLocal(new Vec3d(ua[b], ua[b + 1], ua[b + 2]));
                r[b] = l.x; r[b + 1] = l.y; r[b + 2] = l.z;
            }
            return r;
        }

        // End displacements and end forces of the element (after the joints) in element axes: the end forces of the solver's
        // state in ms where it holds them (PointState then adds the span loads of its load case), else K d.
        public ElementState stateOf(ModelState ms)
        {
            // A stored state whose load case index is 0 or more counts as solved; otherwise the
            // forces are K d, with no loads.
            ElementState o = ms.elemState(ind_), s = new ElementState(this);
            bool solved = o != null && o.lc >= 0;
            double[] d = localDisp(ms);
            Kjoint(out List<int> rel, out double[,] rec, out double[,] kbi);
            if (rec != null)
            {
                // Released ends follow the nodes through rec, plus kbi times the local end loads
                // of the load case at the released dofs.
                double[] db = Mat.Mul(rec, d), fl = solved ? loadLocal(o.lc, o.nKg) : new double[12];
                for (int j = 0; j < rel.Count; j++) for (int k = 0; k < rel.Count; k++) db[j] += kbi[j, k] * fl[rel[k]];
                // Only the released components are replaced; the others stay as the node side gave
                // them.
                for (int j = 0; j < rel.Count; j++) d[rel[j]] = db[j];
            }
            s.dispNat = d;
            // Uses Klocal, the stiffness before condensation, on the completed end displacements.
            if (!solved) { s.fintNat = Mat.Mul(Klocal(), d); return s; }
            // span is false for springs, so no span loads are added to them.
            s.fintNat = (double[])o.fintNat.Clone(); s.nII = (double[])o.nII.Clone(); s.lc = o.lc; s.nKg = o.nKg; s.span = !(this is Spring3D);
            return s;
        }

        // Sums over the span loads of lc before x of their components (q.x, q.y, q.z, m.x, m.y, m.z) times (x - s)^k / k!, k = 0..3.
        double[,] loadMoments(int lc, double x)
        {
            // Row i is a load component, column k the factor (x - s)^k / k!.
            double[,] r = new double[6, 4];
            lineLoads(lc, x, (s, q, m) =>
            {
                // Only loads strictly before x act on the section at x.
                if (s >= x) return;
                double a = x - s;
                // Example: one load with q.z = 10 at s = 1 and x = 3 gives a = 2, so row 2 gets
                // 10, 20, 20 and 13.33.
                double[] v = { q.x, q.y, q.z, m.x, m.y, m.z }, p = { 1, a, a * a / 2, a * a * a / 6 };
                for (int i = 0; i < 6; i++) for (int k = 0; k < 4; k++) r[i, k] += v[i] * p[k];
            });
            return r;
        }

        // Adds at x the share of the span loads of the state's load case to the section forces f and to the local displacements
        // dl (their deflection between fixed ends: axial, torsion, bending with shear), then the moments of the second order normal
        // force on the deflection relative to the first end (with the imperfections of the load case).
        public void addSpan(ElementState s, double x, double[] dl, double[] f)
        {
            Truss3DCroSec c = crosec as Truss3DCroSec;
            // Only Truss3DCroSec sections get span effects; other sections leave f and dl as they
            // are.
            if (c == null) return;
            double L = length(), E = c.material.E(0), G = c.material.Gip(0);
            double[] sp = spanForces(s.lc, x);
            for (int i = 0; i < 6; i++) f[i] += sp[i];
            double[,] mx = loadMoments(s.lc, x), mL = loadMoments(s.lc, L);
            // Axial displacement between fixed ends: the load's own term minus its linear share x
            // / L of the term at L.
            dl[0] -= (mx[0, 1] - x / L * mL[0, 1]) / (E * c.A);
            if (c is Beam3DCroSecYZSymm b)
            {
                // Torsion is handled the same way with G Ipp.
                dl[3] -= (mx[3, 1] - x / L * mL[3, 1]) / (G * b.Ipp);
                // p = 0: w with q.z, m.y, E Iyy, Az (rotation -w'); p = 1: v with q.y, -m.z, E Izz, Ay (rotation v'). E I w'' = M.
                for (int p = 0; p < 2; p++)
                {
                    int q = 2 - p, m = 4 + p;
                    // g = EI / (G As) is the shear flexibility; a zero shear area gives g = 0,
                    // pure bending.
                    double sg = 1 - 2 * p, EI = E * (p == 0 ? b.Iyy : b.Izz), As = p == 0 ? b.Az : b.Ay, g = As > 0 ? EI / (G * As) : 0;
                    // S combines the force load and the moment load of this plane at degree k.
                    Func<double[,], int, double> S = (a, k) => a[q, k] + sg * a[m, k - 1];
                    // A and B, the constant and linear terms of the moment, come by Cramer's rule
                    // from zero deflection (r2) and zero slope (r1) at x = L; both are zero at x =
                    // 0 by construction.
                    double det = -(L * L * L * L / 12 + g * L * L), r1 = -S(mL, 2), r2 = g * S(mL, 1) - S(mL, 3);
                    double A = (r1 * (L * L * L / 6 - g * L) - L * L / 2 * r2) / det, B = (L * r2 - L * L / 2 * r1) / det;
                    // Deflection from the moment integrated twice, plus the shear term scaled by
                    // g.
                    dl[q] += (S(mx, 3) + A * x * x / 2 + B * x * x * x / 6 - g * (S(mx, 1) + B * x)) / EI;
                    // Rotation from the moment integrated once; sg gives ry = -w' and rz = v'.
                    dl[m] += sg * (S(mx, 2) + A * x + B * x * x / 2) / EI;
                }
            }
            // Without a second order normal force, the span contribution ends here.
            if (s.nKg == 0) return;
            // Deflections relative to the first end.
            double dw = dl[2] - s.dispNat[2], dv = dl[1] - s.dispNat[1];
            foreach (GeometricImperfection g in lcs[s.lc].loads.OfType<GeometricImperfection>())
            {
                // The sway psi0 and bow kappa0 of each imperfection of the load case add to the
                // deflections, with the same sign change between the planes.
                dw -= g.psi0.y * x + g.kappa0.y * (x * x - L * x) / 2; dv += g.psi0.z * x + g.kappa0.z * (x * x - L * x) / 2;
            }
            // Second order moments: the normal force times the deflection.
            f[4] += s.nKg * dw; f[5] += s.nKg * dv;
        }

        public override Vec3d dispAt(ModelState ms, double pos) { return new PointState(pos, this, stateOf(ms), false).dispTransGlobal(); }

        public override CroSecStrain strain(ModelState ms, double pos)
        {
            double[] f = new PointState(pos, this, stateOf(ms), false).f;
            double E = crosec.material == null ? 0 : crosec.material.E(0);
            Beam3DCroSecYZSymm b = crosec as Beam3DCroSecYZSymm;
            Truss3DCroSec t = crosec as Truss3DCroSec;
            // Curvatures My / (E Iyy), Mz / (E Izz) and axial strain N / (E A); a missing section
            // type gives 0 for its component.
            return new CroSecStrain(b == null ? 0 : f[4] / (E * b.Iyy), b == null ? 0 : f[5] / (E * b.Izz), t == null ? 0 : f[0] / (E * t.A));
        }

        /// <summary>
        /// Change of the axial end displacement over the length.
        /// </summary>
        public double axialStrain(ModelState ms) { double[] d = localDisp(ms); return (d[6] - d[0]) / length(); }

        public override Node split(Model m, double p, double tol)
        {
            // A position within tol of an end reuses that end's node and splits nothing.
            if (p <= tol) return nodes[0];
            if (p >= length() - tol) return nodes[1];
            Vec3d x = pointOnAxis(p, false);
            // The new node gets as many load cases as the first node has.
            Node n = new Node(x.x, x.y, x.z, nodes[0].lcs.Count);
            m.add(n);
            return splitAtNode(m, n);
        }

        public Node splitAtNode(Model m, Node n)
        {
            // The clone becomes the second part and this element stays the first; both start as
            // copies of the same element.
            ElementStraightLine e = (ElementStraightLine)clone(null);
            nodes[1] = n; e.nodes[0] = n;
            // Loads are deep-cloned so the two parts do not share load objects.
            e.lcs = lcs.Select(l => (LoadCaseElement)l.deepclone()).ToList();
            m.add(e);
            // Every later piece keeps the index of the first element that was split, not that of
            // its direct parent.
            if (split_ind < 0) split_ind = ind_;
            e.split_ind = split_ind;
            return n;
        }

        // 12x12 transformation of the end displacements of the nodes to those of the (eccentric) axis ends.
        protected double[,] eccTransform()
        {
            double[,] t = new double[12, 12];
            for (int i = 0; i < 12; i++) t[i, i] = 1;
            for (int n = 0; n < 2; n++)
            {
                Vec3d e = ecc(n);
                int b = 6 * n;
                // Axis end translation = node translation + rotation x eccentricity; rotations are
                // unchanged. Example: e = (0, 0, 0.1) and ry = 0.01 add 0.001 to ux.
                t[b + 0, b + 4] = e.z; t[b + 0, b + 5] = -e.y;
                t[b + 1, b + 3] = -e.z; t[b + 1, b + 5] = e.x;
                t[b + 2, b + 3] = e.y; t[b + 2, b + 4] = -e.x;
            }
            return t;
        }
    }

    public class Truss3D : ElementStraightLine
    {
        public Truss3D(Model m, Node n0, Node n1, int crosec_ind, double alpha, int lc_num, double bkl_y, double bkl_z, double bkl_lt)
        {
            nodes.Add(n0); nodes.Add(n1); crosec = m.crosecs[crosec_ind]; this.alpha = alpha; this.bkl_y = bkl_y; this.bkl_z = bkl_z; this.bkl_lt = bkl_lt;
            initLoadCases(lc_num); updateCooSys();
        }

        public override double[,] Klocal()
        {
            Truss3DCroSec c = (Truss3DCroSec)crosec;
            // Axial stiffness EA / L only; all other dofs have none.
            double k = c.material.E(0) * c.A / length();
            double[,] kl = new double[12, 12];
            kl[0, 0] = kl[6, 6] = k; kl[0, 6] = kl[6, 0] = -k;
            return kl;
        }
    }

    // Spatial beam with shear deformation (Timoshenko) and eccentric ends.
    public class Beam3D : ElementStraightLine
    {
        public Beam3D(Model m, Node n0, Node n1, int crosec_ind, double alpha, int lc_num, Eccentricity e0, Eccentricity e1, double bkl_y, double bkl_z, double bkl_lt)
        {
            nodes.Add(n0); nodes.Add(n1); crosec = m.crosecs[crosec_ind]; this.alpha = alpha; ecce[0] = e0; ecce[1] = e1;
            this.bkl_y = bkl_y; this.bkl_z = bkl_z; this.bkl_lt = bkl_lt;
            initLoadCases(lc_num); updateCooSys();
        }

        public override double[,] Klocal()
        {
            Beam3DCroSecYZSymm c = (Beam3DCroSecYZSymm)crosec;
            double L = length(), E = c.material.E(0), G = c.material.Gip(0);
            // Shear parameters phi = 12 E I / (G As L^2); a zero shear area gives 0, the beam
            // without shear deformation.
            double py = c.Ay > 0 ? 12 * E * c.Izz / (G * c.Ay * L * L) : 0, pz = c.Az > 0 ? 12 * E * c.Iyy / (G * c.Az * L * L) : 0;
            double[,] k = new double[12, 12];
            // Writes both symmetric entries, so each coupling is listed once below.
            Action<int, int, double> s = (i, j, v) => { k[i, j] += v; if (i != j) k[j, i] += v; };
            double ea = E * c.A / L, gt = G * c.Ipp / L;
            s(0, 0, ea); s(6, 6, ea); s(0, 6, -ea);
            s(3, 3, gt); s(9, 9, gt); s(3, 9, -gt);
            // bending in x-y (about z): v, rz
            double a = 12 * E * c.Izz / (L * L * L * (1 + py)), b = 6 * E * c.Izz / (L * L * (1 + py));
            double d1 = (4 + py) * E * c.Izz / (L * (1 + py)), d2 = (2 - py) * E * c.Izz / (L * (1 + py));
            s(1, 1, a); s(7, 7, a); s(1, 7, -a); s(1, 5, b); s(1, 11, b); s(7, 5, -b); s(7, 11, -b); s(5, 5, d1); s(11, 11, d1); s(5, 11, d2);
            // bending in x-z (about y): w, ry
            a = 12 * E * c.Iyy / (L * L * L * (1 + pz)); b = 6 * E * c.Iyy / (L * L * (1 + pz));
            d1 = (4 + pz) * E * c.Iyy / (L * (1 + pz)); d2 = (2 - pz) * E * c.Iyy / (L * (1 + pz));
            // The w-ry couplings have the opposite signs of the v-rz ones because ry = -w'.
            s(2, 2, a); s(8, 8, a); s(2, 8, -a); s(2, 4, -b); s(2, 10, -b); s(8, 4, b); s(8, 10, b); s(4, 4, d1); s(10, 10, d1); s(4, 10, d2);
            return k;
        }
    }

    // Spring between two nodes: stiffnesses of its cross section in its local axes (x along dir, turned by alpha).
    public class Spring3D : ElementStraightLine
    {
        public Spring3D(Node n0, Node n1, ElementCroSec c, double x, double y, double z, double alpha)
        {
            nodes.Add(n0); nodes.Add(n1); crosec = c; dir0 = new Vec3d(x, y, z); this.alpha = alpha;
            updateCooSys();
        }

        public Spring3D(Model m, Node n0, Node n1, int crosec_ind, double x, double y, double z, double alpha) : this(n0, n1, m.crosecs[crosec_ind], x, y, z, alpha) { }

        /// <summary>
        /// The given direction takes precedence; only a zero direction falls back to the nodes.
        /// </summary>
        public override void updateCooSys() { cs = lineCooSys(dir0.length2() > 0 ? dir0 : pos(1) - pos(0), alpha); }

        public override double[,] Klocal()
        {
            double[] c = ((Spring3DCroSec)crosec).c;
            double[,] kl = new double[12, 12];
            for (int i = 0; i < 6; i++)
            {
                // Each of the six dofs has its own spring between the two ends, with no coupling.
                kl[i, i] = kl[i + 6, i + 6] = c[i]; kl[i, i + 6] = kl[i + 6, i] = -c[i];
            }
            return kl;
        }
    }

    // Flat triangle: local z = normal (turned towards zdir if given), local x = xdir projected into the plane.
    public abstract class TriElement : Element
    {
        public Vec3d xdir, zdir;
        public Vec3d[] pts;

        protected void init(Vec3d p0, Vec3d p1, Vec3d p2, Vec3d x, Vec3d z)
        {
            pts = new[] { p0, p1, p2 };
            // Without xdir the global X is projected into the plane; without zdir the normal
            // follows the corner order.
            xdir = x == null ? new Vec3d(1, 0, 0) : new Vec3d(x); zdir = z == null ? null : new Vec3d(z);
            updateCooSys();
        }

        /// <summary>
        /// Triangles made only for their orientation have no nodes and use the stored points.
        /// </summary>
        public Vec3d p(int i) { return nodes.Count > 0 ? nodes[i].pos : pts[i]; }
        public override double size() { return 0.5 * (p(1) - p(0)).cross(p(2) - p(0)).length(); }
        public override double characteristicLength() { return Math.Sqrt(size()); }
        public override bool openTopology() { return false; }
        public override List<double> interiorSamplingPoints(int n) { return new List<double> { 0 }; }

        public override void updateCooSys() { cs = triCooSys(p(0), p(1), p(2)); }

        public CooSys triCooSys(Vec3d p0, Vec3d p1, Vec3d p2)
        {
            Vec3d n = (p1 - p0).cross(p2 - p0).normalized();
            // The normal is reversed when it points away from zdir.
            if (zdir != null && n.dot(zdir) < 0) n = -n;
            Vec3d x = xdir - n * xdir.dot(n);
            // An xdir nearly along the normal leaves no usable projection, so the global Y
            // projected into the plane is used.
            if (x.length() < 1e-8 * xdir.length()) x = (new Vec3d(0, 1, 0) - n * n.y);
            return new CooSys(x, n.cross(x));
        }

        public CooSys coosysDisplaced(Vec3d d0, Vec3d d1, Vec3d d2) { return triCooSys(d0, d1, d2); }

        // Geometric stiffness of the membrane forces (nx, ny, nxy) for the deflection normal to the plane.
        public override double[,] Kg(double[] n)
        {
            local2d(out double[] x, out double[] y);
            // a2 is twice the signed area; dividing by it gives the gradients of the linear corner
            // functions.
            double a2 = (x[1] - x[0]) * (y[2] - y[0]) - (x[2] - x[0]) * (y[1] - y[0]);
            double[,] k = new double[18, 18];
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                {
                    double gxi = (y[(i + 1) % 3] - y[(i + 2) % 3]) / a2, gyi = (x[(i + 2) % 3] - x[(i + 1) % 3]) / a2;
                    double gxj = (y[(j + 1) % 3] - y[(j + 2) % 3]) / a2, gyj = (x[(j + 2) % 3] - x[(j + 1) % 3]) / a2;
                    // Only the normal deflection w (dof 6i + 2) gets geometric stiffness: the area
                    // times grad Ni^T [nx nxy; nxy ny] grad Nj.
                    k[6 * i + 2, 6 * j + 2] = 0.5 * Math.Abs(a2) * (gxi * (n[0] * gxj + n[2] * gyj) + gyi * (n[2] * gxj + n[1] * gyj));
                }
            return toGlobal(k, cs);
        }

        // Local plane coordinates of the corners, origin at the first corner.
        protected void local2d(out double[] x, out double[] y)
        {
            x = new double[3]; y = new double[3];
            for (int i = 0; i < 3; i++)
            {
                // Measured from the first corner, so x[0] = y[0] = 0.
                Vec3d l = cs.toLocal(p(i) - p(0));
                x[i] = l.x; y[i] = l.y;
            }
        }

        // Constant-strain membrane part, local dofs (u, v) of the corners as 6x6.
        protected double[,] membrane(double[] Am, out double[,] Bm)
        {
            local2d(out double[] x, out double[] y);
            // Signed, so the strains keep their sign for either corner order; the area factor uses
            // the absolute value.
            double a2 = (x[1] - x[0]) * (y[2] - y[0]) - (x[2] - x[0]) * (y[1] - y[0]);
            Bm = new double[3, 6];
            for (int i = 0; i < 3; i++)
            {
                int j = (i + 1) % 3, k = (i + 2) % 3;
                Bm[0, 2 * i] = (y[j] - y[k]) / a2; Bm[1, 2 * i + 1] = (x[k] - x[j]) / a2;
                Bm[2, 2 * i] = (x[k] - x[j]) / a2; Bm[2, 2 * i + 1] = (y[j] - y[k]) / a2;
            }
            // Area times Bm^T A Bm, with A given row-major.
            return Mat.Scale(Mat.TtAT(Mat.M(Am, 3), Bm), 0.5 * Math.Abs(a2));
        }

        /// <summary>
        /// Positions of u and v of each corner among the 18 dofs; bdof gives those of w, rx and ry.
        /// </summary>
        protected static readonly int[] mdof = { 0, 1, 6, 7, 12, 13 };
        protected static readonly int[] bdof = { 2, 3, 4, 8, 9, 10, 14, 15, 16 };

        // Node displacements in element axes (18).
        public double[] localDisp(ModelState ms)
        {
            double[] u = nodeDisp(ms), r = new double[18];
            for (int b = 0; b < 18; b += 3)
            {
                Vec3d l = cs.toLocal(new Vec3d(u[b], u[b + 1], u[b + 2]));
                r[b] = l.x; r[b + 1] = l.y; r[b + 2] = l.z;
            }
            return r;
        }

        // Membrane strain (eps_x, eps_y, gamma_xy) and curvature at the centre, element axes.
        public override CroSecStrain strain(ModelState ms, double pos) { return strain(ms, 1.0 / 3, 1.0 / 3); }

        // The same at the area coordinates (xi, eta).
        public CroSecStrain strain(ModelState ms, double xi, double eta)
        {
            double[] d = localDisp(ms);
            ((Surface3DCroSec)crosec).ABD(out double[] A, out _, out _, out _);
            membrane(A, out double[,] Bm);
            Vec3d eps = new Vec3d(), kap = new Vec3d();
            for (int i = 0; i < 3; i++) for (int j = 0; j < 6; j++) eps[i] += Bm[i, j] * d[mdof[j]];
            // Membranes have no bending, so their curvature stays zero.
            if (this is TriShell3D)
            {
                local2d(out double[] x, out double[] y);
                double[,] Bb = TriShell3D.Bdkt(x, y, xi, eta);
                for (int i = 0; i < 3; i++) for (int j = 0; j < 9; j++) kap[i] += Bb[i, j] * d[bdof[j]];
            }
            return new CroSecStrain(eps, kap);
        }
    }

    public class TriMembrane3D : TriElement
    {
        public TriMembrane3D(Model m, Node n0, Node n1, Node n2, int crosec_ind, Vec3d x, Vec3d z)
        {
            nodes.AddRange(new[] { n0, n1, n2 }); crosec = m.crosecs[crosec_ind];
            init(n0.pos, n1.pos, n2.pos, x, z);
        }

        public override double[,] K()
        {
            ((Surface3DCroSec)crosec).ABD(out double[] A, out _, out _, out _);
            double[,] km = membrane(A, out _), kl = new double[18, 18];
            for (int i = 0; i < 6; i++) for (int j = 0; j < 6; j++) kl[mdof[i], mdof[j]] = km[i, j];
            return toGlobal(kl, cs);
        }
    }

    // Flat shell: constant-strain membrane, discrete Kirchhoff plate (DKT), membrane-bending coupling of layered sections, weak drilling stiffness.
    public class TriShell3D : TriElement
    {
        public TriShell3D(Model m, Node n0, Node n1, Node n2, int crosec_ind, Vec3d x, Vec3d z)
        {
            nodes.AddRange(new[] { n0, n1, n2 }); crosec = m.crosecs[crosec_ind];
            init(n0.pos, n1.pos, n2.pos, x, z);
        }

        // Orientation only: a triangle through three points.
        public TriShell3D(Vec3d p0, Vec3d p1, Vec3d p2, ElementCroSec c, Vec3d x, Vec3d z) { crosec = c; init(p0, p1, p2, x, z); }

        // The stiffness's integration points (area coordinates, weight 1/3 each): the mid-sides.
        public static readonly double[][] gp = { new[] { 0.5, 0 }, new[] { 0.5, 0.5 }, new[] { 0, 0.5 } };

        // DKT curvature matrix (3x9, dofs w, rx, ry per corner) at the area coordinates (xi, eta).
        public static double[,] Bdkt(double[] x, double[] y, double xi, double eta)
        {
            double x23 = x[1] - x[2], x31 = x[2] - x[0], x12 = x[0] - x[1], y23 = y[1] - y[2], y31 = y[2] - y[0], y12 = y[0] - y[1];
            double[] xs = { x23, x31, x12 }, ys = { y23, y31, y12 }, P = new double[7], q = new double[7], r = new double[7], t = new double[7];
            for (int k = 0; k < 3; k++)
            {
                double l2 = xs[k] * xs[k] + ys[k] * ys[k];
                // Edge coefficients scaled by the squared edge length; entries 4, 5 and 6 belong
                // to the edges 23, 31 and 12.
                P[4 + k] = -6 * xs[k] / l2; t[4 + k] = -6 * ys[k] / l2; q[4 + k] = 3 * xs[k] * ys[k] / l2; r[4 + k] = 3 * ys[k] * ys[k] / l2;
            }
            // a2 is twice the signed area; e and f are the linear terms in xi and eta.
            double a2 = x31 * y12 - x12 * y31, e = 1 - 2 * xi, f = 1 - 2 * eta;
            double[] hxx = { P[6] * e + (P[5] - P[6]) * eta, q[6] * e - (q[5] + q[6]) * eta, -4 + 6 * (xi + eta) + r[6] * e - eta * (r[5] + r[6]),
                -P[6] * e + eta * (P[4] + P[6]), q[6] * e - eta * (q[6] - q[4]), -2 + 6 * xi + r[6] * e + eta * (r[4] - r[6]),
                -eta * (P[5] + P[4]), eta * (q[4] - q[5]), -eta * (r[5] - r[4]) };
            double[] hyx = { t[6] * e + eta * (t[5] - t[6]), 1 + r[6] * e - eta * (r[5] + r[6]), -q[6] * e + eta * (q[5] + q[6]),
                -t[6] * e + eta * (t[4] + t[6]), -1 + r[6] * e + eta * (r[4] - r[6]), -q[6] * e - eta * (q[4] - q[6]),
                -eta * (t[4] + t[5]), eta * (r[4] - r[5]), -eta * (q[4] - q[5]) };
            double[] hxe = { -P[5] * f - xi * (P[6] - P[5]), q[5] * f - xi * (q[5] + q[6]), -4 + 6 * (xi + eta) + r[5] * f - xi * (r[5] + r[6]),
                xi * (P[4] + P[6]), xi * (q[4] - q[6]), -xi * (r[6] - r[4]),
                P[5] * f - xi * (P[4] + P[5]), q[5] * f + xi * (q[4] - q[5]), -2 + 6 * eta + r[5] * f + xi * (r[4] - r[5]) };
            double[] hye = { -t[5] * f - xi * (t[6] - t[5]), 1 + r[5] * f - xi * (r[5] + r[6]), -q[5] * f + xi * (q[5] + q[6]),
                xi * (t[4] + t[6]), xi * (r[4] - r[6]), -xi * (q[4] - q[6]),
                t[5] * f - xi * (t[4] + t[5]), -1 + r[5] * f + xi * (r[4] - r[5]), -q[5] * f - xi * (q[4] - q[5]) };
            double[,] B = new double[3, 9];
            for (int i = 0; i < 9; i++)
            {
                // Curvatures from the derivatives in area coordinates, mapped to x and y.
                B[0, i] = (y31 * hxx[i] + y12 * hxe[i]) / a2;
                B[1, i] = (-x31 * hyx[i] - x12 * hye[i]) / a2;
                B[2, i] = (-x31 * hxx[i] - x12 * hxe[i] + y31 * hyx[i] + y12 * hye[i]) / a2;
            }
            return B;
        }

        public override double[,] K()
        {
            Surface3DCroSec c = (Surface3DCroSec)crosec;
            c.ABD(out double[] A, out double[] B, out double[] D, out _);
            double[,] kl = new double[18, 18];
            membrane(A, out double[,] Bm);
            local2d(out double[] x, out double[] y);
            // Twice the area; a2 / 6 below is a third of the area, the weight of each of the three
            // points.
            double a2 = Math.Abs((x[1] - x[0]) * (y[2] - y[0]) - (x[2] - x[0]) * (y[1] - y[0]));
            double[,] C = new double[6, 6];
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                {
                    // 6x6 section matrix [A B; B D] built from the row-major 3x3 blocks.
                    C[i, j] = A[3 * i + j]; C[i, j + 3] = C[i + 3, j] = B[3 * i + j]; C[i + 3, j + 3] = D[3 * i + j];
                }
            foreach (double[] g in gp)
            {
                double[,] Bb = Bdkt(x, y, g[0], g[1]), Bg = new double[6, 18];
                for (int i = 0; i < 3; i++)
                {
                    for (int j = 0; j < 6; j++) Bg[i, mdof[j]] = Bm[i, j];
                    // Strain rows: membrane strains from the constant Bm, curvatures from DKT at
                    // this point.
                    for (int j = 0; j < 9; j++) Bg[i + 3, bdof[j]] = Bb[i, j];
                }
                double[,] k = Mat.TtAT(C, Bg);
                for (int i = 0; i < 18; i++) for (int j = 0; j < 18; j++) kl[i, j] += k[i, j] * a2 / 6;
            }
            // Drilling stiffness: 1e-4 times the area times the mean of A11 and A22.
            double kd = 1e-4 * 0.5 * a2 * (A[0] + A[4]) / 2;
            // 2 on the diagonal and -1 off it, so rows sum to zero and an equal drilling rotation
            // of all corners costs nothing.
            for (int i = 0; i < 3; i++) for (int j = 0; j < 3; j++) kl[6 * i + 5, 6 * j + 5] += kd * (i == j ? 2 : -1);
            return toGlobal(kl, cs);
        }
    }

    // Dense helpers for the small element matrices.
    public static class Mat
    {
        public static double[,] M(double[] rowMajor, int n)
        {
            double[,] r = new double[n, n];
            for (int i = 0; i < n; i++) for (int j = 0; j < n; j++) r[i, j] = rowMajor[i * n + j];
            return r;
        }

        // T^T A T for A (m x m) and T (m x n).
        public static double[,] TtAT(double[,] a, double[,] t)
        {
            int m = t.GetLength(0), n = t.GetLength(1);
            double[,] at = new double[m, n], r = new double[n, n];
            // Computes at = A T first, then r = T^T at, skipping zero entries.
            for (int i = 0; i < m; i++)
                for (int k = 0; k < m; k++)
                {
                    double v = a[i, k];
                    if (v != 0) for (int j = 0; j < n; j++) at[i, j] += v * t[k, j];
                }
            for (int k = 0; k < m; k++)
                for (int i = 0; i < n; i++)
                {
                    double v = t[k, i];
                    if (v != 0) for (int j = 0; j < n; j++) r[i, j] += v * at[k, j];
                }
            return r;
        }

        public static double[] Mul(double[,] a, double[] v)
        {
            double[] r = new double[a.GetLength(0)];
            for (int i = 0; i < r.Length; i++) for (int j = 0; j < v.Length; j++) r[i] += a[i, j] * v[j];
            return r;
        }

        public static double Dot(double[] a, double[] b) { double s = 0; for (int i = 0; i < a.Length; i++) s += a[i] * b[i]; return s; }

        public static double[,] Mul(double[,] a, double[,] b)
        {
            int n = a.GetLength(0), m = b.GetLength(1), k = b.GetLength(0);
            double[,] r = new double[n, m];
            for (int i = 0; i < n; i++) for (int l = 0; l < k; l++) { double v = a[i, l]; if (v != 0) for (int j = 0; j < m; j++) r[i, j] += v * b[l, j]; }
            return r;
        }

        // Inverse by Gauss-Jordan elimination with pivoting.
        public static double[,] Inv(double[,] a)
        {
            int n = a.GetLength(0);
            // Works on a copy; the same row operations turn the identity r into the inverse.
            double[,] m = (double[,])a.Clone(), r = new double[n, n];
            for (int i = 0; i < n; i++) r[i, i] = 1;
            for (int c = 0; c < n; c++)
            {
                int p = c;
                // Partial pivoting: the row with the largest absolute entry of column c, from row
                // c down.
                for (int i = c + 1; i < n; i++) if (Math.Abs(m[i, c]) > Math.Abs(m[p, c])) p = i;
                for (int j = 0; j < n; j++) { double t = m[c, j]; m[c, j] = m[p, j]; m[p, j] = t; t = r[c, j]; r[c, j] = r[p, j]; r[p, j] = t; }
                double d = m[c, c];
                for (int j = 0; j < n; j++) { m[c, j] /= d; r[c, j] /= d; }
                for (int i = 0; i < n; i++)
                    if (i != c && m[i, c] != 0)
                    {
                        double f = m[i, c];
                        for (int j = 0; j < n; j++) { m[i, j] -= f * m[c, j]; r[i, j] -= f * r[c, j]; }
                    }
            }
            return r;
        }

        public static double[,] Scale(double[,] a, double s)
        {
            // Returns a scaled copy and leaves a unchanged.
            double[,] r = (double[,])a.Clone();
            for (int i = 0; i < r.GetLength(0); i++) for (int j = 0; j < r.GetLength(1); j++) r[i, j] *= s;
            return r;
        }
    }
}
