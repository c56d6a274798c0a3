/*
 * Holds a partial set of beam cross-section values and applies only those to other beams. Each
 * overridden setter stores its value through the base class and raises a matching flag. modify
 * then clones a target CroSec_Beam and copies just the flagged values onto the clone. The flags,
 * height and thickness are also written to and read from ISerialization data, and ToString lists
 * only the flagged entries.
 */
using Quadaria.Utilities;
using System;
using System.Runtime.Serialization;
using Quadaria.Geometry;

namespace Quadaria.CrossSections
{
    [Serializable, DataContract]
    public sealed class CroSec_BeamModifier : CroSec_Beam, ISerializable
    {
        #region enables one to modify individual entries of a CroSec_Beam

        
        /// <summary>
        /// Replacement height, read back by getHeight. It stays at the double default of 0 until
        /// modifyHeight is called, and it is only applied to a target when _modHeight is set.
        /// </summary>
        [DataMember] double _height;
        /// <summary>
        /// Every flag below starts false and becomes true only through its matching setter or
        /// method. modify, ToString and the serialization code all use the flags to decide which
        /// values count. No code here clears a flag once it is set.
        /// </summary>
        [DataMember] bool _modHeight;
        [DataMember] bool _modA;
        [DataMember] bool _modAlphaY;
        [DataMember] bool _modAlphaZ;
        [DataMember] bool _modAlphaLt;
        [DataMember] bool _modAy;
        [DataMember] bool _modAz;
        [DataMember] bool _modBeamIds;
        [DataMember] bool _modEcceLoc;
        [DataMember] bool _modFamily;
        [DataMember] bool _modIpp;
        [DataMember] bool _modIyy;
        [DataMember] bool _modIzz;
        [DataMember] bool _modWelyZNeg;
        [DataMember] bool ModWelyZPos;
        [DataMember] bool ModWelzYNeg;
        [DataMember] bool ModWelzYPos;
        [DataMember] bool _modWply;
        [DataMember] bool _modWplz;
        [DataMember] bool _modWt;
        /// <summary>
        /// Replacement thickness, accepted only through modifyThickness. Like _height, it is used
        /// only when _modThick is set.
        /// </summary>
        [DataMember] double _thickness;
        [DataMember] bool _modThick;

        /// <summary>
        /// The name starts as an empty string, not null, so the string concatenation in ToString
        /// always has a value to use until a name is assigned.
        /// </summary>
        public CroSec_BeamModifier() {
            name = string.Empty;
        }

        #region (de-)Serialize
        /// <summary>
        /// This deserialization constructor must read exactly the keys that GetObjectData writes.
        /// The base part is restored first through base(info, context). If a key string is renamed
        /// on only one side, loading saved data throws.
        /// </summary>
        private CroSec_BeamModifier(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
            _height = (double)info.GetValue("Height", typeof(double));
            _modHeight = (bool)info.GetValue("ModHeight", typeof(bool));
            _modA = (bool)info.GetValue("ModA", typeof(bool));
            _modAlphaY = (bool)info.GetValue("ModAlphaY", typeof(bool));
            _modAlphaZ = (bool)info.GetValue("ModAlphaZ", typeof(bool));
            _modAlphaLt = (bool)info.GetValue("ModAlphaLT", typeof(bool));
            _modAy = (bool)info.GetValue("ModAy", typeof(bool));
            _modAz = (bool)info.GetValue("ModAz", typeof(bool));
            _modBeamIds = (bool)info.GetValue("ModBeamIDs", typeof(bool));
            _modEcceLoc = (bool)info.GetValue("ModEcceLoc", typeof(bool));
            _modFamily = (bool)info.GetValue("ModFamily", typeof(bool));
            _modIpp = (bool)info.GetValue("ModIpp", typeof(bool));
            _modIyy = (bool)info.GetValue("ModIyy", typeof(bool));
            _modIzz = (bool)info.GetValue("ModIzz", typeof(bool));
            _modWelyZNeg = (bool)info.GetValue("ModWelyZNeg", typeof(bool));
            this.ModWelyZPos = (bool)info.GetValue("ModWelyZPos", typeof(bool));
            this.ModWelzYNeg = (bool)info.GetValue("ModWelzYNeg", typeof(bool));
            this.ModWelzYPos = (bool)info.GetValue("ModWelzYPos", typeof(bool));
            _modWply = (bool)info.GetValue("ModWply", typeof(bool));
            _modWplz = (bool)info.GetValue("ModWplz", typeof(bool));
            _modWt = (bool)info.GetValue("ModWt", typeof(bool));
            _thickness = (double)info.GetValue("Thickness", typeof(double));
            _modThick = (bool)info.GetValue("ModThickness", typeof(bool));
        }

        public override void GetObjectData(SerializationInfo info,
          StreamingContext context)
        {
            // Base values are written first, and the keys added after them must not collide with
            // the base class's keys.
            base.GetObjectData(info, context);

            info.AddValue("Height", _height);
            info.AddValue("ModHeight", _modHeight);
            info.AddValue("ModA", _modA);
            info.AddValue("ModAlphaY", _modAlphaY);
            info.AddValue("ModAlphaZ", _modAlphaZ);
            info.AddValue("ModAlphaLT", _modAlphaLt);
            info.AddValue("ModAy", _modAy);
            info.AddValue("ModAz", _modAz);
            info.AddValue("ModBeamIDs", _modBeamIds);
            info.AddValue("ModEcceLoc", _modEcceLoc);
            info.AddValue("ModFamily", _modFamily);
            info.AddValue("ModIpp", _modIpp);
            info.AddValue("ModIyy", _modIyy);
            info.AddValue("ModIzz", _modIzz);
            info.AddValue("ModWelyZNeg", _modWelyZNeg);
            info.AddValue("ModWelyZPos", this.ModWelyZPos);
            info.AddValue("ModWelzYNeg", this.ModWelzYNeg);
            info.AddValue("ModWelzYPos", this.ModWelzYPos);
            info.AddValue("ModWply", _modWply);
            info.AddValue("ModWplz", _modWplz);
            info.AddValue("ModWt", _modWt);
            info.AddValue("Thickness", _thickness);
            info.AddValue("ModThickness", _modThick);

        }
        #endregion
        /// <summary>
        /// Each override below reads straight from the base. Each setter stores through the base
        /// and then marks its flag, so setting A = 12 and nothing else makes modify copy only A
        /// onto the target.
        /// </summary>
        public override string family { 
                                      get { return base.family; } 
                                      set { base.family = value; _modFamily = true; } }

        public override Vector3 ecce_loc { 
                                           get { return base.ecce_loc; }
                                           set { base.ecce_loc = new Vector3(value); _modEcceLoc = true; } }

        public override double A { 
                                 get { return base.A; }
                                 set { base.A = value; _modA = true; } }

        public override double Ay { 
                                  get { return base.Ay; }
                                  set { base.Ay = value; _modAy = true; } }

        public override double Az { 
                                  get { return base.Az; }
                                  set { base.Az = value; _modAz = true; } }

        public override double Iyy { 
                                   get { return base.Iyy; }
                                   set { base.Iyy = value; _modIyy = true; } }

        public override double Wely_z_neg { 
                                    get { return base.Wely_z_neg; }
                                    // The sign is forced rather than checked: both 5 and -5 are
                                    // stored as -5. The positive-side setter below stores |value|
                                    // instead.
                                    set { base.Wely_z_neg = -Math.Abs(value); _modWelyZNeg = true; } }

        public override double Wely_z_pos { 
                                    get { return base.Wely_z_pos; }
                                    set { base.Wely_z_pos = Math.Abs(value); ModWelyZPos = true; } }
        
        public override double Wply { 
                                    get { return base.Wply; }
                                    set { base.Wply = value; _modWply = true; } }
        
        public override double Izz { 
                                   get { return base.Izz; }
                                   set { base.Izz = value; _modIzz = true; } }

        /// <summary>
        /// Same sign rule about the z axis: Welz_y_neg is always stored as -|value| and Welz_y_pos
        /// as +|value|.
        /// </summary>
        public override double Welz_y_neg { 
                                      get { return base.Welz_y_neg; }
                                      set { base.Welz_y_neg = -Math.Abs(value); ModWelzYNeg = true; } }
        
        public override double Welz_y_pos { 
                                      get { return base.Welz_y_pos; }
                                      set { base.Welz_y_pos = Math.Abs(value); ModWelzYPos = true; } }
        
        public override double Wplz { 
                                    get { return base.Wplz; }
                                    set { base.Wplz = value; _modWplz = true; } }
        
        public override double Ipp {
                                   get { return base.Ipp; }
                                   set { base.Ipp = value; _modIpp = true; } }
        
        public override double Wt { 
                                 get { return base.Wt; }
                                 set { base.Wt = value; _modWt = true; } }
        
        public override double alpha_y { 
                                       get { return base.alpha_y; }
                                       set { base.alpha_y = value; _modAlphaY = true; } }

        public override double alpha_z { 
                                       get { return base.alpha_z; }
                                       set { base.alpha_z = value; _modAlphaZ = true; } }

        public override double alpha_lt { 
                                        get { return base.alpha_lt; }
                                        set { base.alpha_lt = value; _modAlphaLt = true; } }
        
        #endregion

        /// <summary>
        /// Adding any element id flags the id list, so modify replaces the target's ids with this
        /// modifier's complete list.
        /// </summary>
        public override void AddElemId(string id) { base.AddElemId(id); _modBeamIds = true; }
        /// <summary>
        /// MemberwiseClone gives a shallow copy with the same flags, height and thickness.
        /// Reference-type fields end up shared between the original and the copy.
        /// </summary>
        public override CroSec Clone()            { return (CroSec)this.MemberwiseClone(); }
        public override double getHeight()        { return _height; }
        public override double getThickness()     { return _thickness; }

        /// <summary>
        /// All assignments go to the object returned by cs_beam.Clone(), never to cs_beam itself.
        /// Unflagged values keep whatever the clone already had, so a modifier with no flags set
        /// returns an unchanged clone.
        /// </summary>
        public CroSec_Beam modify(CroSec_Beam cs_beam) {
            CroSec_Beam csb_cl = (CroSec_Beam)cs_beam.Clone();

            if (_modFamily) csb_cl.family = this.family;
            // The clone's id list goes through cloneElemIds and clearElemIds before this
            // modifier's ids are added. The result is this modifier's list, not a merge with the
            // target's ids.
            if (_modBeamIds) { csb_cl.cloneElemIds(); csb_cl.clearElemIds(); foreach (string id in this.elemIds) csb_cl.AddElemId(id);}
            if (_modEcceLoc) csb_cl.ecce_loc = this.ecce_loc;

            // Height and thickness are applied before the individual section values. This order
            // makes any flagged value below the last write to that property on the clone.
            if (_modHeight) csb_cl.modifyHeight(getHeight());
            if (_modThick) csb_cl.modifyThickness(getThickness());
            if (_modA) csb_cl.A = this.A;
            if (_modAy) csb_cl.Ay = this.Ay;
            if (_modAz) csb_cl.Az = this.Az;
            if (_modIyy) csb_cl.Iyy = this.Iyy;
            // The values passed here are already sign-normalized by this class's setters. The
            // clone's own setters then receive, for example, -5 for Wely_z_neg.
            if (_modWelyZNeg) csb_cl.Wely_z_neg = this.Wely_z_neg;
            if (ModWelyZPos) csb_cl.Wely_z_pos = this.Wely_z_pos;
            if (_modWply) csb_cl.Wply = this.Wply;
            if (_modIzz) csb_cl.Izz = this.Izz;
            if (ModWelzYNeg) csb_cl.Welz_y_neg = this.Welz_y_neg;
            if (ModWelzYPos) csb_cl.Welz_y_pos = this.Welz_y_pos;
            if (_modWplz) csb_cl.Wplz = this.Wplz;
            if (_modIpp) csb_cl.Ipp = this.Ipp;
            if (_modWt) csb_cl.Wt = this.Wt;
            if (_modAlphaY) csb_cl.alpha_y = this.alpha_y;
            if (_modAlphaZ) csb_cl.alpha_z = this.alpha_z;
            if (_modAlphaLt) csb_cl.alpha_lt = this.alpha_lt;
            return csb_cl;
        }

        /// <summary>
        /// There is no range check here, so zero or a negative height is stored and flagged.
        /// </summary>
        public override void modifyHeight(double height) { _height = height; _modHeight = true; }

        /// <summary>
        /// Only strictly positive values are accepted. For 0, -2 or NaN the test !(thick &gt; 0.0)
        /// is true, so the call returns without storing or flagging anything. For 0.8, the value is
        /// stored and _modThick becomes true.
        /// </summary>
        public override void modifyThickness(double thick) { if (!(thick > 0.0)) return; _thickness = thick; _modThick = true; }
        
        public override string shape() { return string.Empty; }

        public override string ToString() {
            // One converter is used per kind of quantity: lengths in cm, areas in cm², second
            // moments in cm⁴, and section moduli in cm³. The cm³ converter is also used for Wt.
            // Each converter supplies both the converted number and the unit text unitB.
            UnitsConversionFactory cu = UnitsConversionFactory.Conv();
            UnitConversion cu_l = cu.cm();
            UnitConversion cu_A = cu.cm2();
            UnitConversion cu_I = cu.cm4();
            UnitConversion cu_W = cu.cm3();
            string strOut = "CroSecBeamModifier applies to cross section '" + this.name + "';";
            if(_modFamily) strOut = strOut + " family:" + this.family + ";";

            if (_modBeamIds) {
                // If the id list is empty, string.Join returns an empty result, so str is just two
                // quotes. The check below then leaves the "applies to elements" clause out.
                string str = "'" + string.Join("','", this.elem_ids_.ToArray()) + "'";
                if (str != @"''")
                    strOut = strOut + " applies to elements: " + str + ";";
            }
            // All three eccentricity components go through the length converter, and the unit is
            // written once after the closing parenthesis.
            if (_modEcceLoc) strOut = strOut + " ecce-loc:(" + cu_l.toUnit(this.ecce_loc.X) + "/" + cu_l.toUnit(this.ecce_loc.Y) + "/" + cu_l.toUnit(this.ecce_loc.Z) + ")" + cu_l.unitB + ";";

            if (_modHeight) strOut = strOut + " mod.height:" + cu_l.toUnit(getHeight()) + cu_l.unitB + ";";
            if (_modThick) strOut = strOut + " mod.thickness:" + cu_l.toUnit(getThickness()) + cu_l.unitB + ";";

            if (_modA) strOut = strOut + " A:" + cu_A.toUnit(this.A) + cu_A.unitB + ";";
            if (_modAy) strOut = strOut + " Ay:" + cu_A.toUnit(this.Ay) + cu_A.unitB + ";";
            if (_modAz) strOut = strOut + " Az:" + cu_A.toUnit(this.Az) + cu_A.unitB + ";";
            if (_modIyy) strOut = strOut + " Iyy:" + cu_I.toUnit(this.Iyy) + cu_I.unitB + ";";
            if (_modIzz) strOut = strOut + " Izz:" + cu_I.toUnit(this.Izz) + cu_I.unitB + ";";
            if (_modIpp) strOut = strOut + " Ipp:" + cu_I.toUnit(this.Ipp) + cu_I.unitB + ";";

            // For each axis the positive modulus is listed before the negative one. The negative
            // value shows with its stored minus sign.
            if (ModWelyZPos) strOut = strOut + " Wely+:" + cu_W.toUnit(this.Wely_z_pos) + cu_W.unitB + ";";
            if (_modWelyZNeg) strOut = strOut + " Wely-:" + cu_W.toUnit(this.Wely_z_neg) + cu_W.unitB + ";";
            if (_modWply) strOut = strOut + " Wply:" + cu_W.toUnit(this.Wply) + cu_W.unitB + ";";

            if (ModWelzYPos) strOut = strOut + " Welz+:" + cu_W.toUnit(this.Welz_y_pos) + cu_W.unitB + ";";
            if (ModWelzYNeg) strOut = strOut + " Welz-:" + cu_W.toUnit(this.Welz_y_neg) + cu_W.unitB + ";";
            if (_modWplz) strOut = strOut + " Wplz:" + cu_W.toUnit(this.Wplz) + cu_W.unitB + ";";
            if (_modWt) strOut = strOut + " Wt:" + cu_W.toUnit(this.Wt) + cu_W.unitB + ";";
            // The alpha factors are printed with a plain ToString() and no unit conversion.
            if (_modAlphaY) strOut = strOut + " alphaY:" + this.alpha_y.ToString() + ";";
            if (_modAlphaZ) strOut = strOut + " alphaZ:" + this.alpha_z.ToString() + ";";
            return strOut;
        }
    }
}
