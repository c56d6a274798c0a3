/*
 * Traces transverse shear lines by running the principal line tracer with a single transverse
 * shear evaluation strategy. The tolerances and iteration limit pass through unchanged, and only
 * that strategy's lines are returned.
 */
using feb;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Loads.Combinations;
using Quadaria.Models;
using System.Collections.Generic;
using Model = Quadaria.Models.Model;

namespace Quadaria.Results {

  public static class TransverseShearLines {

    public static void solve(
      Model model,
      LCSuperPosition lcSuperImp,
      List<Line3> lines,
      double dLtol,
      double dAtol,
      int max_iter,
      out List<List<List<Line3>>> shear_lines_res) {

      List<Surface3DVecEvalStrategy> strategies = new List<Surface3DVecEvalStrategy>() {
        new Surface3dTransverseShear(0)
      };
      List<List<List<List<Line3>>>> lines_by_strategy;
      PrincipalMomentLines.principal_lines(
        model, lines, dLtol, dAtol, max_iter, lcSuperImp, strategies, out lines_by_strategy);
      // Index 0 is the only strategy placed in the list above.
      shear_lines_res = lines_by_strategy[0];

    } // solve

  } // TransverseShearLines
} // namespace Quadaria
