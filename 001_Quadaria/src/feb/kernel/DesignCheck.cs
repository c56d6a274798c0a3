using System;
using System.Collections.Generic;
using System.Linq;
using MathNet.Numerics.LinearAlgebra;

namespace feb.kernel
{
    /// <summary>
    /// Kernel: EN 1993-1-1 checks of beam and shell sections and the records of their utilization and calculation values.
    /// Shares of N, My, Mz in a bending interaction (EN 1993-1-1 6.2.1 / 6.3.3).
    /// </summary>
    public class UtilBendingBeam
    {
        public double fac_N, fac_My, fac_Mz;
        public double util() { return fac_N + fac_My + fac_Mz; }
        public UtilBendingBeam copy(UtilBendingBeam o) { fac_N = o.fac_N; fac_My = o.fac_My; fac_Mz = o.fac_Mz; return this; }
    }

    // Shares of the shear forces and the torsional moment.
    public class UtilShearBeam
    {
        public double fac_Vy, fac_Vz, fac_Mt;
        public double util() { return Math.Max(fac_Vy, fac_Vz) + fac_Mt; }
        public UtilShearBeam copy(UtilShearBeam o) { fac_Vy = o.fac_Vy; fac_Vz = o.fac_Vz; fac_Mt = o.fac_Mt; return this; }
    }

    // Extreme normal stresses and the largest shear stress of a section (kN/m2).
    public class StressesBeam
    {
        public double sig_xx_max, sig_xx_min, tau_max;
        public StressesBeam copy(StressesBeam o) { sig_xx_max = o.sig_xx_max; sig_xx_min = o.sig_xx_min; tau_max = o.tau_max; return this; }
    }

    // The utilizations of the governing check: bending about y and z (with buckling), shear, the cross section itself.
    public class UtilDetailsEC3
    {
        public UtilBendingBeam bending_Y = new UtilBendingBeam(), bending_Z = new UtilBendingBeam();
        public UtilShearBeam shear = new UtilShearBeam();
        public StressesBeam stresses = new StressesBeam();
        public double crosec;

        public double util() { return Math.Max(Math.Max(bending_Y.util(), bending_Z.util()), Math.Max(shear.util(), crosec)); }

        public UtilDetailsEC3 copy(UtilDetailsEC3 o)
        {
            bending_Y.copy(o.bending_Y); bending_Z.copy(o.bending_Z); shear.copy(o.shear); stresses.copy(o.stresses); crosec = o.crosec;
            return this;
        }
    }

    // Values of the governing check: class, design resistances, critical forces, moment factors, reductions, interaction factors.
    public class CalcDetailsEC3
    {
        public int crosec_class, sample_point_ind;
        public double N_Rd, Vy_Rd, Vz_Rd, Mt_Rd, My_Rd, Mz_Rd, Mcr, Ncr_y, Ncr_z, psi_y, Cmy, Cmz, CmLT, chi_y, chi_z, chi_LT_mod, kyy, kzz, kyz, kzy;
        public CalcDetailsEC3 copy(CalcDetailsEC3 o) { foreach (var f in typeof(CalcDetailsEC3).GetFields()) f.SetValue(this, f.GetValue(o)); return this; }
    }

    // Settings of an EC3 check: partial factors, buckling lengths (y, z, lateral torsional; null: no stability checks),
    // plastic or elastic resistances, sway frame, height of the load above the shear centre, epsilon, simplified (no
    // lateral torsional buckling, interaction factors 1).
    public class EC3Params
    {
        public double gm0 = 1, gm1 = 1, zg, eps;
        public double[] bkl;
        public bool plastic, sway, simplified;
        public EC3Params dup() { return (EC3Params)MemberwiseClone(); }
    }

    // Checks after EN 1993-1-1 for beams and (von Mises / plastic) for shells. Units kN, m.
    public static class EC3
    {
        // Reduction factor of a buckling curve with imperfection factor alpha.
        public static double chi(double lam, double alpha, double lam0 = 0.2, double beta = 1)
        {
            if (lam <= lam0) return 1;
            double phi = 0.5 * (1 + alpha * (lam - lam0) + beta * lam * lam);
            return Math.Min(1, 1 / (phi + Math.Sqrt(Math.Max(0, phi * phi - beta * lam * lam))));
        }

        // Ratio of the smaller to the larger end moment (1 if both vanish).
        static double psi(double m0, double m1)
        {
            if (Math.Abs(m0) < 1e-12 && Math.Abs(m1) < 1e-12) return 1;
            return Math.Abs(m0) >= Math.Abs(m1) ? m1 / m0 : m0 / m1;
        }

        // Equivalent moment factor (EN 1993-1-1 table B.3): linear moment, or 0.95 where loads between the ends govern.
        static double Cm(double m0, double m1, double mmax)
        {
            return mmax > 1.01 * Math.Max(Math.Abs(m0), Math.Abs(m1)) ? 0.95 : Math.Max(0.4, 0.6 + 0.4 * psi(m0, m1));
        }

        // Beam (or truss) check for the force samples (per load case) of one element. Fills util and calc with the governing
        // sample and returns its utilization.
        public static double checkBeam(Truss3DCroSec c, List<double[]>[] forces, EC3Params p, UtilDetailsEC3 util, CalcDetailsEC3 calc)
        {
            Beam3DCroSecYZSymm b = c as Beam3DCroSecYZSymm;
            Material m = c.material;
            double fy = m.ft(0), E = m.E(0), G = m.Gip(0), eps = p.eps > 0 ? p.eps : Math.Sqrt(235000 / fy), s3 = Math.Sqrt(3), pi2 = Math.PI * Math.PI;
            double A = c.A, Iy = b?.Iyy ?? 0, Iz = b?.Izz ?? 0;
            double best = -1;
            UtilDetailsEC3 u = new UtilDetailsEC3();
            CalcDetailsEC3 d = new CalcDetailsEC3();
            foreach (List<double[]> s in forces)
            {
                if (s.Count == 0) continue;
                int n = s.Count;
                double Nc = Math.Max(0, s.Max(f => -f[0])), MyMax = s.Max(f => Math.Abs(f[4])), MzMax = s.Max(f => Math.Abs(f[5]));
                int cls = b == null ? 1 : b.croSecClass(Nc, MyMax, MzMax, eps);
                bool pl = p.plastic && cls <= 2;
                double Wy = b == null ? 0 : pl ? b.Wply() : b.Wely_min_abs(), Wz = b == null ? 0 : pl ? b.Wplz() : b.Welz_min_abs();
                double NRk = A * fy, MyRk = Wy * fy, MzRk = Wz * fy;
                d.crosec_class = cls;
                d.N_Rd = NRk / p.gm0; d.My_Rd = MyRk / p.gm0; d.Mz_Rd = MzRk / p.gm0;
                d.Vy_Rd = (b != null && b.Ay > 0 ? b.Ay : A) * fy / (s3 * p.gm0);
                d.Vz_Rd = (b != null && b.Az > 0 ? b.Az : A) * fy / (s3 * p.gm0);
                d.Mt_Rd = b == null ? 0 : b.Wt() * fy / (s3 * p.gm0);
                d.psi_y = psi(s[0][4], s[n - 1][4]);
                d.Cmy = p.simplified ? 1 : p.sway ? 0.9 : Cm(s[0][4], s[n - 1][4], MyMax);
                d.Cmz = p.simplified ? 1 : p.sway ? 0.9 : Cm(s[0][5], s[n - 1][5], MzMax);
                d.CmLT = p.simplified ? 1 : Cm(s[0][4], s[n - 1][4], MyMax);
                d.chi_y = d.chi_z = d.chi_LT_mod = 1; d.Ncr_y = d.Ncr_z = d.Mcr = 0; d.kyy = d.kzz = d.kyz = d.kzy = 0;

                // stability (6.3): flexural buckling, lateral torsional buckling, interaction (annex B)
                bool stab = p.bkl != null && b != null, ltb = false;
                UtilBendingBeam sy = null, sz = null;
                if (stab)
                {
                    double Ly = p.bkl[0], Lz = p.bkl[1], Llt = p.bkl[2], lamY = 0, lamZ = 0;
                    if (Ly > 0 && Iy > 0) { d.Ncr_y = pi2 * E * Iy / (Ly * Ly); lamY = Math.Sqrt(NRk / d.Ncr_y); d.chi_y = chi(lamY, b.alpha_y > 0 ? b.alpha_y : 0.49); }
                    if (Lz > 0 && Iz > 0) { d.Ncr_z = pi2 * E * Iz / (Lz * Lz); lamZ = Math.Sqrt(NRk / d.Ncr_z); d.chi_z = chi(lamZ, b.alpha_z > 0 ? b.alpha_z : 0.49); }
                    if (!p.simplified && Llt > 0 && Iz > 0 && Iz < Iy && !b.isHollow() && !b.isCircular() && MyRk > 0)
                    {
                        double ps = d.psi_y, C1 = Math.Min(2.7, Math.Max(1, 1.88 - 1.4 * ps + 0.52 * ps * ps)), C2zg = 0.5 * (p.zg != 0 ? p.zg : b.zg);
                        d.Mcr = C1 * pi2 * E * Iz / (Llt * Llt) * (Math.Sqrt(b.Cw / Iz + Llt * Llt * G * b.Ipp / (pi2 * E * Iz) + C2zg * C2zg) - C2zg);
                        double lamLT = Math.Sqrt(MyRk / d.Mcr), aLT = b.alpha_LT > 0 ? b.alpha_LT : 0.49;
                        double chiLT = b.isIProfile() ? Math.Min(chi(lamLT, aLT, 0.4, 0.75), 1 / (lamLT * lamLT)) : chi(lamLT, aLT);
                        double kc = 1 / (1.33 - 0.33 * ps), f = Math.Min(1, 1 - 0.5 * (1 - kc) * (1 - 2 * Math.Pow(lamLT - 0.8, 2)));
                        d.chi_LT_mod = Math.Min(1, Math.Min(chiLT / f, b.isIProfile() ? 1 / (lamLT * lamLT) : 1));
                        ltb = d.chi_LT_mod < 1;
                    }
                    if (Nc > 0 || ltb)
                    {
                        double nY = Nc / (d.chi_y * NRk / p.gm1), nZ = Nc / (d.chi_z * NRk / p.gm1), cl = d.CmLT - 0.25;
                        if (p.simplified) { d.kyy = d.kzz = d.kyz = d.kzy = 1; }
                        else if (pl)
                        {
                            d.kyy = d.Cmy * Math.Min(1 + (lamY - 0.2) * nY, 1 + 0.8 * nY);
                            d.kzz = b.isIProfile() ? d.Cmz * Math.Min(1 + (2 * lamZ - 0.6) * nZ, 1 + 1.4 * nZ) : d.Cmz * Math.Min(1 + (lamZ - 0.2) * nZ, 1 + 0.8 * nZ);
                            d.kyz = 0.6 * d.kzz;
                            d.kzy = !ltb ? 0.6 * d.kyy : lamZ < 0.4 ? Math.Min(0.6 + lamZ, 1 - 0.1 * lamZ * nZ / cl) : Math.Max(1 - 0.1 * lamZ * nZ / cl, 1 - 0.1 * nZ / cl);
                        }
                        else
                        {
                            d.kyy = d.Cmy * Math.Min(1 + 0.6 * lamY * nY, 1 + 0.6 * nY);
                            d.kzz = d.Cmz * Math.Min(1 + 0.6 * lamZ * nZ, 1 + 0.6 * nZ);
                            d.kyz = d.kzz;
                            d.kzy = !ltb ? 0.8 * d.kyy : Math.Max(1 - 0.05 * lamZ * nZ / cl, 1 - 0.05 * nZ / cl);
                        }
                        double MyB = d.chi_LT_mod * MyRk / p.gm1, MzB = MzRk / p.gm1;
                        sy = new UtilBendingBeam { fac_N = nY, fac_My = MyB > 0 ? d.kyy * MyMax / MyB : 0, fac_Mz = MzB > 0 ? d.kyz * MzMax / MzB : 0 };
                        sz = new UtilBendingBeam { fac_N = nZ, fac_My = MyB > 0 ? d.kzy * MyMax / MyB : 0, fac_Mz = MzB > 0 ? d.kzz * MzMax / MzB : 0 };
                    }
                }

                // cross section (6.2) at each sample: elastic von Mises or plastic interaction, shear and torsion
                for (int j = 0; j < n; j++)
                {
                    double[] f = s[j];
                    double N = f[0], Vy = f[1], Vz = f[2], Mt = f[3], My = f[4], Mz = f[5];
                    double smax = N / A, smin = N / A, tau = 0;
                    if (b != null)
                    {
                        double sn = b.Wely_neg != 0 ? -My / b.Wely_neg : 0, sp = b.Wely_pos != 0 ? -My / b.Wely_pos : 0, szz = b.Welz != 0 ? Math.Abs(Mz / b.Welz) : 0;
                        smax += Math.Max(sn, sp) + szz; smin += Math.Min(sn, sp) - szz;
                        double tt = b.Wt() > 0 ? Math.Abs(Mt) / b.Wt() : 0;
                        tau = Math.Max(Math.Abs(Vy) / (b.Ay > 0 ? b.Ay : A), Math.Abs(Vz) / (b.Az > 0 ? b.Az : A)) + tt;
                    }
                    UtilBendingBeam cs = new UtilBendingBeam { fac_N = Math.Abs(N) / d.N_Rd, fac_My = d.My_Rd > 0 ? Math.Abs(My) / d.My_Rd : 0, fac_Mz = d.Mz_Rd > 0 ? Math.Abs(Mz) / d.Mz_Rd : 0 };
                    double sv = Math.Max(Math.Abs(smax), Math.Abs(smin));
                    u.crosec = pl ? cs.util() : Math.Sqrt(sv * sv + 3 * tau * tau) / (fy / p.gm0);
                    u.shear.fac_Vy = Math.Abs(Vy) / d.Vy_Rd; u.shear.fac_Vz = Math.Abs(Vz) / d.Vz_Rd; u.shear.fac_Mt = d.Mt_Rd > 0 ? Math.Abs(Mt) / d.Mt_Rd : 0;
                    u.bending_Y.copy(sy ?? cs); u.bending_Z.copy(sz ?? cs);
                    u.stresses.sig_xx_max = smax; u.stresses.sig_xx_min = smin; u.stresses.tau_max = tau;
                    // the largest utilization governs; among equal ones (stability) the largest cross-section utilization
                    if (u.util() > best + 1e-12 || u.util() > best - 1e-12 && u.crosec > util.crosec) { best = Math.Max(best, u.util()); util.copy(u); d.sample_point_ind = j; calc.copy(d); }
                }
            }
            return Math.Max(0, best);
        }

        // The stiffness [A B; B D] (6x6) of a shell section: (n, m) = ABD (eps, kapa).
        static Matrix<double> abd(Surface3DCroSec c)
        {
            c.ABD(out double[] A, out double[] B, out double[] D, out _);
            return Matrix<double>.Build.Dense(6, 6, (i, j) => (i < 3 == j < 3 ? (i < 3 ? A : D) : B)[3 * (i % 3) + j % 3]);
        }

        // Section forces of a shell sample: membrane forces n (3) and moments m (3) per unit width from the strains of section c.
        public static double[] resultants(Surface3DCroSec c, CroSecStrain s)
        {
            return (abd(c) * Vector<double>.Build.DenseOfArray(new[] { s.eps.x, s.eps.y, s.eps.z, s.kapa.x, s.kapa.y, s.kapa.z })).ToArray();
        }

        static double mises(Vec3d s) { return Math.Sqrt(Math.Max(0, s.x * s.x - s.x * s.y + s.y * s.y + 3 * s.z * s.z)); }

        // Shell check of section c with the section forces (n, m per unit width) of the samples: elastic, the strength
        // criterion of each layer's material at its faces under the strains of c (least-squares for a section without
        // bending stiffness); plastic, the load factor of the interaction (n/npl)^2 + m/mpl = 1 of the whole thickness with
        // von Mises resultants.
        public static double checkShell(Surface3DCroSec c, List<double[]>[] forces, bool plastic, double gm0)
        {
            double best = 0;
            Matrix<double> flex = plastic ? null : abd(c).PseudoInverse();
            foreach (List<double[]> s in forces)
                foreach (double[] f in s)
                {
                    if (plastic)
                    {
                        double h = c.layers.Sum(l => l.h), fy = c.material.ft(0) / gm0;
                        double nr = mises(new Vec3d(f[0], f[1], f[2])) / (fy * h), mr = mises(new Vec3d(f[3], f[4], f[5])) / (fy * h * h / 4);
                        best = Math.Max(best, 0.5 * (mr + Math.Sqrt(mr * mr + 4 * nr * nr)));
                        continue;
                    }
                    double[] e = (flex * Vector<double>.Build.DenseOfArray(f)).ToArray();
                    CroSecStrain st = new CroSecStrain(new Vec3d(e[0], e[1], e[2]), new Vec3d(e[3], e[4], e[5]));
                    foreach (Surface3DCroSecLayer l in c.layers)
                        foreach (double z in new[] { l.ecc - 0.5 * l.h, l.ecc + 0.5 * l.h })
                            best = Math.Max(best, l.material.utilization(l.material.stress(st.strainAt(z))) * gm0);
                }
            return best;
        }
    }
}
