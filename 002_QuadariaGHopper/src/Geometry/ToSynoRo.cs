/*
 * Converts Rhino geometry to the library's types through extension methods, the reverse direction
 * of the Rhino conversions. Float and double vectors and points map to the same target types, and
 * meshes carry only vertices and faces. The two cached mesh overloads return the stored Mesh3 for
 * a Rhino mesh already seen. The unit-aware overload converts the result to base units before
 * storing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Utilities;
using Rhino.Geometry;

namespace Quadaria.GHopper.Geometry
{
  public static class ToSynoRo
  {
    public static Interval3 Convert(this Rhino.Geometry.Interval interval) => new Interval3(interval.T0, interval.T1);
    public static Vector3 Convert(this Vector3d vector) => new Vector3(vector.X, vector.Y, vector.Z);
    public static Vector3 Convert(this Vector3f vector) => new Vector3(vector.X, vector.Y, vector.Z);
    public static Vector3[] Convert(this Vector3d[] vecs)
    {
      Vector3[] ret = new Vector3[vecs.Length];
      for (int i = 0; i < vecs.Length; i++)
         ret[i] = Convert(vecs[i]);
      return ret;
    }

    public static Point3 Convert(this Point3d point) => new Point3(point.X, point.Y, point.Z);
    public static Point3 Convert(this Point3f point) => new Point3(point.X, point.Y, point.Z);

    /// <summary>
    /// Passes the 16 matrix entries as floats in row-major order, which narrows the values from
    /// double precision.
    /// </summary>
    public static Transform3 Convert(this Rhino.Geometry.Transform transform) => new Transform3(transform.ToFloatArray(true));
    public static BoundingBox3 Convert(this BoundingBox box) => new BoundingBox3(box.Min.Convert(), box.Max.Convert());
    public static Line3 Convert(this Rhino.Geometry.Line line) => new Line3(line.From.Convert(), line.To.Convert());
    public static Plane3 Convert(this Plane plane) => new Plane3(plane.Origin.Convert(), plane.XAxis.Convert(), plane.YAxis.Convert());
    public static PolyLine3 Convert(this Rhino.Geometry.Polyline polyline) => new PolyLine3(polyline.Select(point => point.Convert()));
    /// <summary>
    /// All four indices are kept, including D, so triangles and quads pass through in the same
    /// form.
    /// </summary>
    public static Face3 Convert(this MeshFace face) => new Face3(face.A, face.B, face.C, face.D);
    /// <summary>
    /// Vertex colours and normals are not copied. The Mesh3 is created from the Rhino vertex and
    /// face counts and filled in the same index order, so the face indices stay valid.
    /// </summary>
    public static Mesh3 Convert(this Rhino.Geometry.Mesh mesh)
    {
      Mesh3 mesh3 = new Mesh3(mesh.Vertices.Count, mesh.Faces.Count);
      foreach (Point3f vertex in mesh.Vertices)
        mesh3.AddVertex(vertex.Convert());
      foreach (MeshFace face in mesh.Faces)
        mesh3.AddFace(face.A, face.B, face.C, face.D);
      return mesh3;
    }

    /// <summary>
    /// A cache hit skips conversion entirely and returns the Mesh3 stored earlier for that Rhino
    /// mesh.
    /// </summary>
    public static Mesh3 Convert(this Rhino.Geometry.Mesh mesh, Dictionary<Rhino.Geometry.Mesh, Mesh3> meshCache)
    {
      if (meshCache.TryGetValue(mesh, out Mesh3 mesh3))
        return mesh3;

      mesh3 = mesh.Convert();
      meshCache[mesh] = mesh3;

      return mesh3;
    }

    /// <summary>
    /// Converts to Mesh3 and then to base units with toBaseMesh before caching, and a cache hit
    /// skips both steps. A cache must therefore not be shared between different unit conversions,
    /// nor with the overload above, which stores unconverted meshes under the same key type.
    /// </summary>
    public static Mesh3 Convert(this Rhino.Geometry.Mesh mesh, Dictionary<Rhino.Geometry.Mesh, Mesh3> meshCache, UnitConversion unitConversion)
    {
      if (meshCache.TryGetValue(mesh, out Mesh3 mesh3))
        return mesh3;

      mesh3 = unitConversion.toBaseMesh(mesh.Convert());
      meshCache[mesh] = mesh3;

      return mesh3;
    }
  }
}
