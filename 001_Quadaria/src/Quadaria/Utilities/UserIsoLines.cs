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
  /// Traces iso-lines of a nodal scalar field on the displaced shell meshes of an analysed model.
  /// </summary>
  public static class UserIsoLines {

    /// <param name="model">Given analyzed model</param>
    /// <param name="in_vals">Count corresponds to the number of shell data of the result of the given analysed model</param> 
    /// <param name="lines">Cut</param> 
    /// <param name="dLtol">Length of tolerance to each vertex</param> 
    /// <param name="smooth">전이 방식 {0:linear || 1:spline}</param> 
    /// <param name="max_iter">Maximum number of iteration</param> 
    /// <param name="iso_lines">Output, data tree (Count = lines.Count)</param> 
    /// <param name="iso_values">Output</param> 

    public static void solve
      (Model model, List<double> in_vals, List<Line3> lines, double dLtol,

        bool smooth, int max_iter,
        out List<List<List<PolyLine3>>> iso_lines, out List<List<double>> iso_values) {

      iso_lines = new List<List<List<PolyLine3>>>();
      iso_values = new List<List<double>>();

      ShellMesh mesh = new ShellMesh();
      // set up for tri_mesh
      //
      // import the shell meshes from the model
      for (int i = 0; i < model.febmodel.numberOfTriMeshes(); ++i) {
        mesh.add(model.febmodel.triMesh(i));
      }
      // The mesh is built before the empty check, so the early return still gives empty outputs.
      mesh.finalizeConstruction();
      // return in the case of no input value
      if (in_vals.Count == 0) {
        return;
      }
      // initialisation vectors using last input value
      //
      // initialisation of the vector for the scalar field
      VectReal scalars = new VectReal(mesh.numberOfVertexes());
      // assign this input value to nodes which are not connected to a shell element
      double scalars_fill = in_vals[in_vals.Count - 1];
      for (int i = 0; i < mesh.numberOfVertexes(); ++i) {
        int ind = mesh.vertex(i).ind();
        // Vertex indices beyond in_vals get the last value, e.g. 3 values on 5 vertices leave
        // vertices 3 and 4 at in_vals[2].
        if (ind < in_vals.Count) {
          scalars.Add(in_vals[ind]);
        } else {
          scalars.Add(scalars_fill);
        }
      }
      VectVec3d displacements = mesh.nodalVectorResult(model.febmodel,
                              SurfaceResultTag.displaced_position,
                              model.lc_super_model_displacements);
      TriStream tri_stream = new TriStream(mesh.mesh(), displacements);
      tri_stream.addNodalScals(scalars);
      foreach (Line3 lin in lines) {
        List<double> is_val;
        List<List<PolyLine3>> are_lines;
        IsoLines.Create_iso_line(lin, tri_stream, smooth,
                                         out is_val, out are_lines);
        iso_values.Add(is_val);
        iso_lines.Add(are_lines);
      }
      // Keeps the managed wrappers alive until every native call that uses their data has
      // finished.
      GC.KeepAlive(mesh);
      GC.KeepAlive(scalars);
      GC.KeepAlive(displacements);
      GC.KeepAlive(tri_stream);
    }
  }
}
