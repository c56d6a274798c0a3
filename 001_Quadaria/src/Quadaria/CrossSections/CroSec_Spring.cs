/*
 * Models a spring support as a cross section defined only by six stiffness values, with no
 * geometry or material. The values are read and written through props, turned into a single spring
 * element for the finite element model by FECroSecs, and reduced to one axial and one bending
 * value by stiffness. ToString lists them only for unnamed sections, and serialization stores the
 * array under the key "C".
 */
using Quadaria.CrossSections;
using Quadaria.Materials;
using Quadaria.Models;
using Quadaria.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;

namespace Quadaria.CrossSections
{
    [Serializable]
    [DataContract()]
    public class CroSec_Spring: CroSec, ISerializable
    {
        // the six entries of this array are the six stiffness parameters
        [DataMember()] private readonly double[] _c = new double[6];

        public CroSec_Spring() : base()
        {
        }

        public CroSec_Spring(
                string _family,
                string _name,
                string _country,
                Color? _color,
                double[] _c)
            : base(_family, _name, _country, _color)
        {
            // The passed array is stored as is, so later changes to the caller's array also change
            // this spring.
            this._c = _c;
        }

        protected CroSec_Spring(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The key "C" must match the one written in GetObjectData.
            _c = (double[])info.GetValue("C", typeof(double[]));
        }

        public double[] c => _c;

        public override string materialName { get { return string.Empty; } }

        public override FemMaterial material { get { return null; } }

        public override double? [] props
        {
            get
            {
                // Returns a fresh nullable copy, so changing the returned array leaves the stored
                // stiffness values untouched.
                double? [] dims = new double? [c.Length];
                for (int i = 0; i < c.Length; ++i) dims[i] = c[i];
                return dims;
            }
            set
            {
                // A null entry keeps the current value, e.g. {null, 5, null, null, null, null}
                // changes only c[1] to 5; value needs at least six entries, and the Guid is
                // renewed after any set.
                for (int i = 0; i < c.Length; ++i)
                    this.c[i] = value[i] != null ? (double)value[i] : this.c[i];
                this.renewGuid();
            }
        }

        protected override int nProps { get { return this.c.Length; } }

        public override void accept(CroSecVisitor visitor) { visitor.VisitCroSecSpring(this); }

        public override void calculateProperties() { }

        public override List<feb.ElementCroSec> FECroSecs(Model model, feb.Model fe_model, int family_id)
        {
            List<feb.ElementCroSec> ret = new List<feb.ElementCroSec>();
            // The arguments follow the stored order: three translational stiffnesses, then three
            // rotational ones; swigCMemOwn = false means this wrapper does not free the native
            // object.
            feb.Spring3DCroSec spring_crosec =
                new feb.Spring3DCroSec(c[0], c[1], c[2], c[3], c[4], c[5])
                { swigCMemOwn = false };
            // The spring is offset only when an eccentricity has been set.
            if (hasEccent)
            {
                spring_crosec.eccentricity(new feb.Vec3d(eccent_.X, eccent_.Y, eccent_.Z));
            }
            ret.Add(spring_crosec);
            return ret;
        }

        /// <summary>
        /// A spring has no geometry: height and thickness are zero, and the modify methods below
        /// ignore their input.
        /// </summary>
        public override double getHeight() { return 0; }

        public override double getThickness() { return 0; }

        public override void modifyHeight(double v) { }

        public override void modifyThickness(double value) { }

        public override string shape() { return "S"; }

        public override void stiffness(double L, out double axial_stiffness, out double bending_stiffness)
        {
            axial_stiffness = c[0];
            // Bending stiffness is the largest rotational value, e.g. c[3..5] = 2, 7, 4 gives 7; L
            // is not used.
            bending_stiffness = Math.Max(c[3], Math.Max(c[4], c[5]));
        }

        public override string ToString()
        {
            string spring_str = string.Empty;

            // Only unnamed springs show their values, since a named one is identified by
            // base.ToString.
            if (name == string.Empty)
            {
                UnitsConversionFactory ucf = UnitsConversionFactory.Conv();
                // The first three values are shown with the kN_m conversion, the last three with
                // kNm_rad.
                UnitConversion l_m = ucf.kN_m();
                UnitConversion m_rad = ucf.kNm_rad();
                spring_str = " Spring:";
                spring_str +=
                    " Ctx:" + string.Format("{0:0.##}", l_m.toUnit(this.c[0])) + l_m.unitB;
                spring_str +=
                    " Cty:" + string.Format("{0:0.##}", l_m.toUnit(this.c[1])) + l_m.unitB;
                spring_str +=
                    " Ctz:" + string.Format("{0:0.##}", l_m.toUnit(this.c[2])) + l_m.unitB;
                spring_str +=
                    " Crx:" + string.Format("{0:0.##}", m_rad.toUnit(this.c[3])) + m_rad.unitB;
                spring_str +=
                    " Cry:" + string.Format("{0:0.##}", m_rad.toUnit(this.c[4])) + m_rad.unitB;
                spring_str +=
                    " Crz:" + string.Format("{0:0.##}", m_rad.toUnit(this.c[5])) + m_rad.unitB;
            }
            return base.ToString() + spring_str;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("C", _c);
        }

        protected override Guid defaultGuid()
        {
            return new Guid("8B23A7C8-AD18-4D6B-A651-EA07C7372BE6");
        }

        /// <summary>
        /// Resets all six stiffnesses to zero and gives the default spring its fixed Guid, so it
        /// matches defaultGuid.
        /// </summary>
        protected override void setDefaults()
        {
            this.c[0] = 0.0;
            this.c[1] = 0.0;
            this.c[2] = 0.0;
            this.c[3] = 0.0;
            this.c[4] = 0.0;
            this.c[5] = 0.0;
            this.family_ = "Default_Spring";
            this.name_ = "Default_Spring";
            guid_ = defaultGuid();
        }
    }
}
