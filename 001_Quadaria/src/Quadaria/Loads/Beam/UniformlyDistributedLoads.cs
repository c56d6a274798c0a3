/*
 * Two element loads for beams and trusses. Imperfection carries the vectors psi0 and kappa0,
 * passes them to feb as a GeometricImperfection, and records the longest matched element to bound
 * MaxAbsLoad. UniformlyDistLoad_OLD carries one constant vector Q, sent to feb as
 * LoadUniformlyDistributed. Each attaches itself to matched elements in AddToElement and adds its
 * feb counterpart for a load case in AddToFebElementInLC.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Quadaria.Elements;
using Quadaria.Nodes;
using Quadaria.Utilities;
using Quadaria.Geometry;
using System.Drawing;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Quadaria.Loads.Beam
{
    [DataContract(Name = "Imperfections", Namespace = "Quadaria.Loads.Beam")]
    [Serializable()]
    public class Imperfection : ElementLoad, ISerializable
    {
        protected Imperfection(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            psi0_ = (Vector3)info.GetValue("Psi0", typeof(Vector3));
            kappa0_ = (Vector3)info.GetValue("Kappa0", typeof(Vector3));
            // Restoring elem_max_length_ keeps MaxAbsLoad valid without rerunning AddToElement.
            // The keys Psi0, Kappa0 and ElemMaxLength must match those written in GetObjectData.
            elem_max_length_ = (double)info.GetValue("ElemMaxLength", typeof(double));
        }

        /// <summary>
        /// elem_max_length_ starts at 0, so MaxAbsLoad returns 0 until AddToElement has seen a beam
        /// or truss.
        /// </summary>
        public Imperfection(string beamId, Vector3 psi0, Vector3 kappa0, string LcName) : base(beamId, LcName)
        {
            psi0_ = psi0;
            kappa0_ = kappa0;
        }
        public Imperfection(List<string> beamIds, Vector3 psi0, Vector3 kappa0, string LcName) : base(beamIds, LcName)
        {
            psi0_ = psi0;
            kappa0_ = kappa0;
        }
        public Imperfection(List<string> beamIds, List<Guid> beamGuids, Vector3 psi0, Vector3 kappa0, string LcName) : base(beamIds, beamGuids, LcName)
        {
            psi0_ = psi0;
            kappa0_ = kappa0;
        }
        /// <summary>
        /// The copy keeps psi0 and kappa0 but begins with elem_max_length_ at 0.
        /// </summary>
        public Imperfection(Imperfection other) : base(other)
        {
            psi0_ = other.psi0_;
            kappa0_ = other.kappa0_;
        }

        [DataMember]
        private double elem_max_length_;
        [DataMember]
        private Vector3 kappa0_;
        [DataMember]
        private Vector3 psi0_;

        public Vector3 psi0 => psi0_;

        public Vector3 kappa0 => kappa0_;

        public override Color CharColor => INIReader.Instance().asColor("load_imperfection", Color.FromName("Yellow"));

        public override void Accept<T>(IModelLoadVisitor<T> v, T arg)
        {
            v.VisitImperfectionLoad(this, arg);
        }

        public override int AddToElement(List<ModelElement> elems,
                                          List<Node> nodes,
                                          IdMapper elem_id2ind,
                                          Dictionary<Guid, List<int>> elem_guid2ind,
                                          ref string warning)
        {
            int res = 0;
            // Indices come from the element ids and from every guid, and each guid must be a key
            // of elem_guid2ind.
            IEnumerable<int> all_elem_inds = elem_id2ind.Select(ElementIds).Concat(ElementGuids.SelectMany(guid => elem_guid2ind[guid]));
            foreach (int i in all_elem_inds)
            {
                if (elems[i] is ModelBeam || elems[i] is ModelTruss)
                {
                    elems[i].add(this);
                    // Only accepted beams and trusses widen elem_max_length_, which only grows
                    // across calls.
                    elem_max_length_ = Math.Max(elem_max_length_, elems[i].characteristic_length(nodes));
                }
                else
                {
                    warning += "Element #" + i + ": imperfection loads can only be applied to beams and trusses.\n";
                }
                // Counts every matched index, rejected ones included.
                res++;
            }
            return res;
        }

        public override double MaxAbsLoad() {
            // In the worst case the max. displacement will be in the middle of the element
            // and the imperfection is additive, so just add up the vector lengths.
            return psi0.Length * elem_max_length_ + kappa0_.Length / 8.0 * ((elem_max_length_ * elem_max_length_));
        }

        public override string ToString() {
            // psi0 is printed as a plain ratio, and kappa0 goes through the _m() conversion.
            UnitConversion uval = UnitsConversionFactory.Conv()._m();

            StringBuilder sb = new StringBuilder();
            sb.Append($"LC:{LcName}: ");
            sb.Append($"{GetType().Name}:");
            sb.Append($"BeamId=({String.Join(",", ElementIds)});");
            sb.Append($"psi0=({psi0})[];");
            sb.Append($"kappa0=({uval.toUnit(kappa0)})+{uval.unitB}");
            sb.Append(";" + base.ToString());
            return sb.ToString();
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Psi0", psi0_);
            info.AddValue("Kappa0", kappa0_);
            info.AddValue("ElemMaxLength", elem_max_length_);
        }

        protected override void AddToFebElementInLC(feb.Element fe_elem, double fe_elem_length, int lc) {
            // Vectors are copied component by component; fe_elem_length is not passed to feb here.
            feb.Vec3d feb_psi0 = new feb.Vec3d(psi0_.X, psi0_.Y, psi0_.Z);
            feb.Vec3d feb_kappa0 = new feb.Vec3d(kappa0_.X, kappa0_.Y, kappa0_.Z);
            feb.GeometricImperfection feb_load = new feb.GeometricImperfection(feb_psi0, feb_kappa0);
            // Clearing swigCMemOwn stops the wrapper from deleting the native load when it is
            // collected.
            feb_load.swigCMemOwn = false;
            fe_elem.add(lc, feb_load);
        }

    }

    /// <summary>
    /// Uniformly distributed beam load
    /// </summary>
    [DataContract(Name = "UniformlyDistrLoad", Namespace = "Quadaria.Loads.Beam")]
    [Serializable()]
    public class UniformlyDistLoad_OLD : ElementLoad, ISerializable
    {
        protected UniformlyDistLoad_OLD(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            _q = (Vector3)info.GetValue("Q", typeof(Vector3));
        }

        public UniformlyDistLoad_OLD(List<string> beamIds, Vector3 q, LoadOrientation q_orient, string LcName) : base(beamIds, LcName)
        {
            _q = q;
            LoadOrientation = q_orient;
        }

        public UniformlyDistLoad_OLD(string beam_id, Vector3 q, LoadOrientation q_orient, string LcName) : base(beam_id, LcName)
        {
            _q = q;
            LoadOrientation = q_orient;
        }

        public UniformlyDistLoad_OLD(UniformlyDistLoad_OLD other) : base(other)
        {
            _q = other._q;
            LoadOrientation = other.LoadOrientation;
        }

        /// <summary>
        /// Q and Load both expose this vector; only Q carries the data-contract attribute.
        /// </summary>
        private Vector3 _q;
        [DataMember]
        public Vector3 Q => _q;

        public Vector3 Load => _q;

        /// <summary>
        /// A fixed colour, not read through INIReader as the other loads do.
        /// </summary>
        public override Color CharColor => Color.FromName("OliveDrab");

        public override void Accept<T>(IModelLoadVisitor<T> v, T arg)
        {
            v.OLD_VisitUniformDistLoad(this, arg);
        }

        public override int AddToElement(List<ModelElement> elems,
                                          List<Node> nodes,
                                          IdMapper elem_id2ind,
                                          Dictionary<Guid, List<int>> elem_guid2ind,
                                                                                  ref string warning)
        {
            // Only ElementIds are resolved; ElementGuids is not consulted here. The returned count
            // includes elements rejected with a warning.
            List<int> elem_inds = elem_id2ind.Select(ElementIds);
            foreach (int i in elem_inds)
            {
                if (elems[i] is ModelBeam || elems[i] is ModelTruss)
                {
                    elems[i].add(this);
                }
                else
                {
                    warning += "Element #" + i + ": uniformly distributed loads can only be applied to beams and trusses.\n";
                }
            }
            return elem_inds.Count;
        }

        public override double MaxAbsLoad()
        {
            // Magnitude of Q, regardless of its orientation.
            return _q.Length;
        }

        /// <summary>
        /// The result takes the load-case name of other and Q multiplied by scale. Example: Q = (0,
        /// 0, −2) with scale 1.5 gives (0, 0, −3).
        /// </summary>
        public object scaledBy(double scale, Load other)
        {
            UniformlyDistLoad_OLD res = (UniformlyDistLoad_OLD)Clone();
            res.lc_name_ = other.LcName;
            res._q = new Vector3(_q * scale);
            return res;
        }

        public override string ToString()
        {
            string orient = string.Empty;
            // An orientation outside the three cases leaves the text empty.
            switch (LoadOrientation)
            {
                case LoadOrientation.global:
                    orient = "global";
                    break;
                case LoadOrientation.local:
                    orient = "local";
                    break;
                case LoadOrientation.proj:
                    orient = "proj.";
                    break;
            }
            UnitConversion uval = UnitsConversionFactory.Conv().kN_m();
            string latom_ind = string.Join(",", ElementIds);
            return $"LC:{lc_name_}: UniformlyDistrLoad:BeamId({latom_ind});" +
                      $"q=({uval.toUnit(_q).ToString()}){uval.unitB};" +
                      $"{orient}; {base.ToString()}";
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Q", _q);
        }

        protected override void AddToFebElementInLC(feb.Element fe_elem, double fe_elem_length, int lc) {
            // One constant vector covers the whole element, so fe_elem_length is not needed.
            feb.Vec3d feb_load_value = ToFeb.ConvertToFebVec3d(Q);
            feb.Load.loadOrientation feb_load_orient = ToFeb.ToFebLoadOrientation(LoadOrientation);
            feb.LoadUniformlyDistributed feb_load = new feb.LoadUniformlyDistributed(feb_load_value, feb_load_orient);
            // Clearing swigCMemOwn stops the wrapper from deleting the native load when it is
            // collected.
            feb_load.swigCMemOwn = false;
            fe_elem.add(lc, feb_load);
        }
    }
}
