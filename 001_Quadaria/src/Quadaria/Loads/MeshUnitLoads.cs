/*
 * Defines loads generated from a mesh and converts mesh unit loads into model loads.
 * Mesh_PointLoad and Mesh_UniformlyDistLoad report themselves as generated. Their static Serialize
 * and Deserialize store a whole list as parallel arrays under keys formed from a name plus a
 * digit. ModelUnitLoadsNew.calculateModelLoads collects target points: snapped nodes and nodes of
 * selected elements, plus sampled axis points of straight-line elements. It splits each mesh load
 * item equally over the targets within a distance, sums the shares in ModelUnitLoadsItem
 * accumulators, then emits point loads per node and per-length distributed loads per element.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using feb;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Loads.Beam;
using Quadaria.Models;
using Quadaria.Nodes;
using Quadaria.Utilities;
using Node = Quadaria.Nodes.Node;


namespace Quadaria.Loads
{
    /// <summary>Single unit load item for mesh</summary>
    [Serializable()]
    [System.Runtime.Serialization.DataContract()]
    public class MeshUnitLoadsItem
    {
        /// <summary> Load vector </summary>
        [DataMember] public Vector3 load;
        /// <summary> Load vertex (point) position </summary>
        [DataMember] public Point3 position;
        /// <summary>
        /// Stores the vertex position and load vector as given.
        /// </summary>
        public MeshUnitLoadsItem (Point3 _position, Vector3 _load)
        {
            position = _position;
            load = _load;
        }
    }

    ///<summary> Poin load used by mesh. </summary>
    [Serializable()]
    [System.Runtime.Serialization.DataContract()]
    public class Mesh_PointLoad : PointLoad, ISerializable
    {
        ///<summary> See base class. </summary>
        public Mesh_PointLoad(int node_ind, Point3 node_pos, Vector3 stress, bool local) :
            base(node_ind, node_pos, stress, new Vector3(), "", local)
        {
        }
        ///<summary> See base class. </summary>
        protected Mesh_PointLoad(SerializationInfo info, StreamingContext context) 
            : base(info, context)
        {
        }
        /// <summary> See base class. </summary>
        public override System.Drawing.Color CharColor => INIReader.Instance().asColor("load_mesh_point", Color.FromName("Orange"));
        /// <summary>
        /// Reads the arrays written by Serialize under name+"1" to name+"4": node indices,
        /// positions, forces and local flags. The length of the index array sets how many loads are
        /// built, with element i of each array forming one load. A missing key, bad cast or shorter
        /// array makes the whole call return null instead of a partial list.
        /// </summary>
        public static List<PointLoad> Deserialize(string name, SerializationInfo info, StreamingContext context)
        {
            try
            {
                int[] ids = (int[])info.GetValue(name + "1", typeof(int[]));
                Point3[] positions = (Point3[])info.GetValue(name + "2", typeof(Point3[]));
                Vector3[] loads = (Vector3[])info.GetValue(name + "3", typeof(Vector3[]));
                bool[] locals = (bool[])info.GetValue(name + "4", typeof(bool[]));
                var pLoads = new List<PointLoad>(ids.Length);
                pLoads.AddRange(ids.Select((t, i) => new Mesh_PointLoad(t, positions[i], loads[i], locals[i])));
                return pLoads;
            }
            catch (Exception) { return null; }
        }
        /// <summary>
        /// A null list writes no keys, so a later Deserialize under that name fails its lookup and
        /// returns null.
        /// </summary>
        public static void Serialize(List<PointLoad> loads, string name, SerializationInfo info, StreamingContext context)
        {
            if (loads == null) return;
            info.AddValue(name + "1", loads.Select(i => i.node_ind).ToArray());
            info.AddValue(name + "2", loads.Select(i => i.position).ToArray());
            info.AddValue(name + "3", loads.Select(i => i.force).ToArray());
            info.AddValue(name + "4", loads.Select(i => i.local).ToArray());
        }

        /// <summary>
        /// Always reports the load as generated from a mesh.
        /// </summary>
        public override bool generated ()
        {
            return true;
        }
    }


    ///<summary> Uniformly distributed load used by mesh. Is applied to a ModelElement1D </summary>
    [Serializable()]
    [System.Runtime.Serialization.DataContract()]
    public class Mesh_UniformlyDistLoad : UniformlyDistLoad_OLD, ISerializable
    {
        ///<summary> See base class. </summary>
        public Mesh_UniformlyDistLoad(int elemInd, Vector3 q, LoadOrientation qOrient) :
            base(elemInd.ToString(), q, qOrient, "") { }
        
        /// <summary> Handles serialization and deserialization. </summary>
        protected Mesh_UniformlyDistLoad(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary> See base class. </summary>
        public override System.Drawing.Color CharColor => INIReader.Instance().asColor("load_mesh_uniformly_distributed", Color.FromName("Gold"));
        /// <summary>
        /// Same scheme as the point-load variant with three arrays: element index, load vector and
        /// orientation. Any failure yields null.
        /// </summary>
        public static List<UniformlyDistLoad_OLD> Deserialize(string name, SerializationInfo info, StreamingContext context)
        {
            try
            {
                int[] ids = (int[])info.GetValue(name + "1", typeof(int[]));
                Vector3[] loads = (Vector3[])info.GetValue(name + "2", typeof(Vector3[]));
            LoadOrientation[] orients = (LoadOrientation[])info.GetValue(name + "3", typeof(LoadOrientation[]));
                var uLoads = new List<UniformlyDistLoad_OLD>(ids.Length);
                uLoads.AddRange(ids.Select((t, i) => new Mesh_UniformlyDistLoad(t, loads[i], orients[i])));
                return uLoads;
            }
            catch { return null; }
        }
        /// <summary>
        /// The element index is recovered by parsing the first element id, which the constructor
        /// fills with elemInd.ToString(). A load whose id list is empty or starts with a
        /// non-integer makes this throw.
        /// </summary>
        public static void Serialize(List<UniformlyDistLoad_OLD> loads, string name, SerializationInfo info, StreamingContext context)
        {
            if (loads == null) return;
            info.AddValue(name + "1", loads.Select(i => int.Parse(i.ElementIds[0])).ToArray());
            info.AddValue(name + "2", loads.Select(i => i.Load).ToArray());
            info.AddValue(name + "3", loads.Select(i => i.LoadOrientation).ToArray());
        }

        public override bool generated()
        {
            return true;
        }
    }

    ///<summary> Used to precompute ModelLoad from the MeshUnitLoad. </summary>
    [Serializable()]
    [System.Runtime.Serialization.DataContract()]
    struct ModelUnitLoadsItem : ISerializable
    {
        /// <summary>
        /// In calculateModelLoads this holds a node index for nodal entries but an element index
        /// for element entries.
        /// </summary>
        [DataMember] public int nodeIndex;
        [DataMember] public Vector3 load;
        
        /// <summary>
        /// Create a new instance.
        /// </summary>
        /// <param name="_nodeIndex"> Not the node ID. </param>
        /// <param name="_load"></param>
        public ModelUnitLoadsItem(int _nodeIndex, Vector3 _load)
        {
            nodeIndex = _nodeIndex;
            load = _load;
        }

        /// <summary> Handles serialization and deserialization. </summary>
        public ModelUnitLoadsItem(SerializationInfo info, StreamingContext context)
        {
            // Keys "Ind" and "Load" must match the ones GetObjectData writes.
            nodeIndex = (int) info.GetValue("Ind", typeof (int));
            load = (Vector3) info.GetValue("Load", typeof(Vector3));
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            info.AddValue("Ind", nodeIndex);
            info.AddValue("Load", load);
        }
    }

    [Serializable()]
    [System.Runtime.Serialization.DataContract()]
    public class ModelUnitLoadsNew : ModelUnitLoads, ISerializable
    {
        ///<summary> See base class. </summary>
        public ModelUnitLoadsNew(IReadOnlyList<Point3> node_pos, IReadOnlyList<string> elem_ids, MeshUnitLoad mesh_unit_loads) :
            base(node_pos, elem_ids, mesh_unit_loads)
        {
        }

        /// <summary> Handles serialization and deserialization. </summary>
        protected ModelUnitLoadsNew(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Requires the mesh unit loads to have their loads_items computed, since they are what
        /// gets distributed. Results go to Ploads and Eloads and update MaxVertexLoad.
        /// </summary>
        public override void calculateModelLoads(NKDTreeDupli nodes_tree,
                                                 double limit_dist,
                                                 List<Node> nodes,
                                                 List<ModelElement> elems,
                                                 IdMapper element_selector)
        {
            // A negative search distance is treated as its magnitude.
            limit_dist = Math.Abs(limit_dist);
            List<Point3> nodes_in_limit_dist = new List<Point3>(nodes.Count + elems.Count * 5);
            // Holds every target point. Its insertion index is mapped to an accumulator through
            // nodePos2load.
            NKDTree load_tree = new NKDTree(NodePos.Count);
            // For each point inserted into load_tree, the elemLoads index it adds into. All axis
            // points of one element share one entry.
            List<int> nodePos2load = new List<int>(nodes.Count + elems.Count * 5);
            List<int> elem_inds = new List<int>();

            // Convert a list of ID-strings to a list of int (inds)
            elem_inds = element_selector.Select(ElemIds);

            // Layout: first vertexLoadsCount node entries (only when nodal loads are generated),
            // then one entry per straight-line element.
            var elemLoads = new List<ModelUnitLoadsItem>(NodePos.Count + elem_inds.Count);
            int vertexLoadsCount = 0;

            // A set, so a node hit by several point positions or shared by elements gets only one
            // entry.
            var nids = new HashSet<int>();

            if (mesh_unit_loads.gen_type[0]) // should we generate nodal loads
            {
                foreach (var pos in this.NodePos)
                {
                    // Snaps the position to a model node within limit_dist. A result of -1 means
                    // none was found, which aborts the whole calculation.
                    int ppp = nodes_tree.snapIndex_isNear(pos.X, pos.Y, pos.Z, limit_dist);
                    if (ppp != -1)
                    {
                        nids.Add(ppp);
                    }
                    else
                    {
                        throw new Exception("Could not find node at ("
                                            + pos.X + "/" + pos.Y + "/" + pos.Z + ") where point-load is to be attached.");
                    }
                }
                // Nodes of every selected element also become nodal targets.
                foreach (int eind in elem_inds)
                {
                    var nis = elems[eind].node_inds;
                    foreach (var ni in nis)
                    {
                        nids.Add(ni);
                    }
                }

                var actualNodes = new List<Node>(nids.Count);
                foreach (var ni in nids.ToList())
                {
                    actualNodes.Add(nodes[ni]);
                }

                // If neither point positions nor selected elements yield a node, every model node
                // becomes a target.
                if (actualNodes.Count == 0) actualNodes = nodes;

                vertexLoadsCount = actualNodes.Count;

                foreach (var node in actualNodes)
                {
                    load_tree.insert(node.pos.X, node.pos.Y, node.pos.Z);
                    nodes_in_limit_dist.Add(node.pos);
                    // Each node maps to its own entry, whose index is the list count before the
                    // add.
                    nodePos2load.Add(elemLoads.Count);
                    elemLoads.Add(new ModelUnitLoadsItem(node.ind, new Vector3()));
                }
            }
            if (mesh_unit_loads.gen_type[1]) // should we generate element loads
            {
                // Axis points are sampled about a third of the mean mesh edge length apart. For
                // example, a mean edge of 3.0 gives insert_dist 0.99 and tol 9.9e-9.
                double insert_dist = mesh_unit_loads.mean_edge_length * .33;
                double tol = insert_dist * 1e-8;

                foreach (var eind in elem_inds)
                {
                    ModelElement elem = elems[eind];
                    ModelElementStraightLine el1 = elem as ModelElementStraightLine;
                    // Only straight-line elements get element loads; other selected elements
                    // contribute only their nodes above.
                    if (el1 != null)
                    {
                        ModelElementStraightLine elemLine = el1;
                        foreach (Point3 pos in elemLine.pointsOnAxis(nodes, insert_dist, tol))
                        {
                            load_tree.insert(pos.X, pos.Y, pos.Z);
                            nodes_in_limit_dist.Add(pos);
                            // Every point of this element maps to the entry added right after the
                            // loop, because elemLoads does not grow inside it.
                            nodePos2load.Add(elemLoads.Count);
                        }
                        // The element entry is added even if no axis points were produced; it then
                        // stays zero and is skipped later.
                        elemLoads.Add(new ModelUnitLoadsItem(eind, new Vector3()));
                    }
                }
            }

            // Finishes the tree after all inserts; the nearest-point queries come only after this
            // call.
            load_tree.order();

            // calculate internal element loads
            foreach (var load_item in mesh_unit_loads.loads_items)
            {
                // All target points within limit_dist of this mesh load vertex.
                var load_inds = new List<int>(load_tree.nearest(load_item.position.X,
                                                                load_item.position.Y,
                                                                load_item.position.Z,
                                                                limit_dist));
                // The load is split equally among the hits. For example, (0,0,-6) with three hits
                // adds (0,0,-2) to each. Two hits on one element give it two shares, and an item
                // with no hit is lost.
                foreach (int ind in load_inds)
                {
                    // ModelUnitLoadsItem is a struct, so the copy is modified and then written
                    // back into the list.
                    ModelUnitLoadsItem mli = elemLoads[nodePos2load[ind]];
                    mli.load.Add(load_item.load / load_inds.Count);
                    elemLoads[nodePos2load[ind]] = mli;
                }
            }

            // Local orientation of the mesh unit load carries over to every generated load.
            bool localCoordinatesUsed = mesh_unit_loads.ld_type == LoadOrientation.local;

            Ploads = new List<PointLoad>();
            if (mesh_unit_loads.gen_type[0])
            {
                // Only the leading node entries are read here.
                for (int i = 0; i < vertexLoadsCount; ++i)
                {
                    ModelUnitLoadsItem mli = elemLoads[i];
                    // Nodes that received no share get no point load.
                    if (mli.load.SquaredLength != 0.0) // if there is something we should add...
                    {
                        ploads.Add(new Mesh_PointLoad(mli.nodeIndex,
                                                      nodes[mli.nodeIndex].pos,
                                                      mli.load,
                                                      localCoordinatesUsed));
                        // MaxVertexLoad keeps the largest magnitude seen, across both point loads
                        // and distributed loads.
                        MaxVertexLoad = max_vertex_load > mli.load.Length ? max_vertex_load : mli.load.Length;
                    }
                };
            }

            Eloads = new List<UniformlyDistLoad_OLD>();
            int firstElementLoad = 0;
            // Element entries start after the node entries when nodal loads were generated,
            // otherwise at index 0.
            if (mesh_unit_loads.gen_type[0]) firstElementLoad = vertexLoadsCount;
            for (int i = firstElementLoad; i < elemLoads.Count; i++)
            {
                ModelUnitLoadsItem mli = elemLoads[i];
                if (mli.load.SquaredLength != 0.0) // if there is something we should add...
                {
                    // nodeIndex holds the element index for these entries.
                    double clength = elems[mli.nodeIndex].characteristic_length(nodes);
                    // Elements with zero characteristic length are skipped, avoiding a division by
                    // zero.
                    if (clength != 0)
                    {
                        // Total force becomes a per-length intensity. For example, (0,0,-10) on an
                        // element of length 5 gives (0,0,-2).
                        Vector3 load = mli.load / clength;
                        if (localCoordinatesUsed)
                        {
                            ModelElementStraightLine l = elems[mli.nodeIndex] as ModelElementStraightLine;
                            if (l != null)
                            {
                                // Each product of an axis vector with the load gives a scalar,
                                // used as the load component along that local axis.
                                Vector3[] lcsys = l.localCoSys(nodes);
                                double x = lcsys[0] * load;
                                double y = lcsys[1] * load;
                                double z = lcsys[2] * load;
                                load = new Vector3(x, y, z);
                            }
                        }
                        MaxVertexLoad = max_vertex_load > load.Length ? max_vertex_load : load.Length;
                        // The emitted load keeps the same orientation flag as the mesh unit load.
                        if (localCoordinatesUsed)
                        {
                            eloads.Add(new Mesh_UniformlyDistLoad(mli.nodeIndex, load, LoadOrientation.local));
                        }
                        else
                        {
                            eloads.Add(new Mesh_UniformlyDistLoad(mli.nodeIndex, load, LoadOrientation.global));
                        }
                    }
                }
            }

        }
    }
}
