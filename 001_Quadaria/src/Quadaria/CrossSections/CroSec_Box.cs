/*
 * Models a box-type beam cross-section whose upper and lower flanges may differ in width and
 * thickness, with sloped webs when the widths differ. calculateProperties first derives a missing
 * inner fillet radius. It then uses calculateProperties_EN10210 when both widths and all three
 * thicknesses match and calculateProperties_General otherwise, and afterwards fills shear areas,
 * elastic moduli, Wt and alpha factors from the dimensions and those results. sketch draws up to
 * four closed outlines (lower flange, upper flange, two webs) in centroid-based coordinates, and
 * sketchGroupSizes and sketchFlipFaceNormals must list their groups in that same order and count.
 * FECroSecs hands the computed values to one native RHS element.
 */
using Quadaria.Geometry;
using Quadaria.Models;
using Quadaria.Utilities;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Drawing = System.Drawing;

namespace Quadaria.CrossSections
{
    [Serializable]
    [DataContract]
    public class CroSec_Box : CroSec_I, ISerializable
    {
        /// <summary>
        /// Default dimensions are in metres and converted to base units in setDefaults; the default
        /// wall thickness also seeds the negative fillet_r1_ there.
        /// </summary>
        [NonSerialized, JsonIgnore] public const double default_height         = 0.100;
        [NonSerialized, JsonIgnore] public const double default_lf_width       = 0.050;
        [NonSerialized, JsonIgnore] public const double default_uf_width       = 0.050;
        [NonSerialized, JsonIgnore] public const double default_lf_thick       = 0.004;
        [NonSerialized, JsonIgnore] public const double default_uf_thick       = 0.004;
        [NonSerialized, JsonIgnore] public const double default_w_thick        = 0.004;
        [NonSerialized, JsonIgnore] public const double default_fillet_r       = 0.006;

        public CroSec_Box() : base() { }

        public CroSec_Box(string family, string name, string country, Drawing.Color? color, Materials.FemMaterial material) :
            base(family, name, country, color, material)
        {
            // A negative inner radius is what calculateProperties treats as unset, so it will
            // derive fillet_r1_ from fillet_r and w_thick.
            this.fillet_r1_ = -0.001;
        }

        /// <summary>
        /// The default _r1_fillet of -1.0 is negative, the value calculateProperties treats as a
        /// request to derive fillet_r1_.
        /// </summary>
        public CroSec_Box
        (
            string _family,
            string _type,
            string _country,
            Drawing.Color? _color,
            Materials.FemMaterial _material,
            double _height,
            double _uf_width,
            double _lf_width,
            double _uf_thick,
            double _lf_thick,
            double _w_thick,
            double _r_fillet,
            double _r1_fillet = -1.0
        ) : 
            base
            (
                _family, _type, _country, _color, _material,
                _height, _uf_width, _lf_width, _uf_thick, _lf_thick, _w_thick, _r_fillet, _r1_fillet, 0.0
            ) 
        { }

        /// <summary>
        /// This class declares no serialized fields of its own, so restoring is left entirely to
        /// CroSec_I.
        /// </summary>
        protected CroSec_Box(SerializationInfo info, StreamingContext context)
            : base(info, context) { }

        public override double exteriorPerimeter
        {
            get
            {
                // Straight edges give 2·height plus both widths; each of the four corners then
                // adds fl_perimeter and removes 2·fillet_r of straight length. With height 0.1,
                // widths 0.05 and fillet_r 0.006: 0.3 + 4·0.009425 − 0.048 ≈ 0.2897.
                double fl_perimeter = 1.5707963267948966 * fillet_r;
                return 2 * _height + uf_width + lf_width + 4 * fl_perimeter - 8 * fillet_r;
            }
        }

        public override string shape()
        {
            return "[]";
        }

        public override void sketch(Mesh3 mesh, List<double> values, Point3 origin, Vector3[] axis, feb.CroSecStrain strainTen, feb.CroSecStrain strainCom, int n_faces)
        {
            // An n_faces of zero would make delta a division by zero, so nothing is drawn.
            if (n_faces == 0)
                return;
            double offsx, offsy, delta;
            int startindex, i, j, k;

            // begin bottom flange if thickness greater zero (one face for each flange side)
            if (this.lf_thick > 0.0)
            {
                // Coordinates are relative to the centroid: the top fibre sits at y = Zs and the
                // bottom at Zs − height, so the lower flange starts at its bottom-left corner.
                offsx = -this.lf_width / 2;
                offsy = -_height + Zs;
                delta = this.lf_width / n_faces;
                startindex = mesh.Vertices.Count;
                // Adds n_faces + 1 points along the bottom edge, left to right; after the loop
                // offsx has overshot by one delta, which the step after the loop undoes.
                for (i = 0; i <= n_faces; i++)
                {
                    addMeshPoint(offsx, offsy, mesh, values, origin, axis, strainTen, strainCom);
                    offsx += delta;
                }
                // The duplicateMeshPoint calls sit at the side boundaries: bottom (n_faces faces),
                // right end (1), top face (n_faces) and left end back to startindex (1), matching
                // the four entries sketchGroupSizes adds per flange.
                CroSec_Beam.duplicateMeshPoint(mesh, values);
                offsx -= delta; offsy += this.lf_thick;
                addMeshPoint(offsx, offsy, mesh, values, origin, axis, strainTen, strainCom);
                CroSec_Beam.duplicateMeshPoint(mesh, values);
                // Walks the flange's top face back from right to left, ending at x = −lf_width/2.
                for (j = 1; j <= n_faces; j++)
                {
                    offsx -= delta;
                    addMeshPoint(offsx, offsy, mesh, values, origin, axis, strainTen, strainCom);
                }
                CroSec_Beam.duplicateMeshPoint(mesh, values);
                // Closes the outline with reference to its first vertex at startindex.
                CroSec_Beam.duplicateMeshPoint(startindex, mesh, values);
            }
            // begin upper flange
            if (this.uf_thick > 0.0)
            {
                // The upper flange is traced the other way round: its top edge right to left
                // (negative delta), then its underside left to right, so offsy moves down by
                // uf_thick.
                offsx = this.uf_width / 2;
                offsy = Zs;
                delta = -this.uf_width / n_faces;
                startindex = mesh.Vertices.Count;
                for (i = 0; i <= n_faces; i++)
                {
                    addMeshPoint(offsx, offsy, mesh, values, origin, axis, strainTen, strainCom);
                    offsx += delta;
                }
                CroSec_Beam.duplicateMeshPoint(mesh, values);
                offsx -= delta; offsy -= this.uf_thick;
                addMeshPoint(offsx, offsy, mesh, values, origin, axis, strainTen, strainCom);
                CroSec_Beam.duplicateMeshPoint(mesh, values);
                for (j = 1; j <= n_faces; j++)
                {
                    offsx -= delta;
                    addMeshPoint(offsx, offsy, mesh, values, origin, axis, strainTen, strainCom);
                }
                CroSec_Beam.duplicateMeshPoint(mesh, values);
                CroSec_Beam.duplicateMeshPoint(startindex, mesh, values);
            }
            // A zero or negative wall thickness leaves only the flanges; sketchGroupSizes and
            // sketchFlipFaceNormals skip the web groups under the same test.
            if (this.w_thick <= 0.0)
                return;

            // begin first web
            offsy = -this._height + Zs + this.lf_thick;
            // First web: outer edge from the right end of the lower flange's top face up to the
            // right end of the upper flange's underside.
            offsx = this.lf_width / 2;
            // webH and webW are per-face steps, and webW is nonzero only when the widths differ.
            // Example: height 0.1, thicknesses 0.004, lower width 0.06, upper 0.04, n_faces 2
            // gives webH = 0.046 and webW = −0.005, so x runs 0.03, 0.025, 0.02.
            double webH = (this._height - this.lf_thick - this.uf_thick) / n_faces;
            double webW = (this.uf_width - this.lf_width) / n_faces / 2;
            startindex = mesh.Vertices.Count;
            for (k = 0; k <= n_faces; k++)
            {
                addMeshPoint(offsx, offsy, mesh, values, origin, axis, strainTen, strainCom);
                offsy += webH;
                offsx += webW;
            }
            CroSec_Beam.duplicateMeshPoint(mesh, values);
            // Undoes the loop's overshoot and moves w_thick towards negative x, to the web's inner
            // edge, which is then walked back down.
            offsy -= webH; offsx -= (webW + this.w_thick);
            addMeshPoint(offsx, offsy, mesh, values, origin, axis, strainTen, strainCom);
            CroSec_Beam.duplicateMeshPoint(mesh, values);
            for (int i0 = 1; i0 <= n_faces; i0++)
            {
                offsy -= webH; offsx -= webW;
                addMeshPoint(offsx, offsy, mesh, values, origin, axis, strainTen, strainCom);
            }
            CroSec_Beam.duplicateMeshPoint(mesh, values);
            CroSec_Beam.duplicateMeshPoint(startindex, mesh, values);
            // begin second web
            offsy = Zs - this.uf_thick;
            offsx = -this.uf_width / 2;
            startindex = mesh.Vertices.Count;
            for (k = 0; k <= n_faces; k++)
            {
                addMeshPoint(offsx, offsy, mesh, values, origin, axis, strainTen, strainCom);
                offsy -= webH;
                offsx += webW;
            }
            CroSec_Beam.duplicateMeshPoint(mesh, values);
            // Subtracting (webW − w_thick) undoes the overshoot and moves w_thick to the right,
            // inward for the left web.
            offsy += webH; offsx -= webW - this.w_thick;
            addMeshPoint(offsx, offsy, mesh, values, origin, axis, strainTen, strainCom);
            CroSec_Beam.duplicateMeshPoint(mesh, values);
            for (int i0 = 1; i0 <= n_faces; i0++)
            {
                offsy += webH; offsx -= webW;
                addMeshPoint(offsx, offsy, mesh, values, origin, axis, strainTen, strainCom);
            }
            CroSec_Beam.duplicateMeshPoint(mesh, values);
            CroSec_Beam.duplicateMeshPoint(startindex, mesh, values);
        }

        /// <summary>
        /// Lists, for each outline sketch draws and in the same order, the face count of each side:
        /// n_faces, 1, n_faces, 1 per flange and per web. With all thicknesses positive and n_faces
        /// 3 this gives 16 entries summing to 32.
        /// </summary>
        public override List<int> sketchGroupSizes(int n_faces)
        {
            List<int> result = new List<int>();
            if (this.lf_thick > 0.0)
            {
                result.Add(n_faces);
                result.Add(1);
                result.Add(n_faces);
                result.Add(1);
            }
            if (this.uf_thick > 0.0)
            {
                result.Add(n_faces);
                result.Add(1);
                result.Add(n_faces);
                result.Add(1);
            }
            if (this.w_thick > 0.0)
            {
                result.Add(n_faces);
                result.Add(1);
                result.Add(n_faces);
                result.Add(1);
                result.Add(n_faces);
                result.Add(1);
                result.Add(n_faces);
                result.Add(1);
            }
            return result;
        }

        /// <summary>
        /// One entry per group that sketchGroupSizes lists under the same thickness tests (4, 4 and
        /// 8 entries), and every entry is false.
        /// </summary>
        public override List<bool> sketchFlipFaceNormals()
        {
            List<bool> result = new List<bool>();
            if (this.lf_thick > 0.0)
                result.AddRange(new List<bool>() { false, false, false, false });
            if (this.uf_thick > 0.0)
                result.AddRange(new List<bool>() { false, false, false, false });
            if (this.w_thick > 0.0)
            {
                result.AddRange(new List<bool>() { false, false, false, false });
                result.AddRange(new List<bool>() { false, false, false, false });
            }
            return result;
        }

        /// <summary>
        /// Must run after the dimensions are set: derives fillet_r1_ if negative, computes the
        /// section values through one of the two property routines, then derives shear areas,
        /// elastic moduli, Wt and alpha factors from those results, calling calculate_iy_iz last.
        /// </summary>
        public override void calculateProperties()
        {
            /*
             * Rolling is assumed if fillet_radius is greater than 0.
             */
            if (fillet_r > 1e-20 && !productUserDefined)
                product = Production.rolled;
            /*
			* Derive radius of transition from web to upper and lower flange if necessary.
			*
			* DOI: en.wikipedia.org
			*	"By tradition, Ib and Wb sections have their transition between the web and the flanges
			*  rounded with a radius derived from thr web thickness:
			*	2×tw for H- and B-Beams
			*	1.5×tw for UB-beams
			*	tw for UC-beams."
			*/
            if (fillet_r1_ < 0.0)
            {
                // A positive fillet_r has just switched any non-user-defined product to rolled, so
                // the undefined branch is reached only when the user chose undefined. Example:
                // fillet_r 0.006, w_thick 0.004, rolled → 0.002; fillet_r 0.003, w_thick 0.004 →
                // −0.001, and since w_thick < default_fillet_r the result is 0.004.
                if (fillet_r < 1e-20)
                    fillet_r1_ = 0.0;
                else if (product == Production.undefined)
                    fillet_r1_ = w_thick;
                else
                {
                    this.fillet_r1_ = fillet_r - w_thick;
                    if (fillet_r1_ < 0.0)
                    {
                        if (w_thick < default_fillet_r)
                            fillet_r1_ = w_thick;
                        else if (w_thick <= 0.010)
                            fillet_r1_ = 1.5 * w_thick;
                        else
                            fillet_r1_ = 2.0 * w_thick;
                    }
                }
            }

            /*
             * We use analytical and approximated formula for RHS cross sections.
             * The analytical formula cannot be used for differing flange thickness
             * and differing flange width.
             */
            if
            (
                Math.Abs(lf_width - uf_width) < 4.94e-321 &&
                Math.Abs(w_thick - uf_thick) < 4.94e-321 &&
                Math.Abs(w_thick - lf_thick) < 4.94e-321
            )
            {
                // The tolerance is so small that widths and thicknesses must match practically
                // exactly. Height needs no match because H is passed separately and lf_width
                // stands for both widths; this routine sets Zs to height/2.
                calculateProperties_EN10210
                (
                    this.lf_width,
                    this._height,
                    this.w_thick,
                    this.fillet_r,
                    this.fillet_r1,
                    out Zs, out A_, out Iyy_, out Izz_, out Wply_, out Wplz_, out Ipp_, out Cw_
                );
            }
            else
            {
                // calculateProperties_General also writes Wt_ directly in its open-profile branch.
                // Wt is overwritten further below only for closed sections.
                double zm; // intermediate value needed to calculate warping.
                // implicitly uses the variables of this class.
                calculateProperties_General
                (
                    this._height,
                    this.lf_width,
                    this.uf_width,
                    this.w_thick,
                    this.lf_thick,
                    this.uf_thick,
                    this.fillet_r1,
                    this.fillet_r,
                    out Zs, out A_, out Iyy_, out Izz_, out Wply_, out Wplz_, out Ipp_, out Cw_, out zm
                );
            }

            /*
			Derive shape parameters from RHS dimensions
			*/
            double lw_u = (this.lf_width + this.uf_width) * 0.5;
            // Clear web height between the flanges; webLength is the sloped web length from the
            // half-difference of the widths and equals h_w when the widths match.
            double h_w = this._height - this.lf_thick - this.uf_thick;
            double half_flange_w_diff = 0.5 * Math.Abs(lf_width - uf_width);
            double webLength = Math.Sqrt(half_flange_w_diff * half_flange_w_diff + h_w * h_w);

            // ro here is the inner web-to-flange radius, not the outer one.
            double ro = fillet_r1;

            if (fillet_r > 1e-20) // Box profile
            {
                // With corner fillets the area is split by height versus mean width, e.g. height
                // 0.1 and mean width 0.05 give Az = 2/3·A and Ay = 1/3·A.
                Az = this.A * this._height / (this._height + lw_u);
                Ay = this.A * lw_u / (this._height + lw_u);
            }
            else // Doppelrechteck
            {
                // Without fillet_r the shear areas come from the plate strips: for Az, the two
                // webs of slanted length plus half of each flange thickness; for Ay, the flange
                // areas beyond the web thickness. Each strip is reduced by ro.
                Az = 2.0 * w_thick * (webLength + 0.5 * (lf_thick + uf_thick) - ro);
                Ay = lf_thick * (lf_width - this.w_thick - ro) + uf_thick * (uf_width - this.w_thick - ro);
            }


            // Zs is the distance from the top fibre down to the centroid, so height − Zs reaches
            // the bottom fibre. The negative-side moduli are stored with a negative sign, and Welz
            // uses the half-width of the wider flange.
            Wely_z_neg = -Iyy / (_height - Zs);
            Wely_z_pos = Iyy / Zs;
            Welz_y_neg = -2 * Izz / Math.Max(lf_width, uf_width);
            Welz_y_pos = -Welz_y_neg;

            /*
             * There is no formula to determine the torsion resistance Wt of a rectangular
             * chs that applies for the whole value domain of geometrical parameters.
             * However approximation works for lf_width > uf_width too.
             */
            double ti = (this.fillet_r + ro) * 0.5;
            // Mid-line height and width of the tube, with corner corrections based on ti, the mean
            // of both radii. hmwmm is the corrected mid-line perimeter, hmwmmTe2 the corrected
            // enclosed area, and TAopen the length-weighted mean thickness (0.004 when all plates
            // are 0.004).
            double hm = this._height - (uf_thick + lf_thick) * 0.5;
            double wm = lw_u - w_thick;
            double hmwmm = 2.0 * (hm + wm - 0.8584073464102069 * ti);
            double hmwmmTe2 = hm * wm - 0.8584073464102069 * ti * ti;
            double TAopen = (this.w_thick * this._height * 2.0 + this.uf_thick * this.uf_width + this.lf_thick * this.lf_width)
                            / (this._height * 2.0 + this.uf_width + this.lf_width);
            // The EN10210 routine returns no Wt, so equal-thickness sections get theirs only here.
            if (Math.Abs(w_thick) > 1e-20 && Math.Abs(lf_thick) > 1e-20 && Math.Abs(uf_thick) > 1e-20)
                this.Wt = Ipp / (2.0 * hmwmmTe2 / hmwmm + TAopen * 0.5);

            // Any product other than hot_finished or undefined, including rolled, gets 0.34.
            if (product == Production.hot_finished)
            {
                this.alpha_y = 0.21; this.alpha_z = 0.21;
            }
            else if (product == Production.undefined)
            {
                this.alpha_y = 0.49; this.alpha_z = 0.49;
            }
            else
            {
                this.alpha_y = 0.34; this.alpha_z = 0.34;
            }
            calculate_iy_iz();
        }

        public override string ToString()
        {
            string description = String.Empty;
            // A description in centimetres is appended only for unnamed sections; matching upper
            // and lower values, compared exactly, are printed once.
            if (name == String.Empty)
            {
                UnitConversion uc = UnitsConversionFactory.Conv().cm();
                description = " []-Profile:";
                description += " height:" + String.Format("{0:0.##}", uc.toUnit(_height)) + uc.unitB;
                if (lf_width == uf_width)
                    description += " Flange-width:" + String.Format("{0:0.##}", uc.toUnit(lf_width)) + uc.unitB;
                else
                {
                    description += " Upper-width:" + String.Format("{0:0.##}", uc.toUnit(uf_width)) + uc.unitB;
                    description += " Lower-width:" + String.Format("{0:0.##}", uc.toUnit(lf_width)) + uc.unitB;
                }
                if (lf_thick == uf_thick)
                    description += " Flange-thick:" + String.Format("{0:0.##}", uc.toUnit(lf_thick)) + uc.unitB;
                else
                {
                    description += " Upper-thick:" + String.Format("{0:0.##}", uc.toUnit(uf_thick)) + uc.unitB;
                    description += " Lower-thick:" + String.Format("{0:0.##}", uc.toUnit(lf_thick)) + uc.unitB;
                }

                description += " SWall-thick:" + String.Format("{0:0.##}", uc.toUnit(w_thick)) + uc.unitB;
                description += " zs:" + String.Format("{0:0.##}", uc.toUnit(Zs)) + uc.unitB;
            }
            return base.ToString() + description;
        }

        public override List<feb.ElementCroSec> FECroSecs
        (
            Model model,
            feb.Model fe_model,
            int family_id
        )
        {
            // Exactly one native element is built, so the eccentricity below is set on index 0.
            List<feb.ElementCroSec> FEmodels = new List<feb.ElementCroSec>();
            double opening = 1.0; double fai_w = 1.0;

            // The smaller of the two z-moduli governs; Welz_y_neg is stored negative.
            double iomega = Math.Min(Math.Abs(Welz_y_neg), Math.Abs(Welz_y_pos));

            // The radius argument is fillet_r reduced by half the wall thickness. swigCMemOwn =
            // false stops the SWIG wrapper from deleting the native object when the C# object is
            // released.
            FEmodels.Add(new feb.Beam3DCroSec_RHS
            (
                fe_model.material(model.material_ind(material)),
                _height, w_thick, uf_width, uf_thick, lf_width, lf_thick,
                Zs, fillet_r - 0.5 * w_thick, A, Iyy, Izz, Ipp, opening, fai_w, family_id, Wely_z_neg, Wely_z_pos, iy, iomega, iz, alpha_y, alpha_z, Wply, Wplz, Wt, Ay, Az, Cw, alpha_lt
            )
            { swigCMemOwn = false });
            if (hasEccent)
                FEmodels[0].eccentricity(new feb.Vec3d(eccent_.X, eccent_.Y, eccent_.Z));
            return FEmodels;
        }

        protected override Guid defaultGuid()
        {
            // Fixed identifier for the default section, assigned in setDefaults.
            return new Guid("B2053722-584D-400A-8F41-BBAA08F9108E");
        }

        protected override void setDefaults()
        {
            base.setDefaults();

            // The default constants are in metres and are converted to the base unit.
            UnitConversion uc = UnitsConversionFactory.Conv().conversion["m"];

            _height_ = uc.toBase(default_height);
            lf_width_ = uc.toBase(default_lf_width);
            uf_width_ = uc.toBase(default_uf_width);
            lf_thick_ = uc.toBase(default_lf_thick);
            uf_thick_ = uc.toBase(default_uf_thick);
            w_thick_ = uc.toBase(default_w_thick);
            fillet_r_ = uc.toBase(default_fillet_r);
            // Negative on purpose, so calculateProperties derives fillet_r1_ from fillet_r and
            // w_thick.
            fillet_r1_ = uc.toBase(-default_w_thick);
            name_ = "Default_Box";
            family_ = "Default_Box";
            this.guid_ = defaultGuid();
        }

        /*
         * We use the approach that is used by EN10210.
         */
        protected void calculateProperties_EN10210
        (
            double B,
            double H,
            double T,
            double ro,
            double ri,
            out double zs,
            out double A,
            out double Iyy,
            out double Izz,
            out double Wply,
            out double Wplz,
            out double Ipp,
            out double Cw
        )
        {

            // For a uniform wall T with outer radius ro and inner radius ri the section is
            // symmetric, so zs is H/2. Area is the two wall strips less a corner correction; with
            // B 0.05, H 0.1, T 0.004, ro 0.006, ri 0.002: 0.001136 − 0.8584073464102069·0.000032 ≈
            // 0.0011085.
            zs = H * 0.5;
            A = 2 * T * (B + H - 2 * T) - 0.8584073464102069 * (ro * ro - ri * ri);
            // s1 and s2 are the corner areas at the outer and inner radius, I1 and I2 their own
            // moments, and yi, zi, yh, zh their lever arms from the centroid axes.
            double s1 = 0.21460183660255172 * ro * ro;
            double s2 = 0.21460183660255172 * ri * ri;
            double yi = H / 2 - 0.22336793894575216 * ro;
            double zi = B / 2 - 0.22336793894575216 * ro;
            double yh = (H - 2 * T) / 2 - 0.22336793894575216 * ri;
            // zh uses B, so for a rectangular box Izz and Wplz use the width-based
            // inner distance.
            double zh = (B - 2 * T) / 2 - 0.22336793894575216 * ri;
            double I1 = 0.0075451156415966 * Math.Pow(ro, 4);
            double I2 = 0.0075451156415966 * Math.Pow(ri, 4);

            // Each value is the outer rectangle minus the inner rectangle, then four outer corner
            // pieces removed and four inner ones added back, using parallel-axis terms for the
            // moments and first-moment terms for the plastic moduli.
            Iyy =   B * Math.Pow(H, 3) / 12.0               - (B - 2 * T) * Math.Pow(H - 2 * T, 3) / 12.0                        - 4.0 * ( I1 + s1 * yi * yi ) + 4.0 * ( I2 + s2 * yh * yh );
            Izz =   H * Math.Pow(B, 3) / 12.0               - (H - 2 * T) * Math.Pow(B - 2 * T, 3) / 12.0                        - 4.0 * ( I1 + s1 * zi * zi ) + 4.0 * ( I2 + s2 * zh * zh );
            Wply =  B * H * H / 4.0                         - (B - 2 * T) * Math.Pow(H - 2 * T, 2) / 4.0                         - 4.0 * s1 * yi                 + 4.0 * s2 * yh;
            Wplz =  H * B * B / 4.0                         - (H - 2 * T) * Math.Pow(B - 2 * T, 2) / 4.0                         - 4.0 * s1 * zi                 + 4.0 * s2 * zh;

            // mwm is the mid-line perimeter and amwm the enclosed mid-line area, both reduced at
            // the corners by ti. Since hmwmm = 2·amwm·T/mwm, the second term of Ipp equals
            // 4·amwm²·T/mwm, added to the open-wall term T³·mwm/3.
            double ti = (ro + ri) * 0.5;
            double mwm = 2 * (B - T + (H - T))                                                   - 2 * ti * 0.8584073464102069;
            double amwm = (B - T )   * (H - T)                                                   - ti * ti * 0.8584073464102069;
            double hmwmm = 2 * (amwm * T) / mwm;
            Ipp =   Math.Pow(T, 3) * mwm / 3.0 + 2 * hmwmm * amwm;
            Cw =    Ipp / (T + hmwmm / T);
        }

        /// <summary>
        /// Generic algorithm equal to that of calculateProperties_EN10210, yet with distinct: Tl, Tu, Bu, Bl
        /// </summary>
        protected void calculateProperties_General
        (
            double H,
            double Bl,
            double Bu,
            double Tw,
            double Tl,
            double Tu,
            double ri,
            double ro,
            out double zs,
            out double A,
            out double Iyy,
            out double Izz,
            out double Wply,
            out double Wplz,
            out double Ipp,
            out double Cw,
            out double zm
        )
        {
            // zm stays 0 for closed sections and is set only in the open branch. H is the overall
            // height, Bl and Bu the flange widths, Tw, Tl and Tu the thicknesses, ri the inner and
            // ro the outer radius.
            zm = 0.0;
            double webHeight    = H - Tl - Tu;
	        double webLength    = Math.Sqrt(Math.Pow((Bl - Bu) / 2, 2) + webHeight * webHeight);
            // c is the cosine of the web's tilt from vertical, s2 its squared sine, and Tc the web
            // thickness measured horizontally; equal widths give c = 1, s2 = 0 and Tc = Tw.
            double c            = webHeight / webLength;
            double c2           = c * c;
            double s2           = 1.0 - c2;
            double Tc           = Tw / c;

	        // Own moments of one web about its length axis and its thickness axis; Iyyw and Izzw
	        // below rotate them by the tilt.
	        double I2I3wr       = Math.Pow(webLength, 3) * Tw / 12;
	        double I2I3wt       = Math.Pow(Tw, 3) * webLength / 12;

	        double bli          = (Bl + Bu) * 0.5;
	        double ab2xri2      = 0.8584073464102069 * 0.25 * ro * ro;	// area removed at the ro-radius
	        double ab2xli2      = 0.8584073464102069 * 0.25 * ri * ri;	// area removed at the ri-radius
            double ATu          = Tu * Bu;
            double ATl          = Tl * Bl;
            double ATw          = 2 * webLength * Tw;

            // Four corners each lose the outer fillet area and gain the inner fillet area.
            A                   = ATu + ATl + ATw - (ab2xri2 - ab2xli2) * 4;

            double yri          = 0.22337 * ro;
            double yri4         = 0.00755 * Math.Pow(ro, 4);
            double yli          = 0.22337 * ri;
            double yli4         = 0.00755 * Math.Pow(ri, 4);

            // First moments about the bottom edge: lower flange at Tl/2, upper at H − Tu/2, webs
            // at mid-height above Tl, plus corner corrections. zs = H − Sz/A is therefore measured
            // down from the top, matching sketch's top at y = Zs.
            double Szl          = ATl * Tl * 0.5;
            double Szu          = ATu * (H - Tu * 0.5);
            double Szw          = ATw * (webHeight * 0.5 + Tl);
            double Szc          = 2 * ab2xli2 * (Tl + H - Tu) - 2 * ab2xri2 * H;

            double Sz           = Szl + Szu + Szw + Szc;
	        zs                  = H - Sz / A;

            // Parallel-axis distances use zs from the top: the lower flange centroid lies H − Tl/2
            // down, the upper Tu/2, and the webs Tu + webHeight/2.
            double Iyyl         = Math.Pow(Tl, 3) * Bl / 12 + Math.Pow(H - Tl * 0.5 - zs, 2) * ATl;
            double Iyyu         = Math.Pow(Tu, 3) * Bu / 12 + Math.Pow(zs - Tu * 0.5, 2) * ATu;
            double Iyyw         = 2 * (I2I3wt * s2 + I2I3wr * c2) + Math.Pow(webHeight * 0.5 + Tu - zs, 2) * ATw;
            double Iyyclr       =  4 * (yli4 - yri4) + Math.Pow(zs - Tl - yli, 2) * ab2xli2 * 2 + Math.Pow(H - Tu - yli - zs, 2) * ab2xli2 * 2 - Math.Pow(zs - yri, 2) * ab2xri2 * 2 - Math.Pow(H - yri - zs, 2) * ab2xri2 * 2;
	        Iyy                 = Iyyl + Iyyu + Iyyw + Iyyclr;

	        // Izz
            double Izzl         = Math.Pow(Bl, 3) * Tl / 12;
	        double Izzu         = Math.Pow(Bu, 3) * Tu / 12;
	        // Each web lies at the mean half-width minus half its thickness from the vertical
	        // axis.
	        double Izzw         = 2 * (I2I3wt * c2 + I2I3wr * s2) + ATw * Math.Pow((Bl + Bu) * 0.25 - Tw * 0.5, 2);
	        double Izzclr       = 4 * (yli4 - yri4) + Math.Pow(0.5 * Bu - Tw - yli, 2) * ab2xli2 * 2 + Math.Pow(0.5 * Bl - Tw - yli, 2) * ab2xli2 * 2 - Math.Pow(0.5 * Bu - yri, 2) * ab2xri2 * 2 - Math.Pow(0.5 * Bl - yri, 2) * ab2xri2 * 2;
	        Izz                 = Izzl + Izzu + Izzw + Izzclr;

            /* in case of h*-Profile Ipp, Wt and Cw need to be calculated differently
             */
            double epsilon      = 1e-20;
            // With all three plates present, torsion is computed as for a closed tube from
            // mid-line height hmt and width wmt; this branch also writes Wt.
            if(Math.Abs(Tw) > epsilon && Math.Abs(Tl) > epsilon && Math.Abs(Tu) > epsilon) // RHS-Profile
            {
                double ti       =  (ri + ro) * 0.5;
                double hmt      =  H - (Tu + Tl) * 0.5;
                double wmt      =  bli - Tw;
                double hmwmm    =  2 * (hmt + wmt - 0.8584073464102069 * ti);
                double hmwmmTe2 =  hmt * wmt - 0.8584073464102069 * ti * ti;
                double TAopen   =  (Tw * H * 2 + Tu * Bu + Tl * Bl) / (H * 2 + Bu + Bl);
                // Ipp adds the closed term 4·area²·t/perimeter and the open-wall term
                // perimeter·t³/3, using the corner-corrected area hmwmmTe2 and perimeter hmwmm.
                Ipp = 4 * hmwmmTe2 * hmwmmTe2 / hmwmm * TAopen + hmwmm * Math.Pow(TAopen, 3) / 3.0;
                Cw = Ipp / (2 * hmwmmTe2 / hmwmm + TAopen);
                Wt = Ipp / (2 * hmwmmTe2 / hmwmm + TAopen * 0.5);
            }
            else // h-Profile profil
            {
                // A zero plate leaves the section open: Ipp becomes the sum of b·t³/3 over both
                // flanges and the two webs, and the warping values use whichever flange exists,
                // the lower one first.
                double Iyyc = Math.Pow(uf_thick, 3) * uf_width / 3.0;
                double Iyyr = Math.Pow(lf_thick, 3) * lf_width / 3.0;
                double Iyywt = 2 * Math.Pow(w_thick, 3) * webLength / 3.0;
                Ipp         = Iyyc + Iyyr + Iyywt;
                double Aw   = H;
                double tau  = Tw;
                double dc   = Math.Abs(Tl) >epsilon ? Bl : Bu;
                double ftc  = Math.Abs(Tl) > epsilon ? Tl : Tu;
                double lm   = (Bl + Bu) * 0.5;
                double Iomc = tau * Aw * dc * dc / 4;                                              // Iomy
                double Iomf = ftc * Math.Pow(lm, 3) / 12;                                          // Iomz
                double Iom  = 2 * Iomc + Iomf;
                double Cwy  = (Iomc * Iomc + 2 * Iomc * Iomf) / Iom * Aw * Aw / 3;
                Cw          = Cwy;
                zm          = -zs + Iomc / Iom * Aw;
                // Divides Ipp by the thickest plate.
                Wt_         = Ipp / Math.Max(Math.Max(uf_thick, lf_thick), w_thick);
            }

            // Wply uses zs as the lever arm for the upper flange and Tc for the web; Wplz sums
            // flange and web first moments about the vertical axis. Both subtract the outer corner
            // pieces and add the inner ones.
            Wply = 2 * (zs * ATu + Math.Pow(zs - Tu, 2) * Tc - (zs - yri) * 2 * ab2xri2 + (zs - Tl - yli) * 2 * ab2xli2);
            Wplz = (ATu * Bu + ATl * Bl) * 0.25 +  ATw * (Bl + Bu) * 0.25 - (Bu * 0.5 - yri) * ab2xri2 * 2 - (Bl * 0.5 - yri) * ab2xri2 * 2 + (Bu * 0.5 - yli - Tw) * ab2xli2 * 2 + (Bl * 0.5 - yli - Tw) * ab2xli2 * 2;
        }
    }
}
