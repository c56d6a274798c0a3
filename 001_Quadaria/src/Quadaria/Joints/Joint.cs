/*
 * Holds spring stiffnesses for the two ends of beams and trusses, with six nullable entries per
 * end, plus the ids of the elements they apply to. The addTo overload taking an element list looks
 * up element indices through an IdMapper. It merges this joint into each beam's or truss's
 * existing joint, keeping the smaller value per entry. When the finite element model is built, the
 * beam overload turns each end that has a set entry into a Spring3D between a cloned node and the
 * original node, and puts the clone into the node list. Setting name, c or props gives the joint a
 * fresh GUID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using Quadaria.Utilities;   // Clone
using Quadaria.Elements;
using Quadaria.Geometry;
using SynoRo.Utilities;

namespace Quadaria.Joints {
    // "Joint" serves as base class for the derived joint classes.
    // Each instance of this object holds:
    // - 12 double values that correspond to the joint properties at the two ends
    // - the names of the elements to which the joint has to be applied

    [Serializable()]
    [DataContract]
    public class Joint : CommonObject, ICloneable, ISerializable {
        /// <summary>
        /// Entries per beam end. The index into c_ is node_ind*6+k, so indices 0–5 belong to the
        /// begin node and 6–11 to the end node. Within each group the first three are translations
        /// and the last three rotations, as the ToString labels show.
        /// </summary>
        public const int dofs = 6;
        /// <summary>
        /// Scales the beam's axial and bending stiffness into the spring value used for every null
        /// entry at an end that has at least one set entry.
        /// </summary>
        public const double stiffness_factor = 100000.0;

        [DataMember]
        protected string name_ = String.Empty;

        [DataMember]
        protected Guid guid_ = Guid.NewGuid();

        // Contains one node's joint properties at the "begin" and one node's "end".
        // May contain null values that mean: "not specified", 
        // so in that case we can not assert that there is a joint specified.
        [DataMember]
        protected double?[] c_ = new double?[12];

        [DataMember]
        protected List<string> elem_ids_ = new List<string>();

        public Joint() : base() { }

        /// <summary>
        /// Keeps the caller's array itself, so later changes to that array show in this joint. The
        /// GUID stays the one from the field initializer.
        /// </summary>
        public Joint(double?[] c) {
            c_ = c;
        }

        // Constructor for deserialization
        // C.f.: https://msdn.microsoft.com/en-us/library/ty01x675
        protected Joint(SerializationInfo info,
                     StreamingContext context) : base(info,context){
            // The keys read here must match those written in GetObjectData.
            name_ = (string)info.GetValue("Name", typeof(string));
            guid_ = (Guid)info.GetValue("Guid", typeof(Guid));
            c_ = (double?[])info.GetValue("C", typeof(double?[]));
            elem_ids_ = (List < string >)info.GetValue("elemIds", typeof(List<string>));
        }

        public Guid guid => guid_;
        public virtual string name { 
            get => name_;
            set { name_ = value; renewGuid(); } 
        }

        public virtual List<string> elemIds {
            get => elem_ids_;
            set { elem_ids_ = value; }
        }
        public double?[] c { 
            get => c_;
            set { c_ = value; renewGuid(); }
        }

        /// <summary>
        /// The getter returns a copy of c, so editing the copy leaves the joint unchanged. The
        /// setter copies only entries that have a value, so null in value means "keep", not
        /// "clear". value needs at least c.Length entries.
        /// </summary>
        public virtual double?[] props {
            get {
                double?[] ret = new double?[c.Length];
                for (int i = 0; i < c.Length; ++i) {
                    ret[i] = c[i];
                }
                return ret;
            }
            set {
                for (int i = 0; i < c.Length; ++i) {
                    c[i] = value[i].HasValue ? value[i] : c[i];
                }
                renewGuid();
            }
        }

        /// <summary>
        /// Yields the set entries of one end with local dof indices 0–5. dof_ind counts every slot,
        /// set or not, so node_ind 1 with only c_[8] = 5 yields a single JointDOF(2, 5).
        /// </summary>
        public IEnumerable<feb.JointDOF> jointDofs(int node_ind){
            int dof_ind = 0;
            for(int ind = node_ind*dofs; ind < (node_ind+1)*dofs; ++ind) {
                if (c_[ind].HasValue) {
                    yield return new feb.JointDOF(dof_ind,c_[ind].Value);
                }
                ++dof_ind;
            }
        }

        /// <summary>
        /// Only an id equal to the last one added is skipped. Adding "A","A" stores one entry,
        /// while "A","B","A" stores three.
        /// </summary>
        public virtual void AddElemId(string id) {
            if (elem_ids_.Count > 0 && elem_ids_[elem_ids_.Count - 1] == id)
                return;
            elem_ids_.Add(id);
        }

        /// <summary>
        /// fem_nodes must hold the beam's begin and end node at indices 0 and 1. ev is the unit
        /// vector from begin to end; together with the beam's res_alpha it orients the springs.
        /// </summary>
        public void addTo(ModelBeam beam, 
                          feb.Model fe_model,
                          List<feb.Node> fem_nodes) 
        {
            var dofs = new feb.VectJointDof();
            double beam_len = fem_nodes[0].distance(fem_nodes[1]);
            double beam_ea;
            double beam_ei;
            beam.crosec.stiffness(beam_len, out beam_ea, out beam_ei);
            var ev = (new Vector3(fem_nodes[1].x() - fem_nodes[0].x(), 
                      fem_nodes[1].y() - fem_nodes[0].y(),
                      fem_nodes[1].z() - fem_nodes[0].z())) / beam_len;

            // For each end where springProps returns properties, the original node is cloned, and
            // the clone plus a spring linking it to the original are added. The clone then
            // replaces the entry in fem_nodes, so whatever is built from fem_nodes afterwards
            // attaches to the clone.
            for (int joint_end_ind = 0; joint_end_ind < 2; ++joint_end_ind) {
                var springprops = springProps(fe_model, 
                                              joint_end_ind, 
                                              beam_ea*stiffness_factor, 
                                              beam_ei*stiffness_factor);
                if (springprops != null) {
                    fe_model.add(springprops);
                    var node = (feb.Node)fem_nodes[joint_end_ind].clone();
                    fe_model.add(node);
                    var spr = new feb.Spring3D(node, 
                            fem_nodes[joint_end_ind], 
                            springprops, 
                            ev.X, ev.Y, ev.Z, 
                            beam.res_alpha);
                    // With swigCMemOwn false the managed wrapper does not free the native object,
                    // which stays with the model.
                    spr.swigCMemOwn = false;
                    fe_model.add(spr);
                    fem_nodes[joint_end_ind] = node;
                }
            }
        }

        /// <summary>
        /// One element id may map to several indices, and each indexed element gets this joint
        /// merged in.
        /// </summary>
        public void addTo(List<ModelElement> elems, IdMapper elem_id2ind){
            foreach(var elem_id in elemIds){
                var elem_inds = elem_id2ind.Select(elem_id);
                foreach(var elem_ind in elem_inds){
                    addTo(elems[elem_ind]);
                }
            }
        }

        /// <summary>
        /// Beams merge all twelve entries only when bending_stiff is set, and trusses merge only
        /// the first three. Other element kinds are left as they are. When the element has no joint
        /// yet, merge returns this instance, so the element then shares it.
        /// </summary>
        public void addTo(ModelElement elem){
            if (elem is ModelBeam) {
                var b = elem as ModelBeam;
                b.joint = merge(b.joint, 
                        b.bending_stiff);
                return;
            }
            if (elem is ModelTruss) {
                var t = elem as ModelTruss;
                t.joint = merge(t.joint, false);
            }
        }

        // Returns the conditions from the set of all joint conditions
        // that apply to a node specified by node_ind.
        public List<double?> c_condition(int node_ind){
            // Returns a new list of six entries in order, with nulls kept. node_ind 0 gives
            // c[0..5] and node_ind 1 gives c[6..11].
            var cond = new List<double?>();
            int idx = node_ind*dofs;
            for(int i = 0; i < dofs; ++i){
                cond.Add(c[idx++]);
            }
            return cond;
        }
        public void clearElemIds() {
            elem_ids_ = new List<string>();
        }

        /// <summary>
        /// MemberwiseClone is shallow, so the clone shares c_ and elem_ids_ with this joint. It
        /// also keeps the same GUID until one of its setters renews it.
        /// </summary>
        public virtual Joint Clone() {
            return (Joint)MemberwiseClone();
        }

        public bool matchId(string id) {
            return Utils.Match(id,elem_ids_);
        }

        public bool MatchIds(List<string> ids) {
            return Utils.Match(elem_ids_,ids);
        }

        /// <summary>
        /// The result is a new joint named "this/other", with a fresh GUID and no element ids. For
        /// each entry it keeps the smaller of two set values, or whichever one is set. So 5 and 3
        /// give 3, 5 and null give 5, and null and null stay null. Entries at n_cs and beyond stay
        /// null in the result.
        /// </summary>
        public Joint merge(Joint other, bool bending_stiff) {
            if(other == null){
                return this;
            }
            var ret = new Joint();
            ret.name_ = this.name + "/" + other.name;
            int n_cs = bending_stiff ? c_.Length : 3;
            for(int i = 0; i < n_cs; ++i) {
                if (c_[i] != null) {  
                    if (other.c_[i] != null) {
                        ret.c_[i] = c_[i] < other.c_[i] ? c_[i] : other.c_[i]; 
                    } else {
                        ret.c_[i] = c_[i];
                    }
                } else {
                    ret.c_[i] = other.c_[i];
                }
            }
            return ret;
        }

        // Get type-dependent defaults
        // (following the NVI pattern)
        protected virtual Guid defaultGuid() {
            // A fixed GUID for this type; derived types override it to supply their own.
            return new Guid("{4B43B48B-D0DA-45D3-89AE-0CAC8648BAFE}");
        }
        public void renewGuid() {
           guid_ = Guid.NewGuid();
        }
        public void renewGuid(Guid guid) {
           guid_ = guid;
        }

        /// <summary>
        /// Sets all twelve entries to zero, which counts as a given value rather than "not
        /// specified".
        /// </summary>
        protected virtual void setDefaults() {
            for (int i = 0; i < 12; ++i) {
                c[i] = 0;
            }
        }

        public override string ToString() {
            string[] qall = {" Ctx_s:", " Cty_s:", " Ctz_s:", 
                            " Crx_s:", " Cry_s:", " Crz_s:",
                            " Ctx_e:", " Cty_e:", " Ctz_e:",
                            " Crx_e:", " Cry_e:", " Crz_e:"};
            var conv = UnitsConversionFactory.Conv();
            var force_conv = conv.kN_m();
            var moment_conv = conv.kNm_rad();

            var units = new string[]{force_conv.unitB, force_conv.unitB, force_conv.unitB,
                                     moment_conv.unitB, moment_conv.unitB, moment_conv.unitB,
                                     force_conv.unitB, force_conv.unitB, force_conv.unitB,
                                     moment_conv.unitB, moment_conv.unitB, moment_conv.unitB};
            var factorA = force_conv.toUnit(1);
            var factorB = moment_conv.toUnit(1);
            double[] factors = {factorA, factorA, factorA,
                                   factorB, factorB, factorB,
                                   factorA, factorA, factorA,
                                   factorB, factorB, factorB};

            // Each entry prints as its label, then either "fixed" when null or the value times its
            // unit factor. The value is formatted with at most two decimals, so 1.5 prints "1.5"
            // and 2 prints "2".
            string ret = " JointDofs:";
            for(int i = 0; i < 12; i++) {
                ret += qall[i];

                if( c[i] == null){
                    ret += "fixed";
                    continue;
                }
                ret += String.Format("{0:0.##}", c[i]*factors[i]) + units[i] ;
            }

            string elemIds = "'" + String.Join("','", elem_ids_.ToArray()) + "'";
            ret += " applies to elements:" + elemIds;

            ret += "; " + base.ToString();

            return ret;
        }


        /// <summary>
        /// Routes the interface call to the virtual Clone, so overrides take part.
        /// </summary>
        object ICloneable.Clone() {
            return this.Clone();
        }

        
        /// <summary>
        /// The keys written here must match those read in the deserialization constructor.
        /// </summary>
        public override void GetObjectData(SerializationInfo info,
                StreamingContext context) {
            base.GetObjectData(info,context);
            info.AddValue("Name",name_);
            info.AddValue("Guid",guid_);
            info.AddValue("C", c_);
            info.AddValue("elemIds", elem_ids_);
        }


        /// <summary>
        /// Builds spring properties for one end. Each null entry takes axial_stiffness in the first
        /// three slots and bending_stiffness in the last three, and set entries keep their value.
        /// For example, entries [null,null,null,null,0,null] give [A,A,A,B,0,B]. The method returns
        /// null when all six entries are null, so that end gets no spring.
        /// </summary>
        protected feb.Spring3DCroSec springProps(feb.Model fe_model,
                int node_ind,
                double axial_stiffness,
                double bending_stiffness
                ) {

            var stiffnesses = new double[dofs];
            int ind = dofs*node_ind;
            bool haveValue = false;
            for(int i = 0; i < dofs; ++i) {
                if(c_[ind] == null) {
                    if (i < 3) {
                        stiffnesses[i] = axial_stiffness;
                    } else {
                        stiffnesses[i] = bending_stiffness;
                    }
                } else {
                    haveValue = true;
                    stiffnesses[i] = (double)c_[ind];
                }
                ++ind;
            }
            if (!haveValue) {
                return null;
            }

            return new feb.Spring3DCroSec(stiffnesses[0],
                    stiffnesses[1],
                    stiffnesses[2],
                    stiffnesses[3],
                    stiffnesses[4],
                    stiffnesses[5]) { swigCMemOwn = false };
        }
    }
}
