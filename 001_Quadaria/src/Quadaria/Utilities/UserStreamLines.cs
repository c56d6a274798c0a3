using System;
using System.Collections.Generic;
using System.Linq;

using feb;
using Quadaria.Models;
using Quadaria.Geometry;
using Quadaria.Results;
using Model = Quadaria.Models.Model;

namespace Quadaria.Utilities {
  /// <summary>
  /// Traces stream-lines through a nodal direction field on the displaced shell meshes.
  /// </summary>
  public static class UserStreamLines {
    /// <summary>Compute user StreamLines.
    /// Vectors given in 'in_vecs' are to be assigned to the vertices of the
    /// given shell.</summary>
    /// <param name="model">Quadaria model input.</param>
    /// <param name="in_vecs">Vector set.</param>
    /// <param name="lines">Lines defining start and end points of the traces.</param>
    /// <param name="dLtol">Length of tolerance to each vertex.</param>
    /// <param name="dAtol">Angular tolerance.</param>
    /// <param name="max_iter">Maximum number of iterations before stopping.</param> 
    /// <param name="out_stream_lines">Output.</param>

    public static void solve(Model model, List<Vector3> in_vecs, List<Line3> lines, double dLtol, double dAtol,
                             int max_iter,
                             out List<List<List<Line3>>> out_stream_lines) {
      out_stream_lines = new List<List<List<Line3>>>();
      ShellMesh mesh = new ShellMesh();
      // set up for tri_mesh
      //
      // import the shell meshes from the model
      for (int i = 0; i < model.febmodel.numberOfTriMeshes(); ++i) {
        mesh.add(model.febmodel.triMesh(i));
      }
      mesh.finalizeConstruction();
      // return in the case of no input value
      if (in_vecs.Count == 0) {
        return;
      }
      // initialisation vectors
      //
      // initialisation of the vector for the vector field with last input value
      VectVec3d directions = new VectVec3d(mesh.numberOfVertexes());
      Vector3 vec_fill = in_vecs[in_vecs.Count - 1];
      Vec3d vec_fill_ = new Vec3d(vec_fill.X, vec_fill.Y, vec_fill.Z);
      for (int i = 0; i < mesh.numberOfVertexes(); ++i) {
        int ind = mesh.vertex(i).ind();
        // Vertices without a vector of their own take the last vector in in_vecs.
        if (ind < in_vecs.Count) {
          Vector3 vec = in_vecs[ind];
          directions.Add(new Vec3d(vec.X, vec.Y, vec.Z));
        } else {
          directions.Add(vec_fill_);
        }
      }
      // Vectors to be aligned with the vectors in the vector set!
      VectVec3d vectors
             = mesh.nodalVectorResult(model.febmodel,
                                      SurfaceResultTag.displaced_position,
                                      model.lc_super_model_displacements);
      // Initialisation of the vector field
      TriStream tri_stream = new TriStream(mesh.mesh(), vectors, 500, 1e-8, dAtol);
      tri_stream.addNodalVecs(directions);
      foreach (Line3 lin in lines) {
        Point3 start = lin.PointAtStart;
        Point3 end = lin.PointAtEnd;
        Vec3d start_ = new Vec3d(start.X, start.Y, start.Z);
        Vec3d end_ = new Vec3d(end.X, end.Y, end.Z);
        List<List<Line3>> stream_lines = new List<List<Line3>>();
        out_stream_lines.Add(stream_lines);
        bool forward = true;
        // Each tracing call replaces the flow paths, so they are collected straight after it for
        // this line.
        tri_stream.traceNodalDirections(0, start_, end_, dLtol, max_iter, forward);
        for (int i = 0; i < tri_stream.numberOfFlowPaths(); ++i) {
          VectFlowPathPos path = tri_stream.flowpath(i);
          // A path with n points gives n-1 segments; a path with no points makes this capacity -1
          // and throws.
          List<Line3> stream_line = new List<Line3>(path.Count - 1);
          for (int j = 0; j < path.Count - 1; ++j) {
            Vec3d pt0_ = path[j].pos_disp;
            Vec3d pt1_ = path[j + 1].pos_disp;
            Point3 pt0 = new Point3(pt0_.x(), pt0_.y(), pt0_.z());
            Point3 pt1 = new Point3(pt1_.x(), pt1_.y(), pt1_.z());
            Line3 lin_ = new Line3(pt0, pt1);
            stream_line.Add(lin_);
          }
          stream_lines.Add(stream_line);
        }
        // Keeps the start and end vectors alive until the native trace call has used them.
        GC.KeepAlive(start_);
        GC.KeepAlive(end_);      
      }
      GC.KeepAlive(vectors);
      GC.KeepAlive(tri_stream);
      GC.KeepAlive(mesh);
      GC.KeepAlive(directions);
    }
  }
}
