using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using Quadaria.Utilities;
using SynoRo.Utilities;

namespace Quadaria.Materials
{
    /// <summary>
    /// A serializable abstract class for storing material definitions.
    /// </summary>
    [Serializable()]
    [DataContract(IsReference = true)]
    public abstract class FemMaterial : CommonObject, ICloneable, ISerializable
    {
        /// <summary>
        /// Represents the possible flow hypothesis of the material.
        /// </summary>
        [Serializable()]
        [DataContract(IsReference = true)]
        public enum FlowHypothesis
        {
            /// <summary>
            /// Represents the Mises flow hypotheses, usable for steel.
            /// For Mises, the strength values ft and fc are used as orthogonal stresses for the plastic domain.This can be used for both, steel and concrete.
            /// </summary>
            [EnumMember]
            mises,

            /// <summary>
            /// Represents the Tresca failure criteria. For Tresca, the strength values ft and fc are absolute values for both of the internal forces N1 and N3: |N1| == |N3| == fc/ft.
            /// The Tresca model could be used to model the plastic behavior of masonry.
            /// </summary>
            [EnumMember]
            tresca,

            /// <summary>
            ///  Represents the Rankine flow hypotheses, usable for concrete.
            ///  For Rankine, the strength values ft and fc are used as Rankine criteria for the plastic domain.
            /// </summary>
            [EnumMember]
            rankine,

            /// <summary>
            /// Represents the Tsai-Wu flow hypotheses, usable for Orthogonal / orthotropic materials like timber.
            /// For "Tsai-Wu" failure criteria fc and ft in the orthotropic material class must be defined for all axis of the orthotropic coordinate system.
            /// </summary>
            [EnumMember]
            tsaiwu
        }

        /// <summary>
        /// The default material family if non is specified by the user: "Steel".
        /// </summary>
        public const string default_family = "Steel";

        /// <summary>
        /// The default material type if non is specified by the user: "S235".
        /// </summary>
        public const string default_name = "S235";

        /// <summary>
        /// The default Young's Modulus if non is specified by the user: 21000 kN/cm².
        /// </summary>
        public const double default_E = 21000;

        /// <summary>
        /// The default shear modulus if non is specified by the user: 8076 kN/cm².
        /// </summary>
        public const double default_G = 8076;

        /// <summary>
        /// The default poisson's ratio if non is specified by the user: -1.
        /// </summary>
        public const double default_nue12 = -1;

        /// <summary>
        /// The default volumetric weight if non is specified by the user: 78.5 kN/m³.
        /// </summary>
        public const double default_gamma = 78.5;

        /// <summary>
        /// The default tensile strength if non is specified by the user: 23.5 kN/cm².
        /// </summary>
        public const double default_ft = 23.5;

        /// <summary>
        /// The default compressive strength if non is specified by the user: - 23.5 kN/cm².
        /// </summary>
        public const double default_fc = - 23.5;

        /// <summary>
        /// The default buckling factor if non is specified by the user: 13.6.
        /// </summary>
        public const double default_t12 = 13.6;

        /// <summary>
        /// The default plastic bending correction if non is specified by the user: 0.
        /// </summary>
        public const double default_f12 = 0;

        /// <summary>
        /// The default flow hypothethis if non is specified by the user: "MISES".
        /// </summary>
        public const string default_flowHypo = "MISES";

        /// <summary>
        /// The default thermal expansion coefficient if non is specified by the user: 1.2E-5 1/C°.
        /// </summary>
        public const double default_alphaT = 1.2e-5;

        [DataMember] protected bool user_defined_ = true;
        [DataMember] protected string name_;
        [DataMember] protected string family_;
        [DataMember] protected Color? color_;
        [DataMember] protected FlowHypothesis flowHypo_;
        [DataMember] protected List<string> _elem_ids = new List<string>();

        /// <summary>
        /// The global universal identifier of the material. Used for serialization, enlisting, and saving of a material.
        /// </summary>
        [DataMember]
        protected Guid guid_ = Guid.NewGuid();

        /// <summary>
        /// A protected constructor for serialization purposes. 
        /// </summary>
        protected FemMaterial()
        {
        }

        /// <summary>
        /// A protected constructor for deserialization. 
        /// </summary>
        protected FemMaterial(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // The keys read here must match those written in GetObjectData; a missing key makes
            // GetValue throw and the whole deserialization fails.
            user_defined_ = (bool) info.GetValue("UserDefined", typeof(bool));
            _elem_ids = (List<string>) info.GetValue("ElemIds", typeof(List<string>));
            name_ = (string) info.GetValue("Name", typeof(string));
            guid_ = (Guid) info.GetValue("Guid", typeof(Guid));
            family_ = (string) info.GetValue("Family", typeof(string));
            color_ = (Color?) info.GetValue("Color", typeof(Color?));
            flowHypo_ = (FlowHypothesis) info.GetValue("FlowHypothesis", typeof(FlowHypothesis));
        }

        /// <summary>
        /// Determines, whether this material is user-defined.
        /// </summary>
        public bool user_defined => user_defined_;

        /// <summary>
        /// The material's name.
        /// </summary>
        public string name => name_;

        /// <summary>
        /// The global universal identifier of the material.
        /// </summary>
        public Guid guid => guid_;

        /// <summary>
        /// The material's family, like steel, concrete, glulam, etc...
        /// </summary>
        public string family => family_;

        /// <summary>
        /// Which elements belong to this material?
        /// </summary>
        public List<string> elemIds => _elem_ids;

        /// <summary>
        /// returns always true.
        /// </summary>
        /// <returns></returns>
        public bool IsValid => true;

        /// <summary>
        /// The display color of the material.
        /// </summary>
        public Color? color
        {
            // Reading the color leaves the identifier untouched; only assigning a new color
            // replaces it.
            get => color_;
            set
            {
                color_ = value;
                // A new color gives the material a new identity, so Equals and GetHashCode treat
                // it as a different material from then on.
                renewGuid();
            }
        }

        /// <summary>
        /// How is to be divided into if-cases in the nonlinear calculation mode?
        /// </summary>
        public FlowHypothesis flowHypo
        {
            get => flowHypo_;
            // Unlike the color setter, changing the flow hypothesis keeps the current identifier.
            set => flowHypo_ = value;
        }

        /// <summary>
        /// Accepts a name or its enum index, ignoring case and surrounding blanks: " tresca " and
        /// "1" both give tresca. Throws on any other text; a null argument fails at Trim.
        /// </summary>
        public static FlowHypothesis FlowHypothesisFromString(string v)
        {
            var s = v.Trim().ToUpper();
            FlowHypothesis res;
            switch (s)
            {
                // default_flowHypo is "MISES", already upper case, so it matches after ToUpper.
                case default_flowHypo:
                case "0":
                    res = FlowHypothesis.mises;
                    break;
                case "TRESCA":
                case "1":
                    res = FlowHypothesis.tresca;
                    break;
                case "RANKINE":
                case "2":
                    res = FlowHypothesis.rankine;
                    break;
                case "TSAIWU":
                case "3":
                    res = FlowHypothesis.tsaiwu;
                    break;
                default:
                    throw new Exception($"Unknown flow-hypotheses: '{s}'");
            }

            return res;
        }

        /// <summary>
        /// Reads every row of a CSV material table and builds one material per row. The first row
        /// that fails aborts the whole read, and no partial list is returned.
        /// </summary>
        public static List<FemMaterial> readMaterialTable(string table_path)
        {
            var csv_reader = new CSVReader();
            csv_reader.read(table_path, -1, true, true);
            var materials = new List<FemMaterial>();
            var lineNumber = 0;

            foreach (var items in csv_reader.itemsTable)
            {
                // Only the type column "ISO", in any case, gives an isotropic material; every
                // other value, including an empty one, gives an orthotropic one.
                var isTypeISO = items[(int)TableEntries.type].ToUpper() == "ISO";
                FemMaterial new_m = isTypeISO ? new FemMaterial_Isotrop() : new FemMaterial_Orthotropic();

                try
                {
                    new_m.readBaseProperties(items, csv_reader);
                    materials.Add(new_m);
                }
                catch (Exception e)
                {
                    // The row counter is turned into the file's own line number so the message
                    // points at the line in the table.
                    throw new Exception(
                        $"Material table at '{table_path}'\nline number {csv_reader.lineNumber(lineNumber)}\n{e.Message}");
                }

                // Counts only rows that parsed, which is enough because the first failure leaves
                // the loop.
                lineNumber++;
            }

            return materials;
        }

        /// <summary>
        /// Table entries used by material table reader.
        /// </summary>
        [Serializable()]
        [DataContract(IsReference = true)]
        protected enum TableEntries
        {
            /// <summary>
            /// Column positions in a table row; column 0 is not read here.
            /// </summary>
            [EnumMember]
            family = 1,

            [EnumMember]
            name = 2,

            [EnumMember] type = 3
        }

        /// <summary>
        /// Renews the material's unique ID.
        /// </summary>
        public void renewGuid()
        {
            guid_ = Guid.NewGuid();
        }

        public void renewGuid(Guid guid)
        {
            // Sets a fixed identifier, so the material always compares equal to every other
            // instance given the same one.
            guid_ = guid;
        }

        /// <summary>
        /// shorthand for calling Young's modulus. Applies index i to distinguish orthotropic materials
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public abstract double E(int i = 0);

        /// <summary>
        /// shorthand for calling shear moudlus in 1-plane. Applied index i to distinguish orthotropic materials. 
        /// </summary>
        /// <returns></returns>
        public abstract double G12();

        public abstract double nue12();

        /// <summary>
        /// shorthand for calling shear moudlus in 3-direction / in point projection. Applied index i to distinguish orthotropic materials. 
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public abstract double G3(int i = 0);

        public abstract double gamma();

        public abstract double ft(int i = 0);

        public abstract double fc(int i = 0);

        public abstract double alphaT(int i = 0);

        public string FlowHypothesisToString()
        {
            switch (flowHypo)
            {
                case FlowHypothesis.mises:
                    return "Mises";
                case FlowHypothesis.rankine:
                    return "Rankine";
                case FlowHypothesis.tresca:
                    return "Tresca";
                case FlowHypothesis.tsaiwu:
                    return "TsaiWu";
                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// Equality depends only on the identifier, not on the property values, so two materials
        /// with the same numbers but different identifiers are unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as FemMaterial;
            return other != null && guid == other.guid;
        }

        public override int GetHashCode()
        {
            return guid.GetHashCode();
        }

        public bool matchIds(List<string> ids)
        {
            return Utils.Match(_elem_ids, ids);
        }

        public void cloneBeamIDs()
        {
            // Replaces the shared list with a private copy, for instance after Copy or Clone,
            // where the list is shared with the source.
            _elem_ids = new List<string>(_elem_ids);
        }

        public void clearBeamIDs()
        {
            // Assigns a new list rather than clearing the old one, so any material still sharing
            // the old list keeps its ids.
            _elem_ids = new List<string>();
        }

        public void AddBeamId(string id)
        {
            // Skips an id only when it equals the last one added, so consecutive duplicates are
            // collapsed but repeats further back are still added.
            if ((_elem_ids.Count > 0) && _elem_ids[_elem_ids.Count - 1] == id)
                return;
            _elem_ids.Add(id);
        }

        public string trait(int ind)
        {
            switch (ind)
            {
                // Index 0 gives the family; every other index, including negative ones, gives the
                // name.
                case 0:
                    return this.family;
                case 1:
                    return this.name;
                default:
                    return this.name;
            }
        }

        /// <summary>
        /// Adds this material to the list once per identifier and returns the already enlisted
        /// instance on a repeat. The map and the list must be kept in step: the stored index points
        /// into materials.
        /// </summary>
        public FemMaterial enlistMaterial(Dictionary<Guid, int> mat_guid2ind, List<FemMaterial> materials)
        {
            if (mat_guid2ind.TryGetValue(guid, out int i))
                return materials[i];
            mat_guid2ind[guid] = materials.Count;
            materials.Add(this);
            return this;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // store base class data
            info.AddValue("UserDefined", user_defined_);
            info.AddValue("ElemIds", _elem_ids);
            info.AddValue("Name", name_);
            info.AddValue("Guid", guid_);
            info.AddValue("Family", family_);
            // Color is nullable, so a null color is stored as null and restored as null.
            info.AddValue("Color", color_);
            info.AddValue("FlowHypothesis", flowHypo_);
        }

        public abstract string typeName();

        public abstract void Copy(FemMaterial other);

        public abstract void addTo(feb.Model femodel);

        public abstract void readBaseProperties(List<string> items, CSVReader csv_reader);

        public abstract void setMaterialPropertiesInSIUnits(string _family, string _name, List<double> properties,
            bool user_defined);
    }
}
