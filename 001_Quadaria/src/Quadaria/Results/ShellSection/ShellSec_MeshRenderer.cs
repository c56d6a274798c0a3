/*
 * Converts shell-section results into display geometry. For every enabled result key and every
 * value list along each section polyline, it offsets the points along the segment normals by scale
 * times value to form a result curve. If asked, it also builds a mesh filling the band between
 * polyline and curve, with vertices coloured by the sign of the value. Drawing is stepwise (one
 * value per segment) or smooth, either element-based (segment values averaged at interior points)
 * or vertex-based (one value per point). The smooth modes share DrawNextPoint and DrawNextEdge,
 * which insert zero crossings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Quadaria.Geometry;

namespace Quadaria.Results.ShellSection
{
  public class ShellSec_MeshRenderer : IRenderer
  {
    public ShellSec_MeshRenderer()
    {
      RenderedMeshes = new List<IMesh>();
      RenderedCurves = new List<List<PolyLine3>>();
    }

    /// <summary>
    /// Both lists are replaced at the start of each Render, so they hold only the latest call's
    /// output. RenderedCurves gets one entry per value list: a single curve in smooth mode, or one
    /// piece per segment in stepwise mode.
    /// </summary>
    public List<IMesh> RenderedMeshes { get; private set; }

    public List<List<PolyLine3>> RenderedCurves { get; private set; }

    public void Render(
      ShellSectionState state,
      ShellSec_RendererInfo rendererInfo)
    {
      RenderedMeshes = new List<IMesh>();
      RenderedCurves = new List<List<PolyLine3>>();

      // Without normals no offsets can be computed, so the call ends with both lists empty.
      if (!state.HasNormal()) return;

      foreach (var key in rendererInfo.DisplayResults.Keys)
      {
        List<List<List<double>>> data;
        // A key is skipped when its display flag is off or the state holds no results for it. data
        // is indexed [polyline][value list][value].
        if (!rendererInfo.DisplayResults[key] || !state.Results.TryGetValue(key, out data)) continue;

        for (int i = 0; i < state.Polylines.Count; i++)
        {
          PolyLine3 poly = state.Polylines[i];
          List<Vector3> normals = state.Normals[i];
          // Each value list of polyline i yields its own curve and, if DisplayMesh is set, its own
          // mesh.
          foreach (List<double> values in data[i])
          {
            var scale = rendererInfo.ScaleResults[key];
            if (rendererInfo.DisplaySmooth && (rendererInfo.BaseMeshObject == ShellSec_BaseObj.Element))
            {
              PolyLine3 curve = DrawSmoothCurve_ElementBased(poly, normals, values, scale);
              RenderedCurves.Add(new List<PolyLine3> {curve});
              if (rendererInfo.DisplayMesh)
              {
                Mesh3 mesh = DrawSmoothMesh_ElementBased(poly, normals, values, scale,
                  rendererInfo.ColorPos[key], rendererInfo.ColorNeg[key]);
                RenderedMeshes.Add(mesh);
              }
            }
            else if (rendererInfo.DisplaySmooth && rendererInfo.BaseMeshObject == ShellSec_BaseObj.Vertex)
            {
              PolyLine3 curve = DrawSmoothCurve_VertexBased(poly, normals, values, scale);
              RenderedCurves.Add(new List<PolyLine3> { curve });
              if (rendererInfo.DisplayMesh)
              {
                Mesh3 mesh = DrawSmoothMesh_VertexBased(poly, normals, values, scale,
                  rendererInfo.ColorPos[key], rendererInfo.ColorNeg[key]);
                RenderedMeshes.Add(mesh);
              }
            }
            else if (!rendererInfo.DisplaySmooth)
            {
              List<PolyLine3> curves = DrawStepwiseCurve(poly, normals, values, scale);
              RenderedCurves.Add(curves);
              if (rendererInfo.DisplayMesh)
              {
                Mesh3 mesh = DrawStepwiseMesh(poly, normals, values, scale, rendererInfo.ColorPos[key],
                  rendererInfo.ColorNeg[key]);
                RenderedMeshes.Add(mesh);
              }
            }
            else
            {
              // This branch is reached only when DisplaySmooth is set and BaseMeshObject is
              // neither Element nor Vertex.
              throw new Exception($"{GetType()} has not enough information from {rendererInfo.GetType()}");
            }
          }
        }
      }
    }
    #region StepWise methods

    /// <summary>
    /// Draws each segment as its own two-point polyline, offset by that segment's value, so
    /// neighbouring pieces are not joined. Needs at least two points and one value and normal per
    /// segment. Example: p0,p1,p2 with values [2,-1] give p0+2s·n0 to p1+2s·n0 and p1-s·n1 to
    /// p2-s·n1, where s is scale.
    /// </summary>
    private List<PolyLine3> DrawStepwiseCurve(PolyLine3 poly, List<Vector3> normals, List<double> values, double scale)
    {
      List<PolyLine3> resultList = new List<PolyLine3>();
      Point3 basePoint = poly[0];
      Point3 resultPoint = basePoint + scale * values[0] * normals[0];
      var resultPoly = new PolyLine3();
      resultPoly.Add(resultPoint);
      for (int i = 1; i < poly.Count - 1; i++)
      {
        basePoint = poly[i];
        for (int j = i - 1; j <= i; j++)
        {
          resultPoint = basePoint + scale * values[j] * normals[j];
          // j = i-1 ends the previous segment at this point and closes its piece; j = i starts the
          // next segment's piece here.
          if (j != i)
          {
            resultPoly.Add(resultPoint);
            resultList.Add(resultPoly);
            resultPoly = new PolyLine3();
          }
          else
          {
            resultPoly.Add(resultPoint);
          }
        }
      }

      basePoint = poly[poly.Count - 1];
      resultPoint = basePoint + scale * values[poly.Count - 2] * normals[poly.Count - 2];
      resultPoly.Add(resultPoint);
      resultList.Add(resultPoly);
      return resultList;
    }

    /// <summary>
    /// Builds one quad per segment from four vertices: the result and base point at its start and
    /// at its end. Each pair is coloured by the sign of the segment's value, and zero counts as
    /// negative. Vertices are always added in result-then-base pairs, and the face indices rely on
    /// that order.
    /// </summary>
    private Mesh3 DrawStepwiseMesh(PolyLine3 poly, List<Vector3> normals, List<double> values, double scale,
      Color color_pos, Color color_neg)
    {
      var resultMesh = new Mesh3();
      Point3 base_point, result_point;

      base_point = poly[0];
      result_point = base_point + scale * values[0] * normals[0];
      resultMesh.AddVertex(result_point);
      resultMesh.AddVertex(base_point);
      Color c = values[0] > 0 ? color_pos : color_neg;
      resultMesh.AddVertexColor(c);
      resultMesh.AddVertexColor(c);
      // first side of poly
      for (int i = 1; i < poly.Count - 1; ++i)
      {
        //draw two points at every node of poly
        base_point = poly[i];

        //draw one simple face between the result points
        //from the old base point to the current base point
        for (int j = i - 1; j <= i; ++j)
        {
          result_point = base_point + scale * values[j] * normals[j];
          resultMesh.AddVertex(result_point);
          resultMesh.AddVertex(base_point);
          c = values[j] > 0 ? color_pos : color_neg;
          resultMesh.AddVertexColor(c);
          resultMesh.AddVertexColor(c);
          if (j != i)
          {
            // After the end pair of segment j is added, the last four vertices are start result,
            // start base, end result and end base. The face walks start result, start base, end
            // base, end result. A zero value gives a band of no width, so no face is added.
            var vertIndex = resultMesh.Vertices.Count;
            // only if *no* value is equal to zero clear
            if (values[j] != 0)
              resultMesh.AddFace(vertIndex - 4, vertIndex - 3, vertIndex - 1, vertIndex - 2);
          }
        }
      }

      // last node
      base_point = poly[poly.Count - 1];
      result_point = base_point + scale * values[poly.Count - 2] * normals[poly.Count - 2];
      resultMesh.AddVertex(result_point);
      resultMesh.AddVertex(base_point);
      c = values[poly.Count - 2] > 0 ? color_pos : color_neg;
      resultMesh.AddVertexColor(c);
      resultMesh.AddVertexColor(c);

      var vrtIndex = resultMesh.Vertices.Count;
      // only if *no* value is equal to zero clear
      if (values[poly.Count - 2] != 0)
        resultMesh.AddFace(vrtIndex - 4, vrtIndex - 3, vrtIndex - 1, vrtIndex - 2);

      if (resultMesh.Vertices.Count != 0)
      {
        resultMesh.ComputeNormals();
        resultMesh.Compact();
      }

      return resultMesh;
    }

    #endregion

    #region Smooth methods element based

    /// <summary>
    /// values hold one entry per segment. Each interior point takes the mean of its two
    /// neighbouring segment values and is offset along the unitized sum of their normals; the end
    /// points use their end segment's own value and normal. Example: values [2,-4] on three points
    /// give offsets 2, -1 and -4 times scale.
    /// </summary>
    private PolyLine3 DrawSmoothCurve_ElementBased(PolyLine3 poly, List<Vector3> normals, List<double> values, double scale)
    {
      var resultPoly = new PolyLine3();
      Point3 basePoint = poly[0];
      Point3 resultPoint;
      double value = values[0];
      double oldValue;
      Vector3 normal = normals[0];
      resultPoint = basePoint + scale * value * normal;
      resultPoly.Add(resultPoint);
      // first side of poly
      for (int i = 1; i < poly.Count - 1; i++)
      {
        basePoint = poly[i];
        normal = (normals[i] + normals[i - 1]).Unitized;
        oldValue = value;
        value = 0.5 * (values[i] + values[i - 1]);
        resultPoint = basePoint + scale * value * normal;
        var oldBasePoint = poly[i - 1];
        DrawNextPoint(ref resultPoly, oldValue, value, oldBasePoint, basePoint, resultPoint);
      }

      basePoint = poly[poly.Count - 1];
      oldValue = value;
      value = values[poly.Count - 2];
      normal = normals[poly.Count - 2];
      resultPoint = basePoint + scale * value * normal;
      var preLastPoint = poly[poly.Count - 2];
      DrawNextPoint(ref resultPoly, oldValue, value, preLastPoint, basePoint, resultPoint);

      return resultPoly;
    }

    /// <summary>
    /// Uses the same point values and normals as DrawSmoothCurve_ElementBased. The first
    /// result/base vertex pair set here is what DrawNextEdge expects as the last two vertices
    /// before each call.
    /// </summary>
    private Mesh3 DrawSmoothMesh_ElementBased(PolyLine3 poly, List<Vector3> normals, List<double> values, double scale,
      Color color_pos, Color color_neg)
    {
      var resultMesh = new Mesh3();
      Point3 basePoint = poly[0];
      Point3 resultPoint;
      double value = values[0];
      double oldValue;
      Vector3 normal = normals[0];
      resultPoint = basePoint + scale * value * normal;
      resultMesh.AddVertex(resultPoint);
      resultMesh.AddVertex(basePoint);
      var c = value > 0 ? color_pos : color_neg;
      resultMesh.AddVertexColor(c);
      resultMesh.AddVertexColor(c);
      // first side of poly
      for (int i = 1; i < poly.Count - 1; i++)
      {
        //draw two points at every node of poly
        basePoint = poly[i];
        normal = (normals[i] + normals[i - 1]).Unitized;
        oldValue = value;
        value = 0.5 * (values[i] + values[i - 1]);
        resultPoint = basePoint + scale * value * normal;
        var oldBasePoint = poly[i - 1];
        DrawNextEdge(ref resultMesh, oldValue, value, oldBasePoint, basePoint, resultPoint, color_pos, color_neg);
      }

      basePoint = poly[poly.Count - 1];
      oldValue = value;
      value = values[poly.Count - 2];
      normal = normals[poly.Count - 2];
      resultPoint = basePoint + scale * value * normal;
      var preLastPoint = poly[poly.Count - 2];
      DrawNextEdge(ref resultMesh, oldValue, value, preLastPoint, basePoint, resultPoint, color_pos, color_neg);

      if (resultMesh.Vertices.Count != 0)
      {
        resultMesh.ComputeNormals();
        resultMesh.Compact();
      }

      return resultMesh;
    }

    /// <summary>
    /// Appends end_point. If the two values have opposite signs, it first adds the point on the
    /// base segment where the linearly interpolated value is zero. Example: old 2 and new -1 give
    /// ps = 2/(2+1) = 2/3, a point two thirds of the way from old_base_point to base_point. A zero
    /// on either side makes the product zero, so no crossing is added.
    /// </summary>
    private void DrawNextPoint(ref PolyLine3 curve, double old_value, double new_value, Point3 old_base_point,
      Point3 base_point, Point3 end_point)
    {
      //if values are singns apart search for null
      //draw intermediate result
      //one sign change from old to now
      if (old_value * new_value < 0)
      {
        double ps = old_value / (old_value - new_value);

        Point3 intermediate_base_point = ps * base_point + (1 - ps) * old_base_point;
        curve.Add(intermediate_base_point);
      }

      curve.Add(end_point);
    }

    /// <summary>
    /// Extends the band mesh by one step, relying on the last two vertices being the previous
    /// result and base point, and leaves the new result/base pair last for the next call. A
    /// triangle is used where one side of the step has no width, a quad otherwise.
    /// </summary>
    private void DrawNextEdge(ref Mesh3 mesh, double old_value, double new_value, Point3 old_base_point,
      Point3 base_point, Point3 end_point, Color color_pos, Color color_neg)
    {
      Color c;
      //if values are singns apart search for null
      //draw intermediate result
      //one sign change from old to now
      if (old_value * new_value < 0)
      {
        // This is the same zero crossing as in DrawNextPoint. The triangle of previous result,
        // crossing and previous base closes the part with the old sign, and setting old_value to 0
        // makes the rest of the step start from the crossing.
        double ps = old_value / (old_value - new_value);
        Point3 intermediate_base_point = ps * base_point + (1 - ps) * old_base_point;
        mesh.AddVertex(intermediate_base_point);
        c = new_value > 0 ? color_pos : color_neg;
        mesh.AddVertexColor(c);
        int vertIndex = mesh.Vertices.Count;
        mesh.AddFace(vertIndex - 3, vertIndex - 1, vertIndex - 2);
        old_value = 0;
      }

      mesh.AddVertex(end_point);
      mesh.AddVertex(base_point);
      c = new_value > 0 ? color_pos : color_neg;
      mesh.AddVertexColor(c);
      mesh.AddVertexColor(c);
      int vrtIndex = mesh.Vertices.Count;

      // With old_value 0 the previous band edge has no width, so a triangle from the crossing or
      // previous base to the new base and result is enough, and none is drawn if the new value is
      // also 0. A new value of 0 likewise leaves only a triangle back to the previous result.
      if (old_value == 0)
      {
        if (new_value != 0)
          mesh.AddFace(vrtIndex - 3, vrtIndex - 1, vrtIndex - 2);
      }
      else
      {
        if (new_value == 0)
          mesh.AddFace(vrtIndex - 4, vrtIndex - 3, vrtIndex - 1);
        else
          mesh.AddFace(vrtIndex - 4, vrtIndex - 3, vrtIndex - 1, vrtIndex - 2);
      }
    }

    #endregion

    #region Smooth methods vertex based
    /// <summary>
    /// Here values hold one entry per polyline point, so poly.Count values are needed and used
    /// directly. normals are still per segment: they are averaged at interior points, and the last
    /// point uses the last segment's normal.
    /// </summary>
    private PolyLine3 DrawSmoothCurve_VertexBased(PolyLine3 poly, List<Vector3> normals, List<double> values, double scale)
    {
      var resultPoly = new PolyLine3();
      Point3 basePoint = poly[0];
      Point3 resultPoint;
      double value = values[0];
      double oldValue;
      Vector3 normal = normals[0];
      resultPoint = basePoint + scale * value * normal;
      resultPoly.Add(resultPoint);
      // first side of poly
      for (int i = 1; i < poly.Count - 1; i++)
      {
        basePoint = poly[i];
        normal = (normals[i] + normals[i - 1]).Unitized;
        oldValue = value;
        value = values[i];
        resultPoint = basePoint + scale * value * normal;
        var oldBasePoint = poly[i - 1];
        DrawNextPoint(ref resultPoly, oldValue, value, oldBasePoint, basePoint, resultPoint);
      }

      basePoint = poly[poly.Count - 1];
      oldValue = value;
      value = values[poly.Count - 1];
      normal = normals[poly.Count - 2];
      resultPoint = basePoint + scale * value * normal;
      var preLastPoint = poly[poly.Count - 2];
      DrawNextPoint(ref resultPoly, oldValue, value, preLastPoint, basePoint, resultPoint);

      return resultPoly;
    }

    /// <summary>
    /// Vertex-based counterpart of DrawSmoothMesh_ElementBased: point values come straight from
    /// values, with the same normals and the same band building in DrawNextEdge.
    /// </summary>
    private Mesh3 DrawSmoothMesh_VertexBased(PolyLine3 poly, List<Vector3> normals, List<double> values, double scale,
      Color color_pos, Color color_neg)
    {
      var resultMesh = new Mesh3();
      Point3 basePoint = poly[0];
      Point3 resultPoint;
      double value = values[0];
      double oldValue;
      Vector3 normal = normals[0];
      resultPoint = basePoint + scale * value * normal;
      resultMesh.AddVertex(resultPoint);
      resultMesh.AddVertex(basePoint);
      var c = value > 0 ? color_pos : color_neg;
      resultMesh.AddVertexColor(c);
      resultMesh.AddVertexColor(c);
      // first side of poly
      for (int i = 1; i < poly.Count - 1; i++)
      {
        //draw two points at every node of poly
        basePoint = poly[i];
        normal = (normals[i] + normals[i - 1]).Unitized;
        oldValue = value;
        value = values[i];
        resultPoint = basePoint + scale * value * normal;
        var oldBasePoint = poly[i - 1];
        DrawNextEdge(ref resultMesh, oldValue, value, oldBasePoint, basePoint, resultPoint, color_pos, color_neg);
      }

      basePoint = poly[poly.Count - 1];
      oldValue = value;
      value = values[poly.Count - 1];
      normal = normals[poly.Count - 2];
      resultPoint = basePoint + scale * value * normal;
      var preLastPoint = poly[poly.Count - 2];
      DrawNextEdge(ref resultMesh, oldValue, value, preLastPoint, basePoint, resultPoint, color_pos, color_neg);

      if (resultMesh.Vertices.Count != 0)
      {
        resultMesh.ComputeNormals();
        resultMesh.Compact();
      }

      return resultMesh;
    }
    #endregion
  }
}
