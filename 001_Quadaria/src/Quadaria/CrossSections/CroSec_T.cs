/*
 * Describes a T-shaped profile by reusing the I-profile class with the lower flange set to zero
 * width and thickness. The detailed constructor takes dimensions in centimetres, converts them to
 * base units, skips invalid ones and then recalculates properties. dims maps four entries to
 * height, web thickness, upper flange width and thickness. The modify methods change dimensions,
 * recalculate and renew the Guid, while calculateProperties keeps the base results but overrides
 * the buckling factors. setDefaults builds a default T from the metre values below.
 */
using Quadaria.CrossSections;
using Quadaria.Materials;
using Quadaria.Utilities;
using Newtonsoft.Json;
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Quadaria.CrossSections
{
    [Serializable]
    [DataContract()]
    public class CroSec_T : CroSec_I, ISerializable
    {
        /// <summary>
        /// Default dimensions are given in metres and converted to base units in setDefaults.
        /// </summary>
        [NonSerialized()]
        [JsonIgnore()]
        private static readonly double default_height = 0.100;
        [NonSerialized()]
        [JsonIgnore()]
        private static readonly double default_lf_width = 0.000;
        [NonSerialized()]
        [JsonIgnore()]
        private static readonly double default_uf_width = 0.100;
        [NonSerialized()]
        [JsonIgnore()]
        private static readonly double default_lf_thick = 0.000;
        [NonSerialized()]
        [JsonIgnore()]
        private static readonly double default_uf_thick = 0.005;
        [NonSerialized()]
        [JsonIgnore()]
        private static readonly double default_w_thick = 0.005;

        // constructor creating a T cross section with default values

        public CroSec_T() : base()
        { }


        public CroSec_T(
                string _family,
                string _name,
                string _country,
                Color? _color,
                FemMaterial _material)
            : base(_family, _name, _country, _color, _material)
        { }


        public CroSec_T(
                string _family,
                string _name,
                string _country,
                Color? _color,
                FemMaterial _material,
                double _height,
                double _uf_width,
                double _uf_thick,
                double _w_thick,
                double _r_fillet = 0.0,
                double _r1_fillet = 0.0,
                double _f_inclination = 0.0)
              : base(_family, _name, _country, _color, _material)

        {
            // Dimension arguments of this constructor are taken in centimetres.
            UnitConversion convLengthV = UnitsConversionFactory.Conv().cm();

            // Height must be positive, whereas the other dimensions may be zero; a rejected value
            // keeps the default from the base constructor.
            if (_height > 0.0)
                _height_ = convLengthV.toBase(_height);
            if (_uf_width >= 0.0)
                this.uf_width_ = convLengthV.toBase(_uf_width);
            if (_uf_thick >= 0.0)
                this.uf_thick_ = convLengthV.toBase(_uf_thick);
            if (_w_thick >= 0.0)
                this.w_thick_ = convLengthV.toBase(_w_thick);
            if (_r_fillet >= 0.0)
                this.fillet_r_ = convLengthV.toBase(_r_fillet);
            // This fillet radius is converted without a sign check, so a negative value is stored
            // too.
            this.fillet_r1_ = convLengthV.toBase(_r1_fillet);
            // The inclination is stored unconverted because it is not a length.
            if (_f_inclination >= 0.0)
                this.f_inclination_ = _f_inclination;
            // Runs after all dimensions are set, since the derived values depend on them.
            this.calculateProperties();
        }


        // constructor for serialization

        protected CroSec_T(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }



        /// <summary>
        /// Half the upper flange thickness, e.g. 0.005 gives 0.0025.
        /// </summary>
        public override double zm { get { return uf_thick * 0.5; } }

        // circumference (,boundary) of the envelope area of the cross-section 
        // top view / in local coordinates from bottom to top of the profile / global y-z 
        public override double exteriorPerimeter
        {
            get
            {
                // Each fillet of radius r adds a quarter arc of π/2·r and removes 2r of straight
                // edge; e.g. height 0.1, width 0.1, r 0.01 gives 0.2 + 0.2 + 0.0314 − 0.04 =
                // 0.3914.
                double phi = Math.PI * 0.5;
                double ape = phi * fillet_r;
                // root beam
                return
                    2.0 * _height +
                    2.0 * uf_width +
                    2.0 * ape -
                    4.0 * fillet_r;
            }
        }

        public override double? [] dims
        {
            get
            {
                // Starts from the inherited array and overwrites its first four entries, so other
                // entries keep their base meaning.
                double? [] dims = base.dims;
                dims[0] = this._height;
                dims[1] = this.w_thick;
                dims[2] = this.uf_width;
                dims[3] = this.uf_thick;
                return dims;
            }
            set
            {
                // The base setter runs first so these assignments win; null entries keep the
                // current value and the lower flange is forced back to zero whatever was passed.
                base.dims = value;
                this._height_ = value[0] != null ? (double)value[0] : this._height;
                this.w_thick_ = value[1] != null ? (double)value[1] : this.w_thick;
                this.uf_width_ = value[2] != null ? (double)value[2] : this.uf_width;
                this.uf_thick_ = value[3] != null ? (double)value[3] : this.uf_thick;
                this.lf_width_ = 0.0;
                this.lf_thick_ = 0.0;
            }
        }

        public override string shape() { return "T"; }

        public override string ToString()
        {
            string profile_str = string.Empty;
            // Dimensions are listed only for unnamed profiles.
            if (name == string.Empty)
            {
                UnitConversion lengthConv = UnitsConversionFactory.Conv().cm();
                profile_str = " T-Profile: ";
                profile_str +=
                    " height:" + string.Format("{0:0.##}", lengthConv.toUnit(_height)) +
                    lengthConv.unitB;
                profile_str +=
                    " width:" + string.Format("{0:0.##}", lengthConv.toUnit(uf_width)) +
                    lengthConv.unitB;
                profile_str +=
                    " Flange-thick:" +
                    string.Format("{0:0.##}", lengthConv.toUnit(uf_thick)) +
                    lengthConv.unitB;
                profile_str +=
                    " Web-thick:" +
                    string.Format("{0:0.##}", lengthConv.toUnit(w_thick)) +
                    lengthConv.unitB;
                profile_str +=
                    " zs:" + string.Format("{0:0.##}", lengthConv.toUnit(this.Zs)) +
                    lengthConv.unitB;
            }
            return base.ToString() + profile_str;
        }

        public override void modifyHeight(double v)
        {
            // Values of zero or below are ignored; otherwise properties are recalculated and the
            // Guid renewed.
            if (v > 0.0)
            {
                this._height_ = v;
                this.calculateProperties();
                renewGuid();
            }
        }

        public override double getThickness()
        {
            // Uses the base thickness unchanged.
            return base.getThickness();
        }
        public override void modifyThickness(double value)
        {
            // The T is given one thickness, so flange and web both get the new value.
            if (value > 0)
            {
                this.uf_thick_ = value;
                this.w_thick_ = value;
                this.calculateProperties();
                renewGuid();
            }
        }

        public override void calculateProperties()
        {
            base.calculateProperties();

            // not sure about these values! they are just copied...
            alpha_lt = 0.76;
            // These factors replace whatever the base calculation set, so they must follow the
            // base call.
            alpha_y = 0.49;
            alpha_z = 0.49;
        }


        protected override Guid defaultGuid()
        {
            return new Guid("9AEBA3EE-C289-468F-A044-1EB82DEC8F17");
        }


        // protected functions

        protected override void setDefaults()
        {
            // Base defaults come first so the T values below overwrite them.
            base.setDefaults();
            UnitConversion convLengthV = UnitsConversionFactory.Conv().conversion["m"];

            this._height_ = convLengthV.toBase(default_height);
            this.lf_width_ = convLengthV.toBase(default_lf_width);
            this.uf_width_ = convLengthV.toBase(default_uf_width);
            this.lf_thick_ = convLengthV.toBase(default_lf_thick);
            this.uf_thick_ = convLengthV.toBase(default_uf_thick);
            this.w_thick_ = convLengthV.toBase(default_w_thick);
            this.name_ = "Default_T";
            this.family_ = "Default_T";
            // Assigns the fixed default Guid so the default T can be recognised.
            guid_ = defaultGuid();
        }
    }
}
