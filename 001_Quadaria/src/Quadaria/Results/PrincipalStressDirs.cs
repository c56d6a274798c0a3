namespace Quadaria.Results{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Quadaria.Utilities;
  using Quadaria.Geometry;
  using Quadaria.Models;
  using Quadaria.Elements;
  using Quadaria.CrossSections;
  using Quadaria.Materials;
  using Quadaria.Supports;
  using Quadaria.Loads;
  using Quadaria.Loads.Combinations;
  using feb;
  using Model = Quadaria.Models.Model;


  public static class PrincipalStressDirs{
    /// <summary>
    /// Principal stress directions for whole model and layer derived from load case superimposition.
    /// </summary>
    /// <param name="model">Model for which the principal lines are being calculated.</param>
    /// <param name="lcSuperImp">Superimposition of load cases.</param>
    /// <param name="princOrigins">Origins of local coordinate systems of the principal stress directions.</param>
    /// <param name="princVec1S">List of first principal stresses (eigen vectors) for the entire Finite Elements.</param>
    /// <param name="princVec2S">List of second principal stresses (eigen vectors) for the entire Finite Elements.</param>
    /// <param name="princVal1S">List of first principal values (Max. normal Stresses) for the entire Finite Elements.</param>
    /// <param name="princVal2S">List of second principal values (Max.normal Stresses) for the entire Finite Elements.</param>
    public static void solve(
        Model model,
        LCSuperPosition lcSuperImp,
        int layerInd,
        double layerPos,
        out IList<Point3> princOrigins,
        out IList<Vector3> princVec1S,
        out IList<Vector3> princVec2S,
        out IList<double> princVal1S,
        out IList<double> princVal2S){
      // The same results guard as the other evaluators. Principal stresses need solved
      // displacements.
      if (model.febmodel == null
          || !model.febmodel.displacementsReady())
        throw new Exception("There are no calculated results available for the model. Did you forget to calculate the model?");

      // layerPos is given after the out parameters in this call, in a different order from this
      // method's own signature. The trailing false and true flags are passed on unchanged. Each
      // output list is filled per element, so the origins, vectors and values line up index by
      // index.
      ModelResult.CollectPrincStress(
          model, lcSuperImp, layerInd,
          out princOrigins,
          out princVec1S,
          out princVec2S,
          out princVal1S,
          out princVal2S,
          layerPos,false,true);

      
    }

  }
}
