using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using Quadaria.Utilities;

namespace Quadaria.Materials
{
    /// <summary>
    /// This is the class for isotropic material models.
    /// </summary>
    [Serializable()]
    [DataContract(IsReference = true)]
    public class FemMaterial_Isotrop : FemMaterial, ISerializable
    {
        [DataMember] protected double E_;
        [DataMember] protected double G12_;
        [DataMember] protected double G3_;
        [DataMember] protected double gamma_;
        [DataMember] protected double ft_;
        [DataMember] protected double fc_;
        [DataMember] protected double alphaT_;

        /// <summary>
        /// This color is used only for rows read from a table that give no color.
        /// </summary>
        private static readonly Color default_material_color = Color.FromName("Aquamarine");

        /// <summary>
        /// A serialization supporting empty constructor.
        /// </summary>
        public FemMaterial_Isotrop()
        {
        }

        /// <summary>
        /// Creating an isotropic material in SI-units.
        /// </summary>
        /// <param name="_family">the family, like concrete or steel or whatsoever</param>
        /// <param name="_name">the material name, like C20 or S235</param>
        /// <param name="_E">Young's modulus in Pa = N/m²</param>
        /// <param name="_Gip">shear modulus in plane 1 in Pa = N/m²</param>
        /// <param name="_Gtr">shear modulus of the cross-section in Pa = N/m²</param>
        /// <param name="_gamma">Weight per unit volume in N/m³</param>
        /// <param name="_ft">Resistance against tension in Pa = N/m²</param>
        /// <param name="_fc">Resistance against compression in Pa = N/m²</param>
        /// <param name="_flowHypo">Flow hypothesis as enum type.</param>
        /// <param name="_alphaT">Coefficient of thermal expansion in 1/K</param>
        /// <param name="_color">Display color of the material</param>
        public FemMaterial_Isotrop(string _family, string _name, double _E, double _Gip, double _Gtr, double _gamma,
            double _ft, double _fc, FlowHypothesis _flowHypo, double _alphaT, Color? _color)
        {
            this.setMaterialPropertiesInSIUnits(_family, _name, _E, _Gip, _Gtr, _gamma, _ft, _fc, _flowHypo, _alphaT,
                _color);
        }

        /// <summary>
        /// Copies an given other FemMaterial
        /// </summary>
        /// <param name="other">other material</param>
        public FemMaterial_Isotrop(FemMaterial other)
        {
            Copy(other);
        }

        protected FemMaterial_Isotrop(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            E_ = (double) info.GetValue("E", typeof(double));
            G12_ = (double) info.GetValue("G12", typeof(double));
            G3_ = (double) info.GetValue("G3", typeof(double));
            gamma_ = (double) info.GetValue("Gamma", typeof(double));
            ft_ = (double) info.GetValue("Ft", typeof(double));
            fc_ = (double) info.GetValue("Fc", typeof(double));
            alphaT_ = (double) info.GetValue("AlphaT", typeof(double));
        }

        /// <summary>
        /// Retrieves a property from the isotropic material.
        /// </summary>
        /// <param name="i">ignoring index.</param>
        /// <returns>Young's modulus in Pa = N/m²</returns>
        public override double E(int i = 0)
        {
            return E_;
        }

        public override double G12()
        {
            return G12_;
        }

        public override double nue12()
        {
            // Isotropic relation G = E / (2(1+ν)) solved for ν. Example: E 21000 and G12 8076 give
            // about 0.300. Returns infinity or NaN when G12 is zero.
            return 0.5 * E_ / G12_ - 1.0;
        }

        /// <summary>
        /// Retrieves a property from the isotropic material.
        /// </summary>
        /// <param name="i">ignoring index.</param>
        /// <returns>transverse shear modulus in Pa = N/m²</returns>
        public override double G3(int i = 0)
        {
            return G3_;
        }

        public override double gamma()
        {
            return gamma_;
        }

        public override double ft(int i = 0)
        {
            return ft_;
        }

        public override double fc(int i = 0)
        {
            return fc_;
        }

        public override double alphaT(int i = 0)
        {
            return alphaT_;
        }

        public override string typeName()
        {
            return "ISO";
        }

        public override void Copy(FemMaterial other_)
        {
            var other = other_ as FemMaterial_Isotrop;
            if (other == null)
                throw new ArgumentException("copy: other material is not of type 'FemMaterialIsotrop'");

            this.family_ = other.family;
            this.name_ = other.name;
            // Copies the identifier too, so the copy equals the source.
            this.guid_ = other.guid_;
            this.E_ = other.E_;
            this.G3_ = other.G3_;
            this.G12_ = other.G12_;
            this.gamma_ = other.gamma();
            this.ft_ = other.ft_;
            this.fc_ = other.fc_;
            this.flowHypo_ = other.flowHypo_;
            this.alphaT_ = other.alphaT_;
            // Shares the element id list with the source instead of copying it; call cloneBeamIDs
            // to separate the two lists.
            this._elem_ids = other._elem_ids;
            this.color_ = other.color_;
        }

        public override object Clone()
        {
            // A shallow copy: the identifier and the element id list are shared with the original.
            return this.MemberwiseClone();
        }

        public override void addTo(feb.Model femodel)
        {
            // sqrt(235 MPa / ft), with ft in kN/m2. Example: ft = 235000 kN/m2 gives 1. An ft of zero
            // divides by zero.
            double fy = Math.Sqrt(235000.0 / ft(0));
            // The cast depends on FlowHypothesis and StrengthCriteria having the same numeric
            // order.
            feb.Material fm = new feb.IsoMaterial(E(0), G12(), G3(0), gamma(), ft(0), fc(0), (feb.Material.StrengthCriteria)flowHypo, fy, alphaT(0));
            // The model takes ownership of the native object, so the managed wrapper must not free
            // it.
            fm.swigCMemOwn = false;
            femodel.add(fm);
        }

        /// <summary>
        /// Table entries used by material table reader.
        /// </summary>
        [Serializable()]
        [DataContract(IsReference = true)]
        protected new enum TableEntries
        {
            [EnumMember] family = 1,

            [EnumMember] name = 2,

            [EnumMember] type = 3,

            [EnumMember] E = 4,

            [EnumMember] G12 = 5,

            [EnumMember] G3 = 6,

            [EnumMember] gamma = 7,

            [EnumMember] alphaT = 8,

            [EnumMember] fy = 9,

            [EnumMember] fc = 10,

            [EnumMember] flowHypothesis = 11,

            [EnumMember] colour = 12
        }

        public override void readBaseProperties(List<string> items, CSVReader csv_reader)
        {
            family_ = csv_reader.stringValue(items, (int) TableEntries.family, string.Empty);
            name_ = csv_reader.stringValue(items, (int) TableEntries.name, string.Empty);

            var cFactory = UnitsConversionFactory.Conv();
            var kN_cm2 = cFactory.conversion["kN/cm2"];
            var kN_m3 = cFactory.conversion["kN/m3"];
            var C_1 = cFactory.conversion["1/C°"];

            // reading actual information
            try
            {
                // Table values are in kN/cm², kN/m³ and 1/°C and are converted to SI units here.
                E_ = kN_cm2.toBase(csv_reader.doubleValue(items, (int) TableEntries.E));
                G12_ = kN_cm2.toBase(csv_reader.doubleValue(items, (int) TableEntries.G12));
                G3_ = kN_cm2.toBase(csv_reader.doubleValue(items, (int) TableEntries.G3));
                gamma_ = kN_m3.toBase(csv_reader.doubleValue(items, (int) TableEntries.gamma));
                // The table's fy column is stored as ft.
                ft_ = kN_cm2.toBase(csv_reader.doubleValue(items, (int) TableEntries.fy));
                fc_ = kN_cm2.toBase(csv_reader.doubleValue(items, (int) TableEntries.fc));
                // "fy" is stored as yield stress
                // it is stored as "ft" since in principle ft == fc == fy for isotrope materials
                alphaT_ = C_1.toBase(csv_reader.doubleValue(items, (int) TableEntries.alphaT));
                // If the column is empty, "mises" is used, which parses after ToUpper.
                flowHypo = FlowHypothesisFromString(csv_reader.stringValue(items, (int) TableEntries.flowHypothesis, "mises"));
                color_ = csv_reader.colourValue(items, (int) TableEntries.colour, default_material_color);
            }
            catch (Exception e)
            {
                // The message names the material so the caller can add the line number on top.
                throw new Exception($"material '{name_}' of family '{family_}':\n{e.Message}");
            }

            // assign a new unique material ID
            renewGuid();
        }


        public override void setMaterialPropertiesInSIUnits(string _family, string _name, List<double> properties,
            bool user_defined)
        {
            // Extra values past the seventh are ignored.
            if (properties.Count < 7)
                throw new Exception(
                    "For setting the properties of an isotropic material seven properties are needed: " +
                    "E, G12, G3, gamma, alphaT, ft, fc. " + properties.Count.ToString() + " were provided.");

            this.family_ = _family;
            this.name_ = _name;
            // The color and the flow hypothesis are not set here and keep their previous values.
            this.user_defined_ = user_defined;

            var cFactory = UnitsConversionFactory.Conv();
            var kN_cm2 = cFactory.conversion["kN/cm2"];
            var kN_m3 = cFactory.conversion["kN/m3"];
            var C_1 = cFactory.conversion["1/C°"];

            this.E_ = kN_cm2.toBase(properties[0]);
            this.G12_ = kN_cm2.toBase(properties[1]);
            this.G3_ = kN_cm2.toBase(properties[2]);
            this.gamma_ = kN_m3.toBase(properties[3]);
            this.alphaT_ = C_1.toBase(properties[4]);
            this.ft_ = kN_cm2.toBase(properties[5]);
            this.fc_ = kN_cm2.toBase(properties[6]);

            // assign a new material ID
            renewGuid();
        }

        /// <summary>
        /// A string representation in Units in kN and cm
        /// </summary>
        /// <returns>a string representationen of the isotrope material</returns>
        public override string ToString()
        {
            string res = $"{family} '{name}'";
            string ids_s = string.Empty;
            if (_elem_ids != null)
                ids_s = string.Join("','", _elem_ids.ToArray());
            if (ids_s != string.Empty)
                ids_s = $" applies to elements: '{ids_s}';";

            var cFactory = UnitsConversionFactory.Conv();
            var kN_cm2 = cFactory.kN_cm2();
            var kN_m3 = cFactory.kN_m3();
            var C_1 = cFactory._dT();

            string var_E = $" E:{kN_cm2.toUnit(E(0)):0.##}{kN_cm2.unitB}";
            string var_G12 = $" G12:{kN_cm2.toUnit(G12()):0.##}{kN_cm2.unitB}";
            string var_G3 = $" G3:{kN_cm2.toUnit(G3(0)):0.##}{kN_cm2.unitB}";
            string var_gamma = $" gamma:{kN_m3.toUnit(gamma()):0.####}{kN_m3.unitB}";
            string var_ft = $" ft:{kN_cm2.toUnit(ft(0)):0.##}{kN_cm2.unitB}";
            string var_fc = $" fc:{kN_cm2.toUnit(fc(0)):0.##}{kN_cm2.unitB}";
            string var_alphaT = $" alphaT:{C_1.toUnit(alphaT(0)):0.0E+0}{C_1.unitB}";
            string hypo = $" flowHypo: {FlowHypothesisToString()}";
            string rest = "; " + base.ToString();

            return res + ids_s + var_E + var_G12 + var_G3 + var_gamma + var_alphaT + var_ft + var_fc + hypo + rest;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("E", E_);
            info.AddValue("G12", G12_);
            info.AddValue("G3", G3_);
            info.AddValue("Gamma", gamma_);
            info.AddValue("Ft", ft_);
            info.AddValue("Fc", fc_);
            info.AddValue("AlphaT", alphaT_);
        }

        /// <summary>
        /// Protected method for setting and checking the material properties.
        /// </summary>
        protected void setMaterialPropertiesInSIUnits(string _family, string _name, double _E, double _Gip, double _Gtr,
            double _gamma, double _ft, double _fc, FlowHypothesis _flowHypo, double _alphaT, Color? _color)
        {
            family_ = _family;
            name_ = _name;
            color_ = _color;

            E_ = _E;
            G12_ = _Gip;
            G3_ = _Gtr;
            gamma_ = _gamma;
            ft_ = _ft;
            fc_ = _fc;
            flowHypo_ = _flowHypo;
            alphaT_ = _alphaT;

            // Only exact zero is rejected here; negative values still pass. These checks run after
            // the fields are assigned, so a failed check leaves the object holding the rejected
            // values.
            if (G12() == 0.0)
            {
                throw new Exception("'" + name + "': in-plane shear modulus Gip=0 is not allowed.");
            }

            if (G3() == 0.0)
            {
                throw new Exception("'" + name + "': transverse shear modulus Gtr=0 is not allowed.");
            }

            if (E() == 0.0)
            {
                throw new Exception("'" + name + "': Young's Modulus E=0 is not allowed.");
            }

            // Compression is negative, so fc must not be greater than ft. Example: fc = -3, ft =
            // 0.135 is accepted.
            if (this.fc_ > this.ft_)
            {
                throw new Exception("'" + name + "': compressive strength fc is larger than ft." +
                                    " This can not be the case. Compressive stresses are negative, tensile stresses positive.");
            }

            // assign a new unique material ID
            renewGuid();
        }
    }
}
