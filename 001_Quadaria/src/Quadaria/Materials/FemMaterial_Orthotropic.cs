using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;


using feb;
using Quadaria.Utilities;

using System.Runtime.Serialization;



namespace Quadaria.Materials {
    /// <summary> Represents an orthotropic material </summary>
    [Serializable()]
    [System.Runtime.Serialization.DataContract()]
    public class FemMaterial_Orthotropic : FemMaterial, ISerializable {

        #region serialization

        /// <summary>
        /// Column positions of a material row in the table; readBaseProperties uses each value as
        /// the item index, so index 0 of a row is never read here.
        /// </summary>
        [DataContract()]
        [Serializable()]
        protected enum TableEntries {
            [EnumMember]
            family = 1,
            [EnumMember]
            name = 2,
            [EnumMember]
            type = 3,
            [EnumMember]
            E1 = 4,
            [EnumMember]
            E2 = 5,
            [EnumMember]
            Gip = 6,
            [EnumMember]
            nue = 7,
            [EnumMember]
            Gtr1 = 8,
            [EnumMember]
            Gtr2 = 9,
            [EnumMember]
            gamma = 10,
            [EnumMember]
            alphaT1 = 11,
            [EnumMember]
            alphaT2 = 12,
            [EnumMember]
            fy1 = 13,
            [EnumMember]
            fc1 = 14,
            [EnumMember]
            fy2 = 15,
            [EnumMember]
            fc2 = 16,
            [EnumMember]
            t12 = 17,
            [EnumMember]
            f12 = 18,
            [EnumMember]
            flowHypothesis = 19,
            [EnumMember]
            colour = 20
        };

      
        /// <summary>
        /// Each two-element array holds the value for direction 1 at index 0 and direction 2 at
        /// index 1.
        /// </summary>
        [DataMember()]
        protected double[] E_ = new double[2];
        [DataMember()]
        protected double G12_;
        [DataMember()]
        protected double nue12_;
        [DataMember()]
        protected double[] G3_ = new double[2];
        [DataMember()]
        protected double gamma_;
        [DataMember()]
        protected double[] ft_ = new double[2];
        [DataMember()]
        protected double[] fc_ = new double[2];
        [DataMember()]
        protected double t12_;
        [DataMember()]
        protected double f12_;
        [DataMember()]
        protected double[] alphaT_ = new double[2];

        /// <summary>
        /// Reads the keys written by GetObjectData; a key renamed in one of the two methods must be
        /// renamed in the other.
        /// </summary>
        protected FemMaterial_Orthotropic(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) {
            E_ = (double[])info.GetValue("E", typeof(double[]));
            G12_ = (double)info.GetValue("G12", typeof(double));
            nue12_ = (double)info.GetValue("Nue12", typeof(double));
            G3_ = (double[])info.GetValue("G3", typeof(double[]));
            gamma_ = (double)info.GetValue("Gamma", typeof(double));
            ft_ = (double[])info.GetValue("Ft", typeof(double[]));
            fc_ = (double[])info.GetValue("Fc", typeof(double[]));
            t12_ = (double)info.GetValue("T12", typeof(double));
            f12_ = (double)info.GetValue("F12", typeof(double));
            alphaT_ = (double[])info.GetValue("AlphaT", typeof(double[]));
        }

        #endregion

        public FemMaterial_Orthotropic()
            : base() {
        }

        /// <summary> Constructs an orthotropic material. Dimensions must be 
        /// metrical compatible to the model dimensions </summary>
        /// <param name="_family"> A string that names the family uf the material. If
        /// _family is non empty, all elements using materials of the same family are
        /// clustered. These element clusters allow for selective output tailored to the
        /// user's needs. </param>
        /// <param name="_name"> A string that names this material. </param>
        /// <param name="_E1"> Modulus of elasticity in 1-direction 
        /// [kN/m²] сила/площадь. </param>
        /// <param name="_E2"> Modulus of elasticity in 2-direction 
        /// [kN/m²] сила/площадь. </param>
        /// <param name="_G12"> in plane shear modulus. [kN/m²] </param>
        /// <param name="_nue12"> Poissons Ratio. [|nue12|< sqrt(E1/E2)] </param>
        /// <param name="_G31"> out of plane shear modulus. 1-direction. [kN/m²] </param>
        /// <param name="_G32"> out of plane shear modulus. 2-direction. [kN/m²] </param>
        /// <param name="_gamma"> Specific weight [kN/m³] </param>
        /// <param name="_ft1"> allowed tension in 1-direction. [kN/m²] </param>
        /// <param name="_ft2"> allowed tension in 2-direction. [kN/m²] </param>
        /// <param name="_fc1"> allowed compression in 1-direction. [kN/m²] </param>
        /// <param name="_fc2"> allowed compression in 2-direction. [kN/m²] </param>
        /// <param name="_t12"> ultimate in-plane shear. [kN/m²] </param>
        /// <param name="_f12"> Tsai-Wu coefficient </param>
        /// <param name="_flowHypo"> Flow hypothesis </param>
        /// <param name="_alphaT1"> Thermic expansion coefficient in 1-direction. [1/°C] в градусах
        /// Цельсия </param>
        /// <param name="_alphaT2"> Thermic expansion coefficient in 2-direction. [1/°C] </param>
        /// <param name="color"> Material color. </param>
        public FemMaterial_Orthotropic(
           string _family, string _name,
            double _E1, double _E2, double _G12, double _nue12,
           double _G31, double _G32, double _gamma,
            double _ft1, double _ft2, double _fc1, double _fc2,
            double _t12, double _f12,
            FlowHypothesis _flowHypo, double _alphaT1, double _alphaT2,
                   Color? color) {
            setMaterialProperties(_family, _name, _E1, _E2, _G12,
                                  _nue12, _G31, _G32, _gamma, _ft1, _ft2, _fc1, _fc2,
                                  _t12, _f12, _flowHypo, _alphaT1, _alphaT2, color);
        }

        /// <summary>
        /// Throws ArgumentException unless other is a FemMaterial_Orthotropic.
        /// </summary>
        public FemMaterial_Orthotropic(FemMaterial other) {
            Copy(other);
        }


        /// <summary> Modulus of elasticity [kN/m²] in main directions. </summary>
        override public double E(int i = 0) {
            return E_[i];
        }
        /// <summary> Shear modulus [kN/m²] in plain (mn-direction). </summary>
        override public double G12() {
            return G12_;
        }
        /// <summary> Poissons Ratio. </summary>
        override public double nue12() {
            return nue12_;
        }
        /// <summary> Shear modulus [kN/m²] out of the plane. </summary>
        override public double G3(int i = 0) {
            return G3_[i];
        }
        /// <summary> Material specific weight [kN/m³]. </summary>
        override public double gamma() {
            return gamma_;
        }
        /// <summary> Maximum tension stress in 1 direction [kN/m²]. </summary>
        override public double ft(int i = 0) {
            return ft_[i];
        }
        /// <summary> Maximum compression stress in 1 direction (positive value!) [kN/m²]. </summary>
        override public double fc(int i = 0) {
            return fc_[i];
        }
        /// <summary> ultimate in-plane shear [kN/m²]. </summary>
        public double t12() {
            return t12_;
        }
        /// <summary> Tsai-Wu coefficient F12. </summary>
        public double f12() {
            return f12_;
        }
        /// <summary> Thermic expansion coefficient [1/°C] </summary>
        override public double alphaT(int i = 0) {
            return alphaT_[i];
        }
        /// <summary> Type of orthotropic material law </summary>
        override public string typeName() {
            return "ORTHO";
        }

        /// <summary>
        /// The arrays are copied, so after Copy each material holds its own E_, G3_, ft_, fc_ and
        /// alphaT_, and a write through setMaterialProperties or readBaseProperties changes only
        /// that material.
        /// </summary>
        override public void Copy(FemMaterial other_) {
            FemMaterial_Orthotropic other = other_ as FemMaterial_Orthotropic;
            if (other == null) {
                throw new ArgumentException("copy: other material is not of type 'FemMaterialOrthotropic'");
            }
            family_ = other.family;
            name_ = other.name;
            E_ = (double[])other.E_.Clone();
            G3_ = (double[])other.G3_.Clone();
            G12_ = other.G12_;
            nue12_ = other.nue12_;
            gamma_ = other.gamma();
            ft_ = (double[])other.ft_.Clone();
            fc_ = (double[])other.fc_.Clone();
            t12_ = other.t12_;
            f12_ = other.f12_;
            flowHypo_ = other.flowHypo_;
            alphaT_ = (double[])other.alphaT_.Clone();
            _elem_ids = other._elem_ids;
            color_ = other.color_;
        }

        override public object Clone() {
            // MemberwiseClone is shallow, so Copy gives the clone its own property arrays; the clone
            // shares its element id list with this material.
            FemMaterial_Orthotropic c = (FemMaterial_Orthotropic)this.MemberwiseClone();
            c.Copy(this);
            return c;
        }

        /// <summary>
        /// Passes the material to the solver model. With swigCMemOwn false the managed wrapper does
        /// not free the native material, which is left to the model it is added to.
        /// </summary>
        override public void addTo(feb.Model femodel) {

            // Relaxation factor sqrt(235000/ft), e.g. ft = 235000 kN/m² gives 1.0 and ft = 355000
            // gives about 0.81. ft = 0 gives infinity and a negative ft gives NaN.
            double relax_ft0 = Math.Sqrt(235000.0 / ft(0));
            double relax_ft1 = Math.Sqrt(235000.0 / ft(1));

            feb.Material material = new feb.OrthoMaterial(
                  E(0), E(1), G12(), nue12(), G3(0), G3(1),
                             gamma(),
                             ft(0), ft(1), fc(0), fc(1), t12(), f12(),
                             (feb.Material.StrengthCriteria)flowHypo,
                             relax_ft0, relax_ft1, alphaT(0), alphaT(1)) { swigCMemOwn = false };

            femodel.add(material);
        }


        /// <summary>
        /// Table values are read in kN/cm² and kN/m³ and converted to base units. Any failure is
        /// rethrown with the material and family name prepended, which drops the original exception
        /// type and stack.
        /// </summary>
        override public void readBaseProperties(List<string> items, Quadaria.Utilities.CSVReader csv_reader) {
            family_ = items[(int)TableEntries.family];
            name_ = items[(int)TableEntries.name];
            UnitsConversionFactory conv = UnitsConversionFactory.Conv();
            UnitConversion kN_cm2 = conv.conversion["kN/cm2"];
            UnitConversion kN_m3 = conv.conversion["kN/m3"];
            UnitConversion _dT = conv.conversion["1/C°"];
            try {
                E_[0] = kN_cm2.toBase(csv_reader.doubleValue(items, (int)TableEntries.E1));
                E_[1] = kN_cm2.toBase(csv_reader.doubleValue(items, (int)TableEntries.E2));
                G12_ = kN_cm2.toBase(csv_reader.doubleValue(items, (int)TableEntries.Gip));
                nue12_ = csv_reader.doubleValue(items, (int)TableEntries.nue);
                G3_[0] = kN_cm2.toBase(csv_reader.doubleValue(items, (int)TableEntries.Gtr1));
                G3_[1] = kN_cm2.toBase(csv_reader.doubleValue(items, (int)TableEntries.Gtr2));
                gamma_ = kN_m3.toBase(csv_reader.doubleValue(items, (int)TableEntries.gamma));
                ft_[0] = kN_cm2.toBase(csv_reader.doubleValue(items, (int)TableEntries.fy1));
                ft_[1] = kN_cm2.toBase(csv_reader.doubleValue(items, (int)TableEntries.fy2));
                fc_[0] = kN_cm2.toBase(csv_reader.doubleValue(items, (int)TableEntries.fc1));
                fc_[1] = kN_cm2.toBase(csv_reader.doubleValue(items, (int)TableEntries.fc2));
                t12_ = kN_cm2.toBase(csv_reader.doubleValue(items, (int)TableEntries.t12));
                f12_ = csv_reader.doubleValue(items, (int)TableEntries.f12);
                // flowHypo is read between the numeric fields, so a bad hypothesis string reports
                // the same way as a bad number.
                flowHypo = FemMaterial.FlowHypothesisFromString(items[(int)TableEntries.flowHypothesis]);
                alphaT_[0] = _dT.toBase(csv_reader.doubleValue(items, (int)TableEntries.alphaT1));
                alphaT_[1] = _dT.toBase(csv_reader.doubleValue(items, (int)TableEntries.alphaT2));
                color_ = csv_reader.colourValue(items, (int)TableEntries.colour, default_material_color);
            }
            catch (Exception e) {
                throw new Exception("material '" + name_ + "' of family '" + family_ + "':\n" + e.Message);
            }
            // A new Guid is issued only when every field was read; on an exception the material
            // keeps its old Guid with some fields already overwritten.
            renewGuid();
        }

        override public void setMaterialPropertiesInSIUnits(string _family, string _name, List<double> properties, bool user_defined) {
        }

        static readonly System.Drawing.Color default_material_color = Color.FromName("Beige");

        /// <summary>
        /// Produces one line: family, quoted name, the element ids it applies to (only when there
        /// are any), then all properties in display units.
        /// </summary>
        override public string ToString() {
            string s = family + " '" + name + "'";
            string notabene = String.Empty;
            if (_elem_ids != null) {
                notabene = String.Join("','", _elem_ids.ToArray());
            }
            if (notabene != String.Empty) {
                notabene = " applies to elements: '" + notabene + "';";
            }
            UnitsConversionFactory conv = UnitsConversionFactory.Conv();
            UnitConversion kN_cm2 = conv.kN_cm2();
            UnitConversion kN_m3 = conv.kN_m3();
            UnitConversion _dT = conv._dT();
            string sE = " E1:" + String.Format("{0:0.##}", kN_cm2.toUnit(E(0))) + kN_cm2.unitB + " E2:" + String.Format("{0:0.##}", kN_cm2.toUnit(E(1))) + kN_cm2.unitB;
            string sG12 = " G12:" + String.Format("{0:0.##}", kN_cm2.toUnit(G12())) + kN_cm2.unitB;
            string snue12 = " nue12:" + String.Format("{0:0.##}", nue12());
            string sG3 = " G31:" + String.Format("{0:0.##}", kN_cm2.toUnit(G3(0))) + kN_cm2.unitB + " G32:" + String.Format("{0:0.##}", kN_cm2.toUnit(G3(1))) + kN_cm2.unitB;
            string sgamma = " gamma:" + String.Format("{0:0.####}", kN_m3.toUnit(gamma())) + kN_m3.unitB;
            string sBeta = " alphaT1:" + String.Format("{0:0.0E+0}", _dT.toUnit(alphaT(0))) + _dT.unitB + " alphaT2:" + String.Format("{0:0.0E+0}", _dT.toUnit(alphaT(1))) + _dT.unitB;
            string sfy = " ft1:" + String.Format("{0:0.##}", kN_cm2.toUnit(ft(0))) + kN_cm2.unitB + " ft2:" + String.Format("{0:0.##}", kN_cm2.toUnit(ft(1))) + kN_cm2.unitB;
            string sfc = " fc1:" + String.Format("{0:0.##}", kN_cm2.toUnit(fc(0))) + kN_cm2.unitB + " fc2:" + String.Format("{0:0.##}", kN_cm2.toUnit(fc(1))) + kN_cm2.unitB;
            string sf12 = " F12:" + String.Format("{0:0.0E+0}", f12());
            string sflw = " flowHypo: " + FlowHypothesisToString();


            return s + notabene + sE + sG12 + snue12 + sG3 + sgamma + sBeta + sfy + sfc + sf12 + sflw;
        }



        /// <summary>
        /// Key names must match the serialization constructor.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("E", E_);
            info.AddValue("G12", G12_);
            info.AddValue("Nue12", nue12_);
            info.AddValue("G3", G3_);
            info.AddValue("Gamma", gamma_);
            info.AddValue("Ft", ft_);
            info.AddValue("Fc", fc_);
            info.AddValue("T12", t12_);
            info.AddValue("F12", f12_);
            info.AddValue("AlphaT", alphaT_);
        }

        #region private

        /// <summary>
        /// Stores the values first and validates afterwards, so a material that fails validation is
        /// still left holding the new values. Checks run in order and only the first failing one is
        /// reported.
        /// </summary>
        protected void setMaterialProperties(
                 string _family, string _name,
                 double _E1, double _E2, double _Gip, double _nue12,
                 double _Gtr1, double _Gtr2, double _gamma,
                 double _ft1, double _ft2, double _fc1, double _fc2,
                 double _t12, double _f12,
                 FlowHypothesis _flowHypo, double _alphaT1, double _alphaT2, Color? _color) {
            family_ = _family;
            name_ = _name;
            color_ = _color;
            E_[0] = _E1;
            E_[1] = _E2;
            G12_ = _Gip;
            nue12_ = _nue12;
            G3_[0] = _Gtr1;
            G3_[1] = _Gtr2;
            gamma_ = _gamma;
            ft_[0] = _ft1;
            ft_[1] = _ft2;
            fc_[0] = _fc1;
            fc_[1] = _fc2;
            t12_ = _t12;
            f12_ = _f12;
            flowHypo_ = _flowHypo;
            alphaT_[0] = _alphaT1;
            alphaT_[1] = _alphaT2;
            // nue12 = -1 asks for the Huber default, which is computed from E1, E2 and G12 and is
            // then itself checked against sqrt(E1/E2).
            if (nue12() == -1.0) {
                nue12_ = default_nue_Huber();
            }
            string error_msg = String.Empty;
            if (G12() == 0.0) {
                error_msg = "'" + name + "': in-plane shear modulus G12=0 is not possible.";
            }
            else if (G3(0) == 0.0) {
                error_msg = "'" + name + "': transverse shear modulus G31=0 is not possible.";
            }
            else if (G3(1) == 0.0) {
                error_msg = "'" + name + "': transverse shear modulus G32=0 is not possible.";
            }
            else if (E(0) == 0.0) {
                error_msg = "'" + name + "': Young's Modulus E1=0 is not possible.";
            }
            else if (E(1) == 0.0) {
                error_msg = "'" + name + "': Young's Modulus E2=0 is not possible.";
            }
            else if (Math.Abs(nue12()) >= Math.Sqrt((E(0) / E(1)))) {
                error_msg = "'" + name + "': Abs(nue) >= Sqrt(E1/E2) is not possible.";
            }
            else if (fc_[0] >= ft_[0]) {
                error_msg = "direction 1: compressive strength fc is larger than ft. This can not be the case. Compressive stresses are negative, tensile stresses positive.";
            }
            else if (fc_[1] >= ft_[1]) {
                error_msg = "direction 2: compressive strength fc is larger than ft. This can not be the case. Compressive stresses are negative, tensile stresses positive.";
            }
            else if (f12_ >= 1.0 || f12_ <= -1.0) {
                error_msg = "The Tsai-Wu coefficient F12 shoul be >-1 and <1.";
            }
            if (error_msg != String.Empty) {
                throw new Exception(error_msg);
            }
            // The Guid is renewed only after validation has passed.
            renewGuid();
        }

        /// <summary>
        /// E1/(2·G12) - sqrt(E1/E2); e.g. E1 = E2 = 2.1e8 and G12 = 8.1e7 give 1.296 - 1 = 0.296.
        /// </summary>
        double default_nue_Huber() {
            return (E_[0] / (2.0 * G12_)) - Math.Sqrt(E_[0] / E_[1]);
        }
        #endregion

    }
}
