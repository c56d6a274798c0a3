/*
 * A point force and moment attached to a model node, either by node index or by a position to be
 * snapped to a node later. Assigning node_ind or position sets its own flag and clears the other,
 * so the last assignment decides how the load is attached. setNodeInd resolves a position to a
 * node on a copy and checks the index range. scaledBy produces a scaled copy under another load
 * case, and serialization writes every field under fixed keys.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using feb;
using Quadaria.Geometry;
using Quadaria.Nodes;
using Quadaria.Utilities;
using Node = Quadaria.Nodes.Node;

namespace Quadaria.Loads
{
  [Serializable]
  [DataContract]
  public class PointLoad : Load, ISerializable
  {
    [DataMember]
    public Vector3 force;

    [DataMember] private int _node_ind = -1;

    [DataMember] private bool _local;

    [DataMember] private bool _node_ind_set; // tells whether the node index is set.

    [DataMember] private bool _pos_set; // was the position set.

    [DataMember] private Point3 _position;

    [DataMember]
    public Vector3 moment;

    public PointLoad()
    {
    }

    public PointLoad(PointLoad other) : base(other)
    {
      _node_ind = other._node_ind;
      _position = other._position;
      force = other.force;
      moment = other.moment;
      _pos_set = other._pos_set;
      _node_ind_set = other._node_ind_set;
      _local = other._local;
    }

    /// <summary>
    /// The node_ind setter sets the index flag; the position flag stays false.
    /// </summary>
    public PointLoad(int ID, Vector3 f, Vector3 m, bool local)
    {
      node_ind = ID;
      force = f;
      moment = m;
      _local = local;
    }

    public PointLoad(int ID, Vector3 f, Vector3 m, string LcName, bool local) : base(LcName)
    {
      node_ind = ID;
      force = f;
      moment = m;
      _local = local;
    }

    public PointLoad(Point3 pos, Vector3 f, Vector3 m, string LcName, bool local)
      : base(LcName)
    {
      position = pos;
      force = f;
      moment = m;
      _local = local;
    }

    /// <summary>
    /// The position is assigned last, so positionSet is true and indexSet false. The given ID stays
    /// stored, but the copy returned by setNodeInd takes the snapped index instead.
    /// </summary>
    public PointLoad(int ID, Point3 pos, Vector3 f, Vector3 m, string LcName, bool local)
      : base(LcName)
    {
      node_ind = ID;
      position = pos;
      force = f;
      moment = m;
      _local = local;
    }

    protected PointLoad(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      force = (Vector3) info.GetValue("Force", typeof(Vector3));
      moment = (Vector3) info.GetValue("Moment", typeof(Vector3));
      _local = (bool) info.GetValue("Local", typeof(bool));
      _node_ind_set = (bool) info.GetValue("NodeIndSet", typeof(bool));
      _node_ind = (int) info.GetValue("NodeInd", typeof(int));
      _pos_set = (bool) info.GetValue("PosSet", typeof(bool));
      _position = (Point3) info.GetValue("Position", typeof(Point3));
    }

    public bool local => _local;

    public bool indexSet => _node_ind_set;

    public bool positionSet => _pos_set;

    /// <summary>
    /// Fixed values: the load always reports itself valid, and its box is a constant 5-unit cube at
    /// the origin.
    /// </summary>
    public override bool IsValid => true;

    public override BoundingBox3 BoundingBox => new BoundingBox3(0, 0, 0, 5, 5, 5);

    /// <summary>
    /// Display color comes from the INI reader under key load_point, with red as the default.
    /// </summary>
    public override Color CharColor =>
      INIReader.Instance().asColor("load_point", Color.FromName("Red"));

    public int node_ind
    {
      get => _node_ind;
      set
      {
        _node_ind = value;
        _pos_set = false;
        _node_ind_set = true;
      }
    }

    public Point3 position
    {
      get => _position;
      set
      {
        _position = value;
        _pos_set = true;
        _node_ind_set = false;
      }
    }

    public override void Accept<T>(IModelLoadVisitor<T> v, T arg)
    {
      v.VisitPointLoad(this, arg);
    }

    /// <summary>
    /// Only clears the flag; force and moment keep their components.
    /// </summary>
    public void makeGlobal()
    {
      _local = false;
    }

    /// <summary>
    /// Example: a force of length 3 and a moment of length 5 give 5.
    /// </summary>
    public override double MaxAbsLoad()
    {
      return Math.Max(force.Length, moment.Length);
    }

    public Color momentColor()
    {
      return Color.FromName("DarkViolet");
    }

    public object scaledBy(double scale, Load other)
    {
      // Works on a copy from Clone, so this load stays unchanged; only the load-case name, force
      // and moment differ.
      var r = (PointLoad)Clone();
      r.lc_name_ = other.LcName;
      r.force = new Vector3(force * scale);
      r.moment = new Vector3(moment * scale);
      return r;
    }

    public PointLoad setNodeInd(int i, NKDTreeDupli nodes_tree, List<Node> vertices,
      double limit_dist)
    {
      var pl = this;
      if (pl.positionSet)
      {
        // Snaps the position to a node within limit_dist. The copy takes that index, which clears
        // its position flag.
        var index = nodes_tree.snapIndex_minConnect(position.X, position.Y, position.Z, limit_dist);
        if (index != -1)
        {
          pl = (PointLoad) pl.Clone();
          pl.node_ind = index;
        }
        else
        {
          throw new Exception("Could not find node at (" + pl.position.X + "/" + pl.position.Y + "/" +
                              pl.position.Z + ") where point-load number " + i +
                              " is attached.");
        }
      }

      // A load with neither flag set, such as one from the parameterless constructor, throws here.
      if (!pl.indexSet)
        throw new Exception("Load number " + i + " is not attached to any node.");

      // Valid indexes are 0 to vertices.Count - 1: with 10 vertices, index 10 throws.
      if (pl.node_ind >= vertices.Count || pl.node_ind < 0)
        throw new Exception("Load number " + i + ": node-index " + pl.node_ind + " is out of permissible range.");

      return pl;
    }

    public override string ToString()
    {
      var uc = UnitsConversionFactory.Conv();
      string s;

      // Loads attached by index print the node index; the others print the position converted to
      // length units.
      if (indexSet)
      {
        s = "LC:" + LcName + ": Point-load:" + node_ind + ";";
      }
      else
      {
        var uCoord = uc.m();
        s = "LC:" + LcName + ": Point-load:(" + uCoord.toUnit(position) + ")" + uCoord.unitB +
            ";";
      }

      var _uF = uc.kN();
      var _uM = uc.kNm();
      s += "F(" + _uF.toUnit(force) + ")" + _uF.unitB +
           ";";
      s += "M(" + _uM.toUnit(moment) + ")" + _uM.unitB +
           ";";

      if (local)
        s += "local";
      else
        s += "global";

      s += "; " + base.ToString();
      return s;
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // Base fields are written first, and these keys must match the deserializing constructor.
      base.GetObjectData(info, context);

      info.AddValue("Force", force);
      info.AddValue("Moment", moment);
      info.AddValue("Local", _local);
      info.AddValue("NodeIndSet", _node_ind_set);
      info.AddValue("NodeInd", _node_ind);
      info.AddValue("PosSet", _pos_set);
      info.AddValue("Position", _position);
    }
  }
}
