/*
 * Adapts Rhino breps and their sub-lists to the library's geometry interfaces, and tests model
 * nodes and elements against a set of breps. RhinoBrep builds its six list wrappers once, in its
 * constructor. The list, edge and face wrappers create a new wrapper object on every indexer read,
 * enumeration step or property access, so two reads of the same item give different objects.
 * Points cross between the two type systems through the Convert extension methods. The Rhino*
 * classes keep their Rhino objects in fields excluded from both binary and JSON serialization.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.GHopper.Geometry;
using Quadaria.Utilities;
using Rhino.Geometry;
using Rhino.Geometry.Collections;
using Rhino.Geometry.Intersect;
using Quadaria.Models;

namespace Quadaria.GHopper.Geometry
{
  #pragma warning disable 1591

  /// <summary>
  /// Answers whether nodes or elements touch a region made of breps; an empty brep list puts
  /// everything inside. Node positions are looked up by index in model_.
  /// </summary>
  [Serializable]
  public class InsideBrep : IInsideBrep
  {
    private IReadOnlyList<Brep> breps_;
    private Model model_;

    public InsideBrep(IReadOnlyList<Brep> breps, Model model)
    {
      breps_ = breps;
      model_ = model;
    }

    /// <summary>
    /// Returns true as soon as any listed node lies inside or on any brep; the false strict flag
    /// lets points on the surface within 1e-8 count. An empty index list gives false unless there
    /// are no breps. For example, with nodes 3 and 7 and only node 7 inside the second brep, both
    /// nodes are tested against the first brep before node 7 returns true.
    /// </summary>
    public bool IsInside(IReadOnlyList<int> node_inds)
    {
      if (breps_.Count == 0)
        return true;

      foreach (Brep brep in breps_)
        foreach (int ind in node_inds)
          if (brep.IsPointInside(model_.nodes[ind].pos.Convert(), 1e-8, false))
            return true;
      return false;
    }

    /// <summary>
    /// First tries the element's nodes. It then treats the element as the straight segment from its
    /// first to its second node and returns true if that segment meets any brep, which catches
    /// elements that cross a brep with both ends outside. The element needs at least two node
    /// indices.
    /// </summary>
    public bool IsInside(ModelElement elem)
    {
      if (breps_.Count == 0)
        return true;
      else if (this.IsInside(elem.node_inds))
        return true;
      else
      {
        Rhino.Geometry.Curve rcurve = new LineCurve(model_.nodes[elem.node_inds[0]].pos.Convert(), model_.nodes[elem.node_inds[1]].pos.Convert());
        foreach (Brep brep in breps_)
        {
          // Only isolated intersection points are checked; the overlap curves in the first out
          // array are not examined.
          Rhino.Geometry.Intersect.Intersection.CurveBrep(rcurve, brep, 1e-8, out Rhino.Geometry.Curve[] curve, out Point3d[] points);
          if (points.Length > 0)
            return true;
        }

        return false;
      }
    }

    /// <summary>
    /// Uses the node test alone, without the segment intersection that the general element overload
    /// adds.
    /// </summary>
    public bool IsInside(ModelElementStraightLine elem)
    {
      if (breps_.Count == 0)
        return true;
      else
        return this.IsInside(elem.node_inds);
    }
  }

  public class RhinoBrep : IBrep
  {
    [NonSerialized][JsonIgnore] private Rhino.Geometry.Brep brep;

    [NonSerialized][JsonIgnore] private RhinoBrepCurveList curves2D;
    [NonSerialized][JsonIgnore] private RhinoBrepCurveList curves3D;
    [NonSerialized][JsonIgnore] private RhinoBrepFaceList faces;
    [NonSerialized][JsonIgnore] private RhinoBrepEdgeList edges;
    [NonSerialized][JsonIgnore] private RhinoBrepVertexList vertices;
    [NonSerialized][JsonIgnore] private RhinoBrepTrimList trims;

    /// <summary>
    /// Rejects a null brep before any list wrapper is created.
    /// </summary>
    public RhinoBrep(Rhino.Geometry.Brep brep)
    {
      this.brep = brep ?? throw new ArgumentNullException(nameof(brep));

      curves2D = new RhinoBrepCurveList(brep.Curves2D);
      curves3D = new RhinoBrepCurveList(brep.Curves3D);
      faces = new RhinoBrepFaceList(brep.Faces);
      edges = new RhinoBrepEdgeList(brep.Edges);
      vertices = new RhinoBrepVertexList(brep.Vertices);
      trims = new RhinoBrepTrimList(brep.Trims);
    }

    /// <summary>
    /// Converts the wrapped surface to a single-face brep and wraps its collections the same way as
    /// the other constructor.
    /// </summary>
    public RhinoBrep(RhinoSurface surface)
    {
      brep = surface.Surface.ToBrep();

      curves2D = new RhinoBrepCurveList(brep.Curves2D);
      curves3D = new RhinoBrepCurveList(brep.Curves3D);
      faces = new RhinoBrepFaceList(brep.Faces);
      edges = new RhinoBrepEdgeList(brep.Edges);
      vertices = new RhinoBrepVertexList(brep.Vertices);
      trims = new RhinoBrepTrimList(brep.Trims);
     }

    public Rhino.Geometry.Brep Brep => brep;

    public IBrepCurveList Curves2D => curves2D;
    public IBrepCurveList Curves3D => curves3D;
    public IBrepFaceList Faces => faces;
    public IBrepEdgeList Edges => edges;
    public IBrepVertexList Vertices => vertices;
    public IBrepTrimList Trims => trims;

    /// <summary>
    /// With accurate true Rhino computes a tight box; with false it returns a faster box that may
    /// be larger. Either result is converted to BoundingBox3.
    /// </summary>
    public BoundingBox3 GetBoundingBox(bool accurate)
    {
      return ((GeometryBase)brep).GetBoundingBox(accurate).Convert();
    }

    /// <summary>
    /// Forwards to Rhino's closest-point search within maximumDistance and converts the point,
    /// component index and normal back; s and t are passed straight through. The out values are
    /// converted even when the result is false.
    /// </summary>
    public bool ClosestPoint
    (
      Point3 testPoint,
      out Point3 closestPoint,
      out ComponentIndex3 ci,
      out double s,
      out double t,
      double maximumDistance,
      out Vector3 normal
    )
    {
      bool result =
        brep.ClosestPoint
        (
          testPoint.Convert(),
          out Point3d closestPoint3d,
          out Rhino.Geometry.ComponentIndex componentIndex3d,
          out s,
          out t,
          maximumDistance,
          out Vector3d normal3d
        );

      closestPoint = closestPoint3d.Convert();
      // The component index type is cast by its numeric value, so ComponentIndexType3 must use the
      // same numbers as Rhino's ComponentIndexType.
      ci = new ComponentIndex3((ComponentIndexType3)componentIndex3d.ComponentIndexType, componentIndex3d.Index);
      normal = normal3d.Convert();
      return result;
    }

    /// <summary>
    /// Unbounded variant that returns only the point.
    /// </summary>
    public Point3 ClosestPoint(Point3 testPoint)
    {
      return this.brep.ClosestPoint(testPoint.Convert()).Convert();
    }
  }

  public class RhinoBrepCurveList : IBrepCurveList
  {
    [NonSerialized]
    [JsonIgnore]
    private BrepCurveList curve_list;

    public RhinoBrepCurveList(BrepCurveList curve_list)
    {
      this.curve_list = curve_list ?? throw new ArgumentNullException(nameof(curve_list));
    }

    public BrepCurveList CurveList => this.curve_list;

    /// <summary>
    /// Element count of the wrapped list, exposed under the name ICount.
    /// </summary>
    public int ICount => this.curve_list.Count;

    public ICurve this[int index] => new RhinoCurve(curve_list[index]);

    public IEnumerator<ICurve> GetEnumerator()
    {
      foreach(var curve in this.curve_list)
        yield return new RhinoCurve(curve);
    }
  }

  public class RhinoBrepEdge : IBrepEdge
  {
    [NonSerialized]
    [JsonIgnore]
    private Rhino.Geometry.BrepEdge edge;

    public RhinoBrepEdge(Rhino.Geometry.BrepEdge edge)
    {
      this.edge = edge ?? throw new ArgumentNullException(nameof(edge));
    }

    public Rhino.Geometry.BrepEdge Edge => this.edge;

    public int EdgeCurveIndex => this.edge.EdgeCurveIndex;

    /// <summary>
    /// StartVertex and EndVertex build a new vertex wrapper on every read.
    /// </summary>
    public IBrepVertex StartVertex => new RhinoBrepVertex(this.edge.StartVertex);

    public IBrepVertex EndVertex => new RhinoBrepVertex(this.edge.EndVertex);

    /// <summary>
    /// Returns indices into the owning brep's face list for the faces that share this edge.
    /// </summary>
    public int[] AdjacentFaces()
    {
      return this.edge.AdjacentFaces();
    }
  }

  public class RhinoBrepEdgeList : IBrepEdgeList
  {
    [NonSerialized]
    [JsonIgnore]
    private BrepEdgeList edges;

    public RhinoBrepEdgeList(BrepEdgeList edges)
    {
      this.edges = edges ?? throw new ArgumentNullException(nameof(edges));
    }

    public BrepEdgeList Edges => this.edges;

    public int Count => this.edges.Count;

    public IBrepEdge this[int index] => new RhinoBrepEdge(this.edges[index]);

    public IEnumerator<IBrepEdge> GetEnumerator()
    {
      foreach (var edge in this.edges)
        yield return new RhinoBrepEdge(edge);
    }
  }

  /// <summary>
  /// Serves both as a brep face and as its underlying surface, because the RhinoSurface base is
  /// built from face.UnderlyingSurface(). Face-specific members go through the stored BrepFace.
  /// </summary>
  internal class RhinoBrepFace : RhinoSurface, IBrepFace
  {
    [NonSerialized]
    [JsonIgnore]
    private BrepFace face;

    public RhinoBrepFace(BrepFace face) : base(face.UnderlyingSurface())
    {
      this.face = face ?? throw new ArgumentNullException(nameof(face));
    }

    public BrepFace Face => this.face;

    public int FaceIndex => this.face.FaceIndex;

    public IBrepLoop OuterLoop => new RhinoBrepLoop(this.face.OuterLoop);

    public IBrepLoopList Loops => new RhinoBrepLoopList(this.face.Loops);

    /// <summary>
    /// direction selects the u (0) or v (1) parameter direction. The interval endpoints are copied
    /// into a Rhino Interval, and Rhino's success flag is returned.
    /// </summary>
    public bool SetDomain(int direction, IInterval domain)
    {
      return this.face.SetDomain(direction, new Rhino.Geometry.Interval(domain.T0, domain.T1));
    }

    /// <summary>
    /// Builds a new brep that holds only this face, then wraps it.
    /// </summary>
    public IBrep ToBrep()
    {
      return new RhinoBrep(this.face.ToBrep());
    }

    public ISurface UnderlyingSurface()
    {
      return new RhinoSurface(this.face.UnderlyingSurface());
    }
  }

  public class RhinoBrepFaceList : IBrepFaceList
  {
    [NonSerialized]
    [JsonIgnore]
    private BrepFaceList faces;

    public RhinoBrepFaceList(BrepFaceList faces)
    {
      this.faces = faces ?? throw new ArgumentNullException(nameof(faces));
    }

    public BrepFaceList Faces => this.faces;

    public int Count => this.faces.Count;

    public IBrepFace this[int index] => new RhinoBrepFace(this.faces[index]);

    public IEnumerator<IBrepFace> GetEnumerator()
    {
      foreach (var face in this.faces)
        yield return new RhinoBrepFace(face);
    }
  }

  #pragma warning restore 1591
}
