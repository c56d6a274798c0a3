/*
 * Traces flow lines that follow principal directions on the shell mesh, starting from seed lines.
 * principal_lines merges all triangle meshes into one ShellMesh, builds a TriStream on the
 * displaced nodal positions, adds one nodal vector field per evaluation strategy, then traces each
 * seed line against each field and turns each path into straight segments. The result nests as
 * res[strategy][seed line][path][segment]. solve runs it with the first and second principal
 * curvature strategies, and PrincipalStressLines reuses principal_lines with stress strategies.
 */
namespace Quadaria.Results{
  using System;
  using System.Collections.Generic;
  using Quadaria.Utilities;
  using Quadaria.Geometry;
  using Quadaria.Models;
  using Quadaria.Elements;
  using Quadaria.CrossSections;
  using Quadaria.Materials;
  using Quadaria.Supports;
  using Quadaria.Loads;
  using Quadaria.Loads.Combinations;
  using Quadaria.Results;
  using feb;
  using Model = Quadaria.Models.Model;




  public static class PrincipalMomentLines{
    /// <summary>
    /// Calculates flow lines tangential to principal moment directions.
    /// </summary>
    /// <param name="model">Model for which the principal lines are being calculated.</param>
    /// <param name="lines">List of seed lines.</param>
    /// <param name="dLtol">Max jump distance.</param>
    /// <param name="dAtol">Max angular difference.</param>
    /// <param name="max_iter">Max iterations.</param>
    /// <param name="lcSuperImp">Superimposition of load cases.</param>
    /// <param name="res_strat">Result strategies.</param>
    /// <param name="res">Resulting list of lines.</param>
    public static void principal_lines(
        Model model,
        List<Line3> lines,
        double dLtol,
        double dAtol,
        int max_iter,
        LCSuperPosition lcSuperImp,
        List<Surface3DVecEvalStrategy> res_strat,
        out List<List<List<List<Line3>>>> res){

            // Fails with an exception when there is no solver model or its displacements are not
            // ready.
            if (model.febmodel == null
                || !model.febmodel.displacementsReady())
                throw new Exception("There are no calculated results available for the model. Did you forget to calculate the model?");


            // Every triangle mesh is added before finalizeConstruction, which comes before any
            // nodal result is asked of the mesh.
            ShellMesh mesh = new ShellMesh();
            for (int pp = 0; pp < model.febmodel.numberOfTriMeshes();pp++){
              mesh.add(model.febmodel.triMesh(pp));
            }
            mesh.finalizeConstruction();

            res = new List<List<List<List<Line3>>>>();


            // Positions come from model.lc_super_model_displacements, not from lcSuperImp, so line
            // geometry follows the model's displacement superposition while directions follow
            // lcSuperImp.
            VectVec3d nodal_pos = mesh.nodalVectorResult(model.febmodel,SurfaceResultTag.displaced_position,model.lc_super_model_displacements);
            // The tolerance scales with the model: a characteristic length of 10 gives 10 * 1e-10
            // = 1e-9.
            TriStream streamData = new TriStream(mesh.mesh(), nodal_pos, 500, model.characteristicLength() * 0.0000000001, dAtol);

            // Fields are added in res_strat order, so field index ii passed to
            // traceNodalDirections matches res[ii].
            for (int ii = 0; ii < res_strat.Count; ii++){
                VectVec3d nodal_vals = mesh.nodalPrincipalResult(
                                            model.febmodel,
                                            res_strat[ii],
                                            lcSuperImp.lcFactors(model,1)); // lcFactors
                streamData.addNodalVecs(nodal_vals);
                List<List<List<Line3>>> _lines = new List<List<List<Line3>>>();
                res.Add(_lines);
            }

            foreach (Line3 ll in lines) {

                Vec3d p1 = ll.PointAtStart.vec3d;
                Vec3d p2 = ll.PointAtEnd.vec3d;

                for (int ii = 0; ii < res_strat.Count; ii++){
                    List<List<Line3>> flowLines = new List<List<Line3>>();
                    res[ii].Add(flowLines);

                    // Traces from the seed line's start to its end point; the flow paths are read
                    // right after each trace, before the next one.
                    streamData.traceNodalDirections(ii,p1,p2,dLtol,max_iter,true);

                    for (int jj = 0; jj < streamData.numberOfFlowPaths();jj++){
                        VectFlowPathPos path = streamData.flowpath(jj);
                        // A path of n positions gives n - 1 segments between consecutive displaced
                        // positions.
                        List<Line3> l = new List<Line3>(path.Count-1);
                        for (int kk = 0; kk < path.Count-1;kk++){
                            Vec3d p1c = path[kk].pos_disp;
                            Vec3d p2c = path[kk+1].pos_disp;

                            Point3 Pp1 = new Point3(p1c.x(),p1c.y(),p1c.z());
                            Point3 Pp2 = new Point3(p2c.x(),p2c.y(),p2c.z());

                            Line3 l2 = new Line3(Pp1, Pp2);
                            l.Add(l2);
                        }
                        flowLines.Add(l);
                    }

                }

            }
            // Keeps mesh reachable until tracing ends, since streamData was built from
            // mesh.mesh().
            GC.KeepAlive(mesh);
        }


        /// <summary>
        /// Runs principal_lines with two strategies, so res[0] holds lines for the first principal
        /// curvature and res[1] for the second.
        /// </summary>
        public static void solve(
            Model model,
            LCSuperPosition lcSuperImp,
            List<Line3> lines,
            double dLtol,
            double dAtol,
            int max_iter,
            out List<List<List<List<Line3>>>> princ_lines_res)
        {
      List<Surface3DVecEvalStrategy> _princ_lines_res = new List<Surface3DVecEvalStrategy>();

      _princ_lines_res.Add(new Surface3dFirstPrincipalKapa(0));
      _princ_lines_res.Add(new Surface3dSecondPrincipalKapa(0));
      principal_lines(
        model,
        lines,
        dLtol,
        dAtol,
        max_iter,
        lcSuperImp,
        _princ_lines_res,
        out princ_lines_res);
        }

  }
}
