/*
 * Turns raw input (points, materials, cross sections, supports, loads, builder elements, element
 * sets and joints) into a Model. build runs a fixed sequence of Add overloads. First it builds
 * nodes by merging input points and element positions in a kd-tree. Then it stores materials and
 * cross sections, and prepares elements through categorizing, snapping, id mapping and
 * cross-section, material and modifier attachment. Joints, loads and supports follow. Each step
 * fills private lists and maps that later steps read, such as _pointTree, _elems, _elemId2Ind and
 * _nodeInd2ElemInd, so the order of the steps must be kept. Warnings gather in warning_ and
 * snapping messages in Logger.
 */
using feb;
using Quadaria.CrossSections;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Joints;
using Quadaria.Loads;
using Quadaria.Loads.Combinations;
using Quadaria.Materials;
using Quadaria.Nodes;
using Quadaria.Supports;
using Quadaria.Utilities;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Joint = Quadaria.Joints.Joint;
using Load = Quadaria.Loads.Load;
using Node = Quadaria.Nodes.Node;

namespace Quadaria.Models
{
    /// <summary>
    /// The lists are only ever appended to and never cleared, so a second call of build on the same
    /// instance would add to the results of the first; one instance serves one model.
    /// </summary>
    public class ModelBuilder
    {
        /// <summary>
        /// Tolerance passed to node merging in order, and to snapping of point loads, point masses,
        /// supports and joint lines onto nodes.
        /// </summary>
        protected double limit_dist_;
        /// <summary>
        /// For each element load whose AddToElement returned 0, this holds the value of
        /// _eloads.Count at that moment.
        /// </summary>
        public List<int> unused_loads_inds_ = new List<int>();
        /// <summary>
        /// Input indexes of supports that fix a degree of freedom already fixed by an earlier
        /// support at the same node.
        /// </summary>
        public List<int> duplicate_supports_inds_ = new List<int>();
        /// <summary>
        /// Collects the per-element snapping messages and the count of removed elements; it is read
        /// through info.
        /// </summary>
        protected MessageLogger Logger = new MessageLogger();
        /// <summary>
        /// Receives element-load warnings and the duplicate-support message; the load and support
        /// Add overloads get it by ref.
        /// </summary>
        protected String warning_ = string.Empty;
        /// <summary>
        /// Created in Add(points, elems) and then used to snap elements, loads, supports and joint
        /// lines, so it must exist before any of those steps runs.
        /// </summary>
        protected NKDTreeDupli _pointTree;
        private readonly List<Node> _nodes = new List<Node>();
        private readonly List<CroSec> _crosecs = new List<CroSec>();
        private readonly List<Joint> _joints = new List<Joint>();
        private readonly List<JointAgent> _jointAgents = new List<JointAgent>();
        private readonly List<JointLine> _jointLines = new List<JointLine>();
        private readonly List<CroSec_BeamModifier> _crosecBeamAgents = new List<CroSec_BeamModifier>();
        private readonly List<CroSec_ShellModifier> _crosecShellAgents = new List<CroSec_ShellModifier>();
        /// <summary>
        /// When two materials share a guid, the later one overwrites the stored index.
        /// </summary>
        private readonly Dictionary<Guid, int> _matGuid2Ind = new Dictionary<Guid, int>();
        private readonly List<FemMaterial> _materials = new List<FemMaterial>();
        /// <summary>
        /// UpdateIdIndexer adds the empty id first, so on a fresh indexer the empty id gets index
        /// 0.
        /// </summary>
        private readonly IdIndexer _idMap = new IdIndexer();
        private readonly List<PointLoad> _ploads = new List<PointLoad>();
        private readonly List<PointMass> _pmass = new List<PointMass>();
        private readonly List<MeshLoad> _mloads = new List<MeshLoad>();
        private readonly List<ElementLoad> _eloads = new List<ElementLoad>();
        private readonly List<LoadCaseCombination> _lcCombis = new List<LoadCaseCombination>();
        private readonly LCCombiCollector _lcIndexBuilder = new LCCombiCollector();
        private readonly Dictionary<string, GravityLoad> _gravities = new Dictionary<string, GravityLoad>();
        private readonly List<Support> _supports = new List<Support>();
        private readonly List<ElemSet> _elemsets = new List<ElemSet>();
        private readonly List<ModelElement> _elems = new List<ModelElement>();
        /// <summary>
        /// Resolves element ids, index strings, parent indexes, set ids and the empty string to
        /// element positions in the snapped element list.
        /// </summary>
        private readonly IdMapper _elemId2Ind = new IdMapper();
        /// <summary>
        /// A guid can map to several element indexes when several elements share it.
        /// </summary>
        private readonly Dictionary<Guid, List<int>> _elemGuid2Ind = new Dictionary<Guid, List<int>>();
        /// <summary>
        /// Not readonly because the element Add replaces it with a freshly computed map once all
        /// model elements exist.
        /// </summary>
        private Dictionary<int, List<int>> _nodeInd2ElemInd = new Dictionary<int, List<int>>();

        public ModelBuilder(double limit_dist)
        {
            limit_dist_ = limit_dist;
        }

        public String info => Logger.message();

        public String warning => warning_;
        /// <summary>
        /// Enlists in a id_mapper id, node-index pairs and name-index pairs.
        /// </summary>
        public static void ElementsEnlistIds
          (IdMapper elem_id2ind,
           List<BuilderElement> in_elems,
           IEnumerable<ElemSet> in_elemsets)
        {
            // enlist the element ids
            int i = 0;
            // Element i is enlisted under each of its '|'-separated ids, under its index as text
            // (for example "3"), under its parent indexes and under the empty string. Because of
            // the last entry, Select on the empty id returns every element. Sets are handled after
            // all elements and in input order, so a set that lists the id of an earlier set
            // resolves to that set's elements. A set listed later resolves to nothing at that
            // point.
            foreach (BuilderElement builderElement in in_elems)
            {
                // each id has to be decomposible
                elem_id2ind.Enlist(decomposeElemId(builderElement.id), i);

                // enlist the index
                elem_id2ind.Enlist(i.ToString(), i);

                // enlist the parent indexes
                elem_id2ind.Enlist(builderElement.parent_inds(in_elems), i);

                // enlist an empty id for default stuff
                elem_id2ind.Enlist(string.Empty, i);
                ++i;
            }

            // enlist element sets and their secondary ids
            foreach (ElemSet in_elemset in in_elemsets)
            {
                foreach (string elem_id in in_elemset.elem_ids)
                {
                    // Select resolves the member id through what has been enlisted so far, and the
                    // set id is then enlisted for the same indexes.
                    List<int> elemInds = elem_id2ind.Select(elem_id);
                    elem_id2ind.Enlist(in_elemset.id, elemInds);
                    foreach (int elemInd in elemInds)
                    {
                        // The element is replaced by a clone before the secondary id is added, so
                        // the object the list held before is not the one that receives the new id.
                        in_elems[elemInd] = in_elems[elemInd].Clone();
                        in_elems[elemInd].CloneSecondaryIDs();
                        in_elems[elemInd].addSecondaryID(in_elemset.id);
                    }
                }
            }
        }

        /// <summary>
        /// Decomposes element ids that are lists separated by '|' into their single ids.
        /// </summary>
        public static IEnumerable<string> decomposeElemId(string elemId)
        {
            // Examples: "&\"a|b\"" loses its '&' and quotes and gives ["a","b"], "a|b" gives
            // ["a","b"], and "beam" gives ["beam"]. Quotes are stripped only in the '&'-prefixed
            // form.
            return
              // detect the prefixed key value and decompose lists
              elemId.StartsWith("&")
                ? elemId.Remove(0, 1).Replace("\"", string.Empty).Split('|').ToList()
                // detect lists without prefix
                : elemId.Contains('|')
                    ? elemId.Split('|').ToList()
                    // a single id
                    : new List<string> { elemId };
        }

        /// <summary>
        /// Enlists element indexes according to their guids.
        /// </summary>
        public static void ElementsEnlistGuids
          (Dictionary<Guid, List<int>> elem_guid2ind,
           List<BuilderElement> in_elems)
        {
            // enlist the element guids
            int i = 0;
            // Example: if elements 0 and 2 share a guid g, the map ends with g -> [0, 2]; an entry
            // already present in the map is extended, not replaced.
            foreach (BuilderElement builderElement in in_elems)
            {
                if (elem_guid2ind.TryGetValue(builderElement.guid, out List<int> elemIndices))
                    elemIndices.Add(i);
                else
                    elem_guid2ind[builderElement.guid] = new List<int> { i };
                ++i;
            }
        }

        /// <summary>
        /// Adds to a IdIndexer the ids of the materials, cross sections, elements, element sets, and loads.
        /// </summary>
        public static void UpdateIdIndexer
          (IdIndexer idMap,
           IReadOnlyList<FemMaterial> inMaterials,
           IEnumerable<CroSec> inCroSecs,
           IEnumerable<BuilderElement> inElems,
           IEnumerable<ElemSet> inElemsets,
           IEnumerable<Load> inLoads = null)
        {
            // add an empty id to insure that the index 0 is associated with the empty id
            idMap.Add(string.Empty);

            // enlist the material ids
            if (inMaterials != null)
                foreach (FemMaterial m in inMaterials)
                    if (m != null)
                        foreach (string id in m.elemIds)
                            idMap.Add(id);

            // enlist the cross section ids
            if (inCroSecs != null)
                foreach (CroSec c in inCroSecs)
                    if (c != null)
                        foreach (string id in c.elemIds)
                            idMap.Add(id);

            // enlist the element ids
            if (inElems != null)
                foreach (BuilderElement e in inElems)
                    idMap.Add(e.id);

            // enlist the elemset ids
            if (inElemsets != null)
                foreach (ElemSet es in inElemsets)
                    foreach (string id in es.elem_ids)
                        idMap.Add(id, es.id);

            // enlist the element load ids
            if (inLoads != null)
                foreach (Load l in inLoads)
                    if (l is ElementLoad eload)
                        foreach (string id in eload.ElementIds)
                            idMap.Add(id);
        }


        /// <summary>
        /// Compiles the map from node-indices to element-indices; i.e. constructs the topology
        /// of the fe-model.
        /// </summary>
        public static Dictionary<int, List<int>> NodeIndToElemInds(List<ModelElement> elems)
        {
            // Example: element 0 with nodes 0 and 1 and element 1 with nodes 1 and 2 give {0:[0],
            // 1:[0,1], 2:[1]}. A node used by no element gets no key, which DetectUnconnectedNodes
            // relies on. An element that lists a node twice appears twice in that node's list.
            Dictionary<int, List<int>> mapNodeIndInElemInd = new Dictionary<int, List<int>>();
            for (int ie = 0; ie < elems.Count; ++ie)
            {
                foreach (int inode in elems[ie].node_inds)
                {
                    // The list is created on the first visit of a node and extended on later
                    // visits.
                    if (!mapNodeIndInElemInd.TryGetValue(inode, out List<int> ae))
                    {
                        ae = new List<int>();
                        mapNodeIndInElemInd[inode] = ae;
                    }
                    ae.Add(ie);
                }
            }
            return mapNodeIndInElemInd;
        }


        /// <summary>
        /// The id indexer is filled here with every input, and the element Add fills it again with
        /// the snapped elements. The logger argument reaches only the element step, while snapping
        /// messages go to the builder's own Logger. Sorting load-case indexes and evaluating
        /// combination rules come after loads and supports, because both of those steps can add
        /// load cases.
        /// </summary>
        public Model build
          (IReadOnlyList<Point3> inPoints,
           IReadOnlyList<FemMaterial> inMaterials,
           IReadOnlyList<CroSec> inCroSecs,
           IReadOnlyList<Support> inSupports,
           List<Load> inLoads,
           IReadOnlyList<BuilderElement> inElems,
           IReadOnlyList<ElemSet> inElemSets,
           IReadOnlyList<Joint> inJoints,
           MessageLogger logger)
        {
            // update the id-indexer
            UpdateIdIndexer(_idMap, inMaterials, inCroSecs, inElems, inElemSets, inLoads);

            // add nodes from points and element positions
            Add(inPoints, inElems);
            // add materials
            Add(inMaterials);
            // add default cross sections
            Add(inCroSecs);
            // add elements
            Add(inElems, inElemSets, inPoints, inMaterials, logger);
            // add joints and hinges (joint-agents, etc.)
            Add(inJoints);
            // add loads
            Add(inLoads, ref warning_);
            // add supports
            Add(inSupports, ref warning_);

            // sort the load_case ids
            _lcIndexBuilder.sortLcInds();
            // the combination rules are evaluated once every load case is known
            _lcIndexBuilder.UpdateLoadCombination(null);

            Model model =
              new Model(_nodes, _materials, _crosecs, _elems, _lcIndexBuilder, _lcCombis,
                        _ploads, _pmass, _mloads, _eloads, _supports, _elemsets,
                        _gravities, _elemId2Ind, _elemGuid2Ind,
                        _nodeInd2ElemInd, _pointTree, _idMap)
              { joints = _joints }; // assign the list of joints to model

            // Runs only after every list has been handed to the model.
            model.buildFEModel(true);

            return model;
        }


        protected void Add(IReadOnlyList<Point3> points, IReadOnlyList<BuilderElement> elems)
        {
            // The input points are inserted into the tree first, so this count marks how many
            // leading tree entries are input points.
            int nNonSnappedPoints = points.Count;
            // Tree capacity is the point count plus three per element; for example, 10 points and
            // 4 elements give 22.
            CreateNodeKdTree(points.Count + elems.Count * 3, limit_dist_, nNonSnappedPoints, points, elems,
              out VectIndexes nodeInds, out _pointTree);

            int nodeIndex = 0;
            // Each entry of nodeInds is a tree index whose point becomes the next node, so node
            // indexes run 0, 1, 2 … in the order returned by order.
            foreach (int ind in nodeInds)
            {
                Vec3d pt = _pointTree.point(ind);
                Point3 point = new Point3(pt.x(), pt.y(), pt.z());
                _nodes.Add(new Node(nodeIndex++, point));
            }
        }

        protected void Add(IReadOnlyList<FemMaterial> in_materials)
        {
            // Null materials are skipped, so a material's index in _materials can differ from its
            // input index.
            foreach (FemMaterial material in in_materials)
                if (material != null)
                {
                    // The map is written before Add, so the stored value equals the material's
                    // position in _materials.
                    _matGuid2Ind[material.guid] = _materials.Count;
                    _materials.Add(material);
                }
        }

        /// <summary>
        /// The default beam and shell cross sections always sit at positions 0 and 1. Modifier
        /// cross sections are held apart and applied later in elementsApplyModifiers. Every other
        /// non-null input is appended after the defaults.
        /// </summary>
        protected void Add(IReadOnlyList<CroSec> in_crosecs)
        {
            // beams and shells
            _crosecs.Add(CroSec_Default.Instance().beam);
            _crosecs.Add(CroSec_Default.Instance().shell);
            // Null entries are dropped here, as in the material step.
            foreach (CroSec in_crosec in in_crosecs)
                if (in_crosec != null)
                    if (in_crosec is CroSec_BeamModifier in_crosec_bagent)
                        _crosecBeamAgents.Add(in_crosec_bagent);
                    else if (in_crosec is CroSec_ShellModifier in_crosec_sagent)
                        _crosecShellAgents.Add(in_crosec_sagent);
                    else _crosecs.Add(in_crosec);
        }

        /// <summary>
        /// Called on the clones made by elementsSnapIndex, so flipping is_active does not touch the
        /// caller's element objects.
        /// </summary>
        protected void elementsSetInvalidsInactive
          (List<BuilderElement> in_elems,
           MessageLogger logger)
        {
            // Starting at -1 with a pre-increment gives 0 for the first element; the reported
            // number is the position in the snapped list, not in the input list.
            int icount = -1;
            foreach (BuilderElement elem in in_elems)
            {
                ++icount;
                if (!elem.is_valid)
                {
                    elem.is_active = false;
                    logger.add($"element #{icount} is invalid");
                }
            }
        }

        /// <summary>
        /// Null entries are dropped; beam and shell modifiers go to their own lists and every other
        /// element stays in input order.
        /// </summary>
        protected void elementsCategorize
          (IReadOnlyList<BuilderElement> in_elems,
           out List<BuilderElement> elems,
           out List<ModifierBeam> beam_agents,
           out List<ModifierShell> shell_agents,
           MessageLogger logger)
        {
            // extract the actual elements and agents
            elems = new List<BuilderElement>(in_elems.Count);
            beam_agents = new List<ModifierBeam>();
            shell_agents = new List<ModifierShell>();
            // Modifier elements never reach snapping or the id maps; they only act later through
            // their id.
            foreach (BuilderElement elem in in_elems)
                if (elem != null)
                    if (elem is ModifierBeam elem_bagent)
                        beam_agents.Add(elem_bagent);
                    else if (elem is ModifierShell elem_sagent)
                        shell_agents.Add(elem_sagent);
                    else elems.Add(elem);
        }

        /// <summary>
        /// Returns true when at least one element was dropped.
        /// </summary>
        protected bool elementsSnapIndex
          (List<BuilderElement> in_elems,
           out List<BuilderElement> unsnapped_elems)
        {
            // This list receives the clones for which snapElement returns true, in input order;
            // elements for which it returns false are left out.
            unsnapped_elems = new List<BuilderElement>(in_elems.Count);
            List<Point3> points = new List<Point3>(_nodes.Count);
            foreach (Node n in _nodes)
                points.Add(n.pos);
            int index = 0;
            foreach (BuilderElement elem in in_elems)
            {
                // Each element is cloned before snapping, so snapping never changes the caller's
                // objects.
                BuilderElement clone_elem = elem.Clone();

                // A fresh logger per element collects that element's messages, which are then
                // merged into Logger.
                MessageLogger logger = new MessageLogger();
                try
                {
                    if (clone_elem.snapElement(points, _pointTree, logger))
                        unsnapped_elems.Add(clone_elem);
                }
                catch (Exception e)
                {
                    // The exception is rethrown with the element's position in front, for example
                    // "Element 3: …"; its original type is not kept.
                    throw new Exception("Element " + index + ": " + e.Message);
                }
                Logger.add(logger);
                ++index;
            }
            {
                // Example: 5 elements in and 4 kept give the message "1 element was
                // removed/deactivated …".
                int unsnapped_count = in_elems.Count - unsnapped_elems.Count;
                if (unsnapped_count != 0)
                    Logger.add(unsnapped_count.ToString() + (
                      unsnapped_count > 1
                        ? " elements were"
                        : " element was") +
                      " removed/deactivated due to zero length or area based on their indexes.");
                return unsnapped_count != 0;
            }
        }


        /// <summary>
        /// Element modifiers select targets through _elemId2Ind and replace only beams or shells
        /// respectively. Cross-section modifiers then act on the result.
        /// </summary>
        protected void elementsApplyModifiers
          (List<BuilderElement> in_elems,
           List<ModifierBeam> beam_agents,
           List<ModifierShell> shell_agents)
        {
            // apply the beam agents
            foreach (ModifierBeam elem_agent in beam_agents)
                foreach (int ielem in _elemId2Ind.Select(elem_agent.id))
                    if (in_elems[ielem] is BuilderBeam beam)
                        in_elems[ielem] = elem_agent.modify(beam);

            // apply the shell agents
            foreach (ModifierShell shell_agent in shell_agents)
                foreach (int ielem in _elemId2Ind.Select(shell_agent.id))
                    if (in_elems[ielem] is BuilderShell shell)
                        in_elems[ielem] = shell_agent.modify(shell);

            // apply the cross-section agents
            if (_crosecBeamAgents.Count > 0)
            {
                // This mapper is built only over elements with a beam cross section, keyed by
                // cross-section name and by the empty string, so a modifier with an empty name
                // hits every beam.
                IdMapper id2ind_beams = new IdMapper();
                for (int i = 0; i < in_elems.Count; ++i)
                    if (in_elems[i].crosec is CroSec_Beam)
                    {
                        id2ind_beams.Enlist(string.Empty, i);
                        id2ind_beams.Enlist(in_elems[i].crosec.name, i);
                    }
                // The mapper is filled once before any modifier runs. Later modifiers therefore
                // match on the names cross sections had at that point, while modify receives the
                // element's current, possibly already modified, cross section.
                foreach (CroSec_BeamModifier bAgent in _crosecBeamAgents)
                {
                    // Within one modifier, elements that share a cross-section guid receive the
                    // same modified instance instead of one copy each.
                    Dictionary<Guid, CroSec_Beam> crosecGuidToModified = new Dictionary<Guid, CroSec_Beam>();
                    foreach (int ielem in id2ind_beams.Select(bAgent.name))
                    {
                        if (!crosecGuidToModified.TryGetValue(in_elems[ielem].crosec.guid, out CroSec_Beam modifiedCrosec))
                        {
                            modifiedCrosec = bAgent.modify(in_elems[ielem].crosec as CroSec_Beam);
                            crosecGuidToModified[in_elems[ielem].crosec.guid] = modifiedCrosec;
                        }
                        // The element is cloned before its cross section is replaced.
                        in_elems[ielem] = in_elems[ielem].Clone();
                        in_elems[ielem].crosec = modifiedCrosec;
                    }
                }
            }

            // apply the shell cross-section agents in the same way
            if (_crosecShellAgents.Count > 0)
            {
                // Mirrors the beam case for shell cross sections, including the empty-name match
                // and the once-built mapper.
                IdMapper id2ind_shells = new IdMapper();
                for (int i = 0; i < in_elems.Count; ++i)
                    if (in_elems[i].crosec is CroSec_Shell)
                    {
                        id2ind_shells.Enlist(string.Empty, i);
                        id2ind_shells.Enlist(in_elems[i].crosec.name, i);
                    }
                foreach (CroSec_ShellModifier sAgent in _crosecShellAgents)
                {
                    Dictionary<Guid, CroSec_Shell> crosecGuidToModified = new Dictionary<Guid, CroSec_Shell>();
                    foreach (int ielem in id2ind_shells.Select(sAgent.name))
                    {
                        if (!crosecGuidToModified.TryGetValue(in_elems[ielem].crosec.guid, out CroSec_Shell modifiedCrosec))
                        {
                            modifiedCrosec = sAgent.modify(in_elems[ielem].crosec as CroSec_Shell);
                            crosecGuidToModified[in_elems[ielem].crosec.guid] = modifiedCrosec;
                        }
                        in_elems[ielem] = in_elems[ielem].Clone();
                        in_elems[ielem].crosec = modifiedCrosec;
                    }
                }
            }
        }

        /// <summary>
        /// Collects a single cross section per element and then assigns it to a clone of that
        /// element.
        /// </summary>
        protected void elementsAttachCroSecs(List<BuilderElement> inElems)
        {
            Dictionary<int, CroSec> ielem2crosec = new Dictionary<int, CroSec>();
            // _crosecs is walked in order and the dictionary is overwritten on each accepted
            // match, so the last accepting cross section in the list wins. The defaults at
            // positions 0 and 1 are checked first.
            foreach (CroSec crosec in _crosecs)
                foreach (string crosecId in crosec.elemIds)
                    foreach (int ielem in _elemId2Ind.Select(crosecId))
                    {
                        if (inElems[ielem].accepts(crosec))
                            ielem2crosec[ielem] = crosec;
                    }
            // Only elements matched by some cross-section id are cloned and changed; all others
            // keep what they had.
            foreach (int i in ielem2crosec.Keys)
            {
                inElems[i] = inElems[i].Clone();
                inElems[i].crosec = ielem2crosec[i];
            }
        }


        /// <summary>
        /// An element receives a material only if its cross section already has a non-null
        /// material. When several materials match the element, the last one in in_materials wins.
        /// </summary>
        protected void elementsAttachMaterial
          (List<BuilderElement> in_elems,
           IReadOnlyList<FemMaterial> in_materials)
        {
            // Element indexes come from _elemId2Ind, so they refer to positions in the snapped
            // list.
            Dictionary<int, FemMaterial> ielem2material = new Dictionary<int, FemMaterial>();
            foreach (FemMaterial material in in_materials)
                foreach (string matId in material.elemIds)
                    foreach (int ielem in _elemId2Ind.Select(matId))
                        if (in_elems[ielem].crosec.material != null)
                            ielem2material[ielem] = material;
            // Keyed by material guid and cross-section guid, so all elements sharing both get one
            // cloned cross section carrying the new material.
            var crosecGuidMaterialGuidToCrosec = new Dictionary<Tuple<Guid, Guid>, CroSec>();
            foreach (int i in ielem2material.Keys)
            {
                FemMaterial material = ielem2material[i];
                CroSec crosec = in_elems[i].crosec;
                var keyGuids = new Tuple<Guid, Guid>(material.guid, crosec.guid);
                if (!crosecGuidMaterialGuidToCrosec.TryGetValue(keyGuids, out CroSec modifyiedCrosec))
                {
                    modifyiedCrosec = in_elems[i].crosec.Clone();
                    modifyiedCrosec.setMaterial(material);
                    modifyiedCrosec.cloneElemIds();
                    modifyiedCrosec.elemIds.Clear();
                    crosecGuidMaterialGuidToCrosec[keyGuids] = modifyiedCrosec;
                }
                in_elems[i] = in_elems[i].Clone();
                in_elems[i].crosec = modifyiedCrosec;
            }
        }

        /// <summary>
        /// Only elements with a positive modified height or thickness get a new cross section. The
        /// new section is a clone whose name gains "/modified", for example "HEA200" becomes
        /// "HEA200/modified".
        /// </summary>
        protected void elementModifyCroSec(List<BuilderElement> in_elems)
        {
            var guidCrosecHeightThickToCrosec = new Dictionary<Tuple<Guid, double, double>, CroSec>();
            for (int i = 0; i < in_elems.Count; ++i)
            {
                BuilderElement element = in_elems[i];
                // Zero or negative values on both mean that the element is left untouched.
                if (element.modified_height > 0 || element.modified_thick > 0)
                {
                    var key = new Tuple<Guid, double, double>(element.crosec.guid, element.modified_height, element.modified_thick);
                    if (!guidCrosecHeightThickToCrosec.TryGetValue(key, out CroSec modifiedCrosec))
                    {
                        modifiedCrosec = element.crosec.Clone();
                        modifiedCrosec.name += "/modified";
                        modifiedCrosec.cloneElemIds();
                        modifiedCrosec.elemIds.Clear();
                        // Both modifications are called with the element's values, even when one
                        // of them is not positive.
                        modifiedCrosec.modifyHeight(element.modified_height);
                        modifiedCrosec.modifyThickness(element.modified_thick);
                    }
                    in_elems[i] = in_elems[i].Clone();
                    in_elems[i].crosec = modifiedCrosec;
                }
            }
        }

        /// <summary>
        /// Categorizing comes first so that modifiers never reach snapping. Snapping comes before
        /// id enlisting, so every index in _elemId2Ind and _elemGuid2Ind refers to the snapped
        /// list. Cross sections are attached before materials, because material attachment reads
        /// crosec.material. Modifiers and height or thickness changes run last and act on the final
        /// cross sections.
        /// </summary>
        protected void Add
          (IReadOnlyList<BuilderElement> inElems,
           IReadOnlyList<ElemSet> inElemsets,
           IReadOnlyList<Point3> points,
           IReadOnlyList<FemMaterial> inMaterials,
           MessageLogger logger)
        {
            // categorize the passed elements into agents and direct elements
            elementsCategorize(inElems, out List<BuilderElement> elems,
              out List<ModifierBeam> beam_agents, out List<ModifierShell> shell_agents, logger);

            // snap the elements to the nodes
            elementsSnapIndex(elems, out elems);

            // initialize the connection counter within pointTree
            _pointTree.initConnectionCount();

            // update the id mapper
            UpdateIdIndexer(_idMap, inMaterials, null, elems, inElemsets);

            // add element sets to the list of elemsets
            _elemsets.AddRange(inElemsets);

            // connect the elements to element sets
            ElementsEnlistIds(_elemId2Ind, elems, inElemsets);
            // Guids are enlisted against the same snapped list used for the ids.
            ElementsEnlistGuids(_elemGuid2Ind, elems);

            // attach cross sections to elements
            elementsAttachCroSecs(elems);

            // set the is_active info of invalid elements to false
            elementsSetInvalidsInactive(elems, logger);

            // attach unique modified versions of materials to elements
            elementsAttachMaterial(elems, inMaterials);

            // apply beam and shell modifier agents
            elementsApplyModifiers(elems, beam_agents, shell_agents);

            // attach modified versions of height- and thickness modified cross sections
            elementModifyCroSec(elems);

            // build model elements
            for (int i = 0; i < elems.Count; ++i)
            {
                try
                {
                    BuilderElement be = elems[i];
                    // Model element i is built from builder element i, so model element indexes
                    // match the id-map indexes.
                    ModelElement elem = ModelElement.build(i, be, _nodes);
                    _elems.Add(elem);
                }
                catch (Exception e)
                {
                    // Failures are rethrown with the element position in front. After all elements
                    // are built, set colors are applied in set order, so a later set overrides an
                    // earlier one. The node-to-element map is then rebuilt, and a node used by no
                    // element makes DetectUnconnectedNodes throw.
                    throw new Exception(" Element " + i + ": " + e.Message);
                }
            }

            // update the elem colors
            foreach (ElemSet elemSet in _elemsets)
                if (elemSet.colorIsSet)
                    foreach (int ielem in _elemId2Ind.Select(elemSet.id))
                        _elems[ielem].color = elemSet.color;

            // updates the node-index to element-index topology-map
            _nodeInd2ElemInd = NodeIndToElemInds(_elems);

            // look for unconnected nodes
            DetectUnconnectedNodes(elems, _nodes);
        }

        /// <summary>
        /// The parameters _loads and warning_ shadow fields; every load list written here is a
        /// field.
        /// </summary>
        protected void Add(List<Load> _loads, ref string warning_)
        {
            // initialize the mesh load builder
            MeshLoadBuilder lbuilder = new MeshLoadBuilder(_pointTree,
              _nodes, _elems, _elemId2Ind, limit_dist_);
            // Mesh unit loads are prepared from the whole list before the loop, which later looks
            // them up by model_unit_loads.
            lbuilder.InitMeshUnitLoads(_loads);

            // collect load cases
            foreach (Load load in _loads)
                if (!(load is LoadCaseCombination))
                    _lcIndexBuilder.AddLoadCase(load.LcName);
            // When no load names a load case, case "0" is created, so at least one load case
            // always exists.
            if (_lcIndexBuilder.numberOfLoadCases == 0)
                _lcIndexBuilder.AddLoadCase("0");

            // evaluate the loads
            for (int i = 0; i < _loads.Count; ++i)
            {
                Load load = _loads[i];
                if (load != null)
                {
                    // A combination contributes no load values; it is stored and its rules are
                    // handed to the collector, which build evaluates later.
                    if (load is LoadCaseCombination load_combi)
                    {
                        _lcCombis.Add(load_combi);
                        _lcIndexBuilder.AddRules(load_combi.rules);
                    }
                    else if (load is PointLoad pload)
                    {
                        // The loop position i is passed along with the tree, nodes and tolerance.
                        pload = pload.setNodeInd(i, _pointTree, _nodes, limit_dist_);
                        // A null result ends the whole method: later loads are not added and the
                        // connection counter below is not reset.
                        if (pload == null)
                            return;
                        _ploads.Add(pload);
                    }
                    else if (load is PointMass pmass)
                    {
                        pmass = pmass.setNodeInd(i, _pointTree, _nodes, limit_dist_);
                        if (pmass == null)
                            return;
                        _pmass.Add(pmass);
                    }
                    else if (load is MeshLoad mload)
                    {
                        // gather unit loads
                        ModelUnitLoads mul = lbuilder.model_unit_mesh_loads[mload.model_unit_loads];
                        // The unit loads come from the builder set up before the loop; the point
                        // and element loads read next are taken from the mesh load after this
                        // call.
                        mload.SetModelUnitLoads(mul);
                        // copy the point- and element-loads
                        _ploads.AddRange(mload.pointLoads());
                        foreach (ElementLoad elementLoad in mload.elementLoads())
                        {
                            // Every element load of this mesh load that reaches no element records
                            // the same _eloads.Count, because the AddRange runs after the loop.
                            if (elementLoad.AddToElement(_elems, _nodes, _elemId2Ind, _elemGuid2Ind, ref warning_) == 0)
                                unused_loads_inds_.Add(_eloads.Count);
                        }
                        _eloads.AddRange(mload.elementLoads());
                        // copy the mesh load
                        _mloads.Add(mload);
                    }
                    else if (load is GravityLoad gravity)
                    {
                        // Each load case may hold a single gravity load; a second one throws.
                        if (_gravities.ContainsKey(gravity.LcName))
                            throw new Exception($"Load-case '{gravity.LcName}' has at least two gravity vectors. Set only one gravity per load-case.");
                        _gravities[gravity.LcName] = gravity;
                    }
                    else if (load is ElementLoad eload)
                    {
                        // The load is stored even when it reaches no element; only its future
                        // position in _eloads is recorded.
                        if (eload.AddToElement(_elems, _nodes, _elemId2Ind, _elemGuid2Ind, ref warning_) == 0)
                            unused_loads_inds_.Add(_eloads.Count);
                        _eloads.Add(eload);
                    }
                    else throw new Exception(load.GetType().ToString() + ": Unknown load encountered in list of loads.");
                }
            }

            // reset the connection counter within pointTree
            _pointTree.initConnectionCount();
        }

        /// <summary>
        /// The parameter _supports shadows the field; this._supports is the model's list. Ids that
        /// stand for all load cases create no load case.
        /// </summary>
        protected void Add(IReadOnlyList<Support> _supports, ref String warning_)
        {
            foreach (Support support in _supports)
                if (!LCCombiCollector.id_stands_for_all(support.LcName))
                    _lcIndexBuilder.AddLoadCase(support.LcName);

            // Per node, the union of fixed degrees of freedom from supports processed so far.
            Dictionary<int, List<bool>> dict_node_number_supportCondition = new Dictionary<int, List<bool>>();
            for (int i = 0; i < _supports.Count; ++i)
                if (_supports[i] != null)
                {
                    Support sup = create_support(i, _supports[i], _pointTree, _nodes, limit_dist_);
                    // Example at node 5: an earlier support [T,T,T,F,F,F] and a new one
                    // [F,F,T,F,F,F] overlap at position 2. The new support's index is recorded as
                    // a duplicate, and the stored union stays [T,T,T,F,F,F].
                    if (dict_node_number_supportCondition.TryGetValue(sup.node_ind, out List<bool> suppCond))
                    {
                        bool duplicate = false;
                        // Only the shorter of the two condition lists is compared and merged.
                        for (int j = 0; j < Math.Min(suppCond.Count, sup.Condition.Count); j++)
                        {
                            if (suppCond[j] && sup.Condition[j])
                                duplicate = true;
                            suppCond[j] = suppCond[j] || sup.Condition[j];
                        }
                        if (duplicate)
                            duplicate_supports_inds_.Add(i);
                    }
                    else
                        dict_node_number_supportCondition[sup.node_ind] = new List<bool>(sup.Condition);
                    // Duplicates are still added; they only cause a warning.
                    this._supports.Add(sup);
                }
            if (duplicate_supports_inds_.Count > 0)
            {
                MessageLogger ml = new MessageLogger();
                ml.add(duplicate_supports_inds_, "Support with index ", "Supports with the following indexes: ");

                if (duplicate_supports_inds_.Count == 1)
                    ml.add("There is already a support defined with identical degrees of freedom at the same position. In case you sum up the reactions of all supports this will lead to a wrong resultant reaction force.");
                else
                    ml.add("There are already supports defined identical degrees of freedom  at the same position. In case you sum up the reactions of all supports this will lead to a wrong resultant reaction force.");
                // The message is appended to the existing warnings, so earlier load warnings stay.
                warning_ += ml.message();
            }
        }

        #region HELPERS


        // in/out : pointTree, vertices
        // out : map
        private static void CreateNodeKdTree
          (int maxNTreeItems,
           double limit_dist,
           int nNonSnappedPoints,
           IEnumerable<Point3> points,
           IEnumerable<BuilderElement> elems,
           out VectIndexes nodeInds,
           out NKDTreeDupli pointTree)
        {
            // Input points go in first and element positions after them; null elements add no
            // points.
            pointTree = new NKDTreeDupli(maxNTreeItems);
            // insert points into kd-tree
            foreach (Point3 pt in points)
                pointTree.insert(pt.X, pt.Y, pt.Z);
            // Every position point of every element is inserted, so points shared by elements
            // appear several times until order merges them within limit_dist.
            foreach (BuilderElement rdata in elems)
                if (rdata != null)
                    foreach (Point3 pt in rdata.Pos.Points())
                        pointTree.insert(pt.X, pt.Y, pt.Z);

            // construct map from points in kd-tree to vertices
            nodeInds = pointTree.order(limit_dist, nNonSnappedPoints);
        }

        /// <summary>
        /// Throws if any node is used by no element, listing each such node. Example: 3 nodes with
        /// map keys {0, 2} give "There is 1 unconnected node in the model: " followed by node 1.
        /// </summary>
        private void DetectUnconnectedNodes(List<BuilderElement> in_elems, List<Node> nodes)
        {
            // Marked true only for node indexes that are keys in _nodeInd2ElemInd.
            bool[] nodeIndIsConnectedList = new bool[nodes.Count];
            foreach (KeyValuePair<int, List<int>> nodeIndElemInd in _nodeInd2ElemInd)
                nodeIndIsConnectedList[nodeIndElemInd.Key] = true;
            List<int> unconnectedNodesList = new List<int>();
            for (int nodeInd = 0; nodeInd < nodes.Count; ++nodeInd)
                if (!nodeIndIsConnectedList[nodeInd])
                    unconnectedNodesList.Add(nodeInd);
            if (unconnectedNodesList.Count != 0)
            {
                string ne = unconnectedNodesList.Count == 1
                  ? $"There is 1 unconnected node in the model: "
                  : $"There are {unconnectedNodesList.Count} unconnected nodes in the model: ";
                foreach (int nodeInd in unconnectedNodesList)
                    ne += "\n" + nodes[nodeInd];
                throw new Exception(ne);
            }
        }

        /// <summary>
        /// Plain joints are attached at once, joint lines are snapped to element nodes, and joint
        /// agents generate joints from the topology. The final _joints list holds plain joints
        /// first, then agents, then lines.
        /// </summary>
        private void Add(IReadOnlyList<Joint> in_joints)
        {
            foreach (Joint join in in_joints)
                if (join != null)
                    if (join is JointAgent join_agent) _jointAgents.Add(join_agent);
                    else if (join is JointLine join_line) _jointLines.Add(join_line);
                    else
                    {
                        // addTo uses _elems and _elemId2Ind, so the element step must have run
                        // first.
                        _joints.Add(join);
                        join.addTo(_elems, _elemId2Ind);
                    }

            // build lookup for elements to their resulting points from join-lines
            var elemIDs2points = new ConcurrentDictionary<List<string>, List<Point3>>();

            // add all joints generated from joint-lines
            Parallel.For(0, _jointLines.Count, ind =>
            {
                // Use and modify a deep copy of the joint
                JointLine jline = _jointLines[ind].Clone();

                // The ConcurrentDictionary compares List<string> keys by reference, so only joint
                // lines sharing the same list instance reuse cached points.
                if (!elemIDs2points.TryGetValue(jline.elemIds, out List<Point3> pts))
                {
                    var elemInds = _elemId2Ind.Select(jline.elemIds);

                    // Collects the positions of every node of every selected element; a node
                    // shared by several elements appears several times.
                    pts = elemInds.SelectMany(i => _elems[i].node_inds).Select(k => _nodes[k].pos).ToList();
                    elemIDs2points[jline.elemIds] = pts;
                }

                // Each iteration works on its own clone and writes only its own slot, so
                // iterations do not share joint-line objects.
                jline = jline.pullPoints(pts, limit_dist_);
                // The pulled points are turned into node indexes through the kd-tree, and messages
                // go to the shared Logger.
                jline.Pos = new BuilderElementPositionByIndexes(jline.Pos.Indexes(_pointTree, Logger));
                _jointLines[ind] = jline;
            });

            // Agents receive the node-to-element map built at the end of the element step.
            if (_jointAgents.Count != 0)
            {
                // extract the node-ind to elem-ind map from the elements
                foreach (JointAgent jagent in _jointAgents)
                    jagent.generateJoints(_elems, _nodes, _elemId2Ind, _nodeInd2ElemInd, limit_dist_);
            }

            // concat lists
            _joints.AddRange(_jointAgents);
            _joints.AddRange(_jointLines);
        }

        /// <summary>
        /// node_ind here is the support's position in the input list and appears only in messages.
        /// If the support has a position, it is snapped to a node within limit_dist; a result of -1
        /// throws with the coordinates. The support is cloned before its node index is set, so the
        /// input object is not changed. Afterwards the support must have an index in the range 0 to
        /// vertices.Count - 1; for example, with 4 nodes an index of 4 throws.
        /// </summary>
        private Support create_support(int node_ind, Support sup, NKDTreeDupli nodes_tree, List<Node> vertices, double limit_dist)
        {
            // search for the vertex that is closest to the support position 
            if (sup.positionSet)
            {
                // A result of -1 means no node was found within limit_dist.
                int sup_node_ind = nodes_tree.snapIndex_minConnect(sup.position.X, sup.position.Y, sup.position.Z, limit_dist);

                if (sup_node_ind != -1)
                {
                    sup = sup.Clone();
                    sup.node_ind = sup_node_ind;
                }
                else
                {
                    String e = "Could not find node at (" + sup.position.X + "/" + sup.position.Y + "/" + sup.position.Z;
                    e += ") where support index " + node_ind + " is attached.";
                    throw new Exception(e);
                }
            }

            // check if the support index is defined
            if (!sup.indexSet)
                throw new Exception(string.Format("Support with index " + node_ind + " is not attached to any node."));

            // check if the index points to a proper node
            if (sup.node_ind >= vertices.Count || sup.node_ind < 0)
                throw new Exception("Support with index " + node_ind + ": node-index "
                  + sup.node_ind + " is out of permissible range.");

            // Either the input support or, for a positioned support, its clone with the snapped
            // node index.
            return sup;
        }
        #endregion
    }
}
