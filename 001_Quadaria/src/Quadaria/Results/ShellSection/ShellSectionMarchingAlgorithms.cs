using feb;
using System;
using System.Collections.Generic;
using System.Linq;
using Quadaria.Geometry;

namespace Quadaria.Results.ShellSection
{
  /// <summary>
  /// Marches a user polyline, projected along a direction, across a triangle shell mesh and returns
  /// the section polylines with the faces each one crosses.
  /// </summary>
  public static class ShellSectionMarchingAlgorithms
  {
    #region Methods

    /// <summary>
    /// Samples the line at parameters 1/2, then 1/4 and 3/4, then 1/8, 3/8, 5/8 and 7/8, and so on,
    /// so each pass halves the spacing. It stops at the first point whose ray hits the mesh. It
    /// gives up once the step falls to info.Delta or below.
    /// </summary>
    public static bool FindStartingPointOnSegment(Line3 line, MarchingInfo info, out Point3 pointOnLine, out RayMeshIntersection rayMeshIntersection)
    {
      // On failure pointOnLine stays NaN and rayMeshIntersection is null, so callers must test the
      // return value or the intersection.
      pointOnLine = new Point3(Double.NaN, Double.NaN, Double.NaN);
      int iteration = 0;
      double parameter = 0.5;
      while (parameter > info.Delta)
      {
        double p = parameter;
        while (p < 1)
        {
          Point3 point = (1 - p) * line.PointAtStart + p * line.PointAtEnd;
          rayMeshIntersection = RayAABBTreeIntersections(point, info.ProjectionVector, info.AABBTree);
          if (rayMeshIntersection != null)
          {
            pointOnLine = point;
            return true;
          }

          // Stepping by twice the current parameter visits only odd multiples of it, so points
          // already tested at coarser levels are not tested again.
          p += 2 * parameter;
          iteration++;
        }
        parameter /= 2;
      }
      rayMeshIntersection = null;
      return false;
    }

    /// <summary>
    /// Each loop pass takes the complement of the last sub-polyline and extends it. A run whose
    /// vertices hit the mesh is marched with MarchOnSubpolyline. A run with no vertex hits is
    /// handed to MarchOnSubpolyline_EmptyIntersection, which only yields a section if some interior
    /// point of the segment projects onto the mesh.
    /// </summary>
    public static void MarchingAlgorithm(MarchingInfo marchingInfo, out List<PolyLine3> all_polylines, out List<List<int>> all_crossed_faces)
    {
      all_polylines = new List<PolyLine3>();
      all_crossed_faces = new List<List<int>>();

      bool marchDone = false;
      // A polyline with n points has n-1 segments, and each pass covers at least one of them, so
      // more passes than that means the march is not advancing.
      int sequential_polyline_seg = marchingInfo.GetInputPolylineCount() - 1;
      int internal_counter = 0; // Internal counter to avoid endless loop..

      SubPolyline3 subPoly = InitializeSubpoly(marchingInfo);
      SubPolyVerticesIntersection subPolyVerticesIntersections = InitialSubPolyVerticesIntersectionFactory(marchingInfo, subPoly);

      while (!marchDone)
      {
        // The subpoly starts as the single point 0. For a one-point polyline this exits at once
        // with empty lists.
        if (subPoly.IsLastPointEqualPolylineEnd())
        {
          break;
        }

        // Internal counter to avoid endless loop.
        internal_counter++;
        if (internal_counter > sequential_polyline_seg)
          throw new Exception("The number of subpoly for marching exceed the number of polyline segment");

        FindNextSubPoly(marchingInfo, ref subPoly, ref subPolyVerticesIntersections);

        CrossedSection insertionResult;
        if (subPolyVerticesIntersections.IsEmpty())
        {
          insertionResult = MarchOnSubpolyline_EmptyIntersection(subPoly, marchingInfo);
        }
        else
        {
          insertionResult = MarchOnSubpolyline(subPoly, subPolyVerticesIntersections, marchingInfo);
        }

        // A null result means this run never met the mesh. Marching still moves on to the next run
        // unless the polyline end has been reached.
        if (insertionResult == null)
        {
          if (subPoly.IsLastPointEqualPolylineEnd())
          {
            marchDone = true;
          }
        }
        else
        {
          all_polylines.Add(insertionResult.Polyline);
          all_crossed_faces.Add(insertionResult.FaceIndexes);
          if (subPoly.IsLastPointEqualPolylineEnd())
          {
            marchDone = true;
          }
        }
      }
      return;
    }

    /// <summary>
    /// The edge is parametrised as (1-d)*v1 + d*v2, and d is where it meets the plane. For example,
    /// with v1 at distance 1 above the plane and v2 at distance 3 below it, d = 1/4 and the code
    /// returns 3. The end tests are checked before the interior case, so a hit within tol of a
    /// vertex snaps to that vertex.
    /// </summary>
    public static int PlaneEdgeIntersection(Vector3 v1, Vector3 v2, Vector3 plane_normal, Vector3 point_on_plane, double tol, out Vector3 x)
    {
      // Returns +3 (3 seen as the sign +) if intersection interior to the edge is found.
      // Returns +2 if v2 belongs to the plane.
      // Returns +1 if v1 belongs to the plane.
      // Returns -2 if the edge is parallel to the plane.
      // Returns -3 if the plane intersection is not on the edge
      // In all case returns x as the intersection point, that may be external to the edge.
      // Tol band defining numerical inaccuracy for determining if a point is on the plane.

      x = new Vector3(Double.NaN, Double.NaN, Double.NaN);
      if (Math.Abs(plane_normal * (v1 - v2)) < tol)
      {  // Edge is parallel to plane. 
        return -2;
      }

      // Calculates line parameter.
      double d = plane_normal * (v1 - point_on_plane) / (plane_normal * (v1 - v2));
      // When d is outside [-tol, 1+tol], x is still set to the extrapolated point even though the
      // result is -3.
      if ((d < -tol) || (d > 1 + tol))
      {
        x = (1 - d) * v1 + d * v2;
        return -3;
      }
      if ((d > -tol) & (d < tol))
      {
        x = v1;
        return 1;
      }
      if ((d > 1 - tol) & (d < 1 + tol))
      {
        x = v2;
        return 2;
      }
      x = (1 - d) * v1 + d * v2;
      return 3;
    }

    /// <summary>
    /// The ray is stood in for by a segment about 1.7e100 units long, so the AABB tree's segment
    /// query acts as a one-sided ray from point along dir.
    /// </summary>
    public static RayMeshIntersection RayAABBTreeIntersections(Point3 point, Vector3 dir, AABBTree aabb_tree)
    {
      // Returns null if the mesh is not cut by the ray.
      // Otherwise returns the points on the mesh where the ray intercepts the mesh,
      // keyed by the indexes of the faces that have nonnull intersection with the ray.
      double s = 1.7e100;
      Vec3d vpoint1 = new Vec3d(point.X, point.Y, point.Z);
      Vec3d vpoint2 = new Vec3d(point.X + s * dir.X, point.Y + s * dir.Y, point.Z + s * dir.Z);
      Seg3d xVec = new Seg3d(vpoint1, vpoint2);

      // Vectors of points and integer indexes of faces with non-null intersection with xVec
      VectVec3dpoi pps = new VectVec3dpoi();
      VectIndexes fis = new VectIndexes();
      aabb_tree.intersect(xVec, pps, fis);

      // No intersection
      if (pps.Count == 0)
        return null;
      // If any face or point conversion fails, no partial result is returned; the method returns
      // null, the same as when there is no hit.
      try
      {
        var rayMeshIntersections = new RayMeshIntersection();
        for (int j = 0; j < pps.Count(); j++)
        {
          // A face hit twice keeps a single entry under its index, and a duplicate index raises an
          // exception here, which the catch turns into null.
          rayMeshIntersections.Add(fis[j], new Point3(pps[j]));
        }
        return rayMeshIntersections;
      }
      catch (Exception)
      {
        return null;
      }
    }

    /** AUXILIARY METHODS **/

    private static int[] FindAllNeighbourFaces(ShellMesh mesh, int faceIndx)
    {
      // Entry i is the face across edge (i, i+1) of this face, or -1 if that edge has no other
      // face.
      int[] neighbours = new int[3];
      VectIndexes curVIndxs = mesh.vertexIndexesOfFace(faceIndx);
      for (int i = 0; i < 3; i++)
      {
        int[] edge = { curVIndxs[i], curVIndxs[(i + 1) % 3] };
        neighbours[i] = FindNeighbourFaceFromSharedEdge(mesh, faceIndx, edge);
      }
      return neighbours;
    }

    /// <summary>
    /// Returns the first face on the edge other than face. On a non-manifold edge only one of the
    /// other faces is ever returned.
    /// </summary>
    private static int FindNeighbourFaceFromSharedEdge(ShellMesh mesh, int face, int[] edge)
    {
      VectIndexes opFacesIndx = mesh.facesOfEdge(edge[0], edge[1]);
      foreach (int indx in opFacesIndx)
      {
        if (indx != face)
          return indx;
      }
      return -1;
    }

    /// <summary>
    /// Starts the new sub-polyline from the complement of the previous one. It then extends it
    /// point by point while each point's ray keeps hitting the mesh. The first point that misses is
    /// recorded in the projection but still ends the run, so LastIndx is left on that miss.
    /// </summary>
    private static void FindNextSubPoly(MarchingInfo info, ref SubPolyline3 subPoly, ref SubPolyVerticesIntersection projection)
    {
        // Complement the subpoly and add new point to the subpoly
        projection.SaveLastAndInitialize();
        subPoly.BecomesItsComplement();

        // starting is fistindx unless proj_pts[first] =/= nullptr
        if (projection[subPoly.FirstIndx] == null)
          subPoly.MarchStartingIndx = subPoly.FirstIndx + 1;


      // Move forward from the first non null point untill finding a null or exhausting
      // the remaining points of the polyline and update subpoly
      int i = subPoly.FirstIndx + 1;
      RayMeshIntersection interPoints = new RayMeshIntersection();
      // Starting interPoints as non-null lets the loop run at least once.
      while ((i <= subPoly.LastIndx) && (interPoints != null))
      {
        interPoints = RayAABBTreeIntersections(subPoly[i], info.ProjectionVector, info.AABBTree);
        projection.Add(i, interPoints);
        i++;
      }
      subPoly.LastIndx = i - 1;
      return;
    }

    /// <summary>
    /// Collects the face's other two vertices. In the callers vertex_indx is a vertex of the face,
    /// so edge holds exactly two points and opEdge[0] and opEdge[1] can be indexed.
    /// </summary>
    private static int FindOppositeEdge(ShellMesh mesh, int face_indx, int vertex_indx, out List<int> edge_indxs, out List<Vector3> edge)
    {
      // Returns the vector of the mesh vertices opposite to vertex_indx.
      // If the edge is naked at vertex_indx returns an empty vector
      edge_indxs = new List<int>(2);
      edge = new List<Vector3>(2);
      VectIndexes pVIndxs = mesh.vertexIndexesOfFace(face_indx);
      foreach (int pVindx in pVIndxs)
      {
        if (pVindx != vertex_indx)
        {
          edge_indxs.Add(pVindx);
          edge.Add(new Vector3(mesh.vertex(pVindx).x(), mesh.vertex(pVindx).y(), mesh.vertex(pVindx).z()));
        }
      }
      if (edge.Count > 0)
        return 1;
      return -1;
    }

    /// <summary>
    /// The cutting plane contains the segment and the projection vector. Of the triangle edges that
    /// cross it, the crossing chosen lies farthest along segment_normal and is not behind
    /// segment.Start beyond the tolerance. A vertex hit gives a degenerate edge with A equal to B.
    /// </summary>
    private static void FindStartingPositionOnEdge(ShellMesh meshGroup, int faceIndex, Segment3 segment, Vector3 vector,
      double tolerance, out Edge3ShellMesh edge, out Vector3 ptPosition)
    {
      // This function finds a point on either a vertex or an edge of a given triangle mesh, and the edge in which it is found.
      // That point is the starting point of a marching algorithm, that must march in direction prescribed by the user.
      // The point to be found lies on the plane that is perpendicular to the vector direction and contains the segment point_a.
      // The point on the mesh has maximum possible distance in the direction orthogonal to the segment going from pt_a to pt_b.
      // The existence of such a point depends on the balance between the calculus tolerance, the segment normal vector
      // and the position of the mesh vertices with respect of the plane.

      ptPosition = Vector3.Unset;
      edge = null;

      // Starting at -1 together with the dist > -tolerance test keeps candidates that lie just
      // behind the start point, within the tolerance.
      double projection = -1;
      Vector3 plane_normal = Vector3.CrossProduct(segment.Direction, vector);
      Vector3 segment_normal = Vector3.CrossProduct(vector, plane_normal);


      // Test all edges of the triangle face
      VectIndexes faceVerticesIndxs = meshGroup.vertexIndexesOfFace(faceIndex);
      for (int i = 0; i < 3; i++)
      {
        int vertice_A_Indx = faceVerticesIndxs[i];
        int vertice_B_Indx = faceVerticesIndxs[(i + 1) % 3];
        var vertexA = new Vector3(meshGroup.vertex(vertice_A_Indx).x(), meshGroup.vertex(vertice_A_Indx).y(), meshGroup.vertex(vertice_A_Indx).z());
        var vertexB = new Vector3(meshGroup.vertex(vertice_B_Indx).x(), meshGroup.vertex(vertice_B_Indx).y(), meshGroup.vertex(vertice_B_Indx).z());

        Vector3 Xnew;
        int exitCode = PlaneEdgeIntersection(vertexA, vertexB, plane_normal, segment.Start, tolerance, out Xnew);
        if (exitCode >= 0)
        {
          double dist = segment_normal * (Xnew - segment.Start);
          if ((dist > -tolerance) && (dist > projection))
          {
            projection = dist;

            // Edge cross the plane at a vertice and some inside
            if (exitCode == 1)
            {
              edge = new Edge3ShellMesh(vertice_A_Indx, vertice_A_Indx, meshGroup);
              ptPosition = Xnew;
            }

            // Edge cross the plane at a vertice and some inside
            if (exitCode == 2)
            {
              edge = new Edge3ShellMesh(vertice_B_Indx, vertice_B_Indx, meshGroup);
              ptPosition = Xnew;
            }

            // Edge cross the plane at a point inside the edge
            if (exitCode == 3)
            {
              edge = new Edge3ShellMesh(vertice_A_Indx, vertice_B_Indx, meshGroup);
              ptPosition = Xnew;
            }
          }
        }
      }
    }

    private static SubPolyline3 InitializeSubpoly(MarchingInfo info)
    {
      return new SubPolyline3(info.InputPolyline, 0, 0);
    }

    private static SubPolyVerticesIntersection InitialSubPolyVerticesIntersectionFactory(MarchingInfo info, SubPolyline3 initialSubpoly)
    {
      var subpoly = new SubPolyVerticesIntersection(initialSubpoly);
      RayMeshIntersection subpolyVerticesIntersections = RayAABBTreeIntersections(info.InputPolyline[0], info.ProjectionVector, info.AABBTree);
      subpoly.Add(0, subpolyVerticesIntersections);
      return subpoly;
    }

    /// <summary>
    /// Walks face to face across the plane of one segment until the end plane is passed, the start
    /// point is met again, a naked edge is hit, or the direction reverses. Any step limit above the
    /// mesh face count means the walk is cycling.
    /// </summary>
    private static MarchExitCodes MarchOnASegment(MarchingBC bc, Segment3 segment, MarchingInfo info, out CrossedSection crossSection)
    {
      crossSection = new CrossedSection();
      Vector3 base_x, base_y;
      Edge3ShellMesh Xedge;
      Vector3 Xpos;
      int marchCounter;
      int maxCounter;
      Point3 pointI;

      // Find local face direction.
      Vector3 dn = segment.End - segment.Start;
      // base_x is normal to the cutting plane and base_y points along the segment inside that
      // plane, so base_y*(X - End) is a signed distance past the segment end.
      dn = Vector3.CrossProduct(dn.Unitized, info.ProjectionVector);
      base_x = dn.Unitized;
      dn = Vector3.CrossProduct(info.ProjectionVector, base_x);
      base_y = dn.Unitized;

      Xedge = new Edge3ShellMesh(bc.StartingEdge.A, bc.StartingEdge.B, info.MeshGroup);
      Xpos = bc.StartingPositionOnEdge;

      // Loops ----------
      marchCounter = 0;
      maxCounter = info.MeshGroup.mesh().numberOfFaces();

      while (true)
      {
        marchCounter++;
        if (marchCounter > maxCounter)
          throw new Exception("Marching algorithm cannot reach an exit point.");

        double marchect_position = base_y * (Xpos - segment.End);
        // Once past the end plane, the end point's own projection closes the portion. It is taken
        // on the current face, else on a face that neighbours the current face.
        if (marchect_position > info.Tolerance)
        {
          if (bc.SegmentEndIntersections != null)
          {
            // get key value
            if (bc.SegmentEndIntersections.TryGetPoint(bc.CurrentFaceIndex, out pointI))
            {
              crossSection.AddPoint(pointI);
              return MarchExitCodes.EndPointReached;
            }

            foreach (var face in bc.SegmentEndIntersections.FaceIndexes)
            {
              int[] neighbourFaces = FindAllNeighbourFaces(info.MeshGroup, face);
              
              foreach (var nFace in neighbourFaces)
              {
                if (bc.CurrentFaceIndex == nFace)
                {
                  crossSection.AddPoint(bc.SegmentEndIntersections[face]);
                  return MarchExitCodes.EndPointReached;
                }
              }
            }

            throw new Exception($"The polyline vertex {segment.End} has no projection on face {bc.CurrentFaceIndex}.");
          }

          throw new Exception($"The polyline vertex {segment.End} has no projection in the given direction on the mesh.");
        }
        // If a point of the mesh passed the plane segment_normal
        if (marchect_position < -info.Tolerance)
        {
          crossSection.AddPoint(Xpos.ToPoint3());
        }
        else
        {
          crossSection.AddPoint(Xpos.ToPoint3());
          // It should have stopped there before
          return MarchExitCodes.EndPointReached;
        }

        Vector3 new_Xpos;
        // Special branch point - vertex.
        if (Xedge.A == Xedge.B)
        {
          new_Xpos = Vector3.Unset;
          List<int> opEdgeIndx = new List<int>(2);
          List<Vector3> opEdge = new List<Vector3>(2);
          int exit_code = -10;

          // at input position
          if (Xpos == bc.StartingPositionOnEdge)
          {
            var subNormVerticeVector = new List<Vector3>(2);
            var subNormVerticeIndx = new List<int>(2);
            VectIndexes xe_tri = info.MeshGroup.facesOfVertex(Xedge.A);
            foreach (int face in xe_tri)
            {
              FindOppositeEdge(info.MeshGroup, face, Xedge.A, out opEdgeIndx, out opEdge);
              exit_code = PlaneEdgeIntersection(opEdge[0], opEdge[1], base_x, segment.Start, info.Tolerance, out Vector3 xnew);
              if (exit_code >= 0)
              {
                // Skipping the previous position keeps the walk from going straight back the way
                // it came.
                if ((!bc.PreviousPositionOnMesh.IsNaN) && xnew.Equals(bc.PreviousPositionOnMesh, info.Tolerance))
                  continue;
                if (base_y * (xnew - Xpos) < -info.Tolerance)
                {
                  subNormVerticeIndx.Add(face);
                  subNormVerticeVector.Add(xnew);
                  continue;
                }

                new_Xpos = xnew;
                bc.CurrentFaceIndex = face;
                break;
              }
            }

            // If a single face, the edge that would be crossed is exactly
            // in the perpendicular of the segment.
            if (new_Xpos.IsNaN && subNormVerticeVector.Count != 0)
            {
              new_Xpos = subNormVerticeVector[0];
              bc.CurrentFaceIndex = subNormVerticeIndx[0];
              FindOppositeEdge(info.MeshGroup, bc.CurrentFaceIndex, Xedge.A, out opEdgeIndx, out opEdge);
              exit_code = PlaneEdgeIntersection(opEdge[0], opEdge[1], base_x, segment.Start, info.Tolerance, out _);
              // if is the first vertice to reach a barrier
              // the march restart from that vertice
              if (bc.IsSwitchActive)
                return MarchExitCodes.MarchDirectionInverted;
            }
          }
          // not at the input position
          else
          {
            foreach (int face in info.MeshGroup.facesOfVertex(Xedge.A))
            {
              FindOppositeEdge(info.MeshGroup, face, Xedge.A, out opEdgeIndx, out opEdge);
              exit_code = PlaneEdgeIntersection(opEdge[0], opEdge[1], base_x, segment.Start, info.Tolerance, out Vector3 xnew);
              if (exit_code >= 0)
              {
                if ((!bc.PreviousPositionOnMesh.IsNaN) && xnew.Equals(bc.PreviousPositionOnMesh, info.Tolerance))
                  continue;

                bc.CurrentFaceIndex = face;
                if (base_y * (xnew - Xpos) < -info.Tolerance)
                {
                  if (!bc.IsSwitchActive)
                    continue;

                  return MarchExitCodes.MarchDirectionInverted;
                }

                new_Xpos = xnew;
                break;
              }
            }
          }

          // No new position could be found - mesh not properly oriented
          if (new_Xpos.IsNaN)
          {
            return MarchExitCodes.NakedEdgeReached;
          }

          // The discovered location is the start - The 'for' cycle is closed
          if (new_Xpos.Equals(bc.InitialPositionOnMesh, info.Tolerance))
          {
            crossSection.AddFaceIndx(bc.CurrentFaceIndex);
            crossSection.AddPoint(new Point3(new_Xpos));
            return MarchExitCodes.InitialPositionOnMeshReached;
          }

          // Update vertex position
          switch (exit_code)
          {
            case 1:
              Xedge.ChangeEdge(opEdgeIndx[0], opEdgeIndx[0], opEdge[0], opEdge[0]);
              break;
            case 2:
              Xedge.ChangeEdge(opEdgeIndx[1], opEdgeIndx[1], opEdge[1], opEdge[1]);
              break;
            case 3:
              Xedge.ChangeEdge(opEdgeIndx[0], opEdgeIndx[1], opEdge[0], opEdge[1]);
              break;
          }
          bc.PreviousPositionOnMesh = Xpos;
          Xpos = new_Xpos;
          crossSection.AddFaceIndx(bc.CurrentFaceIndex);

          continue;
        }

        // Standard branch
        int opf_indx = FindNeighbourFaceFromSharedEdge(info.MeshGroup, bc.CurrentFaceIndex, new int[] { Xedge.A, Xedge.B });

        // Mesh geometry ill defined
        if (opf_indx == -1)
          return MarchExitCodes.NakedEdgeReached;

        bc.CurrentFaceIndex = opf_indx;

        int op_indx = -1;
        var op_vect = new Vector3();
        foreach (int pV in info.MeshGroup.vertexIndexesOfFace(bc.CurrentFaceIndex))
        {
          if (pV != Xedge.A && pV != Xedge.B)
          {
            op_indx = pV;
            op_vect = new Vector3(info.MeshGroup.vertex(op_indx).x(), info.MeshGroup.vertex(op_indx).y(), info.MeshGroup.vertex(op_indx).z());
            break;
          }
        }

        // Try to preserve edge orientation.
        if (base_x * (Xedge.VectorA - segment.End) < -info.Tolerance)
          Xedge = Xedge.Opposite();


        double newPos_position = base_x * (op_vect - segment.End);
        if (newPos_position > info.Tolerance)
        {
          Xedge.ChangeEdge(op_indx, Xedge.B, op_vect, Xedge.VectorB);
          PlaneEdgeIntersection(Xedge.VectorA, Xedge.VectorB, base_x, segment.Start, info.Tolerance, out new_Xpos);
        }
        else if (newPos_position < -info.Tolerance)
        {
          Xedge.ChangeEdge(Xedge.A, op_indx, Xedge.VectorA, op_vect);
          PlaneEdgeIntersection(Xedge.VectorA, Xedge.VectorB, base_x, segment.Start, info.Tolerance, out new_Xpos);
        }
        else
        {
          Xedge.ChangeEdge(op_indx, op_indx, op_vect, op_vect);
          new_Xpos = op_vect;
        }

        if (bc.IsSwitchActive && base_y * (new_Xpos - Xpos) < -info.Tolerance)
        {
          return MarchExitCodes.MarchDirectionInverted;
        }

        // Discovered position is the start - The cycle is closed
        if (new_Xpos.Equals(bc.InitialPositionOnMesh, info.Tolerance))
        {
          crossSection.AddFaceIndx(bc.CurrentFaceIndex);
          crossSection.AddPoint(new Point3(new_Xpos));
          return MarchExitCodes.InitialPositionOnMeshReached;
        }

        // Update edge - Naked edges are not change (The current position doesn't move).
        if (newPos_position > info.Tolerance || newPos_position < -info.Tolerance)
        {
          bc.PreviousPositionOnMesh = Xpos;
          Xpos = new_Xpos;
        }
        else
        {
          bc.PreviousPositionOnMesh = Xpos;
          Xpos = op_vect;
        }
        crossSection.AddFaceIndx(bc.CurrentFaceIndex);
      }
    }

    /// <summary>
    /// Marches first toward LastIndx, then toward FirstIndx. The backward portion is reversed and
    /// put at the front so the polyline runs in order. Closing on the start point skips the second
    /// pass.
    /// </summary>
    private static CrossedSection MarchOnSubpolyline(SubPolyline3 subpoly, SubPolyVerticesIntersection subpolyVerticesIntersections, MarchingInfo marchingInfo)
    {
      var bc = new MarchingBC();
      var crossSection = new CrossedSection();
      bool lastPositionOnMeshNotReached = true;

      try
      {
        var initPair = subpolyVerticesIntersections[subpoly.MarchStartingIndx].GetClosestIntersection(subpoly.MarchStartingPt);
        bc.InitialFaceIndex = initPair.Key;
        bc.InitialPositionOnMesh = initPair.Value.ToVector3();
        bc.IsSwitchActive = true;
      }
      catch (Exception)
      {
        throw new Exception("March starting point has no projection on the mesh");
      }

      crossSection.AddPoint(bc.InitialPositionOnMesh.ToPoint3());
      crossSection.AddFaceIndx(bc.InitialFaceIndex);

      // In direction prev ----------------
      if (subpoly.MarchStartingIndx != subpoly.LastIndx)
      {
        var portion = new CrossedSection();
        bc.CurrentFaceIndex = bc.InitialFaceIndex;
        int i = subpoly.MarchStartingIndx, last = subpoly.LastIndx;
        int inc = 1;
        bool innerFinished = false;
        bool changedInc = false;

        while (!innerFinished)
        {
          var segment = new Segment3(subpoly[i], subpoly[i + inc]);
          FindStartingPositionOnEdge(marchingInfo.MeshGroup, bc.CurrentFaceIndex, segment, marchingInfo.ProjectionVector, marchingInfo.Tolerance, out var edge, out var edgeResult);
          bc.StartingEdge = edge;
          bc.StartingPositionOnEdge = edgeResult;
          // The start face is already recorded in the section, so it is added again only after the
          // march has advanced or reversed.
          if (i != subpoly.MarchStartingIndx || changedInc)
            portion.AddFaceIndx(bc.CurrentFaceIndex);
          bc.SegmentEndIntersections = subpolyVerticesIntersections[(i + inc)];

          // Se start_pos repete o MarchOnASegment retorna a continuação da malha
          if (crossSection.PointCount > 1)
            bc.PreviousPositionOnMesh = new Vector3(crossSection.Polyline[crossSection.PointCount - 1]);
          else
            bc.PreviousPositionOnMesh = Vector3.Unset;

          var marchingType = MarchOnASegment(bc, segment, marchingInfo, out var result);
          var lastPosition = result.Polyline[result.PointCount - 1];

          // A portion that ends on the start point within tolerance is treated as a closed loop,
          // whatever exit code the march gave.
          if (lastPosition.ToVector3().Equals(bc.InitialPositionOnMesh, marchingInfo.Tolerance))
            marchingType = MarchExitCodes.InitialPositionOnMeshReached;

          switch (marchingType)
          {
            case MarchExitCodes.EndPointReached:
              portion.AddCrossedSection(result);
              i += inc;
              break;

            case MarchExitCodes.NakedEdgeReached:
              portion.AddCrossedSection(result);
              innerFinished = true;
              continue;

            case MarchExitCodes.InitialPositionOnMeshReached:
              portion.AddCrossedSection(result);
              innerFinished = true;
              lastPositionOnMeshNotReached = false;
              continue;

            case MarchExitCodes.MarchDirectionInverted:
              portion.AddCrossedSection(result);
              inc *= -1;
              // After a reversal i steps back one place, so the next segment runs from the vertex
              // just reached back toward the earlier one.
              i -= inc;
              changedInc = true; // To avoid duplication of the initial
              break;
          }
          // Verify end of cycle
          if (inc > 0 && i + inc > subpoly.LastIndx)
            innerFinished = true;
          else if (inc < 0 && i + inc < subpoly.FirstIndx)
            innerFinished = true;
        }
        crossSection.AddCrossedSection(portion);
      }

      // In direction next. -----------------
      if ((subpoly.MarchStartingIndx != subpoly.FirstIndx) && lastPositionOnMeshNotReached)
      {
        var portion = new CrossedSection();
        bc.CurrentFaceIndex = bc.InitialFaceIndex;
        int i = subpoly.MarchStartingIndx, first = subpoly.FirstIndx;
        int inc = -1;
        bool innerFinished = false;

        while (!innerFinished)
        {
          var segment = new Segment3(subpoly[i], subpoly[i + inc]);
          FindStartingPositionOnEdge(marchingInfo.MeshGroup, bc.CurrentFaceIndex, segment, marchingInfo.ProjectionVector, marchingInfo.Tolerance, out var edge, out var edgeResult);
          bc.StartingEdge = edge;
          bc.StartingPositionOnEdge = edgeResult;
          if (i != subpoly.LastIndx)
            portion.AddFaceIndx(bc.CurrentFaceIndex);
          bc.SegmentEndIntersections = subpolyVerticesIntersections[(i + inc)];

          // se start_pos repety 
          if (crossSection.PointCount > 1)
            bc.PreviousPositionOnMesh = new Vector3(crossSection.Polyline[crossSection.PointCount - 1]);
          else
            bc.PreviousPositionOnMesh = Vector3.Unset;

          var marchingType = MarchOnASegment(bc, segment, marchingInfo, out var result);

          switch (marchingType)
          {
            case MarchExitCodes.EndPointReached:
              portion.AddCrossedSection(result);
              i += inc;
              break;

            case MarchExitCodes.NakedEdgeReached:
              portion.AddCrossedSection(result);
              innerFinished = true;
              continue;

            case MarchExitCodes.InitialPositionOnMeshReached:
              throw new Exception("For a polyline the initial_pt_on_edge cannot be reached in prev_direction. Should have been in next direction");

            case MarchExitCodes.MarchDirectionInverted:
              portion.AddCrossedSection(result);
              inc *= -1;
              i -= inc;
              break;
          }

          // Verify end
          if (inc > 0 && i + inc > subpoly.LastIndx)
          {
            innerFinished = true;
          }
          else if (inc < 0 && i + inc < subpoly.FirstIndx)
          {
            innerFinished = true;
          }
        }
        portion.Reverse();
        crossSection.AddCrossedSectionAt(0, portion);
      }

      return crossSection;
    }

    /// <summary>
    /// Only valid for a two-point run whose vertices both miss the mesh. Marching starts from a
    /// sampled interior point and goes out to both ends. The ends cannot be reached, since they do
    /// not project, so the march must end on a naked edge or on a closed loop.
    /// </summary>
    private static CrossedSection MarchOnSubpolyline_EmptyIntersection(SubPolyline3 subpoly, MarchingInfo marchingInfo)
    {
      if (subpoly.Count > 2)
      {
        throw new Exception("SubPolyline3 is composed by more then 2 points");
      }
      var bc = new MarchingBC();

      // Find a point on the Subpolyline3 that intersect the mesh when projected in the given direction

      FindStartingPointOnSegment(new Line3(subpoly.FirstPoint, subpoly.LastPoint), marchingInfo, out var pointOnLine, out var rayMeshIntersection);

      // There was no intersection between the line and the mesh
      if (rayMeshIntersection == null)
      {
        return null;
      }

      var initPair = rayMeshIntersection.GetClosestIntersection(pointOnLine);
      bc.InitialFaceIndex = initPair.Key;

      var crossSection = new CrossedSection();
      crossSection.AddFaceIndx(bc.InitialFaceIndex);

      // Backwards..
      var segment = new Segment3(pointOnLine, subpoly.LastPoint);

      if (segment.Start != segment.End)
      {
        bc.CurrentFaceIndex = bc.InitialFaceIndex;
        FindStartingPositionOnEdge(marchingInfo.MeshGroup, bc.CurrentFaceIndex, segment, marchingInfo.ProjectionVector, marchingInfo.Tolerance, out var edge, out var edgeResult);
        bc.StartingEdge = edge;
        bc.StartingPositionOnEdge = edgeResult;
        bc.PreviousPositionOnMesh = Vector3.Unset;
        // With no end intersections, MarchOnASegment throws if it passes the end plane, so only
        // the other exits come back here.
        bc.SegmentEndIntersections = null;
        bc.InitialPositionOnMesh = bc.StartingPositionOnEdge;

        var marchingType = MarchOnASegment(bc, segment, marchingInfo, out var result);

        switch (marchingType)
        {
          case MarchExitCodes.EndPointReached:
            throw new Exception("The end pt cannot be reached since is not projecting on the mesh");

          case MarchExitCodes.NakedEdgeReached:
            crossSection.AddCrossedSection(result);
            break;

          case MarchExitCodes.InitialPositionOnMeshReached:
            crossSection.AddCrossedSection(result);
            // On a closed loop the first face appears again as the last, so one copy is dropped.
            if (crossSection.FaceIndexes[0] == crossSection.FaceIndexes[crossSection.CrossedFacesCount - 1])
              crossSection.FaceIndexes.RemoveAt(0);
            return crossSection;

          case MarchExitCodes.MarchDirectionInverted:
            throw new Exception("Inversion of direction when the switch control is off");
        }
      }

      // Forwards ..
      segment = new Segment3(pointOnLine, subpoly.FirstPoint);
      if (segment.Start != segment.End)
      {
        bc.CurrentFaceIndex = bc.InitialFaceIndex;
        FindStartingPositionOnEdge(marchingInfo.MeshGroup, bc.CurrentFaceIndex, segment, marchingInfo.ProjectionVector, marchingInfo.Tolerance, out var edge, out var edgeResult);
        bc.StartingEdge = edge;
        bc.StartingPositionOnEdge = edgeResult;
        bc.PreviousPositionOnMesh = Vector3.Unset;
        bc.SegmentEndIntersections = null;
        bc.InitialPositionOnMesh = bc.StartingPositionOnEdge;

        var marchingType = MarchOnASegment(bc, segment, marchingInfo, out var cs);

        switch (marchingType)
        {
          case MarchExitCodes.EndPointReached:
            throw new Exception("The end pt cannot be reached since is not projecting on the mesh");

          case MarchExitCodes.NakedEdgeReached:
            cs.Reverse();
            crossSection.AddCrossedSectionAt(0, cs);
            break;

          case MarchExitCodes.InitialPositionOnMeshReached:
            throw new Exception("For a single line the starting_pt_on_edge cannot be reached in prev_direction");

          case MarchExitCodes.MarchDirectionInverted:
            throw new Exception("Inversion of direction when the switch control is off");
        }
      }

      return crossSection;
    }

    #endregion
  }
}
