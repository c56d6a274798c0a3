/*
 * Turns the path of a section polyline across a shell mesh into result values at its points or
 * segments, with one strategy class per result type behind a shared GetResults signature. Each
 * GetResults first checks that the polylines and crossed-face lists pair up. It then calls
 * GetInfo, which copies the mesh, model and load case name from the info object into protected
 * fields that the loops read. Results are gathered per sub-polyline, then per load case index from
 * _model.lc_combinator, then per point or segment, and are returned keyed by result kind. The
 * displacement strategy interpolates nodal vectors inside each face, and the force strategy
 * rotates element resultants onto the segment direction.
 */
using System;
using System.Collections.Generic;
using Quadaria.Geometry;
using Quadaria.Loads.Combinations;
using Quadaria.Models;
using Quadaria.Results;
using Quadaria.Utilities;
using feb;
using Model = Quadaria.Models.Model;

namespace Quadaria.Results.ShellSection
{
  /// <summary>
  /// Declares the different strategies to retrieve a type of result.
  /// It allows to unify the interface used to retrieve all types of result from a cross section selection.
  /// </summary>
  public abstract class RetrieverStrategy
  {
    /// <summary>
    /// Set only by GetInfo and read by the GetResults loops, so GetInfo must run before they are
    /// used; each call overwrites them.
    /// </summary>
    protected Model _model;
    protected ShellMesh _meshGroup;
    protected string _lcName;

    /// <summary>
    /// Returns, for each result kind, lists nested as [sub-polyline][load case index][value], where
    /// subCrossedFaces[i] holds one face index per segment of subPolylines[i].
    /// </summary>
    public abstract Dictionary<ShellSecResult, List<List<List<double>>>> GetResults(List<PolyLine3> subPolylines,
      List<List<int>> subCrossedFaces, RetrieverInfo info);

    protected RetrieverStrategy() {}

    /// <summary>
    /// Throws on a null info, then calls info.IsValid before copying the mesh, model and load case
    /// name into the shared fields.
    /// </summary>
    protected virtual void GetInfo(RetrieverInfo info)
    {
      if (info == null)
      {
        throw new Exception(string.Format("{0} was not able to get info from {1}.", GetType(), typeof(RetrieverInfo)));
      }

      info.IsValid();

      _meshGroup = info.MeshGroup;
      _model = info.Model;
      _lcName = info.LcName;
    }
  }

  /// <summary>
  /// It is the concrete Strategy8 of the Strategy. 
  /// Strategy8 wants to retrieve a displacement result.
  /// </summary>
  public class RetrieverStrategy_Displacement : RetrieverStrategy
  {
    /// <summary>
    /// Multiplies every interpolated displacement component, so the length computed from them is
    /// also in the converted unit.
    /// </summary>
    private readonly double _lengthConversionFak;

    public RetrieverStrategy_Displacement(double lengthConversionFak)
    {
      _lengthConversionFak = lengthConversionFak;
    }

    /// <summary>
    /// Being private, it leaves the factor-taking constructor as the only public way to build this
    /// strategy.
    /// </summary>
    private RetrieverStrategy_Displacement() { }

    public override Dictionary<ShellSecResult, List<List<List<double>>>> GetResults(List<PolyLine3> subPolylines, List<List<int>> subCrossedFaces,
      RetrieverInfo info)
    {
      // Both list checks run before GetInfo, so a failure here leaves the shared fields from any
      // earlier call untouched.
      if (subCrossedFaces == null || subPolylines == null)
      {
        throw new Exception("There are no calculated results for crossed faces or polylines.");
      }

      if (subCrossedFaces.Count != subPolylines.Count)
      {
        throw new Exception("The number of cut faces lists is not equal to the number of polylines");
      }

      GetInfo(info);

      // Runs after GetInfo because _model is only set there; without calculated displacements
      // there are no nodal results to interpolate.
      if (_model.febmodel == null || !_model.febmodel.displacementsReady())
      {
        throw new Exception("There are no calculated results available for the model. Did you forget to calculate the model?");
      }
      
      // One outer list per result kind; each gets one entry per sub-polyline, holding one list per
      // load case index with one value per polyline point.
      List<List<List<double>>> results_x = new List<List<List<double>>>();
      List<List<List<double>>> results_y = new List<List<List<double>>>();
      List<List<List<double>>> results_z = new List<List<List<double>>>();
      List<List<List<double>>> results_length = new List<List<List<double>>>();

      for (int i = 0; i < subPolylines.Count; i++)
      {
        PolyLine3 currPolyline = subPolylines[i];
        List<int> currCrossedFaces = subCrossedFaces[i];
        // Each segment between consecutive points needs exactly one crossed face, e.g. 5 points
        // need 4 face indexes; a mismatch throws midway and the results gathered so far are lost.
        if (currCrossedFaces.Count != currPolyline.Count - 1)
        {
          throw new Exception("The number of cut faces is not equal to the number of segments inside the polyline");
        }

        List<List<double>> subpoly_results_x = new List<List<double>>();
        List<List<double>> subpoly_results_y = new List<List<double>>();
        List<List<double>> subpoly_results_z = new List<List<double>>();
        List<List<double>> subpoly_results_length = new List<List<double>>();

        // BC
        foreach (int lc_index in _model.lc_combinator.lc_inds(_lcName))
        {
          List<double> bc_results_x = new List<double>();
          List<double> bc_results_y = new List<double>();
          List<double> bc_results_z = new List<double>();
          List<double> bc_results_length = new List<double>();

          // get lc result
          LCSuperPosition lc = new LCSuperPosition(lc_index, _model);
          // The factors for this load case index scale the solved results, and res holds one
          // displacement vector per mesh vertex, read below by vertex index.
          VectReal factors = lc.lcFactors(_model, 1);
          VectVec3d res = _meshGroup.nodalVectorResult(_model.febmodel, SurfaceResultTag.disp, factors);

          // Values are per point, so each list gets Count entries, one more than the per-segment
          // lists of the force strategy.
          for (int n = 0; n < currPolyline.Count; n++)
          {
            Vector3 point = new Vector3(currPolyline[n]);

            int faceIndex; // use previous point "face" as projection
            // Point n ends segment n-1, so it lies in face n-1; the first point has no earlier
            // segment and takes face 0. With 4 points and faces [7, 8, 9], the points use faces 7,
            // 7, 8, 9.
            if (n == 0)
            {
              faceIndex = currCrossedFaces[0];
            }
            else
            {
              faceIndex = currCrossedFaces[n - 1];
            }

            // Only the first three vertices are read below, so faces are handled as triangles;
            // positions and results are filled in the same vertex order so their indexes match.
            List<Vector3> vertexPos = new List<Vector3>(3);
            List<Vector3> vertexResult = new List<Vector3>(3);
            foreach (int faceVertexIndex in _meshGroup.vertexIndexesOfFace(faceIndex))
            {
              vertexPos.Add(ToSynoRo.Convert(_meshGroup.vertex(faceVertexIndex).pos()));
              vertexResult.Add(ToSynoRo.Convert(res[faceVertexIndex]));
            }

            List<double> barCoord;
            // Throws if the point lies outside the chosen face by more than the area tolerance.
            GetBaricentricCoord(point, vertexPos, out barCoord);

            // Each component is the area-weighted sum of the three vertex values, then converted;
            // e.g. coordinates (0.5, 0.25, 0.25) with X values 2, 4, 0 give 2 before conversion.
            double currResult_x = (barCoord[0] * vertexResult[0].X + barCoord[1] * vertexResult[1].X + barCoord[2] * vertexResult[2].X) *
                                  _lengthConversionFak;
            double currResult_y = (barCoord[0] * vertexResult[0].Y + barCoord[1] * vertexResult[1].Y + barCoord[2] * vertexResult[2].Y) *
                                  _lengthConversionFak;
            double currResult_z = (barCoord[0] * vertexResult[0].Z + barCoord[1] * vertexResult[1].Z + barCoord[2] * vertexResult[2].Z) *
                                  _lengthConversionFak;
            // The magnitude comes from the already converted components, so no second conversion
            // is applied.
            double currResult_length = Math.Sqrt(currResult_x * currResult_x + currResult_y * currResult_y +
                                                 currResult_z * currResult_z);

            bc_results_x.Add(currResult_x);
            bc_results_y.Add(currResult_y);
            bc_results_z.Add(currResult_z);
            bc_results_length.Add(currResult_length);
          }

          subpoly_results_x.Add(bc_results_x);
          subpoly_results_y.Add(bc_results_y);
          subpoly_results_z.Add(bc_results_z);
          subpoly_results_length.Add(bc_results_length);
        }

        results_x.Add(subpoly_results_x);
        results_y.Add(subpoly_results_y);
        results_z.Add(subpoly_results_z);
        results_length.Add(subpoly_results_length);
      }

      // The four entries share the same nesting and sizes, so index [i][lc][n] refers to the same
      // point in each of them.
      return new Dictionary<ShellSecResult, List<List<List<double>>>>
      {
        { ShellSecResult.X, results_x },
        { ShellSecResult.Y, results_y },
        { ShellSecResult.Z, results_z },
        { ShellSecResult.DispLen, results_length }
      };
    }

    /// <summary>
    /// Given the point position and the triangle vertices calculates the baricentric coordinates of the point.
    /// These baricentric coordinates can be applied to the vertex results in order to get the result in the given point.
    /// Throws if the point lies outside the triangle.
    /// </summary>
    private static void GetBaricentricCoord(Vector3 pt,
      List<Vector3> vtcs, out List<double> bar_coord)
    {
      // Edge vectors run around the triangle and point vectors run from each vertex to pt; half
      // the length of the ^ product of two vectors is the area of the triangle they span.
      Vector3 v1v2 = vtcs[1] - vtcs[0];
      Vector3 v2v3 = vtcs[2] - vtcs[1];
      Vector3 v3v1 = vtcs[0] - vtcs[2];

      Vector3 v1p = pt - vtcs[0];
      Vector3 v2p = pt - vtcs[1];
      Vector3 v3p = pt - vtcs[2];

      // The face area uses two consecutive edges. Each sub-area pairs one edge with the vector
      // from that edge's start to pt, which gives the triangle opposite the remaining vertex.
      double sumTriAreas = 0.5 * (v1v2 ^ v2v3).Length;
      
      double v1v2AreaP = 0.5 * (v1v2 ^ v1p).Length;
      double v2v3AreaP = 0.5 * (v2v3 ^ v2p).Length;
      double v3v1AreaP = 0.5 * (v3v1 ^ v3p).Length;

      // For a point outside, the sub-areas add up to more than the face, and a gap above 1e-12
      // rejects it. The limit grows with the face area once that exceeds 1, so it follows the model scale.
      if (Math.Abs(sumTriAreas - v2v3AreaP - v3v1AreaP - v1v2AreaP) > 1e-12 * Math.Max(1.0, sumTriAreas))
      {
        throw new Exception("Points ");
      }

      // Each coordinate is the sub-area opposite its vertex divided by the face area; v2v3AreaP
      // does not touch vertex 0, so it weights vertex 0. At the centroid all three are 1/3, and
      // the three sum to 1 when the check above passes.
      bar_coord = new List<double>(3);
      bar_coord.Add(v2v3AreaP / sumTriAreas);
      bar_coord.Add(v3v1AreaP / sumTriAreas);
      bar_coord.Add(v1v2AreaP / sumTriAreas);
    }
  }

  /// <summary>
  /// It is the concrete Strategy8 of the Strategy. 
  /// Strategy8 wants to retrieve a Force result.
  /// </summary>
  public class RetrieverStrategy_Force : RetrieverStrategy
  {
    /// <summary>
    /// The force factor scales the N and V resultants; the moment factor scales M.
    /// </summary>
    private readonly double _conversionFakForce;
    private readonly double _conversionFakMoment;

    public RetrieverStrategy_Force(double conversionFakForce, double conversionFakMoment)
    {
      _conversionFakForce = conversionFakForce;
      _conversionFakMoment = conversionFakMoment;
    }

    /// <summary>
    /// Being private, it leaves the two-factor constructor as the only public way to build this
    /// strategy.
    /// </summary>
    private RetrieverStrategy_Force() {}

    public override Dictionary<ShellSecResult, List<List<List<double>>>> GetResults(
      List<PolyLine3> subPolylines, List<List<int>> subCrossedFaces, RetrieverInfo info)
    {
      if (subCrossedFaces == null || subPolylines == null)
      {
        throw new Exception("There are no calculated results for crossed faces or polylines.");
      }

      if (subCrossedFaces.Count != subPolylines.Count)
      {
        throw new Exception("The number of cut faces lists is not equal to the number of polylines");
      }

      GetInfo(info);

      if (_model.febmodel == null || !_model.febmodel.displacementsReady())
      {
        throw new Exception(
          "There are no calculated results available for the model. Did you forget to calculate the model?");
      }
      
      // Eight outer lists, one per resultant kind, each filled as [sub-polyline][load case
      // index][segment].
      List<List<List<double>>> results_nx = new List<List<List<double>>>();
      List<List<List<double>>> results_ny = new List<List<List<double>>>();
      List<List<List<double>>> results_nxy = new List<List<List<double>>>();
      List<List<List<double>>> results_mx = new List<List<List<double>>>();
      List<List<List<double>>> results_my = new List<List<List<double>>>();
      List<List<List<double>>> results_mxy = new List<List<List<double>>>();
      List<List<List<double>>> results_qx = new List<List<List<double>>>();
      List<List<List<double>>> results_qy = new List<List<List<double>>>();

      for (int i = 0; i < subPolylines.Count; i++)
      {
        PolyLine3 currPolyline = subPolylines[i];
        List<int> currCrossedFaces = subCrossedFaces[i];
        // Same pairing rule as in the displacement strategy, but here one value is produced per
        // segment rather than per point.
        if (currCrossedFaces.Count != currPolyline.Count - 1)
        {
          throw new Exception("The number of cut faces is not equal to the number of segments inside the polyline");
        }

        List<List<double>> bpoly_results_nx = new List<List<double>>();
        List<List<double>> bpoly_results_ny = new List<List<double>>();
        List<List<double>> bpoly_results_nxy = new List<List<double>>();
        List<List<double>> bpoly_results_mx = new List<List<double>>();
        List<List<double>> bpoly_results_my = new List<List<double>>();
        List<List<double>> bpoly_results_mxy = new List<List<double>>();
        List<List<double>> bpoly_results_qx = new List<List<double>>();
        List<List<double>> bpoly_results_qy = new List<List<double>>();

        foreach (int lc_index in _model.lc_combinator.lc_inds(_lcName))
        {
          List<double> lc_results_nx = new List<double>();
          List<double> lc_results_ny = new List<double>();
          List<double> lc_results_nxy = new List<double>();
          List<double> lc_results_mx = new List<double>();
          List<double> lc_results_my = new List<double>();
          List<double> lc_results_mxy = new List<double>();
          List<double> lc_results_qx = new List<double>();
          List<double> lc_results_qy = new List<double>();
          
          // get lc results
          LCSuperPosition lc = new LCSuperPosition(lc_index, _model);
          VectReal factors = lc.lcFactors(_model, 1);
          // One resultant set per mesh element, read below by face index.
          VectSurface3DResultants elementResultants = _meshGroup.elementResultants(_model.febmodel, factors);
          
          // One value per crossed face, that is, per segment n of the polyline.
          for (int n = 0; n < currCrossedFaces.Count; n++)
          {
            int faceIndex = currCrossedFaces[n];
            Vector3 local_x = ToSynoRo.Convert(_meshGroup.elem(faceIndex).coosys().axis(0));
            Vector3 local_z = ToSynoRo.Convert(_meshGroup.elem(faceIndex).coosys().axis(2));
            // The direction of segment n, or of the next segment longer than info.Tol when segment
            // n is too short, sets the section axis for this face.
            Vector3 z_dir = FindFirstNonZeroLengthSegment(currPolyline, n, info.Tol);

            // Unitizing keeps vector lengths from skewing the two atan2 arguments differently;
            // local_z appears only in the first one.
            local_x.Unitize();
            local_z.Unitize();
            z_dir.Unitize();

            // get rotation angle
            double alpha = Math.Atan2(local_z * (local_x ^ z_dir), local_x * z_dir);
            // The atan2 of the local_z component of local_x ^ z_dir over local_x * z_dir is the
            // signed angle from local_x to the segment about local_z, in (-π, π]. Negative values
            // and 0 are shifted by 2π into (0, 2π], which leaves sine and cosine unchanged; e.g.
            // -π/2 is stored as 3π/2.
            alpha = alpha > 0 ? alpha : 2 * Math.PI + alpha;

            double sin_alpha = Math.Sin(alpha);
            double cos_alpha = Math.Cos(alpha);

            // get curr result

            // N
            Vec3d nLocal = elementResultants[faceIndex].N();
            // The three local components are scaled to the output unit, then passed to
            // RotateTensor in x, y, z order as a11, a22, a12.
            nLocal.scale(_conversionFakForce);
            RotateTensor(sin_alpha, cos_alpha, nLocal.x(), nLocal.y(), nLocal.z(), out double nx, out double ny,
              out double nxy);

            // M
            Vec3d mLocal = elementResultants[faceIndex].M();
            // Moments use their own conversion factor and are rotated the same way as N.
            mLocal.scale(_conversionFakMoment);
            RotateTensor(sin_alpha, cos_alpha, mLocal.x(), mLocal.y(), mLocal.z(), out double mx, out double my,
              out double mxy);

            // Q
            Vec3d qLocal = elementResultants[faceIndex].V();
            // Shear has two in-plane components and is rotated as a vector rather than as a
            // tensor.
            qLocal.scale(_conversionFakForce);

            // Components on the rotated axes; with alpha = π/2, qx takes the local y value and qy
            // takes the negated local x value.
            double qx = qLocal.x() * cos_alpha + qLocal.y() * sin_alpha;
            double qy = qLocal.x() * (-sin_alpha) + qLocal.y() * cos_alpha;
            
            lc_results_nx.Add(nx);
            lc_results_ny.Add(ny);
            lc_results_nxy.Add(nxy);
            lc_results_mx.Add(mx);
            lc_results_my.Add(my);
            lc_results_mxy.Add(mxy);
            lc_results_qx.Add(qx);
            lc_results_qy.Add(qy);
          }

          bpoly_results_nx.Add(lc_results_nx);
          bpoly_results_ny.Add(lc_results_ny);
          bpoly_results_nxy.Add(lc_results_nxy);
          bpoly_results_mx.Add(lc_results_mx);
          bpoly_results_my.Add(lc_results_my);
          bpoly_results_mxy.Add(lc_results_mxy);
          bpoly_results_qx.Add(lc_results_qx);
          bpoly_results_qy.Add(lc_results_qy);
        }

        results_nx.Add(bpoly_results_nx);
        results_ny.Add(bpoly_results_ny);
        results_nxy.Add(bpoly_results_nxy);
        results_mx.Add(bpoly_results_mx);
        results_my.Add(bpoly_results_my);
        results_mxy.Add(bpoly_results_mxy);
        results_qx.Add(bpoly_results_qx);
        results_qy.Add(bpoly_results_qy);
      }

      // The rotated x axis follows the segment, so its values are filed under the t names, the
      // rotated y values under n, and the mixed values under tn.
      return new Dictionary<ShellSecResult, List<List<List<double>>>>
        {
          { ShellSecResult.N_tt, results_nx },
          { ShellSecResult.N_nn, results_ny },
          { ShellSecResult.N_tn, results_nxy },
          { ShellSecResult.M_tt, results_mx },
          { ShellSecResult.M_nn, results_my },
          { ShellSecResult.M_tn, results_mxy },
          { ShellSecResult.V_t, results_qx },
          { ShellSecResult.V_n, results_qy }
        };
    }

    /// <summary>
    /// Rotates an in-plane tensor given by three components by alpha: b11 = a11 cos² + 2 a12 sin
    /// cos + a22 sin², b22 = a11 sin² − 2 a12 sin cos + a22 cos², and b12 = (a22 − a11) sin cos +
    /// a12 (cos² − sin²). At alpha = π/2 it swaps a11 and a22 and negates a12.
    /// </summary>
    void RotateTensor(double sin, double cos, double a11, double a22, double a12, out double b11, out double b22, out double b12)
    {
      b11 = cos * ( a12 * sin + a11 * cos) + sin * ( a22 * sin + a12 * cos);
      b12 = cos * (a22 * sin + a12 * cos) - sin * ( a12 * sin + a11 * cos);
      b22 = cos * (a22 * cos - a12 * sin) - sin * (a12 * cos - a11 * sin);
    }
    
    /// <summary>
    /// Scans segments from index i towards the end and returns the first one longer than tolerance,
    /// not normalized; e.g. if segment i has length 0 and segment i+1 has length 2, it returns
    /// segment i+1.
    /// </summary>
    private Vector3 FindFirstNonZeroLengthSegment(PolyLine3 polyline, int i, double tolerance)
    {
      for (int n = i; n < polyline.Count - 1; n++)
      {
        Vector3 segment = polyline[n + 1] - polyline[n];
        if (segment.Length > tolerance)
        {
          return segment;
        }
      } 

      // Reached when segment i and every later segment are no longer than tolerance, or when i is
      // already past the last segment.
      throw new Exception("It was not possible to find a valid segment.");
    }

  }
}
