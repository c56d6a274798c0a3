/*
 * Turns per-face stress vectors on a mesh into element and point loads. The constructor rescales
 * the stresses so that the component with the largest magnitude becomes ±1 and keeps that signed
 * factor, so that geometry-based unit loads can be computed and cached for any magnitude and
 * multiplied back later. InitUnitLoads, or MeshLoadBuilder working on a copy, must fill
 * ModelUnitLoads before elementLoads, pointLoads or area can be used. MeshLoadBuilder processes a
 * list of loads in parallel, replacing each MeshLoad with a clone and running the model
 * calculation once for each distinct ModelUnitLoads, shared through a dictionary and a lock.
 */
using feb;
using Quadaria.Geometry;
using Quadaria.Elements;
using Quadaria.Nodes;
using System;
using System.Collections.Generic;
using Quadaria.Utilities;
using Quadaria.CrossSections;
using System.Threading.Tasks;
using System.Drawing;
using Quadaria.Loads.Beam;
using System.Collections.Concurrent;
using System.Runtime.Serialization;
using System.Linq;
using Node = Quadaria.Nodes.Node;

namespace Quadaria.Loads
{
    /// <summary>
    /// Mesh load whose stresses are stored as unit values plus one scale factor.
    /// </summary>
    [Serializable]
    [DataContract]
    public class MeshLoad : Load, ICloneable, ISerializable
    {
        [DataMember]
        protected ModelUnitLoads ModelUnitLoads; // Loads before assembling to the model.

        [DataMember]
        private List<Vector3> _unitStresses;

        [DataMember]
        private double _unitStressesFactor;

        /* constructor 1
         */
        public MeshLoad(List<Vector3> stresses, string lcName = "0") : base(lcName)
        {
            // Example: stresses (0,0,-3) and (1,2,0) give factor -3 and unit stresses (0,0,1) and
            // (-1/3,-2/3,0).
            _unitStressesFactor = 0;
            var max_value_fact = 0.0;

            // find largest value of all vector terms and scale input stresses with the inverse
            foreach (var s in stresses)
                for (var i = 0; i < 3; i++)
                {
                    // Strict comparison keeps the first component reached with the largest
                    // magnitude, going through the vectors in order and X, Y, Z within each, so 3
                    // followed by -3 gives factor 3.
                    if (Math.Abs(s[i]) > max_value_fact)
                    {
                        max_value_fact = Math.Abs(s[i]);
                        _unitStressesFactor = s[i];
                    }
                }

            // An empty list or all-zero stresses leave the factor at 0; 1 is used instead so the
            // division below never divides by zero.
            _unitStressesFactor = (_unitStressesFactor == 0.0 ? 1.0 : _unitStressesFactor);
            // Divides by the signed factor, so the largest component becomes exactly +1 or -1.
            _unitStresses = stresses.Select(i => i / _unitStressesFactor).ToList();
        }

        /// <summary>
        /// Keys must match the names written by GetObjectData; ModelUnitLoads is stored under its
        /// field name.
        /// </summary>
        protected MeshLoad(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
            _unitStresses = (List<Vector3>)info.GetValue(
              "UnitStresses",
              typeof(List<Vector3>));

            _unitStressesFactor = (double)info.GetValue(
              "UnitStressesFactor",
              typeof(double));

            ModelUnitLoads = (ModelUnitLoads)info.GetValue(
                nameof(ModelUnitLoads),
                typeof(ModelUnitLoads));
        }

        public List<Vector3> unit_stresses => _unitStresses;

        public double unit_stresses_factor => _unitStressesFactor;

        public ModelUnitLoads model_unit_loads => ModelUnitLoads;

        /// <summary>
        /// Needs ModelUnitLoads to be set first; it is null until InitUnitLoads or
        /// SetModelUnitLoads runs.
        /// </summary>
        public double area => ModelUnitLoads.area;

        /// <summary>
        /// Return the character color.
        /// Use this when displaying loads so that different types of load will have different default colors.
        /// </summary>
        public override Color CharColor => INIReader.Instance().asColor("load_mesh", Color.FromName("Orange"));

        public override void Accept<T>(IModelLoadVisitor<T> v, T arg)
        {
            v.VisitMeshLoad(this, arg);
        }

        /// <summary>
        /// The base clone shares the stress list and ModelUnitLoads with the original; both are
        /// replaced here so that changing the clone leaves the original alone.
        /// </summary>
        public override Load Clone()
        {
            MeshLoad ml = (MeshLoad) base.Clone();
            ml._unitStresses = new List<Vector3>(_unitStresses);
            ml._unitStressesFactor = _unitStressesFactor;

            if (ModelUnitLoads != null)
                ml.ModelUnitLoads = (ModelUnitLoads) ModelUnitLoads.Clone();
            
            return ml;
        }

        /// <summary>
        /// Returns real-magnitude element loads by scaling each stored unit element load by the
        /// factor, with this load passed as the source.
        /// </summary>
        public List<ElementLoad> elementLoads()
        {
            if (ModelUnitLoads?.eloads == null)
                throw new Exception("MeshLoads can be disassembled into Element-Loads only after integration into a model via the 'Assemble'-component.");

            var loads = new List<ElementLoad>();
            if (ModelUnitLoads?.eloads != null)
            {
                foreach (UniformlyDistLoad_OLD eload in ModelUnitLoads.eloads)
                {
                    var nl = (UniformlyDistLoad_OLD) eload.scaledBy(_unitStressesFactor, this);
                    loads.Add(nl);
                }
            }

            return loads;
        }

        /// <summary>
        /// Builds a MeshUnitLoad from the mesh and unit stresses and looks it up in the shared
        /// cache; only on a miss are vertex loads computed and the new object stored, so meshes
        /// with equal unit loads share a single result.
        /// </summary>
        public virtual void InitUnitLoads(
            IMesh mesh,
            LoadOrientation ld_type, 
            IReadOnlyList<bool> gen_type, 
            IReadOnlyList<Point3> node_pos, 
            IReadOnlyList<string> elem_ids, 
            Dictionary<MeshUnitLoad, MeshUnitLoad> meshUnitLoadsCache
            )
        {

            MeshUnitLoad mul = new MeshUnitLoad(mesh, ld_type, _unitStresses, gen_type);

            if (!meshUnitLoadsCache.TryGetValue(mul, out MeshUnitLoad calculated_mul))
            {
                mul.calculateMeshVertexLoads();
                calculated_mul = mul;
                meshUnitLoadsCache[mul] = mul;
            }
            
            ModelUnitLoads = new ModelUnitLoads(node_pos, elem_ids, calculated_mul);

        }

        public override double MaxAbsLoad()
        {
            if (ModelUnitLoads == null) return 0.0;
            // Unit maximum times the signed factor; 0 when nothing has been assigned yet.
            return ModelUnitLoads.max_vertex_load * _unitStressesFactor;
        }

        /// <summary>
        /// Same precondition and scaling as elementLoads, applied to the stored point loads.
        /// </summary>
        public List<PointLoad> pointLoads()
        {
            if (ModelUnitLoads?.ploads == null)
                throw new Exception("MeshLoads can be disassembled into Point-Loads only after integration into a model via the 'Assemble'-component.");


            var loads = new List<PointLoad>();
            if (ModelUnitLoads == null) return loads;
            if (ModelUnitLoads.ploads == null) return loads;

            foreach (PointLoad p_load in ModelUnitLoads.ploads)
            {
                var nl = (PointLoad) p_load.scaledBy(_unitStressesFactor, this);
                loads.Add(nl);
            }

            return loads;
        }
        
        /// <summary>
        /// Copies the handed over ModelUnitLoads to the internal fields.
        /// </summary>
        /// <param name="value">the handed over model unit loads</param>
        public void SetModelUnitLoads(ModelUnitLoads value)
        {
            ModelUnitLoads = value;
        }
        
        public override string ToString()
        {
            var ucf = UnitsConversionFactory.Conv();
            var stressConv = ucf.kN_m2();
            var areaConv = ucf.m2();
            var loadConv = ucf.kN();

            MessageLogger o = new MessageLogger();

            o.add("LC:" + lc_name_ + ": Mesh-load:");
            // Labels the orientation used when the unit loads were computed; it reads
            // ModelUnitLoads, so this expects it to be assigned.
            switch (ModelUnitLoads.ld_type)
            {
                case LoadOrientation.local:
                    o.addInSameLine("local;");
                    break;
                case LoadOrientation.global:
                    o.addInSameLine("global;");
                    break;
                case LoadOrientation.proj:
                    o.addInSameLine("global projected;");
                    break;
            }

            o.addInSameLine("Area:" + string.Format("{0:0.####}", areaConv.toUnit(ModelUnitLoads.area)) + areaConv.unitB + ";");
            // Resultant and stresses are scaled back by the factor and converted to display units
            // before printing.
            Vector3 res_load = ModelUnitLoads.res_unit_load * _unitStressesFactor;
            o.addInSameLine("Resultant:(" + string.Format("{0:0.##}", loadConv.toUnit(res_load.X)) + "/" + string.Format("{0:0.##}", loadConv.toUnit(res_load.Y)) + "/" + string.Format("{0:0.##}", loadConv.toUnit(res_load.Z)) + ")" + loadConv.unitB + ";");

            // A single stress vector is printed inline; otherwise each face gets its own line,
            // indexed from 0.
            if (_unitStresses.Count == 1)
                o.addInSameLine("Load(" + string.Format("{0:0.##}", stressConv.toUnit(_unitStresses[0].X * _unitStressesFactor)) + "/" + string.Format("{0:0.##}", stressConv.toUnit(_unitStresses[0].Y * _unitStressesFactor)) + "/" + string.Format("{0:0.##}", stressConv.toUnit(_unitStresses[0].Z * _unitStressesFactor)) + ")" + stressConv.unitB + ";");
            else
            {
                o.addInSameLine("Loads");
                for (int i = 0; i < _unitStresses.Count; i++)
                {
                    o.add(" face " + i + ": (");
                    o.addInSameLine(string.Format("{0:0.##}", stressConv.toUnit(_unitStresses[i].X * _unitStressesFactor)) + "/" + string.Format("{0:0.##}", stressConv.toUnit(_unitStresses[i].Y * _unitStressesFactor)) + "/" + string.Format("{0:0.##}", stressConv.toUnit(_unitStresses[i].Z * _unitStressesFactor)) + ")");
                }

                o.addInSameLine(stressConv.unitB + ";");
            }

            o.addInSameLine(base.ToString());
            return o.message();
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("UnitStresses", _unitStresses);

            info.AddValue("UnitStressesFactor", _unitStressesFactor);

            info.AddValue(
                name: nameof(ModelUnitLoads),
                value: ModelUnitLoads);
        }
    }

    /// <summary>
    /// Assigns model unit loads to the MeshLoads in a load list, using the node tree, node list,
    /// elements and element index map given to the constructor.
    /// </summary>
    public class MeshLoadBuilder
    {
        protected double limit_dist_;
        private readonly List<Node> nodes_;
        private readonly NKDTreeDupli nodes_tree_;

        // Input variables
        public ConcurrentDictionary<ModelUnitLoads, ModelUnitLoads> model_unit_mesh_loads = new ConcurrentDictionary<ModelUnitLoads, ModelUnitLoads>();
        private readonly IdMapper elem_id2ind_ = new IdMapper(); // backreference: from elem_id to index in elems_ list
        private readonly List<ModelElement> elems_ = new List<ModelElement>();

        public MeshLoadBuilder(
          NKDTreeDupli nodes_tree,
          List<Node> nodes,
          List<ModelElement> elems,
          IdMapper elem_id2ind,
          double limit_dist
        )
        {
            nodes_tree_ = nodes_tree;
            nodes_ = nodes;
            elems_ = elems;
            elem_id2ind_ = elem_id2ind;
            limit_dist_ = limit_dist;
        }

        /// <summary>
        /// Each index is processed in parallel; an AggregateException is replaced by an Exception
        /// carrying only the first inner exception's message.
        /// </summary>
        public void InitMeshUnitLoads(List<Load> loads)
        {
            try
            {
                Parallel.For(0, loads.Count, i =>
                {
                    CalculateModelUnitMeshLoads(i, loads, model_unit_mesh_loads);
                });
            }
            catch (AggregateException ex)
            {
                throw new Exception(ex.InnerException.Message);
            }
        }
        
        /// <summary>
        /// Each call writes only its own list slot, so parallel calls do not overwrite each other's
        /// entries.
        /// </summary>
        private void CalculateModelUnitMeshLoads(int load_ind, List<Load> loads, ConcurrentDictionary<ModelUnitLoads, ModelUnitLoads> model_unit_mesh_loads)
        {
            
            if (loads[load_ind] is MeshLoad)
            {
                // Works on a clone, whose ModelUnitLoads is also cloned, so the caller's original
                // MeshLoad is left unchanged.
                MeshLoad ml = (MeshLoad)loads[load_ind].Clone();
                loads[load_ind] = ml;

                ModelUnitLoads mul = ml.model_unit_loads;

                bool do_calculation = false;
                // The lock makes the check and the insert a single step: the first thread to bring
                // a given key registers it and does the calculation, and later ones take the
                // stored instance instead.
                lock (_locker)
                {
                    do_calculation = (!model_unit_mesh_loads.ContainsKey(mul));

                    if (do_calculation)
                        model_unit_mesh_loads[mul] = mul;
                    else
                        ml.SetModelUnitLoads(model_unit_mesh_loads[mul]);
                }

                if (do_calculation)
                    mul.calculateModelLoads(nodes_tree_, limit_dist_, nodes_, elems_, elem_id2ind_);
            }
        }
        /// <summary>
        /// Static, so all builder instances share this one lock.
        /// </summary>
        static readonly object _locker = new object();

    }
    
}
