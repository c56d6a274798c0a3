/*
 * Designs the reinforcement of shells. RCOptiShell collects the faces of each shell whose kernel
 * section fits the five-layer pattern and passes them, as one RCShellDesign, to the kernel through
 * a handle pointer. Afterwards it copies the resulting reinforcement thicknesses back into cloned
 * Quadaria sections. Each time the kernel calls optimize, RCShellDesign turns the collected forces
 * of every face into a required steel thickness per reinforcement layer, and it records the faces
 * whose concrete strut force exceeds the limit. build must run before nConcreteCrushed, reinfMass
 * or update, because they read the design and the face lists it creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quadaria.CrossSections;
using Quadaria.Elements;
using Quadaria.Utilities;
using K = feb.kernel;
using Model = Quadaria.Models.Model;

namespace Quadaria.Algorithms
{
    /// <summary>
    /// Reinforcement design of shells: sandwich model with the yield conditions of orthogonal reinforcement (k = 1) per cover layer.
    /// </summary>
    public abstract class RCOptiElement
    {
        /// <summary>
        /// Filled only by RCOptiShell.build, with a single entry.
        /// </summary>
        protected readonly List<feb.CSOptiElement> feb_elems_ = new List<feb.CSOptiElement>();

        public IEnumerable<feb.CSOptiElement> feb_rc_opti_elems => feb_elems_;

        public abstract int nConcreteCrushed();

        public abstract double reinfMass();

        public abstract void update(Model model);
    }

    // Shells designed together (one reinforcement for all faces) or one shell designed face by face.
    public class RCOptiShell : RCOptiElement
    {
        private readonly List<ModelMembrane> elems_;
        /// <summary>
        /// One list per shell in mesh face order; a rejected face is kept as null so face index f
        /// still matches the section data index f.
        /// </summary>
        private readonly List<List<K.TriElement>> faces_ = new List<List<K.TriElement>>();
        private RCShellDesign design_;

        public RCOptiShell(List<ModelMembrane> elems)
        {
            elems_ = elems;
        }

        // Returns 1 if a face's section is not a concrete layer with four reinforcement layers at 0, 90, 90 and 0 degrees;
        // such faces keep their section.
        public int build(feb.Model febmodel, bool grouped, double util_target, double gamma_mc, double gamma_ms)
        {
            int err = 0;
            foreach (var m in elems_)
            {
                var mesh = K.Handles.Get<K.ShellMesh>(feb.ShellMesh.getCPtr(m.feMesh(febmodel)).Handle);
                // Faces whose section fails valid become null here and are left out of the design.
                var faces = mesh.elems.Select(e => RCShellDesign.valid(e.crosec as K.Surface3DCroSec) ? e : null).ToList();
                // Any rejected face in any shell makes build return 1, but the valid faces are
                // still designed.
                if (faces.Contains(null))
                    err = 1;
                faces_.Add(faces);
            }
            // Only non-null faces reach the design, so grouping with grouped applies across all
            // shells of this entry.
            design_ = new RCShellDesign(faces_.SelectMany(f => f).Where(e => e != null), grouped, util_target, gamma_mc, gamma_ms);
            feb_elems_.Add(new feb.CSOptiElement(K.Handles.Ptr(design_), true));
            return err;
        }

        public override int nConcreteCrushed()
        {
            // Counts the faces flagged in the last optimize call; the set is cleared at the start
            // of each call.
            return design_.crushed.Count;
        }

        public override double reinfMass()
        {
            // Face size times the thickness and material gamma of layers 1 to 4; the concrete
            // layer 0 is skipped, and force2mass turns the resulting weight into a mass.
            double weight = design_.elems.Sum(e => e.size() * ((K.Surface3DCroSec)e.crosec).layers.Skip(1).Sum(l => l.h * l.material.gamma()));
            return UnitsConversionFactory.Conv().force2mass().toBase(weight);
        }

        public override void update(Model model)
        {
            for (int i = 0; i < elems_.Count; i++)
            {
                // A shell with no valid face keeps its section and element unchanged.
                if (faces_[i].All(f => f == null))
                    continue;
                var orig = (CroSec_Shell)elems_[i].crosec;
                var crosec = (CroSec_Shell)orig.Clone();
                for (int f = 0; f < faces_[i].Count; f++)
                {
                    if (faces_[i][f] == null)
                        continue;
                    var data = orig.elem_crosecs[f].deepClone();
                    var layers = ((K.Surface3DCroSec)faces_[i][f].crosec).layers;
                    // Starts at 1 so the concrete layer keeps its height; layer j here matches
                    // layer j of the kernel section, as valid requires five layers.
                    for (int j = 1; j < data.layers.Count; j++)
                        data.layers[j].height = layers[j].h;
                    crosec.setCroSecElementData(f, data);
                }
                ModelElement e = elems_[i].Clone();
                e.crosec = crosec;
                model.elems[e.ind] = e;
                model.crosecs.Add(crosec);
            }
        }
    }

    // Kernel side: the membrane forces n and moments m of the last analysis (the collected shell samples) are split
    // onto a top and a bottom cover layer at the reinforcement levels; each layer needs steel nx + |nxy|, ny + |nxy| (or
    // the compression-field variants) and its concrete carries the strut force, checked against fcd times the cover thickness.
    public class RCShellDesign : K.CSOptiElement
    {
        private readonly bool uniform_;
        private readonly double gamma_mc_, gamma_ms_;
        /// <summary>
        /// Faces whose strut force exceeded the limit in any sample during the last optimize call.
        /// </summary>
        public readonly HashSet<K.Element> crushed = new HashSet<K.Element>();

        public RCShellDesign(IEnumerable<K.TriElement> faces, bool uniform, double util_target, double gamma_mc, double gamma_ms)
        {
            elems = faces.Cast<K.Element>().ToList();
            uniform_ = uniform;
            target = util_target;
            gamma_mc_ = gamma_mc;
            gamma_ms_ = gamma_ms;
        }

        public static bool valid(K.Surface3DCroSec c)
        {
            // Layer 0 must be the only bending layer (the concrete); layers 1 to 4 carry membrane
            // force only.
            if (c == null || c.layers.Count != 5 || !c.layers[0].bending || c.layers.Skip(1).Any(l => l.bending))
                return false;
            var L = c.layers;
            // Comparing the sine with zero accepts angles that differ by a multiple of pi, so a
            // layer at 180 degrees counts as parallel.
            Func<int, double, bool> dir = (j, d) => Math.Abs(Math.Sin(L[j].angle - L[1].angle - d)) < 1e-6;
            // Layers 2 and 3 run at right angles to layer 1 and layer 4 parallel to it; each
            // parallel pair needs two different eccentricities so a top and a bottom layer can be
            // told apart.
            return dir(2, 0.5 * Math.PI) && dir(3, 0.5 * Math.PI) && dir(4, 0) && L[1].ecc != L[4].ecc && L[2].ecc != L[3].ecc;
        }

        public override void optimize(K.CSForceCollection a, int[] n_changes, int[] n_insufficient)
        {
            crushed.Clear();
            changed = false;
            if (elems.Count == 0)
                return;
            List<double[]> req = elems.Select(e => required(e, a.forces(e))).ToList();
            if (uniform_)
            {
                // With uniform_, every face gets the largest requirement of each layer over all
                // faces.
                double[] max = Enumerable.Range(0, 4).Select(j => req.Max(r => r[j])).ToArray();
                req = req.Select(r => max).ToList();
            }
            for (int i = 0; i < elems.Count; i++)
            {
                var c = (K.Surface3DCroSec)elems[i].crosec;
                // A face whose four thicknesses already match within 1e-12 gets no new section and
                // does not set changed.
                if (Enumerable.Range(0, 4).All(j => Math.Abs(c.layers[j + 1].h - req[i][j]) < 1e-12))
                    continue;
                var s = new K.Surface3DCroSec();
                s.copy(c, null);
                s.layers = c.layers.Select((l, j) => new K.Surface3DCroSecLayer(l.material, j == 0 ? l.h : req[i][j - 1], l.bending, l.ecc, l.angle)).ToList();
                elems[i].crosec = s;
                changed = true;
            }
            // n_changes rises by at most one per call, however many faces changed.
            if (changed && n_changes != null)
                n_changes[0]++;
            // With uniform_, any number of crushed faces counts as one insufficient entry.
            if (n_insufficient != null)
                n_insufficient[0] += uniform_ ? Math.Min(1, crushed.Count) : crushed.Count;
        }

        // Smeared steel (m2/m) of the layers 1 to 4 for all samples of a face.
        private double[] required(K.Element e, List<double[]>[] forces)
        {
            var L = ((K.Surface3DCroSec)e.crosec).layers;
            // tx and ty are the x and y layers with the larger eccentricity; 5 - index gives the
            // partner, mapping 1 to 4 and 2 to 3.
            int tx = L[1].ecc > L[4].ecc ? 1 : 4, ty = L[2].ecc > L[3].ecc ? 2 : 3;
            int[] top = { tx, ty }, bot = { 5 - tx, 5 - ty };
            // z is the lever arm between the mean levels of the two pairs of layers.
            double et = 0.5 * (L[tx].ecc + L[ty].ecc), eb = 0.5 * (L[5 - tx].ecc + L[5 - ty].ecc), z = et - eb;
            double tc = L[0].h - Math.Abs(z), fcd = target * Math.Abs(L[0].material.fc(0)) / gamma_mc_;
            // The reinforcement axes follow the angle of layer 1.
            double co = Math.Cos(L[1].angle), si = Math.Sin(L[1].angle);
            var r = new double[4];
            foreach (List<double[]> samples in forces)
                foreach (double[] f in samples)
                {
                    for (int side = 0; side < 2; side++)
                    {
                        var nl = new double[3];
                        for (int i = 0; i < 3; i++)
                            nl[i] = side == 0 ? (f[3 + i] - f[i] * eb) / z : (f[i] * et - f[3 + i]) / z;
                        // Rotates the layer forces into the reinforcement axes.
                        double nx = nl[0] * co * co + nl[1] * si * si + 2 * nl[2] * si * co;
                        double ny = nl[0] * si * si + nl[1] * co * co - 2 * nl[2] * si * co;
                        double nxy = (nl[1] - nl[0]) * si * co + nl[2] * (co * co - si * si);
                        sandwich(nx, ny, nxy, out double fx, out double fy, out double fc);
                        int[] lay = side == 0 ? top : bot;
                        // Required thickness is the steel force over the design yield stress,
                        // scaled by the utilisation target.
                        r[lay[0] - 1] = Math.Max(r[lay[0] - 1], fx / (target * L[lay[0]].material.ft(0) / gamma_ms_));
                        r[lay[1] - 1] = Math.Max(r[lay[1] - 1], fy / (target * L[lay[1]].material.ft(0) / gamma_ms_));
                        if (fc > fcd * tc * (1 + 1e-9))
                            crushed.Add(e);
                    }
                }
            return r;
        }

        // Yield conditions of a layer with orthogonal reinforcement (tension positive): steel forces fx, fy and strut force fc.
        private static void sandwich(double nx, double ny, double nxy, out double fx, out double fy, out double fc)
        {
            // Example: nx = 100, ny = -20, nxy = 30 gives fx = 130, fy = 10, fc = 60.
            double t = Math.Abs(nxy);
            fx = nx + t;
            fy = ny + t;
            fc = 2 * t;
            // The x steel would be compressed, so it is dropped and the strut angle changes; fx <
            // 0 means nx < -|nxy|, so -nx is positive.
            if (fx < 0)
            {
                fx = 0;
                fy = ny + nxy * nxy / -nx;
                fc = -nx + nxy * nxy / -nx;
            }
            else if (fy < 0)
            {
                // Example: nx = 100, ny = -50, nxy = 30 first gives fy = -20, then fy = 0, fx =
                // 100 + 900/50 = 118, fc = 50 + 18 = 68.
                fy = 0;
                fx = nx + nxy * nxy / -ny;
                fc = -ny + nxy * nxy / -ny;
            }
            // If either steel force is still negative, no steel is needed, and the concrete
            // carries the larger compressive principal force.
            if (fx < 0 || fy < 0)
            {
                // Example: nx = -100, ny = -50, nxy = 10 gives mid = -75, rad ≈ 26.93 and fc ≈
                // 101.93.
                double mid = 0.5 * (nx + ny), rad = Math.Sqrt(0.25 * (nx - ny) * (nx - ny) + nxy * nxy);
                fx = fy = 0;
                fc = Math.Max(0, rad - mid);
            }
        }
    }
}
