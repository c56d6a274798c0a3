/*
 * Transfers the vertex loads of a MeshUnitLoad onto a structural model, as point loads at nodes
 * and as uniformly distributed loads on straight-line elements. calculateModelLoads gathers target
 * locations in a KD-tree, each pointing to a ModelUnitLoadsItem. Nodes become targets when
 * generation flag 0 is set, and sample points along the selected elements when flag 1 is set. Each
 * vertex load is split equally among the locations within limitDist. Node items then become
 * Ploads, and element items, divided by element length, become Eloads. The mesh load must already
 * have run calculateMeshVertexLoads, since its vertex items and mean edge length are read here.
 */
using System;
using System.Collections.Generic;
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
  // load given on certain element/node positions
  [Serializable]
  [DataContract]
  public class ModelUnitLoads : ICloneable, ISerializable, IEquatable<ModelUnitLoads>
  {
    [DataMember] private readonly IReadOnlyList<string> _elemIds;
    [DataMember] private readonly MeshUnitLoad _meshUnitLoads;
    [DataMember] private readonly IReadOnlyList<Point3> _nodePos;

    protected List<UniformlyDistLoad_OLD> Eloads;
    /// <summary>
    /// Holds the largest node force or per-length element load seen by calculateModelLoads. It is
    /// not serialized, so it is 0 after deserialization until that method runs.
    /// </summary>
    protected double MaxVertexLoad;
    protected List<PointLoad> Ploads;

    public ModelUnitLoads(IReadOnlyList<Point3> nodePos, IReadOnlyList<string> elemIds,
      MeshUnitLoad meshUnitLoads)
    {
      _nodePos = nodePos;
      // Each given id passes through ModelBuilder.decomposeElemId, so one id can become several.
      _elemIds = elemIds.SelectMany(ModelBuilder.decomposeElemId).ToList();
      _meshUnitLoads = meshUnitLoads;
    }

    protected ModelUnitLoads(SerializationInfo info, StreamingContext context)
    {
      _elemIds = (List<string>) info.GetValue("ElemIds", typeof(List<string>));
      _meshUnitLoads = (MeshUnitLoad) info.GetValue("MeshUnitLoad", typeof(MeshUnitLoad));
      _nodePos = (List<Point3>) info.GetValue("NodePos", typeof(List<Point3>));
      Ploads = Mesh_PointLoad.Deserialize("PLoads", info, context);
      Eloads = Mesh_UniformlyDistLoad.Deserialize("ELoads", info, context);
    }

    public List<PointLoad> ploads => Ploads;

    public List<UniformlyDistLoad_OLD> eloads => Eloads;

    public MeshUnitLoad mesh_unit_loads => _meshUnitLoads;

    public double area => _meshUnitLoads.area;

    public LoadOrientation ld_type => _meshUnitLoads.ld_type;

    public Vector3 res_unit_load => _meshUnitLoads.res_unit_load;

    public double max_vertex_load => MaxVertexLoad;

    public IReadOnlyList<Point3> NodePos => _nodePos;

    public IReadOnlyList<string> ElemIds => _elemIds;

    public virtual object Clone()
    {
      // Shallow copy: the clone shares the load lists and the mesh load.
      return MemberwiseClone();
    }

    public virtual void calculateModelLoads(
      NKDTreeDupli nodesTree,
      double limitDist,
      List<Node> nodes,
      List<ModelElement> elems,
      IdMapper elementSelector)
    {
      // A negative limit is used by its magnitude.
      limitDist = Math.Abs(limitDist);

      NKDTree nTree = null;

      var locations = new List<Point3>();

      var locationIndex = new List<int>();

      var eListInds = new List<int>();

      // Element indexes are resolved only when line-load generation is on. Otherwise the list
      // stays empty and no element loads are made.
      if (_meshUnitLoads.gen_type[1])
        eListInds = elementSelector.Select(_elemIds);

      // initialize the model load items
      var loadsItems = new List<ModelUnitLoadsItem>(_nodePos.Count + eListInds.Count);

      int nodeCount = 0;
      double d;

      // snap loads to nodes
      if (_meshUnitLoads.gen_type[0])
      {
        if (_nodePos.Count != 0)
        {
          nTree = new NKDTree(_nodePos.Count);
          foreach (var p in _nodePos)
          {
            // Every given position must snap to an existing node within limitDist, or the whole
            // calculation throws.
            var index = nodesTree.snapIndex_isNear(p.X, p.Y, p.Z, limitDist);
            if (index != -1)
            {
              nTree.insert(p.X, p.Y, p.Z);
              locations.Add(p);
              locationIndex.Add(loadsItems.Count);
              loadsItems.Add(new ModelUnitLoadsItem(index, default(Vector3)));
            }
            else
            {
              throw new Exception("Could not find node at (" + p.X + "/" + p.Y + "/" + p.Z +
                                  ") where point-load is to be attached.");
            }
          }

          // Node items occupy loadsItems[0..nodeCount) and element items follow; the output loops
          // rely on this split.
          nodeCount = _nodePos.Count;
        }
        else if (eListInds.Count != 0)
        {
          // Nodes are collected once per element, so a node shared by two selected elements
          // appears twice.
          var enodes = eListInds.Select(elemInd => elems[elemInd]).SelectMany(elem => elem.node_inds)
            .Select(nodeInd => nodes[nodeInd]).ToList();
          nTree = new NKDTree(enodes.Count());
          foreach (var node in enodes)
          {
            nTree.insert(node.pos.X, node.pos.Y, node.pos.Z);
            locations.Add(node.pos);
            locationIndex.Add(loadsItems.Count);
            loadsItems.Add(new ModelUnitLoadsItem(node.ind, default(Vector3)));
          }

          nodeCount = enodes.Count();
        }
        else
        {
          nTree = new NKDTree(_nodePos.Count);

          foreach (var node in nodes)
          {
            nTree.insert(node.pos.X, node.pos.Y, node.pos.Z);
            locations.Add(node.pos);
            locationIndex.Add(loadsItems.Count);
            loadsItems.Add(new ModelUnitLoadsItem(node.ind, default(Vector3)));
          }
          nodeCount = nodes.Count;
        }
      }


      // snap loads to the elements ...
      d = _meshUnitLoads.mean_edge_length * 0.33; // distance between sampling points
      // Example: a mean edge length of 3 gives samples about 0.99 apart; d_err is the tolerance
      // passed along with it to pointsOnAxis.
      var d_err = d * 1e-8;

      if (nTree == null)
        nTree = new NKDTree(eListInds.Count);

      foreach (var eListInd in eListInds)
      {
        // Only straight-line elements get sample points and an item; other selected elements
        // receive no load.
        if (elems[eListInd] is ModelElementStraightLine elem)
        {
          // sampling the element axis . . .
          foreach (var p in elem.pointsOnAxis(nodes, d, d_err))
          {
            // When point generation is off, nTree holds only the element sample points.
            nTree.insert(p.X, p.Y, p.Z);
            locations.Add(p);
            // Every sample points at loadsItems.Count, which is the index of the element item
            // added after the loop, so all samples of one element feed one item.
            locationIndex.Add(loadsItems.Count);
          }

          loadsItems.Add(new ModelUnitLoadsItem(eListInd, default(Vector3)));
        }
      }

      // order runs once, after all inserts and before any nearest query.
      nTree.order();

      // add loads
      foreach (var item in _meshUnitLoads.loads_items)
      {
        // Each vertex load is split equally among all locations within limitDist: (0,0,-9) with
        // three locations in range adds (0,0,-3) to each. A vertex with no location in range
        // contributes nothing.
        var indexes = nTree.nearest(item.position.X, item.position.Y, item.position.Z, limitDist);
        foreach (var index in indexes)
        {
          var li = loadsItems[locationIndex[index]];
          li.load.Add(item.load / indexes.Count);
          // The item is written back after the change; with a value-type item, changing the copy
          // alone would not alter the list.
          loadsItems[locationIndex[index]] = li;
        }
      }

      // now copy the results ...
      var local_dir = _meshUnitLoads.ld_type == LoadOrientation.local;

      Ploads = new List<PointLoad>();
      if (_meshUnitLoads.gen_type[0])
        for (var i = 0; i < nodeCount; i++)
        {
          var q = loadsItems[i];
          // Only nodes whose summed load is nonzero become point loads.
          if (q.load.SquaredLength != 0)
          {
            Ploads.Add(new Mesh_PointLoad(q.nodeIndex, nodes[q.nodeIndex].pos, q.load, local_dir));
            MaxVertexLoad = MaxVertexLoad > q.load.Length ? MaxVertexLoad : q.load.Length;
          }
        }

      Eloads = new List<UniformlyDistLoad_OLD>();
      // Element items start after the node items, or at 0 when node generation is off.
      int li0 = 0;
      if (_meshUnitLoads.gen_type[0])
        li0 = nodeCount;
      for (var i = li0; i < loadsItems.Count; i++)
      {
        var q = loadsItems[i];
        if (q.load.SquaredLength != 0)
        {
          // For element items, nodeIndex holds the element index. The summed load divided by the
          // element length gives a per-length load: (0,0,-12) on length 4 gives (0,0,-3).
          // Zero-length elements are skipped.
          var l = elems[q.nodeIndex].characteristic_length(nodes);
          if (l != 0)
          {
            var v = q.load / l;
            if (local_dir)
              if (elems[q.nodeIndex] is ModelElementStraightLine)
              {
                // For local orientation, the vector is replaced by its components along the
                // element's three local axes.
                var coSys = ((ModelElementStraightLine) elems[q.nodeIndex]).localCoSys(nodes);
                var x = coSys[0] * v;
                var y = coSys[1] * v;
                var z = coSys[2] * v;
                v = new Vector3(x, y, z);
              }

            MaxVertexLoad = MaxVertexLoad > v.Length ? MaxVertexLoad : v.Length;

            Eloads.Add(local_dir
              ? new Mesh_UniformlyDistLoad(q.nodeIndex, v, LoadOrientation.local)
              : new Mesh_UniformlyDistLoad(q.nodeIndex, v, LoadOrientation.global));
          }
        }
      }
    }

    public override bool Equals(object other)
    {
      var item = other as ModelUnitLoads;

      return item != null && (ReferenceEquals(this, other) || Equals(item));
    }

    public bool Equals(ModelUnitLoads item)
    {
      if (item == null) return false;

      // Mesh loads compare within tolerance, node positions compare exactly, and element ids
      // compare in order.
      if (!item._meshUnitLoads.Equals(_meshUnitLoads)) return false;

      if (item._nodePos.Count != _nodePos.Count) return false;

      if (item._elemIds.Count != _elemIds.Count) return false;

      for (var i = 0; i < _nodePos.Count; i++)
      {
        if (item._nodePos[i].X != _nodePos[i].X) return false;
        if (item._nodePos[i].Y != _nodePos[i].Y) return false;
        if (item._nodePos[i].Z != _nodePos[i].Z) return false;
      }

      for (var i = 0; i < _elemIds.Count; i++)
        if (item._elemIds[i] != _elemIds[i])
          return false;

      return true;
    }

    public override int GetHashCode()
    {
      var nodeCount = _nodePos.Count;
      var elemCount = _elemIds.Count;
      var meshUnitLoadsHash = _meshUnitLoads.GetHashCode();

      return (((269 * 47 + nodeCount) * 47 + elemCount) * 47 + meshUnitLoadsHash);
    }

    public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      if (info == null) throw new ArgumentNullException(nameof(info));

      info.AddValue("ElemIds", _elemIds);
      info.AddValue("MeshUnitLoad", _meshUnitLoads);
      info.AddValue("NodePos", _nodePos);
      // The computed load lists are written through the Mesh_PointLoad and Mesh_UniformlyDistLoad
      // helpers, under keys the deserializing constructor reads.
      Mesh_PointLoad.Serialize(Ploads, "PLoads", info, context);
      Mesh_UniformlyDistLoad.Serialize(Eloads, "ELoads", info, context);
    }
  }
}
