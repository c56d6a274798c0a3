/*
 * Holds a structural model made of nodes, elements, loads, supports, materials, cross-sections and
 * joints, plus the lookup maps and the finite element model (feb.Model) built from them.
 * Construction or deserialization fills the lists, then InitializeModel derives the material and
 * cross-section index lists, bounding box, shell meshes, display settings and node-to-support map;
 * deserialization then also rebuilds the id maps, node-to-element map and point tree before
 * building the FE model. Clone is shallow, so the clone* helpers swap in fresh lists before
 * Transform, clearLoads or updateDeformation change anything that another Model copy may share.
 * Results flow back from the FE model through fe2model, updateDeformation and the load-case
 * superposition object. buildFEModel must run before calls that dereference febmodel, such as
 * setNumberOfLoadcases, Transform and ToString.
 */
using Quadaria.CrossSections;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Joints;
using Quadaria.Licenses;
using Quadaria.Loads;
using Quadaria.Loads.Combinations;
using Quadaria.Materials;
using Quadaria.Nodes;
using Quadaria.Supports;
using Quadaria.Utilities;
using SynoRo.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Threading.Tasks;

namespace Quadaria.Models
{
    /// <summary>
    /// Serialized through ISerializable: GetObjectData writes named values, and the protected
    /// constructor reads back the same keys, so both must stay in step when a field is added or
    /// renamed.
    /// </summary>
    [Serializable]
    public class Model : CommonObject, ICloneable, ISerializable
    {
        #region members
        /// <summary>
        /// List position is the node index used by support and point-load node_ind values, by the
        /// point tree's insertion order and by the FE model's node(i) in updateDeformation and
        /// Transform.
        /// </summary>
        public List<Node> nodes;
        /// <summary>
        /// List position is the element index stored in _elem_guid2ind, _elemId2ElemInd and
        /// _nodeInd2ElemInd, so reordering this list invalidates those maps.
        /// </summary>
        public List<ModelElement> elems;
        // Load Case (LC)
        public LCCombiCollector lc_combinator;
        /// <summary>
        /// Replaced as a whole by setLoadCaseFactors; minmaxEpsX and lc_super_model_displacements
        /// read it to weight the load cases.
        /// </summary>
        protected LCSuperPosition lc_super_model_results_;
        /// <summary>
        /// Set only by the parameterized constructor and by deserialization; Disassemble returns
        /// every entry as a load.
        /// </summary>
        public List<LoadCaseCombination> lcCombinations;
        // Loads
        public List<PointLoad> ploads;
        public List<PointMass> pmass;
        public List<MeshLoad> mloads;
        public List<ElementLoad> eloads;
        /// <summary>
        /// Keyed by string; serialization stores it as a list of key/value tuples and the
        /// serialization constructor rebuilds the dictionary.
        /// </summary>
        public Dictionary<string, GravityLoad> gravities;
        // Supports
        public List<Support> supports;
        // Beam-Sets
        public List<ElemSet> beamsets;
        // Materials 
        public List<FemMaterial> in_materials;
        /// <summary>
        /// Derived by initMaterialCroSecLists; each entry's position is the value stored for its
        /// guid in mat_guid2ind_.
        /// </summary>
        public List<FemMaterial> materials;
        // Cross-Sections
        public List<CroSec> in_crosecs;
        /// <summary>
        /// Derived, de-duplicated by guid; position i matches FE cross-section i in
        /// setCroSecGroupIds and the value in cro_guid2ind_.
        /// </summary>
        public List<CroSec> crosecs;
        // Joints
        public List<Joint> joints;
        // Misc model data
        public int number_of_created_finite_elements;
        /// <summary>
        /// Display settings with a back-reference to the owning model; Clone and deserialization
        /// reset that reference.
        /// </summary>
        public ModelDisplay dp;
        /// <summary>
        /// Starts at -1.0 and is serialized together with the strain range below.
        /// </summary>
        public double maxDisp = -1.0;
        /// <summary>
        /// minEpsX, maxEpsX and minmaxEpsX_isValid are filled together by minmaxEpsX.
        /// </summary>
        public double minEpsX;
        public double maxEpsX;
        public bool minmaxEpsX_isValid;
        /// <summary>
        /// Guid to position in materials; rebuilt from scratch by initMaterialCroSecLists.
        /// </summary>
        protected Dictionary<Guid, int> mat_guid2ind_ = new Dictionary<Guid, int>();
        protected Dictionary<Guid, int> cro_guid2ind_ = new Dictionary<Guid, int>();
        /// <summary>
        /// One builder element guid can map to several model element indices, so the value is a
        /// list.
        /// </summary>
        protected Dictionary<Guid, List<int>> _elem_guid2ind = new Dictionary<Guid, List<int>>();
        /// <summary>
        /// Null until buildFEModel runs or a caller assigns febmodel.
        /// </summary>
        private feb.Model _febmodel;
        /// <summary>
        /// container holding the shell meshes
        /// </summary>
        private List<IMesh> _meshes;
        /// <summary>
        /// helper variable showing whether _febmodel data was copy from quadaria-elements
        /// or there exist a deep-clone of the data
        /// </summary>
        private bool _febmodelWasMapped = false;
        /// <summary>
        /// Translates between element ids and indices for createFemBeam and id_num; assigned in the
        /// parameterized constructor, otherwise filled by ModelBuilder.UpdateIdIndexer after
        /// deserialization.
        /// </summary>
        private readonly IdIndexer _idMap = new IdIndexer();
        /// <summary>
        /// Node index to indices of the elements attached to it; not created by the default
        /// constructor.
        /// </summary>
        private Dictionary<int, List<int>> _nodeInd2ElemInd;
        /// <summary>
        /// Node index to support; built by InitNodeIndToSupport.
        /// </summary>
        private Dictionary<int, Support> _nodeInd2Support;
        /// <summary>
        /// Spatial index over node positions; NodeInd queries it, and its insertion order equals
        /// node indices.
        /// </summary>
        private feb.NKDTreeDupli _pointTree;
        private IdMapper _elemId2ElemInd = new IdMapper();
        /// <summary>
        /// -1 means not yet computed; characteristicLength caches the bounding box diagonal here.
        /// </summary>
        private double _charLength = -1;
        private string _resultType = "LoadCase"; // for previewing results per lc, this indicates the type of results shown per lc
        private BoundingBox3 _boundingBox;
        /// <summary>
        /// 0 means not yet computed; maxAbsLoad caches here and clearLoads resets it.
        /// </summary>
        private double _maxAbsPload = 0;
        #endregion

        #region constructors
        /// <summary>
        /// Creates empty collections only; lcCombinations, the FE model, the support and
        /// node-to-element maps and the point tree are left unset.
        /// </summary>
        public Model()
        {
            // model parts to be serialized
            nodes = new List<Node>();
            elems = new List<ModelElement>();
            materials = new List<FemMaterial>();
            in_materials = new List<FemMaterial>();
            crosecs = new List<CroSec>();
            in_crosecs = new List<CroSec>();
            _elemId2ElemInd = new IdMapper();
            
            gravities = new Dictionary<string, GravityLoad>();
            lc_combinator = new LCCombiCollector();
            supports = new List<Support>();
            joints = new List<Joint>();
            ploads = new List<PointLoad>();
            pmass = new List<PointMass>();
            mloads = new List<MeshLoad>();
            eloads = new List<ElementLoad>();
            beamsets = new List<ElemSet>();

            // The display is created last, after every list it may look at exists.
            InitializeModelDisplay(this);
        }

        /// <summary>
        /// Takes the given lists and maps by reference, so later changes by the caller show up in
        /// this model; InitializeModel then derives materials, cross-sections, bounding box,
        /// meshes, display and the support map.
        /// </summary>
        public Model(
            List<Node> _vertices,
            List<FemMaterial> _materials,
            List<CroSec> _crosecs,
            List<ModelElement> _elems,
            LCCombiCollector _lc_index_builder,
            List<LoadCaseCombination> _lc_combi,
            List<PointLoad> _point_loads,
            List<PointMass> _point_masses,
            List<MeshLoad> _mesh_loads,
            List<ElementLoad> _element_loads,
            List<Support> _supports,
            List<ElemSet> bsets,
            Dictionary<string, GravityLoad> g,
            IdMapper elem_id2elem_ind,
            Dictionary<Guid, List<int>> elem_guid2elem_ind,
            Dictionary<int, List<int>> nodeInd2ElemInd,
            feb.NKDTreeDupli pointTree,
            IdIndexer id_map)
        {
            lc_combinator = _lc_index_builder;
            lcCombinations = _lc_combi;
            // Starts with a superposition built with a factor of 1.0; setLoadCaseFactors replaces
            // it later.
            lc_super_model_results_ = new LCSuperPosition(this, 1.0);

            ploads = _point_loads;
            pmass = _point_masses;
            mloads = _mesh_loads;
            eloads = _element_loads;

            elems = _elems;
            nodes = _vertices;

            supports = _supports;
            beamsets = bsets;
            gravities = g;

            in_materials = _materials;
            in_crosecs = _crosecs;
            _elemId2ElemInd = elem_id2elem_ind;
            _elem_guid2ind = elem_guid2elem_ind;
            _nodeInd2ElemInd = nodeInd2ElemInd;
            _idMap = id_map;
            _pointTree = pointTree;

            // No FE model exists yet; buildFEModel creates it.
            _febmodel = null;

            InitializeModel();
        }

        /// <summary>
        /// The "Version" and "ElemId2Ind" entries are written but the serialization constructor
        /// does not read them; the element id map is rebuilt in OnDeserialized instead.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Be sure to call the base class's GetObjectData so it can save its fields.
            base.GetObjectData(info, context);
            // serialize all fields in this class
            info.AddValue("Version", License.version()); 
            info.AddValue("Nodes", nodes);
            info.AddValue("Elems", elems);
            info.AddValue("LCCombinator", lc_combinator);
            info.AddValue("LCSuperPosition", lc_super_model_results_);
            info.AddValue("LCCombinations", lcCombinations);
            info.AddValue("PointLoads", ploads);
            info.AddValue("PointMasses", pmass);
            info.AddValue("MeshLoads", mloads);
            info.AddValue("ElementLoads", eloads);
            // Flattens the dictionary into key/value tuples; the serialization constructor turns
            // them back into a dictionary.
            List<Tuple<string, GravityLoad>> glist = gravities.Keys
                .Select(key => new Tuple<string, GravityLoad>(key, gravities[key]))
                .ToList();
            info.AddValue("Gravities", glist);
            info.AddValue("Supports", supports);
            info.AddValue("ElemSets", beamsets);
            info.AddValue("UserSuppliedMaterials", in_materials);
            info.AddValue("Materials", materials);
            info.AddValue("UserSuppliedCroSecs", in_crosecs);
            info.AddValue("CroSecs", crosecs);
            info.AddValue("Joints", joints);
            info.AddValue("ElemId2Ind", _elemId2ElemInd);
            info.AddValue("BoundingBox", _boundingBox);
            info.AddValue("MaxPointload", _maxAbsPload);
            info.AddValue("DisplayProps", dp);
            info.AddValue("MaxDisp", maxDisp);
            info.AddValue("MinEpsX", minEpsX);
            info.AddValue("MaxEpsX", maxEpsX);
            info.AddValue("MinMaxEpsX_isValid", minmaxEpsX_isValid);
            info.AddValue("ResultType", _resultType);
        }


        /// <summary>
        /// serialization constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected Model(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Be sure to call the BaseClassName class's protected constructor with the serialization information
            // so it can retrieve its fields from the SerializationInfo object and pass it to its own constructor.
            nodes = (List<Node>)info.GetValue("Nodes", typeof(List<Node>));
            // Only the serialized fields are restored here; derived maps, point tree and FE model
            // are rebuilt in OnDeserialized once the whole object graph is complete.
            elems = (List<ModelElement>)info.GetValue("Elems", typeof(List<ModelElement>));
            lc_combinator = (LCCombiCollector)info.GetValue("LCCombinator", typeof(LCCombiCollector));
            lc_super_model_results_ = (LCSuperPosition)info.GetValue("LCSuperPosition", typeof(LCSuperPosition));
            lcCombinations = (List<LoadCaseCombination>)info.GetValue("LCCombinations", typeof(List<LoadCaseCombination>));
            ploads = (List<PointLoad>)info.GetValue("PointLoads", typeof(List<PointLoad>));
            pmass = (List<PointMass>)info.GetValue("PointMasses", typeof(List<PointMass>));
            mloads = (List<MeshLoad>)info.GetValue("MeshLoads", typeof(List<MeshLoad>));
            eloads = (List<ElementLoad>)info.GetValue("ElementLoads", typeof(List<ElementLoad>));
            List<Tuple<string, GravityLoad>> glist = (List<Tuple<string, GravityLoad>>)info.GetValue("Gravities", typeof(List<Tuple<string, GravityLoad>>));
            // Rebuilds the dictionary with the indexer, so a repeated key would keep the last
            // value instead of throwing.
            gravities = new Dictionary<string, GravityLoad>();
            foreach (var g in glist)
            {
                gravities[g.Item1] = g.Item2;
            }
            supports = (List<Support>)info.GetValue("Supports", typeof(List<Support>));
            beamsets = (List<ElemSet>)info.GetValue("ElemSets", typeof(List<ElemSet>));
            in_materials = (List<FemMaterial>)info.GetValue("UserSuppliedMaterials", typeof(List<FemMaterial>));
            materials = (List<FemMaterial>)info.GetValue("Materials", typeof(List<FemMaterial>));
            in_crosecs = (List<CroSec>)info.GetValue("UserSuppliedCroSecs", typeof(List<CroSec>));
            crosecs = (List<CroSec>)info.GetValue("CroSecs", typeof(List<CroSec>));
            joints = (List<Joint>)info.GetValue("Joints", typeof(List<Joint>));
            _boundingBox = (BoundingBox3)info.GetValue("BoundingBox", typeof(BoundingBox3));
            _maxAbsPload = info.GetDouble("MaxPointload");
            dp = (ModelDisplay)info.GetValue("DisplayProps", typeof(ModelDisplay));
            // Restores the display's back-reference, since the display was serialized as a
            // separate object.
            dp.Model = this;
            maxDisp = info.GetDouble("MaxDisp");
            minEpsX = info.GetDouble("MinEpsX");
            maxEpsX = info.GetDouble("MaxEpsX");
            minmaxEpsX_isValid = info.GetBoolean("MinMaxEpsX_isValid");
            _resultType = info.GetString("ResultType");
        }

        #endregion

        #region properties

        public LCSuperPosition lc_super_model_results
        {
            get { return lc_super_model_results_; }
        }
        public feb.VectReal lc_super_model_displacements
        {
            // Computed anew on every access from the current superposition and the display's
            // displacement scale, so each index read in updateDeformation calls lcFactors again.
            get { return lc_super_model_results_.lcFactors(this, dp.basic.DisplacementScale); }
        }

        /// <summary>
        /// Null until initShellMeshes has run.
        /// </summary>
        public IReadOnlyCollection<IMesh> Meshes => _meshes;
        public IdMapper element_selector => _elemId2ElemInd;

        /// <summary>
        /// Number of load cases as counted by the load-case combinator, not by the FE model.
        /// </summary>
        public int numLC { get { return lc_combinator.lc_num; } }
        
        public bool IsValid
        {
            get
            {
                return true;
            }
        }

        public BoundingBox3 BoundingBox => _boundingBox;

        public IdMapper elemId2elemInd
        {
            get
            {
                return _elemId2ElemInd;
            }
            set
            {
                _elemId2ElemInd = value;
            }
        }

        /// <summary>
        /// Marks whether the FE model data is a deep clone or shared with element data;
        /// deepCloneFEModel does not set it.
        /// </summary>
        public bool febmodelWasMapped
        {
            get { return _febmodelWasMapped; }
            set
            {
                _febmodelWasMapped = value;
            }
        }

        public string result_type
        {
            get { return _resultType; }
            set
            {
                _resultType = value;
            }
        }

        public feb.Model febmodel
        {
            get { return _febmodel; }
            set
            {
                _febmodel = value;
            }
        }

        #endregion

        #region methods
        /// <summary>
        /// Throws KeyNotFoundException when the material was not enlisted by
        /// initMaterialCroSecLists or setCroSecMaterial.
        /// </summary>
        public int material_ind(FemMaterial material)
        {
            return mat_guid2ind_[material.guid];
        }

        /// <summary>
        /// Same lookup rule as material_ind, against the cross-section map.
        /// </summary>
        public int crosec_ind(CroSec crosec)
        {
            return cro_guid2ind_[crosec.guid];
        }

        /// <summary>
        /// Needs at least one element and one support; fitForCalculationMsg gives the matching
        /// reason.
        /// </summary>
        public bool fitForCalculation()
        {
            return elems.Count > 0 && supports.Count > 0;
        }

        /// <summary>
        /// Reports elements before supports, and an empty string means the model can be calculated.
        /// </summary>
        public string fitForCalculationMsg()
        {
            if (elems.Count == 0) return "Model can not be calculated: there are no elements.";
            if (supports.Count == 0) return "Model can not be calculated: there are no supports.";
            return string.Empty;
        }

        public void femodelWasMapped()
        {
            _febmodelWasMapped = true;
        }

        /// <summary>
        /// Rebuilds the list from scratch in element order; only ModelMembrane elements contribute
        /// a mesh.
        /// </summary>
        public void initShellMeshes()
        {
            this._meshes = new List<IMesh>();
            foreach (ModelElement meshElem in elems)
            {
                if (meshElem is ModelMembrane meshMem)
                {
                    _meshes.Add(meshMem.mesh);
                }
            }
        }

        public bool displacementsReady()
        {
            // The null check comes first so that a model without an FE model reports false rather
            // than throwing.
            return _febmodel != null && _febmodel.displacementsReady();
        }

        public bool forcesReady()
        {
            return _febmodel != null && _febmodel.memberForcesReady();
        }
        /// <summary>
        /// deep clone _febmodel so that the same _febmodel doesn't data map to two models
        /// </summary>
        public void deepCloneFEModel()
        {
            this._febmodel = (feb.Model)this._febmodel.deepclone();
            this._febmodel.swigCMemOwn = true;
        }

        /// <summary>
        /// MemberwiseClone shares every list, map and the FE model with the original; only the
        /// display gets its own copy, pointed back at the clone. Callers that change data first
        /// call a clone* helper or deepCloneFEModel.
        /// </summary>
        public virtual Model Clone()
        {
            Model m = (Model)this.MemberwiseClone();
            m.dp = (ModelDisplay)this.dp.Clone();
            m.dp.Model = m;
            return m;
        }

        /// <summary>
        /// Rebuilds both derived lists in a fixed order: element cross-sections first, so they get
        /// the lowest indices, then user cross-sections, then user materials. Each element's crosec
        /// is replaced by the first enlisted instance with the same guid, so two elements holding
        /// different CroSec objects with guid A end up sharing the one at index 0.
        /// </summary>
        public void initMaterialCroSecLists()
        {
            materials = new List<FemMaterial>();
            mat_guid2ind_ = new Dictionary<Guid, int>();
            crosecs = new List<CroSec>();
            cro_guid2ind_ = new Dictionary<Guid, int>();
            foreach (var elem in elems)
            {
                elem.crosec = updateMaterialCroSecLists(elem.crosec);
            }

            foreach (var crosec in in_crosecs)
            {
                updateMaterialCroSecLists(crosec);
            }

            foreach (var mat in in_materials)
            {
                mat.enlistMaterial(mat_guid2ind_, materials);
            }
        }

        /// <summary>
        /// Enlists the cross-section and its materials when its guid is new and returns it; for a
        /// known guid it returns the instance already in the list, and the argument is ignored.
        /// </summary>
        public CroSec updateMaterialCroSecLists(CroSec crosec)
        {
            if (!cro_guid2ind_.TryGetValue(crosec.guid, out int cro_ind))
            {
                cro_guid2ind_[crosec.guid] = crosecs.Count;
                crosecs.Add(crosec);
                crosec.enlistAllMaterials(mat_guid2ind_, materials);
                return crosec;
            }
            else
            {
                return crosecs[cro_ind];
            }
        }

        /// <summary>
        /// Setting visible load-cases. Could be individual loadCases, or combinations. 
        /// </summary>
        /// <param name="visibleLoadCase">Index of the visible loadCase. If negative, the combinations specified in loadCaseFactors are superpositioned.</param>
        /// <param name="loadCaseFactors">Factors of all load-cases to be calculated</param>
        public void setLoadCaseFactors(int visibleLoadCase, List<double> loadCaseFactors)
        {
            // A negative index superposes all load cases with their factors; otherwise only one
            // case is shown, e.g. visibleLoadCase 2 with factors [1, 0, 1.5] shows the load case
            // id at index 2 scaled by 1.5. The index must be valid for both lists.
            if (visibleLoadCase < 0)
                lc_super_model_results_ = new LCSuperPosition(this, loadCaseFactors);
            else
                lc_super_model_results_ = new LCSuperPosition(lc_combinator.load_case_ids[visibleLoadCase], loadCaseFactors[visibleLoadCase]);
        }


        /// <summary>
        /// Returns the new node's index, which is the count taken before the add.
        /// </summary>
        public int add(Node vertex)
        {
            int ind = nodes.Count;
            nodes.Add(vertex);
            return ind;
        }

        /// <summary>
        /// Calculate the total mass of the active elements in the model. 
        /// </summary>
        /// <returns>total elementmass of the model</returns>
        public double mass()
        {
            double massTotal = 0.0; // mass in base units

            foreach (ModelElement modelElement in elems)
            {
                if (!modelElement.IsActive) continue;
                massTotal += modelElement.weight(nodes);
            }
            UnitConversion convForce2Mass = UnitsConversionFactory.Conv().force2mass();
            massTotal = convForce2Mass.toBase(massTotal);
            return massTotal;
        }

        /// <summary>
        /// Builds a weight-weighted average of element centres: before conversion, weights 10 at
        /// x=0 and 30 at x=4 give (0 + 120) / 40 = 3. Both the weight sum and the weighted point
        /// pass through the same conversion before dividing; when the mass is zero the undivided
        /// value is returned as the centre.
        /// </summary>
        public void massAndCOG(Model model, out double mass, out Point3 cog)
        {
            double massTotal = 0.0; // mass in base units
            Point3 totalMultMass = new Point3();

            foreach (ModelElement modelElement in elems.Where(elem => elem.IsActive))
            {
                Point3 cogElement;
                double weightElement;
                modelElement.weightAndCOG(model, out cogElement, out weightElement);
                massTotal += weightElement;
                totalMultMass = totalMultMass + weightElement * cogElement;
            }

            UnitConversion convForce2Mass = UnitsConversionFactory.Conv().force2mass();
            mass = convForce2Mass.toBase(massTotal);
            cog = convForce2Mass.toBase(totalMultMass);
            if (mass != 0)
                cog = cog / mass;
        }

        /// <summary>
        /// Replaces the node list with cloned nodes so that moving them does not touch nodes shared
        /// with other Model copies.
        /// </summary>
        public void cloneVertexPosition()
        {
            List<Node> newNodes = new List<Node>(this.nodes.Count);
            foreach (Node vertex in nodes)
            {
                newNodes.Add(vertex.Clone());
            }
            this.nodes = newNodes;
        }

        /// <summary>
        /// Clones each support and also gives it its own position point before Transform moves it.
        /// </summary>
        public void cloneSupportPosition()
        {
            List<Support> newSupports = new List<Support>(this.supports.Count);
            foreach (Support s in this.supports)
            {
                Support sNew = s.Clone();
                sNew.position = new Point3(sNew.position);
                newSupports.Add(sNew);
            }
            this.supports = newSupports;
        }

        /// <summary>
        /// Replaces the element list with cloned elements so per-element changes stay in this
        /// model.
        /// </summary>
        public void cloneElements()
        {
            List<ModelElement> newElements = new List<ModelElement>(this.elems.Count);
            foreach (ModelElement elem in this.elems)
            {
                ModelElement newElem = elem.Clone();
                newElements.Add(newElem);
            }
            this.elems = newElements;
        }

        public void cloneNodes()
        {
            List<Node> newNodes = new List<Node>(this.nodes.Count);
            foreach (Node node in nodes)
            {
                Node newNode = node.Clone(); 
                newNodes.Add(newNode);
            }
            this.nodes = newNodes;
        }

        /// <summary>
        /// Copies the list and the guid map but not the material objects themselves.
        /// </summary>
        public void cloneMaterialList()
        {
            mat_guid2ind_ = new Dictionary<Guid, int>(mat_guid2ind_);
            this.materials = new List<FemMaterial>(this.materials);
        }

        /// <summary>
        /// Copies each point load and its force vector so scaling or changing a force here does not
        /// alter another model's loads.
        /// </summary>
        public void clonePointLoads()
        {
            List<PointLoad> newPLoads = new List<PointLoad>(this.ploads.Count);
            foreach (PointLoad pload in this.ploads)
            {
                PointLoad pLoadNew = new PointLoad(pload);
                pLoadNew.force = new Vector3(pload.force);
                newPLoads.Add(pLoadNew);
            }
            this.ploads = newPLoads;
        }

        /// <summary>
        /// Returns the largest absolute load over gravities, point, element and mesh loads, cached
        /// after the first nonzero result until clearLoads resets it. When every load is zero
        /// nothing is cached, the scan runs on every call and 1.0 is returned as a usable scale.
        /// </summary>
        public double maxAbsLoad()
        {
            if (_maxAbsPload != 0) return _maxAbsPload;
            foreach (GravityLoad gravity in gravities.Values)
            {
                _maxAbsPload = Math.Max(_maxAbsPload, gravity.MaxAbsLoad());
            }
            foreach (PointLoad load in ploads)
            {
                _maxAbsPload = Math.Max(_maxAbsPload, load.MaxAbsLoad());
            }
            foreach (ElementLoad eload in eloads)
            {
                _maxAbsPload = Math.Max(_maxAbsPload, eload.MaxAbsLoad());
            }
            foreach (MeshLoad eload in mloads)
            {
                _maxAbsPload = Math.Max(_maxAbsPload, eload.MaxAbsLoad());
            }
            if (_maxAbsPload == 0)
                return 1.0;
            return _maxAbsPload;
        }

        /// <summary>
        /// Swaps in new collections instead of clearing the old ones, and clones the elements
        /// before stripping their loads, so models sharing the previous lists keep their loads.
        /// Point masses and lcCombinations are left unchanged.
        /// </summary>
        public void clearLoads()
        {
            this.ploads = new List<PointLoad>();
            this.mloads = new List<MeshLoad>();
            this.eloads = new List<ElementLoad>();
            gravities = new Dictionary<string, GravityLoad>();
            _maxAbsPload = 0;
            this.lc_combinator = new LCCombiCollector();
            cloneElements();
            foreach (ModelElement elem in this.elems)
            {
                elem.clearLoads();
            }
        }

        /// <summary>
        /// Uses the bounding box diagonal, e.g. a box from (0,0,0) to (3,4,0) gives 5; an empty
        /// model or a zero diagonal returns 1.0 without caching, so the check repeats next time.
        /// </summary>
        public double characteristicLength()
        {
            if (_charLength != -1)
                return _charLength;
            if (nodes.Count == 0)
                return 1.0;

            BoundingBox3 bbox = BoundingBox;
            double diag = bbox.Diagonal.Length;
            if (diag == 0)
                return 1.0;
            else
            {
                _charLength = diag;
                return _charLength;
            }
        }

        /// <summary>
        /// Requires a built FE model; replaces the combinator with one load-case type of numLC
        /// cases and passes the same count to the FE model.
        /// </summary>
        public void setNumberOfLoadcases(string typeLC, int numLC)
        {
            lc_combinator = new LCCombiCollector();
            lc_combinator.AddLoadCase(typeLC, numLC);
            _febmodel.lcNum(numLC);
        }

        /// <summary>
        /// Takes the load-case count from the FE model, the reverse direction of
        /// setNumberOfLoadcases.
        /// </summary>
        public void syncNumberOfLoadcases(string typeLC)
        {
            lc_combinator = new LCCombiCollector();
            lc_combinator.AddLoadCase(typeLC, _febmodel.lcNum());
        }

        /// <summary>
        /// Starts from extreme sentinels that each element narrows in place; if no element reports
        /// a value, both bounds fall back to 0.0 instead of staying at the sentinels.
        /// </summary>
        public void minmaxEpsX()
        {
            minEpsX = double.MaxValue;
            maxEpsX = double.MinValue;

            foreach (ModelElement elem in elems)
            {
                elem.minmaxEpsX(ref minEpsX, ref maxEpsX, this, lc_super_model_results_);
            }

            if (minEpsX == double.MaxValue)
                minEpsX = 0.0;
            if (maxEpsX == double.MinValue)
                maxEpsX = 0.0;

            minmaxEpsX_isValid = true;
        }

        /// <summary>
        /// Cross-section i in crosecs is taken to be FE cross-section i; a family id missing from
        /// the dictionary sets family to 0, the default TryGetValue leaves.
        /// </summary>
        public void setCroSecGroupIds(Dictionary<string, int> family_ids)
        {
            for (int i = 0; i < crosecs.Count; ++i)
            {
                family_ids.TryGetValue(crosecs[i].familyID, out int fid);
                febmodel.elemCroSec(i).family = fid;
            }
        }

        /// <summary>
        /// Adds the cross-section's materials to the derived material list and map without
        /// enlisting the cross-section itself.
        /// </summary>
        public void setCroSecMaterial(CroSec crosec)
        {
            crosec.enlistAllMaterials(mat_guid2ind_, materials);
        }

        /// <summary>
        /// builds the finite element model from this model.
        /// </summary>
        /// <param name="soft_kill">passed on to the finite element model builder</param>
        public void buildFEModel(bool soft_kill = true)
        {
            // Replaces any existing FE model with a freshly built one.
            ModelBuilderFE builder = new ModelBuilderFE(this);
            _febmodel = builder.build(soft_kill);
        }
        
        public void fe2model()
        {
            // Uses a new builder each time, which only carries a reference to this model.
            ModelBuilderFE mBuilder = new ModelBuilderFE(this);
            mBuilder.updateModelFromFEModel();
        }

        public void fe2model_update_NII()
        {
            ModelBuilderFE mBuilder = new ModelBuilderFE(this);
            mBuilder.updateNIIFromFEModel();
        }

        /// <summary>
        /// Does nothing without displacements. First moves def_model's FE nodes by every load case
        /// with a nonzero factor, then writes the moved positions into new Node copies so node
        /// objects shared with other models keep their positions. Requires def_model's FE node i to
        /// correspond to this model's node i.
        /// </summary>
        public void updateDeformation(Model def_model)
        {
            if (!displacementsReady())
            {
                return;
            }
            // set deformation in febmodel
            for (int lc = 0; lc < numLC; ++lc)
            {
                if (lc_super_model_displacements[lc] != 0)
                {
                    def_model.febmodel.updatePosition(
                        febmodel,
                        lc_super_model_displacements[lc],
                        dp.basic.dispProjector.febProjector,
                        lc);
                }
            }

            // mapping deformation based on febmodel
            def_model.nodes = new List<Node>(this.nodes);
            this.nodes = new List<Node>(this.nodes);
            // Compute the displaced positions for the nodes
            Parallel.For(0, nodes.Count, i => {
                feb.Vec3d pos = def_model.febmodel.node(i).pos();
                def_model.nodes[i] = new Node(this.nodes[i]);
                def_model.nodes[i].pos.X = pos.x();
                def_model.nodes[i].pos.Y = pos.y();
                def_model.nodes[i].pos.Z = pos.z();
                def_model.nodes[i].pos_disp = def_model.nodes[i].pos;

                // This model keeps its original pos and only records the displaced position in
                // pos_disp.
                this.nodes[i] = new Node(this.nodes[i]) { pos_disp = def_model.nodes[i].pos };
            });
        }

        public List<ModelElement> elementsByID(List<string> ids)
        {
            List<ModelElement> elements = new List<ModelElement>();
            // Order follows what the id mapper returns for the ids.
            foreach (int i in element_selector.Select(ids))
                elements.Add(elems[i]);
            return elements;
        }

        public void Transform(Transform3 xform)
        {
            // Any off-diagonal or bottom-row entry means rotation, shear or projection and is
            // rejected, so only scaling and translation pass: a uniform scale 2 with translation
            // (1,0,0) is accepted, while a 90° turn about Z sets M01 and throws.
            if (xform.M01 != 0 | xform.M02 != 0 | xform.M10 != 0 | xform.M12 != 0 | xform.M20 != 0 | xform.M21 != 0 | xform.M30 != 0 | xform.M31 != 0 | xform.M32 != 0)
            {
                throw new Exception(" Rotation or Shear of the model are not possible.");
            }

            // Nodes, supports and the FE model are each copied before being moved so that models
            // sharing them through a shallow Clone are left unchanged.
            this.cloneVertexPosition();
            foreach (Node node in nodes)
                node.Transform(xform);

            this.cloneSupportPosition();
            foreach (Support spport in supports)
                spport.Transform(xform);

            this.deepCloneFEModel();
            // FE node positions are moved through Point3.Transform so they match the transformed
            // model nodes.
            for (int i = 0; i < this.febmodel.numberOfNodes(); ++i)
            {
                feb.Node n = this._febmodel.Nodes()[i];
                feb.Vec3d pos = this.febmodel.node(i).pos();
                Point3 temp = new Point3(pos.x(), pos.y(), pos.z());
                temp.Transform(xform);
                n.pos(new feb.Vec3d(temp.X, temp.Y, temp.Z));
            }

        }

        /// <summary>
        /// creates a beam element for the element with the given index
        /// </summary>
        /// <param name="ind"></param>
        /// <param name="_node_inds"></param>
        /// <returns></returns>
        public ModelBeam createFemBeam(int ind, List<int> _node_inds)
        {
            // ids[0] becomes the beam id below, so the index must map to at least one id.
            List<string> ids = this._idMap.Id(ind);

            BuilderBeam builderBeam;

            // Two node indices give a beam between those nodes; any other count uses the default
            // builder.
            if (_node_inds.Count == 2)
            {
                builderBeam = new BuilderBeam(_node_inds[0], _node_inds[1]);
            }
            else
            {
                builderBeam = new BuilderBeam();
            }

            //populate beam wrt ids
            builderBeam.id = ids[0];

            // A cross-section is picked only when the builder still has the default one; every
            // matching entry overwrites the previous pick, so the last match in in_crosecs wins.
            if (builderBeam.crosec.isDefault())
            {
                foreach (CroSec cros in in_crosecs)
                {
                    if (cros.matchIds(ids) && builderBeam.accepts(cros))
                    {
                        builderBeam.crosec = cros;
                    }
                }
            }

            ModelBeam femBeam = new ModelBeam(ind, builderBeam, _node_inds, this.nodes);

            // Every element load whose ids match is attached to the new beam.
            foreach (ElementLoad eload in  eloads.Where(eload => eload.MatchIds(ids)))
            {
                femBeam.add(eload);
            }


            foreach (Joint joint in joints.Where(joint => joint.MatchIds(ids)))
            {
                // A JointAgent or JointLine is not added to the beam; the joints that follow it
                // are still handled.
                if (joint is JointAgent) continue;
                if (joint is JointLine) continue;
                joint?.addTo(femBeam);
            }

            return femBeam;
        }

        /// <summary>
        /// creates a beam element for the element with the given id.
        /// </summary>
        /// <param name="id">Quadaria3D id of the element in the gh tree.</param>
        /// <returns></returns>
        public ModelBeam createFemBeam(string id)
        {

            // Passes an empty node list, so the beam is built by the default BuilderBeam
            // constructor.
            return createFemBeam(_idMap.Index(id), new List<int>());
        }

        public int id_num(string id)
        {
            return _idMap.Index(id);
        }



        public override string ToString()
        {
            // Requires a built FE model, since node and element counts come from it; the
            // characteristic length is shown in the display unit with one decimal.
            UnitConversion conv = UnitsConversionFactory.Conv().base_length;
            return "Model: " +
                   "\nc.Length: " + String.Format("{0:0.0}", conv.toUnit(characteristicLength())) + conv.unitB +
                   "\nNodes: " + this.febmodel.numberOfNodes() +
                   "\nElements: " + this.febmodel.numberOfElements() +
                   "\nMaterials: " + this.materials.Count +
                   "\nCross sections: " + this.crosecs.Count +
                   "\nPoint-loads: " + this.ploads.Count +
                   "\nPoint-masses: " + this.pmass.Count +
                   "\nMesh-loads: " + this.mloads.Count +
                   "\nBeam-loads: " + this.eloads.Count +
                   "\nGravities: " + this.gravities.Count +
                   "\nLoad cases: " + this.numLC + "\n    '" + string.Join("'\n    '", lc_combinator.load_ids.ToArray()) + "'" +
                   "\nSupports: " + this.supports.Count +
                   "\nBeamSets: " + this.beamsets.Count +
                   "\n" + base.ToString();
        }
        /// <summary>
        /// Throws unless the FE model exists and reports displacements.
        /// </summary>
        public void check_results_availability()
        {
            if (this.febmodel == null || !this.febmodel.displacementsReady())
            {
                throw new System.Exception("There are no calculated results available for the model. Did you forget to calculate the model?");
            }
        }

        public void check_loadcase_index(int lc_ind)
        {
            // Valid indices run from 0 to numLC - 1; with 3 load cases, 3 and -1 are both
            // rejected.
            if (lc_ind > this.numLC - 1 || lc_ind < 0)
                throw new System.Exception("Index of load-case index is out of range. You provided " + lc_ind +
                    " while there are only " + numLC +
                    " load-cases defined. The load-case index is zero based.");
        }

        public void Disassemble(
            out List<Point3> points,
            out List<Line3> lines,
            out List<IMesh> meshes,
            out List<BuilderBeam> beams,
            out List<BuilderShell> shells,
            out List<Support> supports,
            out List<Load> loads,
            out List<FemMaterial> materials,
            out List<CroSec> crosecs,
            out List<Joint> joints,
            out MessageLogger logger)
        {
            // Works on a clone so the display copy is separate; fe2model first brings the clone's
            // data in line with the FE model.
            logger = new MessageLogger();
            Model model = this.Clone();
            model.fe2model();
            points = new List<Point3>(model.nodes.Count);
            foreach (Node node in model.nodes)
            {
                points.Add(node.pos);
            }

            lines = new List<Line3>();
            meshes = new List<IMesh>();
            // Collects geometry for load case index 0 and includes hidden elements as well.
            var visitor = new Quadaria.Results.ElementGeometryVisitor(model, model.lc_super_model_results, 0)
            {
                visibleOnly = false
            };
            visitor.VisitElements();
            visitor.result(lines, meshes);
            // Buckling lengths come from the FE model and are looked up by each element's fe_id.
            feb.BucklingLength bklLength = new feb.BucklingLength(model.febmodel);
            beams = new List<BuilderBeam>();
            shells = new List<BuilderShell>();
            foreach (ModelElement elem in model.elems)
            {
                BuilderElement element = elem.clonedBuilderElement();
                // Replaces the element's position with explicit points resolved from the node
                // list, and positioning messages go to the logger.
                element.Pos = new BuilderElementPositionByPoints(element.Pos.Points(model.nodes, logger));
                if (element is BuilderBeam builderBeam)
                {
                    builderBeam.BucklingLength_SetEstimate(BuilderElementStraightLine.BucklingDir.bklY, bklLength.bklLengthY(elem.fe_id));
                    builderBeam.BucklingLength_SetEstimate(BuilderElementStraightLine.BucklingDir.bklZ, bklLength.bklLengthZ(elem.fe_id));
                    builderBeam.BucklingLength_SetEstimate(BuilderElementStraightLine.BucklingDir.bklLT, bklLength.bklLengthLT(elem.fe_id));
                    beams.Add(builderBeam);
                }
                else if (element is BuilderShell builderShell)
                {
                    shells.Add(builderShell);
                }
            }

            supports = new List<Support>(model.supports.Count);
            foreach (Support support in model.supports)
            {
                Support newSupport = support.Clone();
                // Support and point load positions are reset from their node, so they match the
                // current node coordinates.
                newSupport.position = model.nodes[newSupport.node_ind].pos;
                supports.Add(newSupport);
            }

            // Loads are collected in the order combinations, user point loads, mesh loads, user
            // element loads, then gravities at the very end; generated point and element loads are
            // skipped.
            loads = new List<Load>(model.ploads.Count + model.mloads.Count + model.eloads.Count + model.lcCombinations.Count);

            foreach (var lCombi in model.lcCombinations)
            {
                loads.Add(lCombi);
            }

            foreach (PointLoad pload in model.ploads)
            {
                if (!pload.generated())
                {
                    PointLoad newPLoad = (PointLoad)pload.Clone();
                    newPLoad.position = model.nodes[newPLoad.node_ind].pos;
                    loads.Add(newPLoad);
                }
            }

            foreach (var meshLoad in model.mloads)
            {
                loads.Add(meshLoad);
            }

            foreach (ElementLoad elemLoad in model.eloads)
            {
                if (!elemLoad.generated())
                {
                    loads.Add(elemLoad);
                }
            }

            // materials
            materials = new List<FemMaterial>(model.in_materials.Count);

            // Only non-null, user-defined materials are returned, and the cross-section loop below
            // applies the same rule.
            foreach (FemMaterial mat in model.in_materials)
            {
                if (mat != null && mat.user_defined)
                    materials.Add(mat);
            }

            // cross-sections
            crosecs = new List<CroSec>(model.in_crosecs.Count);
            foreach (CroSec crosec in model.in_crosecs)
            {
                if (crosec != null && crosec.user_defined)
                    crosecs.Add(crosec);
            }

            // joints
            joints = new List<Joint>(model.joints.Count);
            foreach (Joint joint in model.joints)
            {
                if (joint != null)
                    joints.Add(joint);
            }
            foreach (var pair in model.gravities)
            {
                loads.Add(pair.Value);
            }

        }

        /// <summary>
        /// Lazy: nothing is looked up until the result is enumerated.
        /// </summary>
        public IEnumerable<ModelElement> Elements(List<string> ids)
        {
            if (ids.Count == 0)
            {
                foreach (var e in elems) yield return e;
            }

            var inds = this.elemId2elemInd.Select(ids);
            foreach (int ind in inds)
            {
                yield return elems[ind];
            }
        }

        public IEnumerable<ModelElement> Elements()
        {

            return elems;
        }

        public IEnumerable<ModelElement> Elements(Guid guid)
        {

            // Throws KeyNotFoundException for an unknown guid on first enumeration, because this
            // method is an iterator.
            var inds = _elem_guid2ind[guid];

            foreach (var ind in inds)
            {
                yield return elems[ind];
            }
        }

        public IEnumerable<ModelElement> Elements(IEnumerable<int> inds)
        {
            return inds.Select(ind => elems[ind]);
        }

        /// <summary>
        /// Returns the stored list itself, so changing it through a cast would change the map.
        /// </summary>
        public IEnumerable<int> ElementInds(Guid guid)
        {
            return _elem_guid2ind[guid];
        }

        public IEnumerable<int> ElementInds(List<Guid> guids)
        {
            // Same unknown-guid rule as ElementInds(Guid), raised while the result is enumerated.
            return guids.SelectMany(guid => _elem_guid2ind[guid]);
        }

        public IEnumerable<int> ElementInds(List<string> ids)
        {

            return element_selector.Select(ids);
        }

        public int NodeInd(Point3 pos, double limitDist)
        {
            // Returned indices are node indices, since the tree was filled in node order.
            return _pointTree.snapIndex_minConnect(pos.X, pos.Y, pos.Z, limitDist);
        }

        public IEnumerable<int> NodeIndToElementInds(int nodeInd)
        {
            // An unknown node index gives an empty list instead of an error.
            List<int> elemInds = new List<int>();
            if (!_nodeInd2ElemInd.TryGetValue(nodeInd, out elemInds))
                elemInds = new List<int>();
            return elemInds;
        }

        public Support Support(int nodeInd)
        {
            Support support;
            // When no support sits on the node, TryGetValue leaves the default value, which is
            // returned.
            _nodeInd2Support.TryGetValue(nodeInd, out support);
            return support;
        }
        #endregion

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// initialize the _elem_guid2ind map after deserialization
        /// </summary>
        protected void initElementGuid2Ind()
        {
            foreach (ModelElement el in elems)
            {
                if (_elem_guid2ind.TryGetValue(el.BuilderElement().guid, out List<int> elInds))
                {
                    elInds.Add(el.ind);
                }
                else
                {
                    _elem_guid2ind[el.BuilderElement().guid] = new List<int> { el.ind };
                }
            }
        }

        /// <summary>
        /// Order matters: the material and cross-section lists come first, then the bounding box
        /// from nodes, shell meshes, a new display that replaces any existing dp, and the support
        /// map.
        /// </summary>
        private void InitializeModel()
        {
            initMaterialCroSecLists();
            calculateBoundingBox();
            initShellMeshes();
            InitializeModelDisplay(this);
            InitNodeIndToSupport();
        }

        /// <summary>
        /// Initialize dictionary map node-ind support for access to supports
        /// </summary>
        private void InitNodeIndToSupport()
        {
            _nodeInd2Support = new Dictionary<int, Support>();
            foreach (Support support in supports)
            {
                _nodeInd2Support[support.node_ind] = support;
            }
        }


        /// <summary>
        /// Runs after the whole graph is deserialized; rebuilds the derived maps, id indexers,
        /// node-to-element map and point tree in turn, and builds the FE model last, after all of
        /// them exist.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            InitializeModel();
            initElementGuid2Ind();
            ModelBuilder.UpdateIdIndexer(
                _idMap,
                materials,
                crosecs,
                elems.Select(e => e.BuilderElement()),
                beamsets,
                null);
            ModelBuilder.ElementsEnlistIds(
                _elemId2ElemInd,
                elems.Select(e => e.BuilderElement()).ToList(),
                beamsets);
            _nodeInd2ElemInd = ModelBuilder.NodeIndToElemInds(elems);
            CreateNodeKdTree();
            buildFEModel();
        }

        /// <summary>
        /// Inserts node positions in list order so tree results equal node indices; order() is
        /// called after all inserts and before any query.
        /// </summary>
        private void CreateNodeKdTree()
        {
            _pointTree = new feb.NKDTreeDupli(nodes.Count);
            foreach (Node node in nodes)
            {
                _pointTree.insert(node.pos.X, node.pos.Y, node.pos.Z);
            }
            _pointTree.order();
        }

        private void InitializeModelDisplay(Model model)
        {
            dp = new ModelDisplay(model);
        }

        /// <summary>
        /// An empty model gets a unit box from (0,0,0) to (1,1,1); otherwise nodes (0,0,0) and
        /// (2,-1,5) give min (0,-1,0) and max (2,0,5).
        /// </summary>
        private void calculateBoundingBox()
        {
            // initialize
            if (nodes.Count == 0)
            {
                _boundingBox = new BoundingBox3(0, 0, 0, 1, 1, 1);
                return;
            }
            // Min and max start as copies of the first node so widening them does not move that
            // node.
            Point3 min = new Point3(nodes[0].pos);
            Point3 max = new Point3(nodes[0].pos);

            // compute
            for (int i = 1; i < nodes.Count; ++i)
            {
                var pos = nodes[i].pos;
                min.X = Math.Min(min.X, pos.X);
                min.Y = Math.Min(min.Y, pos.Y);
                min.Z = Math.Min(min.Z, pos.Z);
                max.X = Math.Max(max.X, pos.X);
                max.Y = Math.Max(max.Y, pos.Y);
                max.Z = Math.Max(max.Z, pos.Z);
            }

            _boundingBox = new BoundingBox3(min, max);
        }
    }
}
