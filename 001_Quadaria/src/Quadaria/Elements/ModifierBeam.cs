/*
 * Holds a set of beam property overrides and applies them to other beam builder elements. Each
 * overridden property setter stores the value through the base class and raises a matching _mod
 * flag, so only properties that were assigned count as overrides. modify copies exactly those
 * flagged values onto a clone of the given element, together with a non-default orientation and
 * any user-set buckling lengths. ToString lists the same set in display units. The serialization
 * constructor and GetObjectData store the flags under matching keys.
 */
using System;
using Quadaria.Geometry;
using Quadaria.Loads;
using Quadaria.Loads.Combinations;
using Quadaria.Models;
using Quadaria.Nodes;
using Quadaria.Results;
using System.Windows.Forms;
using Quadaria.CrossSections;
using Quadaria.Utilities;
using static Quadaria.Elements.BuilderElementStraightLine;
using System.Runtime.Serialization;

namespace Quadaria.Elements
{
    [Serializable]
    [DataContract]
    public class ModifierBeam : BuilderBeam, ISerializable
    {
        #region stupid

        /// <summary>
        /// Set by the property setters below and read by modify and ToString; nothing shown here
        /// sets a flag back to false, even if the value is reassigned to its old value.
        /// </summary>
        [DataMember]
        private bool _mod_NIi;
        [DataMember]
        private bool _modBendingStiff;
        [DataMember]
        private bool _modCanBuckle;
        [DataMember]
        private bool _modCrosec;
        [DataMember]
        private bool _modEcceGlo;
        [DataMember]
        private bool _modEcceLoc;
        [DataMember]
        private bool _modIsActive;
        [DataMember]
        private bool _modModifiedHeight;
        [DataMember]
        private bool _modModifiedThick;

        public ModifierBeam()
        {
            id = string.Empty;
        }

        protected ModifierBeam(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Keys must equal those written in GetObjectData; SerializationInfo.GetValue throws
            // SerializationException when a key is missing.
            _mod_NIi = (bool)info.GetValue("ModNIi", typeof(bool));
            _modBendingStiff = (bool)info.GetValue("ModBendingStiff", typeof(bool));
            _modCanBuckle = (bool)info.GetValue("ModCanBuckle", typeof(bool));
            _modCrosec = (bool)info.GetValue("ModCrosec", typeof(bool));
            _modEcceGlo = (bool)info.GetValue("ModEcceGlo", typeof(bool));
            _modEcceLoc = (bool)info.GetValue("ModEcceLoc", typeof(bool));
            _modIsActive = (bool)info.GetValue("ModIsActive", typeof(bool));
            _modModifiedHeight = (bool)info.GetValue("ModModifiedHeight", typeof(bool));
            _modModifiedThick = (bool)info.GetValue("ModModifiedThick", typeof(bool));
        }

        #endregion

        public override CroSec crosec
        {
            // The getter reads the crosec_ field directly, while the setter stores through
            // base.crosec.
            get => crosec_;
            set
            {
                base.crosec = value;
                _modCrosec = true;
            }
        }

        /// <summary>
        /// id carries no modification flag, so modify never copies it onto the target.
        /// </summary>
        public override string id
        {
            get => _id;
            set { _id = value; }
        }

        public override bool canBuckle
        {
            get => (base.canBuckle);
            set
            {
                base.canBuckle = value;
                _modCanBuckle = true;
            }
        }

        public override double nII
        {
            get => base.nII;
            set
            {
                base.nII = value;
                _mod_NIi = true;
            }
        }

        public override bool bending_stiff
        {
            get => base.bending_stiff;
            set
            {
                base.bending_stiff = value;
                _modBendingStiff = true;
            }
        }

        public override Vector3 ecce_loc
        {
            get => base.ecce_loc;
            set
            {
                base.ecce_loc = value;
                _modEcceLoc = true;
            }
        }

        public override Vector3 ecce_glo
        {
            get => base.ecce_glo;
            set
            {
                base.ecce_glo = value;
                _modEcceGlo = true;
            }
        }

        public override double modified_height
        {
            get => base.modified_height;
            set
            {
                base.modified_height = value;
                _modModifiedHeight = true;
            }
        }

        public override double modified_thick
        {
            get => base.modified_thick;
            set
            {
                base.modified_thick = value;
                _modModifiedThick = true;
            }
        }

        public override bool is_active
        {
            get => base.is_active;
            set
            {
                base.is_active = value;
                _modIsActive = true;
            }
        }

        /// <summary>
        /// Shallow copy: the clone shares reference members such as crosec and keeps the current
        /// _mod flags.
        /// </summary>
        public override BuilderElement Clone()
            => (BuilderElement)this.MemberwiseClone();

        public BuilderElementStraightLine modify(BuilderElementStraightLine elem)
        {
            // The target is cloned first, and only the clone is written below.
            var clone = (BuilderElementStraightLine)elem.Clone();

            // Example: a modifier on which only crosec and is_active were set changes those two on
            // the clone and leaves canBuckle, nII, eccentricities and the rest as elem had them.
            if (_modCrosec)
            { clone.crosec = this.crosec; }

            if (_modCanBuckle)
            { clone.canBuckle = this.canBuckle; }

            if (_mod_NIi)
            { clone.nII = this.nII; }

            if (_modBendingStiff)
            { clone.bending_stiff = this.bending_stiff; }

            if (_modEcceLoc)
            { clone.ecce_loc = this.ecce_loc; }

            if (_modEcceGlo)
            { clone.ecce_glo = this.ecce_glo; }

            if (_modModifiedHeight)
            { clone.modified_height = this.modified_height; }

            if (_modModifiedThick)
            { clone.modified_thick = this.modified_thick; }

            if (_modIsActive)
            { clone.is_active = this.is_active; }

            // Orientation has no flag; any non-default orientation of the modifier replaces the
            // element's.
            if (!this.Ori.IsDefault)
            {
                clone.Ori = this.Ori;
            }

            // Only buckling lengths that are user values are copied onto the clone,
            // so those of the modifier replace the ones of the element.
            foreach (BucklingDir bkldir in Enum.GetValues(typeof(BucklingDir)))
            {
                if (BucklingLength_IsUserValue(bkldir))
                {
                    clone.BucklingLength_Set(bkldir, BucklingLength(bkldir, 0.0));
                }
            }

            return clone;
        }

        public override string ToString()
        {
            // Heights, thicknesses and eccentricities are shown in cm, buckling lengths in m and
            // nII in kN. Each entry appears only when its flag is set, and buckling lengths only
            // when user-set.
            UnitsConversionFactory factory = UnitsConversionFactory.Conv();
            UnitConversion length = factory.cm();
            UnitConversion length2 = factory.m();
            UnitConversion load = factory.kN();

            string s = "BeamAgent applies to '" + this.id + "';";

            if (_modModifiedHeight)
            { s += " mod.height:" + length.toUnit(modified_height).ToString() + length.unitB + ";"; }

            if (_modModifiedThick)
            { s += " mod.thickness:" + length.toUnit(modified_thick).ToString() + length.unitB + ";"; }

            if (_modIsActive)
            { if (is_active) { s += " active;"; } else { s += " inactive;"; } }

            if (_modBendingStiff)
            { if (this.bending_stiff) { s += " Beam;"; } else { s += " Truss;"; } }

            if (_modEcceLoc)
            { s += " ecce-loc:(" + length.toUnit(ecce_loc.X).ToString() + "/"
                                 + length.toUnit(ecce_loc.Y).ToString() + "/"
                                 + length.toUnit(ecce_loc.Z).ToString() + ")" + length.unitB + ";"; }

            if (_modEcceGlo)
            { s += " ecce-glo:(" + length.toUnit(ecce_glo.X).ToString() + "/"
                                 + length.toUnit(ecce_glo.Y).ToString() + "/"
                                 + length.toUnit(ecce_glo.Z).ToString() + ")" + length.unitB + ";"; }

            if (_modCanBuckle)
            {
                s += " buckling:";
                if (canBuckle)
                {
                    s += "on;";
                }
                else
                {
                    s += "off;";
                }
            }

            if (BucklingLength_IsUserValue(BucklingDir.bklY))
            {
                s += $" BklLenY:{length2.toUnit(BucklingLength(BucklingDir.bklY, 0.0))}{length2.unitB};";
            }

            if (BucklingLength_IsUserValue(BucklingDir.bklZ))
            {
                s += $" BklLenZ:{length2.toUnit(BucklingLength(BucklingDir.bklZ, 0.0))}{length2.unitB};";
            }

            if (BucklingLength_IsUserValue(BucklingDir.bklLT))
            {
                s += $" BklLenLt:{length2.toUnit(BucklingLength(BucklingDir.bklLT, 0.0))}{length2.unitB};";
            }

            if (_mod_NIi)
            { s += " nII:" + load.toUnit(nII).ToString() + load.unitB + ";"; }

            // The orientation text is appended as Ori.ToString returns it, with no separator added
            // here.
            if (!this.Ori.IsDefault)
            {
                s += this.Ori.ToString();
            }

            if (_modCrosec)
            {
                s += " crosec: " + crosec.ToString();
            }

            return s;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data is written first; the flag keys must match those read in the serialization
            // constructor.
            base.GetObjectData(info, context);
            info.AddValue("ModNIi", _mod_NIi);
            info.AddValue("ModBendingStiff", _modBendingStiff);
            info.AddValue("ModCanBuckle", _modCanBuckle);
            info.AddValue("ModCrosec", _modCrosec);
            info.AddValue("ModEcceGlo", _modEcceGlo);
            info.AddValue("ModEcceLoc", _modEcceLoc);
            info.AddValue("ModIsActive", _modIsActive);
            info.AddValue("ModModifiedHeight", _modModifiedHeight);
            info.AddValue("ModModifiedThick", _modModifiedThick);
        }
    }
}
