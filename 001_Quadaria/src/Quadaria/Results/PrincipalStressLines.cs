namespace Quadaria.Results{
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


  /// <summary>
  /// Reuses the principal moment line tracer with stress fields at one through-thickness position
  /// instead of curvatures.
  /// </summary>
  public static class PrincipalStressLines{
    /// <summary>
    /// Calculates flow lines tangential to principal stress directions.
    /// </summary>
    /// <param name="model">Model for which the principal lines are being calculated.</param>
    /// <param name="lcSuperImp">Superimposition of load cases.</param>
    /// <param name="princ_lines_res">Resulting list of flow lines.</param>
    public static void solve(
        Model model,
        double layer_pos,
        List<Line3> lines,
        double dLtol,
        double dAtol,
        int max_iter,
        LCSuperPosition lcSuperImp,
        out List<List<List<List<Line3>>>> princ_lines_res){
      List<Surface3DVecEvalStrategy> _princ_lines_res = new List<Surface3DVecEvalStrategy>();

      // The first and second principal stress fields at layer_pos become field indices 0 and 1 of
      // the result.
      _princ_lines_res.Add(new Surface3dFirstPrincipalStress(0, layer_pos));
      _princ_lines_res.Add(new Surface3dSecondPrincipalStress(0, layer_pos));
      PrincipalMomentLines.principal_lines(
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
