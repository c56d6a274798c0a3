/*
 * Models a circular tube or, when the wall reaches half the diameter, a solid round bar.
 * Dimensions come from the constructor (in centimetres), from dims, modifyHeight, modifyThickness
 * or deserialization. calculateProperties turns height and thick into area, inertia, moduli, shear
 * areas and alpha factors. sketch draws one or two rings whose point count is n_faces times an INI
 * factor, and sketchGroupSizes and sketchFlipFaceNormals report those same rings. filled() decides
 * between the solid and the hollow case throughout.
 */
using Quadaria.CrossSections;
using Quadaria.Geometry;
using Quadaria.Models;
using Quadaria.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Drawing = System.Drawing;
using Newtonsoft.Json;

namespace Quadaria.CrossSections
{
    [Serializable]
    [DataContract]
    public class CroSec_Circle : CroSec_Beam, ISerializable
    {
        /// <summary>
        /// Defaults are in metres; setDefaults converts them to base units.
        /// </summary>
        [NonSerialized, JsonIgnore] public const double default_height         = 0.11430;
        [NonSerialized, JsonIgnore] public const double default_thick          = 0.00400;
        [NonSerialized, JsonIgnore] public const string default_name           = "RO114.3/4";
        [NonSerialized, JsonIgnore] public const string default_family         = "RO";
        [NonSerialized, JsonIgnore] public const string default_country        = "Germany";

        /// <summary>
        /// Diameter and wall thickness in base units; GetObjectData saves them under the keys
        /// "Height" and "Thick", and the serialization constructor reads them back from those keys.
        /// </summary>
        [DataMember] private double height_, thick_;
            
        public CroSec_Circle() : base() { }

        public CroSec_Circle(string family, string name, string country, Drawing.Color? color, Materials.FemMaterial material)
            : base(family, name, country, color, material)
        { }

        public CroSec_Circle
        (
            string _family,
            string _name,
            string _country,
            Drawing.Color? _color,
            Materials.FemMaterial material,
            double _height,
            double _thick
        )
            : base(_family, _name, _country, _color, material)
        {
            // Inputs are taken in centimetres, and a negative height is ignored. A thickness that
            // is not positive, or not below half the given height, becomes half the stored height,
            // which filled() treats as a solid bar; for example, _thick 0 gives a solid section.
            UnitConversion cm = UnitsConversionFactory.Conv().cm();
            if (_height >= 0.0)
                height_ = cm.toBase(_height);
            if (_thick > 0.0 && _thick < _height / 2.0)
                thick_ = cm.toBase(_thick);
            else
                this.thick_ = this.height / 2.0;
            calculateProperties();
        }

        protected CroSec_Circle(SerializationInfo info, StreamingContext context)
    : base(info, context)
        {
            height_ = (double)info.GetValue("Height", typeof(double));
            thick_ = (double)info.GetValue("Thick", typeof(double));
        }

        public double thick
        {
            get { return thick_; }
        }

        public override double exteriorPerimeter
        {
            get { return Math.PI * height; }
        }

        public override double?[] dims
        {
            get
            {
                double?[] dims = base.dims;
                dims[0] = this.height;
                dims[1] = this.thick;
                return dims;
            }
            // Index 0 is the diameter and index 1 the wall thickness; null entries keep the
            // current value.
            set { base.dims = value; height_ = value[0] ?? height; thick_ = value[1] ?? thick; }
        }

        protected double height { get { return height_; } }

        public override double getHeight()
        {
            return height;
        }

        public override double maxWidth()
        {
            return height;
        }

        public override string shape()
        {
            return "O";
        }

        public override void sketch
        (
            Mesh3 mesh,
            List<double> values,
            Point3 origin,
            Vector3[] axis,
            feb.CroSecStrain strainTen,
            feb.CroSecStrain strainCom,
            int n_faces
        )
        {
            // The ring resolution is n_faces times an INI factor (default 6). Math.Max(2, …) keeps
            // alpha finite when n_faces is 0, and in that case no points are drawn. n_faces 4
            // gives 24 points 15° apart.
            int circular_cross_sections_n_faces_factor = INIReader.Instance().asInt("circular_cross_sections_n_faces_factor", 6);
            n_faces *= circular_cross_sections_n_faces_factor;
            double alpha = (2.0 * Math.PI) / Math.Max(2, n_faces);
            double beta = 0.0;

            

            double outer_radius = height * 0.5;
            int startindex = mesh.Vertices.Count;
            for (int i = 0; i < n_faces; i++)
            {
                double x = Math.Cos(beta) * outer_radius, y = Math.Sin(beta) * outer_radius;
                addMeshPoint(x, y, mesh, values, origin, axis, strainTen, strainCom);
                beta += alpha;
            }
            // Closes the outer ring against its first point; a solid bar needs no inner ring.
            CroSec_Beam.duplicateMeshPoint(startindex, mesh, values);
            if (filled())
                return;
            // hol profile case
            alpha = (2.0 * Math.PI) / Math.Max(2, n_faces);
            beta = 0.0;

            // The inner ring's radius is the outer radius minus the wall thickness, with the same
            // point count, so sketchGroupSizes can report both rings alike.
            outer_radius = height * 0.5 - thick;
            startindex = mesh.Vertices.Count;
            for (int i = 0; i < n_faces; i++)
            {
                double x = Math.Cos(beta) * outer_radius, y = Math.Sin(beta) * outer_radius;
                addMeshPoint(x, y, mesh, values, origin, axis, strainTen, strainCom);
                beta += alpha;
            }
            CroSec_Beam.duplicateMeshPoint(startindex, mesh, values);
        }

        public override List<int> sketchGroupSizes(int n_faces)
        {
	        // Must read the same INI key and default as sketch, so the group sizes match the
	        // points drawn.
	        int circular_cross_sections_n_faces_factor = INIReader.Instance().asInt("circular_cross_sections_n_faces_factor", 6);
            List<int> result = new List<int>() { n_faces * circular_cross_sections_n_faces_factor };
            if (!filled())
               result.Add(n_faces * circular_cross_sections_n_faces_factor);
            return result;
        }

        public override List<bool> sketchFlipFaceNormals()
        {
            // The inner ring gets true, so its faces are flipped relative to the outer ring's.
            return filled() ? new List<bool>() { false } : new List<bool>() { false, true };
        }

        public override string ToString()
        {
            string description = String.Empty;
            // Unnamed sections get a centimetre description and a leading "; "; named ones return
            // base.ToString() as is.
            if (name == String.Empty)
            {
                UnitConversion uc = UnitsConversionFactory.Conv().cm();
                description = " O-Profile:";
                description += " height:" + String.Format("{0:0.##}", uc.toUnit(height)) + uc.unitB;
                description += " thick:" + String.Format("{0:0.##}", uc.toUnit(thick)) + uc.unitB;
                return "; " + base.ToString() + description;
            }
            return base.ToString() + description;
        }

        public override void minmaxEps(feb.CroSecStrain strain, ref double minEpsX, ref double maxEpsX)
        {
            // Uses the resultant curvature because the extreme fibres lie at the radius in any
            // bending direction. Example: eps_x 0.001, kapa_y 0.003, kapa_z 0.004, height 0.2 give
            // kapa 0.005, ct 0.0005 and cc 0.0015. The ref bounds only widen, so results
            // accumulate across calls.
            double kapa =   Math.Sqrt(  Math.Pow(strain.kapa_y(), 2) + 
                                        Math.Pow(strain.kapa_z(), 2));
            double ct   =   strain.eps_x() - kapa * height * 0.5;
            double cc   =   strain.eps_x() + kapa * height * 0.5;
            minEpsX     =   minEpsX > ct ? ct : minEpsX;
            maxEpsX     =   maxEpsX < cc ? cc : maxEpsX;
        }

        public override void calculateProperties()
        {

            // Clamped at 0 so that a thickness beyond the radius still yields a solid disc.
            double innerdiam = Math.Max(height - 2 * thick, 0.0);
            A_ = (Math.PI * (Math.Pow(height, 2) - Math.Pow(innerdiam, 2))) / 4;
            // Iyy = A·(D² + d²)/16, and Ipp is twice Iyy by symmetry.
            Iyy_ = (A * (Math.Pow(height, 2) + Math.Pow(innerdiam, 2))) / 16;
            Izz_ = Iyy;
            Ipp_ = Iyy * 2;

	    // All moduli are 2·Iyy/D; the negative-side ones carry a negative sign.
	    Wely_z_pos_      =  2 * Iyy / height;
	    Wely_z_neg_      =  -Wely_z_pos;
	    Welz_y_neg_      =  -Wely_z_pos;
	    Welz_y_pos_      =  Wely_z_pos;

            // For a circular tube the torsion modulus is Ipp/(D/2) = 2·Wel. It is taken from the
            // positive-side modulus, so Wt and Cw are positive here.
            Wt_ = 2 * Wely_z_pos;
            Cw_ = 2 * Wely_z_pos;
            double alphav;
            // Nearly solid sections (d/D below 0.1) use the formula with etaHH 0.3, so a solid bar
            // gets alphav = 7.8/8.8 ≈ 0.886; thinner walls use 2/π.
            if (innerdiam / height < 0.1)
            {
                double etaHH = 0.3;
                double mvgH = innerdiam / height;
                alphav = 6 * (1 + etaHH) * Math.Pow(1 + mvgH * mvgH, 2) /
                            ((7 + 6 * etaHH) * Math.Pow(1 + mvgH * mvgH, 2) + (20 + 12 * etaHH) * mvgH * mvgH);
            }
            else alphav = 2 / Math.PI;

            // Wply = 4/3·(R³ − r³), with R and r the outer and inner radius.
            Wply_ = (Math.Pow(height * 0.5, 3) - Math.Pow(innerdiam * 0.5, 3)) * 4.0/3.0;
            Wplz_ = Wply;
            Ay_ = alphav * A;
            Az_ = Ay;
            Zs = height * 0.5;

            // A solid bar takes 0.49 regardless of product. Tubes take 0.21 for hot_finished or
            // rolled, 0.49 for undefined and 0.34 otherwise.
            if (innerdiam == 0.0) {
                AlphaY      = 0.49;
                AlphaZ      = 0.49;
	        }
            else if (product == Production.hot_finished || product == Production.rolled)
            {
                alpha_y      = 0.21;
                alpha_z      = 0.21;
            }
            else if (product == Production.undefined)
            {
                alpha_y      = 0.49;
                alpha_z      = 0.49;
            }
            else
            {
                alpha_y      = 0.34;
                alpha_z      = 0.34;
            }
            calculate_iy_iz();
        }

        public override void modifyHeight(double v)
        {
            // Non-positive heights are ignored; otherwise properties are recomputed before
            // renewGuid. A height of at most twice thick makes the section solid.
            if (v > 0.0)
            {
                this.height_ = v;
                calculateProperties();
                renewGuid();
            }
        }

        public override double getThickness()
        {
            return this.thick;
        }

        public override void modifyThickness(double _thick)
        {
            // Non-positive thicknesses are ignored. A thickness of at least half the height makes
            // the section solid, with innerdiam clamped to 0.
            if (_thick > 0.0)
            {
                this.thick_ = _thick;
                calculateProperties();
                renewGuid();
            }
        }

        public override List<feb.ElementCroSec> FECroSecs
        (
            Model model,
            feb.Model fe_model,
            int family_id
        )
        {
            List<feb.ElementCroSec> FEmodels = new List<feb.ElementCroSec>();
            double opening = 1.0; double fai_w = 1.0;

            // Builds one native tube element. Wely_z_pos fills both modulus slots because the
            // circle's moduli are equal in magnitude, and swigCMemOwn = false stops the C# wrapper
            // from deleting the native object.
            FEmodels.Add(new feb.Beam3DCroSec_CHS
            (
                fe_model.material(model.material_ind(material)),
                height, thick,
                A, Iyy, Izz, Ipp, opening, fai_w, family_id, Wely_z_pos, iy, Wely_z_pos, iz, alpha_y, alpha_z,
                Wply, Wplz, Wt, Ay, Az, Cw, alpha_lt
            )
            { swigCMemOwn = false });

            // The eccentricity goes on the single element at index 0.
            if (hasEccent)
                FEmodels[0].eccentricity(new feb.Vec3d(eccent_.X, eccent_.Y, eccent_.Z));

            return FEmodels;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Height", height_);
            info.AddValue("Thick", thick_);
        }

        protected override Guid defaultGuid()
        {
            // Fixed identifier for the default tube, assigned in setDefaults.
            return new Guid("407B2026-BFD7-49DB-BCE5-947AA9974098");
        }

        protected override void setDefaults()
        {
            base.setDefaults();

            UnitConversion uc = UnitsConversionFactory.Conv().conversion["m"];

            height_ = uc.toBase(default_height);
            thick_  = uc.toBase(default_thick);
            family_ = default_family;
            name_   = default_name;
            country_= default_country;
            guid_   = defaultGuid();
        }

        private bool filled()
        {
            // Solid once the wall reaches the radius; the constructor stores exactly half the
            // height in that case.
            return this.thick >= this.height / 2.0;
        }
    }
}
