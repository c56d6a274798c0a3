using System;
using Quadaria.Geometry;
using Quadaria.Models;
using System.Collections.Generic;
using Quadaria.Loads.Combinations;

namespace Quadaria.Results
{
  /// <summary>
  /// Utility class for computing force-flow lines
  /// </summary>
  public static class ForceFlowLines
  {
    /// <summary>
    /// Calculates the force-flow lines based on nodal directions
    /// with redistribution.
    /// </summary>
    /// <param name="model">Analysed Quadaria model.</param>
    /// <param name="layer_pos">The normalized layer position across the shell thickness ranging from -1 to 1.</param>
    /// <param name="in_force_dirs">An in-plane 2d vector representing the force-flow direction.
    /// The vector is expected to be in the element-dependent local x_y -plane.</param>
    /// <param name="in_force_dir_pos">The positions where the force-flow directions are given.</param>
    /// <param name="lines">Seeding lines for the force-flow lines.</param>
    /// <param name="max_sec_len">The maximally allowed length of a force-flow line segment.</param>
    /// <param name="dAtol">The absolute border tolerance is used to detect when a force-flow lines is close to colliding with a panel border.
    /// The border tolerance is = the characteristic length of the model + dAtol.</param>
    /// <param name="theta">
    /// Angle between the element-specific principal directions and the applied nodal force directions [0,1].
    /// Rad. Only allow for non-zero inputs, if you provide an input direction meant for principal directions, 
    /// which are not provided.
    /// </param>
    /// <param name="max_iter">The maximal allowed number of iterations for calculating a redistributed force-flow direction.</param>
    /// <param name="lcSuperImp">Linear combination of load cases based on which to determine force-flow lines.</param>
    /// <param name="res">The list of paths of the force-flow lines. 
    /// The sub-lists in the nested result list represent and its sub-lists represent sequentially connected lines for a certain seed index.</param>
    public static void Solve(Model model, double layer_pos, List<Vector3> in_force_dirs,
        List<Point3> in_force_dir_pos, List<Line3> lines,
        double max_sec_len, double dAtol, double theta, int max_iter,
        LCSuperPosition lcSuperImp, out List<List<List<Line3>>> res)
    {

      // Flow directions depend on solved displacements, so stop early when there are none.
      if ((model.febmodel == null) || !model.febmodel.displacementsReady())
        throw new Exception("There are no calculated results available for the model." +
                            " Did you forget to calculate the model?");

      // The mesh joins every triangle mesh of the model, so paths can cross from one panel to the
      // next.
      feb.ShellMesh sh_mesh = new feb.ShellMesh();
      // add all the triangle meshes to the shell mesh
      for (int ti = 0; ti < model.febmodel.numberOfTriMeshes(); ++ti)
        sh_mesh.add(model.febmodel.triMesh(ti));
      // finalize the construction of the collection shell mesh
      sh_mesh.finalizeConstruction();

      // if no in_force_dir_pos is given we expect a defined principal direction.
      if (in_force_dir_pos.Count == 0)
        in_force_dir_pos.Add(new Point3(0, 0, 0));
      // Both vectors are sized by the number of directions, but one entry is added per position
      // below.
      feb.VectVec3d force_dirs = new feb.VectVec3d(in_force_dirs.Count);
      feb.VectVec3d dir_pos = new feb.VectVec3d(in_force_dirs.Count);

      // fill up the directions
      for (int di = 0; di < in_force_dir_pos.Count; ++di)
      {
        // Positions control the loop. When there are more positions than directions, the last
        // direction is reused, for example three positions and one direction give that direction
        // three times.
        Point3 pt = in_force_dir_pos[di];
        dir_pos.Add(new feb.Vec3d(pt.X, pt.Y, pt.Z));
        // An empty in_force_dirs makes the index -1 and throws here.
        int ti = in_force_dirs.Count > di ? di : in_force_dirs.Count - 1;
        Vector3 vec = in_force_dirs[ti];
        force_dirs.Add(new feb.Vec3d(vec.X, vec.Y, vec.Z));
      }

      // redistribute the desired force flow directions to the nodes of the mesh
      feb.VectVec3d dirs = sh_mesh.nodalFlowDirResult(model.febmodel,
              force_dirs, dir_pos, layer_pos, lcSuperImp.lcFactors(model, 1.0), theta);

      // retrieve the displaced node positions
      feb.VectVec3d nd_pos = sh_mesh.nodalVectorResult(model.febmodel, feb.SurfaceResultTag.displaced_position,
                                  model.lc_super_model_displacements);

      // calculate the flow paths
      feb.TriStream stream = new feb.TriStream(sh_mesh.mesh(), nd_pos,
              max_iter, model.characteristicLength() * 1e-10, dAtol);

      // The directions must be added before tracing starts.
      stream.addNodalVecs(dirs);

      // res holds one entry per seeding line, in the same order as lines.
      res = new List<List<List<Line3>>>();
      foreach (Line3 ln in lines)
      {
        Point3 pt0 = ln.PointAtStart;
        Point3 pt1 = ln.PointAtEnd;
        // cast pt0 and pt1 to feb::Vec3d
        feb.Vec3d feb_pt0 = new feb.Vec3d(pt0.X, pt0.Y, pt0.Z);
        // Only the endpoints of the seeding line are passed on to the tracer.
        feb.Vec3d feb_pt1 = new feb.Vec3d(pt1.X, pt1.Y, pt1.Z);

        // Tracing runs in one direction only from the seed.
        bool bidir = false;
        stream.traceNodalDirections(0, feb_pt0, feb_pt1, max_sec_len, max_iter, bidir);

        List<List<Line3>> flows = new List<List<Line3>>();
        // Flow paths are read from the stream right after tracing each seed, so they belong to
        // this seed.
        for (int fi = 0; fi < stream.numberOfFlowPaths(); ++fi)
        {
          List<Line3> pts = new List<Line3>();
          feb.VectFlowPathPos ffp = stream.flowpath(fi);
          // A path with n positions gives n-1 segments, and a single-point path gives none.
          // Segment points use the displaced positions.
          for (int pi = 0; pi < ffp.Count - 1; ++pi)
          {
            feb.Vec3d pos_a = ffp[pi].pos_disp;
            feb.Vec3d pos_b = ffp[pi + 1].pos_disp;
            Point3 a = new Point3(pos_a.x(), pos_a.y(), pos_a.z());
            Point3 b = new Point3(pos_b.x(), pos_b.y(), pos_b.z());
            Line3 new_line = new Line3(a, b);
            pts.Add(new_line);
          }
          flows.Add(pts);
        }
        res.Add(flows);
      }

      // Keeps the managed mesh wrapper alive until the end of the method, since the stream uses
      // its native mesh.
      GC.KeepAlive(sh_mesh);
    } // Solve

  } // ForceFlowLines

} // Quadaria.Results
