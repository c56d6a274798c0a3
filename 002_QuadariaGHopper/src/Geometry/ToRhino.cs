/*
 * Converts the library's geometry value types to Rhino types through extension methods, most of
 * them field-by-field copies. A mesh either unwraps from a RhinoMesh or is rebuilt from its
 * vertex, colour and face data. The cached overload first runs the unit conversion, then stores
 * the result for each input mesh.
 */
using System;
using System.Linq;
using Quadaria.Geometry;
using System.Drawing;
using Rhino.Geometry.Collections;
using System.Collections.Generic;
using Quadaria.Elements;
using Quadaria.Models;
using Quadaria.Utilities;

namespace Quadaria.GHopper.Geometry
{
  public static class ToRhino
  {
    public static Rhino.Geometry.Interval Convert(this Interval3 interval) => new Rhino.Geometry.Interval(interval.T0, interval.T1);
    public static Rhino.Geometry.Vector3d Convert(this Vector3 vector) => new Rhino.Geometry.Vector3d(vector.X, vector.Y, vector.Z);
    public static Rhino.Geometry.Vector3d[] Convert(this Vector3[] vector)
    {
      Rhino.Geometry.Vector3d[] ret = new Rhino.Geometry.Vector3d[vector.Length];
      for (int i = 0; i < vector.Length; i++)
      {
        ret[i] = vector[i].Convert();
      }
      return ret;
    }
    public static Rhino.Geometry.Point3d Convert(this Point3 point) => new Rhino.Geometry.Point3d(point.X, point.Y, point.Z);
    public static Rhino.Geometry.BoundingBox Convert(this BoundingBox3 box) => new Rhino.Geometry.BoundingBox(box.Min.Convert(), box.Max.Convert());
    public static Rhino.Geometry.Line Convert(this Line3 line) => new Rhino.Geometry.Line(line.PointAtStart.Convert(), line.PointAtEnd.Convert());
    /// <summary>
    /// Only the origin and the X and Y directions are read from Plane3; Rhino derives the normal
    /// from them.
    /// </summary>
    public static Rhino.Geometry.Plane Convert(this Plane3 plane) => new Rhino.Geometry.Plane(plane.Origin.Convert(), plane.XAxis.Convert(), plane.YAxis.Convert());
    public static Rhino.Geometry.PolylineCurve Convert(this PolyLine3 polyline) => new Rhino.Geometry.PolylineCurve(polyline.Points.Select(point => point.Convert()));
    /// <summary>
    /// A RhinoMesh gives back its stored Rhino mesh without a rebuild. Any other mesh is copied
    /// vertices first, then colours, then faces, and the four face indices point to vertices in the
    /// order they were added. Null throws.
    /// </summary>
    public static Rhino.Geometry.Mesh Convert(this IReadonlyMesh mesh)
    {
      if (mesh is null)
        throw new ArgumentNullException(nameof(mesh));

      if (mesh is RhinoMesh rhinoMesh)
        return rhinoMesh.Mesh;

      Rhino.Geometry.Mesh rmesh = new Rhino.Geometry.Mesh();

      foreach (Point3 point in mesh.Vertices)
        rmesh.Vertices.Add(point.Convert());
      foreach (Color color in mesh.VertexColors)
        rmesh.VertexColors.Add(color);
      foreach (Face3 face in mesh.Faces)
        rmesh.Faces.AddFace(face.A, face.B, face.C, face.D);

      return rmesh;
    }
    /// <summary>
    /// On a cache hit the stored Rhino mesh comes back without running unitConversion again, so one
    /// cache should serve only one unit conversion. On a miss the mesh goes through toUnitMesh, is
    /// converted and is stored.
    /// </summary>
    public static Rhino.Geometry.Mesh Convert(this IMesh mesh, Dictionary<IMesh, Rhino.Geometry.Mesh> meshCache, UnitConversion unitConversion)
    {
      if (meshCache.TryGetValue(mesh, out Rhino.Geometry.Mesh rmesh))
        return rmesh;

      rmesh = unitConversion.toUnitMesh(mesh).Convert();
      meshCache[mesh] = rmesh;

      return rmesh;
    }
  }
}
