using Quadaria.Geometry;
using Quadaria.Models;
using Quadaria.Utilities;
using System;
using System.Collections.Generic;
using Line3 = Quadaria.Geometry.Line3;
using PolyLine3 = Quadaria.Geometry.PolyLine3;
using feb;
using Quadaria.Loads.Combinations;
using Model = Quadaria.Models.Model;

namespace Quadaria.Results
{
  /// <summary>
  /// Utility class for computing iso lines.
  /// </summary>
  public static class IsoLines
  {
    /// <summary>
    /// Creates one iso-line for each member of iso-value starting at the seeding line.
    /// This function takes a shell-mesh as input that has been created from
    /// ShellMesh which in turn needs a feb model that has already been solved for displacements.
    /// In that case, the positions of all nodes are taken from the displacement obtained in the FEM analysis.
    /// </summary>
    /// <param name="line">A seeding line.</param>
    /// <param name="stream">The TriStream object which needs to have the required nodal scalar data added in advance.
    /// Such a tristream object may for example be created using 
    /// ShellMesh.finalizeConstruction().nodalScalarResult(..) + TriStream.addNodalScals(..).</param>
    /// <param name="smooth">Option to smooth the resulting polylines.</param>
    /// <param name="iso_value">The list of trace values.</param>
    /// <param name="iso_line">The iso-lines of each trace value.</param>
    public static void Create_iso_line(Line3 line, TriStream stream, bool smooth,
      out List<double> iso_value, out List<List<PolyLine3>> iso_line)
    {
      // Only the start and end points of the seeding line are used.
      Point3 pt0 = line.PointAtStart;
      Point3 pt1 = line.PointAtEnd;
      feb.Vec3d feb_pt0 = new feb.Vec3d(pt0.X, pt0.Y, pt0.Z);
      feb.Vec3d feb_pt1 = new feb.Vec3d(pt1.X, pt1.Y, pt1.Z);

      iso_value = new List<double>();
      iso_line = new List<List<PolyLine3>>();

      // The result holds one value per flow path, so entry fi gives the iso-value of path fi.
      feb.VectReal l_values = stream.traceIsoLine(0, feb_pt0, feb_pt1);

      for (int fi = 0; fi < stream.numberOfFlowPaths(); ++fi)
      {
        List<PolyLine3> pl = new List<PolyLine3>();
        feb.VectFlowPathPos path_nds = stream.flowpath(fi);

        // smooth the traced iso-line
        if (smooth)
        {
          // In smoothed mode the whole path becomes one polyline.
          List<Point3> curve_pts = new List<Point3>(path_nds.Count);
          for (int i = 0; i < path_nds.Count; ++i)
          {
            feb.Vec3d nd_pos = path_nds[i].pos_disp;
            curve_pts.Add(new Point3(nd_pos.x(), nd_pos.y(), nd_pos.z()));
          }
          // A polyline needs at least two points.
          if (path_nds.Count > 1)
          {
            PolyLine3 polyline = new PolyLine3(curve_pts);
            pl.Add(polyline);
          }
        }
        // fine mesh wise
        else
        {
          // In unsmoothed mode each pair of neighbouring points becomes its own two-point
          // polyline, so n points give n-1 polylines.
          pl.Capacity = path_nds.Count;
          for (int i = 0; i < path_nds.Count - 1; ++i)
          {
            feb.Vec3d pts_a = path_nds[i].pos_disp;
            feb.Vec3d pts_b = path_nds[i + 1].pos_disp;
            Point3 a = new Point3(pts_a.x(), pts_a.y(), pts_a.z());
            Point3 b = new Point3(pts_b.x(), pts_b.y(), pts_b.z());
            PolyLine3 line_seg = new PolyLine3(a, b);
            pl.Add(line_seg);
          }
        }
        // register the iso-line, it consists of at least two points
        if (path_nds.Count > 1)
        {
          // Paths with fewer than two points are dropped together with their value, which keeps
          // iso_value and iso_line the same length.
          iso_value.Add(l_values[fi]);
          iso_line.Add(pl);
        }
      }
    } //Create_iso_line

    /// <summary>
    /// Computes a one dimensional iso curve for a response surface field.
    /// The calculation is started at a seeding line with values specified in 'values'.
    /// The flux line is calculated on a shell_mesh, which is a fem mesh setup to current geometry of the
    /// body for which the result fields are calculated.
    /// By default we consider in-plane-principal directions, so according
    /// iso-lines lines run in direction of maximal change of the field under consideration.
    /// </summary>
    /// <param name="model">Analysed Quadaria model.</param>
    /// <param name="layer_pos"> Normalized layer position across the thickness ranging from -1 to 1.
    /// The deviation from 0, i.e. midplane gives the position of the layer.</param>
    /// <param name="_res_tags">The element-specific response surface at shell elements is field is used 
    /// for the calculation of the iso-lines.</param>
    /// <param name="lines">The lines with start and end points define the start lines for calculations.</param>
    /// <param name="values">The iso-lines are traced starting at the seeding lines and
    /// then running towards points with the respective iso-value in the response surface field.</param>
    /// <param name="dLtol">Negative values of dLtol indicate that a specific number of iso-lines per seeding line should be sought:
    /// -dLtol lines are then sought per seeding line.
    /// </param>
    /// <param name="smooth">Interior points of iso-lines may be adapted until local kinks become smooth.</param>
    /// <param name="lc_super_pos">Linear combination of load cases based on which to determine iso-lines.</param>
    /// <param name="iso_lines_results">The iso-lines computed for the respective seeding lines, load cases
    /// and iso-values given by the input. The nested list hierarchie is: 
    /// [seeding line][load case][iso-value][external-branch].
    /// The 'external-branches' are sequences of polylines that connect traces of the iso-lines with the intersection point
    /// with the boundary of the mesh, or alternatively, connect multiple intersection branches of the iso-line
    /// with each other.</param>
    /// <param name="iso_values_results">The iso-values serving as intersection
    /// or trace isovalue in calculation of the vector lines.</param>
    public static void Solve(Model model, double layer_pos,
      List<SurfaceResultTag> _res_tags,
      List<Line3> lines, List<double> values,
      double dLtol,
      bool smooth,
      LCSuperPosition lc_super_pos,
      out List<List<List<List<PolyLine3>>>> iso_lines_results,
      out List<List<List<double>>> iso_values_results
    )
    {
      // Missing results are accepted only when every requested tag is thickness, on a model that
      // has its analysis model. Any other tag, or no analysis model, throws.
      if (model.febmodel == null || !model.febmodel.displacementsReady())
      {
        foreach (SurfaceResultTag srt in _res_tags)
        {
          if (model.febmodel == null || srt != SurfaceResultTag.thickness)
            throw new Exception("There are no calculated results available for the model." +
                                " Did you forget to calculate the model?");
        }
      }

      ShellMesh sh_mesh = new ShellMesh();
      // add all the triangle meshes to the shell mesh
      for (int ti = 0; ti < model.febmodel.numberOfTriMeshes(); ++ti)
        sh_mesh.add(model.febmodel.triMesh(ti));
      // finalize the construction of the collection shell mesh
      sh_mesh.finalizeConstruction();

      iso_lines_results = new List<List<List<List<PolyLine3>>>>();
      iso_values_results = new List<List<List<double>>>();

      // A positive dLtol leaves this at 0. A negative value gives its integer part, for example
      // -3.7 gives 3.
      int calc_layers_inc = 0;
      if (dLtol < 0)
        calc_layers_inc = (int)(-dLtol);

      // How element results are turned into nodal values is read from the INI setting, with
      // average as the default.
      ValueDistributionType transformType =
        Utils.valueDistributionType(
          INIReader.Instance().asString("nodal_mesh_results_from_elements", "average"));

      foreach (SurfaceResultTag srt in _res_tags)
      {
        // The displaced positions do not depend on the tag, yet they are computed again for each
        // tag.
        VectVec3d x_mesh = sh_mesh.nodalVectorResult(model.febmodel,
          SurfaceResultTag.displaced_position,
          model.lc_super_model_displacements);

        // A new stream is made for each tag, so the scalar fields of different tags never mix.
        TriStream stream = new TriStream(sh_mesh.mesh(), x_mesh, calc_layers_inc);

        // Nodal values of the field at layer_pos, weighted by the load case factors.
        VectReal res = sh_mesh.nodalScalarResult(model.febmodel, srt, layer_pos,
          lc_super_pos.lcFactors(model, 1.0), 0, transformType);

        stream.addNodalScals(res);

        List<List<double>> isoValuesResults = new List<List<double>>();
        List<List<List<PolyLine3>>> isoLinesResults = new List<List<List<PolyLine3>>>();
        // Seeding lines come first and requested values after them, so one tag's list has
        // lines.Count plus values.Count entries.
        foreach (Line3 line in lines)
        {
          Create_iso_line(line, stream, smooth,
            out List<double> iso_value, out List<List<PolyLine3>> iso_line);
          isoValuesResults.Add(iso_value);
          isoLinesResults.Add(iso_line);
        }

        foreach (double val in values)
        {
          // This overload traces by value with no seeding line.
          Create_iso_line(val, stream, smooth,
            out List<double> iso_value, out List<List<PolyLine3>> iso_line);
          isoValuesResults.Add(iso_value);
          isoLinesResults.Add(iso_line);
        }
        iso_lines_results.Add(isoLinesResults);
        iso_values_results.Add(isoValuesResults);

      }
      // Keeps the managed mesh wrapper alive until every stream built from its mesh is finished.
      GC.KeepAlive(sh_mesh);
    } // Solve

    /// <summary>
    /// Computes a tracing line for a response surface field.
    /// The calculation is started in directions of 90 degree with the direction implied by the seeding point pt0.
    /// The flux line is calculated on a shell_mesh, which is a fem mesh setup to current geometry of the
    /// body for which the result fields are calculated.
    /// </summary>
    /// <param name="value">Iso-values to be traced on the shell mesh.</param>
    /// <param name="stream">The TriStream object which need to have the required nodal scalar data added in advance. 
    /// Such a tristream object e.g. could be created using 
    /// ShellMesh.finalizeConstruction().nodalScalarResult(..) + TriStream.addNodalScals(..)</param>
    /// <param name="smooth">Interior points of iso-lines may be adapted until local kinks become smooth.</param>
    /// <param name="iso_value">The iso-values serving as intersection
    /// or trace isovalue in calculation of the vector lines.</param>
    /// <param name="iso_line">Traced iso-line for a given mesh and resulting at given trace-iso-values.</param>
    static void Create_iso_line(double value, TriStream stream, bool smooth,
      out List<double> iso_value, out List<List<PolyLine3>> iso_line)
    {
      iso_value = new List<double>();
      iso_line = new List<List<PolyLine3>>();

      // The result holds one value per flow path, read by path index below.
      VectReal l_values = stream.traceIsoLine(0, value);

      for (int fi = 0; fi < stream.numberOfFlowPaths(); ++fi)
      {
        List<PolyLine3> pl = new List<PolyLine3>();
        VectFlowPathPos path_nds = stream.flowpath(fi);

        if (smooth)
        {
          // In smoothed mode the whole path becomes one polyline.
          List<Point3> curve_pts = new List<Point3>(path_nds.Count);
          for (int i = 0; i < path_nds.Count; ++i)
          {
            feb.Vec3d nd_pos = path_nds[i].pos_disp;
            curve_pts.Add(new Point3(nd_pos.x(), nd_pos.y(), nd_pos.z()));
          }
          if (path_nds.Count > 1)
          {
            PolyLine3 polyline = new PolyLine3(curve_pts);
            pl.Add(polyline);
          }
        }
        // fine mesh wise
        else
        {
          // In unsmoothed mode each pair of neighbouring points becomes a two-point polyline.
          pl.Capacity = path_nds.Count;
          for (int i = 0; i < path_nds.Count - 1; ++i)
          {
            feb.Vec3d pts_a = path_nds[i].pos_disp;
            feb.Vec3d pts_b = path_nds[i + 1].pos_disp;
            Point3 a = new Point3(pts_a.x(), pts_a.y(), pts_a.z());
            Point3 b = new Point3(pts_b.x(), pts_b.y(), pts_b.z());
            PolyLine3 line_seg = new PolyLine3(a, b);
            pl.Add(line_seg);
          }
        }
        // iso-lines have at least two points
        if (path_nds.Count > 1)
        {
          // Dropping short paths together with their values keeps the two output lists aligned.
          iso_value.Add(l_values[fi]);
          iso_line.Add(pl);
        }
      }
    } // Create_iso_line
  } // IsoLines
} // Quadaria.Results
