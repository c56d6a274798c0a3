/*
 * Holds shell property overrides and applies them to other shell builder elements. Each overridden
 * setter writes through the base class and raises a _mod flag, and modify copies only the flagged
 * values onto a clone of the given shell. The orientation is kept as x and z orientation lists
 * and, when not default, is rebuilt on the target's own mesh. ToString summarises the overrides,
 * and the flags are serialized under fixed keys.
 */
using Quadaria.Geometry;
using Quadaria.Loads;
using Quadaria.Loads.Combinations;
using Quadaria.Models;
using Quadaria.Nodes;
using Quadaria.Results;
using System.Collections.Generic;
using System.Windows.Forms;
using Quadaria.CrossSections;
using Quadaria.Utilities;
using System;
using System.Runtime.Serialization;

namespace Quadaria.Elements
{
    [Serializable]
    [DataContract]
    public class ModifierShell : BuilderShell, ISerializable
    {
        #region stupid
        [DataMember]
        private bool _mod_NIi;
        [DataMember]
        private bool _modCrosec;
        [DataMember]
        private bool _modIsActive;
        [DataMember]
        private bool _modModifiedHeight;

        public ModifierShell()
        { }

        protected ModifierShell(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Keys must match those written in GetObjectData; GetValue throws
            // SerializationException for a missing key.
            _mod_NIi = (bool)info.GetValue("ModNIi", typeof(bool));
            _modCrosec = (bool)info.GetValue("ModCrosec", typeof(bool));
            _modIsActive = (bool)info.GetValue("ModIsActive", typeof(bool));
            _modModifiedHeight = (bool)info.GetValue("ModModifiedHeight", typeof(bool));
        }

        #endregion

        public override bool is_active
        {
            get => base.is_active;
            set
            {
                base.is_active = value;
                _modIsActive = true;
            }
        }

        public override CroSec crosec
        {
            // The getter reads crosec_ directly, while the setter goes through base.crosec.
            get => crosec_;
            set
            {
                base.crosec = value;
                _modCrosec = true;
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

        public override double nII
        {
            get => base.nII;
            set
            {
                base.nII = value;
                _mod_NIi = true;
            }
        }

        public virtual IReadOnlyList<Vector3> xOriList
        {
            get { return this.Ori.XOriList; }
            set
            {
                // incoming Ori's could change in number
                // during a shell modification, so
                // we have to adapt and recreate the Ori
                var newOriWriter = this.Ori.Writer;
                // The incoming list is copied, so later changes to the caller's list do not reach
                // the orientation.
                newOriWriter.XOriList = new List<Vector3>(value);
                this.Ori = newOriWriter.Reader;
            }
        }

        public virtual IReadOnlyList<Vector3> zOriList
        {
            get { return this.Ori.ZOriList; }
            set
            {
                // incoming Ori's could change in number
                // during a shell modification, so
                // we have to adapt and recreate the Ori
                var newOriWriter = this.Ori.Writer;
                // Same rebuild as xOriList: copy the list into a writer of the current Ori, then
                // replace Ori with that writer's Reader.
                newOriWriter.ZOriList = new List<Vector3>(value);
                this.Ori = newOriWriter.Reader;
            }
        }

        /// <summary>
        /// id has no modification flag and is not copied by modify.
        /// </summary>
        public override string id
        {
            get => _id;
            set { _id = value; }
        }

        /// <summary>
        /// Shallow copy that keeps the current _mod flags and shares reference members.
        /// </summary>
        public override BuilderElement Clone()
            => (BuilderElement)this.MemberwiseClone();

        public BuilderShell modify(BuilderShell elem)
        {
            // Only the clone is written below.
            var clone = (BuilderShell)elem.Clone();

            if (_modCrosec)
            { clone.crosec = crosec; }

            if (_mod_NIi)
            { clone.nII = nII; }

            if (_modModifiedHeight)
            { clone.modified_height = modified_height; }

            if (_modIsActive)
            { clone.is_active = is_active; }

            // The target gets a new orientation built on its own mesh from copies of this
            // modifier's x and z lists, so the two objects do not share list instances.
            if (!Ori.IsDefault)
            {
                clone.Ori
                  = new BuilderElementShellOrientation(elem.mesh,
                                                       new List<Vector3>(this.xOriList),
                                                       new List<Vector3>(this.zOriList));
            }

            return clone;
        }

        public override string ToString()
        {
            UnitsConversionFactory factory = UnitsConversionFactory.Conv();
            UnitConversion length = factory.cm();
            UnitConversion lengthM = factory.m();
            UnitConversion load = factory.kN();

            // Only height, activity, nII and a non-default orientation are listed; a crosec
            // override does not appear in this text.
            string s = "ShellAgent applies to '" + this.id + "';";

            if (_modModifiedHeight)
            { s += " mod.height:" + length.toUnit(modified_height).ToString() + length.unitB + ";"; }

            if (_modIsActive)
            { if (is_active) { s += " active;"; } else { s += " inactive;"; } }

            if (_mod_NIi)
            { s += " nII:" + load.toUnit(nII).ToString() + load.unitB + ";"; }

            if (!this.Ori.IsDefault)
            {
                s += this.Ori.ToString();
            }

            return s;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Flag keys match those read by the serialization constructor, written after the base
            // data.
            base.GetObjectData(info, context);
            info.AddValue("ModNIi", _mod_NIi);
            info.AddValue("ModCrosec", _modCrosec);
            info.AddValue("ModIsActive", _modIsActive);
            info.AddValue("ModModifiedHeight", _modModifiedHeight);
        }
    }
}
