/*
 * Describes plane-stress materials and how their stress is rated against strength. Per-direction
 * values live in three-slot arrays: IsoMaterial fills every slot with one value, while
 * OrthoMaterial puts direction 1 in slot 0 and direction 2 in slots 1 and 2. stiff builds the
 * plane-stress matrix that stress applies, and utilization turns a stress into a ratio against
 * ft_[0] using the chosen criterion. The signed and comparative variants scale that ratio. clone
 * starts from MemberwiseClone and then replaces each array with a copy.
 */
using System;
using System.Collections.Generic;

namespace feb.kernel
{
    // Materials: plane-stress stiffness and strength criteria. Units kN, m (E, G, f in kN/m2, gamma in kN/m3).
    public partial class Material : DeepCloneable
    {
        /// <summary>
        /// Both constructors cast an int to Crit, so 0 is mises through 5 is mohrcoulomb; mises is
        /// also the default branch in utilization.
        /// </summary>
        public enum Crit { mises, tresca, rankine, tsaiwu, druckerprager, mohrcoulomb }

        public int ind_ = -1;
        /// <summary>
        /// stiff and utilization read slots 0 and 1 only.
        /// </summary>
        public double[] E_ = new double[3], Gip_ = new double[3], Gtr_ = new double[3];
        public double[] ft_ = new double[3], fc_ = new double[3], eps_ = new double[3], alphaT_ = new double[3];
        public double gamma_, nue12_, t12_, f12_;
        public Crit crit;

        public virtual double E(int d) { return E_[d]; }
        public virtual double Gip(int d) { return Gip_[d]; }
        public virtual double Gtr(int d) { return Gtr_[d]; }
        public virtual double ft(int d) { return ft_[d]; }
        public virtual double fc(int d) { return fc_[d]; }
        public virtual double eps(int d) { return eps_[d]; }
        public virtual double alphaT(int d) { return alphaT_[d]; }
        public double gamma() { return gamma_; }
        public double t12() { return t12_; }
        public double f12() { return f12_; }

        // Mohr-Coulomb parameters fitted to ft and fc: friction angle (rad) and cohesion.
        public double phi() { double t = ft_[0], c = Math.Abs(fc_[0]); return Math.Asin((c - t) / (c + t)); }
        /// <summary>
        /// Cohesion from the fitted friction angle; for example ft=1 and fc=-3 give
        /// phi=asin(0.5)=30° and c=1.5/(2·0.866)≈0.866.
        /// </summary>
        public double c() { double p = phi(); return ft_[0] * (1 + Math.Sin(p)) / (2 * Math.Cos(p)); }

        /// <summary>
        /// Model.add passes the material's list position here.
        /// </summary>
        public int ind(int i) { ind_ = i; return ind_; }

        // Plane-stress stiffness in the material axes, row major 3x3 (xx, yy, xy).
        public virtual double[] stiff()
        {
            // n21 follows from symmetry, n21 = n12·E2/E1. For example, n12=0.25 with E1=E2 gives
            // d=0.9375 and Q11=E/0.9375. Shear is uncoupled and uses Gip_[0].
            double e1 = E_[0], e2 = E_[1], n12 = nue12_, n21 = n12 * e2 / e1, d = 1 - n12 * n21;
            return new[] { e1 / d, n12 * e2 / d, 0, n12 * e2 / d, e2 / d, 0, 0, 0, Gip_[0] };
        }

        /// <summary>
        /// Multiplies its input by the stiffness, so it takes strains (xx, yy, engineering shear
        /// xy) and returns stresses.
        /// </summary>
        public Vec3d stress(Vec3d s)
        {
            double[] q = stiff();
            return new Vec3d(q[0] * s.x + q[1] * s.y + q[2] * s.z, q[3] * s.x + q[4] * s.y + q[5] * s.z, q[6] * s.x + q[7] * s.y + q[8] * s.z);
        }

        /// <summary>
        /// Uses Mohr's circle with s1 &gt;= s2; for example (100, 0, 0) gives m=50, r=50, so s1=100
        /// and s2=0.
        /// </summary>
        static void principal(Vec3d s, out double s1, out double s2)
        {
            double m = 0.5 * (s.x + s.y), r = Math.Sqrt(0.25 * (s.x - s.y) * (s.x - s.y) + s.z * s.z);
            s1 = m + r; s2 = m - r;
        }

        /// <summary>
        /// Every branch except Tsai-Wu is scaled so that 1 means reaching ft_[0]; |fc| is used, so
        /// compressive strength may be given with either sign.
        /// </summary>
        public double utilization(Vec3d s)
        {
            double s1, s2, t = ft_[0], c = Math.Abs(fc_[0]);
            principal(s, out s1, out s2);
            // Clipping against zero includes the zero out-of-plane principal stress. For Tresca,
            // (100, 50, 0) gives s1-s2=50 but hi-lo=100, so the result is 100/ft.
            double hi = Math.Max(s1, 0), lo = Math.Min(s2, 0);
            switch (crit)
            {
                case Crit.tresca: return Math.Max(s1 - s2, hi - lo) / t;
                // Tension is rated against t and compression against c; s2=-30 with c=30 gives 1.
                case Crit.rankine: return Math.Max(hi / t, -lo / c);
                case Crit.tsaiwu:
                    {
                        // Returns the raw Tsai-Wu index with its linear terms, so it does not
                        // scale in proportion to the stress. f12_ is the interaction coefficient,
                        // and the direction-2 strengths come from slot 1.
                        double c2 = Math.Abs(fc_[1]), f11 = 1 / (t * c), f22 = 1 / (ft_[1] * c2);
                        double idx = (1 / t - 1 / c) * s.x + (1 / ft_[1] - 1 / c2) * s.y + f11 * s.x * s.x + f22 * s.y * s.y
                            + s.z * s.z / (t12_ * t12_) + 2 * f12_ * Math.Sqrt(f11 * f22) * s.x * s.y;
                        return idx;
                    }
                case Crit.druckerprager:
                    {
                        // With m=c/t, equal strengths (m=1) reduce this to the von Mises value
                        // divided by t.
                        double m = c / t, mis = Math.Sqrt(s.x * s.x - s.x * s.y + s.y * s.y + 3 * s.z * s.z);
                        return ((m - 1) * (s.x + s.y) + (m + 1) * mis) / (2 * m) / t;
                    }
                // Uniaxial tension ft or uniaxial compression -|fc| each gives 1.
                case Crit.mohrcoulomb: return (hi - lo * t / c) / t;
                // The plane-stress von Mises stress divided by ft.
                default: return Math.Sqrt(s.x * s.x - s.x * s.y + s.y * s.y + 3 * s.z * s.z) / t;
            }
        }

        // Sign of the principal stress of largest magnitude: + tension, - compression.
        static double sign(Vec3d s) { double s1, s2; principal(s, out s1, out s2); return Math.Abs(s2) > Math.Abs(s1) ? Math.Sign(s2) : Math.Sign(s1); }

        /// <summary>
        /// For Tsai-Wu this is the index times ft_[0], not a stress in the usual sense.
        /// </summary>
        public double comparative_stress(Vec3d s) { return utilization(s) * ft_[0]; }
        /// <summary>
        /// The sign comes from the principal stress of larger magnitude; a tie takes s1's sign, and
        /// zero stress gives 0.
        /// </summary>
        public double comparative_stress_signed(Vec3d s) { return sign(s) * comparative_stress(s); }
        public double utilization_signed(Vec3d s) { return sign(s) * utilization(s); }

        /// <summary>
        /// Copying each array means a clone shares no array with its source; it returns this so
        /// clone can chain it.
        /// </summary>
        public Material copy(Material o)
        {
            ind_ = o.ind_; gamma_ = o.gamma_; nue12_ = o.nue12_; t12_ = o.t12_; f12_ = o.f12_; crit = o.crit;
            E_ = (double[])o.E_.Clone(); Gip_ = (double[])o.Gip_.Clone(); Gtr_ = (double[])o.Gtr_.Clone(); ft_ = (double[])o.ft_.Clone();
            fc_ = (double[])o.fc_.Clone(); eps_ = (double[])o.eps_.Clone(); alphaT_ = (double[])o.alphaT_.Clone();
            return this;
        }

        public override DeepCloneable clone(Dictionary<object, object> map) { return ((Material)MemberwiseClone()).copy(this); }
    }

    public class IsoMaterial : Material
    {
        /// <summary>
        /// Poisson's ratio follows from nu = E/(2G) - 1; for example E=210000 and G=80769 give
        /// about 0.3. t12 is the von Mises shear strength ft/√3, and f12 stays 0.
        /// </summary>
        public IsoMaterial(double E, double Gip, double Gtr, double gamma, double ft, double fc, int crit, double eps, double alphaT)
        {
            for (int i = 0; i < 3; i++)
            {
                E_[i] = E; Gip_[i] = Gip; Gtr_[i] = Gtr; ft_[i] = ft; fc_[i] = fc; eps_[i] = eps; alphaT_[i] = alphaT;
            }
            gamma_ = gamma; nue12_ = 0.5 * E / Gip - 1; t12_ = ft / Math.Sqrt(3); this.crit = (Crit)crit;
        }
    }

    public class OrthoMaterial : Material
    {
        public OrthoMaterial(double E1, double E2, double G12, double nue12, double G31, double G32, double gamma, double ft1, double ft2,
            double fc1, double fc2, double t12, double f12, int crit, double eps1, double eps2, double alphaT1, double alphaT2)
        {
            // Direction 2 is repeated into slot 2.
            E_ = new[] { E1, E2, E2 }; Gip_ = new[] { G12, G12, G12 }; Gtr_ = new[] { G31, G32, G32 };
            ft_ = new[] { ft1, ft2, ft2 }; fc_ = new[] { fc1, fc2, fc2 }; eps_ = new[] { eps1, eps2, eps2 }; alphaT_ = new[] { alphaT1, alphaT2, alphaT2 };
            gamma_ = gamma; nue12_ = nue12; t12_ = t12; f12_ = f12; this.crit = (Crit)crit;
        }
    }
}
