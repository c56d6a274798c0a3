/*
 * Turns per-face unit loads on a mesh into lumped loads at its vertices. The public constructor
 * only stores the inputs. calculateMeshVertexLoads must run before the area, resultant, per-vertex
 * items or maximum hold values, and the deserializing constructor calls it itself because only the
 * inputs are serialized. Each face load is the face's unit load, taken globally, in a face frame
 * from localCoordinateSystemShell, or by projection, times the length of the face vector. That
 * load is then split equally over the face's corners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Quadaria.Geometry;
using Quadaria.Utilities;

namespace Quadaria.Loads
{
  #region MeshUnitLoad

  [Serializable]
  [DataContract]
  public class MeshUnitLoad : ISerializable, IEquatable<MeshUnitLoad>
  {
    /// <summary>
    /// Positions in the generation list: in ModelUnitLoads entry 0 enables loads at nodes and entry
    /// 1 enables loads on elements.
    /// </summary>
    public enum generate_loads
    {
      GenPointLoad,
      GenLineLoad
    };

    private const double ANGULAR_TOLERANCE = 1.0 / 10000.0;
    private const double LENGTH_TOLERANCE = 1.0 / 100000.0;

    [DataMember] private readonly IReadOnlyList<bool> _genType;

    [DataMember] private readonly LoadOrientation _ldType;

    [DataMember] private readonly IMesh _mesh;

    [DataMember] private readonly List<Vector3> _unitDistLoads;
    private double _area;

    private List<MeshUnitLoadsItem> _loadsItems;

    private double _maxVertexLoad;

    private double _meanEdgeLength;

    private Vector3 _resUnitLoad;

    public MeshUnitLoad(IMesh mesh, LoadOrientation ldType, List<Vector3> unitDistLoad, IReadOnlyList<bool> genType)
    {
      _mesh = mesh;
      _ldType = ldType;
      _unitDistLoads = unitDistLoad;
      _genType = genType;
      // An empty list would make the per-face index in calculateMeshVertexLoads fall to -1.
      if (unitDistLoad.Count == 0)
        throw new Exception("There are no stress vectors defined for the mesh-load");
    }

    protected MeshUnitLoad(SerializationInfo info, StreamingContext context)
    {
      _ldType = (LoadOrientation) info.GetValue("LoadOrientation", typeof(LoadOrientation));
      _genType = (List<bool>) info.GetValue("GenType", typeof(List<bool>));
      _unitDistLoads = (List<Vector3>) info.GetValue("UnitDistLoads", typeof(List<Vector3>));
      _mesh = (IMesh) info.GetValue("Mesh", typeof(IMesh));

      calculateMeshVertexLoads();
    }

    public double area => _area;

    public IReadOnlyList<bool> gen_type => _genType;

    public double mean_edge_length => _meanEdgeLength;

    public LoadOrientation ld_type => _ldType;

    public Vector3 res_unit_load => _resUnitLoad;

    public List<MeshUnitLoadsItem> loads_items => _loadsItems;

    public double max_vertex_load => _maxVertexLoad;

    [DataMember] public IMesh mesh => _mesh;

    public override int GetHashCode()
    {
      var hash = 17;

      hash = hash * 23 + _ldType.GetHashCode();

      hash = _genType.Aggregate(hash, (current, item) => current * 23 + item.GetHashCode());
      hash = hash * 23 + _mesh.GetHashCode();

      hash = _unitDistLoads.Aggregate(hash, (current, item) => current * 23 + item.GetHashCode());

      return hash;
    }

    public bool Equals(MeshUnitLoad other)
    {
      if (other == null) return false;

      // Loads are matched by list position. Squared lengths may differ by up to LENGTH_TOLERANCE.
      // Directions may differ by up to ANGULAR_TOLERANCE, unless the vector is near zero, where no
      // angle exists.
      if (_unitDistLoads.Count != other._unitDistLoads.Count) return false;
      for (var i = 0; i < _unitDistLoads.Count; i++)
      {
        var l = _unitDistLoads[i].SquaredLength;
        if (Math.Abs(l - other._unitDistLoads[i].SquaredLength) > LENGTH_TOLERANCE) return false;
        if (l > 1e-20 && Math.Abs(Vector3.VectorAngle(_unitDistLoads[i], other._unitDistLoads[i])) > ANGULAR_TOLERANCE)
          return false;
      }

      // Both generation lists need at least two entries.
      if (_genType[0] != other._genType[0]) return false;

      if (_genType[1] != other._genType[1]) return false;

      if (_ldType != other._ldType) return false;

      if (!_mesh.Equals(other._mesh)) return false;

      return true;
    }

    public override bool Equals(object other)
    {
      var item = other as MeshUnitLoad;

      return item != null && (ReferenceEquals(this, other) || Equals(item));
    }

    public virtual void calculateMeshVertexLoads()
    {
      // ModelUnitLoads spaces its element sampling points at a third of this value.
      _meanEdgeLength = mesh.characteristicFaceSize();

      _resUnitLoad = default(Vector3);
      _loadsItems = new List<MeshUnitLoadsItem>(mesh.Vertices.Count);
      foreach (var p in mesh.Vertices)
        _loadsItems.Add(new MeshUnitLoadsItem(p, default(Vector3)));

      // One vector per face; its length serves as the face area, both for scaling the load and for
      // the area total.
      var faceNormals = mesh.faceAreas(false);
      // calculate local co-sys for all faces
      var localCoordinateSystem = new List<Vector3[]>();
      if (_ldType == LoadOrientation.local)
        localCoordinateSystem = faceNormals.AsParallel().Select(localCoordinateSystemShell).ToList();
      var meshfaces = mesh.Faces;
      for (var i = 0; i < meshfaces.Count; i++)
      {
        // find the unit load ...
        var ui = i >= _unitDistLoads.Count ? _unitDistLoads.Count - 1 : i; // copy unit loads if necessary
        // Example: with two unit loads and five faces, faces 2 to 4 all use unit load 1.
        var unitLoad = _unitDistLoads[ui];
        var fnorm = faceNormals[i];
        var fLength = fnorm.Length;
        var faceNorm = Math.Abs(fLength) != 0 ? faceNormals[i] / fLength : Vector3.Zero;
        var load = new Vector3();
        switch (_ldType)
        {
          case LoadOrientation.local:
          {
            var coSys = localCoordinateSystem[i];
            // Z is negated so a positive Z pushes against the normal: with frame (1,0,0), (0,1,0),
            // (0,0,1), unit load (0,0,1) on a face vector of length 2 gives (0,0,-2).
            load = (coSys[0] * unitLoad.X + coSys[1] * unitLoad.Y - coSys[2] * unitLoad.Z) * fLength;
          }
            break;
          case LoadOrientation.global:
            load = unitLoad * fLength;
            break;
          case LoadOrientation.proj:
            var normLoad = unitLoad.Length;
            // A zero unit load is skipped to avoid dividing by its length. Otherwise its direction
            // is kept, and it is scaled by the absolute Multiply with the unit normal divided by
            // its length.
            if (normLoad != 0)
              load = unitLoad * fLength * Math.Abs(Vector3.Multiply(unitLoad, faceNorm)) / normLoad;
            else
              load = new Vector3(0, 0, 0);
            break;
        }

        // accumulate load area times unit load ...
        _area += fLength;
        _resUnitLoad.Add(load);

        var nodeLoad = load;

        var face = meshfaces[i];
        if (face.IsTriangle)
        {
          // Each corner of a triangle takes a third: (0,0,-6) adds (0,0,-2) to A, B and C. Any
          // other face is split in four over A to D.
          nodeLoad.DivideBy(3.0d);
          _loadsItems[face.A].load.Add(nodeLoad);
          _loadsItems[face.B].load.Add(nodeLoad);
          _loadsItems[face.C].load.Add(nodeLoad);
        }
        else
        {
          nodeLoad.DivideBy(4.0d);
          _loadsItems[face.A].load.Add(nodeLoad);
          _loadsItems[face.B].load.Add(nodeLoad);
          _loadsItems[face.C].load.Add(nodeLoad);
          _loadsItems[face.D].load.Add(nodeLoad);
        }
      }
      // A mesh with no vertices makes Max throw.
      _maxVertexLoad = _loadsItems.Select(i => i.load.Length).Max();
    }

    public virtual Vector3[] localCoordinateSystemShell(Vector3 n)
    {
      var localCoSys = new Vector3[3];

      var normLength = n.Length;
      // A near-zero normal is replaced by the X axis so that a frame can still be built.
      if (normLength <= 4.94E-322)
      {
        n = new Vector3(1, 0, 0);
        normLength = 1;
      }

      n.Unitize();

      // find verticality based unit-vector
      if (Math.Abs(n.X) >= 1.0 / Utils.verticality_tol)
        localCoSys[0].Y = 1;
      else
        localCoSys[0].X = 1;

      // The seed is Y when n's X component reaches the Utils.verticality_tol threshold and X
      // otherwise, which keeps the seed off n. With seed X and n = (0,0,1): axis 1 = (0,1,0), axis
      // 0 = (1,0,0), axis 2 = n.
      localCoSys[1] = Vector3.CrossProduct(n, localCoSys[0]);
      localCoSys[1].Unitize();
      // The second cross product makes axis 0 exactly perpendicular to n. Axis 1 comes from a seed
      // not made perpendicular first, so it is unitized here.
      localCoSys[0] = Vector3.CrossProduct(localCoSys[1], n);
      localCoSys[0].Unitize();

      localCoSys[2] = n;
      return localCoSys;
    }

    public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      if (info == null) throw new ArgumentNullException(nameof(info));
      // These keys match the ones read by the deserializing constructor.
      info.AddValue("LoadOrientation", _ldType);
      info.AddValue("GenType", _genType);
      info.AddValue("UnitDistLoads", _unitDistLoads);
      info.AddValue("Mesh", mesh);
    }
  }

  #endregion
}
