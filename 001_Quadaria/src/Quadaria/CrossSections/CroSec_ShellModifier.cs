using Quadaria.Materials;
using Quadaria.Utilities;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Quadaria.CrossSections
{
    /// <summary>
    /// A class describing how a shell cross section is modified.
    /// This is used in the NModify method, to change the properties of an already
    /// defined shell cross section.
    /// </summary>
    [Serializable]
    [DataContract()]  // needed for using JSON
    public class CroSec_ShellModifier: CroSec_Shell, ISerializable
    {
        [DataMember()] private bool mod_heights_;
        [DataMember()] private bool mod_family_;
        [DataMember()] private bool mod_shell_ids_;

        /// <summary>
        /// Constructor, that does not directly modify a cross section, but is
        /// meant as input to the NModify function applied to an existing shell cross section.
        /// </summary>
        public CroSec_ShellModifier() : base()
        {
            name = string.Empty;
            ElemCrosecs = new InfiniteList<CroSec_Shell_ElemData>(new CroSec_Shell_ElemData(-1.0, 0.0, null));
        }

        protected CroSec_ShellModifier(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            mod_heights_ = (bool)info.GetValue("ModHeights", typeof(bool));
            mod_family_ = (bool)info.GetValue("ModFamily", typeof(bool));
            mod_shell_ids_ = (bool)info.GetValue("ModShellIDs", typeof(bool));
        }

        public override string family
        {
            get { return base.family; }
            set { base.family = value; mod_family_ = true; }
        }

        public override void AddElemId(string id)
        {
            base.AddElemId(id);
            mod_shell_ids_ = true;
        }

        public override void modifyHeights(List<double> heights)
        {
            base.modifyHeights(heights);
            mod_heights_ = true;
        }

        public override CroSec Clone()
        {
            return (CroSec)this.MemberwiseClone();
        }

        /// <summary>
        /// Modifies a shell cross section.
        /// </summary>
        /// <param name="cs_elem">A shell cross section to be modified.</param>
        /// <returns>A new modified shell cross section as a deep clone of cs_elem.</returns>
        public CroSec_Shell modify(CroSec_Shell cs_elem)
        {
            CroSec_Shell ret = (CroSec_Shell)cs_elem.Clone();
            if (mod_family_)
                ret.family = family;
            if (mod_shell_ids_)
            {
                ret.cloneElemIds();
                ret.clearElemIds();
                foreach (string id in elemIds) ret.AddElemId(id);
            }
            if (mod_heights_)  // set heights
                ret.modifyHeights(this);
            return ret;
        }

        public override string shape()
        {
            return string.Empty;
        }

        public override string ToString()
        {
            UnitsConversionFactory cf = UnitsConversionFactory.Conv();
            UnitConversion length = cf.cm();
            UnitConversion area = cf.cm2();
            UnitConversion volume = cf.cm3();
            UnitConversion inertias = cf.cm4();

            string ret = "CroSecBeamModifier applies to cross section '" + name + "';";
            if (mod_family_)
                ret += " family:" + family + ";";
            if (mod_shell_ids_)
            {
                string id_str = "'" + string.Join("','", elem_ids_.ToArray()) + "'";
                if (id_str != "''")
                    ret += " applies to elements: " + id_str + ";";
            }
            if (mod_heights_)
            {
                ret += " height:" + string.Format("{0:0.##}", length.toUnit(getHeight())) + length.unitB + "\n";

                int facenumber = 0;
                foreach (CroSec_Shell_ElemData eled in ElemCrosecs.Items)
                    ret +=
                        "\n  face:" + ++facenumber + " height:" +
                        string.Format("{0:0.##}", length.toUnit(eled.layers[0].height)) +
                        length.unitB;
                ret += "\n" + base.ToString();
            }
            return ret;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ModHeights", mod_heights_);
            info.AddValue("ModFamily", mod_family_);
            info.AddValue("ModShellIDs", mod_shell_ids_);
        }
    }
}
