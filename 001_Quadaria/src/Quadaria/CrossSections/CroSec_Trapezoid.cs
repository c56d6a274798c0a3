/*
 * Computes the properties of a solid trapezoid whose width runs linearly from lf_width at z = 0 to
 * uf_width at z = h. It then passes them to the kernel as a feb.Beam3DCroSecZSymm.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using Quadaria.Materials;
using Model = Quadaria.Models.Model;

namespace Quadaria.CrossSections
{
    /// <summary>
    /// Solid trapezoid of given height and upper/lower width (dims as for the box, thicknesses zero).
    /// </summary>
    [Serializable]
    public class CroSec_Trapezoid : CroSec_Box
    {
        public CroSec_Trapezoid(string family, string name, string country, Color? color, FemMaterial material)
            : base(family, name, country, color, material) { }

        public CroSec_Trapezoid(string family, string name, string country, Color? color, FemMaterial material,
            double height, double lf_width, double uf_width)
            : base(family, name, country, color, material, height, uf_width, lf_width, 0, 0, 0, 0) { }

        protected CroSec_Trapezoid(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public override string shape() { return "V"; }

        public override void calculateProperties()
        {
            double h = _height, a = lf_width, b = uf_width, k = (b - a) / h;
            A = 0.5 * h * (a + b);
            // A zero height or zero width sum gives no positive area, so the method returns and
            // the later properties keep their old values.
            if (!(A > 0)) return;
            // zc is the centroid's distance from the lf_width edge. For a = 0.2, b = 0.4 and h =
            // 0.3 it is 0.3·1.0/1.8 ≈ 0.167.
            double zc = h * (a + 2 * b) / (3 * (a + b));
            Zs = h - zc; Zg = Zs;
            Iyy = h * h * h * (a * a + 4 * a * b + b * b) / (36 * (a + b));
            Izz = h * (a + b) * (a * a + b * b) / 48;
            Ipp = A * A * A * A / (40 * (Iyy + Izz));
            Wt = Ipp / Math.Min(h, Math.Max(a, b));
            Ay = Az = 5.0 / 6.0 * A;
            Cw = 0;
            Wely_z_neg = -Iyy / zc;
            Wely_z_pos = Iyy / Zs;
            Welz_y_neg = -2 * Izz / Math.Max(a, b);
            Welz_y_pos = -Welz_y_neg;
            // plastic neutral axis zp halves the area; F is the first moment of the part below z about zp
            double zp = Math.Abs(k) < 1e-12 ? h / 2 : (-a + Math.Sqrt(a * a + k * A)) / k;
            Func<double, double> F = z => a * (z * z / 2 - zp * z) + k * (z * z * z / 3 - zp * z * z / 2);
            // Below zp, F(zp) is negative, so F(h) − 2F(zp) adds the absolute moments of both
            // halves. For a = b = 0.2 and h = 0.4: zp = 0.2, F(0.4) = 0 and F(0.2) = −0.004,
            // giving Wply = 0.008 = b·h²/4.
            Wply = F(h) - 2 * F(zp);
            Wplz = h * (a * a + a * b + b * b) / 12;
            calculate_iy_iz();
        }

        public override List<feb.ElementCroSec> FECroSecs(Model model, feb.Model fe_model, int family_id)
        {
            // The kernel takes a single elastic y-modulus, and the smaller absolute value of the
            // two is passed. swigCMemOwn = false stops the managed wrapper from freeing the native
            // object.
            var cs = new feb.Beam3DCroSecZSymm(fe_model.material(model.material_ind(material)),
                A, Iyy, Izz, Ipp, 1, 1, family_id, Wely_z_neg, Wely_z_pos, iy, Math.Min(Math.Abs(Welz_y_neg), Math.Abs(Welz_y_pos)), iz,
                alpha_y, alpha_z, Wply, Wplz, Wt, Ay, Az, Cw, alpha_lt, zg) { swigCMemOwn = false };
            if (hasEccent) cs.eccentricity(new feb.Vec3d(eccent_.X, eccent_.Y, eccent_.Z));
            return new List<feb.ElementCroSec> { cs };
        }
    }
}
